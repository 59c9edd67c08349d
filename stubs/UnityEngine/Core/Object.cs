// Stand-in for the Unity engine's base Object: names, Destroy (at the end of the frame), the
// "destroyed object equals null" rule, DontDestroyOnLoad, FindObjectOfType and Instantiate, which
// copies a whole GameObject hierarchy the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == follows Unity (destroyed equals null); Equals stays by reference
    public class Object
    {
        string _name;
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) => EngineHost.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            // A child target marks its root as kept here; Unity keeps only root objects this way
            // and gives a warning for a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject._dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = EngineHost.FindAll(type);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, position, rotation);

        // Copies the GameObject (or the component's GameObject) with its children and components;
        // returns the copy of `original`. References into the copied hierarchy point at the copies.
        static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            // Other Object kinds fail this cast here, while Unity's Instantiate also clones them,
            // for example ScriptableObjects.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject copy = CopyTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (Component c in pairs) CopyFields(c, map[c], map);
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            EngineHost.Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var go = new GameObject(source.name) { _activeSelf = source._activeSelf, tag = source.tag, layer = source.layer };
            Transform st = source.transform;
            if (st.GetType() != typeof(Transform)) go.AddComponent(st.GetType());
            Transform t = go.transform;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            if (parent != null) t.Attach(parent);
            map[source] = go;
            map[st] = t;
            pairs.Add(st);
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                var d = (Component)New(c.GetType());
                d._gameObject = go;
                if (c is Behaviour b) ((Behaviour)d)._enabled = b._enabled;
                go._components.Add(d);
                map[c] = d;
                pairs.Add(c);
            }
            foreach (Transform child in st._children) CopyTree(child.gameObject, t, map, pairs);
            return go;
        }

        static object New(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsPlainSerializable(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && t.IsDefined(typeof(SerializableAttribute), false);

        // Kinds Unity's serializer copies: values, strings, engine objects, arrays, lists, [Serializable] classes.
        static bool IsCopied(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray || IsList(t) || IsPlainSerializable(t);

        // Every instance field below the engine's base classes (private and inherited ones too).
        // Fields of other kinds (dictionaries, plain objects) keep the copy's own initial value,
        // or share the original's when the copy has none; delegates are not copied.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                // Private fields without SerializeField and readonly fields are copied here as
                // well, while Unity's serializer skips them, so such state carries over to a clone
                // here but resets in Unity.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(source);
                    if (IsCopied(v == null ? f.FieldType : v.GetType())) f.SetValue(target, CopyValue(v, map));
                    else if (f.GetValue(target) == null) f.SetValue(target, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type stays null here; Unity's serializer
            // gives the copy a new default instance instead.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (!IsPlainSerializable(t)) return v;
            object o = New(t);
            // Recording the copy makes two references to one plain object point at one copy here;
            // Unity's serializer copies such objects inline, so each field gets its own copy.
            map[v] = o;
            CopyFields(v, o, map);
            return o;
        }
    }
#pragma warning restore CS0660, CS0661
}
