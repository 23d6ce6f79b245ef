/*
 * Builds and samples a Catmull-Rom spline keyed by frame number. SplineVec3.Set pads the input to
 * at least four values and adds a mirrored point at each end. It then bakes numPoints samples per
 * segment into parallel frameNumbers and points arrays. The frame numbers pass through the same
 * formula, so each sample keeps its own time. Evaluate uses FindClosestIndex to find the baked
 * sample just before the requested frame and blends it linearly with the next one.
 */
using UnityEngine;

namespace Cinematics
{
    public class SplineLib
    {
        /// <summary>
        /// Baked sample times read by FindClosestIndex, whose search relies on them rising from
        /// first to last.
        /// </summary>
        protected float[] frameNumbers;

        /// <summary>
        /// Returns the highest index whose time is below frameNumber, or -1 when none is. It steps
        /// back ten at a time to find such a sample, then moves ten up and scans down one by one.
        /// With 25 samples and frameNumber between entries 12 and 13, the coarse pass tests 24, 14
        /// and 4. The fine pass then starts at 14 and stops at 12.
        /// </summary>
        protected int FindClosestIndex(float frameNumber)
        {
            int i = 0;
            for (i = frameNumbers.Length - 1; i > -1; i -= 10)
            {
                if (frameNumbers[i] < frameNumber)
                {
                    break;
                }
            }

            // Going ten back up covers every index the coarse pass skipped, and the clamp keeps
            // the start inside the array.
            i = Mathf.Min(frameNumbers.Length - 1, i + 10);

            for (; i > -1; i--)
            {
                if (frameNumbers[i] < frameNumber)
                {
                    break;
                }
            }

            return i;
        }
        /// <summary>
        /// Pads to four entries by repeating the last value, so [3, 7] becomes [3, 7, 7, 7] and an
        /// empty array becomes four zeros; longer arrays come back as they are.
        /// </summary>
        protected float[] Min4x(float[] p)
        {
            // needs at least 4 interpolation points ( 2 real points + 2 extension points ).
            if (p.Length == 0)
            {
                p = new float[4];
                p[0] = 0;
                p[1] = p[0];
                p[2] = p[0];
                p[3] = p[0];
            }
            if (p.Length < 4)
            {
                int k = p.Length - 1;
                System.Array.Resize(ref p, 4);
                for (int i = k; i < p.Length; i++)
                {
                    p[i] = p[k];
                }
            }
            return p;
        }


        /// <summary>
        /// Mirrors the neighbour across each end point so the first and last real points get a
        /// tangent: [0, 2, 5, 6] becomes [-2, 0, 2, 5, 6, 7]. Needs at least two entries, which
        /// Min4x provides.
        /// </summary>
        protected float[] ExtensionPoints(float[] p)
        {
            float[] q = new float[p.Length + 2];

            // Adds a segment at the beggining of the curve
            q[0] = p[0] - (p[1] - p[0]);
            // and a segment at the end of the curve
            q[q.Length - 1] = p[p.Length - 1] + (p[p.Length - 1] - p[p.Length - 2]);
            System.Array.Copy(p, 0, q, 1, p.Length);
            return q;
        }
        /// <summary>
        /// Uniform Catmull-Rom interpolation between p1 and p2: t = 0 gives p1 and t = 1 gives p2,
        /// with p0 and p3 shaping the tangents.
        /// </summary>
        protected float PointOnCurve(float p0, float p1, float p2, float p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;

            return 0.5f * ((2 * p1) +
                            (-p0 + p2) * t +
                            (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 +
                            (-p0 + 3 * p1 - 3 * p2 + p3) * t3);
        }
    }

    public class SplineVec3 : SplineLib
    {
        public Vector3[] points;

