// Stand-in for the Unity engine's Resources.Load: no art ships, so a path gives a blank asset of the
// asked type named after the path's last part (the same one each time; a GameObject is a prefab).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> _loaded = new Dictionary<(Type, string), Object>();

        internal static void Clear() => _loaded.Clear();

        public static T Load<T>(string path) where T : Object
        {
            if (_loaded.TryGetValue((typeof(T), path), out Object asset)) return (T)asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            asset = typeof(T) == typeof(GameObject) ? EngineHost.Prefab(name) : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            _loaded[(typeof(T), path)] = asset;
            return (T)asset;
        }
    }
}
