// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject owner;
    internal bool awoken;
    internal bool enabledSent;
    internal bool started;

    public GameObject gameObject => owner;
    public Transform transform => owner.transform;

    public override string name
    {
        get => owner != null ? owner.name : "";
        set => owner.name = value;
    }

    public string tag
    {
        get => owner.tag;
        set => owner.tag = value;
    }

    internal virtual bool isEnabled => true;

    // Called when AddComponent or new GameObject(name, types) attaches the component, before Awake (not for clones).
    internal virtual void OnCreated()
    {
    }

    public T GetComponent<T>() => owner.GetComponent<T>();
    public T[] GetComponents<T>() => owner.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        owner.SendMessage(methodName, value, options);
    }

    public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        owner.BroadcastMessage(methodName, parameter, options);
    }
}

public class Behaviour : Component
{
    private bool enabledFlag = true;

    public bool enabled
    {
        get => enabledFlag;
        set
        {
            if (enabledFlag != value)
            {
                enabledFlag = value;
                World.SyncComponent(this);
            }
        }
    }

    public bool isActiveAndEnabled => enabledFlag && owner.activeInHierarchy;

    internal override bool isEnabled => enabledFlag;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!owner.activeInHierarchy || destroyed)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        return Coroutines.Start(this, routine);
    }

    /// <summary>
    /// A null routine stops all of this behaviour's coroutines here, unlike Unity's StopCoroutine,
    /// which does not stop them all.
    /// </summary>
    public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
    public void StopAllCoroutines() => Coroutines.Stop(this, null);

    public void Invoke(string methodName, float time)
    {
        World.invokes.Add(new World.Invocation { target = this, method = methodName, due = Time.now + time });
    }
}
