namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Represents a permission on a resource. 
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is designed")]
    public class ResourcePermission
    {
        /// <summary>
        /// Initialize also runs from OnDeserializing, because the data contract serializer does not
        /// call this constructor.
        /// </summary>
        public ResourcePermission()
        {
            Initialize();
        }

        /// <summary>
        /// Resource identification.
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Type of permission for resource.
        /// </summary>
        [DataMember]
        public PermissionType PermissionType { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // ResourceIdentity is never left null by construction or deserialization.
            // PermissionType keeps the enum's zero value when the payload omits it.
            this.ResourceIdentity = new ResourceIdentity();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
