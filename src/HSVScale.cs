/*
 * Keeps the input color's hue and saturation but sets lightness to maxV - step * (maxV - minV) /
 * nCount; with nCount 4 and defaults, step 1 gives 0.75.
 */
using UnityEngine;

public class HSVScale {
    private float _interval;
    private HSLColor _color;
    private float _max;

    public HSVScale(int nCount, float minV = 0f, float maxV = 1f) {
        _max = maxV;
        _interval = (maxV - minV) / nCount;
    }

    public Color getColor(Color color, int step) {
        _color = HSLColor.FromRGBA(color);
        _color.l = _max - step * _interval;
        return _color.ToRGBA();
    }
}
