/*
 * Base for layers whose child tiles are recycled once they fall below the camera. Awake collects
 * the direct children. Each Update compares every child's local y with
 * CameraController.GetMinVisibleY minus invisibleMargin and hands any child below that line to
 * OnChildBecameInvisible. The default handler repositions the child through SetChildPos and moves
 * it to the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileGenerator : MonoBehaviour
{
    protected List<Transform> _childList = new List<Transform>();

    public float invisibleMargin = 500;
    protected bool _enabling;
    private float _minVisibleY;

	protected virtual void Awake ()
	{
	    foreach (Transform t in transform)
	    {
	        _childList.Add(t);
	    }
	}
	
    //Let the children change its position to keep the effect of an infinity layer of tiles
	void Update ()
	{
	    _minVisibleY = CameraController.GetMinVisibleY;

	    // Runs from the end because handlers remove from and append to _childList during the loop,
	    // and an appended child is not visited again this frame.
	    for (int i = _childList.Count - 1; i >= 0; i--)
	    {
	        // For example, with a minimum visible y of 1000 and a margin of 500, a child is
	        // recycled once its y drops below 500.
	        if (_childList[i].localPosition.y < _minVisibleY - invisibleMargin)
	        {
	            OnChildBecameInvisible(_childList[i]);
	        }
	    }
	}

    private void OnEnable()
    {
        _enabling = true;
    }

    private void OnDisable()
    {
        _enabling = false;
    }

    protected virtual void SetChildPos(Transform item)
    {

    }

    protected virtual void OnChildBecameInvisible(Transform tf)
    {
        // SetChildPos runs before the child is moved to the end, so an override that reads the
        // last entry sees the list as it was before the move.
        SetChildPos(tf);

        _childList.Remove(tf);
        _childList.Add(tf);
    }
}
