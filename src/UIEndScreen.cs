/*
 * End-of-run screen. When shown, it turns on the death hints, shows the level-up message if a
 * level was gained, shows the scores and fills a localized text with GameManager.finalY divided by
 * 10 as the height reached. Hiding turns the hints off before the base hide.
 */
using UnityEngine;

public class UIEndScreen : UIScreen 
{
	public tk2dTextMesh subdeathText;
	public DeathHitController deathHintController;

	ScoreTextContainer _scoreText;

	override protected void Awake()
	{
		base.Awake();
		_scoreText = GetComponentInChildren<ScoreTextContainer>();
	}
	
	public override void Show(bool anim)
	{
		base.Show(anim);
		deathHintController.gameObject.SetActive(true);
		if(LevelHelper.IsLevelUp)
			GameManager.Instance.ShowLevelUpMessage();

		_scoreText.Show(true);
		subdeathText.text = string.Format(tk2dLocalization.Localize("height_reached"),GameManager.Instance.finalY/10);
	}

	public override void Hide(bool anim)
	{
		deathHintController.gameObject.SetActive(false);
		base.Hide(anim);
	}
	
	public void SetScores(int blandScore, int totalscore, int levelscore, int highscore)
	{
		_scoreText.SetScores(blandScore,totalscore,levelscore,highscore);
	}
}
