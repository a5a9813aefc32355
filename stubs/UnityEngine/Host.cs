// Stand-in for the Unity engine: the host's part, which the engine itself would do (scenes, the
// frame loop, coroutines, input). The start and the tests drive it; it is not an engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>
    /// Plays the registered scenes frame by frame, each frame a fixed step of simulated time.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every Frame advances exactly this much, times timeScale. In Unity the step is the real
        /// time elapsed between frames.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> screenshots = new List<string>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static double time, unscaledTime;

        private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<Object> _doomed = new List<Object>();
        private static bool _building;
        private static int _frameCount;

        internal static int? pendingScene;

        /// <summary>Build index of the loaded scene.</summary>
        public static int Scene { get; private set; } = -1;

        public static bool QuitCalled { get; set; }

        public static List<string> OpenedUrls { get; } = new List<string>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double since;
            public int frame;
        }

        public static void RegisterScene(int buildIndex, Action build) => _scenes[buildIndex] = build;

        /// <summary>
        /// Destroys the loaded scene's objects, builds the scene, then wakes what is active in it.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            objects.ToList().ForEach(Kill);
            objects.Clear();
            _routines.Clear();
            _doomed.Clear();
            Scene = buildIndex;
            _building = true;
            try
            {
                // The scene is built within this call. Unity's SceneManager.LoadScene finishes the
                // load on the next frame.
                _scenes[buildIndex]();
            }
            finally
            {
                _building = false;
            }
            foreach (var gameObject in objects.Where(o => o.activeInHierarchy).ToList())
            {
                gameObject.components.ToList().ForEach(Awake);
            }
        }

        /// <summary>Takes an object and its children out of the scene, as an asset.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(c => MakePrefab(c.gameObject));
        }

        /// <summary>The loaded scene's components of a type.</summary>
        public static List<T> Find<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>The named input button is down during the next frame.</summary>
        public static void Press(string button) => pressed.Add(button);

        public static void Frame()
        {
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b && b.isActiveAndEnabled))
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in _routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                    _routines.Remove(routine);
                else if (Ready(routine) && !Step(routine))
                    _routines.Remove(routine);
            }

            foreach (var name in screenshots)
            {
                // Each queued screenshot is written as an empty file. Unity saves the captured
                // image.
                File.WriteAllBytes(name, Array.Empty<byte>());
                Console.WriteLine("Screenshot saved: " + name);
            }
            screenshots.Clear();
            _doomed.ForEach(Kill);
            _doomed.Clear();
            pressed.Clear();
            _frameCount++;
            time += FrameTime * UnityEngine.Time.timeScale;
            unscaledTime += FrameTime;
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) _routines.Add(routine);
            return new Coroutine();
        }

        private static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.wait = routine.body.Current;
            routine.since = routine.wait is WaitForSecondsRealtime ? unscaledTime : time;
            routine.frame = _frameCount;
            return true;
        }

        private static bool Ready(Routine routine)
        {
            switch (routine.wait)
            {
                case WaitForSeconds wait:
                    return time >= routine.since + wait.seconds - 1e-6;
                case WaitForSecondsRealtime wait:
                    return unscaledTime >= routine.since + wait.seconds - 1e-6;
                default:
                    return _frameCount > routine.frame;
            }
        }

        internal static void Awake(Component component)
        {
            if (_building || !(component is MonoBehaviour behaviour) || behaviour.awoken) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (!gameObject.activeSelf) return;
            gameObject.components.ToList().ForEach(Awake);
            gameObject.transform.children.ToList().ForEach(c => AwakeTree(c.gameObject));
        }

        /// <summary>
        /// Calls a message such as Start or Update, private ones included; an IEnumerator that it
        /// returns runs as a coroutine.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!_methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                _methods[(type, message)] = method;
            }
            if (method == null) return;
            object result = null;
            try
            {
                result = method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception in Awake, Start or Update is rethrown and escapes Frame. Unity logs
                // it and goes on to the next frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            if (result is IEnumerator routine) StartCoroutine(behaviour, routine);
        }

        internal static void Destroy(Object obj) => _doomed.Add(obj);

        private static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            objects.Remove(gameObject);
            gameObject.transform.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ToList().ForEach(c => Kill(c.gameObject));
            gameObject.transform.SetParent(null);
        }

        /// <summary>
        /// Copies a GameObject with its children and components, or any other object; lists and
        /// arrays are copied, and references inside the copied hierarchy point at the copy.
        /// </summary>
        internal static Object Copy(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject source))
            {
                var copy = original.ShallowCopy();
                CopyFields(copy, map);
                return copy;
            }
            bool wasBuilding = _building;
            _building = true;
            var root = Clone(source, parent, map);
            foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                CopyFields(component, map);
            }
            _building = wasBuilding;
            if (root.activeInHierarchy) AwakeTree(root);
            return root;
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = source.active;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                var clone = (Component)component.ShallowCopy();
                clone.owner = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            source.transform.children.ForEach(c => Clone(c.gameObject, copy.transform, map));
            return copy;
        }

        private static void CopyFields(Object copy, Dictionary<Object, Object> map)
        {
            for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                // Every instance field is copied, private ones included. Unity's Instantiate
                // copies only serialized fields and leaves other private fields at their defaults.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.Name != nameof(Component.owner)) field.SetValue(copy, Remap(field.GetValue(copy), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
