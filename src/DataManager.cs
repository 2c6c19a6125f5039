/*
 * Owns the player's save data and achievement state and links them to the online game service.
 * Awake keeps one persistent instance and loads the XML save from PlayerPrefs into Data. It then
 * builds the Achievements table from the attached SkinAchievement components and starts sign-in;
 * when authentication finishes, the callback merges the high score and achievement progress with
 * the service. Save gathers game state, reports three leaderboards, rebuilds the achievement list
 * and writes everything back as XML, and it also runs on quit. Most reporting methods do nothing
 * unless a platform is selected and authenticated.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public sealed class DataManager : MonoBehaviour
{
	private static DataManager _instance = null;
	private OnlineServicePlatform _currentPlatform;
	private static OnlineServicePlatform[] _onlineServices;
	public Leaderboard ScoreLeaderboard;
	public Leaderboard KillsLeaderboard;
	public Leaderboard BossKillsLeaderboard;
	public static bool IsSecondChance{get;set;}
	public static GameData GameSaveData{ get; set; }
	public static bool CanRevive{ get;set;}
	/// <summary>
	/// Keyed by GameServiceID. Save reads every value back as SkinAchievement, so only
	/// SkinAchievement components belong here.
	/// </summary>
	public static Hashtable Achievements{ get; private set; }
	public static SaveData Data{ get; private set; }
	public static Hashtable Leaderboards{ get; private set; }

	public static int GamesWithoutAds=0;
	public static DataManager Instance{ get{ return _instance;}}

	public bool unlockedAll=false;

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		if (HasMultipleInstances()) {
			Destroy(gameObject,0.15f);
			return;
		}
		_instance = this;
		this.Load ();
		// unlockedAll is an inspector flag; when it is set, every achievement is marked complete
		// and saved on each startup.
		if (unlockedAll) {
			UnlockAll ();
		}
		IAPAdapter.Init ();
		this.SignIn ();
	}
		
	public void SignIn(bool sync=true)
	{
		_currentPlatform.Authenticate ();
	}
	#region Data Save/Load	
	public bool Authenticated{ get { return _currentPlatform.IsAuthenticated; } }
	[ContextMenu("Load")]
	public void Load ()
	{
		CanRevive = true;
		LoadAttachedOnlineServices ();
		// Both branches end in LoadLocalAchievements, so Data is always read back from the stored
		// XML; on a first run a clean save is written beforehand.
		if (!PlayerPrefs.HasKey ("ScoreData"))
		{
			CreateCleanList ();
			LoadLocalAchievements ();
			return;
		}

		LoadLocalAchievements ();
	}

	private void LoadLocalAchievements(){
		var skins = this.GetComponents<SkinAchievement> ();
		// Requires the ScoreData key, which Load guarantees by writing a clean list when the key
		// is missing.
		Data = StringSerializer.Deserialize<SaveData> (PlayerPrefs.GetString ("ScoreData")); 
		if (Achievements != null) {
			Achievements.Clear();
		} else {
			Achievements = new Hashtable ();
		}
		foreach (var a in skins) {
			var create = true;
			foreach (var s in Data.achievementsData) {
				// Saved entries are matched to components by GameServiceID. Level is restored
				// before LevelChanged is cleared, since restoring a saved level is not a change to
				// report.
				if (string.Compare (a.GameServiceID, s.ID) == 0) {
					a.PercentCompleted = s.Progress;
					a.Level = s.level;
					a.XP = s.xp;
					a.LevelChanged = false;
					// Hashtable.Add throws on a duplicate key, so each component needs a distinct
					// GameServiceID.
					Achievements.Add (s.ID, a);
					create = false;
					break;
				}
			}
			// Runs for matched and new entries alike, recomputing progress from the loaded
			// counters and reporting any change.
			a.UpdateProgress ();
			if (create) {
				Achievements.Add (a.GameServiceID, a);
			}
		}
	}

	private void SyncWithLocalData(){
		if (_currentPlatform != null) {
			if (_currentPlatform.IsAuthenticated) {
				LoadHighscore();
				_currentPlatform.Sync (Achievements);
				if (PlayerAnimFactory.Instance!= null) {
					PlayerAnimFactory.Instance.UpdateSkins (Achievements, Data );
				}
			}
		}
	}
	private void LoadHighscore(){
		// Only the local user's entries count, and the high score can only rise: with local scores
		// of 800 and 1200 and a saved 1000, Data.highScore becomes 1200.
		Social.LoadScores (ScoreLeaderboard.ID, (scores) => {
			if (scores.Length > 0)
			{
				var val = 0.0f;
				foreach(var score in scores){
					if(score.userID==Social.localUser.id){
						val = Mathf.Max((float)score.value,val);
					}
				}
				if(Data!=null)
				{
					Data.highScore=Mathf.Max((int)val,Data.highScore);
				}
			}
			else
			{
				Debug.Log ("No scores loaded");
			}
		});
	}
	public void Save ()
	{
		// Live points and tips state is pulled in only when a GameManager exists; otherwise the
		// current Data is saved as it is.
		if (GameManager.Instance != null) {
			LevelHelper.SaveLevel();
			Data = GameManager.Instance.pointsController.Save(Data);
			Data.tipDataList = GameManager.Instance.tipsController.Save(Data.tipDataList);
		}
		// Each report stores the score on the leaderboard, and the score reaches the platform only
		// when the platform is authenticated.
		ScoreLeaderboard.ReportScore (Data.highScore);
		KillsLeaderboard.ReportScore (Data.numKills);
		BossKillsLeaderboard.ReportScore (Data.numBossKills);
		List<SkinAchievementSaveData> aList= new List<SkinAchievementSaveData> ();
		// Each achievement's progress is refreshed from the counters before it is copied into the
		// saved list.
		foreach (var a in Achievements.Values) {
			(a as MyAchievement).UpdateProgress();
			aList.Add( new SkinAchievementSaveData () {ID = (a as MyAchievement).GameServiceID, 
				Progress= (a as MyAchievement).PercentCompleted, 
				Hidden=(a as MyAchievement).Hidden, 
				level=(a as SkinAchievement).Level, 
				xp=(a as SkinAchievement).XP});
		}
		Data.achievementsData = aList;

		if (PlayerAnimFactory.Instance != null) {
			PlayerAnimFactory.Instance.UpdateSkins (Achievements, Data );
		}
		string data = StringSerializer.Serialize (Data);
		PlayerPrefs.SetString ("ScoreData", data);
	}

	private void CreateCleanList ()
	{
		Utils.Log("Create clean data!");
		// Achievements is emptied here and refilled by LoadLocalAchievements; Data itself is not
		// set until that method reads this XML back.
		Achievements = new Hashtable();
		var skins = this.GetComponents<SkinAchievement> ();
		SkinAchievementSaveData[] sData = new SkinAchievementSaveData[skins.Length];
		var i = 0;
		foreach (var skin in skins){
			sData[i] = new SkinAchievementSaveData () {ID = skin.GameServiceID, Hidden=skin.Hidden, level=1};
			i++;
		}
		SaveData da = new SaveData ();
		da.Reset ();
		da.achievementsData = new List<SkinAchievementSaveData> (sData);

		string data = StringSerializer.Serialize (da);
		PlayerPrefs.SetString ("ScoreData", data);
	}
	#endregion

	#region Achievements

	[ContextMenu("Unlock All")]
	public void UnlockAll ()
	{
		foreach (var a in Achievements.Values) {
			(a as MyAchievement).PercentCompleted = 100;
		}
		// Save persists the new progress, and UpdateProgress skips completed entries, so the 100
		// values stay.
		Save ();
	}

	[ContextMenu("Reset")]
	public void Reset ()
	{
		// Deleting the key makes Load write a clean save and read it back.
		PlayerPrefs.DeleteKey ("ScoreData");
		if (_currentPlatform != null) {
			_currentPlatform.Reset ();
		}
		Load ();
	}
	#endregion

	private void LoadAttachedOnlineServices ()
	{
		_onlineServices = this.GetComponents<OnlineServicePlatform> ();
		foreach (var os in _onlineServices) {
			// A GooglePlayService component must be attached, because it is the only type selected
			// and the next lines use the selection directly.
			if (os is GooglePlayService) {
				_currentPlatform = os;
				break;
			}
		}
		// Removing the handler before adding it keeps a single subscription when Load runs again,
		// as it does through Reset.
		_currentPlatform.OnAuthenticated.AddListener -= OnPlatformAuthenticated;
		_currentPlatform.OnAuthenticated.AddListener += OnPlatformAuthenticated;
	}
	#region Event callbacks
	private void OnPlatformAuthenticated (params object[] args)
	{
		SyncWithLocalData ();
	}
	private void reportProgressOnComplete (bool sucess)
	{
	
	}
	#endregion

	private bool HasMultipleInstances ()
	{
		//Cannot have more than one instance!
		DataManager[] instance = (DataManager[])FindObjectsOfType (typeof(DataManager));
		if (instance.Length > 1)
			return true;
		return false;
	}
	#region Player skins
	public void UpdateCurrentSkinWithNotification(int skin){
		Data.currentSkin = skin;
		if (PlayerAnimFactory.Instance != null) {
			PlayerAnimFactory.Instance.UpdateSkins (Achievements, Data );
		}
	}
	#endregion
	#region Notification / Google Play achievements
	/// <summary>
	/// Only unlocked with IDs provided by Google Play 
	/// </summary>
	/// <param name="achievementID">Achievement identifier from Google Play</param>
	public void ReportComplete (string achievementID)
	{
		// achievementID must be a key in Achievements, since a missing key yields null. The entry
		// is always marked complete and saved, but the banner and the unlock happen only when the
		// platform is authenticated.
		if (_currentPlatform != null) {
			(Achievements [achievementID] as MyAchievement).PercentCompleted = 100;
			if(_currentPlatform.IsAuthenticated && (Achievements [achievementID] as MyAchievement).Completed)
			{
				ShowBanner(Achievements [achievementID] as SkinAchievement);
				_currentPlatform.UnlockAchievement(Achievements [achievementID] as MyAchievement);
			}
			Save();
		}
	}
	public void HideAds(){
		// Persists the choice; AdsManager reads showAds when it starts.
		DataManager.Data.showAds = false;
		if (GameManager.Instance != null) {
			GameManager.Instance.uiController.uiMain.removeAdsButton.SetActive( false );
		}
		Save ();
	}

	public void ReportLevel(string achvID, int level){
		if (_currentPlatform != null) 
		{
			if(_currentPlatform.IsAuthenticated)
			{
				Utils.Log("report level :" + achvID);
				// The level is reported as progress scaled by 0.1, so level 5 becomes 0.5.
				Social.ReportProgress (achvID,level * 0.1, ( success =>{
					Utils.Log("success : "+ achvID +" : "+ success);
				}));
			}
		}
	}

	public void ReportProgress (MyAchievement achievement)
	{
		if (_currentPlatform != null) 
		{
			// Only completed achievements are unlocked here; this method sends no partial
			// progress.
			if(_currentPlatform.IsAuthenticated && achievement.Completed)
			{
				ShowBanner(achievement);
				_currentPlatform.UnlockAchievement(achievement);
			}
		}
	}
	public void ShowBanner(MyAchievement achievement){
		if (GameManager.Instance != null) {
			GameManager.Instance.ShowSkinsMessage();
		}
	}
	#endregion
	#region Leaderboards / Google Play Scores
	public void ShowLeaderBoardUI ()
	{
		if (_currentPlatform != null) {
			if (_currentPlatform.IsAuthenticated) {
				_currentPlatform.ShowLeaderBoardUI ();
			}
		}
	}

	public void ShowAchievementsUI(){
		if (_currentPlatform != null) {
			if (_currentPlatform.IsAuthenticated) {
				_currentPlatform.ShowAchievements ();
			}
		}
	}

	public void ReportScore (Leaderboard leaderboard)
	{
		if (_currentPlatform != null) {
			if (_currentPlatform.IsAuthenticated) {
				_currentPlatform.ReportScore (leaderboard);
			}
		}
	}
	#endregion
	#region Const Fetching
	public MyAchievement GetAchievementByProductID (string prodID)
	{
		// Returns the first match in Hashtable order, or null when no entry has that ProductID.
		foreach (var a in Achievements.Values) {
			if (string.Equals ((a as MyAchievement).ProductID, prodID)) {
				return a as MyAchievement;
			}
		}
		return null;
	}
	#endregion

	public SkinAchievement ActiveSkinAchievement{
		get {
			if(PlayerAnimFactory.Instance != null){
				// Looks up the entry by the current skin data's GameServiceID. When no
				// PlayerAnimFactory exists, the getter returns null and the setter does nothing.
				return (SkinAchievement)(Achievements [PlayerAnimFactory.Instance.getSkinData.GameServiceID]);
			}
			return null;
		}
		set {
			if (PlayerAnimFactory.Instance != null) {
				Achievements [PlayerAnimFactory.Instance.getSkinData.GameServiceID] = value;
			}
		}
	}

	void OnApplicationQuit ()
	{
		// Saving on quit keeps any progress made since the last explicit Save.
		Save ();
	}
}

/// <summary>
/// Converts objects to and from XML strings for storage in PlayerPrefs.
/// </summary>
internal static class StringSerializer
{
	public static string Serialize (object obj)
	{
		XmlSerializer xs = new XmlSerializer (obj.GetType ());
		using (var textWriter = new StringWriter ()) {
			xs.Serialize (textWriter, obj);
			return textWriter.ToString ();
		}
	}
	
	public static T Deserialize<T> (string data)
	{
		XmlSerializer xs = new XmlSerializer (typeof(T));
		using (var textReader = new StringReader (data)) {
			// A null XmlResolver stops the reader from fetching external resources referenced by
			// the XML.
			using (var xmlReader = XmlReader.Create (textReader, new XmlReaderSettings () { XmlResolver = null })) {
				return (T)xs.Deserialize (xmlReader);
			}
		}
	}
}
