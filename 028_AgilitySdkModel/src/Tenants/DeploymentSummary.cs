/*
 * Carries a deployment's identifying strings between the SDK model and the core DeploymentSummary
 * type: product version, host, deployment and website names, and two service profile ids.
 * ConvertToCoreModel builds a new core object from the six properties. ConvertFromCoreModel
 * validates its argument, then copies the same six back onto this instance. Both directions copy
 * values one to one with no trimming or defaulting, so null stays null and empty stays empty.
 */
using DalsaTix.Core.Model.Tenants;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// ExtensionData comes from IExtensibleDataObject and neither conversion method touches it, so
    /// it never reaches the core object.
    /// </summary>
    public class DeploymentSummary :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.DeploymentSummary>
    {
        #region IExtensibleDataObject implementation

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Constructors

        public DeploymentSummary() { }

        #endregion

        #region Public properties

        /// <summary>
        /// The DataMember Order values 0 to 5 set the element sequence for these six properties.
        /// </summary>
        [DataMember(Name = "ProductVersion", Order = 0, IsRequired = false)]
        public string ProductVersion { get; set; }

        [DataMember(Name = "HostName", Order = 1, IsRequired = false)]
        public string HostName { get; set; }

        [DataMember(Name = "DeploymentName", Order = 2, IsRequired = false)]
        public string DeploymentName { get; set; }

        [DataMember(Name = "WebsiteBaseName", Order = 3, IsRequired = false)]
        public string WebsiteBaseName { get; set; }

        [DataMember(Name = "CoreWorkerServiceProfileId", Order = 4, IsRequired = false)]
        public string CoreWorkerServiceProfileId { get; set; }

        [DataMember(Name = "TransServerServiceProfileId", Order = 5, IsRequired = false)]
        public string TransServerServiceProfileId { get; set; }

        #endregion

        #region ICoreModelConvertible implementation

        public DalsaTix.Core.Model.Tenants.DeploymentSummary ConvertToCoreModel()
        {
            // The object initializer makes a new core instance on each call, so later changes to
            // this object do not reach an object already returned.
            var coreModelObject = new DalsaTix.Core.Model.Tenants.DeploymentSummary
            {
                ProductVersion = this.ProductVersion,
                HostName = this.HostName,
                DeploymentName = this.DeploymentName,
                WebsiteBaseName = this.WebsiteBaseName,
                CoreWorkerServiceProfileId = this.CoreWorkerServiceProfileId,
                TransServerServiceProfileId = this.TransServerServiceProfileId
            };

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.DeploymentSummary coreModelObject)
        {
            // Validation comes first, so the argument is checked before any of its properties is
            // read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.ProductVersion = coreModelObject.ProductVersion;
            this.HostName = coreModelObject.HostName;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.WebsiteBaseName = coreModelObject.WebsiteBaseName;
            this.CoreWorkerServiceProfileId = coreModelObject.CoreWorkerServiceProfileId;
            this.TransServerServiceProfileId = coreModelObject.TransServerServiceProfileId;
        }

        #endregion
    }
}
