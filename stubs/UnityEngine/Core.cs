// Part of the stand-in of the Unity engine for this project, not the engine itself:
// the object model (Object, GameObject, Component, Transform, RectTransform, Behaviour,
// MonoBehaviour) and the yield instructions, written from what the project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Marks stand-in bookkeeping fields that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotClonedAttribute : Attribute { }

    public class Object
    {
        [NotCloned] internal bool destroyed;
        [NotCloned] internal bool destroyPending;
        internal string objName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) => objName = value;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Runtime.Instantiate(original, parent, true, position, rotation);

        /// <summary>As Unity: the object goes at the end of the current frame (OnDisable, OnDestroy).</summary>
        public static void Destroy(Object obj) => Runtime.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => (T)Runtime.FindObjects(typeof(T), true).FirstOrNull();
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])Runtime.FindObjects(typeof(T), false).ToTypedArray(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => (Object[])Runtime.FindObjects(type, false).ToTypedArray(type);
    }

    public sealed class GameObject : Object
    {
        [NotCloned] internal readonly List<Component> components = new List<Component>();
        [NotCloned] internal Transform tr;
        internal bool activeFlag = true;
        [NotCloned] internal bool isPlaceholder, isPrefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            objName = name;
            // Every object gets a RectTransform here, even outside UI, where in Unity a plain
            // GameObject gets a Transform and only UI objects get a RectTransform.
            tr = new RectTransform { go = this };
            components.Add(tr);
            Runtime.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => !destroyed && activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Runtime.HierarchyChanged(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // On a placeholder object a missing component is created on demand by Runtime, where
            // Unity returns null.
            return isPlaceholder ? Runtime.AddPlaceholderComponent(this, type) : null;
        }

        public T GetComponentInChildren<T>() => (T)(object)Runtime.ComponentInChildren(this, typeof(T));

        public T AddComponent<T>() where T : Component => (T)Runtime.AddComponent(this, typeof(T));

        /// <summary>Active objects of the loaded scene, depth first in sibling order; "a/b" is a path.</summary>
        public static GameObject Find(string name) => Runtime.FindGameObject(name);
    }

    public class Component : Object
    {
        [NotCloned] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        internal override string GetName() => go != null ? go.name : objName;
        internal override void SetName(string value) { if (go != null) go.name = value; else objName = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => (T)(object)Runtime.ComponentInParent(go, typeof(T));
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Runtime.Reconcile(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCloned] internal bool awoken, enableCalled, started, filled;
        [NotCloned] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        [NotCloned] internal Transform parentT;
        [NotCloned] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (var t = p; t != null; t = t.parentT)
                if (t == this) throw new InvalidOperationException("SetParent: " + name + " cannot be its own ancestor");
            Vector3 world = position;
            Runtime.Detach(this);
            parentT = p;
            if (p != null) p.children.Add(this); else Runtime.AddRoot(go);
            if (worldPositionStays) position = world;
            Runtime.HierarchyChanged(go);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            // On a placeholder, asking past the last child creates the missing children, named
            // "child" plus their index, where Unity would throw.
            if (go.isPlaceholder)
                while (children.Count <= index) Runtime.PlaceholderChild(this, "child" + children.Count);
            // Unity throws a UnityException for this, not an IndexOutOfRangeException.
            if (index < 0 || index >= children.Count)
                throw new IndexOutOfRangeException("Transform child out of bounds: " + name + " has " + children.Count + " children, asked for " + index);
            return children[index];
        }

        /// <summary>Child by name or "a/b" path, active or not; on a placeholder missing children are made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null && t.go.isPlaceholder) next = Runtime.PlaceholderChild(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Runtime.RootIndex(go);
        internal void SetSiblingIndex(int index)
        {
            var list = parentT != null ? parentT.children : null;
            if (list == null) { Runtime.MoveRoot(go, index); return; }
            Runtime.RemoveRef(list, this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        // Positions are translation and scale, no rotation: a world position is the sum of the local
        // positions up the chain, each scaled by the scales above it (a canvas's scale shrinks its
        // units in the world).
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.position + Scaled(localPos, parentT.lossyScale, false);
            set => localPos = parentT == null ? value : Scaled(value - parentT.position, parentT.lossyScale, true);
        }
        internal Vector3 lossyScale => parentT == null ? localScl : Scaled(localScl, parentT.lossyScale, false);
        static Vector3 Scaled(Vector3 v, Vector3 s, bool divide) => divide
            ? new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0)
            : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        /// <summary>
        /// Only the local rotation is used, so a rotated parent does not turn it, where Unity's
        /// forward follows the world rotation.
        /// </summary>
        public Vector3 forward => Quaternion.Rotate(localRot, new Vector3(0, 0, 1));

        public void Translate(Vector3 translation, Space relativeTo)
        {
            // Space.Self turns the step by the local rotation alone, where Unity uses the world
            // rotation.
            position = position + (relativeTo == Space.World ? translation : Quaternion.Rotate(localRot, translation));
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            var dir = target.position - position;
            // This sets the local rotation, where Unity's LookAt sets the world rotation.
            if (dir.sqrMagnitude > 0) localRot = Quaternion.LookRotation(dir, worldUp);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100, 100), offMin, offMax;

        public Vector2 sizeDelta { get => size; set => size = value; }
        /// <summary>
        /// These and sizeDelta are separate stored values, where in Unity they are tied through the
        /// anchors, so setting one changes the others.
        /// </summary>
        public Vector2 offsetMin { get => offMin; set => offMin = value; }
        public Vector2 offsetMax { get => offMax; set => offMax = value; }
    }

    public enum Space { World, Self }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding one waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int waitFrame;
        internal bool done;
    }

    /// <summary>Scene loading and web requests: a yield instruction that waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress is only 0 or 1, with none of the values in between that Unity reports while an
        /// operation runs.
        /// </summary>
        public float progress => done ? 1f : 0f;
    }

    // Attributes the scripts put on fields and classes; they only matter to serialization here.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
