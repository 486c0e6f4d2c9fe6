using System.Linq;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Newtonsoft.Json.Linq;

namespace Galtarix.GenerativeAI.Completions
{
    /// <summary>
    /// Converts the model's answers into the DTOs of the service.
    /// </summary>
    public class DtoConvert
    {
        /// <summary>
        /// A JSON array of objects with "name" and "value" gives one field result per object.
        /// </summary>
        public static FieldResult[] ToFieldResults(string json)
        {
            return JArray.Parse(json).OfType<JObject>()
                .Select(item => new FieldResult { Name = (string)item["name"], Value = item["value"]?.ToString() })
                .ToArray();
        }
    }
}
