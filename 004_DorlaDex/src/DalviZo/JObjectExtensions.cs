using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public static class JObjectExtensions
    {
        /// <summary>
        /// True when the key is present, even with a null value.
        /// </summary>
        public static bool Has(this JObject jObject, string key)
        {
            return jObject.ContainsKey(key);
        }
    }
}
