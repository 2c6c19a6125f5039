/*
 * Builds a vertical column of nChild sprites from a child named "Child". Each sprite is tinted
 * with one step of an HSVScale based on a randomly chosen entry of colors, and activeColors
 * exposes those tints. The template sits at the screen's bottom-left corner in world space, and
 * each clone is placed spacing units above the one before it.
 */
using UnityEngine;

public class ColorTileGenerator : MonoBehaviour
{
    public Color[] colors;
    public int spacing = 56;

    /// <summary>
    /// Static, so the last chosen color index is shared by every instance and carries over between
    /// them.
    /// </summary>
    private static int _prevIndex = 0;
    private Transform _transform;
    private Transform[] _listChild;
    private int _currentColor;
    private Vector3 _vec3;
    private tk2dSprite _sp;
    public int nChild = 15;
    private HSVScale _colorScale;
    private int v_interval;
    public Vector2 colorVRange = Vector2.zero;

    private Color[] _activeColors;
    private System.Random _rand;

    private void Awake()
    {
        _listChild = new Transform[nChild];
        _transform = transform;
        _activeColors = new Color[nChild];
        _rand = new System.Random();
        _currentColor = _rand.Next(0, colors.Length);

        // A single reroll makes repeating the previous base color less likely but does not rule it
        // out. With only one color, the index is always 0.
        if (_currentColor == _prevIndex)
        {
            _currentColor = _rand.Next(0, colors.Length);
        }

        _prevIndex = _currentColor;

        Transform t = _transform.FindChild("Child");
        _sp = t.GetComponent<tk2dSprite>();

        _colorScale = new HSVScale(nChild, colorVRange.x, colorVRange.y);

        // Step 0 of the scale tints the template and is also stored as the first active color.
        _sp.color = _activeColors[0] = _colorScale.getColor(colors[_currentColor], 0);
        _vec3 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        _vec3.z = 0;
        t.localPosition = _vec3;

        _listChild[0] = t;
        for (int i = 1; i < nChild; i++)
        {
            Transform tClone = (Transform)Instantiate(t);
            tClone.parent = _transform;
            _sp = tClone.GetComponent<tk2dSprite>();
            _sp.color = _colorScale.getColor(colors[_currentColor], i);
            // Builds on the previous child's position, so with spacing 56 the children sit at 0,
            // 56, 112 and so on above the template.
            _vec3 = _listChild[i - 1].localPosition;
            _vec3.y += spacing;
            tClone.localPosition = _vec3;
            _listChild[i] = tClone;
            _activeColors[i] = _sp.color;
        }
    }

    public Color[] activeColors
    {
        get { return _activeColors; }
    }
}
