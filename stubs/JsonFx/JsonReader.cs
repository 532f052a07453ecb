// Stand-in for JsonFx's reader: parses a JSON object into nested dictionaries (numbers as int, long or double,
// arrays as object[]) with LitJson.
using System.Collections.Generic;
using LitJson;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string json)
        {
            // The parsed tree is only cast, so any other T throws InvalidCastException; JsonFx
            // itself fills objects of any type T.
            return (T)Convert(JsonMapper.ToObject(json));
        }

        private static object Convert(JsonData data)
        {
            if (data == null) return null;
            if (data.IsObject)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (string key in data.Keys) map[key] = Convert(data[key]);
                return map;
            }
            if (data.IsArray)
            {
                object[] list = new object[data.Count];
                for (int i = 0; i < data.Count; i++) list[i] = Convert(data[i]);
                return list;
            }
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            if (data.IsDouble) return (double)data;
            if (data.IsBoolean) return (bool)data;
            return (string)data;
        }
    }
}
