/*
 * Extension shortcuts that serialize any object to JSON text and read text back into a type, using
 * Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace TELREBEX.Utils
{
    public static class JsonExtensions
    {
        public static string Serialize<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
