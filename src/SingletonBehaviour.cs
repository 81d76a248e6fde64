using UnityEngine;

/// <summary>
/// Base for scene-wide managers: Get() returns the one instance, found in the scene while none has
/// awoken yet. Subclasses hook in through OnInitialize, OnEnabling and OnDestroying.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T instance;

    /// <summary>
    /// Null when the scene holds no active instance.
    /// </summary>
    public static T Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
        }
        return instance;
    }

    private void Awake()
    {
        instance = (T)this;
        OnInitialize();
    }

    private void OnEnable()
    {
        OnEnabling();
    }

    private void OnDestroy()
    {
        OnDestroying();
        if (instance == this)
        {
            instance = null;
        }
    }

    protected abstract void OnInitialize();
    protected abstract void OnEnabling();
    protected abstract void OnDestroying();
}
