/*
 * Base class for a leaderboard. ReportScore stores the score and hands the board to DataManager,
 * which forwards it to the platform when authenticated; subclasses supply the ID.
 */
using UnityEngine;

public abstract class Leaderboard : MonoBehaviour
{
	private MonoBehaviour _owner;
	public long Score{ get; private set; }

	public void ReportScore(long newScore){
		Score = newScore;
		DataManager.Instance.ReportScore(this);

	}
	#region Properties for Abstraction
	public MonoBehaviour Owner{ get { return _owner; } set{ _owner = value;Initialize(_owner);} }
	public abstract string ID {
		get;
	}
	#endregion
	#region Methods for Abstraction
	public abstract void Initialize (MonoBehaviour owner);
	#endregion
}
