/*
 * Shows one on-screen indicator for the latest touch. On Start it finds five child transforms by
 * name, hides them all, and subscribes to the touch controller's OnSwipe dispatcher. Each input
 * then hides every indicator and re-enables the one that matches the touch type.
 */
using UnityEngine;

public class InputDisplay : MonoBehaviour
{
	private Transform _swipeUSp;

	private Transform _swipeDSp;

	private Transform _swipeLSp;

	private Transform _clickSp;

	private Transform _swipeRSp;

	private void Start()
	{
		_swipeUSp = transform.FindChild("swipeU");
		_swipeDSp = transform.FindChild("swipeD");
		_swipeLSp = transform.FindChild("swipeL");
		_clickSp = transform.FindChild("click");
		_swipeRSp = transform.FindChild("swipeR");
		// All five children must exist. FindChild returns null for a missing name, and
		// HideIndicators then throws here.
		HideIndicators();
		GameManager.Instance.touchController.OnSwipe.AddListener += OnInput;
	}

	private void OnInput(params object[] args)
	{
		// The touch type is expected as an int in args[1], so a call with fewer than two arguments
		// throws. A type not listed in the switch leaves every indicator hidden.
		eTouchType touchType = (eTouchType)(int)args[1];
		HideIndicators();
		switch (touchType)
		{
		case eTouchType.USER_CLICK:
			_clickSp.renderer.enabled = true;
			break;
		case eTouchType.USER_SWIPE_DOWN:
			_swipeDSp.renderer.enabled = true;
			break;
		case eTouchType.USER_SWIPE_UP:
			_swipeUSp.renderer.enabled = true;
			break;
		case eTouchType.USER_SWIPE_LEFT:
			_swipeLSp.renderer.enabled = true;
			break;
		case eTouchType.USER_SWIPE_RIGHT:
			_swipeRSp.renderer.enabled = true;
			break;
		}
	}

	private void HideIndicators()
	{
		_swipeUSp.renderer.enabled = false;
		_swipeDSp.renderer.enabled = false;
		_swipeLSp.renderer.enabled = false;
		_swipeRSp.renderer.enabled = false;
		_clickSp.renderer.enabled = false;
	}
}
