/*
 * Editor-time GUI probe that shifts y and y2 by the smaller of the two and divides them by the
 * larger. It then maps x and both results to integer cells and prints the three indices.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GridScnapTesting : MonoBehaviour 
{
    private const int width = 3;
    private const int height = 4;
    private const float maxHeight = 2f;

    [Range(0, 1)]
    public float x;

    [Range(0, 3)]
    public float y;

    [Range(0, 8)]
    public float y2;

    void OnGUI()
    {
        float range = (y > y2) ? y : y2;
        float offset = (y < y2) ? y : y2;

        float localY1 = y - offset;
        float localY2 = y2 - offset;
        
        if(range > 0)
        {
            localY1 /= range;
            localY2 /= range;
        }

        // Scaling by the size minus 0.05 keeps an input of 1 inside the last cell; for example,
        // y=1 and y2=3 give localY2 0.667, which maps to row 2.
        int xResult = (int)(x * (width - 0.05f));
        int yResult = (int)(localY1 * (height - 0.05f));
        int y2Result = (int)(localY2 * (height - 0.05f));

        GUILayout.Label(xResult + " " + yResult + " " + y2Result);
    }
}
