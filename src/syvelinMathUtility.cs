using System;
using UnityEngine;

/// Numbers and colours: hex and packed colours, gradients, letter boxes, steps and ranges.
public class syvelinMathUtility
{
	static System.Random s_random = new System.Random();

	/// "RRGGBB" or "RRGGBBAA" (a leading '#' is allowed) to a colour; alpha is opaque when absent.
	public static Color ColorFromHex(string hex)
	{
		hex = (hex ?? string.Empty).Trim().TrimStart('#');
		byte r = byte_at(hex, 0), g = byte_at(hex, 2), b = byte_at(hex, 4);
		byte a = hex.Length >= 8 ? byte_at(hex, 6) : (byte)255;
		return new Color32(r, g, b, a);
	}

	static byte byte_at(string hex, int index)
	{
		byte value = 0;
		if (hex.Length >= index + 2)
		{
			byte.TryParse(hex.Substring(index, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value);
		}
		return value;
	}

	/// A colour as "RRGGBBAA".
	public static string ColorToHex(Color color)
	{
		Color32 c = color;
		return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
	}

	/// A colour packed as 0xAARRGGBB (the RGB in the low 24 bits, as syvelinEdenColor reads it).
	public static Color32 ColorFromUint32(uint value)
	{
		return new Color32((byte)(value >> 16), (byte)(value >> 8), (byte)value, (byte)(value >> 24));
	}

	public static uint ColorUint32FromColor(Color32 color)
	{
		return ((uint)color.a << 24) | ((uint)color.r << 16) | ((uint)color.g << 8) | color.b;
	}

	public static int CreateRandom(int min, int max)
	{
		return s_random.Next(min, max);
	}

	public static float CreateRandom(float min, float max)
	{
		return min + (float)s_random.NextDouble() * (max - min);
	}

	public static Color CreateRandomColor(bool bRandomAlpha = false)
	{
		return new Color((float)s_random.NextDouble(), (float)s_random.NextDouble(), (float)s_random.NextDouble(), bRandomAlpha ? (float)s_random.NextDouble() : 1f);
	}

	/// count samples of a sine with the given number of periods, from 0 to the end.
	public static float[] CreateWave(int count, int periods)
	{
		float[] wave = new float[count];
		for (int i = 0; i < count; i++)
		{
			wave[i] = Mathf.Sin(2f * Mathf.PI * periods * i / Mathf.Max(1, count - 1));
		}
		return wave;
	}

	/// The colour at position (0..1) of a gradient whose colours sit at the given positions.
	public static Color Gradient(Color[] colors, float[] positions, float position)
	{
		if (position <= positions[0]) return colors[0];
		for (int i = 1; i < colors.Length; i++)
		{
			if (position <= positions[i])
			{
				float delta = positions[i] - positions[i - 1];
				return Color.Lerp(colors[i - 1], colors[i], delta > 0f ? (position - positions[i - 1]) / delta : 1f);
			}
		}
		return colors[colors.Length - 1];
	}

	/// The biggest size with the content's proportions that fits in the container.
	public static Vector3 LetterBox(Vector3 container, Vector3 content)
	{
		if (content.x <= 0f || content.y <= 0f) return container;
		float scale = Mathf.Min(container.x / content.x, container.y / content.y);
		return new Vector3(content.x * scale, content.y * scale, container.z);
	}

	/// Where value lies between min and max, from 0 to 1.
	public static float NormalizedValueInRange(float value, float min, float max)
	{
		return max != min ? Mathf.Clamp01((value - min) / (max - min)) : 0f;
	}

	/// The multiple of step nearest to value, rounded to the given number of decimals (msUtility's rule).
	public static double RoundWithStep(double value, double step, int digits)
	{
		return msUtility.RoundWithStep(value, step, digits);
	}
}
