/*
 * Generic single-instance base for MonoBehaviours. On first use, Instance finds an existing object
 * of type T, and the first Awake also claims the slot; either way the instance is kept across
 * scene loads. Any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    /// <summary>
    /// Each closed generic type has its own static field, so every T keeps a separate instance.
    /// </summary>
    static T _instance;
    static object _lock = new object();

    public static T Instance {
        get {
            lock (_lock) {
                if (_instance == null) {
                    // When nothing is found, Instance stays null and the search runs again on
                    // every access.
                    _instance = FindObjectOfType<T>();

                    if (_instance == null) {
                        Debug.Log(typeof(T) + " not found");
                    } else {
                        Debug.Log(typeof(T) + " is loaded");
                        DontDestroyOnLoad(_instance);
                    }
                }

                return _instance;
            }
        }
    }

    public void Awake() {
        if (_instance != null && _instance != this) {
            Debug.Log(gameObject.name + " is destroyed");
            // Destroys the whole GameObject, together with every other component on it.
            Destroy(gameObject);
        } else {
            // The first copy to wake becomes the instance, even before any Instance access.
            _instance = this as T;
            DontDestroyOnLoad(_instance);
        }
    }
}
