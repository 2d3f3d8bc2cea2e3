// Part of the stand-in of the Unity engine for this project, not the engine itself:
// the runtime behind the object model - hierarchy bookkeeping, the script lifecycle (by
// reflection), coroutines, Invoke timers, Destroy, Instantiate with reference remapping,
// placeholders for unset serialized references, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    internal static class Runtime
    {
        // Every parentless live object: scene roots, placeholder roots and prefab roots.
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static List<Component> pending = new List<Component>();
        static int deferDepth;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene;
        internal static readonly List<(string name, AsyncOperation op)> sceneLoads = new List<(string, AsyncOperation)>();
        internal static int frameCount;
        internal static bool inFrame, quitRequested, quitPending;

        static readonly Assembly engineAssembly = typeof(Runtime).Assembly;
        internal static bool IsEngineType(Type t) => t.Assembly == engineAssembly;

        // ---- hierarchy ----

        internal static void Register(GameObject go)
        {
            roots.Add(go);
        }

        internal static void AddRoot(GameObject go) { if (!roots.Any(r => ReferenceEquals(r, go))) roots.Add(go); }

        internal static void Detach(Transform t)
        {
            if (t.parentT != null) RemoveRef(t.parentT.children, t); else RemoveRef(roots, t.go);
            t.parentT = null;
        }

        /// <summary>Removes that very item (Object.Equals treats all destroyed objects as equal, as Unity does).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static int RootIndex(GameObject go) => SceneRoots().ToList().IndexOf(go);

        internal static void MoveRoot(GameObject go, int index)
        {
            var scene = SceneRoots().ToList();
            RemoveRef(roots, go);
            if (index >= scene.Count - 1) { roots.Add(go); return; }
            RemoveRef(scene, go);
            roots.Insert(roots.IndexOf(scene[Math.Max(index, 0)]), go);
        }

        internal static GameObject Root(GameObject go)
        {
            var t = go.tr;
            while (t.parentT != null) t = t.parentT;
            return t.go;
        }

        internal static bool IsPrefab(GameObject go) => Root(go).isPrefab;

        internal static IEnumerable<GameObject> SceneRoots() =>
            roots.Where(g => !g.destroyed && !g.isPlaceholder && !g.isPrefab);

        /// <summary>The object and all its descendants, parent first in sibling order (a snapshot).</summary>
        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            Collect(go, list);
            return list;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.tr.children) Collect(c.go, list);
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeFlag || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (var c in go.tr.children)
            {
                var found = FindActive(c.go, name);
                if (found != null) return found;
            }
            return null;
        }

        // ---- lifecycle ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var k = type; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script message if the script has it; an exception is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            object result;
            try { result = m.Invoke(mb, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        internal static void LogException(Exception e) => Debug.LogException(e);

        /// <summary>Brings a script in line with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Reconcile(MonoBehaviour mb)
        {
            if (deferDepth > 0 || mb.destroyed || mb.go == null || IsPrefab(mb.go)) return;
            bool active = mb.go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed) return;
                active = mb.go.activeInHierarchy;
            }
            bool enable = active && mb.enabledFlag && mb.awoken;
            if (enable && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable"); }
            else if (!enable && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
            if (!mb.go.activeInHierarchy) StopCoroutines(mb);
        }

        internal static void HierarchyChanged(GameObject go)
        {
            if (deferDepth > 0) return;
            var scripts = Subtree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in scripts) Reconcile(mb);
        }

        internal static void BeginDefer() => deferDepth++;
        internal static bool Building => deferDepth > 0;

        /// <summary>End of a scene build or a clone: placeholders are filled, then Awake/OnEnable in creation order.</summary>
        internal static void EndDefer()
        {
            if (deferDepth > 1) { deferDepth--; return; }
            for (int i = 0; i < pending.Count; i++)
                if (!pending[i].destroyed && !IsPrefab(pending[i].go)) Fill(pending[i]);
            deferDepth = 0;
            var batch = pending;
            pending = new List<Component>();
            foreach (var c in batch) if (c is MonoBehaviour mb) Reconcile(mb);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill = false)
        {
            if (go.destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (typeof(Transform).IsAssignableFrom(type)) return go.tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.components.All(c => c.destroyed || !rc.type.IsInstanceOfType(c))) AddComponent(go, rc.type, fill);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.go = go;
            go.components.Add(comp);
            var mb = comp as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            if (fill) Fill(comp);
            if (deferDepth > 0) pending.Add(comp);
            else if (mb != null) Reconcile(mb);
            return comp;
        }

        // ---- placeholders ----

        static readonly Stack<Component> filling = new Stack<Component>();
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity would serialize: public (no script here uses [SerializeField]), not [NonSerialized], not readonly.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && !IsEngineType(k); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.IsPublic && IsSerializable(f.FieldType))
                        list.Add(f);
            return serialized[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Every non-generic struct counts as serialized in this stub, while Unity serializes a
            // struct declared by the project only when it carries [Serializable].
            if (t.IsValueType) return !t.IsGenericType;
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>
        /// A scene or prefab wires every serialized reference; where the start left one null, a blank
        /// placeholder named after the field stands in. [HideInInspector] fields are not wired, so they stay.
        /// Strings become "" and arrays/lists empty, as Unity's serializer leaves them.
        /// </summary>
        internal static void Fill(Component comp)
        {
            if (!(comp is MonoBehaviour mb) || mb.filled || IsEngineType(comp.GetType())) return;
            mb.filled = true;
            if (filling.Count > 8) return;
            filling.Push(comp);
            try
            {
                foreach (var f in SerializedFields(comp.GetType()))
                {
                    if (f.GetValue(comp) != null || f.IsDefined(typeof(HideInInspector), true)) continue;
                    var value = PlaceholderValue(f.FieldType, f.Name);
                    if (value != null) f.SetValue(comp, value);
                }
            }
            finally { filling.Pop(); }
        }

        static object PlaceholderValue(Type t, string name)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract) return null;
            if (t == typeof(GameObject)) return NewPlaceholder(name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                // A cycle of references (a child pointing back at its owner) gets the owner itself.
                foreach (var c in filling) if (t.IsInstanceOfType(c)) return c;
                return NewPlaceholder(name).GetComponent(t);
            }
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        internal static GameObject NewPlaceholder(string name) => new GameObject(name) { isPlaceholder = true };

        internal static Transform PlaceholderChild(Transform parent, string name)
        {
            var child = NewPlaceholder(name);
            child.tr.SetParent(parent, false);
            return child.tr;
        }

        internal static Component AddPlaceholderComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
            return AddComponent(go, type, fill: true);
        }

        internal static Component ComponentInChildren(GameObject go, Type type)
        {
            foreach (var g in Subtree(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            // When nothing is found on a placeholder object, this stub adds and fills a new
            // component of the asked type and returns it, where Unity would give null.
            return go.isPlaceholder ? AddPlaceholderComponent(go, type) : null;
        }

        internal static Component ComponentInParent(GameObject go, Type type)
        {
            for (var t = go.tr; t != null; t = t.parentT)
                foreach (var c in t.go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // As with children, a placeholder object is given a new filled component of the asked
            // type when the parent chain has none, where Unity would give null.
            return go.isPlaceholder ? AddPlaceholderComponent(go, type) : null;
        }

        // ---- finding ----

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/', 2);
                foreach (var r in SceneRoots())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        var t = parts.Length > 1 ? r.tr.Find(parts[1]) : r.tr;
                        if (t != null && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            foreach (var r in SceneRoots().ToList())
            {
                var found = FindActive(r, name);
                if (found != null) return found;
            }
            return null;
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (var r in SceneRoots().ToList())
                foreach (var g in Subtree(r))
                {
                    if (!g.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(g)) found.Add(g);
                    foreach (var c in g.components)
                        if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                    if (firstOnly && found.Count > 0) return found;
                }
            return found;
        }

        internal static Object FirstOrNull(this List<Object> list) => list.Count > 0 ? list[0] : null;

        internal static Array ToTypedArray(this List<Object> list, Type type)
        {
            var array = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
            return array;
        }

        internal static EventSystem CurrentEventSystem()
        {
            EventSystem current = null;
            foreach (var r in SceneRoots().ToList())
                foreach (var g in Subtree(r))
                    if (g.activeInHierarchy)
                        foreach (var c in g.components)
                            if (c is EventSystem es && !es.destroyed && es.enabled) current = es;
            return current;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            // Destroy on a Transform simply returns in this stub, while Unity refuses it too but
            // logs an error telling the caller to destroy the GameObject instead.
            if (Object.IsNull(obj) || obj.destroyPending || obj is Transform) return;
            var owner = obj as GameObject ?? (obj as Component)?.go;
            if (owner != null && IsPrefab(owner)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            obj.destroyPending = true;
            toDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                var scripts = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in scripts)
                    if (mb.enableCalled && !mb.destroyed) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                foreach (var mb in scripts)
                    if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                foreach (var g in all)
                {
                    foreach (var c in g.components) Kill(c);
                    g.destroyed = true;
                }
                Detach(go.tr);
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                Kill(comp);
                if (comp.go != null) RemoveRef(comp.go.components, comp);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        // ---- coroutines ----

        sealed class NextFrame { }
        static readonly NextFrame nextFrame = new NextFrame();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (mb.destroyed || !mb.go.activeInHierarchy || IsPrefab(mb.go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            mb.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = yielded ?? nextFrame;
                co.waitFrame = frameCount;
                if (yielded is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in mb.coroutines) co.done = true;
            mb.coroutines.Clear();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return co.waitFrame < frameCount && Time.time >= co.resumeAt;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                // Null and any other yielded value resume on a later frame in this stub, so
                // WaitForEndOfFrame waits a whole frame here, while Unity resumes it at the end of
                // the same frame.
                default: return co.waitFrame < frameCount;
            }
        }

        internal static void ProcessCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
            invokes.Add((mb, method, Time.time + time, frameCount));

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(inv => ReferenceEquals(inv.mb, mb) && inv.method == method);

        internal static void ProcessInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                if (inv.at > Time.time || inv.frame >= frameCount) continue;
                invokes.Remove(inv);
                if (Method(inv.mb.GetType(), inv.method) == null)
                    Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.mb, inv.method);
            }
        }

        // ---- frame phases ----

        internal static void RunStarts()
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.started && mb.enableCalled) { mb.started = true; Call(mb, "Start"); }
        }

        internal static void RunMessage(string name)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enableCalled) Call(mb, name);
        }

        internal static void RunQuit()
        {
            quitPending = false;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, "OnApplicationQuit");
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            BeginDefer();
            try
            {
                var root = CloneTree(srcRoot, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                root.name = srcRoot.name + "(Clone)";
                if (parent != null) root.tr.SetParent(parent, placed);
                if (placed) { root.tr.position = position.Value; root.tr.localRot = rotation.Value; }
            }
            finally { EndDefer(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { activeFlag = src.activeFlag, isPlaceholder = src.isPlaceholder };
            map[src] = dst;
            map[src.tr] = dst.tr;
            foreach (var c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = dst;
                dst.components.Add(nc);
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
                pending.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.tr.children)
            {
                if (child.destroyed) continue;
                var cc = CloneTree(child.go, map);
                RemoveRef(roots, cc);
                cc.tr.parentT = dst.tr;
                dst.tr.children.Add(cc.tr);
            }
            return dst;
        }

        /// <summary>
        /// Copies a component's state: for the project's scripts the serialized fields, for the
        /// stand-in's own components everything but bookkeeping. References into the clone are remapped.
        /// </summary>
        static readonly Dictionary<Type, (FieldInfo[] assign, FieldInfo[] lists)> copyFields = new Dictionary<Type, (FieldInfo[], FieldInfo[])>();

        /// <summary>Fields to copy: readonly lists of the stand-in's own components are refilled instead.</summary>
        static (FieldInfo[] assign, FieldInfo[] lists) CopyList(Type type)
        {
            if (copyFields.TryGetValue(type, out var cached)) return cached;
            var assign = new List<FieldInfo>();
            var lists = new List<FieldInfo>();
            for (var k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                if (!IsEngineType(k)) { assign.AddRange(SerializedFields(k).Where(f => f.DeclaringType == k)); continue; }
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NotClonedAttribute), false))
                        (f.IsInitOnly ? lists : assign).Add(f);
            }
            return copyFields[type] = (assign.ToArray(), lists.ToArray());
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            var (assign, lists) = CopyList(src.GetType());
            foreach (var f in assign) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
            foreach (var f in lists)
                if (f.GetValue(src) is IList list && f.GetValue(dst) is IList target)
                {
                    target.Clear();
                    foreach (var item in list) target.Add(CloneValue(item, map, depth));
                }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case UnityEventBase e: return e.CloneFor(map);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CloneValue(item, map, depth));
                    return copy;
            }
            var t = value.GetType();
            if (t.IsValueType || depth > 8 || !t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(Type.EmptyTypes) == null)
                return value;
            var clone = Activator.CreateInstance(t);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        internal static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
        {
            if (d.Target is Object t)
                return map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            if (d.Target == null || !d.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                return d;
            // A call wired with a fixed argument: its captured objects point into the clone too.
            var closure = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(d.Target.GetType());
            foreach (var f in d.Target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var v = f.GetValue(d.Target);
                f.SetValue(closure, v is Object o && map.TryGetValue(o, out var no) ? no : v);
            }
            return Delegate.CreateDelegate(d.GetType(), closure, d.Method);
        }

        // ---- scenes ----

        internal static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered");
            // Every non-prefab root is destroyed here, including placeholder roots, while Unity's
            // single-mode scene load keeps objects marked with DontDestroyOnLoad.
            foreach (var r in roots.ToArray()) if (!r.isPrefab) DestroyNow(r);
            activeScene = name;
            BeginDefer();
            try { build(); }
            finally { EndDefer(); }
        }

        internal static void ProcessSceneLoads()
        {
            while (sceneLoads.Count > 0)
            {
                var (name, op) = sceneLoads[0];
                sceneLoads.RemoveAt(0);
                try { LoadSceneNow(name); }
                catch (Exception e) { LogException(e); }
                op.done = true;
            }
        }

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            pending.Clear(); deferDepth = 0; filling.Clear();
            scenes.Clear(); activeScene = null; sceneLoads.Clear();
            frameCount = 0; inFrame = quitRequested = quitPending = false;
        }
    }
}
