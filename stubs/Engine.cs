// The host's part of the Unity stand-in, not Unity API: scenes registered by name and build index, simulated game
// time advanced frame by frame, Awake/Start/Update and the other messages found by name, coroutines, Instantiate
// and Destroy. It plays only what the game's scripts rely on; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game seconds that one frame lasts before timeScale.</summary>
        public static float step = 0.02f;
        public static string scene;
        /// <summary>Names of the AudioSources played, in order; the host reads and clears it.</summary>
        public static List<string> sounds = new List<string>();
        public static List<Exception> errors = new List<Exception>();
        /// <summary>Every live object, in creation order.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static string pending;
        static AsyncOperation pendingOperation;
        static int building, frame;
        static double now;

        public static IEnumerable<GameObject> roots => objects.Where(o => o.transform.parent is null).ToArray();

        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (GameObject o in roots) DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.Clear();
            sounds.Clear();
            errors.Clear();
            pending = null;
            frame = 0;
            now = 0;
            Time.time = 0;
            Time.timeScale = 1;
        }

        internal static void Request(string name, AsyncOperation operation)
        {
            pending = name;
            pendingOperation = operation;
        }

        internal static string SceneAt(int buildIndex) => scenes.First(s => s.Value.index == buildIndex).Key;

        /// <summary>Unloads all but the kept objects, builds the scene, then wakes what it holds.</summary>
        public static void Load(string name)
        {
            AsyncOperation operation = pendingOperation;
            pending = null;
            pendingOperation = null;
            foreach (GameObject o in roots.Where(o => !o.kept)) DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            int first = behaviours.Count;
            building++;
            scenes[name].build();
            building--;
            scene = name;
            foreach (MonoBehaviour b in behaviours.Skip(first).ToArray())
            {
                if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Awaken(b);
            }
            if (operation != null) operation.isDone = true;
        }

        /// <summary>
        /// One frame: Start where due, Update, the coroutines that are ready. A scene load requested before the frame is
        /// taken at its start; one requested during it, at its end, followed by the new scene's Start.
        /// </summary>
        public static void Step()
        {
            if (pending != null) Load(pending);
            frame++;
            // Every frame lasts exactly step × timeScale of game time; Unity's deltaTime follows
            // the real frame time instead.
            Time.deltaTime = step * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            behaviours.RemoveAll(b => b.destroyed);
            StartDue();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b)) Call(b.update);
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && Ready(c)) Advance(c);
            }
            if (pending == null) return;
            Load(pending);
            StartDue();
        }

        static void StartDue()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.awoken && !b.started && Live(b))
                {
                    b.started = true;
                    Call(b.start);
                }
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - step / 2; t += step) Step();
        }

        /// <summary>Sends a message with one bool argument to every active behaviour that has it.</summary>
        public static void Send(string message, bool value)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                if (m != null && b.awoken && Live(b)) Call(() => m.Invoke(b, new object[] { value }));
            }
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Call(Action action)
        {
            if (action == null) return;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static Action Message(MonoBehaviour b, string name)
        {
            // Only Awake, Start, Update and the bool messages passed to Send are ever called;
            // OnEnable, OnDisable, OnDestroy and LateUpdate, which Unity calls, never run here.
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, m);
        }

        static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            Call(Message(b, "Awake"));
        }

        internal static Component Add(GameObject owner, Component component)
        {
            component.gameObject = owner;
            owner.components.Add(component);
            if (component is MonoBehaviour b)
            {
                b.start = Message(b, "Start");
                b.update = Message(b, "Update");
                behaviours.Add(b);
                if (building == 0 && owner.activeInHierarchy) Awaken(b);
            }
            return component;
        }

        /// <summary>Wakes the behaviours of an object that has just become active, and of its active children.</summary>
        internal static void Wake(GameObject o)
        {
            if (building > 0 || !o.activeInHierarchy) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken && !b.destroyed) Awaken(b);
            }
            foreach (Transform child in o.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject o)
            {
                o.transform.parent?.children.Remove(o.transform);
                // The object and its children count as destroyed, and so equal null, at once;
                // Unity delays destruction until after the current Update loop.
                DestroyNow(o);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyNow(GameObject o)
        {
            o.destroyed = true;
            foreach (Component c in o.components) c.destroyed = true;
            foreach (Transform child in o.transform.children) DestroyNow(child.gameObject);
        }

        /// <summary>
        /// Copies the hierarchy with its components and their fields; a reference to anything inside the copied
        /// hierarchy, a listener's target too, points at the copy's counterpart.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = Copy(original, null, map);
            building--;
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private and unserialized ones too, and so
                    // are listeners added in code; Unity's Instantiate copies only serialized
                    // fields.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object counterpart)) value = counterpart;
                        else if (value is UnityEvent e) value = e.Copy(map);
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = Add(copy, (Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds w: return now >= c.until - 1e-6;
                case Coroutine other: return other.done;
                case AsyncOperation a: return a.isDone;
                default: return frame > c.frame;
            }
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            // Only a destroyed owner ends a coroutine here; Unity also stops a behaviour's
            // coroutines when its GameObject is deactivated.
            if (!c.owner.destroyed)
            {
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                foreach (Coroutine waiting in routines.Where(r => r.wait == c).ToArray()) Advance(waiting);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = now + w.seconds;
        }
    }
}
