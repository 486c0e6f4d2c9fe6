/*
 * Carries a deployment request between the SDK data contract and the core model: the package, the
 * package deployment, the target server and whether test cases run. ConvertToCoreModel builds a
 * new core object and converts each identity through that identity's own ConvertToCoreModel.
 * ConvertFromCoreModel fills this instance the other way, creating new SDK identity objects. In
 * both directions a null identity is skipped rather than copied as null.
 */
namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.Deployment"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Deployment", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Deployment : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.Deployment>
    {
        /// <summary>
        /// Gets or sets the package identity.
        /// </summary>
        [DataMember(Name = "PackageIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageIdentity PackageIdentity { get; set; }

        /// <summary>
        /// Gets or sets the package deployment identity.
        /// </summary>
        [DataMember(Name = "PackageDeploymentIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentity PackageDeploymentIdentity { get; set; }

        /// <summary>
        /// Gets or sets the deployment server identity.
        /// </summary>
        [DataMember(Name = "DeploymentServerIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity DeploymentServerIdentity { get; set; }

        /// <summary>
        /// Gets or sets the execute test cases.
        /// </summary>
        [DataMember(Name = "ExecuteTestCases", Order = 4, IsRequired = false)]
        public bool ExecuteTestCases { get; set; }

        /// <summary>
        /// Keeps any members received on the wire that this contract does not declare, so they are
        /// not dropped when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.Deployment ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.Deployment();
            // Calling ConvertToCoreModel on a null identity would throw, so a missing identity is
            // left at whatever the new core object's constructor gave it.
            if (this.PackageIdentity != null)
            {
                coreModelObject.PackageIdentity = this.PackageIdentity.ConvertToCoreModel();
            }
            if (this.PackageDeploymentIdentity != null)
            {
                coreModelObject.PackageDeploymentIdentity = this.PackageDeploymentIdentity.ConvertToCoreModel();
            }
            if (this.DeploymentServerIdentity != null)
            {
                coreModelObject.DeploymentServerIdentity = this.DeploymentServerIdentity.ConvertToCoreModel();
            }
            // Plain bool copy; false when the member was absent from the incoming message.
            coreModelObject.ExecuteTestCases = this.ExecuteTestCases;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.Deployment coreModelObject)
        {
            // Validates the argument before any member of this instance is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core identity leaves the current PackageIdentity in place, so filling a
            // reused instance keeps its earlier identity when the new source has none.
            if (coreModelObject.PackageIdentity != null)
            {
                // A fresh SDK object is created each time, so no fields of a previously held
                // identity carry over.
                this.PackageIdentity = new Agility.Sdk.Model.SpaPackages.SpaPackageIdentity();
                this.PackageIdentity.ConvertFromCoreModel(coreModelObject.PackageIdentity);
            }
            if (coreModelObject.PackageDeploymentIdentity != null)
            {
                this.PackageDeploymentIdentity = new Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentity();
                this.PackageDeploymentIdentity.ConvertFromCoreModel(coreModelObject.PackageDeploymentIdentity);
            }
            if (coreModelObject.DeploymentServerIdentity != null)
            {
                this.DeploymentServerIdentity = new Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity();
                this.DeploymentServerIdentity.ConvertFromCoreModel(coreModelObject.DeploymentServerIdentity);
            }
            // Copied unconditionally, unlike the identities above.
            this.ExecuteTestCases = coreModelObject.ExecuteTestCases;
        }
    }
}
