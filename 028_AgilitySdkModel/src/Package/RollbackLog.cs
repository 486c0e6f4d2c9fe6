/*
 * Maps a rollback log between the service contract and the core model. Its four members are nested
 * SDK types that convert themselves. ConvertToCoreModel builds a new core log by asking each
 * non-null member to convert. ConvertFromCoreModel fills this instance in place, creating a fresh
 * SDK object for each non-null core member and letting it fill itself. Neither direction copies
 * ExtensionData. DataContractSerializer writes the members in the declared Order.
 */
namespace Agility.Sdk.Model.Package
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Package.RollbackLog"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RollbackLog", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RollbackLog : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Package.RollbackLog>
    {
        /// <summary>
        /// Gets or sets the package identity.
        /// </summary>
        [DataMember(Name = "PackageIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageIdentity PackageIdentity { get; set; }

        /// <summary>
        /// Gets or sets the deployment server identity.
        /// </summary>
        [DataMember(Name = "DeploymentServerIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity DeploymentServerIdentity { get; set; }

        /// <summary>
        /// Gets or sets the new items.
        /// </summary>
        [DataMember(Name = "NewItems", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Package.RollbackNewData NewItems { get; set; }

        /// <summary>
        /// Gets or sets the modified items.
        /// </summary>
        [DataMember(Name = "ModifiedItems", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Package.RollbackModifiedData ModifiedItems { get; set; }

        /// <summary>
        /// Holds members the serializer read but this contract does not declare, so they can be
        /// written back on a round trip. The conversions leave it out, so it never reaches the core
        /// model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Package.RollbackLog ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Package.RollbackLog();
            // A null SDK member is skipped, so the matching core member keeps whatever the new
            // core object was constructed with.
            if (this.PackageIdentity != null)
            {
                coreModelObject.PackageIdentity = this.PackageIdentity.ConvertToCoreModel();
            }
            if (this.DeploymentServerIdentity != null)
            {
                coreModelObject.DeploymentServerIdentity = this.DeploymentServerIdentity.ConvertToCoreModel();
            }
            if (this.NewItems != null)
            {
                coreModelObject.NewItems = this.NewItems.ConvertToCoreModel();
            }
            if (this.ModifiedItems != null)
            {
                coreModelObject.ModifiedItems = this.ModifiedItems.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Package.RollbackLog coreModelObject)
        {
            // The argument passes through ArgumentValidator before any of its members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member is skipped rather than copied, so this object keeps the value it
            // already held for that member. Filling a reused instance can leave members from an
            // earlier fill.
            if (coreModelObject.PackageIdentity != null)
            {
                // The nested SDK object is created first because its ConvertFromCoreModel fills an
                // existing instance rather than returning one.
                this.PackageIdentity = new Agility.Sdk.Model.SpaPackages.SpaPackageIdentity();
                this.PackageIdentity.ConvertFromCoreModel(coreModelObject.PackageIdentity);
            }
            if (coreModelObject.DeploymentServerIdentity != null)
            {
                this.DeploymentServerIdentity = new Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity();
                this.DeploymentServerIdentity.ConvertFromCoreModel(coreModelObject.DeploymentServerIdentity);
            }
            if (coreModelObject.NewItems != null)
            {
                this.NewItems = new Agility.Sdk.Model.Package.RollbackNewData();
                this.NewItems.ConvertFromCoreModel(coreModelObject.NewItems);
            }
            if (coreModelObject.ModifiedItems != null)
            {
                this.ModifiedItems = new Agility.Sdk.Model.Package.RollbackModifiedData();
                this.ModifiedItems.ConvertFromCoreModel(coreModelObject.ModifiedItems);
            }
        }
    }
}
