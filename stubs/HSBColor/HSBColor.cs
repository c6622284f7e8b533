// Stand-in for the HSBColor Unity community script (not served by any registry): a colour as hue,
// saturation and brightness (each 0..1) with alpha, converted from and to a Unity Color.
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(float h, float s, float b) : this(h, s, b, 1f)
	{
	}

	public HSBColor(Color color)
	{
		this = FromColor(color);
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;
		float hue = 0f;
		if (delta > 0f)
		{
			if (max == color.r) hue = (color.g - color.b) / delta;
			else if (max == color.g) hue = 2f + (color.b - color.r) / delta;
			else hue = 4f + (color.r - color.g) / delta;
			hue /= 6f;
			if (hue < 0f) hue += 1f;
		}
		return new HSBColor(hue, max > 0f ? delta / max : 0f, max, color.a);
	}

	public static Color ToColor(HSBColor hsb)
	{
		float hue = Mathf.Repeat(hsb.h, 1f) * 6f;
		int sector = Mathf.FloorToInt(hue) % 6;
		float f = hue - Mathf.Floor(hue);
		float p = hsb.b * (1f - hsb.s);
		float q = hsb.b * (1f - hsb.s * f);
		float t = hsb.b * (1f - hsb.s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(hsb.b, t, p, hsb.a);
			case 1: return new Color(q, hsb.b, p, hsb.a);
			case 2: return new Color(p, hsb.b, t, hsb.a);
			case 3: return new Color(p, q, hsb.b, hsb.a);
			case 4: return new Color(t, p, hsb.b, hsb.a);
			default: return new Color(hsb.b, p, q, hsb.a);
		}
	}

	public Color ToColor()
	{
		return ToColor(this);
	}
}
