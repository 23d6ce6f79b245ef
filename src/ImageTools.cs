/*
 * Sharpens a texture by convolving each pixel with a fixed 5x5 or 3x3 kernel and returns a new
 * ARGB32 texture without mipmaps. Neighbour lookups wrap around the image edges, and each channel,
 * alpha included, is scaled and clamped to 0..1. Results go into a buffer first and are written to
 * the output in a second pass, then uploaded. The source must be CPU-readable for GetPixel.
 */
using UnityEngine;
using System;

public static class ImageTools {

    public static Texture2D Sharpen(Texture2D image, int filterSize)
    {
        Texture2D outputImage = new Texture2D(image.width, image.height, TextureFormat.ARGB32, false);

        int width = image.width;
        int height = image.height;

        float filterDivisor = 0.0f;

        // Stays 0x0 for other sizes: filterSize 0 skips the loops and yields transparent black
        // everywhere, while other positive sizes index past it and throw IndexOutOfRangeException.
        float[,] usedFilter = new float[0, 0];

        if(filterSize == 5)
        {
            // The weights sum to 16 (16 outer cells at -1, 8 inner cells at 2, centre 16), so the
            // 1/16 divisor keeps flat areas unchanged.
            float[,] temp5x5 = new float[,]{
                { -1, -1, -1, -1, -1},
                { -1, 2, 2, 2, -1},
                { -1, 2, 16, 2, -1},
                { -1, 2, 2, 2, -1},
                { -1, -1, -1, -1, -1 }
            };

            filterDivisor = 1.0f / 16.0f;

            usedFilter = temp5x5;
        }
        else if(filterSize == 3)
        {
            // The weights sum to 1 (8 × -0.1 + 1.8), so no divisor is needed.
            float[,] temp3x3 = new float[,]{
                { -0.1f, -0.1f, -0.1f},
                { -0.1f, 1.8f, -0.1f},
                { -0.1f, -0.1f, -0.1f}
            };

            filterDivisor = 1.0f;

            usedFilter = temp3x3;
        }

        float filterOffset = 0.0f;
        
        Color[,] buffer = new Color[image.width, image.height];
                
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                float r = 0, g = 0, b = 0, a = 0;

                for (int fx = 0; fx < filterSize; fx++)
                {
                    for (int fy = 0; fy < filterSize; fy++)
                    {
                        // Adding the width before the modulo wraps negative offsets: at x = 0 with
                        // size 5, fx = 0 reads column width - 2.
                        int imageX = (x - filterSize / 2 + fx + width) % width;
                        int imageY = (y - filterSize / 2 + fy + height) % height;

                        // calculate
                        Color col = image.GetPixel(imageX, imageY);

                        r += col.r * usedFilter[fx, fy];
                        g += col.g * usedFilter[fx, fy];
                        b += col.b * usedFilter[fx, fy];
                        a += col.a * usedFilter[fx, fy];
                    }
                }

                // Clamping keeps overshoot from the negative weights inside the valid colour
                // range.
                float r1 = (float) Math.Min(Math.Max(filterDivisor * r + filterOffset, 0.0f), 1.0f);
                float g1 = (float) Math.Min(Math.Max(filterDivisor * g + filterOffset, 0.0f), 1.0f);
                float b1 = (float) Math.Min(Math.Max(filterDivisor * b + filterOffset, 0.0f), 1.0f);
                float a1 = (float) Math.Min(Math.Max(filterDivisor * a + filterOffset, 0.0f), 1.0f);

                buffer[x, y] = new Color(r1, g1, b1, a1);
            }
        }


        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                outputImage.SetPixel(x, y, buffer[x, y]);
            }
        }

        // Uploads the SetPixel changes to the GPU copy of the texture.
        outputImage.Apply();

        return outputImage;
    }
}
