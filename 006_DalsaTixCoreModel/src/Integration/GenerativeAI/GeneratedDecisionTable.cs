/*
 * Result of generating a decision table: the parsed DecisionTable, its raw JSON text, a
 * GeneratedItemStatus and an error message, all DataContract members set by the caller.
 */
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GeneratedDecisionTable
    {
        [DataMember]
        public DecisionTable DecisionTable { get; set; }

        [DataMember]
        public GeneratedItemStatus Status { get; set; }

        [DataMember]
        public string DecisionTableJSON { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }        
    }
}
