/*
 * JSON shape naming one resource, used in a role's AssociatedResources collection.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class ResourceDetails
    {
        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
