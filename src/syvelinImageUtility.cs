using UnityEngine;

/// Image helpers.
public class syvelinImageUtility
{
	public enum ImageFilterMode
	{
		Average,
	}

	/// A texture of the pixels (width x height, rows from the bottom) scaled by scale; with
	/// Average each new pixel is the mean of the source pixels it covers.
	public static Texture2D ResizeTexture(Color[] pixels, int width, int height, float scale, ImageFilterMode filterMode)
	{
		int w = Mathf.Max(1, Mathf.RoundToInt(width * scale));
		int h = Mathf.Max(1, Mathf.RoundToInt(height * scale));
		Color[] result = new Color[w * h];
		for (int y = 0; y < h; y++)
		{
			int y0 = y * height / h, y1 = Mathf.Max(y0 + 1, (y + 1) * height / h);
			for (int x = 0; x < w; x++)
			{
				int x0 = x * width / w, x1 = Mathf.Max(x0 + 1, (x + 1) * width / w);
				Color sum = new Color(0f, 0f, 0f, 0f);
				for (int sy = y0; sy < y1; sy++)
					for (int sx = x0; sx < x1; sx++) sum += pixels[sy * width + sx];
				result[y * w + x] = sum * (1f / ((x1 - x0) * (y1 - y0)));
			}
		}
		Texture2D texture = new Texture2D(w, h);
		texture.SetPixels(result);
		texture.Apply();
		return texture;
	}
}
