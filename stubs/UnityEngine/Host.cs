// Plain stand-in for the game engine's player loop, plus the host's side of it (used only by the
// example and tests): levels, frames, key and touch input, screen size, Quit and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        internal class Call { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];
        static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static bool building;
        internal static float time;
        internal static int loadedLevel, pendingLevel = -1;
        static double audioCarry;

        public static bool Quitting { get; internal set; }

        public static void AddLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }

        public static void ReleaseKey(KeyCode key) { held.Remove(key); up.Add(key); }

        /// <summary>The touches of the next frame.</summary>
        public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Destroys every object and forgets levels, timers, input and the loaded PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                Kill(g);
            objects.Clear();
            components.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            levels.Clear();
            held.Clear(); down.Clear(); up.Clear();
            touches = new Touch[0];
            time = 0; audioCarry = 0;
            loadedLevel = 0; pendingLevel = -1;
            Quitting = false;
            SetScreen(1280, 720);
            AudioSettings.outputSampleRate = 44100;
            PlayerPrefs.Forget();
        }

        /// <summary>One frame: Start, Update, due Invokes, coroutines, audio filters, OnGUI, then
        /// destroys and a level load.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            time += seconds;
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c.awoken && !c.started && Live(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            foreach (Component c in components.ToArray())
                if (c.started && Live(c))
                    Send(c, "Update");
            for (Call next = NextDue(); next != null; next = NextDue())
            {
                invokes.Remove(next);
                if (next.target)
                    Send(next.target, next.method);
            }
            foreach (var routine in coroutines.ToArray())
                if (!routine.Key || !routine.Value.MoveNext())
                    coroutines.Remove(routine);

            audioCarry += AudioSettings.outputSampleRate * (double)seconds;
            float[] silence = new float[2 * (int)audioCarry];
            audioCarry -= (int)audioCarry;
            // Event.current carries at most one newly pressed key, and OnGUI runs once a frame,
            // whereas Unity calls OnGUI several times a frame, once per event.
            Event.current = new Event(down.Count > 0, down.Count > 0 ? new List<KeyCode>(down)[0] : KeyCode.None);
            foreach (Component c in components.ToArray())
                if (Live(c))
                {
                    // Each live component gets a zeroed stereo buffer sized to the frame's share
                    // of the output rate, on the main thread. Unity calls OnAudioFilterRead on the
                    // audio thread with the mixed signal.
                    Send(c, "OnAudioFilterRead", silence, 2);
                    Send(c, "OnGUI");
                }

            foreach (Object o in destroyQueue.ToArray())
                if (o is GameObject)
                    Kill((GameObject)o);
                else
                    Kill((Component)o);
            destroyQueue.Clear();
            components.RemoveAll(c => c.destroyed);
            down.Clear(); up.Clear();
            touches = new Touch[0];
            if (pendingLevel >= 0)
                LoadPending();
        }

        static Call NextDue()
        {
            Call next = null;
            foreach (Call c in invokes)
                if (c.due <= time + 1e-4f && (next == null || c.due < next.due))
                    next = c;
            return next;
        }

        static void LoadPending()
        {
            int index = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject g in objects.ToArray())
                Kill(g);
            components.RemoveAll(c => c.destroyed);
            invokes.Clear();
            coroutines.Clear();
            loadedLevel = index;
            building = true;
            levels[index].Value();
            building = false;
            foreach (GameObject g in objects.ToArray())
                Enable(g);
        }

        internal static int IndexOf(string level)
        {
            return levels.FindIndex(l => l.Key == level);
        }

        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        internal static Component Attach(GameObject g, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = g;
            g.components.Add(c);
            components.Add(c);
            return c;
        }

        /// <summary>Awake and OnEnable for the object and its children that are active now.</summary>
        internal static void Enable(GameObject g)
        {
            if (building || !g.activeInHierarchy)
                return;
            foreach (Component c in g.components.ToArray())
            {
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                if (!c.enabledNow && Live(c))
                {
                    c.enabledNow = true;
                    Send(c, "OnEnable");
                }
            }
            foreach (Transform child in g.transform)
                Enable(child.gameObject);
        }

        internal static void Disable(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c.enabledNow)
                {
                    c.enabledNow = false;
                    Send(c, "OnDisable");
                }
            foreach (Transform child in g.transform)
                Disable(child.gameObject);
        }

        static void Kill(Component c)
        {
            if (c.enabledNow)
            {
                c.enabledNow = false;
                Send(c, "OnDisable");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// <summary>
        /// Destroying an object sends OnDisable through its tree but never OnDestroy, which Unity
        /// sends.
        /// </summary>
        static void Kill(GameObject g)
        {
            if (g.destroyed)
                return;
            Disable(g);
            foreach (Transform child in g.transform)
                Kill(child.gameObject);
            foreach (Component c in g.components)
                c.destroyed = true;
            g.destroyed = true;
            g.transform.SetParent(null);
            objects.Remove(g);
        }

        /// <summary>Calls the named method, of any access, declared nearest to the component's type.</summary>
        internal static bool Send(Component c, string name, params object[] args)
        {
            bool sent = false;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                int count = m.GetParameters().Length;
                if (count != 0 && count != args.Length)
                    continue;
                sent = true;
                try
                {
                    m.Invoke(c, count == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            return sent;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found))
                return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && found.Length == 0; t = t.BaseType)
                found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
            methods[key] = found;
            return found;
        }

        /// <summary>Instantiate: copies the tree with its components and fields, pointing fields
        /// that reach into the tree at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            // The copy is always active, whereas in Unity a copy of an inactive object stays
            // inactive.
            copy.activeSelf = true;
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            Enable(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(g.name);
            copy.tag = g.tag;
            copy.activeSelf = g.activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localScale = g.transform.localScale;
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (Component c in g.components)
                if (!(c is Transform))
                    map[c] = Attach(copy, c.GetType());
            foreach (Transform child in g.transform)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field is copied, private or not, and objects of non-serializable
            // classes are shared by reference. Unity copies only serialized fields and leaves the
            // others at their initial values.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(CopyValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            if (value != null && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().IsClass && !(value is string) && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static Vector3 WorldPosition(Transform t)
        {
            Vector3 p = new Vector3(0, 0, 0);
            // Local positions are simply added up, ignoring the parents' scale and rotation, which
            // Unity's world position applies.
            for (; t != null; t = t.parent)
            {
                p.x += t.localPosition.x;
                p.y += t.localPosition.y;
                p.z += t.localPosition.z;
            }
            return p;
        }

        internal static string PathOf(GameObject g)
        {
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        }
    }
}
