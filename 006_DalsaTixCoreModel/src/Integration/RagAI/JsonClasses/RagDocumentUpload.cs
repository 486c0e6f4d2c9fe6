/*
 * Carries documents for an index upload under "value". Each ExpandoObject is written as a JSON
 * object whose keys are whatever members were added to it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Dynamic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RagDocumentUpload
    {
        public RagDocumentUpload()
        {
            DocumentValue = new List<ExpandoObject>();
        }

        [JsonProperty("value")]
        public List<ExpandoObject> DocumentValue { get; set; }
    }
}
