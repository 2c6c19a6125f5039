/*
 * Runs the one-time tutorial tips. Load maps each GameTip by its tip type into _tipsHash, applies
 * the saved TipData, and decides whether tips and minion tips are needed at all. ShowTip pauses
 * the game and shows a tip, either at once or after a delay. A swipe that matches the tip's touch
 * type hides it, and entering power mode hides tips waiting for a power-mode click. When the hide
 * animation ends, the game resumes and the dismissing input is replayed through the touch
 * controller. Save copies the Shown flags back into the save list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsController : MonoBehaviour, ILoadable
{
	public GameTip[] gameTips;
	eTipType _currentTip = eTipType.INVALID;
	bool _showMinionTips = false;

	public EventDispatcher OnShowMinionTipsChanged = new EventDispatcher();
	eTipType _tipMinionType = eTipType.INVALID;

	/// <summary>
	/// Keys are the int value of each tip's eTipType and values are the GameTip for that type.
	/// </summary>
	Hashtable _tipsHash = new Hashtable();
	TipsController _instance;
	
	public bool ShowTips
	{
		get;
		set;
	}
	
	public bool Paused
	{
		get;
		set;
	}
	
	/// <summary>
	/// OnShowMinionTipsChanged is dispatched only when the value actually changes.
	/// </summary>
	public bool ShowMinionTips
	{
		get
		{
			return _showMinionTips;
		}
		set
		{
			bool oldValue = _showMinionTips;
			_showMinionTips = value;
			
			if(oldValue != _showMinionTips)
				OnShowMinionTipsChanged.Dispatch(value);
		}
	}
	
	public eTipType CurrentTipType
	{
		get{return _currentTip;}
	}
	
	void Awake()
	{
		if(_instance != null)
			Destroy(_instance);
		_instance = this;
		Paused = false;
		_tipsHash = new Hashtable();
		_currentTip = eTipType.INVALID;
	}
	
	public List<TipData> Save(List<TipData> tipsData)
	{
		// Skipped while ShowTips is false, so the list then comes back unchanged.
		if(ShowTips)
			foreach(int key in _tipsHash.Keys)
				for(int i = 0; i < tipsData.Count; ++i)
					if(tipsData[i].type == ((GameTip)_tipsHash[key]).data.type && tipsData[i].Shown != ((GameTip)_tipsHash[key]).data.Shown)
						tipsData[i].Shown = ((GameTip)_tipsHash[key]).data.Shown;
		return tipsData;
	}
	
	public void Load()
	{
		List<TipData> tipsData = DataManager.Data.tipDataList;
		for(int i = 0; i < gameTips.Length; ++i)
		{
			// Every tip is hidden instantly and listens for its hide completion before the saved
			// data is applied.
			_tipsHash[(int)gameTips[i].data.type] = gameTips[i];
			gameTips[i].onHidecomplete.AddListener += OnTipHideComplete;
			gameTips[i].Hide(false);
		}
		
		ShowTips = false;
		ShowMinionTips = false;
		
		for(int i = 0; i < tipsData.Count; ++i)
		{
			// ShowTips becomes true if any saved tip is still unshown.
			if(!ShowTips && !tipsData[i].Shown)
				ShowTips = true;
			
			
			// Only list entries at indexes 1 to 3 count as minion tips, and the first unshown one
			// among them becomes _tipMinionType.
			if(!ShowMinionTips && i > 0 && i < 4 && !tipsData[i].Shown)
			{
				_tipMinionType = tipsData[i].type;
				ShowMinionTips = true;
			}
			
			((GameTip)_tipsHash[(int)tipsData[i].type]).data = tipsData[i];
		}
		
		GameManager.Instance.touchController.OnSwipe.AddListener += OnSwipe;
		GameManager.Instance.uiGame.powerModeChanged.AddListener += OnPowerModeChanged;
	}
	
	public void UpdateShowMinionsTips()
	{
		if(_tipMinionType != eTipType.INVALID)
		{
			// Moves to the next tip type by its int value. Once that value reaches 4, minion tips
			// are switched off, though _tipMinionType still advances.
			int nextTip = (int)_tipMinionType;
			nextTip += 1;
			
			if(nextTip >= 4)
				ShowMinionTips = false;
			
			_tipMinionType = (eTipType)nextTip;
		}
	}

	void OnPowerModeChanged(params object[] args)
	{
		// Acts only when the current tip is dismissed by a power-mode click. Entering power mode
		// (args[0] true) resumes the game and hides the tip instantly.
		if(_currentTip == eTipType.INVALID || ((GameTip)_tipsHash[(int)_currentTip]).data.touchType != eTouchType.POWER_MODE_CLICK)
			return;
		
		if((bool)args[0])
		{
			GameManager.Instance.SetPause(false);
			if(ShowTips)
				((GameTip)_tipsHash[(int)_currentTip]).Hide(false);
		}
	}
	
	void OnSwipe(params object[] args)
	{
		if(Paused || !ShowTips || _currentTip == eTipType.INVALID)
			return;
		
		// args[1] carries the swipe's touch type as an int.
		eTouchType type = (eTouchType)((int)args[1]);
		
		if(type == ((GameTip)_tipsHash[(int)_currentTip]).data.touchType)
			HideTip(((GameTip)_tipsHash[(int)_currentTip]).data.type);
	}
	
	public void ShowTip(eTipType id, float delay = 0, eTouchType type = eTouchType.USER_CLICK)
	{
		// The call does nothing when tips are off, the tip is missing or it was already shown;
		// CheckIfShown uses the same test.
		if(!ShowTips || _tipsHash[(int)id] == null || ((GameTip)_tipsHash[(int)id]).data.Shown)
			return;
		
		if(delay > 0)
			_instance.WaitFunc(id, delay, type);
		else
			ShowTipFunc(id, type);
	}
	
	public bool CheckIfShown(eTipType id)
	{
		return (!ShowTips || _tipsHash[(int)id] == null || ((GameTip)_tipsHash[(int)id]).data.Shown);
	}
	
	void WaitFunc(eTipType id, float delay, eTouchType type)
	{
		StartCoroutine(DelayShowTip(id, delay, type));
	}
	
	IEnumerator DelayShowTip(eTipType id, float secs, eTouchType type)
	{
		yield return new WaitForSeconds(secs);
		ShowTipFunc(id, type);
	}
	
	void ShowTipFunc(eTipType id, eTouchType type)
	{
		if(id == eTipType.BASIC_ENEMY || id == eTipType.ROTATE_ENEMY || id == eTipType.SPECIAL_ENEMY)
			UpdateShowMinionsTips();
		
		// Any other visible tip is hidden instantly so only one tip shows at a time.
		HideOthers(id);
		_currentTip = id;

		// GameTip.ShowTip returns INVALID when the tip was already shown, so the touch type and
		// the pause are set only for a tip that actually appears.
		if(_currentTip!= eTipType.INVALID && ((GameTip)_tipsHash[(int)_currentTip]).ShowTip() != eTipType.INVALID)
		{
			((GameTip)_tipsHash[(int)_currentTip]).data.touchType = type;
			GameManager.Instance.SetPause(true);
			((GameTip)_tipsHash[(int)_currentTip]).data.Shown = true;

		}
	}
	
	void OnTipHideComplete(params object[] args)
	{
		GameManager.Instance.SetPause(false);
		// The touch type is read before _currentTip is cleared, because the lookup needs it. It is
		// then replayed so the input that closed the tip still reaches the game.
		eTouchType type = ((GameTip)_tipsHash[(int)_currentTip]).data.touchType;
		_currentTip = eTipType.INVALID;
		GameManager.Instance.touchController.SimulateInput(type);
	}
	
	public void HideTip(eTipType id)
	{
		if(!ShowTips)
			return;
		
		((GameTip)_tipsHash[(int)id]).Hide(true);
	}

	void HideOthers(eTipType exceptionID)
	{
		foreach(int key in _tipsHash.Keys)
			if(exceptionID != (eTipType)key && ((GameTip)_tipsHash[key]).Showing)
				((GameTip)_tipsHash[key]).Hide(false);
	}

	/// <summary>
	/// Returns the prefab name for the pending minion tip type, or null when no minion tip is
	/// pending.
	/// </summary>
	public string GetNextMinionName()
	{
		if(_tipMinionType == eTipType.BASIC_ENEMY)
		{
			return Const.PREFAB_NAME_BASIC_MINION;
		}
		else if(_tipMinionType == eTipType.ROTATE_ENEMY)
		{
			return Const.PREFAB_NAME_ROTATOR_MINION;
		}
		else if(_tipMinionType == eTipType.SPECIAL_ENEMY)
		{
			return Const.PREFAB_NAME_SPECIAL_MINION;
		}
		else
			return null;
	}
}

/// <summary>
/// Saved for each tip: whether it was shown and the touch type that dismisses it.
/// </summary>
[System.Serializable]
public class TipData
{
	public eTipType type;
	public eTouchType touchType;
	public bool Shown;
}
