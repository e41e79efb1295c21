// Plain stand-in for UnityEngine's value types and services (Vector3, Quaternion, Color, Sprite, AudioSource, Time,
// PlayerPrefs, Random, Mathf, yield instructions, UnityEvent) and UnityEngine.SceneManagement. It is not Unity:
// only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Carries no values, unlike Unity's identity, which is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        /// <summary>
        /// Red and white print by name; Unity prints every color as RGBA with three decimals.
        /// </summary>
        public override string ToString() => this.Equals(red) ? "red" : this.Equals(white) ? "white" : $"RGBA({r}, {g}, {b}, {a})";
    }

    /// <summary>A blank picture: only its name is kept.</summary>
    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing; it only records the object's name for the host.
        /// </summary>
        public void Play() => Engine.sounds.Add(name);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    /// <summary>Kept as key=value lines in playerprefs.txt in the working folder, written at every change.</summary>
    public static class PlayerPrefs
    {
        const string path = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Unity writes its prefs to disk on quit or PlayerPrefs.Save, not on each SetInt.
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(path);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Request(sceneName, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            Engine.Request(Engine.SceneAt(sceneBuildIndex), operation);
            return operation;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }

        /// <summary>A copy whose listeners on objects inside a cloned hierarchy call the clone's counterparts.</summary>
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in calls)
            {
                copy.calls.Add(call.Target is Object o && map.TryGetValue(o, out Object target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method)
                    : call);
            }
            return copy;
        }
    }
}
