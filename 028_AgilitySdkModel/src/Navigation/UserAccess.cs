namespace Agility.Sdk.Model.Navigation
{
    #region Namespaces
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;
    using Agility.Sdk.Model.Resources;
    using DalsaTix.Core.Model.Resources;

    #endregion

    /// <summary>
    /// Represents user access permission collection.
    /// </summary>
    [DataContract(Name = UserAccess.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserAccess : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Navigation.useraccess>
    {
        #region Constructors.

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAccess"/> class.
        /// </summary>		
        public UserAccess()
        {
            // Group is created here because ConvertFromCoreModel fills it without a null check. A
            // Group set to null makes that call throw NullReferenceException.
            this.group = new ResourceIdentityCollection();
        }

        #endregion

        #region Constants.

        /// <summary>
        /// The DataContractName of the UserAccess class.
        /// </summary>
        private const string DataContractName = "UserAccess";
        #endregion

        #region Members.

        /// <summary>
        /// An object that can hold unknown data.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Contain the value of the UserAccess.DefaultAllowAll property.
        /// </summary>
        private bool defaultAllowAll;

        /// <summary>
        /// Contain the value of the UserAccess.Group property.
        /// </summary>
        private ResourceIdentityCollection group; 
        #endregion

        #region Events.

        /// <summary>
        /// This event will fire whenever a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties.

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #region DefaultAllowAllProperties

        /// <summary>
        /// Gets or sets DefaultAllowAll value.
        /// </summary>
        [DataMember(Name = "DefaultAllowAll", Order = 1, IsRequired = false)]
        public bool DefaultAllowAll
        {
            get
            {
                return this.defaultAllowAll;
            }

            set
            {
                this.defaultAllowAll = value;
                this.OnPropertyChanged("DefaultAllowAll");
            }
        }
        #endregion

        #region GroupProperties

        /// <summary>
        /// Gets or sets Group value.
        /// </summary>
        [DataMember(Name = "Group", Order = 1, IsRequired = false)]
        public ResourceIdentityCollection Group
        {
            // Group shares Order 1 with DefaultAllowAll. DataContractSerializer breaks such ties
            // alphabetically by member name, so DefaultAllowAll is written first. Renaming either
            // member can swap their order on the wire.
            get
            {
                return this.group;
            }

            set
            {
                this.group = value;
                this.OnPropertyChanged("Group");
            }
        }
        #endregion
        #endregion

        #region ICoreModelConvertible<T> Members.

        /// <summary>
        /// Converts an object of type UserAccess that exposes to the SDK to an object 
        /// of corresponding type that can be consumed by the server's business layer.
        /// </summary>
        /// <returns>
        /// Returns the converted server object that can be consumed by the server's business layer.
        /// </returns>
        public DalsaTix.Core.Model.Navigation.useraccess ConvertToCoreModel()
        {
            var returnValue = new DalsaTix.Core.Model.Navigation.useraccess();
            // DefaultAllowAll is always copied, so an unset value is sent as false.
            returnValue.defaultallowall = this.DefaultAllowAll;

            if (this.Group != null)
            {
                // Groups are appended to the list the new useraccess holds, so this assumes that
                // list is non-null. A null entry in Group throws here.
                foreach (var item in this.Group)
                {
                    returnValue.group.Add(item.ConvertToCoreModel());
                }
            }            

            return returnValue;
        }

        /// <summary>
        /// Converts an object of type UserAccess that is consumed by the server's business layer
        /// to an object of corresponding type that can be used by the SDK.
        /// </summary>
        /// <param name="coreModelObject">
        /// The server object to convert and use for initializing the SDK object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Navigation.useraccess coreModelObject)
        {
            // Group is filled in place and keeps its reference, so only DefaultAllowAll raises
            // PropertyChanged from this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DefaultAllowAll = coreModelObject.defaultallowall;
            this.Group.ConvertFromCoreModel(coreModelObject.group);
        }

        #endregion

        #region Private Methods.

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">
        /// The changed property name.
        /// </param>
        private void OnPropertyChanged(string propertyName)
        {
            // This method is private here, unlike in TreeNode, so a subclass cannot raise
            // PropertyChanged itself.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
