/*
 * Picks a random background skin and a random sky or weather, and avoids repeating the previous
 * index of either. SetNewBackground sets the front, mid and back sprites from a base name plus
 * suffix, then calls SetNewSky. SetNewSky turns off every weather particle system, picks a sky,
 * and lowers the moon only when the chosen entry plays particles. The previous indices are static,
 * so the no-repeat rule holds across instances.
 */
using System;
using UnityEngine;

/// <summary>
/// Pairs a sky sprite name with an optional weather particle system; a null weatherPS means a plain
/// sky with no particles.
/// </summary>
[Serializable] 
public class WeatherSkin
{
	public ParticleSystem weatherPS;
	public string skinName;
}

public class BackgroundController : MonoBehaviour
{
	public string[] 				backgroundBaseNames;
	public WeatherSkin[]			weatherList;
	public Transform 				moon;
	
	public tk2dBaseSprite			frontSprite;	
	public tk2dBaseSprite			midSprite;
	public tk2dBaseSprite			backSprite;
	public tk2dBaseSprite			skySprite;
	
	private const string			_frontSuffix = "_front";
	private const string 			_midSuffix = "_mid";
	private const string 			_backSuffix = "_back";
	
	/// <summary>
	/// Indices of the last background and sky; both start at 0.
	/// </summary>
	private static int 				_prevIndex;
	private static int				_prevSkyIndex;
	
	private static float 			_upMoonPos = 55;
	private static float 			_downMoonPos = 14;
	
	
	private void Awake()
	{
		ClearSkies();
		SetNewBackground();
	}
	
	private void OnTimer( params object[] args )
	{
		GameManager.Instance.ShowFlash();
	}
	
	public void SetNewBackground()
	{
		// A roll equal to the previous index moves to the next index and wraps. With 4 names and a
		// previous index of 3, a roll of 3 becomes 0. With one name, the index stays the same.
		int newSkinIndex = UnityEngine.Random.Range(0, backgroundBaseNames.Length);
		
		if ( _prevIndex == newSkinIndex )
		{
			newSkinIndex++;
			if( newSkinIndex >= backgroundBaseNames.Length )
				newSkinIndex = 0;
		}
			
		_prevIndex 		= newSkinIndex;
		
		frontSprite.SetSprite( backgroundBaseNames[newSkinIndex] + _frontSuffix );
		midSprite.SetSprite( backgroundBaseNames[newSkinIndex] + _midSuffix );
		backSprite.SetSprite( backgroundBaseNames[newSkinIndex] + _backSuffix );
		
		SetNewSky();
	}
	
	private void ClearSkies()
	{
		Utils.SetLocalY( moon, _upMoonPos );
		
		for ( int i = 0; i < weatherList.Length; i++ )
		{
			if ( weatherList[i].weatherPS != null && weatherList[i].weatherPS.gameObject.activeSelf )
				weatherList[i].weatherPS.gameObject.SetActive( false );	
		}
	}
	
	public void SetNewSky()
	{
		ClearSkies();
		int index = UnityEngine.Random.Range( 0, weatherList.Length );
		
		if( _prevSkyIndex == index )
		{
			index++;
			
			if(index >= weatherList.Length)
				index = 0;
		}
		
		// The "skin3" background never gets a weather effect: if the chosen entry has particles,
		// sky entry 0 is used and no particles start.
		if(backgroundBaseNames[_prevIndex] == "skin3" && weatherList[index].weatherPS != null)
		{
			skySprite.SetSprite( weatherList[0].skinName );
			_prevSkyIndex 	= 0;
			Utils.SetLocalY( moon, _upMoonPos);
			return;
		}
		
		skySprite.SetSprite( weatherList[index].skinName );
		_prevSkyIndex		= index;
		Utils.SetLocalY( moon, _upMoonPos );
		
		// The moon stays at 55 and drops to 14 only while a weather effect plays.
		if ( weatherList[index].weatherPS != null)
		{
			weatherList[index].weatherPS.gameObject.SetActive ( true );
			weatherList[index].weatherPS.Play();
			Utils.SetLocalY( moon, _downMoonPos );
		}
		
	}
}
