// Stand-in for the Unity engine: Resources.Load serves the game's asset folder. The file whose path
// without extension is the asked path gives, by extension: .png/.jpg a blank texture of the image's
// size, .wav/.ogg/.mp3 an audio clip, .guiskin a GUI skin, .asset an object of a named type with
// fields from JSON, .prefab a game object asset from JSON. A missing asset gives null (and stays
// missing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly string[] s_extensions = { ".png", ".jpg", ".jpeg", ".wav", ".ogg", ".mp3", ".guiskin", ".asset", ".prefab" };

        // The asset folder.
        public static string Root
        {
            get { return s_root; }
        }

        public static Object Load(string pPath)
        {
            Object asset;
            if (s_cache.TryGetValue(pPath, out asset) && ((object)asset == null || asset))
            {
                return asset;
            }
            string file = FindFile(pPath);
            asset = file == null ? null : LoadFile(file);
            s_cache[pPath] = asset;
            return asset;
        }

        // The folder is matched as written, the file name without regard to case.
        private static string FindFile(string pPath)
        {
            string relative = pPath.Replace('\\', '/').Trim('/');
            int slash = relative.LastIndexOf('/');
            string directory = slash < 0 ? s_root : Path.Combine(s_root, relative.Substring(0, slash));
            string name = relative.Substring(slash + 1);
            if (name.Length == 0 || !Directory.Exists(directory))
            {
                return null;
            }
            string[] files = Directory.GetFiles(directory);
            foreach (string extension in s_extensions)
            {
                foreach (string file in files)
                {
                    if (string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        private static Object LoadFile(string pFile)
        {
            string name = Path.GetFileNameWithoutExtension(pFile);
            switch (Path.GetExtension(pFile).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    return Texture2D.FromImage(name, File.ReadAllBytes(pFile));
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return new AudioClip(name);
                case ".guiskin":
                    return new GUISkin { name = name };
                case ".asset":
                    using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(pFile)))
                    {
                        return LoadAsset(pFile, name, json.RootElement);
                    }
                case ".prefab":
                    using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(pFile)))
                    {
                        return LoadPrefab(pFile, name, json.RootElement);
                    }
                default:
                    return null;
            }
        }

        // { "$type": "TypeName", "field": value, ... }
        private static Object LoadAsset(string pFile, string pName, JsonElement pJson)
        {
            JsonElement typeName;
            Type type = pJson.TryGetProperty("$type", out typeName) ? FindType(typeName.GetString(), typeof(Object)) : null;
            if (type == null)
            {
                Console.Error.WriteLine("Resources: " + pFile + ": no type derived from UnityEngine.Object named by \"$type\"");
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = pName;
            foreach (JsonProperty property in pJson.EnumerateObject())
            {
                if (property.Name != "$type")
                {
                    SetMember(pFile, asset, property);
                }
            }
            return asset;
        }

        private static void SetMember(string pFile, object pTarget, JsonProperty pProperty)
        {
            const BindingFlags PUBLIC = BindingFlags.Public | BindingFlags.Instance;
            Type type = pTarget.GetType();
            FieldInfo field = type.GetField(pProperty.Name, PUBLIC) ?? type.GetField(pProperty.Name, PUBLIC | BindingFlags.IgnoreCase);
            PropertyInfo property = field != null ? null : type.GetProperty(pProperty.Name, PUBLIC) ?? type.GetProperty(pProperty.Name, PUBLIC | BindingFlags.IgnoreCase);
            if (field != null && !field.IsInitOnly)
            {
                field.SetValue(pTarget, pProperty.Value.Deserialize(field.FieldType));
            }
            else if (property != null && property.CanWrite && property.GetSetMethod() != null)
            {
                property.SetValue(pTarget, pProperty.Value.Deserialize(property.PropertyType));
            }
            else
            {
                Console.Error.WriteLine("Resources: " + pFile + ": " + type.Name + " has no public settable member \"" + pProperty.Name + "\"");
            }
        }

        // { "name": "...", "tag": "...", "layer": 0, "components": ["TypeName", ...], "children": [ same shape ] }
        private static GameObject LoadPrefab(string pFile, string pName, JsonElement pJson)
        {
            JsonElement value;
            GameObject go = GameObject.NewAsset(pJson.TryGetProperty("name", out value) ? value.GetString() : pName);
            if (pJson.TryGetProperty("tag", out value))
            {
                go.tag = value.GetString();
            }
            if (pJson.TryGetProperty("layer", out value))
            {
                go.layer = value.GetInt32();
            }
            if (pJson.TryGetProperty("components", out value))
            {
                foreach (JsonElement component in value.EnumerateArray())
                {
                    Type type = FindType(component.GetString(), typeof(Component));
                    if (type == null)
                    {
                        Console.Error.WriteLine("Resources: " + pFile + ": no component type named \"" + component.GetString() + "\"");
                    }
                    else if (type != typeof(Transform))
                    {
                        // Transform is never added from the list, because every Unity game object
                        // already has one.
                        go.AddComponent(type);
                    }
                }
            }
            if (pJson.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    LoadPrefab(pFile, "GameObject", child).transform.parent = go.transform;
                }
            }
            return go;
        }

        // A type of the loaded assemblies with that full or short name, derived from pBase.
        private static Type FindType(string pName, Type pBase)
        {
            if (string.IsNullOrEmpty(pName))
            {
                return null;
            }
            Type byShortName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null || !pBase.IsAssignableFrom(type) || type.IsAbstract)
                    {
                        continue;
                    }
                    if (type.FullName == pName)
                    {
                        return type;
                    }
                    if (byShortName == null && type.Name == pName)
                    {
                        byShortName = type;
                    }
                }
            }
            return byShortName;
        }
    }
}
