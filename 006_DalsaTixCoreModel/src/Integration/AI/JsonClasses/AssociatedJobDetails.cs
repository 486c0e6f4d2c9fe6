/*
 * JSON shape for one job listed in a case's AssociatedJobs, with process name, creator and
 * creation time all kept as plain strings.
 */
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AssociatedJobDetails
    {
        [JsonProperty("ProcessName")]
        public string ProcessName { get; set; }
        [JsonProperty("Creator")]
        public string Creator { get; set; }
        [JsonProperty("CreatedOn")]
        public string CreatedOn { get; set; }
    }
}
