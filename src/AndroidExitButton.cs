/*
 * Quits the app when Escape is pressed, and survives scene loads.
 */
using UnityEngine;

class AndroidExitButton : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}
	
	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
			Application.Quit();
	}
}
