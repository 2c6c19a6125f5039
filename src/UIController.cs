/*
 * Switches between the menu, in-game, end and store screens found among its children, showing one
 * UIScreen and hiding the rest to follow GameManager.state. It also drives the three-way sound
 * toggle buttons and MasterAudio muting, and it persists the sound mode. A blocking background is
 * shown during in-app purchases, and the Escape key maps to back, pause and resume actions. Going
 * to the main menu or replaying goes through a scene reload, with GameManager.state set
 * beforehand.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	public eGameState state;
	public eUIScreenType screenType;
	public GameObject demoText;
	public GameObject backgroundPurchase;
	public MessageBox messageBox;
	
	UIGame _uiGame;
	UIMainMenu _uiMain;
	Transform _transform;
	GameObject[] _soundOnButtons;
	GameObject[] _soundOffButtons;
	GameObject[] _musicOffButtons;
	UIScreen[] _screens;

	void Awake () 
	{
		_transform = transform;
		// Looks up a scene object named MessageBox; its MessageBox component shows purchase
		// failure messages.
		messageBox = GameObject.Find("MessageBox").GetComponent<MessageBox>();
		// Each array holds the toggle buttons that SetSound shows for one sound mode.
		_soundOnButtons = GameObject.FindGameObjectsWithTag("SoundButtonOFF");
		_soundOffButtons = GameObject.FindGameObjectsWithTag("SoundButtonON");
		_musicOffButtons = GameObject.FindGameObjectsWithTag("SoundMusicOFF");
		_uiGame = _transform.GetComponentInChildren<UIGame>();
		_uiMain = _transform.GetComponentInChildren<UIMainMenu>();
		// The purchase background starts hidden and is shown only while a purchase request runs.
		backgroundPurchase.SetActive(false);

		_screens = GetComponentsInChildren<UIScreen>();
	}

	void Start()
	{
		// All screens are hidden first, so SetState starts with no screen visible.
		HideAllScreens();
		SetSound((eSoundMode)DataManager.Data.soundMode);
		SetState(GameManager.state, true);
		demoText.SetActive(GameSettings.Instance.level.demoMode);
		IAPAdapter.OnPurchaseComplete.AddListener += OnPurchaseProcessComplete;
		IAPAdapter.OnPurchaseRequestStarted.AddListener += OnPurchaseProcessStart;
	}

	void OnDestroy()
	{
		// Removes the purchase handlers added in Start.
		IAPAdapter.OnPurchaseComplete.AddListener -= OnPurchaseProcessComplete;	
		IAPAdapter.OnPurchaseRequestStarted.AddListener -= OnPurchaseProcessStart;
	}

	void OnPurchaseProcessComplete(params object[] args)
	{
		bool success = (bool)args[0];
		// A failed purchase shows a localized message, and the background is hidden either way.
		if(!success)
			messageBox.Show(tk2dLocalization.Localize("iap_failed_message"));
		backgroundPurchase.SetActive(false);
	}

	void OnPurchaseProcessStart(params object[] args)
	{
		backgroundPurchase.SetActive(true);
	}

	void Update()
	{
		// Escape goes back to the main menu from the end state, or from the end or store screen in
		// the menu. In game it resumes from the pause screen and pauses otherwise.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(state == eGameState.MENU)
			{
				if(screenType == eUIScreenType.ENDGAME || screenType == eUIScreenType.STORE)
				{
					MainMenu();
				}
			}
			else if(state == eGameState.END_SCREEN)
			{
				MainMenu();
			}
			else if(state == eGameState.IN_GAME)
			{
				if(screenType == eUIScreenType.PAUSE)
				{
					_uiGame.pauseScreen.ResumeGame();
				}
				else
					GameManager.Instance.PauseGameButton();
			}
		}
	}

	public void Pause()
	{
		screenType = eUIScreenType.PAUSE;
		_uiGame.pauseScreen.Show();
	}
	
	public void Unpause()
	{
		screenType = eUIScreenType.IN_GAME;
		_uiGame.pauseScreen.Hide();
	}

	public void NoSound()
	{
		SetSound(eSoundMode.NO_SOUND);
	}

	public void FxOnly()
	{
		SetSound(eSoundMode.FX_ONLY);
	}

	public void AllSound()
	{
		SetSound(eSoundMode.ALL);
	}

	public void SetSound(eSoundMode soundMode)
	{
		// Exactly one button group stays active for each mode: objects tagged SoundButtonOFF for
		// NO_SOUND, SoundMusicOFF for FX_ONLY and SoundButtonON for ALL.
		switch(soundMode)
		{
			case eSoundMode.NO_SOUND:
				for(int i = 0; i < _soundOnButtons.Length; ++i)
					_soundOnButtons[i].SetActive(true);

				for(int i = 0; i < _musicOffButtons.Length; ++i)
					_musicOffButtons[i].SetActive(false);

				for(int i = 0; i < _soundOffButtons.Length; ++i)
					_soundOffButtons[i].SetActive(false);
				
				MasterAudio.MuteEverything();
				break;

			case eSoundMode.FX_ONLY:
				for(int i = 0; i < _soundOnButtons.Length; ++i)
					_soundOnButtons[i].SetActive(false);
				
				for(int i = 0; i < _musicOffButtons.Length; ++i)
					_musicOffButtons[i].SetActive(true);
				
				for(int i = 0; i < _soundOffButtons.Length; ++i)
					_soundOffButtons[i].SetActive(false);
				
				// FX_ONLY unmutes everything and then mutes only the playlists, so effects stay
				// audible.
				MasterAudio.UnmuteEverything();
				MasterAudio.MuteAllPlaylists();
				break;

			case eSoundMode.ALL:
				for(int i = 0; i < _soundOnButtons.Length; ++i)
					_soundOnButtons[i].SetActive(false);
				
				for(int i = 0; i < _musicOffButtons.Length; ++i)
					_musicOffButtons[i].SetActive(false);
				
				for(int i = 0; i < _soundOffButtons.Length; ++i)
					_soundOffButtons[i].SetActive(true);
				
				MasterAudio.UnmuteEverything();
				break;

			default:
				break;
		}
		// Stored even for an unknown mode that the switch skips.
		DataManager.Data.soundMode = (int)soundMode;
	}
	
	public void SetState(eGameState newState, bool anim = false)
	{
		// Nothing happens when the state is unchanged. States other than menu, in game and end
		// screen are stored without changing screens.
		if(newState != state)
		{
			if(newState == eGameState.MENU)
				SetScreen(eUIScreenType.MAIN, anim);
			else if(newState == eGameState.IN_GAME)
				SetScreen(eUIScreenType.IN_GAME, anim);
			else if(newState == eGameState.END_SCREEN)
				SetScreen(eUIScreenType.ENDGAME, anim);
			
			state = newState;
		}
	}

	void HideAllScreens()
	{
		for(int i = 0; i < _screens.Length; ++i)
			_screens[i].Hide(false);
	}

	public void SetScreen(eUIScreenType type, bool anim)
	{
		for(int i = 0; i < _screens.Length; ++i)
		{
			if(_screens[i].screenType == type)
			{
				// screenType is updated only when the matching screen was hidden and is now shown;
				// a screen already shown is left alone.
				if(!_screens[i].shown)
				{
					screenType = type;
					_screens[i].Show(anim);
				}
			}
			else if(_screens[i].shown)
				_screens[i].Hide(anim);
		}
	}

	UIScreen GetScreen(eUIScreenType type)
	{
		for(int i = 0; i < _screens.Length; ++i)
		{
			if(_screens[i].screenType == type)
				return _screens[i];
		}
		return null;
	}
		
	public void ShowAchievements()
	{
		DataManager.Instance.ShowAchievementsUI();
	}
	
	public void ResetAchievements()
	{
		DataManager.Instance.Reset();
	}
	
	public void RemoveAds()
	{
		if(IAPAdapter.BuyRemoveAds() == false)
		{
			GameManager.Instance.uiController.messageBox.Show(tk2dLocalization.Localize("iap_failed_message"));
		}
	}
	
	public void RestoreTransactions()
	{
		IAPAdapter.RetreaveIAPs();
	}
	
	public void MainMenu()
	{
		// The new state is set before the reload so the reloaded scene starts in the menu.
		GameManager.state = eGameState.MENU;
		GameManager.Instance.ReloadScene();
	}
	
	public void PlayGame()
	{
		// From the end screen, a replay reloads the scene in the in-game state; otherwise the game
		// starts in the current scene.
		if(GameManager.state == eGameState.END_SCREEN)
		{
			GameManager.state = eGameState.IN_GAME;
			GameManager.Instance.ReloadScene();
		}
		else
			GameManager.Instance.RunGame();
	}
	
	/// <summary>
	/// args holds four ints, the bland, total, level and high score in that order, which are passed
	/// to the end screen.
	/// </summary>
	public void OnScoreUpdated(params object[] args)
	{	
		(GetScreen(eUIScreenType.ENDGAME) as UIEndScreen).SetScores((int)args[0],(int)args[1],(int)args[2],(int)args[3]);
	}
	
	public void ShowBoards()
	{
		DataManager.Instance.ShowLeaderBoardUI();
	}

	public void ShowUnlockables()
	{
		SetScreen(eUIScreenType.STORE, true);
	}

	public void ShowMain()
	{
		SetScreen(eUIScreenType.MAIN, true);
	}

	public UIGame uiGame 
	{
		get{return _uiGame;}
	}
	
	public UIMainMenu uiMain 
	{
		get{return _uiMain;}
	}
}
