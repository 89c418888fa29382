// Stand-in for Unity: the engine's types that the game's scripts call, kept plain. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == follows Unity: a destroyed object equals null
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool alive => true;

        public static bool operator ==(Object a, Object b) => a is null || !a.alive ? b is null || !b.alive : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject is marked destroyed, at once; anything else is ignored. Unity, by
        /// contrast, removes a destroyed component and destroys objects after the current Update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.destroyed = true;
        }

        /// <summary>
        /// A component passed here is ignored, unlike Unity, which keeps that component's whole
        /// GameObject across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go)
                go.persistent = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object =>
            Engine.all.Where(c => c.gameObject.activeInHierarchy).OfType<T>().FirstOrDefault();

        /// <summary>Copies the object with its components; their fields that pointed at the original's
        /// own components point at the copies'. Awake runs on the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = (GameObject)original.MemberwiseClone();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
            copy.components = original.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
            foreach (var c in copy.components)
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(c) is { } value && map.TryGetValue(value, out var mapped))
                            field.SetValue(c, mapped);
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.all.AddRange(copy.components);
            foreach (var c in copy.components)
                Engine.Call(c, "Awake");
            return copy;
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal List<Component> components = new();
        internal bool destroyed, persistent;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        /// <summary>Pass typeof(RectTransform) for a UI object.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
        }

        public Transform transform => (Transform)components[0];
        internal override bool alive => !destroyed && (transform.parent is null || transform.parent.gameObject.alive);
        public bool activeInHierarchy => alive && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, a change of value also writes a show or hide line.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Engine.Print((value ? "show " : "hide ") + name);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        private Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.all.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Live().FirstOrDefault(go => go.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(go => go.tag == tag).ToArray();
        private static IEnumerable<GameObject> Live() => Engine.all.OfType<Transform>().Select(t => t.gameObject).Where(go => go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine that StopCoroutine can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        /// <summary>The parent's position plus localPosition: parents neither rotate nor scale.</summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 localEulerAngles => new(Wrap(localRotation.eulerAngles.x), Wrap(localRotation.eulerAngles.y), Wrap(localRotation.eulerAngles.z));
        public Transform root => parent is null ? this : parent.root;
        public int childCount => Engine.all.OfType<Transform>().Count(t => ReferenceEquals(t.parent, this) && t.alive);

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector3.Lerp(a, b, t);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : Lerp(current, target, maxDistanceDelta / distance);
        }

        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one => new(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    /// <summary>Holds the Euler angles it was made from.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
    }

    public static class Random
    {
        private static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>Both ends can come out.</summary>
        public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000001) / 0x1000000;
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys, holding the end values outside them.</summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys.OrderBy(k => k.time).ToArray();

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[^1].value;
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { Space = 32 }

    public static class Input
    {
        internal static bool space;
        internal static float mouseX, mouseY;
        /// <summary>
        /// Only Space is read; any other key gives false, unlike Unity, which tracks each key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && space;
        /// <summary>
        /// Names other than the two mouse axes give 0 here. Unity reads each axis set up in its
        /// input settings and throws for one that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        /// <summary>
        /// Setting these only stores the value; Unity locks or hides the system cursor.
        /// </summary>
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + Convert.ToString(message, CultureInfo.InvariantCulture));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, whereas Unity keeps it to draw a heading in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class ScriptableObject : Object { }
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture2D : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Writes the clip's name and volume as a line; nothing plays.
        /// </summary>
        public void Play() => Engine.Print(FormattableString.Invariant($"sound {clip.name} {volume}"));
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, object> parameters = new();
        public void SetBool(string name, bool value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetTrigger(string name) => Engine.Print($"animator {this.name} {name}");

        private void Set(string name, object value)
        {
            if (parameters.TryGetValue(name, out var old) && old.Equals(value))
                return;
            parameters[name] = value;
            Engine.Print(FormattableString.Invariant($"animator {this.name} {name}={value}"));
        }
    }
}
