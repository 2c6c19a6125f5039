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

    public static HSLColor FromRGBA(Color c) {
        float h, s, l;
        float a = c.a;
        float num = Mathf.Min(Mathf.Min(c.r, c.g), c.b);
        float num2 = Mathf.Max(Mathf.Max(c.r, c.g), c.b);
        l = (num + num2) / 2f;
        if (num == num2) {
            s = 0f;
            h = 0f;
        } else {
            float num3 = num2 - num;
            s = (l <= 0.5f) ? (num3 / (num2 + num)) : (num3 / (2f - (num2 + num)));
            h = 0f;
            if (c.r == num2) {
                h = (c.g - c.b) / num3;
            } else if (c.g == num2) {
                h = 2f + (c.b - c.r) / num3;
            } else if (c.b == num2) {
                h = 4f + (c.r - c.g) / num3;
            }
            h = Mathf.Repeat(h * 60f, 360);
        }
        return new HSLColor(h, s, l, a);
    }

    public Color ToRGBA() {
        float r, g, b;
        float a = this.a;
        float num;
        float num2 = (l <= 0.5f)
            ? (l * (1f + s))
            : (l + s - l * s);
        num = 2f * l - num2;
        if (s == 0f) {
            float num5 = l;
            b = num5;
            g = num5;
            r = num5;
        } else {
            r = Value(num, num2, h + 120f);
            g = Value(num, num2, h);
            b = Value(num, num2, h - 120f);
        }
        return new Color(r, g, b, a);
    }

    private static float Value(float n1, float n2, float hue) {
        hue = Mathf.Repeat(hue, 360f);
        if (hue < 60f) {
            return n1 + (n2 - n1) * hue / 60f;
        }
        if (hue < 180f) {
            return n2;
        }
        if (hue < 240f) {
            return n1 + (n2 - n1) * (240f - hue) / 60f;
        }
        return n1;
    }

    public static implicit operator HSLColor(Color src) {
        return FromRGBA(src);
    }

    public static implicit operator Color(HSLColor src) {
        return src.ToRGBA();
    }
}