        /// <summary>
        /// Before the first sample both indices shift up from -1 and 0 to 0 and 1; after the last,
        /// both equal the last index. Vector3.Lerp clamps u to 0 to 1, so times outside the range
        /// return the end points.
        /// </summary>
        public Vector3 Evaluate(float frameNumber)
        {
            int frameIdx = FindClosestIndex(frameNumber);
            int frameIdx2 = Mathf.Min(frameNumbers.Length - 1, frameIdx + 1);

            if (frameIdx < 0)
            {
                frameIdx++;
                frameIdx2++;
            }

            // Zero when two samples share a time; u then stays 0 and the earlier point is
            // returned.
            float frameDist = frameNumbers[frameIdx2] - frameNumbers[frameIdx];
            float u = 0;

            if (frameDist > 0)
            {
                u = (frameNumber - frameNumbers[frameIdx]) / frameDist;
            }

            return Vector3.Lerp(points[frameIdx], points[frameIdx2], u);
        }
        /// <summary>
        /// Each window of four consecutive extended points yields numPoints samples between its
        /// middle two, with t stepping from 0 in steps of 1/numPoints. Four input points become six
        /// after extension, giving three windows, so numPoints 10 gives 30 samples plus the
        /// appended end point. With numPoints 0, only the end point is stored.
        /// </summary>
        public void Set(float[] frameNumbers, Vector3[] points, int numPoints)
        {
            points = Min4x(points);
            points = ExtensionPoints(points);
            frameNumbers = Min4x(frameNumbers);
            frameNumbers = ExtensionPoints(frameNumbers);
            System.Collections.Generic.List<float> frameNumberList = new System.Collections.Generic.List<float>();
            System.Collections.Generic.List<Vector3> pointList = new System.Collections.Generic.List<Vector3>();

            for (int i = 0; i < points.Length - 3; i++)
            {
                for (int j = 0; j < numPoints; j++)
                {
                    frameNumberList.Add(PointOnCurve(frameNumbers[i], frameNumbers[i + 1], frameNumbers[i + 2], frameNumbers[i + 3], 1f / numPoints * j));
                    pointList.Add(PointOnCurve(points[i], points[i + 1], points[i + 2], points[i + 3], 1f / numPoints * j));
                }
            }

            // Sampling stops short of t = 1, so the last real point, second to last after
            // extension, is added to close the curve.
            pointList.Add(points[points.Length - 2]);
            frameNumberList.Add(frameNumbers[frameNumbers.Length - 2]);

            // The parameters shadow the fields, so only these two assignments replace the stored
            // arrays.
            this.points = pointList.ToArray();
            this.frameNumbers = frameNumberList.ToArray();
        }
        private Vector3[] Min4x(Vector3[] p)
        {
            // needs at least 4 interpolation points ( 2 real points + 2 extension points ).
            if (p.Length == 0)
            {
                p = new Vector3[4];
                p[0] = Vector3.zero;
                p[1] = p[0];
                p[2] = p[0];
                p[3] = p[0];
            }
            if (p.Length < 4)
            {
                int k = p.Length - 1;
                System.Array.Resize(ref p, 4);
                for (int i = k; i < p.Length; i++)
                {
                    p[i] = p[k];
                }
            }
            return p;
        }
        private Vector3[] ExtensionPoints(Vector3[] p)
        {
            Vector3[] q = new Vector3[p.Length + 2];

            // Adds a segment at the beggining of the curve
            q[0] = p[0] - (p[1] - p[0]);
            // and a segment at the end of the curve
            q[q.Length - 1] = p[p.Length - 1] + (p[p.Length - 1] - p[p.Length - 2]);
            System.Array.Copy(p, 0, q, 1, p.Length);
            return q;
        }
        /// <summary>
        /// Same Catmull-Rom formula as the float version, applied to x, y and z separately.
        /// </summary>
        private Vector3 PointOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            Vector3 retVal;

            retVal = new Vector3();
            float t2 = t * t;
            float t3 = t2 * t;

            retVal.x = 0.5f * ((2 * p1.x) +
                            (-p0.x + p2.x) * t +
                            (2 * p0.x - 5 * p1.x + 4 * p2.x - p3.x) * t2 +
                            (-p0.x + 3 * p1.x - 3 * p2.x + p3.x) * t3);

            retVal.y = 0.5f * ((2 * p1.y) +
                            (-p0.y + p2.y) * t +
                            (2 * p0.y - 5 * p1.y + 4 * p2.y - p3.y) * t2 +
                            (-p0.y + 3 * p1.y - 3 * p2.y + p3.y) * t3);

            retVal.z = 0.5f * ((2 * p1.z) +
                            (-p0.z + p2.z) * t +
                            (2 * p0.z - 5 * p1.z + 4 * p2.z - p3.z) * t2 +
                            (-p0.z + 3 * p1.z - 3 * p2.z + p3.z) * t3);

            return retVal;
        }
    }
}
