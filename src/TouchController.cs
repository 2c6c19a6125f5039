/*
 * Turns mouse-button input into press and swipe events. On button down it records the start
 * position and starts a press timer. Once minPressStartTime of TimeManager time has passed, it
 * dispatches OnPress(true) a single time. On release it dispatches OnPress(false), stores the
 * release-minus-start vector, then in the same frame divides it by the frame time and dispatches
 * OnSwipe with the vector, its touch type and false. SimulateInput dispatches fixed vectors with
 * true. GetTouchType classifies a vector by its magnitude and dominant axis.
 */
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public EventDispatcher OnSwipe = new EventDispatcher();
    public EventDispatcher OnPress = new EventDispatcher();

    public static float minClickDist = 600.0f;
    public static float minTimeDoubleTap = 0.4f;
    public static float minPressStartTime = 0.2f;
    public static bool doubleClickEnabled = false;

    private bool _directionChosen;
    private Vector2 startPos = Vector2.zero;
    private static Vector2 _direction;
    private static Vector2 _prevDirection;
    private UnityEngine.Touch _touch;
    private float _pressTime = 0;
    private bool _press = false;
    private bool _pressDispatched = false;
    private Vector2 _releasePos = Vector2.zero;
    private static float _lastInputTime;
    private static float _inputInterval;

    private void Awake()
    {
        _lastInputTime = Time.timeSinceLevelLoad;
        _direction = Vector2.zero;
        _press = _pressDispatched = false;
    }

    private void Update()
    {
        if (_press && !_pressDispatched)
        {
            // Paused time adds zero, so the press timer stops during a pause.
            _pressTime += TimeManager.deltaTime;

            if (_pressTime >= minPressStartTime)
            {
                _pressDispatched = true;
                OnPress.Dispatch(true);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            _directionChosen = false;
            _pressDispatched = false;
            _press = true;
            _pressTime = 0;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _press = false;

            // Measures the gap between consecutive releases or simulated inputs, which the
            // double-click test uses.
            _inputInterval = Time.timeSinceLevelLoad - _lastInputTime;
            _lastInputTime = Time.timeSinceLevelLoad;

            _releasePos = Input.mousePosition;

            _prevDirection = _direction;
            _direction = _releasePos - startPos;
            _directionChosen = true;

            OnPress.Dispatch(false);
        }

        if (_directionChosen)
        {
            // Turns the pixel displacement into a speed per frame time. For example, a 30 px drag
            // at deltaTime 0.02 gives 1500, above minClickDist 600, so it counts as a swipe. A 10
            // px drag gives 500, which counts as a click. When deltaTime is zero, prevDeltaTime
            // avoids dividing by zero.
            if (TimeManager.deltaTime == 0)
                _direction /= TimeManager.prevDeltaTime;
            else
                _direction /= TimeManager.deltaTime;

            OnSwipe.Dispatch(_direction, GetTouchType(_direction), false);
            // Clearing the flag means each release produces exactly one swipe dispatch.
            startPos = Vector2.zero;
            _directionChosen = false;
        }
    }

    public Vector2 direction
    {
        get { return _direction; }
    }

    public void SimulateInput(eTouchType touchType)
    {
        _prevDirection = _direction;

        _inputInterval = Time.timeSinceLevelLoad - _lastInputTime;
        _lastInputTime = Time.timeSinceLevelLoad;

        if (touchType == eTouchType.USER_CLICK)
        {
            _direction = Vector2.zero;
        }
        else if (touchType == eTouchType.USER_SWIPE_UP)
        {
            // The large magnitudes keep simulated swipes well above minClickDist, so they classify
            // by axis. A click uses the zero vector.
            _direction = new Vector2(0, 1e+7f);
        }
        else if (touchType == eTouchType.USER_SWIPE_DOWN)
        {
            _direction = new Vector2(0, -1e+6f);
        }
        else if (touchType == eTouchType.USER_SWIPE_LEFT)
        {
            _direction = new Vector2(-1e+7f, 0);
        }
        else if (touchType == eTouchType.USER_SWIPE_RIGHT)
        {
            _direction = new Vector2(1e+7f, 0);
        }
        OnSwipe.Dispatch(_direction, GetTouchType(_direction), true);
    }

    /// <summary>
    /// Keeps only the dominant axis, with ties keeping y, and scales the result to unit length. For
    /// example, (3, -5) becomes (0, -1).
    /// </summary>
    public static Vector2 NormalizeSwipe(Vector2 vec)
    {
        if (Mathf.Abs(vec.x) > Mathf.Abs(vec.y))
        {
            vec.y = 0;
        }
        else if (Mathf.Abs(vec.x) <= Mathf.Abs(vec.y))
        {
            vec.x = 0;
        }
        vec.Normalize();

        return vec;
    }

    public static eTouchType GetTouchType(Vector2 vec)
    {
        return GetTouchType(vec, minClickDist);
    }

    public static eTouchType GetTouchType(Vector2 vec, float minClickMagnitude)
    {
        // Vectors no longer than the threshold count as clicks. A double click also needs the flag
        // enabled, at most 0.4 s since the previous input, and a previous direction that was
        // itself click-sized.
        if (Mathf.Abs(vec.magnitude) <= minClickMagnitude)
        {
            if (doubleClickEnabled && _inputInterval <= minTimeDoubleTap &&
                Mathf.Abs(_prevDirection.magnitude) <= minClickMagnitude)
                return eTouchType.USER_DOUBLE_CLICK;
            else
                return eTouchType.USER_CLICK;
        }
        else if (Math.Abs(vec.x) >= Mathf.Abs(vec.y))
        {
            return vec.x < 0 ? eTouchType.USER_SWIPE_LEFT : eTouchType.USER_SWIPE_RIGHT;
        }
        else if (Mathf.Abs(vec.y) >= Mathf.Abs(vec.x))
        {
            return vec.y < 0 ? eTouchType.USER_SWIPE_DOWN : eTouchType.USER_SWIPE_UP;
        }
        else
        {
            // Reached only when neither comparison holds, as with NaN components.
            return eTouchType.USER_INVALID;
        }
    }
}
