// Stand-in for the save-file helper imported with FullSerializer: keeps keyed values and saves them to a JSON
// file, and reads them back, handing the work to LitJson.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace FullSerializer
{
    public class SaveData
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public object this[string key]
        {
            set { values[key] = JsonMapper.ToJson(value); }
        }

        public void Save(string path)
        {
            JsonData root = new JsonData();
            root.SetJsonType(JsonType.Object);
            foreach (var pair in values) root[pair.Key] = JsonMapper.ToObject(pair.Value);
            File.WriteAllText(path, root.ToJson());
        }

        /// <summary>Null when there is no such file.</summary>
        public static SaveData Load(string path)
        {
            if (!File.Exists(path)) return null;
            SaveData data = new SaveData();
            JsonData root = JsonMapper.ToObject(File.ReadAllText(path));
            foreach (string key in root.Keys) data.values[key] = root[key].ToJson();
            return data;
        }

        public T GetValue<T>(string key)
        {
            return values.TryGetValue(key, out string json) ? JsonMapper.ToObject<T>(json) : default(T);
        }
    }
}
