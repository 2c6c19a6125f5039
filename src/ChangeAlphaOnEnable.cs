/*
 * Gives the sprite a random opacity from 0 to 1 each time it is enabled, keeping its RGB color.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class ChangeAlphaOnEnable : MonoBehaviour
{
	tk2dSprite _sp;
	private Color _c;
	void Awake () 
	{
		_sp = GetComponent<tk2dSprite>();
	}

	void OnEnable()
	{
		_c = _sp.color;
		_c.a = UnityEngine.Random.Range(0.0f, 1.0f);
		_sp.color = _c;
	}
}
