/*
 * Root JSON object for one case: a KeyCaseDetails summary plus named collections of history,
 * variables, milestones, notes, events, states, roles, linked cases and associated jobs, each
 * bound to a fixed JSON property name and written without type names.
 */
using Newtonsoft.Json;


namespace DalsaTix.Core.Model.Integration.AI.JsonClasses
{
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class CaseData
    {
        /// <summary>
        /// Only History and Variables start as empty collections; the other collections stay null
        /// until assigned or filled by deserialization, so code reading them must check for null.
        /// </summary>
        public CaseData()
        {
            History = new BaseCollection<CaseHistory>();
            Variables = new BaseCollection<VariableDetails>();
          
        }

        [JsonProperty("CaseDetails")]
        public KeyCaseDetails CaseDetails { get; set; }

        [JsonProperty("History")]
        public BaseCollection<CaseHistory> History { get; set; }

        [JsonProperty("Variables")]
        public BaseCollection<VariableDetails> Variables { get; set; }
        [JsonProperty("MileStones")]
        public BaseCollection<MilestoneDetails> MileStones { get; set; }
        [JsonProperty("Notes")]
        public BaseCollection<NoteDetails> Notes { get; set; }
        [JsonProperty("Events")]
        public BaseCollection<EventDetails> Events { get; set; }
        [JsonProperty("States")]
        public BaseCollection<StateDetails> States { get; set; }
        [JsonProperty("Roles")]
        public BaseCollection<RoleDetails> Roles { get; set; }
        [JsonProperty("LinkedCases")]
        public BaseCollection<LinkedCaseDetails> LinkedCases { get; set; }
        [JsonProperty("AssociatedJobs")]
        public BaseCollection<AssociatedJobDetails> AssociatedJobs { get; set; }
       
    }
}
