using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Principal;
using DalsaTix.Core.Model.Skins;

namespace SPPBusinessProcess
{
    /// <summary>
    ///     Encapsulates the data for a Group resource.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GroupResourceEntity
    {
        #region public Properties

        /// <summary>
        ///     Reference to the Resource that is this Group Resource
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity GroupResourceRef
        {
            get
            {
                return groupResourceRef;
            }
            set
            {
                groupResourceRef = value;
            }
        }

        /// <summary>
        ///     The indicator of the security clearance of this Group Resource
        /// </summary>
        [DataMember]
        public Int16 SecurityLevel
        {
            get
            {
                return securityLevel;
            }
            set
            {
                securityLevel = value;
            }
        }

        /// <summary>
        ///     Worker's Skill Level must be >= this value for the Worker to qualify for
        ///     any Work Item with the same Required Skill criterion.
        /// </summary>
        [DataMember]
        public Int16 MinSkillLevel
        {
            get
            {
                return minSkillLevel;
            }
            set
            {
                // Any Int16 (-32768 to 32767) is stored, and nothing compares it with
                // MaxSkillLevel, so a minimum above the maximum is kept as given. Example: with 3
                // here, workers at level 3 or 4 qualify and one at level 2 does not.
                minSkillLevel = value;
            }
        }

        /// <summary>
        ///     Upper skill level
        /// </summary>
        [DataMember]
        public Int16 MaxSkillLevel
        {
            get
            {
                return maxSkillLevel;
            }
            set
            {
                maxSkillLevel = value;
            }
        }

        /// <summary>
        /// The array of Resources associated with this Group
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity[] AssociatedResources
        {
            get 
            {
                // This returns the stored array itself. Element changes a caller makes are seen by
                // this instance and by later serialization.
                return associatedResources;
            }
            set
            {
                associatedResources = value;
            }
        }
        /// <summary>
        ///     Reference to the Server where the Associated Resources of this Group are
        /// located
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ServerRefEntity ServerRef
        {
            get
            {
                return serverRef;
            }
            set
            {
                serverRef = value;
            }
        }

        /// <summary>
        ///     Email address for this Group
        /// </summary>
        [DataMember]
        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }
            set
            {
                emailAddress = value;
            }
        }

        /// <summary>
        ///     Reference to the Category of this Group
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public CategoryRefEntity Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        ///     Reference to the supervisor of this Group
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity Supervisor
        {
            get
            {
                return supervisor;
            }
            set
            {
                supervisor = value;
            }
        }

        /// <summary>
        ///     The most up to date timestamp that this Resource was last modified
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return lastModifiedDate;
            }
            set
            {
                // The constructor leaves this unset, so a fresh instance holds DateTime.MinValue.
                lastModifiedDate = value;
            }
        }

        /// <summary>
        ///      Reference to the User who last modified this Resource. May be an empty
        /// reference if the Resource has never been modified
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity LastModifiedRef
        {
            get
            {
                return lastModifiedRef;
            }
            set
            {
                lastModifiedRef = value;
            }
        }

        /// <summary>
        ///     Setting this Is or Update operation will delete existing Associated
        ///     Resources of this Group Resource and replaces it with the new
        ///     AssociatedResources collection
        /// </summary>
        [DataMember]
        public bool Overwrite
        {
            get
            {
                return overwrite;
            }
            set
            {
                // This is only a flag carried with the entity. Nothing in this class clears or
                // replaces AssociatedResources when it is set.
                overwrite = value;
            }
        }

        /// <summary>
        /// Additional fields to be filled in by client.
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public ResourceExtensionField[] ExtensionFields
        {
            get { return extensionFields; }
            set { extensionFields = value; }
        }
        #endregion public Properties
        #region private fields

        /// <summary>
        /// DataContractSerializer builds instances without running the constructor, and this class
        /// has no OnDeserializing hook. Any reference member missing from a message therefore
        /// arrives as null, not as the empty objects the constructor would create.
        /// </summary>
        private ResourceRefEntity groupResourceRef;
        private Int16 securityLevel;
        private Int16 minSkillLevel;
        private Int16 maxSkillLevel;
        private ResourceRefEntity[] associatedResources;
        private ServerRefEntity serverRef;
        private string emailAddress;
        private CategoryRefEntity category;
        private ResourceRefEntity supervisor;
        private DateTime lastModifiedDate;
        private ResourceRefEntity lastModifiedRef;
        private bool overwrite;
        /// <summary>
        /// OptionalField lets the binary formatter read streams that lack this field. In that case
        /// extensionFields stays null.
        /// </summary>
        [OptionalField]
        private ResourceExtensionField[] extensionFields;
        #endregion private fields

        #region public methods

        /// <summary>
        ///     Constructor
        /// </summary>
        public GroupResourceEntity()
        {
            // Each reference starts as an empty object so callers can read members of a fresh
            // instance without null checks. ExtensionFields is not set here and stays null until
            // assigned.
            this.GroupResourceRef = new ResourceRefEntity();
            // The array starts empty rather than null so it can be enumerated at once. Going by
            // the Overwrite contract, an update sent with Overwrite true and this default would
            // leave the group with no associated resources.
            this.AssociatedResources = new ResourceRefEntity[0];
            this.ServerRef = new ServerRefEntity();
            this.Category = new CategoryRefEntity();
            this.Supervisor = new ResourceRefEntity();
            this.LastModifiedRef = new ResourceRefEntity();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~GroupResourceEntity()
        {
        }

        /// <summary>
        ///     Dispose hook; holds no resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion public methods
    }
}
