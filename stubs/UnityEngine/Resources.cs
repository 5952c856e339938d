// Stand-in for Unity's Resources (the engine is absent here). The root is the Resources folder
// copied beside the build output. NAME.json is a data asset {"$type": "TypeName", field: value...};
// NAME.prefab is a GameObject asset {"components": {"Type": {field: value}}, "children": {...}}
// (an empty file is a blank prefab); NAME.png/.jpg, .wav/.ogg/.mp3, .mat are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame;
        /// <summary>
        /// isDone turns true once Time.frameCount reaches m_DoneFrame, so it tracks frames passed
        /// rather than load progress as in Unity.
        /// </summary>
        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public static class Resources
    {
        internal static int s_LoadingAsset;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".json", ".prefab", ".png", ".jpg", ".wav", ".ogg", ".mp3", ".mat" };

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            Object asset = LoadFile(file, type);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            var list = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!s_Extensions.Contains(Path.GetExtension(file))) continue;
                Object asset = LoadFile(file, type);
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) asset = go.GetComponent(type);
                if (type.IsInstanceOfType(asset)) list.Add(asset);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, before the request is returned, and the request only
            // reports done one frame later, whereas Unity loads in the background and fills asset
            // when it finishes.
            return new ResourceRequest { m_Asset = Load(path, type), m_DoneFrame = Time.frameCount + 1 };
        }

        internal static void ClearCache() { s_Cache.Clear(); }

        static string FindFile(string path)
        {
            string basePath = Path.Combine(Root, path);
            foreach (string ext in s_Extensions)
                if (File.Exists(basePath + ext)) return basePath + ext;
            return null;
        }

        static Object LoadFile(string file, Type wanted)
        {
            string ext = Path.GetExtension(file);
            bool texture = (ext == ".png" || ext == ".jpg") && typeof(Texture).IsAssignableFrom(wanted);
            string key = file + (texture ? "#texture" : "");
            if (s_Cache.TryGetValue(key, out Object cached) && !cached.m_Destroyed) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (ext)
            {
                case ".json": asset = AssetJson.LoadData(File.ReadAllText(file), name); break;
                case ".prefab": asset = AssetJson.LoadPrefab(File.ReadAllText(file), name); break;
                case ".wav": case ".ogg": case ".mp3": asset = new AudioClip(); break;
                case ".mat": asset = new Material(); break;
                default: asset = texture ? (Object)new Texture2D(1, 1) : new Sprite(); break;
            }
            asset.name = name;
            s_Cache[key] = asset;
            return asset;
        }

        // A blank placeholder for missing art, named as the scene would have named it.
        internal static bool IsArt(Type t)
        {
            return typeof(Sprite).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip)
                || t == typeof(Material);
        }
        internal static Object Blank(Type t, string name)
        {
            Object o = t == typeof(Texture) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
        internal static Object LoadOrBlank(string path, Type t)
        {
            Object o = Load(path, t);
            if (o != null) return o;
            return IsArt(t) ? Blank(t, Path.GetFileName(path)) : null;
        }
    }
}
