/*
 * Loads a scene by build index at once through Application.LoadLevel.
 */
using UnityEngine;

public static class LoadingScreen
{
	public static void LoadScene(int level)
	{
		Application.LoadLevel(level);
	}
}
