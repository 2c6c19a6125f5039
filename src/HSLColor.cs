/*
 * Holds a color as hue in degrees [0, 360), saturation, lightness and alpha, and converts to and
 * from Unity's RGBA Color with the usual HSL formulas. FromRGBA handles RGB to HSL, and both the
 * Color constructor and the implicit conversion go through it. ToRGBA goes the other way, building
 * each channel from the Value ramp at hue offsets of +120, 0 and -120 degrees. Alpha passes
 * through unchanged both ways.
 */
using UnityEngine;

public struct HSLColor {
    public float h;
    public float s;
    public float l;
    public float a;

    public HSLColor(float h, float s, float l, float a) {
        this.h = h;
        this.s = s;
        this.l = l;
        this.a = a;
    }

    public HSLColor(float h, float s, float l) {
        this.h = h;
        this.s = s;
        this.l = l;
        this.a = 1f;
    }

    public HSLColor(Color c) {
        HSLColor temp = FromRGBA(c);
        this.h = temp.h;
        this.s = temp.s;
        this.l = temp.l;
        this.a = temp.a;
    }

    /// <summary>
    /// For (1, 0.5, 0): l = (0 + 1) / 2 = 0.5, delta 1, s = 1 / (1 + 0) = 1, and red is largest so
    /// h = (0.5 - 0) / 1 = 0.5, times 60 gives 30 degrees; equal channels skip all division and
    /// give a gray with hue 0.
    /// </summary>
    public static HSLColor FromRGBA(Color c) {
        float h, s, l;
        float a = c.a;
        float min = Mathf.Min(Mathf.Min(c.r, c.g), c.b);
        float max = Mathf.Max(Mathf.Max(c.r, c.g), c.b);
        l = (min + max) / 2f;
        if (min == max) {
            s = 0f;
            h = 0f;
        } else {
            float delta = max - min;
            s = (l <= 0.5f) ? (delta / (max + min)) : (delta / (2f - (max + min)));
            h = 0f;
            if (c.r == max) {
                h = (c.g - c.b) / delta;
            } else if (c.g == max) {
                h = 2f + (c.b - c.r) / delta;
            } else if (c.b == max) {
                h = 4f + (c.r - c.g) / delta;
            }
            h = Mathf.Repeat(h * 60f, 360);
        }
        return new HSLColor(h, s, l, a);
    }

    /// <summary>
    /// Reverses FromRGBA: h 30, s 1, l 0.5 gives max 1 and min 0, then red is Value at 150 = 1,
    /// green at 30 = 0.5, and blue at -90, wrapped to 270, = 0, giving (1, 0.5, 0).
    /// </summary>
    public Color ToRGBA() {
        float r, g, b;
        float a = this.a;
        float max = (l <= 0.5f)
            ? (l * (1f + s))
            : (l + s - l * s);
        float min = 2f * l - max;
        if (s == 0f) {
            r = g = b = l;
        } else {
            r = Value(min, max, h + 120f);
            g = Value(min, max, h);
            b = Value(min, max, h - 120f);
        }
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// Ramp over the wrapped hue: rises from min to max across 0-60, holds max up to 180, falls
    /// back across 180-240, then stays at min up to 360.
    /// </summary>
    private static float Value(float min, float max, float hue) {
        hue = Mathf.Repeat(hue, 360f);
        if (hue < 60f) {
            return min + (max - min) * hue / 60f;
        }
        if (hue < 180f) {
            return max;
        }
        if (hue < 240f) {
            return min + (max - min) * (240f - hue) / 60f;
        }
        return min;
    }

    public static implicit operator HSLColor(Color src) {
        return FromRGBA(src);
    }

    public static implicit operator Color(HSLColor src) {
        return src.ToRGBA();
    }
}
