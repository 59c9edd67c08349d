using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What a scene file does for its objects: make them, set their serialized fields (private ones
/// too) and give every field the scene leaves unset a fresh named child, as the editor's
/// references would.
/// </summary>
static class Wiring
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly GameCode = typeof(StateMachine).Assembly;

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Obj(name, parent, x, y, active).AddComponent<T>();
    }

    /// <summary>A serialized field by name, private ones included.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static AnimationCurve Curve(params float[] timeValues)
    {
        var keys = new Keyframe[timeValues.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(timeValues[2 * i], timeValues[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }

    /// <summary>
    /// Gives every unset serialized field of the game's components under root what the editor
    /// would: empty arrays, lists and strings, a 0..1 curve, and for an object field a new child
    /// named after the field (filled the same way), or a blank asset.
    /// </summary>
    public static void Fill(GameObject root)
    {
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            FillFields(c);
        }
    }

    static void FillFields(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly == GameCode; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                object value = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                    : ft == typeof(string) ? ""
                    : ft == typeof(AnimationCurve) ? Curve(0, 0, 1, 1)
                    : typeof(IList).IsAssignableFrom(ft) ? Activator.CreateInstance(ft)
                    : typeof(Object).IsAssignableFrom(ft) ? Make(ft, f.Name, c.gameObject)
                    : null;
                if (value != null)
                {
                    f.SetValue(c, value);
                }
            }
        }
    }

    static object Make(Type type, string name, GameObject parent)
    {
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (type == typeof(Transform))
        {
            return Obj(name, parent).transform;
        }
        if (!typeof(Component).IsAssignableFrom(type))
        {
            return Asset(type, name);
        }
        if (type.IsAbstract)
        {
            type = type.Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name).First();
        }
        Component made = Obj(name, parent).AddComponent(type);
        FillFields(made);
        return made;
    }

    /// <summary>A blank asset of that type (no art ships): what Resources.Load gives.</summary>
    static object Asset(Type type, string name)
    {
        MethodInfo load = typeof(Resources).GetMethods().First(m => m.Name == "Load" && m.IsGenericMethod && m.GetParameters().Length == 1);
        return load.MakeGenericMethod(type).Invoke(null, new object[] { name });
    }
}
