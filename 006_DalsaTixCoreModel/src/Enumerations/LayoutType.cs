namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the different layout types
    /// </summary>
    [DataContract]
    public enum LayoutType
    {
        /// <summary>
        /// Displays location (subtype) based on the method.
        /// </summary>
        [EnumMember]
        ProcessTree,

        /// <summary>
        /// Displays costs by location and activity
        /// </summary>
        [EnumMember]
        SwimLanesByCost,
        /// <summary>
        /// Displays activities based on the resource.
        /// </summary>
        [EnumMember]
        SwimLanesByResource,
        /// <summary>
        ///  Displays location and notes
        /// </summary>
        [EnumMember]
        SwimLanesByResourceNotes,

        /// <summary>
        /// Displays activities based on the duration
        /// </summary>
        [EnumMember]
        SwimLanesByDuration,

        /// <summary>
        /// Displays size based on the method
        /// </summary>
        [EnumMember]
        SizeByDefault,
        /// <summary>
        /// displays cost by method
        /// </summary>
        [EnumMember]
        SizeByCost,
        /// <summary>
        /// SizeByDuration is 7, the last value by position.
        /// </summary>
        [EnumMember]
        SizeByDuration,
        [EnumMember]
        Auto,

    }
}
