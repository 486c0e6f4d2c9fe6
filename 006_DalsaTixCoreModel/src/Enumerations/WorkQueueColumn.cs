using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work queue columns.
    /// </summary>
    [DataContract]
    public enum WorkQueueColumn
    {
        /// <summary>
        /// Not Defined.
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// Activity Name.
        /// </summary>
        [EnumMember]
        ActivityName = 0,

        /// <summary>
        /// Job Id.
        /// </summary>
        [EnumMember]
        JobId = 1,

        /// <summary>
        /// Process.
        /// </summary>
        [EnumMember]
        Process = 2,

        /// <summary>
        /// Process Version.
        /// </summary>
        [EnumMember]
        ProcessVersion = 3,

        /// <summary>
        /// Priority.
        /// </summary>
        [EnumMember]
        ActivityPriority = 4,

        /// <summary>
        /// Due Date.
        /// </summary>
        [EnumMember]
        DueDate = 5,

        /// <summary>
        /// Assigned To.
        /// </summary>
        [EnumMember]
        AssignedTo = 6,

        /// <summary>
        /// Job Sla.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        JobSLA = 7,

        /// <summary>
        /// Work Queue Sla.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        ActivitySLA = 8,

        /// <summary>
        /// State.
        /// </summary>
        [EnumMember]
        State = 9,

        /// <summary>
        /// Supporting Info.
        /// </summary>
        [EnumMember]
        SupportingInfo = 10,

        /// <summary>
        /// HelpText.
        /// </summary>
        [EnumMember]
        HelpText = 11,

        /// <summary>
        /// Actions.
        /// </summary>
        [EnumMember]
        Actions = 12,

        /// <summary>
        /// Unique Case Reference value 
        /// </summary>
        [EnumMember]
        CaseReference = 13,

        /// <summary>
        /// Work queue definition fields
        /// </summary>
        [EnumMember]
        WorkQueueDefinitionField = 14
    }
}
