// Stand-in for the Unity engine, which is not rebuilt here: a plain replacement written for this
// project from what src/ calls, so that its scripts build and run outside the editor. This file:
// objects, behaviours and their messages, the frame, time, input and the small math types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The object and its children are removed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) Engine.destroying.Add(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        // World position, shared by the object's Rigidbody2D and collider.
        public Vector2 position;
        public readonly GameObject parent;
        private bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? Engine.objects.Where(o => o.parent == this)
                .Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (GameObject o = gameObject; o != null; o = o.parent)
            {
                if (o.GetComponent<T>() is T component) return component;
            }
            return null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Messages are the scripts' own methods, public or private, called by name.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // The host's side of the engine: the running scene's objects and the frame.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroying = new HashSet<GameObject>();

        // The program's start: no object, time 0, no key held.
        public static void Reset()
        {
            Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Input.Hold(new KeyCode[0]);
            Input.Hold(new KeyCode[0]);
            Application.quitting = false;
        }

        internal static void Clear()
        {
            objects.Clear();
            destroying.Clear();
            Physics2D.touching.Clear();
        }

        // Awake, then Start, for each behaviour of an active object that has not had them yet.
        public static void StartPending()
        {
            List<MonoBehaviour> fresh = Behaviours().Where(b => !b.started).ToList();
            fresh.ForEach(b => b.started = true);
            fresh.ForEach(b => b.Send("Awake"));
            fresh.ForEach(b => b.Send("Start"));
        }

        // One frame of 0.02 s of game time, scaled by Time.timeScale, with these keys held.
        public static void Frame(IEnumerable<KeyCode> held)
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.Hold(held);
            StartPending();
            // Physics steps with game time, so a paused game sends no trigger message.
            if (Time.deltaTime > 0) Physics2D.Step();
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                if (behaviour.gameObject.activeInHierarchy) behaviour.Send("Update");
            }
            Physics2D.touching.RemoveWhere(p => Destroyed(p.Item1.gameObject) || Destroyed(p.Item2.gameObject));
            objects.RemoveAll(Destroyed);
            destroying.Clear();
        }

        private static bool Destroyed(GameObject o) => o != null && (destroying.Contains(o) || Destroyed(o.parent));

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { Z, Q, S, D, X, V, K, L, M, UpArrow, LeftArrow, DownArrow, RightArrow }

    public static class Input
    {
        private static HashSet<KeyCode> now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> before = new HashSet<KeyCode>();

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            before = now;
            now = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);

        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);

        public static bool GetKeyUp(KeyCode key) => before.Contains(key) && !now.Contains(key);

        // -1, 0 or 1, with no smoothing.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.Q, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Axis(KeyCode.Z, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            throw new ArgumentException("No axis named " + axisName);
        }

        private static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    public static class Application
    {
        // Set by Quit, for the host to end its loop.
        public static bool quitting { get; internal set; }

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Mathf
    {
        public static bool Approximately(float a, float b) =>
            Math.Abs(a - b) <= Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-30f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void Set(float newX, float newY)
        {
            x = newX;
            y = newY;
        }

        public void Normalize()
        {
            float length = (float)Math.Sqrt(x * x + y * y);
            if (length > 0) Set(x / length, y / length);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }
}
