using UnityEngine;
using Xunit;

/// <summary>Tests that run the engine stand-in in this process share its one scene, so they run one at a time.</summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>Builds small scenes for the in-process tests: what a caller of a part would set up.</summary>
public static class EngineScene
{
	/// <summary>An empty scene with a main camera at that height, and the time keeper the game's parts read.</summary>
	public static Camera Fresh(float cameraY = 0f)
	{
		Engine.Reset();
		PlayerPrefs.FilePath = null;
		new GameObject("TimeManager").AddComponent<TimeManager>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, cameraY, -10);
		cam.AddComponent<tk2dCamera>();
		Camera camera = cam.AddComponent<Camera>();
		CameraController.Init();
		Frames(1);
		return camera;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.AddComponent<tk2dSprite>();
		return go;
	}

	/// <summary>A prefab: an object made as an asset, never found, updated or awoken.</summary>
	public static GameObject Prefab(string name, System.Action<GameObject> build)
	{
		Engine.creatingAssets = true;
		try
		{
			GameObject go = new GameObject(name);
			build(go);
			return go;
		}
		finally { Engine.creatingAssets = false; }
	}
}
