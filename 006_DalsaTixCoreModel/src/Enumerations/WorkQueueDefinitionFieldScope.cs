using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for case or process based work queue settings
    /// </summary>
    [DataContract]
    public enum WorkQueueDefinitionFieldScope
    {
        /// <summary>
        /// Case based settings
        /// </summary>
        [EnumMember]
        Case,

        /// <summary>
        /// Process based settings
        /// </summary>
        [EnumMember]
        Process
    }
}
