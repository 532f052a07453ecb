// Stand-in for the Unity engine's assets: Resources (views read from Resources/<path>.txt, tables from
// Resources/<path>.json, blank placeholders for art and sound), TextAsset, Texture, AudioClip, AudioSource,
// AssetBundle (a zip archive) and WWW (HttpClient, or a plain file read).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    /// <summary>A blank placeholder: the game's art is missing. Its name is the path it was asked for.</summary>
    public class Texture : Object { }

    /// <summary>A silent placeholder clip that lasts one second. Its name is the path it was asked for.</summary>
    public class AudioClip : Object
    {
        /// <summary>
        /// Unity reports the clip's real length; here every clip counts as one second, so isPlaying
        /// after a non-looping Play lasts one second.
        /// </summary>
        public float length { get { return 1f; } }
    }

    /// <summary>Keeps its clip, volume, loop and mute; reports isPlaying while a clip plays. Nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        /// <summary>
        /// This field is never read here, so a source with a clip does not start by itself, as
        /// Unity's does when playOnAwake is set.
        /// </summary>
        public bool playOnAwake = true;
        private float playUntil = -1f;
        private bool playingLoop;

        public bool isPlaying
        {
            get { return enabled && (playingLoop || Time.time < playUntil); }
        }

        public void Play()
        {
            playingLoop = clip != null && loop;
            playUntil = clip != null ? Time.time + clip.length : -1f;
        }

        public void Stop() { playingLoop = false; playUntil = -1f; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) playUntil = Math.Max(playUntil, Time.time + oneShot.length);
        }
    }

    public static class Resources
    {
        /// <summary>The folder that holds the views and tables; by default Resources beside the program.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            // Unity's untyped Load returns an asset of any type found at the path; this one tries
            // only a table (.json) and then a view (.txt).
            return (Object)Load<TextAsset>(path) ?? Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Find(typeof(T), path, p => File.Exists(p) ? File.ReadAllText(p) : null) as T;
        }

        /// <summary>Finds an asset of the given type; read gives a file's text by its full path without extension.</summary>
        internal static Object Find(Type type, string path, Func<string, string> read)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object found = null;
            string file = Path.Combine(root, path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string json = read(file + ".json");
                if (json != null) found = new TextAsset { name = Path.GetFileName(path), text = json };
            }
            if (found == null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)))
            {
                string view = read(file + ".txt");
                GameObject go = view != null ? ViewReader.Build(Path.GetFileName(path), view) : null;
                // When no view file exists, an atlas request still gets an empty UIAtlas, while
                // Unity's Resources.Load returns null for an asset that is not there.
                if (go != null) found = type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
                else if (type == typeof(UIAtlas)) found = new GameObject(path, false).AddComponent<UIAtlas>();
            }
            // Texture and AudioClip requests always succeed with a fresh placeholder, even for a
            // path with no file, where Unity gives null.
            if (type == typeof(Texture) || type == typeof(AudioClip))
            {
                found = (Object)Activator.CreateInstance(type);
                found.name = path;
            }
            if (found != null) cache[key] = found;
            return found;
        }
    }

    /// <summary>
    /// Builds a view: one line per object, parents before children, "PATH Component ... field=value ...".
    /// "." is the root; a leading "-" starts the object inactive; a field is set on the first listed component that has it.
    /// </summary>
    public static class ViewReader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static GameObject Build(string rootName, string text)
        {
            GameObject root = null;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                List<string> tokens = Tokens(line);
                string path = tokens[0];
                bool inactive = path.StartsWith("-");
                if (inactive) path = path.Substring(1);
                GameObject go;
                if (path == ".")
                {
                    go = root = new GameObject(rootName, false);
                }
                else
                {
                    int slash = path.LastIndexOf('/');
                    Transform parent = slash < 0 ? root.transform : root.transform.Find(path.Substring(0, slash));
                    if (parent == null) throw new InvalidDataException(rootName + ": no parent for " + path);
                    go = new GameObject(path.Substring(slash + 1), false);
                    go.transform.parentTransform = parent;
                    parent.children.Add(go.transform);
                }
                go.activeFlag = !inactive;
                List<Component> listed = new List<Component>();
                foreach (string token in tokens.GetRange(1, tokens.Count - 1))
                {
                    int eq = token.IndexOf('=');
                    if (eq < 0)
                    {
                        Component c = (Component)Activator.CreateInstance(TypeOf(token));
                        c.owner = go;
                        go.components.Add(c);
                        listed.Add(c);
                    }
                    else SetField(go, listed, token.Substring(0, eq), token.Substring(eq + 1));
                }
            }
            return root;
        }

        private static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"') quoted = !quoted;
                else if (ch == ' ' && !quoted)
                {
                    if (current.Length > 0) tokens.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(ch);
            }
            if (current.Length > 0) tokens.Add(current.ToString());
            return tokens;
        }

        private static Type TypeOf(string typeName)
        {
            if (types.TryGetValue(typeName, out Type found)) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException) { continue; }
                foreach (Type t in all)
                    if (t.Name == typeName && typeof(Component).IsAssignableFrom(t)) found = t;
            }
            types[typeName] = found ?? throw new InvalidDataException("no component type " + typeName);
            return found;
        }

        private static void SetField(GameObject go, List<Component> listed, string field, string value)
        {
            if (field == "pos") { go.transform.localPosition = (Vector3)Parse(typeof(Vector3), value); return; }
            if (field == "scale") { go.transform.localScale = (Vector3)Parse(typeof(Vector3), value); return; }
            foreach (Component c in listed)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (f != null) { f.SetValue(c, Parse(f.FieldType, value)); return; }
                    PropertyInfo p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanWrite) { p.SetValue(c, Parse(p.PropertyType, value)); return; }
                }
            }
            throw new InvalidDataException(go.name + ": no field " + field);
        }

        private static object Parse(Type type, string value)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
            string[] parts = value.Split(',');
            float At(int i) { return i < parts.Length ? float.Parse(parts[i], CultureInfo.InvariantCulture) : 0f; }
            if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
            if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
            if (type == typeof(Color)) return new Color(At(0), At(1), At(2), parts.Length > 3 ? At(3) : 1f);
            throw new InvalidDataException("cannot set a " + type.Name + " from " + value);
        }
    }

    /// <summary>A zip archive whose entries are view, table and other asset files, found by file name without extension.</summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, string> entries = new Dictionary<string, string>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
            using (ZipArchive zip = ZipFile.OpenRead(path))
                foreach (ZipArchiveEntry entry in zip.Entries)
                    using (StreamReader reader = new StreamReader(entry.Open()))
                        bundle.entries[entry.Name] = reader.ReadToEnd();
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string Read(string file)
            {
                string fileName = Path.GetFileName(file);
                return entries.TryGetValue(fileName, out string text) ? text : null;
            }
            bool present = false;
            foreach (string key in entries.Keys)
                if (Path.GetFileNameWithoutExtension(key) == name) present = true;
            // The art is missing from the bundles as from Resources: any texture, sound or atlas is a placeholder.
            bool art = typeof(T) == typeof(Texture) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(UIAtlas);
            // For these art types, a name that is absent from the bundle still yields a
            // placeholder, while Unity's LoadAsset returns null for it.
            return present || art ? Resources.Find(typeof(T), name, Read) as T : null;
        }
    }

    /// <summary>Reads a file path, or fetches an http address, at once.</summary>
    public class WWW : IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Unity's WWW downloads in the background and is waited on until isDone; here the
        /// constructor blocks until the read or fetch ends, so isDone is always true.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                    using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                        bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                else
                    bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() { }
    }
}
