namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter types for work queue
    /// </summary>
    [DataContract]
    public enum WorkQueueActivityType
    {
        /// <summary>
        /// All types of work queue items.
        /// </summary>
        [EnumMember]
        All = 0,

        /// <summary>
        /// Normal work queue item
        /// </summary>
        [EnumMember]
        Normal = 1,

        /// <summary>
        /// Adhoc work queue item
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "The name should be required")]
        Adhoc = 2,

        /// <summary>
        /// Alert work queue item
        /// </summary>
        [EnumMember]
        Alert = 3
    }
}
