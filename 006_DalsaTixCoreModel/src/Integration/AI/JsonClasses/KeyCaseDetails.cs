/*
 * Summary fields of a case in JSON form: process identity and version, people involved, status,
 * score, state, timing and cost. Apart from ProcessVersion, which is a double, every value is a
 * string, so dates, durations, percentages and amounts pass through as already formatted text and
 * are never parsed here.
 */
using Newtonsoft.Json;



namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class KeyCaseDetails
    {
        [JsonProperty("ProcessName")]
        public string ProcessName { get; set; }
        [JsonProperty("ProcessDescription")]
        public string ProcessDescription { get; set; }
        [JsonProperty("ProcessVersion")]
        public double ProcessVersion { get; set; }
        [JsonProperty("Createdby")]
        public string Createdby { get; set; }
        [JsonProperty("Owner")]
        public string Owner { get; set; }
        [JsonProperty("SLA")]
        public string SLA { get; set; }
        [JsonProperty("JobStatus")]
        public string JobStatus { get; set; }
        [JsonProperty("Score")]
        public string Score { get; set; }
        [JsonProperty("JobState")]
        public string JobState { get; set; }
        [JsonProperty("StatePercentage")]
        public string StatePercentage { get; set; }
        /// <summary>
        /// The C# name CreatedOn maps to the JSON key CreatedDate, so anything reading the JSON
        /// must look for CreatedDate.
        /// </summary>
        [JsonProperty("CreatedDate")]
        public string CreatedOn { get; set; }
        [JsonProperty("ExpectedDuration")]
        public string ExpectedDuration { get; set; }
        /// <summary>
        /// ExpectedFinish and ActualFinish map to JSON keys ending in FinishTime rather than to
        /// their property names.
        /// </summary>
        [JsonProperty("ExpectedFinishTime")]
        public string ExpectedFinish { get; set; }
        [JsonProperty("TimeSpent")]
        public string TimeSpent { get; set; }
        [JsonProperty("ActualFinishTime")]
        public string ActualFinish { get; set; }
        [JsonProperty("CurrentDuration")]
        public string CurrentDuration { get; set; }
        [JsonProperty("Cost")]
        public string Cost { get; set; }

    }
}
