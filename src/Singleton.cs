/*
 * Generic base for scene-wide managers, whose subclasses expose mInstance through their own
 * Instance property. The first read finds the single scene object of type T, renames it after T
 * and caches it. If none exists, the getter creates a new object that carries T and keeps it
 * across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    protected static Singleton<T> mInstance
    {
        get
        {
            // Unity's overloaded bool test also treats a destroyed object as missing, which
            // triggers a new search.
            if (!_mInstance)
            {
                T[] managers = FindSceneObjectsOfType(typeof(T)) as T[];

                if (managers.Length != 0)
                {
                    if (managers.Length == 1)
                    {
                        _mInstance = managers[0];
                        _mInstance.gameObject.name = typeof(T).Name;
                        return _mInstance;
                    }
                    else
                    {
                        // When several exist, all of them are destroyed and a fresh one is created
                        // in their place, so any state set on the scene copies is lost.
                        Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
                        foreach (T manager in managers)
                        {
                            Destroy(manager.gameObject);
                        }
                    }
                }

                var instObj = new GameObject(typeof(T).Name, typeof(T));
                _mInstance  = instObj.GetComponent<T>();
                DontDestroyOnLoad(instObj);
            }
            return _mInstance;
        }

        // The `as` cast stores null for a value that is not a T, so the next read searches the
        // scene again.
        set { _mInstance = value as T; }
    }

    private static T _mInstance;	
}
