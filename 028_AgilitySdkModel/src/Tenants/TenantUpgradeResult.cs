using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Upgrade Results
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantUpgradeResult")]
    public class TenantUpgradeResult : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantUpgradeResult>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TenantUpgradeResult()
        {
            // DataContractSerializer skips this constructor. A deserialized instance only has
            // these defaults for members present in the message.
            this.Initialize();
        }
        #region Properties

        /// <summary>
        /// Database Identity i.e. Agility, AgilityTenant1-99999
        /// </summary>
        [DataMember(Name = "TenantIdentity", Order = 0, IsRequired = false)]
        public TenantIdentity TenantIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Tenant Statuses i.e. Active, LocalUpgrade, RemoteUpdate, LocalUpgradeComplete, RemoteUpdateComplete, Error, PendingDelete, Deleted
        /// </summary>
        [DataMember(Name = "TenantStatuses", Order = 1, IsRequired = false)]
        public TenantStatuses TenantStatuses
        {
            get;
            set;
        }

        /// <summary>
        /// The result of the upgrade to the live system 
        /// </summary>
        [DataMember(Name = "LiveDeploymentResult", Order = 2, IsRequired = false)]
        public string LiveDeploymentResult
        {
            get;
            set;
        }

        /// <summary>
        /// The result of the upgrade to the Development System
        /// </summary>
        [DataMember(Name = "DevDeploymentResult", Order = 3, IsRequired = false)]
        public string DevDeploymentResult
        {
            get;
            set;
        }

        #endregion

        #region Conversion Methods

        /// <summary>
        /// Converts the object to Core Model data
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantUpgradeResult ConvertToCoreModel()
        {
            // TenantIdentity and TenantStatuses are dereferenced unchecked, so both must be
            // non-null before calling. The constructor guarantees this for objects built in code.
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantUpgradeResult
            {
                TenantIdentity = this.TenantIdentity.ConvertToCoreModel(),
                TenantStatuses = this.TenantStatuses.ConvertToCoreModel(),
                LiveDeploymentResult = this.LiveDeploymentResult,
                DevDeploymentResult = this.DevDeploymentResult,
            };
            return coreModelObject;
        }



        /// <summary>
        /// Sets the object based on Core Model data
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantUpgradeResult coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing child objects rather than replacing them, so both must be
            // non-null when this runs.
            this.TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            this.TenantStatuses.ConvertFromCoreModel(coreModelObject.TenantStatuses);
            this.LiveDeploymentResult = coreModelObject.LiveDeploymentResult;
            this.DevDeploymentResult = coreModelObject.DevDeploymentResult;
        }





        #endregion

        #region Auxillary Methods
        private void Initialize()
        {
            this.TenantIdentity = new TenantIdentity();
            this.TenantStatuses = new TenantStatuses();
            // Empty strings rather than null, so a result with no deployment outcome still
            // serializes both members.
            this.LiveDeploymentResult = string.Empty;
            this.DevDeploymentResult =string.Empty;
        }

        #endregion
    }


}
