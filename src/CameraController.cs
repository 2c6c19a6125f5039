/// <summary>
/// Camera controller.
/// Used to Draw Camera Cullings.If Needed + Setting the zoom on Power mode 
/// </summary>

using UnityEngine;

using DG.Tweening;

/// <summary>
/// Zooms the tk2dCamera between a zoom factor of 1 and 1.2 and dispatches onZoomAnimCompleted with
/// the requested state. The static part caches Camera.main for layer culling and queries of the
/// visible world bounds.
/// </summary>
public class CameraController : MonoBehaviour 
{
	#region MEMBERS

	/*****	PRIVATE *****/
	private ShakeIt _shake;
	private SimpleCameraFollow _camFollow;

	private tk2dCamera _cam;

	/// <summary>
	/// This is read when a zoom tween completes, not when it starts. Because earlier zooms are not
	/// killed, each completion reports the most recent request.
	/// </summary>
	private eZoomState _zoomedTo;
	/*****	STATICS *****/
	private static Camera _camera;
	
	/***** EVENTS *****/
	public EventDispatcher onZoomAnimCompleted = new EventDispatcher();
	#endregion
	#region PROPERTIES

	public SimpleCameraFollow camFollow
	{
		get{ return _camFollow; }
	}
	public tk2dCamera cam
	{
		get{ return _cam; }
	}
	/// <summary>
	/// Duration used whenever a zoom is requested with speed 0.
	/// </summary>
	public float zoomAnimDuration { get; set; }

	#endregion
	private void Awake()
    {
		Init ();
		_shake = GetComponent<ShakeIt> ();
		_camFollow = GetComponent<SimpleCameraFollow> ();
		_cam = GetComponent<tk2dCamera> ();
    }

	//sets the zoom to player.Call on power mode
	private void ZoomPlayer(float speed = 0)
	{
		// speed is a duration in seconds, with 0 meaning zoomAnimDuration. The true flag in
		// SetUpdate makes the tween ignore Time.timeScale, so zooms keep full speed during slow
		// motion.
		DOTween.To(()=> { return _cam.ZoomFactor; }, x=> _cam.ZoomFactor = x, (_zoomedTo == eZoomState.ZOOM_IN) ? 1.2f : 1f, (speed ==0)?zoomAnimDuration : speed).SetEase(Ease.InCirc).SetUpdate(UpdateType.Normal,true).OnComplete(OnComplete);
	}

	private void OnComplete()
	{
		onZoomAnimCompleted.Dispatch (_zoomedTo);
	}

	public void ZoomInPlayer(float speed = 0)
	{
		_zoomedTo = eZoomState.ZOOM_IN; 
		ZoomPlayer (speed);
	}
	
	public void ZoomOutPlayer(float speed = 0)
	{
		_zoomedTo = eZoomState.ZOOM_OUT; 
		ZoomPlayer (speed);
	}
	

	public void StopShake()
	{
	}
	
	public void PowerShake()
	{
	}
	public void SingleShake()
	{
		_shake.StartShaking (0.1f, 70, 4f, eShakeAxis.X_AXIS);
	}

	#region STATIC

	/// <summary>
	/// Called from Awake. The static indicator and visible-bounds members need this cached camera
	/// before they are used.
	/// </summary>
	public static void Init()
	{
		_camera = Camera.main;
	}

	public static void ShowIndicators()
	{
		_camera.LayerCullingShow ("Indicator");
	}
	
	public static void HideIndicators()
	{
		_camera.LayerCullingHide ("Indicator");
	}
	
	/// <summary>
	/// Converts the bottom-left screen corner to world space. The Max getters use the top edge and
	/// the right edge instead.
	/// </summary>
	public static float GetMinVisibleY
	{
		get{ return _camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y; }
	}
	
	public static float GetMaxVisibleY
	{
		get{ return _camera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y; }
	}
	public static float GetMinVisibleX
	{
		get{ return _camera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x; }
	}
	
	public static float GetMaxVisibleX
	{
		get{ return _camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x; }
	}

	#endregion
}
