namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Core.Model.DeploymentSchedules;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// ImportArtifactsResult object.
    /// </summary>
    [MessageContract]
    public class ImportArtifactsResult
    {
        /// <summary>
        /// Gets or sets ImportPackageResult.
        /// </summary>
        [MessageHeader]
        public ImportPackageResultResponse ImportPackageResult { get; set; }

        /// <summary>
        /// Gets or sets XpdlImportResult.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [MessageHeader]
        public XpdlImportErrorCollection XpdlImportErrors { get; set; }

        /// <summary>
        /// Gets or sets SpaPackageImportResult.
        /// </summary>
        [MessageHeader]
        public SpaPackageImportResultResponse SpaPackageImportResult { get; set; }

        /// <summary>
        /// Gets or sets DeploymentScheduleHistoryDetails.
        /// </summary>
        [MessageHeader]
        public DeploymentScheduleHistory DeploymentScheduleHistoryDetails { get; set; }
    }
}
