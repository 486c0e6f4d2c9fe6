namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Defines the access a resource has.
    /// </summary>
    [DataContract(Name = "ResourceAccess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAccess : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAccess>
    {
        /// <summary>
        /// Attributes
        /// </summary>
        private ResourceIdentity resourceIdentity;
        /// <summary>
        /// These hold values of the core AccessType and PermissionType enumerations as short, so
        /// they travel as plain numbers in the contract.
        /// </summary>
        private short accessType;
        private short permissionType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceAccess"/> class.
        /// </summary>
        public ResourceAccess()
        {
            // A deserialized instance skips this constructor, so ResourceIdentity is null when its
            // element is absent from the message.
            this.ResourceIdentity = new ResourceIdentity();
        }

        /// <summary>
        /// Gets or sets the resource identity of the target resource.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity
        {
            get
            {
                return resourceIdentity;
            }
            set
            {
                resourceIdentity = value;
                // Unlike ResourceIdentity.Name, these setters raise PropertyChanged on every
                // assignment, even when the value is unchanged.
                OnPropertyChanged("ResourceIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the type of the access.
        /// </summary>
        /// <value>The type of the access.</value>
        [DataMember(Name = "AccessType", Order = 2, IsRequired = false)]
        public short AccessType
        {
            get
            {
                return accessType;
            }
            set
            {
                accessType = value;
                OnPropertyChanged("AccessType");
            }
        }

        /// <summary>
        /// Gets or sets the type of the permission.
        /// </summary>
        /// <value>The type of the permission.</value>
        [DataMember(Name = "PermissionType", Order = 3, IsRequired = false)]
        public short PermissionType
        {
            get
            {
                return permissionType;
            }
            set
            {
                permissionType = value;
                OnPropertyChanged("PermissionType");
            }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Occurs when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region ICoreModelConvertible<ResourceAccess> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>Resource Access.</returns>
        public DalsaTix.Core.Model.Resources.ResourceAccess ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.ResourceAccess access = new DalsaTix.Core.Model.Resources.ResourceAccess();
            // A null ResourceIdentity is converted as an empty identity, as the constructor would create.
            access.ResourceIdentity = (this.ResourceIdentity ?? new ResourceIdentity()).ConvertToCoreModel();
            // An enum cast does not validate. Any short, say 99, becomes an AccessType value even
            // if no member has it.
            access.AccessType = (DalsaTix.Core.Model.Enumerations.AccessType)this.AccessType;
            access.PermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.PermissionType;
            
            return access;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceAccess coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The existing ResourceIdentity is filled in place, so no ResourceIdentity change
            // notification is raised.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            // This unchecked cast wraps rather than fails if an enum value is outside the short
            // range. For example, 40000 becomes -25536.
            this.AccessType = (short)coreModelObject.AccessType;
            this.PermissionType = (short)coreModelObject.PermissionType;
        }

        #endregion

        #region Event Wrappers

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means that a handler removed on another thread
            // between the check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, args);
            }
        }

        #endregion
    }
}
