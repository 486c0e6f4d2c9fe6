using Newtonsoft.Json;

namespace Galtarix.TA.Logging.Utilities
{
    /// <summary>
    /// Provides functions to convert objects <-> Json and vice versa
    /// </summary>
    public static class JsonConverter
    {
        /// <summary>
        /// Converts Json string to Object
        /// </summary>
        /// <typeparam name="T">T must be a type that is defined as possible body type</typeparam>
        /// <param name="json">Json string</param>
        /// <returns>Object T of Json string</returns>
        public static T ConvertFromJson<T>(string json)
        {
            // A "null" JSON input returns null or default(T) without an error; invalid JSON throws
            // Newtonsoft reader or serialization exceptions.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
