#region Using directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Used to uniquely reference a DashboardEntity
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardRefEntity>
    {
        #region Constructors
        /// <summary>
        /// Default constructor for the DashboardIdentity object.  Id value is
        /// assigned GenerateGuid().  
        /// No validaton is done.
        /// </summary>
        public DashboardIdentity()
        {
            // Gives objects built in code a GUID string Id. Deserialization does not run this
            // constructor, so Id then comes from the message.
            this.Id = GuidGenerator.GenerateGuid();
        }
        #endregion

        #region DataMembers
        /// <summary>
        /// Unique Id value for the DashboardEntity.  Value is initialized to 
        /// Guid value string.
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id { get; set; }

        /// <summary>
        /// PhysicalName of the DashboardEntity.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 2)]
        public string Name
        {
            get { return this.name; }
            set 
            {
                this.name = value;
                // Raised on every set, even when the new value equals the old one. Id has no
                // notification.
                this.OnPropertyChanged("Name");
            }
        }
        #endregion
        string name;

        #region IExtensibleDataObject Members

        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// IExtensibleDataObject interface property
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #endregion

        #region ICoreModelConvertible<DashboardRefEntity> Members

        /// <summary>
        /// Convert SDK DashboardIdentity object into a server core model
        /// DashboardRefEntity object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardRefEntity object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardRefEntity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Dashboards.DashboardRefEntity()
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <summary>
        /// Convert server core model DashboardRefEntity into a SDK 
        /// DashboardIdentity object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardRefEntity object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardRefEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Id is set without notification. Name goes through its setter, so converting raises
            // PropertyChanged for Name.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged Event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// OnPropertyChanged function.
        /// </summary>
        /// <param name="propertyName">PropertyName</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed on another thread between the check and
            // the call cannot cause a null invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            // The empty-delegate initializer does not run for deserialized instances, because
            // their constructor and field initializers are skipped, so PropertyChanged can still
            // be null here.
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
