using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Used to retrieve the DecisionTable and it's maintenance access ruleset
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DecisionTableWithData
    {
        /// <summary>
        /// Construct an instance of the DecisionTableWithData class
        /// </summary>
        public DecisionTableWithData()
        {
            Initialize();
        }

        /// <summary>
        /// The DecisionTable data
        /// </summary>
        [DataMember]
        public DecisionTable DecisionTable { get; set; }

        /// <summary>
        /// The access ruleset for maintenance (checkout/update) of the DecisionTable
        /// </summary>
        [DataMember]
        public PermissionType MaintenanceAccessPermission { get; set; }
        /// <summary>
        /// As in DigitalAssistantRuleWithData, the table is created empty while
        /// MaintenanceAccessPermission keeps its enum default.
        /// </summary>
        private void Initialize()
        {
            this.DecisionTable = new DecisionTable();
        }

        /// <summary>
        /// Runs before deserialized members are read, because the constructor is not called on that
        /// path.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
