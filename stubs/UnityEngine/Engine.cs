// Stand-in for Unity's player loop, written for this game's host (example/) and tests: scenes
// built by registered builders, Awake/Start/Update, coroutines, physics steps, animation events,
// tweens, deferred Destroy and scene loads, one frame at a time. Not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<PendingEvent> events = new List<PendingEvent>();
        static readonly HashSet<long> touching = new HashSet<long>();
        static string pendingScene;
        static bool building;
        static int frame;

        /// <summary>Where the stand-ins print (sounds, logs, scene loads).</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Every line printed; the host or a test may clear it.</summary>
        public static readonly List<string> Printed = new List<string>();
        public static string SceneName { get; private set; }
        /// <summary>How many scenes have been built, so the host can tell a reload of the same one.</summary>
        public static int Loads { get; private set; }

        class Routine { public MonoBehaviour owner; public IEnumerator body; public float resumeAt; public bool endOfFrame; public int frame; }
        class PendingEvent { public Animator animator; public Animator.Event ev; public float at; }

        public static void Print(string line)
        {
            Printed.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys everything, kept objects too, and forgets pending work.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear(); routines.Clear(); doomed.Clear(); events.Clear(); touching.Clear();
            DG.Tweening.DOTween.KillAll();
            pendingScene = null;
            SceneName = null;
            Time.time = 0;
        }

        /// <summary>Builds a scene at once (the first scene of a run).</summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Print("no scene called " + name + "; staying in " + (SceneName ?? "none"));
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.kept) MarkDestroyed(go);
            objects.RemoveAll(go => go.destroyed);
            SceneName = name;
            Loads++;
            Print("scene: " + name);
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray()) Wake(go);
            DestroyDoomed();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Makes an object outside the scene: it gets no lifecycle and no Find finds it.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static bool Live(GameObject go)
        {
            return !go.destroyed && !go.transform.root.gameObject.isPrefab;
        }

        /// <summary>Live objects in hierarchy order: roots in creation order, children depth first.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && Live(go))
                    foreach (GameObject x in Walk(go)) yield return x;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject x in Walk(child.gameObject)) yield return x;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.ToArray().Where(go => Live(go) && go.activeInHierarchy);
        }

        /// <summary>The n-th (from 1) active object with this name; a clone's "(Clone)" is ignored.</summary>
        public static GameObject Find(string name, int n = 1)
        {
            return Hierarchy().Where(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)")).Skip(n - 1).FirstOrDefault();
        }

        internal static GameObject FindWithTag(string tag)
        {
            // A tag that no object carries gives null in this stub, even one never defined; Unity
            // throws for a tag that is not defined.
            return ActiveObjects().FirstOrDefault(go => go.tag == tag);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        // ----- lifecycle -----

        /// <summary>Awake for every component of a live, active tree that has not had it.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !Live(go) || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    // Only Awake is sent here; Unity follows Awake with OnEnable for an enabled
                    // script, and this wake pass never sends it.
                    Call(mb, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a script method by name, as Unity sends its messages; false when there is none.</summary>
        internal static bool Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object a = i < args.Length ? args[i] : null;
                values[i] = a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            }
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, method, arg);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>().Where(mb => mb.enabled && !mb.destroyed);
        }

        /// <summary>One frame: Start, Update, physics, coroutines, tweens, animation events, then the end of the frame.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            // Start runs once before the first Update; objects made during Start start in the same frame.
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
                {
                    if (mb.started || mb.destroyed) continue;
                    mb.started = true;
                    again = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToList())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            // Physics is stepped after the Update pass here; in Unity the physics step and its
            // collision and trigger messages come before Update in each frame.
            Physics2D.Step(touching);
            foreach (Routine r in routines.ToList())
                if (!r.endOfFrame && r.frame < frame && Time.time + 0.0001f >= r.resumeAt) Resume(r);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (PendingEvent p in events.ToList())
            {
                if (Time.time + 0.0001f < p.at) continue;
                events.Remove(p);
                if (Live(p.animator.gameObject)) SendMessage(p.animator.gameObject, p.ev.method, p.ev.arg);
            }
            Renderer.CheckVisibility(ActiveObjects());
            Input.EndFrame();
            foreach (Routine r in routines.ToList())
                if (r.endOfFrame) Resume(r);
            EndOfFrame();
        }

        /// <summary>Runs frames for this many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        static void EndOfFrame()
        {
            DestroyDoomed();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        static void DestroyDoomed()
        {
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
            objects.RemoveAll(go => go.destroyed);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !doomed.Contains(obj)) doomed.Add(obj);
        }

        // ----- coroutines -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            Resume(r);
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            routines.Remove(r);
            // Only a destroyed owner ends a routine here; in Unity, deactivating the owner's
            // GameObject also stops its coroutines, which this check does not notice.
            if (r.owner.destroyed || !r.body.MoveNext()) return;
            r.frame = frame;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            // Any other yielded value, a nested coroutine or IEnumerator included, resumes on the
            // next frame here; Unity waits until a nested coroutine has finished.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        // ----- animation events -----

        internal static void Schedule(Animator animator, Animator.Event ev)
        {
            if (events.Any(p => p.animator == animator && p.ev == ev)) return;
            events.Add(new PendingEvent { animator = animator, ev = ev, at = Time.time + ev.delay });
        }

        // ----- Instantiate -----

        internal static Object Clone(Object original, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.localPosition;
            Wake(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, self = source.self };
            map[source] = copy;
            if (source.transform is RectTransform rect) copy.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.euler = source.transform.euler;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.DeclaringType != typeof(MonoBehaviour)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        // A reference into the original points to the copy; containers are copied, assets shared.
        internal static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Events.UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    Array array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                case IDictionary dict:
                    IDictionary newDict = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry entry in dict) newDict[entry.Key] = entry.Value;
                    return newDict;
                default: return value;
            }
        }

        // ----- what the host does for the player -----

        /// <summary>Touches the screen at a world point for one frame.</summary>
        public static void Tap(float x, float y)
        {
            Camera cam = Camera.main;
            Input.mousePosition = cam != null ? cam.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0);
            Input.down = true;
            Frame();
        }

        /// <summary>Presses the Button on the n-th active object called name; says why when it can't.</summary>
        public static string Click(string name, int n = 1)
        {
            GameObject go = Find(name, n);
            UI.Button button = go?.GetComponent<UI.Button>();
            if (button == null) return "no active button called " + name;
            if (!button.interactable) return name + " is not interactable";
            button.onClick.Invoke();
            return null;
        }

        /// <summary>Moves the Slider on the named object to a value.</summary>
        public static string Slide(string name, float value)
        {
            UI.Slider slider = Find(name)?.GetComponent<UI.Slider>();
            if (slider == null) return "no active slider called " + name;
            slider.value = value;
            return null;
        }
    }
}
