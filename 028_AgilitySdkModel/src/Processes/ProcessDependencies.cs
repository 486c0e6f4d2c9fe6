/*
 * Moves process dependency data between the SDK data contract and the core model: the processes
 * using it, the maps it uses, and its associated data models and test suites. Both methods treat
 * the four collections alike. A null source collection leaves the target member unset; otherwise a
 * new target collection is created and filled through the collection's own conversion method.
 * ExtensionData is never passed to the core model, so members kept from a newer contract stay on
 * the SDK side.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessDependencies"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessDependencies", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDependencies : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessDependencies>
    {
        /// <summary>
        /// Gets or sets the used by.
        /// </summary>
        [DataMember(Name = "UsedBy", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessAssociationCollection UsedBy { get; set; }

        /// <summary>
        /// Gets or sets the uses maps.
        /// </summary>
        [DataMember(Name = "UsesMaps", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessAssociationCollection UsesMaps { get; set; }

        /// <summary>
        /// Gets or sets the associated data models.
        /// </summary>
        [DataMember(Name = "AssociatedDataModels", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelIdentityCollection AssociatedDataModels { get; set; }

        /// <summary>
        /// Gets or sets the associated test suites.
        /// </summary>
        [DataMember(Name = "AssociatedTestSuites", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.TestSuiteIdentityCollection AssociatedTestSuites { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessDependencies ConvertToCoreModel()
        {
            // The core object starts with whatever its constructor assigns, and each member below
            // is replaced only when the matching SDK collection is non-null.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessDependencies();
            if (this.UsedBy != null)
            {
                // The core collection is created here because ConvertCollectionToCoreModel takes
                // it as the target to fill and does not return a collection of its own.
                coreModelObject.UsedBy = new DalsaTix.Core.Model.Processes.ProcessAssociationCollection();
                this.UsedBy.ConvertCollectionToCoreModel(coreModelObject.UsedBy);
            }
            if (this.UsesMaps != null)
            {
                coreModelObject.UsesMaps = new DalsaTix.Core.Model.Processes.ProcessAssociationCollection();
                this.UsesMaps.ConvertCollectionToCoreModel(coreModelObject.UsesMaps);
            }
            // Same pattern as UsedBy, except that the target type is the core Server namespace's
            // DataModelIdentityCollection rather than a process collection.
            if (this.AssociatedDataModels != null)
            {
                coreModelObject.AssociatedDataModels = new DalsaTix.Core.Model.Server.DataModelIdentityCollection();
                this.AssociatedDataModels.ConvertCollectionToCoreModel(coreModelObject.AssociatedDataModels);
            }
            // Test suite identities come from the core Processes.Test namespace, which matches the
            // SDK Processes.Test type on the property.
            if (this.AssociatedTestSuites != null)
            {
                coreModelObject.AssociatedTestSuites = new DalsaTix.Core.Model.Processes.Test.TestSuiteIdentityCollection();
                this.AssociatedTestSuites.ConvertCollectionToCoreModel(coreModelObject.AssociatedTestSuites);
            }
            // For example, if UsedBy holds two associations and the other three members are null,
            // the result has a two-entry UsedBy and keeps its constructor defaults for UsesMaps,
            // AssociatedDataModels and AssociatedTestSuites.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessDependencies coreModelObject)
        {
            // A null argument is rejected before any member of this object is touched, so a failed
            // call leaves it unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only non-null core members replace SDK members. A null core UsedBy leaves the
            // current this.UsedBy as it is, so reusing an instance can keep stale collections.
            if (coreModelObject.UsedBy != null)
            {
                this.UsedBy = new Agility.Sdk.Model.Processes.ProcessAssociationCollection();
                this.UsedBy.ConvertFromCoreModel(coreModelObject.UsedBy);
            }
            if (coreModelObject.UsesMaps != null)
            {
                this.UsesMaps = new Agility.Sdk.Model.Processes.ProcessAssociationCollection();
                this.UsesMaps.ConvertFromCoreModel(coreModelObject.UsesMaps);
            }
            if (coreModelObject.AssociatedDataModels != null)
            {
                this.AssociatedDataModels = new Agility.Sdk.Model.Server.DataModelIdentityCollection();
                this.AssociatedDataModels.ConvertFromCoreModel(coreModelObject.AssociatedDataModels);
            }
            if (coreModelObject.AssociatedTestSuites != null)
            {
                this.AssociatedTestSuites = new Agility.Sdk.Model.Processes.Test.TestSuiteIdentityCollection();
                this.AssociatedTestSuites.ConvertFromCoreModel(coreModelObject.AssociatedTestSuites);
            }
        }
    }
}
