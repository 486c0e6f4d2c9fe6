using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// Represents a workallocation rules import error
    /// </summary>
    [DataContract]
    public class WorkAllocationRuleImportError
    {
        /// <summary>
        /// Error: Gets or sets the error
        /// </summary>
        /// <value>The error</value>
        [DataMember]
        public string Error { get; set; }
        /// <summary>
        /// Identity: Gets or sets the Name
        /// </summary>
        /// <value>The WorkAllocationRuleIdentity</value>
        [DataMember]
        public WorkAllocationRuleIdentity WorkAllocationRuleIdentity { get; set; }
    }

    /// <summary>
    /// Represents errors found during the worrkallocation rule import process
    /// </summary>
    [CollectionDataContract]
    public class WorkAllocationRuleImportErrorCollection : BaseCollection<WorkAllocationRuleImportError>
    {
    }
}
