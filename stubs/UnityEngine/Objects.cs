// Plain stand-in for the game engine's objects: Object, GameObject, Component, Transform and
// MonoBehaviour. It keeps the scene as lists; Host runs the life cycle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>
        /// The cast means only a GameObject can be cloned here; passing a component throws
        /// InvalidCastException, unlike Unity, which clones the component's whole GameObject and
        /// returns the matching component.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Clone((GameObject)original); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { Host.destroyQueue.Add(obj); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; }
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)Host.Attach(this, typeof(Transform));
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (destroyed || value == activeSelf)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Host.Enable(this);
            else if (was && !activeInHierarchy)
                Host.Disable(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Host.Attach(this, typeof(T));
            Host.Enable(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return c as T;
            return null;
        }

        /// <summary>The first active object of that name, in creation order.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.objects)
                if (g.name == name && g.activeInHierarchy)
                    return g;
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls every method of that name, of any access, on the object's components.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in components.ToArray())
                received |= value == null ? Host.Send(c, methodName) : Host.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal bool awoken, enabledNow, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        /// <summary>This object first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            if (!gameObject.activeInHierarchy)
                return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        /// <summary>
        /// Only the parent link changes; localPosition stays as it was, unlike Unity's SetParent,
        /// which by default adjusts the local position so the world position is kept.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls the named method after that many seconds of engine time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Call { target = this, method = methodName, due = Host.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        }

        /// <summary>Runs to the first yield at once, then one step a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }
    }
}
