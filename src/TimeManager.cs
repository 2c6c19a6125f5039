/*
 * Singleton time source. While running, Update copies Time.deltaTime into the static deltaTime
 * each frame. Pause freezes it at zero and raises onTimerEvent(true), and Resume restores it and
 * raises onTimerEvent(false). StartSlowMoAnim sets timeScale to 0.25 and restarts a 0.15 Timer,
 * which Update ticks only while slow. Its tick handler calls StopSlowMoAnim, which restores
 * timeScale 1. The static slow-motion methods go through _instance, so they need an instance whose
 * Awake and Start have run.
 */
using UnityEngine;

public class TimeManager : MonoSingleton<TimeManager>
{
    public delegate void TimerEvent(bool pause);

    public event TimerEvent onTimerEvent;

    private Timer _timer;
    private static bool _slow;
    private bool _running = true;
    private static float _deltaTime = 0;
    /// <summary>
    /// This private field hides the _instance inherited from MonoSingleton. It is the one that
    /// Awake and the static methods use.
    /// </summary>
    private static TimeManager _instance;

    public static float deltaTime
    {
        get { return _deltaTime; }
    }

    public static float prevDeltaTime { get; set; }

    void Awake()
    {
        // The newest TimeManager wins, and the previous one's GameObject is destroyed.
        if (null != _instance)
        {
            Destroy(_instance.gameObject);
        }
        _instance = this;
    }

	// Use this for initialization
    void Start()
    {
        // prevDeltaTime is set only here. TouchController falls back on it when deltaTime is zero.
        _deltaTime = prevDeltaTime = Time.deltaTime;
        _slow = false;
        _running = true;
        _timer = new Timer(0.15f, true);
        _timer.tickEvent.AddListener += OnSlowTick;
    }

    private void OnSlowTick(params object[] args)
    {
        StopSlowMoAnim();
    }

    // Update is called once per frame
    void Update()
    {
        if (!_running)
            return;

        if (_slow)
        {
            // The timer is advanced only while slow motion is active.
            _timer.Tick();
        }

        // Time.deltaTime is already scaled by timeScale, so during slow motion it is about a
        // quarter of the real frame time.
        _deltaTime = Time.deltaTime;
    }

    public void Pause()
    {
        _running = false;
        _deltaTime = 0;

        if (null != onTimerEvent)
        {
            onTimerEvent(true);
        }
    }

    public static void Reset()
    {
        StopSlowMoAnim();
    }

    public void Resume()
    {
        _deltaTime = Time.deltaTime;
        _running = true;

        if (null != onTimerEvent)
        {
            onTimerEvent(false);
        }
    }

    /*
     * 
     * Time Speed Functions
     * 
     */

	public static void StartSlowMoAnim ()
    {
        SlowMo(true);
	    // SlowMo runs first so that timeScale is already reduced when the timer restarts.
	    _instance._timer.Restart();
	}
    
    public static void SlowMo(bool val)
    {
        if(val)
        {
            _slow = true;
            Time.timeScale = 0.25f;
        }
        else
        {
            _slow = false;
            Time.timeScale = 1.0f;
        }
    }
    
    public static void StopSlowMoAnim()
    {
        SlowMo(false);
        _instance._timer.Stop();
    }
}
