/*
 * Subscribes to the max-reached and min-reached events of each VariationBar in bars when it
 * starts.
 */
using UnityEngine;

public class StepVariationBar : MonoBehaviour {
	public VariationBar[] bars;
	int _currentIndex;

	void Start()
	{
		for(int i = 0; i < bars.Length; ++i)
		{
			bars[i].onMaxReached.AddListener += OnMaxReached;
			bars[i].onMinReached.AddListener += OnMinReached;
		}
	}

	void OnMinReached(params object[] args)
	{

	}

	void OnMaxReached(params object[] args)
	{

	}

}
