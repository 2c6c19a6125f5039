/*
 * Holds an EventDispatcher named onBecameInvisible for listeners on a tile child.
 */
using UnityEngine;

public class TileGeneratorChild : MonoBehaviour
{
    public EventDispatcher onBecameInvisible = new EventDispatcher();

    private float _minY;

	void Start () 
    {

	}
	
	void OnBecameInvisible () 
    {
	
	}
}
