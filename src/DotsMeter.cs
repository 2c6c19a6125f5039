/*
 * Draws a row of dots as a tiled sprite whose width is the dot count times unitySize; subclasses
 * read nPoints and _tsprite.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(tk2dTiledSprite))]
public class DotsMeter : MonoBehaviour {
	protected 	tk2dTiledSprite 		_tsprite;
	private 	Vector2 				_vec2;
	
	protected 	Tween 					_activeTween;
	public 		float 					unitySize = 12.0f;
	public 	    float 			        unitAnimSpeed = 1.0f;
	
	protected int nPoints;

	virtual protected void Awake(){
		_tsprite    = GetComponent<tk2dTiledSprite>();
	}

	public void SetNumPoints(int npoints){ 
		// Negative counts are ignored; for example, 4 dots at 12 units give a width of 48.
		if (npoints<0)	return;
		nPoints 		= npoints;
		_vec2 		 = _tsprite.dimensions;
		_vec2.x 	 = nPoints*unitySize; 
		_tsprite.dimensions = _vec2;
	}
}
