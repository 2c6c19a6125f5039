/*
 * At start, tints every object tagged "Background" with the activeColors entry at colorIndex,
 * taken from the ColorTileGenerator on this object, while keeping each sprite's own alpha.
 */
using UnityEngine;

public class SkyController : MonoBehaviour {
	public 	int colorIndex = 5;
	GameObject[] spritesToChangeColor;
	private ColorTileGenerator _tileGenerator;
	
	void Start () {
		_tileGenerator = GetComponent<ColorTileGenerator>();
		
		spritesToChangeColor = GameObject.FindGameObjectsWithTag ("Background");
		
		for (int i = 0; i < spritesToChangeColor.Length; i++) {
			Color newColor = _tileGenerator.activeColors[colorIndex];
			tk2dBaseSprite sp = spritesToChangeColor[i].GetComponent<tk2dBaseSprite>();
			newColor.a =sp.color.a;
			sp.color = newColor;
		}
	}
}
