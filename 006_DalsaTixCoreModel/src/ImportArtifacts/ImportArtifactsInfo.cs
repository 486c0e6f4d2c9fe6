namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.ServiceModel;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes.Test;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// ImportArtifactsResult object.
    /// </summary>
    [MessageContract]
    public class ImportArtifactsInfo
    {
        /// <summary>
        /// Gets or sets ArtifactType.
        /// </summary>
        [MessageHeader]
        public PackageImportType ArtifactType { get; set; }

        /// <summary>
        /// Gets or sets ProcessAndFormData.
        /// </summary>
        [MessageHeader]
        public ImportPackageInfoResponse ProcessAndFormData { get; set; }

        /// <summary>
        /// Gets or sets SPA packaged data.
        /// </summary>
        [MessageHeader]
        public SpaPackageComparisonSummaryResponse SpaPackageData { get; set; }

        /// <summary>
        /// Gets or sets WorkAllocationData.
        /// </summary>
        [MessageHeader]
        public WorkAllocationRuleIdentityCollection WorkAllocationData { get; set; }

        /// <summary>
        /// Gets or sets AlertsData.
        /// </summary>
        [MessageHeader]
        public AlertDefinitionIdentityCollection AlertsData { get; set; }

        /// <summary>
        /// Gets or sets TargetsData.
        /// </summary>
        [MessageHeader]
        public TargetDefinitionIdentityCollection TargetsData { get; set; }

        /// <summary>
        /// Gets or sets EventsData.
        /// </summary>
        [MessageHeader]
        public EventDefinitionIdentityCollection EventsData { get; set; }

        /// <summary>
        /// Gets or sets TestSuiteData.
        /// </summary>
        [MessageHeader]
        public TestSuiteIdentityCollection TestSuiteData { get; set; }
    }
}
