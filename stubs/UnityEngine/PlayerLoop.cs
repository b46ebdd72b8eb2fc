// Stand-in for the Unity engine: the player loop that calls the scripts, builds scenes and clones prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float StepSeconds = 0.02f;

        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static bool building;
        static long step;

        internal static string pendingScene;
        public static int exceptions;

        public static IEnumerable<GameObject> SceneObjects { get { return sceneObjects.ToArray(); } }
        public static string activeScene { get; private set; }

        public static void RegisterScene(string sceneName, Action builder) { sceneBuilders[sceneName] = builder; }

        // Builds the named scene in place of the current one: all objects first, then Awake and
        // OnEnable for each active object in creation order. Start runs before the first FixedUpdate.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in sceneObjects.ToArray()) DestroyNow(go);
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            touching.Clear();
            toDestroy.Clear();
            activeScene = sceneName;
            building = true;
            try { sceneBuilders[sceneName](); }
            finally { building = false; }
            foreach (GameObject go in sceneObjects.ToArray()) Wake(go);
        }

        // Takes the object and its children out of the scene: a prefab never runs.
        public static GameObject MakePrefab(GameObject root)
        {
            root.isPrefab = true;
            sceneObjects.Remove(root);
            foreach (Component c in root.components) if (c is MonoBehaviour b) behaviours.Remove(b);
            foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
            return root;
        }

        internal static void Register(GameObject go) { sceneObjects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b) || c.gameObject.isPrefab) return;
            behaviours.Add(b);
            if (!building && c.gameObject.activeInHierarchy) WakeBehaviour(b);
        }

        static void Wake(GameObject go)
        {
            if (go.isPrefab || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) WakeBehaviour(b);
            }
        }

        static void WakeBehaviour(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        // A message is found by name on the most derived type first, non-public base methods included.
        public static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            MethodInfo found;
            if (messages.TryGetValue((type, name, parameters), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
                }
            }
            messages[(type, name, parameters)] = found;
            return found;
        }

        static void Call(MonoBehaviour b, string name, object argument = null)
        {
            MethodInfo m = FindMessage(b.GetType(), name, argument == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, argument == null ? null : new[] { argument });
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                exceptions++;
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string name, object argument)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) Call(b, name, argument);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool wasActive = go.activeInHierarchy;
            if (!value && wasActive && !go.isPrefab) Disable(go);
            go.active = value;
            if (value && go.activeInHierarchy && !go.isPrefab) Enable(go);
        }

        static void Enable(GameObject go)
        {
            if (!go.active) return;
            Wake(go);
            foreach (Transform child in go.transform.children.ToArray()) Enable(child.gameObject);
        }

        // Stops the coroutines of every behaviour that goes inactive.
        static void Disable(GameObject go)
        {
            if (!go.active) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
                    if (b.enabled) Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Disable(child.gameObject);
        }

        // Runs to the first yield at once.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.isPrefab)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                exceptions++;
                Debug.LogException(e);
                return;
            }
            if (co.routine.Current is WaitForSeconds wait)
            {
                co.resumeAt = Time.scaledTime + wait.seconds;
                co.resumeStep = step + 1;
            }
            else
            {
                co.resumeAt = 0;
                co.resumeStep = step + 1;
            }
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is MonoBehaviour b) behaviours.Add(b);
            }
            if (!building) WakeTree(clone);
            return map[original];
        }

        static void WakeTree(GameObject go)
        {
            Wake(go);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent != null)
            {
                clone.transform.parentTransform = parent;
                parent.children.Add(clone.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.AttachRaw(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneHierarchy(child.gameObject, clone.transform, map);
            return clone;
        }

        // A copy takes what the engine serializes: public and [SerializeField] fields. References
        // that lead inside the original point at the copy's own objects; a UnityEvent is never shared.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // The copy keeps whatever UnityEvent its constructor made, so listeners set on
                    // the original are lost. Unity copies a UnityEvent's persistent listeners.
                    if (typeof(UnityEvent).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            // A collection such as List<T> is not copied item by item here, unlike Unity, which
            // copies a serialized list's items.
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // Takes effect at the end of the step.
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go && go.isPrefab) return;
            toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // No OnDestroy message is sent here, and a component destroyed alone gets no
            // OnDisable. Unity sends both.
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) StopAll(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj is Transform tr ? tr.gameObject : (GameObject)obj;
            if (go.activeInHierarchy) Disable(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components)
            {
                if (comp is MonoBehaviour b) StopAll(b);
                comp.destroyed = true;
            }
            go.destroyed = true;
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            sceneObjects.Remove(go);
        }

        static void StopAll(MonoBehaviour b)
        {
            foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
            behaviours.Remove(b);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.methodName == methodName) co.done = true;
        }

        internal static IEnumerable<CircleCollider2D> ActiveColliders()
        {
            foreach (GameObject go in sceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                CircleCollider2D c = go.GetComponent<CircleCollider2D>();
                if (c != null && c.enabled) yield return c;
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // One step of 0.02 s of scaled time: pending Starts, FixedUpdate, trigger overlaps, Update
        // (where UI input such as a click is handled), coroutines whose wait is over, animator
        // events, then Destroy takes effect.
        public static void Step(Action input = null)
        {
            step++;
            Time.realTime += StepSeconds;
            bool running = Time.timeScale > 0f;
            if (running) Time.scaledTime += StepSeconds;

            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.awoken && !b.started && Runs(b))
                    {
                        b.started = true;
                        startedAny = true;
                        Call(b, "Start");
                    }
                }
            }

            MonoBehaviour[] current = behaviours.ToArray();
            if (running)
            {
                foreach (MonoBehaviour b in current) if (b.started && Runs(b)) Call(b, "FixedUpdate");
                Triggers();
            }
            foreach (MonoBehaviour b in current) if (b.started && Runs(b)) Call(b, "Update");
            // An exception thrown by a click is logged, as the engine's UI events do, and the loop goes on.
            try
            {
                if (input != null) input();
            }
            catch (Exception e)
            {
                exceptions++;
                Debug.LogException(e);
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (step >= co.resumeStep && Time.scaledTime + 0.000001 >= co.resumeAt) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);

            if (running)
            {
                foreach (GameObject go in sceneObjects.ToArray())
                {
                    Animator animator = go.GetComponent<Animator>();
                    if (animator != null && animator.enabled && go.activeInHierarchy && !go.destroyed) animator.Advance(StepSeconds);
                }
            }

            Input.keysDown.Clear();
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            // Prefs are written at the end of every step here. Unity writes them only on an
            // explicit Save or when the application quits.
            PlayerPrefs.Save();

            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                LoadScene(sceneName);
            }
        }

        // OnTriggerEnter2D goes to both objects when two enabled colliders start to overlap and one
        // of them is a trigger.
        static void Triggers()
        {
            // Only the first CircleCollider2D of each object counts, and overlap is measured
            // between 3D positions without scale. No Rigidbody2D or layer matrix is needed, and no
            // Stay or Exit message is sent. Unity needs a Rigidbody2D on one side and also sends
            // OnTriggerStay2D and OnTriggerExit2D.
            List<CircleCollider2D> colliders = new List<CircleCollider2D>(ActiveColliders());
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (!a.destroyed && !b.destroyed) SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                if (!a.destroyed && !b.destroyed) SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
        }
    }
}
