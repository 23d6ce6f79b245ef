/*
 * Turns a row of sample heights into a width-by-height grid of filled and empty cells, with one
 * column per sample. The grid can then be read back as a bitmask, as per-column row indices, or as
 * a text grid on screen. Evaluate clears both arrays and refills them, so it must run before the
 * other queries reflect new samples. IsolateHighestPointPerColumn and the column queries all use
 * TopVerticalPoint.
 */
using UnityEngine;

public sealed class ColliderMarchMatrix
{
    private float[,] matrix;
    /// <summary>
    /// For each filled cell, holds the sample's height in grid units divided by the maxHeight
    /// passed to Evaluate; every other cell holds zero.
    /// </summary>
    private float[,] verticalDerivatives;

    private readonly int _width = 3;
    private readonly int _height = 3;

    public ColliderMarchMatrix(int width, int height)
    {
        _width = width;
        _height = height;
        matrix = new float[width, height];
        verticalDerivatives = new float[width, height];
    }

    public int width { get { return _width; } }

    public int height { get { return _height; } }

    public void DrawOnGUI(Rect rect)
    {
        GUILayout.BeginArea(rect, "ColliderMarchMatrix", GUI.skin.window);

        float cellWidth = rect.width / _width;
        // The extra 1.5 rows leave room below the window title, and row 0 is drawn lowest because
        // each higher y moves the label up from beginY.
        float cellHeight = rect.height / (_height + 1.5f);
        float beginY = cellHeight * _height;

        for(int y = 0; y < _height; y++)
        {
            for(int x = 0; x < _width; x++)
            {
                GUI.Label(new Rect(x * cellWidth + cellWidth * 0.3f, beginY - y * cellHeight, 30, 25),
                                    matrix[x, y] > 0 ? "#" : ".");
            }
        }

        GUILayout.EndArea();
    }

    public int GetBinary()
    {
        int value = 0;
        int n = 0;

        for(int y = 0; y < height; ++y)
        {
            for(int x = 0; x < width; ++x)
            {
                if(matrix[x, y] > 0)
                    value += 1 << n;
                ++n;
            }
        }

        return value;
    }

    /// <summary>
    /// The points array is overwritten in place with heights in grid units, and points.Length must
    /// not exceed width because sample i lands in column i.
    /// </summary>
    public void Evaluate(float[] points, float maxHeight)
    {
        ClearMatrix();

        float minY = float.PositiveInfinity;

        for(int i = 0; i < points.Length; ++i)
        {
            if(points[i] < minY)
                minY = points[i];
        }

        // Example with height 3 and maxHeight 2: the cell size is 1, so points {0.5, 1.2, 2.6}
        // shift to {0, 0.7, 2.1} and round to rows 0, 1 and 2.
        float cellSizeY = maxHeight / (height - 1);

        for(int i = 0; i < points.Length; ++i)
        {
            points[i] = (points[i] - minY) / cellSizeY;

            int x, y;

            x = (int)(i + 0.499f);
            y = (int)(points[i] + 0.499f);

            // A sample whose row falls outside the grid is skipped, which leaves its column empty.
            if(y > -1 && y < height)
            {
                matrix[x, y] = 1;
                verticalDerivatives[x, y] = points[i] / maxHeight;
            }
        }
    }

    public void ClearMatrix()
    {
        for(int y = 0; y < height; ++y)
        {
            for(int x = 0; x < width; ++x)
            {
                matrix[x, y] = 0;
                verticalDerivatives[x, y] = 0;
            }
        }        
    }

    public void IsolateHighestPointPerColumn()
    {
        for(int i = 0; i < width; ++i)
        {
            int yCenter = TopVerticalPoint(i);

            for(int y = 0; y < height; ++y)
            {
                matrix[i, y] = 0;
            }

            // An empty column gets row 0 filled, because TopVerticalPoint returns 0 when no cell
            // in the column is set.
            matrix[i, yCenter] = 1;
        }
    }

    public int TopVerticalPoint(int x)
    {
        int result = 0;
        for(int y = height - 1; y > -1; --y)
        {
            if(matrix[x, y] > 0)
            {
                result = y;
            }
        }

        return result;
    }

    public int GetColumnPoint(int column)
    {
        return TopVerticalPoint(column);
    }

    public int GetColumnsDifference(int column1, int column2)
    {
        int y1 = TopVerticalPoint(column1);
        int y2 = TopVerticalPoint(column2);

        return y2 - y1;
    }
}
