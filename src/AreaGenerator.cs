/*
 * Keeps pooled objects scattered over the camera's visible area and replaces each one that drifts
 * below view with a fresh pooled object placed above the top of the screen. Awake caches the
 * camera, transform and ObjectPool before the base class collects the existing children. Start
 * fills the screen with startChildOnScreen objects. The base Update calls OnChildBecameInvisible,
 * which drops the child from _childList, hands it back to the pool and spawns a replacement.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ObjectPool))]
public class AreaGenerator : TileGenerator
{
	protected float _min_y;
	protected float _max_y;
	protected float _min_x;
	protected float _max_x;
	protected Vector3 _vec;

	private ObjectPool _pool;
    private Transform _transform;
    private Camera _cam;

    public int startChildOnScreen = 4;
    public float spawnTopHeight = 400f;
	
    protected override void Awake()
    {
        _cam = Camera.main;
        _transform = transform;
        _pool = GetComponent<ObjectPool>();

        base.Awake();
	}

    private void Start()
    {
        UpdateWorldVisibleBounds();
        for (int i = 0; i < startChildOnScreen; i++)
        {
            SetInsidePos(SpawnNewObject());
        }
    }

    protected override void SetChildPos(Transform item)
    {
        UpdateWorldVisibleBounds();
        // The new object lands in a band just above the screen. For example, with a top edge at y
        // 300 and spawnTopHeight 400, y falls between 300 and 700.
        _vec = new Vector3(Random.Range(_min_x, _max_x), Random.Range(_max_y, _max_y + spawnTopHeight), 0);
        item.localPosition = _vec;
    }

    private void SetInsidePos(Transform item)
    {
        _vec = new Vector3(Random.Range(_min_x, _max_x), Random.Range(_min_y, _max_y), 0);
        item.localPosition = _vec;
    }

    private void UpdateWorldVisibleBounds()
    {
        _min_y = _cam.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
        _max_y = _cam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
        _min_x = _cam.ScreenToWorldPoint(new Vector3(0, 0)).x;
        _max_x = _cam.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x;
    }

    protected override void OnChildBecameInvisible(Transform tf)
    {
        // While the component is disabled, children are left in place and nothing is recycled.
        if (!_enabling)
            return;

        _childList.Remove(tf);
        _pool.ReturnObjectToPool(tf.gameObject);
        SetChildPos(SpawnNewObject());
    }

    private Transform SpawnNewObject()
    {
        GameObject go = _pool.GetRandomObject(false);
        Transform t = go.transform;
        // Parenting under this generator makes the localPosition set afterwards relative to it. It
        // also keeps the object out of the pool's hierarchy until it is returned.
        t.parent = _transform;
        _childList.Add(t);
        return t;
    }
}
