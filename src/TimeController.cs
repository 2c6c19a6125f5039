/*
 * Static pause switch. deltaTime returns the Time.deltaTime sampled at Start or Resume and returns
 * zero after Pause. Pause and Resume also raise onTimerEvent with true or false. Update does not
 * resample the value, so it stays as last sampled.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
    public delegate void TimerEvent(bool pause);

    public static event TimerEvent onTimerEvent;

    protected static float _deltaTime;
    
    protected static bool _running = true;

    public static float deltaTime
    {
        get { return _deltaTime; }
    }


	void Start ()
	{
	    _deltaTime = Time.deltaTime;
	}
	
	void Update ()
	{
        if (!_running)
            return;

	}

    public static void Pause()
    {
        _deltaTime = 0;
        _running = false;

        // The event is null when it has no subscribers.
        if (null != onTimerEvent)
        {
            onTimerEvent(true);
        }
    }

    public static void Resume()
    {
        _deltaTime = Time.deltaTime;
        _running = true;

        if (null != onTimerEvent)
        {
            onTimerEvent(false);
        }
    }
}
