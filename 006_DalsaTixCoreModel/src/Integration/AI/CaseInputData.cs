/*
 * Describes a request for case data: which case (a mapped item, a reference type and a case
 * identity), which sections to include through the boolean flags, and how much history through
 * HistoryLevel. The constructor and the deserialization hook both call Initialize, so either path
 * starts with non-null mapping and identity objects.
 */
using DalsaTix.Core.Model.Forms.Controls;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.AI
{
    [DataContract]
    public class CaseInputData
    {
        public CaseInputData()
        {
            Initialize();
        }
        [DataMember]
        public MappedItem CaseIdentityMapping { get; set; }
        [DataMember]
        public Enumerations.ReferenceType CaseReferenceType { get; set; }
        [DataMember]
        public DalsaTix.Core.Model.CaseProcesses.CaseIdentity CaseIdentity { get; set; }
        [DataMember]
        public bool IncludeKeyCaseDetails { get; set; }
        [DataMember]
        public bool IncludeHistory { get; set; }
        [DataMember]
        public bool IncludeVariables { get; set; }
        [DataMember]
        public bool IncludeNotes { get; set; }
        [DataMember]
        public bool IncludeMilestones { get; set; }
        [DataMember]
        public bool IncludeEvents { get; set; }
        [DataMember]
        public bool IncludeStateHistory { get; set; }
        [DataMember]
        public bool IncludeRoles { get; set; }
        [DataMember]
        public bool IncludeLinkedCases { get; set; }
        [DataMember]
        public bool IncludeAssociatedJobs { get; set; }
        [DataMember]
        public Enumerations.HistoryLevel HistoryLevel { get; set; }
        private void Initialize()
        {
            CaseIdentityMapping = new MappedItem();
            CaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
        }
        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook creates the nested
        /// objects before members are read; payload values then replace them, and members absent
        /// from the payload stay empty instances rather than null.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            this.Initialize();
        }
    }
}
