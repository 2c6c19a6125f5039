/*
 * Presents end-of-round scores. SetScores fills the labels and must be called first; Show then
 * pops the panel in and plays a DOTween sequence. The score label starts at blandScore, the
 * level-bonus label flashes on screen, and then the score switches to totalscore. If totalscore
 * equals highscore, the high-score label turns green, plays the "highscore" sound and bounces.
 * Outside that flash, the level-bonus label is parked at x -10000.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreTextContainer : MonoBehaviour {
	private tk2dTextMesh 	_scoreValue;
	private tk2dTextMesh 	_highlightValue;
	private tk2dTextMesh 	_levelValue;

	private Transform 		_transform;
	private bool 			_isHighScore;

	private Sequence 		_sequence;

	private int 			_blandscore;
	private int 			_totalscore;
	private int 			_levelScore;
	private int 			_highscore;

	
	protected static readonly Vector3 _scale05x = new Vector3(.5f, .5f, 1);
	protected static readonly Vector3 _scale1x  = new Vector3(1,1,1);

	private void Awake () {
		_transform 			= transform;
		_scoreValue         = _transform.FindChild("ScoreValue").GetComponent<tk2dTextMesh>();
		_highlightValue     = _transform.FindChild("HighscoreValue").GetComponent<tk2dTextMesh>();
		_levelValue 		= _transform.FindChild("LevelValue").GetComponent<tk2dTextMesh>();
		Utils.SetLocalX(_levelValue.transform,-10000);
	}


	public void Show( bool anim ){ 
		if (anim) {
			_transform.localScale = _scale05x;
			_transform.DOScale(_scale1x,.35f).SetEase(Ease.InCirc);
		}else{ 
			_transform.localScale = _scale1x;
		}
		
		// A previous sequence is killed only if it is still playing, before the new one replaces
		// it.
		if (_sequence != null && _sequence.IsPlaying()) { 
			_sequence.Kill();
		}

		_sequence = DOTween.Sequence();
		// Timeline: a 0.2 s wait, a 1 s score pop from 1.2, then a 0.6 s level-bonus pop from 1.3
		// before the score swaps to the total.
		_sequence.PrependInterval(0.2f);
		_sequence.AppendCallback ( () =>{ 
			_scoreValue.transform.localScale = new Vector3 (1.2f, 1.2f, 1);
		});
		_sequence.Append(_scoreValue.transform.DOScale(_scale1x, 1).SetEase(Ease.InElastic));
		_sequence.AppendCallback(() =>{ 
			Utils.SetLocalX(_levelValue.transform,0);
			_levelValue.transform.localScale = new Vector3(1.3f, 1.3f, 1);
		});
		_sequence.Append(_levelValue.transform.DOScale(_scale1x, 0.6f).SetEase(Ease.InCirc).OnComplete(() => { 
			Utils.SetLocalX(_levelValue.transform,-10000);
			_scoreValue.text = _totalscore.ToString ();
			_scoreValue.transform.localScale = new Vector3(1.2f, 1.2f, 1);

			_scoreValue.transform.DOScale(_scale1x, 0.7f).SetEase(Ease.InCirc).OnComplete(() => {
				if (_isHighScore) {
					_highlightValue.color = Color.green;
					_highlightValue.transform.localScale = new Vector3(2,2,2);
					MasterAudio.PlaySoundAndForget("highscore",1,null,0.4f,null);
					// Bounces for four loops of 1.2 s each.
					_highlightValue.transform.DOScale(_scale1x, 1.2f).SetEase(Ease.InElastic).SetLoops(4);
				}	
			});
			
		}).SetEase(Ease.InCirc));
	}

	public void SetScores(int blandScore ,int totalscore, int levelscore, int highscore){ 
		_blandscore =blandScore;
		_totalscore = totalscore;
		_levelScore = levelscore;
		_highscore = highscore;

		// The localized "level_bonus" string is used as a format with the level score as its first
		// argument.
		string lvlScore = string.Format(tk2dLocalization.Localize("level_bonus"),_levelScore); 
		_isHighScore = _totalscore == _highscore;
		_scoreValue.text = _blandscore.ToString ();
		_levelValue.text = lvlScore;
		_levelValue.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		Utils.SetLocalX(_levelValue.transform,-10000);

		_highlightValue.text = _highscore.ToString ();


	}
	public void Hide(){ 
		// Zero scale hides the panel; Show sets it back.
		_transform.localScale = Vector3.zero;
	}
}
