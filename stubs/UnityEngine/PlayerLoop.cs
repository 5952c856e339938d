// Stand-in for Unity's player loop (the engine is absent here): the scene's root objects, the
// messages sent by reflection (Awake, OnEnable, Start, Update, LateUpdate, OnRenderObject,
// OnDisable, OnDestroy), coroutines, Invoke, deferred Destroy and scene loading. One Step is one
// frame of dt seconds; nothing follows the wall clock. Exceptions thrown by game code inside a
// message, coroutine or callback are logged as errors and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();

        internal static IEnumerable<Object> ActiveObjectsOfType(Type type)
        {
            foreach (GameObject root in s_Roots.ToArray())
                foreach (Object o in Walk(root, type)) yield return o;
        }
        static IEnumerable<Object> Walk(GameObject go, Type type)
        {
            if (!go.activeInHierarchy) yield break;
            if (type.IsInstanceOfType(go)) yield return go;
            foreach (Component c in go.m_Components.ToArray())
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            foreach (Transform child in go.transform.m_Children.ToArray())
                foreach (Object o in Walk(child.gameObject, type)) yield return o;
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The parameterless message method a script declares (in its class or a base class of the game's).
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            s_Cache[(type, name)] = m;
            return m;
        }

        // The method SendMessage or a persistent call reaches: one taking the argument, else one taking none.
        internal static MethodInfo FindForArgument(Type type, string name, object arg)
        {
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length == 1 && arg != null && (ps[0].ParameterType.IsInstanceOfType(arg) || arg is string)) return m;
                }
            return none;
        }

        internal static object ConvertArgument(object value, Type type)
        {
            if (value is string s && type != typeof(string) && type != typeof(object))
            {
                if (type.IsEnum) return Enum.Parse(type, s);
                return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    internal static class PlayerLoop
    {
        internal static Action<float> s_TweenUpdate;
        internal static Action<float> s_AnimationUpdate;
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static string s_PendingScene;

        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public float at; }

        internal static void Log(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogException(e);
        }

        internal static object Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e && b is MonoBehaviour mb) return StartCoroutine(mb, e, null);
                return r;
            }
            catch (Exception e) { Log(e); return null; }
        }

        internal static void Send(Behaviour b, string message)
        {
            if (b.m_Destroyed) return;
            MethodInfo m = Messages.Find(b.GetType(), message);
            if (m != null) Invoke(b, m, null);
        }

        // A component comes alive on an active object: Awake, then OnEnable if enabled.
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            if (b is MonoBehaviour mb) s_Behaviours.Add(mb);
            Send(b, "Awake");
            if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b) { Send(b, "OnEnable"); }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!(c is Behaviour b) || c.m_Destroyed) continue;
                if (!b.m_Awoken) Awaken(b);
                else if (b.m_Enabled) Enable(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b) || !b.m_Awoken || c.m_Destroyed) continue;
                if (b.m_Enabled) Send(b, "OnDisable");
                if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && !co.m_Done && match(co)) Finish(co);
        }

        static void Finish(Coroutine co) { co.m_Done = true; co.m_Stack.Clear(); s_Coroutines.Remove(co); }

        static void Advance(Coroutine co)
        {
            co.m_Waiting = null;
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Log(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Waiting = y ?? co;
                co.m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
            if (co.m_Stack.Count == 0) Finish(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Waiting;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.m_YieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (w is Coroutine other && other != co) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (Time.time < e.at || !s_Invokes.Contains(e)) continue;
                s_Invokes.Remove(e);
                MethodInfo m = Messages.Find(e.owner.GetType(), e.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Invoke(e.owner, m, null);
            }
        }

        // ---- Destroy ----
        internal static void QueueDestroy(Object obj, float at) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

        static void RunDestroyQueue()
        {
            foreach (var kv in s_DestroyQueue.ToArray())
            {
                if (kv.Value > Time.time) continue;
                s_DestroyQueue.Remove(kv);
                if (!kv.Key.m_Destroyed) DestroyNow(kv.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                Transform p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
                Scene.s_Roots.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored without a message, where Unity logs an error
                // that a Transform can't be destroyed.
                if (c is Transform) return;
                if (c is Behaviour b && b.m_Awoken)
                {
                    if (b.m_Enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
            foreach (Transform child in go.transform.m_Children.ToArray()) SendDestroy(child.gameObject);
            foreach (Component c in go.m_Components) Forget(c);
            go.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Remove(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
        }

        // ---- the frame ----
        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                {
                    if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    any = true;
                    Send(b, "Start");
                }
                if (!any) break;
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                MethodInfo m = Messages.Find(b.GetType(), message);
                if (m != null) Invoke(b, m, null);
            }
        }

        /// <summary>
        /// No FixedUpdate or OnGUI message is ever sent in a frame, while Unity sends FixedUpdate
        /// on its fixed timestep and OnGUI for GUI events.
        /// </summary>
        internal static void Step(float dt)
        {
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                SceneManager.LoadNow(name);
            }
            Time.Advance(dt);
            RunStarts();
            RunMessage("Update");
            RunCoroutines(false);
            RunInvokes();
            s_TweenUpdate?.Invoke(Time.deltaTime);
            s_AnimationUpdate?.Invoke(Time.deltaTime);
            RunMessage("LateUpdate");
            RunDestroyQueue();
            RunMessage("OnRenderObject");
            RunCoroutines(true);
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        // A new run of the program (tests): nothing of the last one is left.
        internal static void Reset()
        {
            foreach (GameObject root in Scene.s_Roots.ToArray()) DestroyNow(root);
            s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_DestroyQueue.Clear();
            s_PendingScene = null;
            DG.Tweening.TweenManager.ClearAll();
            Spine.Unity.SkeletonAnimation.ClearAll();
            AdStandIn.AdLoop.ClearAll();
            UnityEngine.EventSystems.Pointer.Reset();
            Resources.ClearCache();
            Input.EndFrame();
            PlayerPrefs.Reload();
            Application.s_QuitRequested = false;
        }

        // Unloads the scene: every root not kept by DontDestroyOnLoad is destroyed.
        internal static void UnloadScene()
        {
            foreach (GameObject root in Scene.s_Roots.ToArray())
                if (!root.m_DontDestroy) DestroyNow(root);
        }
    }
}
