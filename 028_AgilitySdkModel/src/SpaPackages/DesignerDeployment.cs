/*
 * Converts a designer deployment request between its serialized SDK form and the core model, in
 * both directions. Each nested member is converted by its own type's ConvertToCoreModel or
 * ConvertFromCoreModel, and only when it is not null: the package identity, the package deployment
 * identity, the list of deployment server identities and the import options. The ExecuteTestCases
 * flag is copied as is. Every data member is optional on the wire, so any nested member can arrive
 * as null, which is why each step has a guard.
 */
namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.DesignerDeployment"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DesignerDeployment", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DesignerDeployment : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.DesignerDeployment>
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
        /// Gets or sets the deployment servers.
        /// </summary>
        [DataMember(Name = "DeploymentServers", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.DeploymentServerIdentityCollection DeploymentServers { get; set; }

        /// <summary>
        /// Gets or sets the import options.
        /// </summary>
        [DataMember(Name = "ImportOptions", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions ImportOptions { get; set; }

        /// <summary>
        /// Gets or sets the execute test cases.
        /// </summary>
        [DataMember(Name = "ExecuteTestCases", Order = 5, IsRequired = false)]
        public bool ExecuteTestCases { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.DesignerDeployment ConvertToCoreModel()
        {
            // A null SDK member is skipped below, so the matching core member keeps whatever this
            // constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.DesignerDeployment();
            if (this.PackageIdentity != null)
            {
                coreModelObject.PackageIdentity = this.PackageIdentity.ConvertToCoreModel();
            }
            if (this.PackageDeploymentIdentity != null)
            {
                coreModelObject.PackageDeploymentIdentity = this.PackageDeploymentIdentity.ConvertToCoreModel();
            }
            if (this.DeploymentServers != null)
            {
                // The core collection is created here before the call because
                // ConvertCollectionToCoreModel is given the target collection to fill rather than
                // producing one of its own.
                coreModelObject.DeploymentServers = new DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentityCollection();
                this.DeploymentServers.ConvertCollectionToCoreModel(coreModelObject.DeploymentServers);
            }
            if (this.ImportOptions != null)
            {
                coreModelObject.ImportOptions = this.ImportOptions.ConvertToCoreModel();
            }
            // This is a plain bool, so it is copied without a guard; if the message omitted it,
            // deserialization leaves it false and false reaches the core.
            coreModelObject.ExecuteTestCases = this.ExecuteTestCases;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.DesignerDeployment coreModelObject)
        {
            // The argument is checked before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member is skipped without clearing this property. Filling an object that
            // already holds data therefore leaves the old value in place for that member.
            if (coreModelObject.PackageIdentity != null)
            {
                this.PackageIdentity = new Agility.Sdk.Model.SpaPackages.SpaPackageIdentity();
                this.PackageIdentity.ConvertFromCoreModel(coreModelObject.PackageIdentity);
            }
            if (coreModelObject.PackageDeploymentIdentity != null)
            {
                this.PackageDeploymentIdentity = new Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentity();
                this.PackageDeploymentIdentity.ConvertFromCoreModel(coreModelObject.PackageDeploymentIdentity);
            }
            if (coreModelObject.DeploymentServers != null)
            {
                // A fresh collection is made on each fill, so server identities from an earlier
                // fill are not mixed in.
                this.DeploymentServers = new Agility.Sdk.Model.SpaPackages.DeploymentServerIdentityCollection();
                this.DeploymentServers.ConvertFromCoreModel(coreModelObject.DeploymentServers);
            }
            if (coreModelObject.ImportOptions != null)
            {
                this.ImportOptions = new Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions();
                this.ImportOptions.ConvertFromCoreModel(coreModelObject.ImportOptions);
            }
            this.ExecuteTestCases = coreModelObject.ExecuteTestCases;
        }
    }
}
