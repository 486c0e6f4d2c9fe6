namespace DalsaTix.Core.Model.Roles
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents the Roles fiter role class
    /// </summary>
    [DataContract]
    public class RoleFilter
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RoleFilter()
        {
            // Initialize sets nothing, so a new filter starts with UseRoleType and
            // GetAssociatedResources false and RoleType at its default enum value.
            Initialize();
        }

        /// <summary>
        /// Gets or sets whether to return all the roles or filter by role type
        /// </summary>
        [DataMember]
        public bool UseRoleType { get; set; }

        /// <summary>
        /// Gets or sets roletype
        /// </summary>
        [DataMember]
        public RoleType RoleType { get; set; }

        /// <summary>
        /// Gets or sets whether to get the associated resources or not
        /// </summary>
        [DataMember]
        public bool GetAssociatedResources { get; set; }

        /// <summary>
        /// Initializes required default values
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Method executed when the class is being initialized from serialization
        /// </summary>        
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook calls Initialize in
            // their place before members are read.
            Initialize();
        }
    }
}
