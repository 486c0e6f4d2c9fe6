/*
 * Describes a tenant upgrade request and maps it to and from the core model's upgrade details: a
 * collection of per-tenant upgrade instructions, a script option and a product version. The
 * constructor calls Initialize so the collection exists and the version is empty rather than null.
 * Both conversion methods pass the collection through its own conversion item by item, and cast
 * the script option between a short and the core enumeration.
 */
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantUpgradeDetails")]
    public class TenantUpgradeDetails : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantUpgradeDetails>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TenantUpgradeDetails()
        {
            // DataContractSerializer does not run this constructor when it rebuilds an instance,
            // so a deserialized object keeps these defaults only where the message supplies the
            // members.
            this.Initialize();
        }
        #region Properties


        /// <summary>
        /// Upgrade instructions
        /// </summary>
        [DataMember(Name = "TenantUpgradeDataCollection", Order = 0, IsRequired = false)]
        public TenantUpgradeDataCollection TenantUpgradeDataCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Upgrade Script Option. I.e. Latest, ApplyToAll
        /// </summary>
        [DataMember(Name = "UpgradeScriptOption", Order = 1, IsRequired = false)]
        public short UpgradeScriptOption
        {
            get;
            set;
        }

        /// <summary>
        /// The Product Version to Upgrade this also is used to determine the DLLs to be used for the Upgrade
        /// </summary>
        [DataMember(Name = "ProductVersion", Order = 2, IsRequired = false)]
        public string ProductVersion
        {
            get;
            set;
        }

        #endregion

        #region Conversion Methods

        /// <summary>
        /// Converts the object to Core Model data
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantUpgradeDetails ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantUpgradeDetails();

            // Upgrade Data
            if(this.TenantUpgradeDataCollection != null)
            {
                // Each converted item is added to the collection that the newly built core object
                // exposes; a null collection here adds nothing.
                foreach(var upgradeData in this.TenantUpgradeDataCollection.ConvertToCoreModel())
                {
                    coreModelObject.TenantUpgradeDataCollection.Add(upgradeData);
                }   

            }

            // A short with no named member in the enumeration is cast without error and carries
            // the raw number through.
            coreModelObject.UpgradeScriptOption = (DalsaTix.Core.Model.Enumerations.UpgradeScriptOption)this.UpgradeScriptOption;

            coreModelObject.ProductVersion = this.ProductVersion;

            return coreModelObject;
        }



        /// <summary>
        /// Sets the object based on Core Model data
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantUpgradeDetails coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            if (coreModelObject.TenantUpgradeDataCollection != null)
            {
                // The property must be non-null here, which Initialize ensures unless a caller or
                // deserialization leaves it null.
                TenantUpgradeDataCollection.ConvertFromCoreModel(coreModelObject.TenantUpgradeDataCollection);
            }

            this.UpgradeScriptOption = (short)coreModelObject.UpgradeScriptOption;
            this.ProductVersion = coreModelObject.ProductVersion;

        }





        #endregion

        #region Auxillary Methods
        private void Initialize()
        {
            this.TenantUpgradeDataCollection = new TenantUpgradeDataCollection();
            this.ProductVersion = string.Empty;
        }

        #endregion
    }


}
