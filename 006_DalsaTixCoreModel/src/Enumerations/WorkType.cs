using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work types.
    /// </summary>
    [DataContract]
    public enum WorkType
    {
        /// <summary>
        /// None / Not set
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// All
        /// </summary>
        [EnumMember]
        All,

        /// <summary>
        /// Activity
        /// </summary>
        [EnumMember]
        Activity,

        /// <summary>
        /// Activity Rag
        /// </summary>
        [EnumMember]
        ActivityRag,

        /// <summary>
        /// Individual
        /// </summary>
        [EnumMember]
        Individual,

        /// <summary>
        /// Job Rag
        /// </summary>
        [EnumMember]
        JobRag,

        /// <summary>
        /// Priority
        /// </summary>
        [EnumMember]
        Priority,

        /// <summary>
        /// Process.
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// State
        /// </summary>
        [EnumMember]
        State,

        /// <summary>
        /// Work Type 
        /// </summary>
        [EnumMember]
        WorkType
    }
}
