/*
 * Carries a tenant's live and dev statuses, their upgrade statuses and an optional collection of
 * additional environment statuses, converting them to and from the core TenantStatuses. The four
 * statuses are shorts on the wire and are cast to and from core enumerations: TenantStatus for the
 * two plain statuses and UpgradeScriptOption for the two upgrade statuses. The additional statuses
 * collection has no default instance and is handled only when it is non-null, in each direction.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.License;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantStatuses")]
    public class TenantStatuses : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ServerModel.TenantStatuses>
    {
        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Raw short of the core TenantStatus value; an undefined number converts unchanged because
        /// the enum casts do no range check.
        /// </summary>
        [DataMember]
        public Int16 LiveStatus
        { get; set; }

        [DataMember]
        public Int16 DevStatus
        { get; set; }

        /// <summary>
        /// Holds a core UpgradeScriptOption value as a short, not a TenantStatus.
        /// </summary>
        [DataMember]
        public Int16 LiveUpgradeStatus
        { get; set; }

        [DataMember]
        public Int16 DevUpgradeStatus
        { get; set; }

        [DataMember]
        public Agility.Sdk.Model.Tenants.AdditionalEnvironmentStatusCollection AdditionalEnvironmentStatuses
        { get; set; }

        #endregion

        #region IExtensibleDataObject implementation

        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }
        ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region ICoreModelConvertible implmentaion
        public ServerModel.TenantStatuses ConvertToCoreModel()
        {
            ServerModel.TenantStatuses tenantStatuses = new ServerModel.TenantStatuses();
            tenantStatuses.LiveStatus = (DalsaTix.Core.Model.Enumerations.TenantStatus)LiveStatus;
            tenantStatuses.DevStatus = (DalsaTix.Core.Model.Enumerations.TenantStatus)DevStatus;
            tenantStatuses.LiveUpgradeStatus = (DalsaTix.Core.Model.Enumerations.UpgradeScriptOption)LiveUpgradeStatus;
            tenantStatuses.DevUpgradeStatus = (DalsaTix.Core.Model.Enumerations.UpgradeScriptOption)DevUpgradeStatus;

            // When AdditionalEnvironmentStatuses is null nothing is added, so the core collection
            // stays as the new core object created it.
            if (AdditionalEnvironmentStatuses != null)
            {
                // Converts the whole collection first, then adds each item to the collection
                // exposed by the new core object rather than assigning a collection.
                foreach (var environmentStatus in AdditionalEnvironmentStatuses.ConvertToCoreModel()) tenantStatuses.AdditionalEnvironmentStatuses.Add(environmentStatus);
            }
            return tenantStatuses;
        }

        public void ConvertFromCoreModel(ServerModel.TenantStatuses coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            LiveStatus = (Int16)coreModelObject.LiveStatus;
            DevStatus = (Int16)coreModelObject.DevStatus;
            LiveUpgradeStatus = (Int16)coreModelObject.LiveUpgradeStatus;
            DevUpgradeStatus = (Int16)coreModelObject.DevUpgradeStatus;

            if (coreModelObject.AdditionalEnvironmentStatuses != null)
            {
                // A new collection replaces any existing one before filling, so items from earlier
                // conversions are not carried over; when the core collection is null, the current
                // value is kept.
                AdditionalEnvironmentStatuses = new AdditionalEnvironmentStatusCollection();
                AdditionalEnvironmentStatuses.ConvertFromCoreModel(coreModelObject.AdditionalEnvironmentStatuses);
            }

        }
        #endregion
        #region Private Methods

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
