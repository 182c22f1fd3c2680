// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and transforms with Unity's
// names and signatures. Nothing is drawn; the frame loop that sends the messages is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object x, Object y) => IsAlive(x) || IsAlive(y) ? ReferenceEquals(x, y) : true;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => IsAlive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Uses the short type name, giving for example "Barrel (GameObject)". Unity prints the
        /// full type name, as in "Barrel (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity's DontDestroyOnLoad works only for a root object or a component on one, and
            // warns about a child. Here a child marks its root as kept, so the whole hierarchy
            // survives the next load.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        private bool active = true;

        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponentRaw(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type) == null)
                    AddComponent(required.m_Type);
            var component = AddComponentRaw(type);
            Engine.Refresh(this);
            return component;
        }

        internal Component AddComponentRaw(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            result.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children.ToArray())
                Collect(child.gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                    return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour behaviour)
                    Engine.RefreshEnabled(behaviour);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalEulerAngles;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => Normalize(m_LocalEulerAngles); set => m_LocalEulerAngles = value; }

        /// <summary>Stand-in: the world position is the parent's plus the local one (no parent rotation or scale).</summary>
        public Vector3 position
        {
            get => parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition;
            set => m_LocalPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Stand-in: only the z angle adds up along the chain of parents.</summary>
        public Vector3 eulerAngles
        {
            get { var e = m_LocalEulerAngles; e.z = WorldAngle; return Normalize(e); }
            set { var e = value; e.z -= parentTransform == null ? 0 : parentTransform.WorldAngle; m_LocalEulerAngles = e; }
        }

        private float WorldAngle => m_LocalEulerAngles.z + (parentTransform == null ? 0 : parentTransform.WorldAngle);

        public Vector3 up
        {
            get { var angle = WorldAngle * Mathf.Deg2Rad; return new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0); }
            set { var e = eulerAngles; e.z = Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg; eulerAngles = e; }
        }

        /// <summary>
        /// relativeTo is ignored, and the angles are simply added to the local Euler angles. Unity
        /// rotates about local or world axes as the Space argument says.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => m_LocalEulerAngles += eulers;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldAngles = eulerAngles;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            Engine.Refresh(gameObject);
        }

        private static Vector3 Normalize(Vector3 e) => new Vector3(Mathf.Repeat(e.x, 360f), Mathf.Repeat(e.y, 360f), Mathf.Repeat(e.z, 360f));
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>Stand-in: the pivot is the centre, so the rect is centred on the position.</summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's attribute takes up to three types, held in m_Type0 to m_Type2. This one holds a
        /// single type in m_Type.
        /// </summary>
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    /// <summary>
    /// Copies a game object's hierarchy as Unity's Instantiate does: every component is made anew and gets a copy of
    /// what Unity serializes; references into the original point at the copy's counterparts.
    /// </summary>
    internal static class Cloner
    {
        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            Engine.suspended++;
            try
            {
                copy = CopyHierarchy(root, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component source)
                        CopyFields(source, pair.Value, map);
                copy.name = root.name + "(Clone)";
                if (parent != null)
                    copy.transform.SetParent(parent, false);
            }
            finally
            {
                Engine.suspended--;
            }
            Engine.Refresh(copy);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.layer = source.layer;
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = go.AddComponentRaw(component.GetType());
            foreach (var child in source.transform.children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                var value = CopyValue(field.GetValue(source), map);
                if (value != Skip)
                    field.SetValue(target, value);
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object unityObject)
                return map.TryGetValue(unityObject, out var counterpart) ? counterpart : unityObject;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
                return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            bool serializable = (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly;
            if (serializable)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other value type is copied as it is, including a struct without [Serializable].
            // Unity's Instantiate does not serialize such a struct, so in Unity the clone's field
            // keeps its default instead.
            return type.IsValueType ? value : Skip;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            if (!fieldsByType.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                fieldsByType[type] = fields = list.ToArray();
            }
            return fields;
        }
    }
}
