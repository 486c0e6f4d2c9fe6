using System;
using Newtonsoft.Json;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Writes objects to JSON text and reads them back, honouring their JsonProperty names.
    /// </summary>
    public static class JsonSerializer
    {
        public static string ConvertToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static object ConvertFromJson(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }
    }
}
