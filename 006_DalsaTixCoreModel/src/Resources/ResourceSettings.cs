namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class holds all resources settings that are required
    /// while creating processes i.e. Seq, COncur activity access, usable resources 
    /// required
    /// </summary>
    [DataContract]
    public class ResourceSettings
    {
        /// <summary>
        /// Gets or sets. NoOfResources should be 0 as default as it indicates
        /// that all resources should be assigned the activity.
        /// </summary>
        [DataMember]
        public short NoOfUsableResourcesReq { get; set; }

        /// <summary>
        /// Gets saying whether sequential activity assignment is enabled or not.
        /// </summary>
        [DataMember]
        public bool SeqActivityAssignment { get; set; }

        /// <summary>
        /// Gets saying whether concurrent activity access is enabled or not.
        /// </summary>
        [DataMember]
        public bool ConcurActivityAccess { get; set; }

        /// <summary>
        /// Gets saying whether group will be expanded or recorded as per descendant structure
        /// </summary>
        [DataMember]
        public bool ExpandGroups { get; set; }
    }
}
