/*
 * Carries the Id and Name that identify a tenant resource and converts them to and from the core
 * TenantResourceIdentity. ConvertToCoreModel returns a new core object. ConvertFromCoreModel
 * rejects a null argument and then overwrites both values on this instance, which is how
 * TenantResource fills its nested identity. It also exposes a PropertyChanged event and a
 * protected helper that raises it.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantResourceIdentity")]
    public class TenantResourceIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ServerModel.TenantResourceIdentity>
    {
        #region Properties

        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public String Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public String Name { get; set; }

        #endregion

        #region IExtensibleDataObject Implementation

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        /// <summary>
        /// Backing field that holds members the type does not declare, so they are kept across
        /// deserialization and serialization.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region ICoreModelConvertible Implementation

        public ServerModel.TenantResourceIdentity ConvertToCoreModel()
        {
            return new ServerModel.TenantResourceIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        public void ConvertFromCoreModel(ServerModel.TenantResourceIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private Methods
        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when the event has no
        /// subscribers.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion
    }
}
