using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instances are matched to prefabs by name, so prefab names should be unique; the first match
/// wins.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject[] objectPrefabs;
    public List<GameObject>[] pooledObjects;
    public int defaultBufferAmount = 3;
    public int[] amountToBuffer;
    protected Transform _transform;

    private List<string> _prefabNames = new List<string>();
	
    private void Awake()
    {
        _transform = transform;
    }
    void Start()
    {
        // pooledObjects is created here, so every pool call needs Start to have run.
        pooledObjects = new List<GameObject>[objectPrefabs.Length];
        int i = 0;
        //For each of the prefabs that we have listed
        foreach (GameObject objectPrefab in objectPrefabs)
        {
            _prefabNames.Add(objectPrefab.name);
            //Initialize the pooled objects list and the amount to buffer if it hasn't been set by th Inspector
            pooledObjects[i] = new List<GameObject>();

            int bufferAmount;

            // Counts are given per prefab index; prefabs past the end of amountToBuffer get
            // defaultBufferAmount.
            if (i < amountToBuffer.Length)
            {
                bufferAmount = amountToBuffer[i];
            }
            else
            {
                bufferAmount = defaultBufferAmount;
            }

            //put all of the objects into the list and set them to be deactivated and parented to the projectile object
            for (int n = 0; n < bufferAmount; n++)
            {
                GameObject newObj = Instantiate(objectPrefab) as GameObject;
                // Instantiate appends "(Clone)" to the name; restoring the prefab name lets
                // ReturnObjectToPool match it.
                newObj.name = objectPrefab.name;
                ReturnObjectToPool(newObj);
            }
            i++;
        }
    }
    public GameObject GetObjectByIndex(int i, bool onlyPooled)
    {
        // An index out of range returns null.
        if (i >= 0 && pooledObjects.Length > i)
        {
            //if there is an inactive instance of the projectile prefab ready to fire, grap it, if not make a new one
            if (pooledObjects[i].Count > 0)
            {
                //grab the first objet in the pool's list, set it active, null it's parent so it's not restricted to being in the
                //object pool's heirarchy, then remove it from the pool's list.
                GameObject pooledObject = pooledObjects[i][0];
                // Objects are taken from the front and returned to the back, so pooled objects are
                // reused in turn.
                pooledObjects[i].RemoveAt(0);
                pooledObject.transform.parent = null;
                // Activating runs the object's OnEnable handlers on each reuse.
                pooledObject.SetActive(true);
                return pooledObject;
            }
            else if (!onlyPooled)
            {
                // A fresh instance is already active and has no parent, like a pooled one.
                GameObject newObj = Instantiate(objectPrefabs[i]) as GameObject;
                newObj.name = objectPrefabs[i].name;
                return newObj;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns null for an unknown name, or when onlyPooled is set and none are free.
    /// </summary>
    public GameObject GetObjectForType(string objectName, bool onlyPooled)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            GameObject prefab = objectPrefabs[i];
            if (prefab.name == objectName)
            {//if there is an inactive instance of the projectile prefab ready to fire, grap it, if not make a new one
                if (pooledObjects[i].Count > 0)
                {//grab the first objet in the pool's list, set it active, null it's parent so it's not restricted to being in the
                    //object pool's heirarchy, then remove it from the pool's list.
                    GameObject pooledObject = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    pooledObject.transform.parent = null;
                    pooledObject.SetActive(true);
                    return pooledObject;
                }
                else if (!onlyPooled)
                {
                    GameObject newObj = Instantiate(objectPrefabs[i]) as GameObject;
                    newObj.name = objectPrefabs[i].name;
                    return newObj;
                }
                break;
            }
        }
        return null;
    }

    public GameObject GetRandomObject(bool onlyPooled)
    {
        // Each prefab name is equally likely; an empty prefab list throws.
        string n = _prefabNames[UnityEngine.Random.Range(0, _prefabNames.Count)];
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            GameObject prefab = objectPrefabs[i];
            if (prefab.name == n)
            {//if there is an inactive instance of the projectile prefab ready to fire, grap it, if not make a new one
                if (pooledObjects[i].Count > 0)
                {//grab the first objet in the pool's list, set it active, null it's parent so it's not restricted to being in the
                    //object pool's heirarchy, then remove it from the pool's list.
                    GameObject pooledObject = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    pooledObject.transform.parent = null;
                    pooledObject.SetActive(true);
                    return pooledObject;
                }
                else if (!onlyPooled)
                {
                    GameObject newObj = Instantiate(objectPrefabs[i]) as GameObject;
                    newObj.name = objectPrefabs[i].name;
                    return newObj;
                }
                break;
            }
        }
        return null;
    }

    /*
     * Returns true if the object is successfully returned.
     */
    public bool ReturnObjectToPool(GameObject obj)
    {
        // Unknown names return false and leave the object as it is. There is no check for an
        // object already in the list, so a second return adds a second entry.
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            if (objectPrefabs[i].name == obj.name)
            {
                //reset the parent, disable it, then add it to the list of pooled objects.
                obj.transform.parent = _transform;
                obj.SetActive(false);

                pooledObjects[i].Add(obj);

                return true;
            }
        }

        return false;
    }
	
	void OnDestroy()
	{
	}
}
