namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides resource type
    /// </summary>
    [DataContract]
    public enum SameAsResourceType
    {
        /// <summary>
        /// Value representing previous resource
        /// </summary>
        [EnumMember]
        PreviousResource,

        /// <summary>
        /// Value representing specific task
        /// </summary>
        [EnumMember]
        SpecificTask,

        /// <summary>
        /// Value representing job creator
        /// </summary>
        [EnumMember]
        JobCreator,

        /// <summary>
        /// Value representing job creator supervisor
        /// </summary>
        [EnumMember]
        JobCreatorSupervisor,

        /// <summary>
        /// Value representing Owner
        /// </summary>
        [EnumMember]
        Owner,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        PreviousActivityResourceSupervisor = SpecificTask,
    }
}
