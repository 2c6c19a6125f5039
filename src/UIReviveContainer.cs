/*
 * Revive panel, shown by moving it on screen rather than activating it. A revive click plays an ad
 * when ads are on and skips it otherwise. Either path ends in OnAdEnded, which restarts play by
 * reloading the scene.
 */
using UnityEngine;

public class UIReviveContainer : MonoBehaviour {

	public VariationBar bar;
	public tk2dBaseSprite buttonSp;
	public GameObject quitButton;
	
	private Transform _tf;
	void Awake()
	{
		_tf = transform;
	}
	
	void Start()
	{
		quitButton.SetActive(true);
		AdsManager.Instance.OnVideoEnded.AddListener += OnAdEnded;
		buttonSp.SetSprite(DataManager.Data.showAds ? "ui_revive_button" : "ui_store_next");
		Hide();
	}
	
	public void ReviveClick()
	{
		if (DataManager.Data.showAds)
		{
			// The panel hides only when the ad actually started; otherwise it stays up so the
			// player can retry or quit.
			if (AdsManager.Instance.ShowAd())
				Hide();
		} else
		{
			OnAdEnded();
		}
	}
	
	private void OnAdEnded(params object[] args)
	{
		// Reloading in the IN_GAME state is what brings the player back into play.
		DataManager.GamesWithoutAds = 0;
		GameManager.state = eGameState.IN_GAME;
		GameManager.Instance.ReloadScene();
	}
	
	private void OnMinReached(params object[] args)
	{
		quitButton.SetActive(true);
	}
	
	public void EndGameNow()
	{
		GameManager.Instance.EndGameScreen();
	}
	
	public void Show()
	{
		Utils.SetLocalX(_tf, 0f);
	}
	
	public void Hide()
	{
		// Parks the panel far off screen on x; Show moves it back to zero.
		Utils.SetLocalX(_tf, -10000f);
	}
}
