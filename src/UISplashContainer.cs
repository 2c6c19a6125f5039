/*
 * Splash screen using the plain UIScreen slide behaviour with nothing added.
 */
using UnityEngine;
using DG.Tweening;

public class UISplashContainer : UIScreen {
	
}
