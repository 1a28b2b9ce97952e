// Stand-in for the HSBColor helper: a colour as hue, saturation, brightness (all 0..1) and alpha, converted to and from UnityEngine.Color.
using System;
using UnityEngine;

public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b) : this(h, s, b, 1f) { }

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public static HSBColor FromColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float min = Math.Min(color.r, Math.Min(color.g, color.b));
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

    // Hue wraps around (1 is red again); saturation and brightness are clamped to 0..1.
    public static Color ToColor(HSBColor hsb)
    {
        float v = Math.Clamp(hsb.b, 0f, 1f), sat = Math.Clamp(hsb.s, 0f, 1f);
        float h6 = (hsb.h - MathF.Floor(hsb.h)) * 6f;
        int sector = (int)h6 % 6;
        float f = h6 - MathF.Floor(h6);
        float p = v * (1f - sat), q = v * (1f - sat * f), t = v * (1f - sat * (1f - f));
        switch (sector)
        {
            case 0: return new Color(v, t, p, hsb.a);
            case 1: return new Color(q, v, p, hsb.a);
            case 2: return new Color(p, v, t, hsb.a);
            case 3: return new Color(p, q, v, hsb.a);
            case 4: return new Color(t, p, v, hsb.a);
            default: return new Color(v, p, q, hsb.a);
        }
    }
}
