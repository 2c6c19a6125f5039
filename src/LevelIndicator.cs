/*
 * Shows the player level next to a shield icon and a progress bar. A positive level shows its
 * number and sets the bar to nextLevelPercent. Level 0 is shown as "1" in the same way. Any
 * negative level, including the default -1, clears the text, swaps to the off icon and hides both
 * bar objects. Start finds the text and icons, so SetLevel needs Start to have run.
 */
using UnityEngine;
using DG.Tweening;

public class LevelIndicator: MonoBehaviour {
	public SimpleTiledBar 		levelProgressBar;
	public tk2dBaseSprite  		levelBackBarSprite;
	
	private tk2dTextMesh 		_text;

	private GameObject 			_iconOFF;
	private GameObject 			_iconON;
	// Use this for initialization
	void Start () {
		_text = GetComponentInChildren<tk2dTextMesh>();
		_iconON = transform.FindChild("ShieldON").gameObject;
		_iconOFF = transform.FindChild("ShieldOFF").gameObject;
	}
	
	/// <summary>
	/// For example, SetLevel(3, 0.4f) shows "3" and the on icon, and passes 0.4 to the bar.
	/// </summary>
	public void SetLevel(int level = -1, float nextLevelPercent = 0 ){
		if( level > 0 ){ 
			_text.text = level+string.Empty;	
			_iconON.SetActive(true);
			_iconOFF.SetActive(false);

			levelProgressBar.gameObject.SetActive(true);
			levelBackBarSprite.gameObject.SetActive(true);
			levelProgressBar.SetPercent(nextLevelPercent);
		}else if(level == 0){
			_text.text = "1";	
			_iconON.SetActive(true);
			_iconOFF.SetActive(false);
			levelProgressBar.gameObject.SetActive(true);
			levelBackBarSprite.gameObject.SetActive(true);
			levelProgressBar.SetPercent(nextLevelPercent);
		}else{ 
			_text.text = string.Empty;					
			_iconON.SetActive(false);
			_iconOFF.SetActive(true);
			levelProgressBar.gameObject.SetActive(false);
			levelBackBarSprite.gameObject.SetActive(false);
		}
	}
}
