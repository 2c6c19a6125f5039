/*
 * Shows a hit marker object, then deactivates it after timeToShow seconds. Update adds
 * TimeManager.deltaTime while the marker is shown, so the timing follows that clock. Calling Show
 * again restarts the count from 0.
 */
using UnityEngine;

public class HitEffect : Effect 
{
	#region MEMBERS

	public float timeToShow = 1f;

	public float y_variation_up = 75f;
	public float y_variation_down = 25f;

	private GameObject _go;
	private float _time;

	private bool _shown;
	private Vector3 _vec;
	
	#endregion
	
	#region UNITY_CBS
	
	protected override void Awake ()
	{
		base.Awake ();
		
		_go = gameObject;
	}
	
	private void Update ()
	{
		if (_shown)
		{
			_time += TimeManager.deltaTime;
			if (_time >= timeToShow)
			{
				Hide();
			}
		}
	}
	
	#endregion
	
	#region CACHE
	
	public override void Show ()
	{
		_shown = true;
		_time = 0;	
		_go.SetActive (true);
	}

	public override void Hide ()
	{
		_shown = false;

		_go.SetActive (false);
	}
	
	#endregion

}
