/*
 * Carries one entry of a work allocation rule and converts it to and from the core rule data type.
 * The entry holds activity and process names, short-valued priority, RAG and type settings, a
 * state, a work type filter configuration, and links to a work queue definition and a query. The
 * constructor and an OnDeserializing hook both create the three nested members, so they start
 * non-null before conversion. Outward conversion builds a new core object and hands the filter and
 * query to their own converters. Inward conversion copies the scalars and merges nested values
 * into the existing members only when the core side supplies them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.WorkQueueDefinitions;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkAllocationRuleData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleData>
    {
        #region Constructor

        public WorkAllocationRuleData() 
        {
            FilterDetails = new WorkTypeFilterConfiguration();
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            WorkQueueQueryIdentity = new QueryIdentity();
        }

        /// <summary>
        /// The data contract serializer doesn't call constructors, so this hook recreates the
        /// nested members before any element is read. A member present in the payload then replaces
        /// its default, and an absent one stays an empty object.
        /// </summary>
        [OnDeserializing]
        private void InitializeNestedMembers(StreamingContext context)
        {
            FilterDetails = new WorkTypeFilterConfiguration();
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            WorkQueueQueryIdentity = new QueryIdentity();
        }
        #endregion

        #region Properties

        [DataMember(Name = "ActivityName", Order = 1, IsRequired = false)]
        public string ActivityName { get; set; }

        [DataMember(Name = "ActivityPriority", Order = 2, IsRequired = false)]
        public short ActivityPriority { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember(Name = "ActivityRAG", Order = 3, IsRequired = false)]
        public short ActivityRAG { get; set; }

        [DataMember(Name = "Description", Order = 4, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "FilterDetails", Order = 5, IsRequired = false)]
        public WorkTypeFilterConfiguration FilterDetails { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "RAG is a technology platform")]
        [DataMember(Name = "JobRAG", Order = 6, IsRequired = false)]
        public short JobRAG { get; set; }

        [DataMember(Name = "ProcessName", Order = 7, IsRequired = false)]
        public string ProcessName { get; set; }

        [DataMember(Name = "RulePriority", Order = 8, IsRequired = false)]
        public short RulePriority { get; set; }

        [DataMember(Name = "State", Order = 9, IsRequired = false)]
        public string State { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1721: Property names should not match get", Scope = "class", Justification="No need to avoid excessive class coupling")]
        [DataMember(Name = "Type", Order = 10, IsRequired = false)]
        public short Type { get; set; }

        /// <summary>
        /// Serialized as WorkQueueDefinition but mapped to the core WorkType member, carrying only
        /// its Id.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 11, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        [DataMember(Name = "PriorityType", Order = 12, IsRequired = false)]
        public short PriorityType { get; set; }

        [DataMember(Name = "JobPriority", Order = 13, IsRequired = false)]
        public short JobPriority { get; set; }

        [DataMember(Name = "WorkQueueQueryIdentity", Order = 14, IsRequired = false)]
        public QueryIdentity WorkQueueQueryIdentity { get; set; }

        [DataMember(Name = "ProcessId", Order = 15, IsRequired = false)]
        public string ProcessId { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Holds serialized members unknown to this contract so they are written back on
        /// reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleData ConvertToCoreModel()
        {
            // All three nested members are dereferenced directly, relying on the non-null defaults
            // set at construction or deserialization; a caller who assigns null to one makes this
            // throw.
            var workAllocationRuleData = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleData
                {
                    ActivityName = ActivityName, 
                    ActivityPriority = ActivityPriority, 
                    ActivityRAG = ActivityRAG, 
                    Description = Description, 
                    FilterDetails = FilterDetails.ConvertToCoreModel(),
                    JobRAG = JobRAG, 
                    ProcessName = ProcessName, 
                    RulePriority = RulePriority, 
                    State = State, 
                    Type = Type, 
                    PriorityType = PriorityType,
                    JobPriority = JobPriority,
                    WorkType = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity { Id = WorkQueueDefinition.Id },
                    WorkQueueQueryIdentity = this.WorkQueueQueryIdentity.ConvertToCoreModel(),
                    ProcessId = ProcessId
                };
            return workAllocationRuleData;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            ActivityName = coreModelObject.ActivityName;
            ActivityPriority = coreModelObject.ActivityPriority;
            ActivityRAG = coreModelObject.ActivityRAG;
            Description = coreModelObject.Description;

            // A null core FilterDetails keeps the current filter configuration instead of clearing
            // it. The work type and query below follow the same merge pattern, so reusing an
            // instance can leave earlier values in place.
            if (coreModelObject.FilterDetails != null)
            {
                this.FilterDetails.ConvertFromCoreModel(
                    coreModelObject.FilterDetails);
            }
            JobRAG = coreModelObject.JobRAG;
            ProcessName = coreModelObject.ProcessName;
            RulePriority = coreModelObject.RulePriority;
            State = coreModelObject.State;
            Type = coreModelObject.Type;
            // The core PriorityType is explicitly cast to short to fit this property.
            PriorityType = (short)coreModelObject.PriorityType;
            JobPriority = coreModelObject.JobPriority;

            // Only a non-null work type with a non-empty Id is copied, and only its Id; otherwise
            // WorkQueueDefinition keeps whatever Id it already had.
            if (coreModelObject.WorkType != null && !string.IsNullOrEmpty(coreModelObject.WorkType.Id))
            {
                this.WorkQueueDefinition.Id = coreModelObject.WorkType.Id;
            }

            // The query identity is merged only when its Id is non-empty, so a core identity whose
            // Id is null or empty is skipped entirely.
            if (coreModelObject.WorkQueueQueryIdentity != null && !string.IsNullOrEmpty(coreModelObject.WorkQueueQueryIdentity.Id))
            {
                this.WorkQueueQueryIdentity.ConvertFromCoreModel(
                    coreModelObject.WorkQueueQueryIdentity);
            }
            
            ProcessId = coreModelObject.ProcessId;
        }
        #endregion
    }
}
