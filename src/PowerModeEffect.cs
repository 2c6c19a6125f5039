/*
 * Drives the power-mode overlays: a background sprite with a lines object, and a foreground sprite
 * that rises 100 units into place and then shakes. Awake finds both sprites by scene object name.
 * Start places the foreground at the bottom of the visible area, records that y as its rest
 * position and fades both sprites out almost at once so they start hidden. Each show or hide fades
 * alpha over 0.2 seconds.
 */
using UnityEngine;

using DG.Tweening;

public class PowerModeEffect : MonoBehaviour 
{
	public GameObject lines;

	#region MEMBERS

	private tk2dSprite _powerBackground;
	
	private tk2dSprite _powerForeground;
	private Transform _powerForegroundTransform;
	private ShakeIt _powerShake;
	private float _powerForegroundInitY;

	#endregion


	#region UNITY_CBS
	
	void Awake()
	{
		_powerBackground = GameObject.Find ("Background_power").GetComponent<tk2dSprite> ();
		_powerForeground = GameObject.Find ("Foreground_power").GetComponent<tk2dSprite> ();
		_powerShake = _powerForeground.transform.GetComponent<ShakeIt>();
	}

	void Start()
	{
		_powerForegroundTransform = _powerForeground.transform;

		// Relies on CameraController.Init having cached the camera in its Awake, which Unity runs
		// before Start.
		Utils.SetLocalY (_powerForegroundTransform, CameraController.GetMinVisibleY);
		
		_powerForegroundInitY = _powerForegroundTransform.localPosition.y;

		Utils.FadeOutSprite (_powerBackground, 0.01f, 0);
		Utils.FadeOutSprite (_powerForeground, 0.01f, 0);
	}

	#endregion
	
	#region BACKGROUND

	public void ShowBackground()
	{
		lines.SetActive (true);
		Utils.FadeInSprite(_powerBackground, duration:0.2f,finalAlphaVal:0.8f, ease:Ease.InOutExpo);
	}
	
	public void HideBackground()
	{
		lines.SetActive (false);
		Utils.FadeOutSprite(_powerBackground, duration:0.2f);
	}

	#endregion

	#region FOREGROUND

	public void ShowPower()
	{
		// Plays the sound every time ShowPower is called.
		MasterAudio.PlaySoundAndForget ("powerupON");
		Utils.FadeInSprite(_powerForeground, duration:0.2f, finalAlphaVal:0.8f, ease:Ease.InOutExpo);
		// Example: a rest y of -480 snaps the foreground to -580, then it rises back to -480 over
		// 0.8 seconds.
		Utils.SetLocalY (_powerForegroundTransform, _powerForegroundInitY - 100f);
		_powerForegroundTransform.DOLocalMoveY (_powerForegroundInitY, 0.8f).SetEase (Ease.InCubic).OnComplete (() => OnShowPowerComplete ());
	}

	void OnShowPowerComplete()
	{
		_powerShake.StartShaking ();
	}

	public void HidePower()
	{
		// Killing the rise stops its completion callback, so shaking cannot start after the
		// foreground has been hidden.
		_powerForegroundTransform.DOKill();
		_powerShake.StopShaking();
		Utils.FadeOutSprite(_powerForeground, duration:0.2f);
	}

	#endregion
	public void HideAll()
	{
		HidePower ();
		HideBackground ();
	}
}
