using UnityEngine;

public static class LoadingScreen
{
	public static void LoadScene(int level)
	{
		Application.LoadLevel(level);
	}
}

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
