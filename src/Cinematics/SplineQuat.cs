/*
 * Resamples a rotation track into a dense Catmull-Rom curve and plays it back by linear blending.
 * Set pads and extends the given keys, samples each spline segment numPoints times, and stores the
 * sampled quaternions and frame numbers in the fields that Evaluate searches and interpolates
 * between. Set must run before Evaluate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinematics {
public class SplineQuat : SplineLib {
	public Quaternion[] points;

	public SplineQuat() {
	}		
	
	public Quaternion Evaluate (float frameNumber){
		int fromIndex = FindClosestIndex(frameNumber);
		// Clamped so the last key pairs with itself instead of reading past the end.
		int toIndex = Mathf.Min (this.frameNumbers.Length-1, fromIndex + 1);
			
		// A negative index is shifted up one so both indices stay in range; when they coincide,
		// frameSpan is 0 and the nearest point is returned unblended.
		if (fromIndex < 0) {
			fromIndex += 1;
			toIndex += 1;
		}
			
		float frameSpan = frameNumbers [toIndex] - frameNumbers [fromIndex];
		float t = 0.0f;	
		// Equal frame numbers give frameSpan 0, and this guard keeps t at 0 instead of dividing by zero.
		if (frameSpan > 0) {
			// For neighbouring samples at frames 10 and 20, frame 15 gives t = 0.5.
			t = (frameNumber - frameNumbers [fromIndex]) / frameSpan;
		}
		return Quaternion.Lerp(points[fromIndex], points[toIndex], t);
	}

	public void Set(float[] frameNumbers, Quaternion[] points, int numPoints){
		// The parameters hide the fields, so these lines reassign locals; the fields are written
		// only at the end.
		points = Min4x (points);
		points = ExtensionPoints (points);
			
		frameNumbers = Min4x (frameNumbers);
		frameNumbers = ExtensionPoints (frameNumbers);
			
		List<Quaternion> newPoints = new List<Quaternion> ();
		List<float> newFrameNumbers = new List<float> ();
			
		// Each window of four consecutive extended keys is one segment, so four padded keys become
		// six and give three segments.
		for (int i = 0; i < points.Length-3; i++) {
			for(int j=0; j<numPoints; j ++){
				// At t = 0 the curve returns its second control point, so each segment starts on
				// an original key.
				newPoints.Add (PointOnCurve (points [i], points [i + 1], points [i + 2], points [i + 3], 1.0f / numPoints * j));
				newFrameNumbers.Add (PointOnCurve (frameNumbers [i], frameNumbers [i + 1], frameNumbers [i + 2], frameNumbers [i + 3], 1.0f / numPoints * j));
			}
		}
			
		// The extended array repeats the last key, so Length-2 is the last original key; with
		// numPoints 0 this is the only sample.
		newPoints.Add (points [points.Length-2]);
		newFrameNumbers.Add (frameNumbers [frameNumbers.Length - 2]);
		this.points = newPoints.ToArray ();
		this.frameNumbers = newFrameNumbers.ToArray ();
	}
		
	Quaternion[] Min4x(Quaternion[] p){
		// An empty input becomes four identity rotations.
		if(p.Length == 0){
			p = new Quaternion[4];
			p[0] = Quaternion.identity;
			p[1] = p[0];
			p[2] = p[0];
			p[3] = p[0];
		}
		if (p.Length < 4) {
			int last = p.Length - 1;
			Array.Resize<Quaternion> (ref p, 4);
			// Pads with the last key, so [a, b] becomes [a, b, b, b].
			for(int i=last; i<p.Length; i++){
				p[i] = p[last];
			}
		}	
		return p;
	}
		
	Quaternion[] ExtensionPoints(Quaternion[] p){
		// Repeating the end keys gives the first and last segments a neighbour.
		Quaternion[] newPoints = new Quaternion[p.Length + 2];
		newPoints [0] = p [0];
		newPoints [newPoints.Length - 1] = p [p.Length - 1];
		Array.Copy (p, 0, newPoints, 1, p.Length);
		return newPoints;
	}
		
	Quaternion PointOnCurve(Quaternion p0, Quaternion p1, Quaternion p2, Quaternion p3, float t){
		Quaternion result = new Quaternion ();
		float tp = t * t;
		float ttp = tp * t;
			
		// Components are blended independently, so the result need not be unit length.
		result.x =  0.5f * ((2 * p1.x) + (-p0.x + p2.x) * t + (2 * p0.x - 5 * p1.x + 4 * p2.x - p3.x) * tp + (-p0.x + 3 * p1.x - 3 * p2.x + p3.x) * ttp);
		result.y =  0.5f * ((2 * p1.y) + (-p0.y + p2.y) * t + (2 * p0.y - 5 * p1.y + 4 * p2.y - p3.y) * tp + (-p0.y + 3 * p1.y - 3 * p2.y + p3.y) * ttp);
		result.z =  0.5f * ((2 * p1.z) + (-p0.z + p2.z) * t + (2 * p0.z - 5 * p1.z + 4 * p2.z - p3.z) * tp + (-p0.z + 3 * p1.z - 3 * p2.z + p3.z) * ttp);
		result.w =  0.5f * ((2 * p1.w) + (-p0.w + p2.w) * t + (2 * p0.w - 5 * p1.w + 4 * p2.w - p3.w) * tp + (-p0.w + 3 * p1.w - 3 * p2.w + p3.w) * ttp);
		return result;
	}	
}
}
