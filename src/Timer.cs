/// <summary>
/// Counts time from TimeManager.deltaTime, but only while running and only when its owner calls
/// Tick each frame. Each time accumulated time reaches one second, updateSecondEvent fires and that
/// count returns to zero. Once the current time reaches the limit, the timer resets and stops,
/// starts again if loop is set, and then tickEvent fires. The constructor leaves the limit at zero,
/// so begin with Restart, which copies interval into it; changes to interval apply at the next
/// Reset.
/// </summary>
public class Timer {
    public bool loop;
    protected float _currTime;
    protected float _nextTimeLimit;

    protected float _secsCount;

    protected bool _running;

    protected EventDispatcher _tickEvent;
    protected EventDispatcher _secondCountEvent;

    public Timer(float tinterval = 1f, bool tloop = false) {
        loop = tloop;
        interval = tinterval;

        _currTime = _secsCount = 0;
        _running = false;

        _tickEvent = new EventDispatcher();
        _secondCountEvent = new EventDispatcher();
    }

    public void Tick() {
        if (!_running) return;

        _currTime += TimeManager.deltaTime;
        _secsCount += TimeManager.deltaTime;

        if (_secsCount >= 1) {
            _secondCountEvent.Dispatch();
            _secsCount = 0;
        }

        if (_currTime >= _nextTimeLimit) {
            Reset();
            if (loop) Start();
            _tickEvent.Dispatch();
        }
    }

    public virtual void Reset() {
        _currTime = _secsCount = 0;
        _nextTimeLimit = interval;
        _running = false;
    }

    public virtual void Restart() {
        Reset();
        Start();
    }

    public virtual void Start() {
        _running = true;
    }

    public virtual void Stop() {
        _running = false;
    }

    public virtual void Pause(bool val) {
        _running = !val;
    }

    // ============= accessors ===================
    public EventDispatcher tickEvent {
        get { return _tickEvent; }
    }

    public EventDispatcher updateSecondEvent {
        get { return _secondCountEvent; }
    }

    public float currentTime {
        get { return _currTime; }
    }

    public float interval { get; set; }
}
