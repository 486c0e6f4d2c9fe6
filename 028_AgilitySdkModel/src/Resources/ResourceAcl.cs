namespace Agility.Sdk.Model.Resources
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceAcl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAcl : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAcl>
    {
        private ResourceIdentity resourceIdentity;
        private short permissionType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceAcl"/> class.
        /// </summary>
        public ResourceAcl()
        {
            // Created here because both converters use ResourceIdentity without a null check.
            this.ResourceIdentity = new ResourceIdentity();
        }

        /// <summary>
        /// The event handler that is fired when ResourceAcl properties have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the ResourceIdentity (ResourceIdentity) - ResourceIdentity of the user who is having resource ACL.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity
        {
            get
            {
                return this.resourceIdentity;
            }
            // Unlike Resource, this setter raises the event on every assignment, even when the
            // value is unchanged.
            set
            {
                this.resourceIdentity = value;
                this.OnPropertyChanged("ResourceIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the AclType (short) - ACL type.
        /// </summary>
        [DataMember(Name = "AclType", Order = 2, IsRequired = false)]
        public short AclType { get; set; }

        /// <summary>
        /// Gets or sets the PermissionType (PermissionType) - PermissionType.
        /// </summary>
        [DataMember(Name = "PermissionType", Order = 3, IsRequired = false)]
        public short PermissionType
        {
            get
            {
                return this.permissionType;
            }
            set
            {
                this.permissionType = value;
                this.OnPropertyChanged("PermissionType");
            }
        }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAcl> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceAcl ConvertToCoreModel()
        {
            // The short values are cast to the core enums unchecked, so a number with no matching
            // member passes through as is.
            return new DalsaTix.Core.Model.Resources.ResourceAcl
                       {
                           ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel(),
                           PermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.PermissionType,
                           AclType = (DalsaTix.Core.Model.Enumerations.AclType)this.AclType
                       };
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceAcl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Filled in place, so the ResourceIdentity instance is kept and no change event is
            // raised for it.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            // The enum is stored back as short, the type this contract carries.
            this.PermissionType = (short)coreModelObject.PermissionType;
            // AclType is an auto-property, so unlike PermissionType it raises no change event.
            this.AclType = (short)coreModelObject.AclType;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Creates the ResourceIdentity before deserialization, since the serializer does not run the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.resourceIdentity = new ResourceIdentity();
        }

        #endregion
    }
}
