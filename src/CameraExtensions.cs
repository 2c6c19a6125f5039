/*
 * Extension methods that set or clear one named layer's bit in a camera's culling mask and keep
 * the other bits.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static void LayerCullingShow(this Camera cam, string layerName)
	{
		cam.cullingMask |= 1 << LayerMask.NameToLayer(layerName);
	}

	public static void LayerCullingHide(this Camera cam, string layerName)
	{
		cam.cullingMask &= ~(1 << LayerMask.NameToLayer(layerName));
	}
}
