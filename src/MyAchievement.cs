/*
 * Base class for achievements tracked both locally and on the online service, holding unlock
 * settings, progress and display data. Progress changes are flagged, so subclasses report only
 * real changes.
 */
using UnityEngine;

public abstract class MyAchievement : MonoBehaviour
{
	private GameObject _owner;
	private double _percentCompleted;
	private bool _progressChanged;
	public int TargetProgress = 1;
	public eUnlockMode unlockMode;
	public bool ShowNotification = true;

	public int currentValue{ get; set; }
	public int OrderInList;


	public int unlockVal;
	public bool Hidden=false;
	public string IconId;
	public string Title;
	public string Description;
	public eSkinAbility ability;

	public GameObject Owner {
		get {
			return _owner;
		}
		set {
			_owner = value;
			Initialize (_owner); 
		}
	}

	public double PercentCompleted {
		get {
			return _percentCompleted;
		}
		set {
			// Writing the same value clears the flag rather than leaving an earlier change
			// pending.
			if (value != _percentCompleted) {
				_percentCompleted = value;
				_progressChanged = true;
			} else {
				_progressChanged = false;
			}
		}
	}

	public bool ProgressChanged {
		get {
			// Reading clears the flag, so only the first read after a change returns true.
			var b = _progressChanged;
			_progressChanged = false;
			return b;
		}
	}

	public bool Completed {
		get {
			return PercentCompleted >= 100;
		}
	}
	#region Abstraction

	public abstract void Initialize (GameObject owner);

	public abstract string ID {
		get;
	}

	public abstract string GameServiceID {
		get;
	}

	public abstract string ProductID {
		get;
	}

	public abstract string LevelID {
		get;
	}

	public virtual void UpdateProgress ()
	{
		if (!Completed) {
			DataManager.Instance.ReportProgress (this);
		}
	}

	public virtual void UpdateLocalData ()
	{

	}

	public void Complete ()
	{
		// Completion goes through DataManager.ReportProgress, which unlocks the achievement only
		// when the platform is authenticated.
		PercentCompleted = 100;
		DataManager.Instance.ReportProgress (this);
	}
	#endregion
}
