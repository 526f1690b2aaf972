/*
 * Gives each subclass type one shared instance: Instance finds or creates it on demand, and Awake
 * registers the first instance and removes duplicate components.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// Static fields are per closed type T, so each subclass tracks its own flag.
    /// </summary>
    private static bool inited = false;

    public static T Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).ToString());
                instance = go.AddComponent<T>();
            }
            if (!inited)
            {
                (instance as MonoSingleton<T>).Init();
            }
        }
        return instance;
    }

    protected void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            if (!inited)
            {
                Init();
            }
        }
        else if (instance != this)
        {
            // Removes only this component; its GameObject stays.
            Destroy(this);
        }
    }

    protected virtual void Init()
    {
        inited = true;
    }
}
