namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// ArtifactImportOptions object.
    /// </summary>
    [DataContract]
    public class ArtifactImportOptions
    {
        /// <summary>
        /// Gets or sets ProcessAndFormImportOptions.
        /// </summary>
        [DataMember]
        public PackageImportOptions ProcessAndFormImportOptions { get; set; }

        /// <summary>
        /// Gets or sets AlertImportOptions.
        /// </summary>
        [DataMember]
        public AlertImportOptions AlertImportOptions { get; set; }

        /// <summary>
        /// Gets or sets TargetAndEventImportOptions.
        /// </summary>
        [DataMember]
        public TargetAndEventImportOptions TargetAndEventImportOptions { get; set; }

        /// <summary>
        /// Gets or sets WorkAllocationRuleImportOptions.
        /// </summary>
        [DataMember]
        public WorkAllocationRuleImportOptions WorkAllocationRuleImportOptions { get; set; }

        /// <summary>
        /// Gets or sets ArtifactType.
        /// </summary>
        [DataMember]
        public PackageImportType ArtifactType { get; set; }

        /// <summary>
        /// Gets or sets SpaPackageImportOptionsIdentity.
        /// </summary>
        [DataMember]
        public string SpaPackageImportOptionsIdentity { get; set; }

        /// <summary>
        /// Gets or sets SpaPackageImportOptions.
        /// </summary>
        [DataMember]
        public SpaPackageImportOptions SpaPackageImportOptions { get; set; }
    }
}
