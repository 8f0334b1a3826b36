// Stand-in for the Unity player itself (not a Unity API; game code never uses it): the world of scene objects and
// prefab assets, the frame loop, the life cycle messages, coroutines, Invoke and Destroy. The start program and the
// tests drive it: step frames, press keys, add assets, name the PlayerPrefs file, reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        const double Epsilon = 1e-6;

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public float repeatRate;
        }

        class PendingDestroy
        {
            public Object target;
            public double time;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static bool sceneDirty;
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, int> levels = new Dictionary<string, int>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingLevel;

        // Application.Quit was called.
        public static bool QuitRequested { get; internal set; }

        // The last exception a game callback threw (it was logged, and the frame went on).
        public static Exception LastException { get; set; }

        // Let exceptions from game callbacks propagate out of Step instead (not changed by Reset).
        public static bool ThrowExceptions { get; set; }

        // Called when a level loads, after the old objects are gone and before OnLevelWasLoaded: a test or the
        // start program may build there the objects that the level's scene would hold (scenes are empty otherwise).
        public static event Action<string> LevelLoading;

        public static SystemLanguage SystemLanguage
        {
            get { return Application.systemLanguage; }
            set { Application.systemLanguage = value; }
        }

        #region Host API

        // Each frame: time advances; Start for scripts new since the last frame; FixedUpdate; Update; coroutines
        // waiting for a frame or for seconds; due Invokes; LateUpdate; OnGUI; WaitForEndOfFrame coroutines;
        // pending Destroys; a requested level load.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        // The key is down for the next frame (and up in the one after).
        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        // The key stays down from the next frame until released.
        public static void HoldKey(KeyCode key, bool down)
        {
            if (down)
                Input.held.Add(key);
            else
                Input.held.Remove(key);
        }

        // The GUI.Button with this text is pressed in the next frame's OnGUI.
        public static void PressGUIButton(string text)
        {
            GUI.pressed = text;
        }

        // Mouse position and left button (held while true) from the next frame.
        public static void SetMouse(Vector3 position, bool button)
        {
            Input.mousePosition = position;
            HoldKey(KeyCode.Mouse0, button);
        }

        // An asset Resources.Load finds at path; a GameObject becomes a prefab (out of the scene, with its hierarchy).
        public static void AddAsset(string path, Object asset)
        {
            GameObject go = asset is Component ? ((Component)asset).gameObject : asset as GameObject;
            if (go != null)
                MakeAsset(go);
            assets[path] = asset;
        }

        // A new empty prefab registered at path, named after the path's last part. Objects parented under it become part of it.
        public static GameObject NewPrefab(string path)
        {
            GameObject prefab = new GameObject(Resources.LastPart(path), false);
            prefab.isAsset = true;
            assets[path] = prefab;
            return prefab;
        }

        // PlayerPrefs.Save writes this file; what it holds now is loaded.
        public static void SetPlayerPrefsFile(string path)
        {
            PlayerPrefs.UseFile(path);
        }

        // Destroys every scene object at once and clears assets, PlayerPrefs (in memory), time, input and application state.
        public static void Reset()
        {
            bool throwing = ThrowExceptions;
            ThrowExceptions = false;
            try
            {
                foreach (GameObject go in SceneObjects())
                {
                    if (!go.destroyed && go.transform.parentTransform == null)
                        DestroyGameObject(go);
                }
            }
            finally
            {
                ThrowExceptions = throwing;
            }
            scene.Clear();
            assets.Clear();
            Resources.loaded.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            levels.Clear();
            pendingLevel = null;
            PlayerPrefs.Clear();
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            Application.systemLanguage = SystemLanguage.English;
            QuitRequested = false;
            LastException = null;
            LevelLoading = null;
            MiscState.Reset();
        }

        #endregion

        #region Frame loop

        static void Frame()
        {
            if (pendingLevel != null)
                LoadLevel();
            Time.NewFrame();
            Input.NewFrame();
            GUI.NewFrame();

            // Scripts added by a Start start in the same frame, before any Update.
            for (bool startedAny = true; startedAny; )
            {
                startedAny = false;
                foreach (MonoBehaviour behaviour in LiveBehaviours())
                {
                    if (behaviour.live && !behaviour.started)
                    {
                        startedAny = true;
                        behaviour.started = true;
                        IEnumerator routine = CallMessage(behaviour, "Start") as IEnumerator;
                        if (routine != null)
                            StartCoroutine(behaviour, routine, "Start");
                    }
                }
            }

            for (int steps = 0; Time.NextFixedStep(); steps++)
            {
                // Here catch-up stops after ten fixed steps per frame: fixedTime jumps to the game
                // time and the remaining steps are dropped. Unity instead bounds catch-up through
                // Time.maximumDeltaTime, with no such fixed count.
                if (steps == 10)
                {
                    Time.fixedTime = Time.gameTime;
                    break;
                }
                Time.inFixedUpdate = true;
                try
                {
                    RunPhase("FixedUpdate");
                    Resume(co => co.wait == Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time.inFixedUpdate = false;
                }
            }

            RunPhase("Update");
            Resume(co => co.waitFrame < Time.frameCount &&
                (co.wait == Coroutine.Wait.Frame || co.wait == Coroutine.Wait.Seconds && Time.gameTime + Epsilon >= co.resumeTime));
            RunInvokes();
            RunPhase("LateUpdate");
            RunPhase("OnGUI");
            Resume(co => co.wait == Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            if (pendingLevel != null)
                LoadLevel();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.live)
                        live.Add(behaviour);
                }
            }
            return live;
        }

        static void RunPhase(string message)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.live && behaviour.started)
                    CallMessage(behaviour, message);
            }
        }

        #endregion

        #region Scene and life cycle

        internal static GameObject[] SceneObjects()
        {
            if (sceneDirty)
            {
                scene.RemoveAll(go => go.destroyed || go.isAsset);
                sceneDirty = false;
            }
            return scene.ToArray();
        }

        static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
            {
                foreach (Transform child in all[i].transform.children)
                    all.Add(child.go);
            }
            return all;
        }

        // A new object, or a new clone with its hierarchy: into the scene, awake if active.
        internal static void AddToScene(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.isAsset = false;
                scene.Add(go);
            }
            Refresh(root);
        }

        static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.isAsset = true;
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        behaviour.live = false;
                        StopCoroutines(behaviour, co => true);
                    }
                }
            }
            sceneDirty = true;
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                        UpdateState(behaviour);
                }
            }
        }

        // Awake on first activation, then OnEnable or OnDisable as the script's object and enabled flag say.
        // Leaving the active hierarchy stops the script's coroutines (Invokes go on, as in Unity).
        internal static void UpdateState(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.go;
            if (behaviour.destroyed || go == null || go.isAsset || go.dying)
                return;
            if (!behaviour.awoken && go.activeInHierarchy)
            {
                behaviour.awoken = true;
                CallMessage(behaviour, "Awake");
            }
            bool shouldLive = !behaviour.destroyed && !go.dying && go.activeInHierarchy && behaviour.enabledFlag;
            if (shouldLive && !behaviour.live)
            {
                behaviour.live = true;
                CallMessage(behaviour, "OnEnable");
            }
            else if (!shouldLive && behaviour.live)
            {
                behaviour.live = false;
                CallMessage(behaviour, "OnDisable");
            }
            if (!go.activeInHierarchy)
                StopCoroutines(behaviour, co => true);
        }

        // After a parent change: objects under a prefab become part of it; else OnEnable/OnDisable if activity changed.
        internal static void Reparented(GameObject go, bool wasActive)
        {
            Transform parent = go.transform.parentTransform;
            if (parent != null && parent.go.isAsset != go.isAsset)
            {
                if (parent.go.isAsset)
                    MakeAsset(go);
                else
                    AddToScene(go);
            }
            else if (wasActive != go.activeInHierarchy)
            {
                Refresh(go);
            }
        }

        internal static Object GetAsset(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        #endregion

        #region Destroy and levels

        internal static void QueueDestroy(Object target, float delay)
        {
            destroys.Add(new PendingDestroy { target = target, time = Time.gameTime + delay });
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                List<PendingDestroy> due = destroys.FindAll(d => d.time <= Time.gameTime + Epsilon);
                if (due.Count == 0)
                    return;
                destroys.RemoveAll(due.Contains);
                foreach (PendingDestroy d in due)
                {
                    if (d.target)
                        DestroyNow(d.target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target is GameObject)
            {
                DestroyGameObject((GameObject)target);
            }
            else if (target is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + target.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (target is Component)
            {
                Component component = (Component)target;
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !component.go.isAsset)
                {
                    if (behaviour.live)
                    {
                        behaviour.live = false;
                        CallMessage(behaviour, "OnDisable");
                    }
                    if (behaviour.awoken)
                        CallMessage(behaviour, "OnDestroy");
                    StopCoroutines(behaviour, co => true);
                }
                component.go.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        // The object and everything below it: OnDisable for all live scripts, then OnDestroy for all awoken ones.
        static void DestroyGameObject(GameObject root)
        {
            if (root.destroyed || root.dying)
                return;
            List<GameObject> all = Subtree(root);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in all)
            {
                go.dying = true;
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour && !go.isAsset)
                        behaviours.Add((MonoBehaviour)component);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    CallMessage(behaviour, "OnDisable");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.awoken)
                    CallMessage(behaviour, "OnDestroy");
                StopCoroutines(behaviour, co => true);
            }
            Transform parent = root.transform.parentTransform;
            if (parent != null)
                parent.children.Remove(root.transform);
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                    component.destroyed = true;
            }
            sceneDirty = true;
        }

        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
        }

        static void LoadLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
                    DestroyGameObject(go);
            }
            int index;
            if (!levels.TryGetValue(name, out index))
            {
                // Level indexes are handed out in first-load order starting at 1, so the first
                // level loaded gets 1 and a later new one gets 2. In Unity,
                // Application.loadedLevel is the scene's index in the build settings.
                index = levels.Count + 1;
                levels[name] = index;
            }
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            if (LevelLoading != null)
                LevelLoading(name);
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                MethodInfo method = FindMessage(behaviour.GetType(), "OnLevelWasLoaded", index);
                if (method != null && method.GetParameters().Length == 1)
                    Call(behaviour, method, new object[] { index });
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner || owner.go.isAsset || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Finish(co);
                    Report(e);
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object current = co.routine.Current;
                co.waitFrame = Time.frameCount;
                if (current is WaitForSeconds)
                {
                    co.wait = Coroutine.Wait.Seconds;
                    co.resumeTime = Time.gameTime + ((WaitForSeconds)current).seconds;
                    return;
                }
                if (current is WaitForEndOfFrame)
                {
                    co.wait = Coroutine.Wait.EndOfFrame;
                    return;
                }
                if (current is WaitForFixedUpdate)
                {
                    co.wait = Coroutine.Wait.FixedUpdate;
                    return;
                }
                Coroutine child = current is IEnumerator ? StartCoroutine(co.owner, (IEnumerator)current, null) : current as Coroutine;
                if (child != null)
                {
                    if (child.done)
                        continue;
                    co.wait = Coroutine.Wait.Child;
                    co.child = child;
                    return;
                }
                // null, a finished WWW, or anything else: the next frame
                co.wait = Coroutine.Wait.Frame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine waiter in coroutines.ToArray())
            {
                if (!waiter.done && waiter.wait == Coroutine.Wait.Child && waiter.child == co)
                {
                    waiter.wait = Coroutine.Wait.None;
                    Advance(waiter);
                }
            }
        }

        static void Resume(Predicate<Coroutine> due)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !due(co))
                    continue;
                if (!co.owner)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                co.wait = Coroutine.Wait.None;
                Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        #endregion

        #region Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeatRate)
        {
            if (owner)
                invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.gameTime + delay, repeatRate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(call => ReferenceEquals(call.owner, owner) && (method == null || call.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(call => ReferenceEquals(call.owner, owner) && call.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call))
                    continue;
                if (!call.owner)
                {
                    invokes.Remove(call);
                    continue;
                }
                if (call.time > Time.gameTime + Epsilon)
                    continue;
                if (call.repeatRate > 0f)
                    call.time += call.repeatRate;
                else
                    invokes.Remove(call);
                MethodInfo method = FindMessage(call.owner.GetType(), call.method, null);
                if (method == null || method.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                else
                    Call(call.owner, method, new object[0]);
            }
        }

        #endregion

        #region Calling scripts

        // Methods of that name declared by the script's class or its bases (private ones too), most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (methodCache.TryGetValue((type, name), out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
                        list.Add(method);
                }
            }
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        // The method to call with this value: one taking the value if there is one, else one taking nothing.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            MethodInfo withValue = null, without = null;
            foreach (MethodInfo method in Methods(type, name))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    if (without == null)
                        without = method;
                }
                else if (withValue == null && value != null && parameters[0].ParameterType.IsInstanceOfType(value))
                {
                    withValue = method;
                }
            }
            return withValue ?? without;
        }

        static object CallMessage(MonoBehaviour behaviour, string name)
        {
            foreach (MethodInfo method in Methods(behaviour.GetType(), name))
            {
                if (method.GetParameters().Length == 0)
                    return Call(behaviour, method, new object[0]);
            }
            return null;
        }

        internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        // As Unity: log the exception and go on (or let it through when ThrowExceptions is set).
        static void Report(Exception e)
        {
            if (!(ThrowExceptions && ReferenceEquals(e, LastException)))
            {
                LastException = e;
                string trace = e.StackTrace ?? "";
                int reflection = trace.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + (reflection >= 0 ? trace.Substring(0, reflection) : trace).TrimEnd());
            }
            if (ThrowExceptions)
                ExceptionDispatchInfo.Capture(e).Throw();
        }

        #endregion
    }
}
