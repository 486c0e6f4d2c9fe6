using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantUpgradeData")]
    public class TenantUpgradeData : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantUpgradeData>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TenantUpgradeData()
        {
            // DataContractSerializer skips this constructor, so the OnDeserializing callback
            // runs Initialize in its place before the message members are applied.
            this.Initialize();
        }
        #region Properties

        /// <summary>
        /// Agility Database Identity i.e. Agility, AgilityTenant1-99999 (in PaaS the db will be in the form of TenantId)
        /// </summary>
        [DataMember(Name = "TenantIdentity", Order = 0, IsRequired = false)]
        public TenantIdentity TenantIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// SQL Server that hosts the DalsaTix Database
        /// </summary>
        [DataMember(Name = "TenantDBServer", Order = 1, IsRequired = false)]
        public TenantDBServer TenantDBServer
        {
            get;
            set;
        }

        /// <summary>
        /// The Upgrade Option i.e. Live, Devevelopment, Both, None, IntegratedDevelopment, IntegratedProduction, IntegratedBoth
        /// </summary>
        [DataMember(Name = "TenantUpgradeOption", Order = 2, IsRequired = false)]
        public short TenantUpgradeOption
        {
            get;
            set;
        }

        /// <summary>
        /// Used with TenantUpgradeOption = None .To identify the box associated with the Tenant
        /// </summary>
        [DataMember(Name = "DeploymentName", Order = 3, IsRequired = false)]
        public string DeploymentName
        {
            get;
            set;
        }
        #endregion

        #region Conversion Methods
        /// <summary>
        /// Converts the object to Core Model data
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantUpgradeData ConvertToCoreModel()
        {
            // TenantIdentity and TenantDBServer are dereferenced unchecked, so both must be
            // non-null before calling. The constructor and the OnDeserializing callback guarantee
            // this unless a caller or the message sets them to null.
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantUpgradeData
            {
                TenantIdentity = this.TenantIdentity.ConvertToCoreModel(),
                TenantDBServer = this.TenantDBServer.ConvertToCoreModel(),
                TenantUpgradeOption = (DalsaTix.Core.Model.Enumerations.TenantUpgradeOption)this.TenantUpgradeOption,
                DeploymentName = this.DeploymentName
            };
            return coreModelObject;
        }



        /// <summary>
        /// Sets the object based on Core Model data
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantUpgradeData coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converts into the existing child objects rather than replacing them, so both
            // children must be non-null. The core members are handed on as they are, null
            // included.
            this.TenantIdentity.ConvertFromCoreModel(coreModelObject.TenantIdentity);
            this.TenantDBServer.ConvertFromCoreModel(coreModelObject.TenantDBServer);
            // Narrowing cast back to the short used on the wire.
            this.TenantUpgradeOption = (short)coreModelObject.TenantUpgradeOption;
            this.DeploymentName = coreModelObject.DeploymentName;


        }





        #endregion

        #region Auxillary Methods
        private void Initialize()
        {
            this.TenantDBServer = new TenantDBServer();
            this.TenantIdentity = new TenantIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }


}
