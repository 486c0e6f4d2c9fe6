/*
 * Records one action on a tenant and converts the whole record to and from the core TenantAction.
 * It holds the action's type and status as shorts, plus full Tenant snapshots of the data after
 * and before the action. The constructor creates the identity and both snapshots, which
 * ConvertFromCoreModel then fills in place. ConvertToCoreModel null-checks them and delegates to
 * Tenant's own conversions. ActionType and Status travel as numeric casts of core enums.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using TenantActionModel = DalsaTix.Core.Model.Tenants.TenantAction;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = @"TenantAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantAction : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<TenantActionModel>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        public TenantAction()
        {
            this.TenantIdentity = new TenantIdentity();
            // CreationDate starts as DateTime.MinValue. The two snapshots are separate empty
            // tenants, each carrying its own nested defaults from the Tenant constructor.
            this.CreationDate = default(DateTime);
            this.NewTenantData = new Tenant();
            this.PreviousTenantData = new Tenant();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = @"TenantIdentity", Order = 1, IsRequired = false)]
        public TenantIdentity TenantIdentity { get; set; }

        /// <summary>
        /// Numeric value of the core TenantActionType enum, cast without range checks in both
        /// conversions; for example, 3 maps to the member whose underlying value is 3.
        /// </summary>
        [DataMember(Name = @"ActionType", Order = 2, IsRequired = false)]
        public short ActionType { get; set; }

        /// <summary>
        /// Follows the same numeric convention, against the core TenantActionStatus enum.
        /// </summary>
        [DataMember(Name = @"Status", Order = 3, IsRequired = false)]
        public short Status { get; set; }

        [DataMember(Name = @"CreationDate", Order = 4, IsRequired = false)]
        public DateTime CreationDate { get; set; }

        [DataMember(Name = @"NewTenantData", Order = 5, IsRequired = false)]
        public Tenant NewTenantData { get; set; }

        [DataMember(Name = @"PreviousTenantData", Order = 6, IsRequired = false)]
        public Tenant PreviousTenantData { get; set; }

        [DataMember(Name = @"StatusMessage", Order = 7, IsRequired = false)]
        public string StatusMessage { get; set; }
        
        [DataMember(Name = @"EnvironmentName", Order = 8, IsRequired = false)]
        public string EnvironmentName { get; set; }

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

        /// <summary>
        /// Converts the current object to its core model counterpart.
        /// </summary>
        /// <returns>An instance of the core model counterpart of the current object.</returns>
        public TenantActionModel ConvertToCoreModel()
        {
            var coreModelObject = new TenantActionModel();
            coreModelObject.ActionType = (DalsaTix.Core.Model.Enumerations.TenantActionType)this.ActionType;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.TenantActionStatus)this.Status;
            coreModelObject.CreationDate = this.CreationDate;
            coreModelObject.StatusMessage = this.StatusMessage;
            // Null SDK parts are skipped, leaving the matching core property as the core object
            // starts with it.
            if (this.TenantIdentity != null)
            {
                coreModelObject.TenantIdentity = this.TenantIdentity.ConvertToCoreModel();
            }

            // Each snapshot goes through Tenant.ConvertToCoreModel, so it must have its own
            // Identity, TenantData, Administrator and TenantDBServerIdentity.
            if (NewTenantData != null)
            {
                coreModelObject.NewTenantData = NewTenantData.ConvertToCoreModel();
            }

            if (PreviousTenantData != null)
            {
                coreModelObject.PreviousTenantData = PreviousTenantData.ConvertToCoreModel();
            }
            
            coreModelObject.EnvironmentName = this.EnvironmentName;

            return coreModelObject;
        }

        /// <summary>
        /// Initializes the current object from its core model counterpart.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(TenantActionModel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // TenantIdentity is filled in place without a null check on either side, so this step
            // depends on the instance the constructor created.
            this.TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            this.ActionType = (short)coreModelObject.ActionType;
            this.Status = (short)coreModelObject.Status;
            this.CreationDate = coreModelObject.CreationDate;
            this.StatusMessage = coreModelObject.StatusMessage;
            // A null core snapshot leaves the SDK snapshot unchanged instead of clearing it, so a
            // reused action keeps its earlier tenant data in that case.
            if (coreModelObject.NewTenantData != null)
            {
                this.NewTenantData.ConvertFromCoreModel(coreModelObject.NewTenantData);
            }

            if (coreModelObject.PreviousTenantData != null)
            {
                this.PreviousTenantData.ConvertFromCoreModel(coreModelObject.PreviousTenantData);
            }

            this.EnvironmentName = coreModelObject.EnvironmentName;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy guards against the handler list changing between the check and the
            // invocation.
            var propChangedEvent = this.PropertyChanged;
            if (!Equals(null, propChangedEvent))
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                propChangedEvent(this, eventArgs);
            }
        }
    }
}
