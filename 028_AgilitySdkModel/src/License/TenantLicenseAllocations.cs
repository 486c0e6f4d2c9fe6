/*
 * Pairs a tenant identity with a collection of deployment license allocations for the data
 * contract, and converts both to and from the core licensing model. Each nested part is converted
 * by its own type and only when present, so a null part on the source side leaves the matching
 * part on the target unset or unchanged. The two directions treat existing objects differently:
 * the identity is reused and filled in place, while the allocation collection is always replaced.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Tenants;
using CoreModel = DalsaTix.Core.Model.Licensing;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [DataContract(Name = "TenantLicenseAllocations",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantLicenseAllocations : INotifyPropertyChanged, ICoreModelConvertible<CoreModel.TenantLicenseAllocations>, IExtensibleDataObject
    {
        #region Constructor Declaration
        public TenantLicenseAllocations()
        {
        }
        #endregion Constructor Declaration

        #region Event Handling
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Orders 1 and 2 put TenantIdentity before DeploymentLicenseAllocations on the wire. Both
        /// are optional and deserialize to null when absent.
        /// </summary>
        [DataMember(Name = "TenantIdentity", Order = 1, IsRequired = false)]
        public TenantIdentity TenantIdentity { get; set; }

        [DataMember(Name = "DeploymentLicenseAllocations", Order = 2, IsRequired = false)]
        public DeploymentLicenseAllocationCollection DeploymentLicenseAllocations { get; set; }
        /// <summary>
        /// DataContractSerializer keeps unrecognised elements here for reserialization. The
        /// conversions do not copy it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface:ICoreModelConvertible
        /// <summary>
        /// Builds a new core object. When either SDK part is null, the matching core property keeps
        /// its constructor default.
        /// </summary>
        public virtual CoreModel.TenantLicenseAllocations ConvertToCoreModel()
        {
            CoreModel.TenantLicenseAllocations coreModelObject = new CoreModel.TenantLicenseAllocations();

            if (TenantIdentity != null)
            {
                coreModelObject.TenantIdentity = TenantIdentity.ConvertToCoreModel();
            }

            if (DeploymentLicenseAllocations != null)
            {
                var deploymentLicenseAllocations = DeploymentLicenseAllocations.ConvertToCoreModel();
                // A fresh core collection is created and filled item by item from the converted
                // SDK collection. For example, three SDK allocations give a core collection of
                // three items in the same enumeration order.
                coreModelObject.DeploymentLicenseAllocations = new CoreModel.DeploymentLicenseAllocationCollection();

                foreach (var item in deploymentLicenseAllocations)
                {
                    coreModelObject.DeploymentLicenseAllocations.Add(item);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// After validation, a null core part leaves the matching property on this instance
        /// untouched, so values from an earlier call survive.
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.TenantLicenseAllocations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.TenantIdentity != null)
            {
                // An existing TenantIdentity is reused and overwritten in place, so any other
                // holder of that same object also sees the new values.
                if (TenantIdentity == null)
                {
                    TenantIdentity = new TenantIdentity();
                }

                TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            }

            if (coreModelObject.DeploymentLicenseAllocations != null)
            {
                // Unlike the identity, the collection is replaced with a new one, so references to
                // the old collection keep its old items.
                DeploymentLicenseAllocations = new DeploymentLicenseAllocationCollection();
                DeploymentLicenseAllocations.ConvertFromCoreModel(coreModelObject.DeploymentLicenseAllocations);
            }
        }
        #endregion Interface:ICoreModelConvertible

        #region INotifyPropertyChanged Event
        /// <summary>
        /// Reads the delegate into a local before testing it, so a concurrent unsubscribe between
        /// the test and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler ev = PropertyChanged;
            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Event
    }
}
