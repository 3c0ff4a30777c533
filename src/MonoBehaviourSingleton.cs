using UnityEngine;

/// <summary>
/// The one instance of T in the scene, found at the first access and kept while it lives.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T get
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<T>();
            return instance;
        }
    }
}
