/*
 * Shows the life count as a tiled sprite whose width is the number of lives times lifesize.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTiledSprite))]
public class LifeMeter : MonoBehaviour {
	private 	tk2dTiledSprite 		_tsprite;
	private 	Vector2 				_vec2;
	public 		float 					lifesize = 12.0f;

	void Awake(){
		_tsprite    = GetComponent<tk2dTiledSprite>();
	}

	private void Start(){ 

	}

	public void UpdateLife( int nLifes ){ 
		// Negative counts leave the width unchanged; for example, 3 lives at 12 units give 36.
		if (nLifes<0)	return;
		_vec2 		 = _tsprite.dimensions;
		_vec2.x 	 = nLifes*lifesize; 
		_tsprite.dimensions = _vec2;
	}
}
