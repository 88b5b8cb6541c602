/*
 * Resizes a Texture2D in place by bilinear sampling. Bilinear reads every old pixel first, fills a
 * new colour array row by row, then resizes the texture, writes the array and applies it. The
 * private Lerp blends two colours channel by channel, alpha included.
 */
using UnityEngine;

/// <summary>
/// Resizes a texture in place.
/// </summary>
public class TextureScale
{
    /// <summary>
    /// Samples the old pixels bilinearly at the centre of each new pixel.
    /// </summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] oldColors = tex.GetPixels();
        int oldWidth = tex.width;
        int oldHeight = tex.height;
        Color[] newColors = new Color[newWidth * newHeight];
        float ratioX = (float)oldWidth / newWidth;
        float ratioY = (float)oldHeight / newHeight;

        for (int y = 0; y < newHeight; y++)
        {
            // This maps the centre of new row y back into old pixel rows and clamps at the edges.
            // For example, shrinking 4 rows to 2 gives ratioY 2, so row 0 samples 0.5, weighting
            // old rows 0 and 1 equally (y0 0, y1 1, ly 0.5).
            float fy = Mathf.Clamp((y + 0.5f) * ratioY - 0.5f, 0, oldHeight - 1);
            int y0 = (int)fy;
            int y1 = Mathf.Min(y0 + 1, oldHeight - 1);
            float ly = fy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = Mathf.Clamp((x + 0.5f) * ratioX - 0.5f, 0, oldWidth - 1);
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, oldWidth - 1);
                float lx = fx - x0;
                Color bottom = Lerp(oldColors[y0 * oldWidth + x0], oldColors[y0 * oldWidth + x1], lx);
                Color top = Lerp(oldColors[y1 * oldWidth + x0], oldColors[y1 * oldWidth + x1], lx);
                newColors[y * newWidth + x] = Lerp(bottom, top, ly);
            }
        }

        tex.Resize(newWidth, newHeight);
        tex.SetPixels(newColors);
        tex.Apply();
    }

    private static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
