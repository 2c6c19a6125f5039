/*
 * Spawns prefabs from the attached ObjectPool on a timer and keeps the active ones in _list. Awake
 * disables the component, so the Update-driven timer runs only after other code enables it.
 * UpdateData swaps in new settings and rebuilds the borders. RemoveFromStage and Reset return
 * objects to the pool, and Reset also disables the component again. Subclasses override
 * getNewData, UpdateBorders and AddToStage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = System.Object;


using Random = UnityEngine.Random;
/**
 * Crea prefabs en pantalla
 * */

[RequireComponent(typeof(ObjectPool))]
public class Factory : MonoBehaviour
{
    public int prefabsOnStageAtStart = 10;
    public float spawnInterval = 2;
    public List<PrefabSpawnData> prefabDataList;

    protected List<GameObject> _list = new List<GameObject>();
    protected float _currentTime;
    protected float _nextInterval;
    public Vector4 borderTop;
    public Vector4 borderBottom;
    public Vector4 borderLeft;
    public Vector4 borderRight;
    protected Vector4[] _arrBorders = new Vector4[4];
    protected ObjectPool _pool;
    protected GameObject _tempObj;
    protected const float _smargin = 50;

    protected virtual void Awake()
    {
        _pool = GetComponent<ObjectPool>();
        // The first interval equals spawnInterval with no jitter applied.
        _nextInterval = spawnInterval;
        UpdateBorders();

        enabled = false;
    }

    void Update()
    {
        UpdateSpawn();
    }

    public void UpdateData(int prefabsOnStart, float spawninterval, List<PrefabSpawnData> spawnData, float areaW, float areaH)
    {
        prefabsOnStageAtStart = prefabsOnStart;
        spawnInterval = spawninterval;
        prefabDataList = spawnData;

        // Each border stores an edge centre in x,y and half-lengths in z,w. For example, 800 by
        // 600 scales to 1080 by 810, giving borderLeft (-540, 0, 0, 355) and borderTop (0, 405,
        // 490, 0), after the 50-unit margin.
        areaW *= 1.35f;
        areaH *= 1.35f;
        borderLeft = new Vector4(-areaW / 2, 0, 0, areaH / 2 - _smargin);
        borderRight = new Vector4(areaW / 2, 0, 0, areaH / 2 - _smargin);
        borderTop = new Vector4(0, areaH / 2, areaW / 2 - _smargin, 0);
        borderBottom = new Vector4(0, -areaH / 2, areaW / 2 - _smargin, 0);
        UpdateBorders();
    }

    protected void UpdateSpawn()
    {
        // TimeManager.deltaTime is zero while paused, so the timer stops during a pause.
        _currentTime += TimeManager.deltaTime;
        if (_currentTime >= _nextInterval)
        {
            AddToStage();
            // Jitters the next wait by up to 30 percent. For example, spawnInterval 2 gives 1.4 to
            // 2.6 seconds.
            _nextInterval = spawnInterval + Random.Range(-0.3f * spawnInterval, 0.3f * spawnInterval);
            // Resetting to zero rather than subtracting drops any overshoot past the interval.
            _currentTime = 0;
        }
    }

    protected void MassSpawn(int number)
    {
        for (int i = 0; i < number; i++)
        {
            AddToStage(false);
        }
    }

    public virtual void AddToStage(bool spawnOnBorders = true)
    {
        PrefabSpawnData psd = getNewData();

        // With onlyPooled true, the pool returns null when no idle object of that name is left,
        // and this spawn is then skipped.
        _tempObj = _pool.GetObjectForType(psd.prefabName, true);
        if (null == _tempObj)
            return;
        _list.Add(_tempObj);
    }

    public virtual void RemoveFromStage(Transform tf)
    {
        _pool.ReturnObjectToPool(tf.gameObject);
        _list.Remove(tf.gameObject);
    }

    public virtual void Reset()
    {
        // Runs from the end so that RemoveAt does not shift entries that have not been visited
        // yet.
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            _pool.ReturnObjectToPool(_list[i].gameObject);
            _list.RemoveAt(i);
        }
        enabled = false;
    }

    protected virtual void UpdateBorders()
    {
        _arrBorders[0] = borderLeft;
        _arrBorders[1] = borderRight;
        _arrBorders[2] = borderTop;
        _arrBorders[3] = borderBottom;

    }

    protected virtual void OnDisable()
    {
        // Restarts the spawn countdown from zero each time the component is disabled.
        _currentTime = 0;
    }

    protected virtual PrefabSpawnData getNewData()
    {
        // Picks uniformly from the list. An empty list makes index 0 out of range.
        return prefabDataList[Random.Range(0, prefabDataList.Count)];
    }

    protected virtual void OnEnable()
    {
    }
}
