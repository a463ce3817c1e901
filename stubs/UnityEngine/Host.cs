// Stand-in for the Unity engine: the host's part (the player's frame loop, scenes, assets, input and
// platform). Not a Unity API: only the example and the tests call Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
            public int frame;
        }

        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string nextScene;
        internal static string activeScene = "";

        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Routine> _routines = new List<Routine>();
        static List<(Object obj, float at)> _destroys = new List<(Object, float)>();
        static List<(Animator animator, float at, string function)> _animationEvents = new List<(Animator, float, string)>();
        static float _fixedTime;
        static int _frame;

        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static bool Playing = true;
        public static bool Editor;
        public static string OpenedUrl;
        public static readonly List<string> AndroidCalls = new List<string>();

        // One frame in Unity's order: pending Starts, fixed steps (FixedUpdate, physics), Update,
        // coroutines, animation events, timed and end-of-frame destroys, then a pending scene load.
        public static void Step(float dt = 1 / 60f)
        {
            _frame++;
            float scaled = dt * Time.timeScale;
            Time.time += scaled;
            StartPending();
            if (Playing)
            {
                _fixedTime += scaled;
                // Every owed fixed step runs, however large dt is, unlike Unity, which caps the
                // catch-up with Time.maximumDeltaTime.
                while (_fixedTime >= Time.fixedDeltaTime - 1e-6f)
                {
                    _fixedTime -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    CallAll("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    StartPending();
                }
            }
            Time.deltaTime = scaled;
            // The frame loop sends only Start, FixedUpdate and Update. Unity also sends Awake,
            // OnEnable, LateUpdate, OnDisable and OnDestroy, which this loop never sends.
            CallAll("Update");
            foreach (Routine routine in _routines.ToList())
            {
                if (routine.frame < _frame && Time.time >= routine.wakeAt && _routines.Contains(routine))
                {
                    Resume(routine);
                }
            }
            foreach (var e in _animationEvents.Where(e => Time.time >= e.at).ToList())
            {
                _animationEvents.Remove(e);
                if (e.animator && e.animator.enabled && e.animator.gameObject.activeInHierarchy)
                {
                    e.animator.gameObject.SendMessage(e.function);
                }
            }
            foreach (var d in _destroys.Where(d => Time.time >= d.at).ToList())
            {
                _destroys.Remove(d);
                Kill(d.obj);
            }
            keysDown.Clear();
            if (nextScene != null)
            {
                string scene = nextScene;
                nextScene = null;
                foreach (GameObject go in world.Where(go => go.transform.parent == null && !go.kept).ToList())
                {
                    Kill(go);
                }
                activeScene = scene;
                // A scene name never registered with AddScene throws KeyNotFoundException here,
                // after the old roots are already gone, while Unity logs an error and loads
                // nothing.
                _scenes[scene]();
            }
        }

        // Frames of 1/60 s for that long.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Step();
            }
        }

        // Empties the world, assets, scenes, prefs, input and time.
        public static void Reset()
        {
            foreach (GameObject go in world.ToList())
            {
                Kill(go);
            }
            foreach (Object asset in Resources.assets.Values.SelectMany(a => a))
            {
                asset.destroyed = true;
            }
            Resources.assets.Clear();
            _scenes.Clear();
            PlayerPrefs.ints.Clear();
            axes.Clear();
            buttons.Clear();
            keysDown.Clear();
            _routines.Clear();
            _destroys.Clear();
            _animationEvents.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            _fixedTime = 0;
            nextScene = null;
            activeScene = "";
            Platform = RuntimePlatform.LinuxPlayer;
            Playing = true;
            Editor = false;
            OpenedUrl = null;
            AndroidCalls.Clear();
            AudioListener.volume = 1;
        }

        // What Resources loads from that path; a GameObject added becomes a prefab, out of the scene.
        public static void AddAsset(string path, params Object[] assets)
        {
            foreach (GameObject go in assets.OfType<GameObject>())
            {
                foreach (GameObject part in go.Hierarchy())
                {
                    part.prefab = true;
                    world.Remove(part);
                }
            }
            if (!Resources.assets.ContainsKey(path))
            {
                Resources.assets[path] = new List<Object>();
            }
            Resources.assets[path].AddRange(assets);
        }

        public static void AddScene(string name, Action build) => _scenes[name] = build;

        // Blank placeholder art, width and height in world units.
        public static Sprite Sprite(string name, float width = 1, float height = 1)
        {
            return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
        }

        public static AudioClip Clip(string name) => new AudioClip { name = name };

        // An animation event: when the trigger is set, SendMessage(function) on the animator's object after time.
        public static void OnAnimation(Animator animator, string parameter, float time, string function)
        {
            animator.events.Add((parameter, null, time, function));
        }

        // The same, when the int parameter changes to value.
        public static void OnAnimation(Animator animator, string parameter, int value, float time, string function)
        {
            animator.events.Add((parameter, value, time, function));
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static void SetButton(string name, bool down)
        {
            if (down)
            {
                buttons.Add(name);
            }
            else
            {
                buttons.Remove(name);
            }
        }

        // Down for the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void Schedule(Animator animator, float delay, string function)
        {
            _animationEvents.Add((animator, Time.time + delay, function));
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj)
            {
                _destroys.Add((obj, Time.time + delay));
            }
        }

        internal static void Kill(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                {
                    Kill(child.gameObject);
                }
                go.transform.Detach();
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                _routines.RemoveAll(r => r.owner.gameObject == go);
                world.Remove(go);
            }
            else if (obj is Component component)
            {
                // A Transform is removed like any other component in this stub; Unity refuses to
                // destroy a Transform.
                component.gameObject.components.Remove(component);
                _routines.RemoveAll(r => r.owner == component);
            }
            obj.destroyed = true;
        }

        // A deep copy of the hierarchy whose fields that pointed into the original point into the copy.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            foreach (GameObject go in original.Hierarchy())
            {
                copies[go] = go.Copy();
                foreach (Component component in go.components)
                {
                    copies[component] = component.Copy();
                }
            }
            foreach (Object copy in copies.Values)
            {
                for (Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
                {
                    // Every instance field is copied and repointed, serialized or not, and no
                    // Awake runs on the copies. Unity's Instantiate carries only serialized state
                    // and calls Awake on the new active objects.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, Repoint(field.GetValue(copy), copies));
                    }
                }
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                if (copy is GameObject go)
                {
                    go.prefab = false;
                    go.kept = false;
                    world.Add(go);
                }
            }
            GameObject root = (GameObject)copies[original];
            root.transform.Detach();
            root.name = original.name + "(Clone)";
            return root;
        }

        static object Repoint(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case Object obj:
                    return copies.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Repoint(array.GetValue(i), copies), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Repoint(item, copies));
                    }
                    return newList;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        newDictionary[entry.Key] = entry.Value;
                    }
                    return newDictionary;
                default:
                    return value;
            }
        }

        // Runs the coroutine to its first yield now, as Unity does.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            // The coroutine starts even when its object is inactive, whereas Unity refuses with an
            // error.
            Routine routine = new Routine { owner = owner, body = body };
            _routines.Add(routine);
            Resume(routine);
        }

        internal static void StopCoroutines(GameObject go)
        {
            HashSet<GameObject> stopped = new HashSet<GameObject>(go.Hierarchy());
            _routines.RemoveAll(r => stopped.Contains(r.owner.gameObject));
        }

        static void Resume(Routine routine)
        {
            if (!routine.owner || !routine.body.MoveNext())
            {
                _routines.Remove(routine);
                return;
            }
            routine.frame = _frame;
            // Any yielded value other than WaitForSeconds only waits for a later frame's coroutine
            // pass; Unity gives yields such as WaitForFixedUpdate and WaitForEndOfFrame their own
            // timing.
            routine.wakeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            // While Playing is false, a behaviour marked ExecuteInEditMode gets Update every
            // frame, but Unity in edit mode calls it only when something in the scene changes.
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy &&
                (Playing || behaviour.GetType().IsDefined(typeof(ExecuteInEditMode), true));
        }

        static List<MonoBehaviour> Behaviours() => world.SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();

        static void StartPending()
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started && Runs(b)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in pending)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, message);
                }
            }
        }

        // Calls the behaviour's own method of that name, public or not, from the most derived class up.
        internal static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!_methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
                }
                _methods[(type, name)] = method;
            }
            if (method == null || !behaviour)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // An exception from the called method is rethrown with its original stack and ends
                // the frame; Unity logs such an exception and carries on with the other objects.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
