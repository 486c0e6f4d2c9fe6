/*
 * JSON shape for one role with its name and associated resources; that collection has no
 * initializer, so it may be null.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class RoleDetails
    {
        [JsonProperty("RoleName")]
        public string RoleName { get; set; }
        [JsonProperty("AssociatedResources")]
        public BaseCollection<ResourceDetails> AssociatedResources { get; set; }

    }
}
