/*
 * Carries an import's options for each kind of artifact across the SDK contract and converts them
 * to and from the core options object. ConvertToCoreModel builds a new core object in a single
 * initializer, converting the two nested SDK members and assigning the rest directly.
 * ConvertFromCoreModel fills the current instance from a core object. A null nested member stays
 * null going out; coming in, it is skipped, so the SDK member keeps whatever value it already
 * held.
 */
namespace Agility.Sdk.Model.ImportArtifacts
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.ImportArtifacts.ArtifactImportOptions"/>: how each kind of
    /// artifact in an imported package is treated. The alert, target/event and work allocation rule options
    /// have no SDK form of their own and are carried in their core form.
    /// </summary>
    [DataContract(Name = "ArtifactImportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ArtifactImportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.ImportArtifacts.ArtifactImportOptions>
    {
        /// <summary>
        /// The Order values 1 to 7 fix the sequence in which the data contract serializer writes
        /// and expects these elements.
        /// </summary>
        [DataMember(Name = "ProcessAndFormImportOptions", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Package.PackageImportOptions4 ProcessAndFormImportOptions { get; set; }

        [DataMember(Name = "AlertImportOptions", Order = 2, IsRequired = false)]
        public DalsaTix.Core.Model.ImportArtifacts.AlertImportOptions AlertImportOptions { get; set; }

        [DataMember(Name = "TargetAndEventImportOptions", Order = 3, IsRequired = false)]
        public DalsaTix.Core.Model.ImportArtifacts.TargetAndEventImportOptions TargetAndEventImportOptions { get; set; }

        [DataMember(Name = "WorkAllocationRuleImportOptions", Order = 4, IsRequired = false)]
        public DalsaTix.Core.Model.ImportArtifacts.WorkAllocationRuleImportOptions WorkAllocationRuleImportOptions { get; set; }

        /// <summary>
        /// This is typed as the core enum itself, so unlike ImportArtifactsInfo.ArtifactType it
        /// needs no cast in either direction.
        /// </summary>
        [DataMember(Name = "ArtifactType", Order = 5, IsRequired = false)]
        public DalsaTix.Core.Model.Enumerations.PackageImportType ArtifactType { get; set; }

        [DataMember(Name = "SpaPackageImportOptionsIdentity", Order = 6, IsRequired = false)]
        public string SpaPackageImportOptionsIdentity { get; set; }

        [DataMember(Name = "SpaPackageImportOptions", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions SpaPackageImportOptions { get; set; }

        /// <summary>
        /// Holds elements that matched no data member during deserialization, so they are written
        /// back out on reserialization; neither conversion reads or sets it, so it never reaches
        /// the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.ImportArtifacts.ArtifactImportOptions ConvertToCoreModel()
        {
            // Each nested SDK member is tested for null before its own ConvertToCoreModel is
            // called, because calling a method on a null reference would throw
            // NullReferenceException.
            return new DalsaTix.Core.Model.ImportArtifacts.ArtifactImportOptions
            {
                ProcessAndFormImportOptions = this.ProcessAndFormImportOptions != null ? this.ProcessAndFormImportOptions.ConvertToCoreModel() : null,
                AlertImportOptions = this.AlertImportOptions,
                TargetAndEventImportOptions = this.TargetAndEventImportOptions,
                WorkAllocationRuleImportOptions = this.WorkAllocationRuleImportOptions,
                ArtifactType = this.ArtifactType,
                SpaPackageImportOptionsIdentity = this.SpaPackageImportOptionsIdentity,
                SpaPackageImportOptions = this.SpaPackageImportOptions != null ? this.SpaPackageImportOptions.ConvertToCoreModel() : null
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.ImportArtifacts.ArtifactImportOptions coreModelObject)
        {
            // Validation runs first, before any member of the core object is read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ProcessAndFormImportOptions != null)
            {
                // A fresh SDK instance is created and then filled in place, because
                // ConvertFromCoreModel returns nothing and writes into the object it is called on.
                this.ProcessAndFormImportOptions = new Agility.Sdk.Model.Package.PackageImportOptions4();
                this.ProcessAndFormImportOptions.ConvertFromCoreModel(coreModelObject.ProcessAndFormImportOptions);
            }

            // These members share the core types, so they are assigned with no conversion step.
            this.AlertImportOptions = coreModelObject.AlertImportOptions;
            this.TargetAndEventImportOptions = coreModelObject.TargetAndEventImportOptions;
            this.WorkAllocationRuleImportOptions = coreModelObject.WorkAllocationRuleImportOptions;
            this.ArtifactType = coreModelObject.ArtifactType;
            this.SpaPackageImportOptionsIdentity = coreModelObject.SpaPackageImportOptionsIdentity;
            if (coreModelObject.SpaPackageImportOptions != null)
            {
                this.SpaPackageImportOptions = new Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions();
                this.SpaPackageImportOptions.ConvertFromCoreModel(coreModelObject.SpaPackageImportOptions);
            }
        }
    }
}
