/*
 * Describes what an import contains as an SDK contract: a numeric artifact kind plus seven
 * optional parts covering process and form data, SPA package comparison, work allocation rules,
 * alerts, targets, events and test suites. ConvertToCoreModel creates a new core object and fills
 * in each part that is not null, while ConvertFromCoreModel fills this instance from a core
 * object. Single nested objects convert through their own conversion methods. Collections go out
 * through ConvertCollectionToCoreModel into a core collection created just beforehand, and come
 * back in through ConvertFromCoreModel.
 */
namespace Agility.Sdk.Model.ImportArtifacts
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportArtifactsInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportArtifactsInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo>
    {
        /// <summary>
        /// Gets or sets the artifact type.
        /// </summary>
        [DataMember(Name = "ArtifactType", Order = 1, IsRequired = false)]
        public Int16 ArtifactType { get; set; }

        /// <summary>
        /// Gets or sets the process and form data.
        /// </summary>
        [DataMember(Name = "ProcessAndFormData", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Package.ImportPackageInfoResponse ProcessAndFormData { get; set; }

        /// <summary>
        /// Gets or sets the spa package data.
        /// </summary>
        [DataMember(Name = "SpaPackageData", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummaryResponse SpaPackageData { get; set; }

        /// <summary>
        /// Gets or sets the work allocation data.
        /// </summary>
        [DataMember(Name = "WorkAllocationData", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentityCollection WorkAllocationData { get; set; }

        /// <summary>
        /// Gets or sets the alerts data.
        /// </summary>
        [DataMember(Name = "AlertsData", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection AlertsData { get; set; }

        /// <summary>
        /// Gets or sets the targets data.
        /// </summary>
        [DataMember(Name = "TargetsData", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection TargetsData { get; set; }

        /// <summary>
        /// Gets or sets the events data.
        /// </summary>
        [DataMember(Name = "EventsData", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection EventsData { get; set; }

        /// <summary>
        /// Gets or sets the test suite data.
        /// </summary>
        [DataMember(Name = "TestSuiteData", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.TestSuiteIdentityCollection TestSuiteData { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo();
            // ArtifactType is an Int16 on this side and is cast to the core PackageImportType
            // enum. The cast keeps the numeric value, so 2 becomes the enum member whose value is
            // 2, and C# does not check that such a member is defined.
            coreModelObject.ArtifactType = (DalsaTix.Core.Model.Enumerations.PackageImportType)this.ArtifactType;
            // Single nested objects return their converted core form, so the result is simply
            // assigned.
            if (this.ProcessAndFormData != null)
            {
                coreModelObject.ProcessAndFormData = this.ProcessAndFormData.ConvertToCoreModel();
            }
            if (this.SpaPackageData != null)
            {
                coreModelObject.SpaPackageData = this.SpaPackageData.ConvertToCoreModel();
            }
            // For collections the order is reversed: the core collection is created and assigned
            // first, then passed to ConvertCollectionToCoreModel, so the items land in the object
            // coreModelObject already references.
            if (this.WorkAllocationData != null)
            {
                coreModelObject.WorkAllocationData = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentityCollection();
                this.WorkAllocationData.ConvertCollectionToCoreModel(coreModelObject.WorkAllocationData);
            }
            // Alerts, targets and events follow the same create-then-fill pattern, each using its
            // own core collection type from the business events namespace.
            if (this.AlertsData != null)
            {
                coreModelObject.AlertsData = new DalsaTix.Core.Model.BusinessEvents.AlertDefinitionIdentityCollection();
                this.AlertsData.ConvertCollectionToCoreModel(coreModelObject.AlertsData);
            }
            if (this.TargetsData != null)
            {
                coreModelObject.TargetsData = new DalsaTix.Core.Model.BusinessEvents.TargetDefinitionIdentityCollection();
                this.TargetsData.ConvertCollectionToCoreModel(coreModelObject.TargetsData);
            }
            if (this.EventsData != null)
            {
                coreModelObject.EventsData = new DalsaTix.Core.Model.BusinessEvents.EventDefinitionIdentityCollection();
                this.EventsData.ConvertCollectionToCoreModel(coreModelObject.EventsData);
            }
            // An empty SDK collection still produces an empty core collection here; only a null
            // one is skipped.
            if (this.TestSuiteData != null)
            {
                coreModelObject.TestSuiteData = new DalsaTix.Core.Model.Processes.Test.TestSuiteIdentityCollection();
                this.TestSuiteData.ConvertCollectionToCoreModel(coreModelObject.TestSuiteData);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo coreModelObject)
        {
            // Validation comes before the cast below reads the core object's ArtifactType.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The explicit cast turns the core enum back into its numeric value for the Int16
            // contract member.
            this.ArtifactType = (Int16)coreModelObject.ArtifactType;
            if (coreModelObject.ProcessAndFormData != null)
            {
                // Each part is built as a new, empty SDK object and then filled by its own
                // ConvertFromCoreModel.
                this.ProcessAndFormData = new Agility.Sdk.Model.Package.ImportPackageInfoResponse();
                this.ProcessAndFormData.ConvertFromCoreModel(coreModelObject.ProcessAndFormData);
            }
            if (coreModelObject.SpaPackageData != null)
            {
                this.SpaPackageData = new Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummaryResponse();
                this.SpaPackageData.ConvertFromCoreModel(coreModelObject.SpaPackageData);
            }
            // SDK collections are filled with ConvertFromCoreModel, the counterpart of the
            // ConvertCollectionToCoreModel call used in the other direction.
            if (coreModelObject.WorkAllocationData != null)
            {
                this.WorkAllocationData = new Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentityCollection();
                this.WorkAllocationData.ConvertFromCoreModel(coreModelObject.WorkAllocationData);
            }
            if (coreModelObject.AlertsData != null)
            {
                this.AlertsData = new Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection();
                this.AlertsData.ConvertFromCoreModel(coreModelObject.AlertsData);
            }
            if (coreModelObject.TargetsData != null)
            {
                this.TargetsData = new Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentityCollection();
                this.TargetsData.ConvertFromCoreModel(coreModelObject.TargetsData);
            }
            if (coreModelObject.EventsData != null)
            {
                this.EventsData = new Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentityCollection();
                this.EventsData.ConvertFromCoreModel(coreModelObject.EventsData);
            }
            // When a core part is null its block is skipped and the SDK member keeps its previous
            // value, which is null only on a newly created instance.
            if (coreModelObject.TestSuiteData != null)
            {
                this.TestSuiteData = new Agility.Sdk.Model.Processes.Test.TestSuiteIdentityCollection();
                this.TestSuiteData.ConvertFromCoreModel(coreModelObject.TestSuiteData);
            }
        }
    }
}
