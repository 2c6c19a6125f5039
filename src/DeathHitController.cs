/*
 * Shows a death hint for an enemy type. When enabled, it reads the last enemy type from
 * GameManager and looks up that type's hint entry. It then shows the localized description and
 * plays the animation named "hint_" plus the type.
 */
using UnityEngine;

public class DeathHitController : MonoBehaviour {
	public DeathHintData[] 	hintData;
	tk2dSpriteAnimator 		_animator;
	tk2dTextMesh  			_text;
	
	void Awake () {
		_animator   = transform.GetComponentInChildren<tk2dSpriteAnimator>();
		_text  		= transform.Find("Description").GetComponent<tk2dTextMesh>();
	}

	private void OnEnable(){ 
		if( GameManager.Instance != null ){
			ShowTip( GameManager.Instance.lastEnemyType);
		}
	}

	public void ShowTip(string enemyTypeName){ 
		DeathHintData _data = getData( enemyTypeName );
		_text.text = tk2dLocalization.Localize(_data.description);
		_animator.Play( "hint_"+enemyTypeName);
	}

	/// <summary>
	/// Searches linearly on classMame. With no match it returns an entry whose fields hold "NULL",
	/// and ShowTip then passes that to Localize.
	/// </summary>
	public DeathHintData getData(string className){ 
		for (int i = 0; i < hintData.Length; i++) {
			if( hintData[i].classMame == className)
				return hintData[i];
		}
		return new DeathHintData{ classMame="NULL",description="NULL"};
	}
}
