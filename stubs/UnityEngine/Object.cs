// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Transform and
// MonoBehaviour): just what the game's scripts call, run by the frame loop in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void Destroy(Object obj)
    {
        // Removal happens at once, while Unity destroys at the end of the current frame.
        if (obj is GameObject go)
            Engine.Remove(go);
        else
            ((Component)obj).gameObject.components.Remove((Component)obj);
    }

    public static void Destroy(Object obj, float t)
    {
        Engine.After(t, null, null, () => Destroy(obj));
    }

    /// <summary>
    /// Clones the original's GameObject with copies of its components into the scene; the result
    /// has the original's type.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        copy.components.Clear();
        // Only this object's components are copied, not its children, unlike Unity, which clones
        // the whole hierarchy.
        foreach (Component c in source.components)
            copy.components.Add(c.CopyTo(copy));
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Wake();
        return original is GameObject ? copy : copy.GetComponent(original.GetType());
    }
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    internal bool inScene;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Animation animation => GetComponent<Animation>();
    public bool activeInHierarchy => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        // Unlike Unity, no OnEnable or OnDisable is called.
        activeSelf = value;
        if (value)
            Engine.Wake();
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
        // An undefined tag gives null here, where Unity throws.
        return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    /// <summary>Calls that method, private too, on each of this object's scripts.</summary>
    public void SendMessage(string methodName)
    {
        // A name no script defines is skipped silently; Unity's SendMessage by default logs a
        // no-receiver error.
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            b.Call(methodName);
    }

    internal Component GetComponent(System.Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public AudioSource audio => gameObject.audio;
    public Animation animation => gameObject.animation;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

    internal Component CopyTo(GameObject go)
    {
        Component c = (Component)MemberwiseClone();
        c.gameObject = go;
        return c;
    }
}

public class Transform : Component
{
    /// <summary>World position; the parent only decides whether the object is shown.</summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Transform parent;
    public Vector3 forward => rotation * Vector3.forward;

    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    public void Translate(Vector3 translation) => position += rotation * translation;
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    internal object Call(string methodName)
    {
        MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return m?.Invoke(this, null);
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        // The next call is booked first, so a CancelInvoke inside the method removes it.
        Engine.After(time, this, methodName, () => { InvokeRepeating(methodName, repeatRate, repeatRate); Call(methodName); });
    }

    public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.After((routine.Current as WaitForSeconds)?.seconds ?? 0, this, null, () => StartCoroutine(routine));
    }
}
