using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The process server work queue types (for defining work queue).
    /// </summary>
    [DataContract]
    public enum WorkQueueType
    {
        /// <summary>
        /// Not Defined.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Assigned to 2 > 10 people.
        /// </summary>
        [EnumMember]
        Combined,

        /// <summary>
        /// Assigned to 1 person.
        /// </summary>
        [EnumMember]
        Individual
    }
}
