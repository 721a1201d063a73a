// Stand-in for the Unity engine's player loop: the host-side driver (not a Unity API) that the start program and the tests use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Every print of the stand-ins goes through here.
        public static Action<string> Log = Console.WriteLine;

        // Set when the phone's activity closes (SetExitGame): the start's frame loop stops.
        public static bool Exited;

        static string dataPath;
        static string deviceId;

        public static string PersistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "gamedata" : env);
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value == null ? null : Path.GetFullPath(value); }
        }

        public static string DeviceId
        {
            get
            {
                if (deviceId == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                    deviceId = string.IsNullOrEmpty(env) ? "device-0001" : env;
                }
                return deviceId;
            }
            set { deviceId = value; }
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // The scene's findable objects, in creation order.
        public static IReadOnlyList<GameObject> Objects
        {
            get { return scene.Where(go => go.findable && !go.destroyed).ToList(); }
        }

        // Destroys every object (running OnDisable on the live scripts), forgets templates, sets time to 0
        // and clears the exit, input, coroutines and pending destroys.
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken)
                        CallMessage(mb, "OnDisable");
            }
            foreach (GameObject go in allObjects)
                MarkDestroyed(go);
            allObjects.Clear();
            scene.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Exited = false;
            Input.mousePosition = Vector3.zero;
            Input.held = Input.down = Input.up = false;
        }

        // One frame: Start (once, before the first Update), Update, coroutines, pending Destroy, then the
        // one-frame input flags are cleared.
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            GameObject[] objects = scene.ToArray();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb)
                        scripts.Add(mb);

            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.started || !Live(mb))
                    continue;
                if (!mb.awoken)
                    Wake(mb);
                mb.started = true;
                object r = CallMessage(mb, "Start");
                if (r is System.Collections.IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            // Unity would also run FixedUpdate and LateUpdate each frame; this loop sends only
            // Start and Update.
            foreach (MonoBehaviour mb in scripts)
                if (mb.started && Live(mb))
                    CallMessage(mb, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || co.owner.gameObject.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (co.Ready())
                    co.Advance();
            }
            coroutines.RemoveAll(co => co.done);

            DestroyPending();

            Input.down = Input.up = false;
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb.enabled && !mb.destroyed && mb.gameObject.registered && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy;
        }

        static void DestroyPending()
        {
            if (pendingDestroy.Count == 0)
                return;
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in list)
            {
                if (o.destroyed)
                    continue;
                if (o is GameObject go)
                {
                    // Only OnDisable reaches the scripts of a destroyed tree; Unity would also
                    // send OnDestroy to each destroyed script, and this stub never does, here or
                    // in Reset.
                    if (go.activeInHierarchy)
                        DisableTree(go);
                    go.transform.SetParentInternal(null);
                    MarkDestroyed(go);
                }
                else if (o is Component c)
                {
                    // Unity also refuses to destroy a Transform but logs an error; this stub skips
                    // it without a word.
                    if (c is Transform)
                        continue;
                    if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy)
                        CallMessage(mb, "OnDisable");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else
                    o.destroyed = true;
            }
            scene.RemoveAll(go => go.destroyed);
            allObjects.RemoveAll(go => go.destroyed);
        }

        static void DisableTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled)
                    CallMessage(mb, "OnDisable");
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    DisableTree(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        // Takes go and its children out of the scene (not findable, no updates) and makes it a prefab.
        public static void MakeTemplate(GameObject go)
        {
            go.template = true;
            Unregister(go);
        }

        static void Unregister(GameObject go)
        {
            go.registered = false;
            go.findable = false;
            scene.Remove(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb)
                    mb.StopAllCoroutines();
            foreach (Transform child in go.transform.children)
                Unregister(child.gameObject);
        }

        public static void PointerDown(Vector3 position)
        {
            Input.mousePosition = position;
            Input.down = true;
            Input.held = true;
        }

        public static void PointerMove(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void PointerUp()
        {
            Input.held = false;
            Input.up = true;
        }

        internal static void Register(GameObject go, bool findable)
        {
            go.registered = true;
            go.findable = findable;
            scene.Add(go);
        }

        // A blank object that a script's null field points at: it runs in the frame loop but Find does not see it.
        internal static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name, false);
            Register(go, false);
            return go;
        }

        internal static bool IsStandIn(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n == "NGUI";
        }

        internal static Type FindStandInType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string n = a.GetName().Name;
                if (n != "UnityEngine" && n != "NGUI")
                    continue;
                foreach (Type t in a.GetExportedTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        return t;
            }
            return null;
        }

        // (type, method name) -> the parameterless and the one-parameter overload, most derived first.
        static readonly Dictionary<(Type, string), (MethodInfo, MethodInfo)> methodCache = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

        static (MethodInfo, MethodInfo) FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found))
                return found;
            MethodInfo m0 = null, m1 = null;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && m0 == null)
                        m0 = m;
                    else if (n == 1 && m1 == null)
                        m1 = m;
                }
            }
            methodCache[(type, name)] = (m0, m1);
            return (m0, m1);
        }

        // On the script's object becoming active: Awake the first time, then OnEnable if the script is enabled.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                CallMessage(mb, "OnEnable");
        }

        // Calls a parameterless engine message (Awake, Start, Update, OnEnable, OnDisable) if the script has it.
        internal static object CallMessage(Component c, string name)
        {
            MethodInfo m = FindMethods(c.GetType(), name).Item1;
            return m != null ? Invoke(c, m, null) : null;
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e, c.GetType().Name + "." + m.Name);
            }
            catch (Exception e)
            {
                Report(e, c.GetType().Name + "." + m.Name);
            }
            return null;
        }

        internal static void Report(Exception e, string where)
        {
            string first = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Log("[Exception] " + where + ": " + e.GetType().Name + ": " + e.Message + (first.Length > 0 ? "\n    " + first : ""));
        }

        // SendMessage: calls the method on every component of the object, public or not, walking base classes.
        // With an argument the one-parameter overload is preferred, else the parameterless one; without one,
        // a one-parameter method gets null/default. A string argument is converted for a number/bool/enum parameter.
        internal static void SendMessage(GameObject go, string methodName, object value, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed)
                    continue;
                var (m0, m1) = FindMethods(c.GetType(), methodName);
                if (m0 == null && m1 == null)
                    continue;
                received = true;
                // Unity's SendMessage does not turn a string into a number, bool or enum
                // parameter; that conversion is this stub's own, so code that relies on it may
                // fail under Unity.
                if (hasArg && m1 != null && TryConvert(value, m1.GetParameters()[0].ParameterType, out object arg))
                    Invoke(c, m1, new[] { arg });
                else if (m0 != null)
                    Invoke(c, m0, null);
                else if (!hasArg)
                {
                    Type p = m1.GetParameters()[0].ParameterType;
                    Invoke(c, m1, new[] { p.IsValueType ? Activator.CreateInstance(p) : null });
                }
                else
                    Log("[SendMessage] " + c.GetType().Name + "." + methodName + " cannot take the argument '" + value + "'");
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Log("[SendMessage] " + methodName + " has no receiver on " + go.name);
        }

        static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null)
            {
                result = type.IsValueType ? Activator.CreateInstance(type) : null;
                return true;
            }
            if (type.IsInstanceOfType(value))
                return true;
            if (value is string s)
            {
                try
                {
                    result = type.IsEnum ? Enum.Parse(type, s, true) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }
    }
}
