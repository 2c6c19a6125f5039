/*
 * Skin store screen that pages through the skin list and shows unlock progress, with equip and buy
 * actions. The list and boss names load only in OnSkinsUpdated, so ShowSkin needs that event to
 * have fired first. Each ShowSkin call builds a three-part label: text, current value and target.
 * Its "hideReq" marker hides the requirement line. A PercentComplete of exactly 1 marks a skin as
 * unlocked. Purchases go through IAPAdapter, and a successful one reloads the scene into the menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStoreContainer : UIScreen {
	
	public Color equippableColor;
	public Color lockedColor;
	
	public tk2dSpriteAnimator sprite;
	public tk2dTextMesh title;
	public tk2dTextMesh title2;
	public tk2dTextMesh conditionLabel;
	public tk2dTextMesh valueLabel;
	public tk2dTextMesh requirementText;
	public tk2dTextMesh abilityText;
	public LevelIndicator levelIndicator;
	public SimpleBar reqBar;
	
	public GameObject buyButton;
	
	public GameObject equipButton;
	public tk2dTextMesh equipButtonText;
	
	private List<SkinData> _skins;
	private List<BossNameData> _bossesData;
	private int _currentIndex;
	/// <summary>
	/// Holds [condition text, current value, target value] for the skin on display; the middle slot
	/// may hold "hideReq".
	/// </summary>
	private string[] _itemdata;
	
	/// <summary>
	/// Static, so every store instance shares the labels last set in Start.
	/// </summary>
	private static string equip;
	private static string equipped;
	private static string locked;
	
	protected override void Awake()
	{
		base.Awake();
		
	}
	
	private void Start()
	{
		equip = tk2dLocalization.Localize("equip");
		equipped = tk2dLocalization.Localize("equipped");
		locked = "Locked";
		// Both events come from objects that outlive this screen; OnDestroy removes the handlers.
		PlayerAnimFactory.Instance.onSkinsUpdated.AddListener += OnSkinsUpdated;
		IAPAdapter.OnPurchaseComplete.AddListener += OnPurchaseComplete;
	}
	
	private void OnSkinsUpdated(params object[] args)
	{
		_bossesData = GameSettings.Instance.bossNames;
		_skins = PlayerAnimFactory.Instance.skinsList;
		ShowSkin(PlayerAnimFactory.Instance.currentSkinIndex);
	}
	
	private void OnPurchaseComplete(params object[] args)
	{
		// args[0] is the purchase success flag; a failed purchase leaves the store as it is.
		if ((bool) args[0])
		{
			GameManager.state = eGameState.MENU;
			GameManager.Instance.ReloadScene();
		}
	}
	
	public void ShowSkin(int index)
	{
		// Out-of-range indexes are ignored, so NextSkin and PrevSkin stop at the ends of the list.
		if (index < 0 || index >= _skins.Count)
			return;
		
		_currentIndex = index;
		title.text = title2.text = _skins[index].Name;
		sprite.Play(_skins[index].WALK);
		abilityText.text = _skins[index].AbilityDesc;
		_itemdata = GetConditionLabel(_skins[index].unlockMode, (int)_skins[index].currentVal, (int)_skins[index].unlockVal);
		
		requirementText.gameObject.SetActive(_itemdata[1] != "hideReq");
		
		conditionLabel.text = _itemdata[0];		
		// Unlocked skins show the target and the skin level; locked ones show "current of target",
		// such as "1200 of 5000" for a score goal, plus a progress bar.
		if (_skins[index].PercentComplete == 1f)
		{
			buyButton.SetActive(false);
			reqBar.gameObject.SetActive(false);		
			valueLabel.text = _itemdata[2];
			levelIndicator.SetLevel(_skins[index].level, LevelHelper.GetLevelProgress(_skins[index].level, _skins[index].xp));
			sprite.Sprite.color = Color.white;
		} else {
			buyButton.SetActive(true);
			reqBar.gameObject.SetActive(true);
			valueLabel.text = _itemdata[1] +" of "+ _itemdata[2];
			reqBar.SetValuePercent(_skins[index].PercentComplete);
			reqBar.SetColor(_skins[index].PercentComplete == 1f ? equippableColor : lockedColor);
			levelIndicator.SetLevel(-1, 0f);
		}
		
		SetButtonActive(_skins[index].PercentComplete == 1f);
		
		// Overrides the "equip" text set just above when this skin is already equipped.
		if (index == PlayerAnimFactory.Instance.currentSkinIndex)
			equipButtonText.text = equipped;
	}
	
	private string[] GetConditionLabel(eUnlockMode mode, int current, int val)
	{
		// Slots 1 and 2 start empty, so boss-kill goals leave the current value blank and unknown
		// modes give a null condition text.
		string[] label = new string[3];
		label[1] = string.Empty;
		label[2] = string.Empty;
		if (mode == eUnlockMode.NO_CONDITION)
		{	
			label[0] = tk2dLocalization.Localize("skin_req_default");
			// Marker that ShowSkin checks to hide the requirement line.
			label[1] = "hideReq";
		}
		else if (mode == eUnlockMode.KILL_BOSS_ID)
		{
			label[0] = tk2dLocalization.Localize("skin_req_boss");
			label[2] = GetBossName(val);
		} else if (mode == eUnlockMode.SCORE_VALUE)
		{
			label[0] = tk2dLocalization.Localize("skin_req_score");
			label[1] = current + string.Empty;
			label[2] = val.ToString();
		}
		else if (mode == eUnlockMode.TOTAL_BOSS_KILL)
		{
			label[0] = tk2dLocalization.Localize("skin_req_n_bosses");
			label[1] = current + string.Empty;
			label[2] = val.ToString();
		} else if (mode == eUnlockMode.TOTAL_KILLS_VALUE)
		{
			label[0] = tk2dLocalization.Localize("skin_req_n_minions");
			label[1] = current + string.Empty;
			label[2] = val.ToString();
		} else if (mode == eUnlockMode.TOTAL_POWER_USES)
		{
			label[0] = tk2dLocalization.Localize("skin_req_powers");
			label[1] = current + string.Empty;
			label[2] = val.ToString();
		}
		
		return label;
	}
	
	private string GetBossName(int id)
	{
		for (int i = 0; i < _bossesData.Count; i++)
		{
			if (_bossesData[i].ID == id)
				return _bossesData[i].name;
		}
		
		// An unknown ID yields a visible placeholder name instead of throwing.
		return "invalid boss: "+id;
	}
	
	private string GetValueLabel(eUnlockMode mode, int val)
	{
		// Returns the boss name for boss-kill goals, the number for other goals, and an empty
		// string when there is no condition.
		string str = string.Empty;
		if (mode == eUnlockMode.KILL_BOSS_ID)
		{
			str = GetBossName(val);
		}else if (mode != eUnlockMode.NO_CONDITION)
		{
			str = string.Empty + val;
		}
		
		return str;
	}
	
	public void NextSkin()
	{
		ShowSkin(_currentIndex + 1);
	}
	
	public void PrevSkin()
	{
		ShowSkin(_currentIndex - 1);
	}
	
	public void Equip()
	{
		// Only fully unlocked skins can be equipped; the choice is saved after returning to the
		// main screen.
		if (_skins[_currentIndex].PercentComplete == 1f)
		{
			DataManager.Instance.UpdateCurrentSkinWithNotification(_currentIndex);
			equipButtonText.text = equipped;
			GameManager.Instance.uiController.SetScreen(eUIScreenType.MAIN, true);
			DataManager.Instance.Save();
		}
	}
	
	public void IAPBuy()
	{
		string[] products = new string[]{
			"com.weldaro.towerslash.skinneo"
		};
		string[] managedItems = new string[]{
			"com.weldaro.towerslash.skinneo"
		};
		// Requests store data for one fixed product and logs the returned list.
		IAP.requestProductData(managedItems, products, productList => {
			Prime31.Utils.logObject( productList );
		});
	}
	
	public void BuySkin()
	{
		// A false return means the purchase could not start, and the player sees a localized
		// failure message.
		bool ret = IAPAdapter.BuySkin(_skins[_currentIndex].ProductID, _skins[_currentIndex].GameServiceID);
		if (!ret)
			GameManager.Instance.uiController.messageBox.Show (tk2dLocalization.Localize("iap_failed_message"), 0f);
	}
	
	public void SetButtonActive(bool val)
	{
		if (val)
		{
			equipButton.SetActive(true);
			valueLabel.color = equippableColor;
			equipButtonText.text = equip;
		} else
		{
			valueLabel.color = lockedColor;
			equipButtonText.text = locked;
			equipButton.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		// Unhooks from the singleton and static events so they do not call into a destroyed
		// screen.
		PlayerAnimFactory.Instance.onSkinsUpdated.AddListener -= OnSkinsUpdated;
		IAPAdapter.OnPurchaseComplete.AddListener -= OnPurchaseComplete;
	}
}
