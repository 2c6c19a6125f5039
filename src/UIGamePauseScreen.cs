/*
 * Pause overlay that shows the current skin's walk animation and ability text. On resume it runs a
 * 3-2-1 countdown before unpausing. ResumeGame hides the menu and starts the countdown coroutine,
 * which calls SetPause(false) and hides the overlay when it ends. A 3-second Timer is also wired
 * to the same unpause path, and its per-second event writes the count label.
 */
using UnityEngine;
using System.Collections;

public class UIGamePauseScreen : MonoBehaviour {
	
	public GameObject background;
	public tk2dTextMesh countText;
	public GameObject uiscreenContainer;
	public tk2dTextMesh descriptionText;
	public tk2dSpriteAnimator skinSprite;
	
	private Timer _timer;
	
	void Awake()
	{
		_timer = new Timer(3f);
		_timer.tickEvent.AddListener += Ontimer;
		_timer.updateSecondEvent.AddListener += OnUpdate;
	}
	
	void OnUpdate(params object[] args)
	{
		// Shows whole seconds left, rounded up, so 2.3 seconds remaining reads 3.
		countText.text = Mathf.Ceil(_timer.interval - _timer.currentTime) + string.Empty;
	}
	
	public void Show()
	{
		skinSprite.Play(PlayerAnimFactory.Instance.getSkinData.WALK);
		descriptionText.text = Const.skin_ability_label_inline_color
							 + PlayerAnimFactory.Instance.getSkinData.Name + "\n\n"
							 + Const.skin_ability_desc_inline_color
							 + PlayerAnimFactory.Instance.getSkinData.AbilityDesc;
		gameObject.SetActive(true);
		uiscreenContainer.SetActive(true);
		
		// Stops any running timer so an earlier countdown cannot unpause a freshly shown menu.
		_timer.Stop();
		countText.gameObject.SetActive(false);
		background.SetActive(true);
	}
	
	public void Hide()
	{
		skinSprite.Pause();
		uiscreenContainer.SetActive(false);
		countText.gameObject.SetActive(false);
		gameObject.SetActive(false);
		background.SetActive(false);
	}
	
	public void UnpauseAndQuit()
	{
		// Quitting from pause re-enables revive, clears the pause and reloads into the menu state.
		DataManager.CanRevive = true;
		GameManager.Instance.SetPause(false);
		GameManager.state = eGameState.MENU;
		GameManager.Instance.ReloadScene();
	}
	
	private void Ontimer(params object[] args)
	{	
		GameManager.Instance.SetPause(false);
		Hide();
	}	
	
	void Update()
	{}
	
	public void ResumeGame()
	{
		UnPauseGame();
	}
	
	private void UnPauseGame()
    {
		uiscreenContainer.SetActive(false);
		countText.gameObject.SetActive(true);
		StartCoroutine( PlayCountdownTimer(3));
	}

	private IEnumerator PlayCountdownTimer(int pauseDelay)
	{	
	    // realtimeSinceStartup ignores Time.timeScale, so the countdown advances even while the
	    // game is paused. At 1.5 seconds in, the label reads "2"; it is empty for the first 0.1
	    // seconds and once 3 seconds have passed.
	    float pauseEndTime = Time.realtimeSinceStartup + pauseDelay;
	    float startTime = Time.realtimeSinceStartup;
	
	    while (Time.realtimeSinceStartup < pauseEndTime) {
	    	if (Time.realtimeSinceStartup - startTime > 0.1f && Time.realtimeSinceStartup - startTime <= 1f) {
		        countText.text = "3";
			} 
			else if (Time.realtimeSinceStartup - startTime > 1f && Time.realtimeSinceStartup - startTime <= 2f) {
				countText.text = "2";
			}
			else if (Time.realtimeSinceStartup - startTime > 2f && Time.realtimeSinceStartup - startTime <= 3f) {
				countText.text = "1";
			}
			else {
				countText.text = string.Empty;
			}
	        yield return null;
	    }//while       

		GameManager.Instance.SetPause(false);
		Hide();	
	}
}
