using UnityEngine;

/// <summary>
/// Base for the scene's one-of-a-kind behaviours. Instance is the scene's T, looked up when first
/// asked for, so it does not depend on which Awake ran first.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Looked up again once the cached one is destroyed, as when a scene is loaded anew.
            if (!instance)
                instance = (T)FindObjectOfType(typeof(T));
            return instance;
        }
    }
}
