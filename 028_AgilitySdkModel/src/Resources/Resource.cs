namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Name and Namespace form the wire contract; changing either breaks clients built against it.
    /// </summary>
    [DataContract(Name = "Resource", Namespace = "http://www.galtarix.com/agility/services/sdk"), SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    public class Resource : ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>, IExtensibleDataObject
    {

        private ResourceIdentity identity;

        private Categories.CategoryIdentity category;
        private int skillLevelMin;
        private string userName;
        private string emailAddress;
        private ResourceIdentity supervisor;
        private int skillLevelMax;
        private int securityLevel;

        /// <summary>
        /// Every nested identity and the extension field collection are created here because both
        /// converters call into them without null checks.
        /// </summary>
        public Resource()
        {
            // The serializer does not run this constructor, so these defaults exist only on
            // instances created in code; a member absent from an incoming message stays null.
            this.Identity = new ResourceIdentity();
            this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
            this.Supervisor = new ResourceIdentity();
            this.GroupId = new ResourceIdentity();
            this.LastModifiedUser = new ResourceIdentity();
            this.ExtensionFields = new ResourceExtensionFieldCollection();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ResourceIdentity (ResourceIdentity) - Id and Name of the Resource.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ResourceIdentity Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                // The event fires only when the new value differs, so assigning the current value
                // again raises nothing.
                if (this.identity != value)
                {
                    this.identity = value;
                    this.OnPropertyChanged("Identity");
                }
            }
        }

        /// <summary>
        /// CategoryIdentity (CategoryIdentity) - Id and Name of the Category
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category
        {
            get
            {
                return this.category;
            }
            set
            {
                if (this.category != value)
                {
                    this.category = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// SecurityLevel(int) - defines the security level of the resource
        /// </summary>
        [DataMember(Name = "SecurityLevel", Order = 3, IsRequired = false)]
        public int SecurityLevel
        {
            get
            {
                return this.securityLevel;
            }
            set
            {
                if (this.securityLevel != value)
                {
                    this.securityLevel = value;
                    this.OnPropertyChanged("SecurityLevel");
                }
            }
        }

        /// <summary>
        /// SkillLevelMax(int) - defines the maximum skill level of the resource.
        /// </summary>
        [DataMember(Name = "SkillLevelMax", Order = 4, IsRequired = false)]
        public int SkillLevelMax
        {
            get
            {
                return this.skillLevelMax;
            }
            set
            {
                if (this.skillLevelMax != value)
                {
                    this.skillLevelMax = value;
                    this.OnPropertyChanged("SkillLevelMax");
                }
            }
        }

        /// <summary>
        /// SkillLevelMin(int) - defines the minimum skill level of the resource.
        /// </summary>
        [DataMember(Name = "SkillLevelMin", Order = 5, IsRequired = false)]
        public int SkillLevelMin
        {
            get
            {
                return this.skillLevelMin;
            }
            set
            {
                if (this.skillLevelMin != value)
                {
                    this.skillLevelMin = value;
                    this.OnPropertyChanged("SkillLevelMin");
                }
            }
        }

        /// <summary>
        /// Email Address of the User Resource. This parameter is left intentionally blank. for group resource type
        /// </summary>
        [DataMember(Name = "EmailAddress", Order = 7, IsRequired = false)]
        public string EmailAddress
        {
            get
            {
                return this.emailAddress;
            }
            set
            {
                if (this.emailAddress != value)
                {
                    // Null is rejected only after the comparison, so assigning null while the
                    // field is still null passes without error.
                    ArgumentValidator.ValidateForNotNull("value", value);
                    this.emailAddress = value;
                    this.OnPropertyChanged("EmailAddress");
                }
            }
        }

        /// <summary>
        /// A specific group is designated as the supervisor of an individual or a group resource.
        /// </summary>
        [DataMember(Name = "Supervisor", Order = 8, IsRequired = false)]
        public ResourceIdentity Supervisor
        {
            get
            {
                return this.supervisor;
            }
            set
            {
                if (this.supervisor != value)
                {
                    this.supervisor = value;
                    this.OnPropertyChanged("Supervisor");
                }
            }
        }

        /// <summary>
        /// User who last modified.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 9, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Indicates the date and time when this resource was last modified.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 10, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// User Name of the users
        /// </summary>
        [DataMember(Name = "NTName", Order = 11, IsRequired = false)]
        public string NTName
        {
            get
            {
                return this.userName;
            }
            set
            {
                if (this.userName != value)
                {
                    ArgumentValidator.ValidateForNotNull("value", value);
                    // Stored trimmed: " abc " is kept as "abc". The comparison uses the untrimmed
                    // input, so assigning " abc " again still raises the event.
                    this.userName = value.ToString().Trim();
                    this.OnPropertyChanged("NTName");
                }
            }
        }

        /// <summary>
        /// A ResourceType(short) - indicates whether this resource is an individual (ResourceTypes.Individual) or a group (ResourceTypes.Group).
        /// </summary>
        [DataMember(Name = "ResourceType", Order = 13, IsRequired = false)]
        public short ResourceType
        {
            get
            {
                // ResourceType has no field of its own and lives on Identity. Replacing Identity
                // also replaces this value, and a null Identity makes both accessors throw.
                return this.identity.ResourceType;
            }
            set
            {
                if (this.identity.ResourceType != value)
                {
                    // Only "ResourceType" is reported; listeners on "Identity" are not told of
                    // this change.
                    this.Identity.ResourceType = value;
                    this.OnPropertyChanged("ResourceType");
                }
            }
        }

        /// <summary>
        /// GroupId is set only when this resource is a member of group resource.
        /// </summary>
        [DataMember(Name = "GroupId", Order = 14, IsRequired = false)]
        public ResourceIdentity GroupId { get; set; }

        /// <summary>
        /// List of Extension Fields.
        /// </summary>
        [DataMember(Name = "ExtensionFields", Order = 15, IsRequired = false)]
        public ResourceExtensionFieldCollection ExtensionFields { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public virtual DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            // Identity, Category, Supervisor, LastModifiedUser, GroupId and ExtensionFields must
            // all be non-null here; any null one throws a NullReferenceException.
            var resource = new DalsaTix.Core.Model.Resources.Resource();
            resource.Identity = this.Identity.ConvertToCoreModel();
            resource.Category = this.Category.ConvertToCoreModel();
            resource.SecurityLevel = this.SecurityLevel;
            resource.SkillLevelMax = this.SkillLevelMax;
            resource.SkillLevelMin = this.SkillLevelMin;
            resource.Supervisor = this.Supervisor.ConvertToCoreModel();
            resource.EmailAddress = this.EmailAddress;
            resource.LastModifiedDate = this.LastModifiedDate;
            resource.NTName = this.NTName;
            resource.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            resource.GroupId = this.GroupId.ConvertToCoreModel();
            // Items are added to the collection the core object already holds rather than
            // assigning a new collection to it.
            foreach (var sdkField in this.ExtensionFields.ConvertToCoreModel())
            {
                resource.ExtensionFields.Add(sdkField);

            }
            return resource;
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            // A null source is rejected before anything is copied, so this object is left
            // untouched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Nested identities are filled in place. The properties keep their instances, so this
            // object reports no change for Identity, Category, Supervisor, LastModifiedUser or
            // GroupId.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            // SecurityLevel and the skill levels are copied without range or order checks; nothing
            // here requires SkillLevelMin to be at most SkillLevelMax.
            this.SecurityLevel = coreModelObject.SecurityLevel;
            this.SkillLevelMax = coreModelObject.SkillLevelMax;
            this.SkillLevelMin = coreModelObject.SkillLevelMin;
            // Goes through the setter, so a null source value throws unless the current value is
            // also null.
            this.EmailAddress = coreModelObject.EmailAddress;
            this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            // Goes through the trimming setter, so a core NTName of " abc " arrives as "abc" and a
            // round trip does not restore the spaces.
            this.NTName = coreModelObject.NTName;
            this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            this.GroupId.ConvertFromCoreModel(coreModelObject.GroupId);
            this.ExtensionFields.ConvertFromCoreModel(coreModelObject.ExtensionFields);

        }

        #endregion
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
