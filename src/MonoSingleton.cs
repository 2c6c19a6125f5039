/*
 * Base for components that have one shared instance. Instance finds one in the scene and caches
 * it. Awake destroys the GameObject of a different cached instance and clears the cache, so the
 * next Instance read searches the scene again.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
            }

            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(_instance.gameObject);
            _instance = null;
        }
    }
}
