/*
 * Turns the first touch into a gesture vector. Began stores the start point, each Moved updates
 * the drag from it, and Ended marks it ready. In that same Update the vector is divided by
 * TimeManager.deltaTime, sent through OnSwipe, and cleared. The static helpers classify a vector
 * as a click or a swipe by its larger component, or snap it to a unit axis vector.
 */
using System;
using UnityEngine;

public class SwipeController : MonoBehaviour
{
	public static readonly string USER_SWIPE_RIGHT = "swipeR";

	public static readonly string USER_SWIPE_LEFT = "swipeL";

	public static readonly string USER_SWIPE_UP = "swipeU";

	public static readonly string USER_SWIPE_DOWN = "swipeD";

	public static readonly string USER_CLICK = "click";

	public static readonly string USER_INVALID = "invalid";

	public EventDispatcher OnSwipe = new EventDispatcher();

	private Vector2 startPos = Vector2.zero;

	private bool _directionChosen;

	private Vector2 _direction;

	private Touch _touch;

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			_touch = Input.GetTouch(0);
			switch (_touch.phase)
			{
			case TouchPhase.Began:
				startPos = _touch.position;
				_directionChosen = false;
				break;
			case TouchPhase.Moved:
				_direction = _touch.position - startPos;
				break;
			case TouchPhase.Ended:
				_directionChosen = true;
				break;
			}
		}
		if (_directionChosen)
		{
			// A tap with no Moved phase sends a zero vector, which GetTouchType classifies as a
			// click.
			_direction /= TimeManager.deltaTime;
			OnSwipe.Dispatch(_direction);
			_direction = (startPos = Vector2.zero);
			_directionChosen = false;
		}
	}

	public Vector2 direction
	{
		get
		{
			return _direction;
		}
	}

	public static Vector2 NormalizeSwipe(Vector2 vec)
	{
		// Only the larger component is kept, with ties going to y. So (3,3) becomes (0,1), whereas
		// GetTouchType calls the same vector a right swipe. A zero vector stays zero.
		if (Mathf.Abs(vec.x) > Mathf.Abs(vec.y))
		{
			vec.y = 0f;
		}
		else if (Mathf.Abs(vec.x) <= Mathf.Abs(vec.y))
		{
			vec.x = 0f;
		}
		vec.Normalize();
		return vec;
	}

	public static string GetTouchType(Vector2 vec)
	{
		return GetTouchType(vec, 0f);
	}

	public static string GetTouchType(Vector2 vec, float minClickMagnitude)
	{
		if (vec.magnitude <= minClickMagnitude)
		{
			return USER_CLICK;
		}
		// Ties go to this horizontal check first. The final USER_INVALID return is reached only
		// when a component is NaN, since every other comparison succeeds.
		if (Mathf.Abs(vec.x) >= Mathf.Abs(vec.y))
		{
			return (!(vec.x < 0f)) ? USER_SWIPE_RIGHT : USER_SWIPE_LEFT;
		}
		if (Mathf.Abs(vec.y) >= Mathf.Abs(vec.x))
		{
			return (!(vec.y < 0f)) ? USER_SWIPE_UP : USER_SWIPE_DOWN;
		}
		return USER_INVALID;
	}
}
