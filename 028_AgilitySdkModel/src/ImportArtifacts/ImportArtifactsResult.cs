/*
 * Converts an import result between the SDK data contract and the core model. It carries three
 * optional parts: the package import result, the SPA package import result and the deployment
 * schedule history details. Each part is converted by its own type's conversion methods. In both
 * directions a part is converted only when it is non-null on the source side; otherwise the
 * target's member is left as it was.
 */
namespace Agility.Sdk.Model.ImportArtifacts
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportArtifactsResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportArtifactsResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult>
    {
        /// <summary>
        /// Gets or sets the import package result.
        /// </summary>
        [DataMember(Name = "ImportPackageResult", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Package.ImportPackageResultResponse ImportPackageResult { get; set; }

        /// <summary>
        /// Gets or sets the spa package import result.
        /// </summary>
        [DataMember(Name = "SpaPackageImportResult", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.SpaPackages.SpaPackageImportResultResponse SpaPackageImportResult { get; set; }

        /// <summary>
        /// Gets or sets the deployment schedule history details.
        /// </summary>
        [DataMember(Name = "DeploymentScheduleHistoryDetails", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.DeploymentSchedules.DeploymentScheduleHistory DeploymentScheduleHistoryDetails { get; set; }

        /// <summary>
        /// Keeps data members that arrive in a message but are not declared on this contract, so
        /// they can be written back out by the data contract serializer.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult ConvertToCoreModel()
        {
            // Each call builds a fresh core object, so parts that are null here stay at the core
            // type's defaults.
            var coreModelObject = new DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult();
            // Guards each nested conversion, since calling ConvertToCoreModel on a null part would
            // throw.
            if (this.ImportPackageResult != null)
            {
                coreModelObject.ImportPackageResult = this.ImportPackageResult.ConvertToCoreModel();
            }
            if (this.SpaPackageImportResult != null)
            {
                coreModelObject.SpaPackageImportResult = this.SpaPackageImportResult.ConvertToCoreModel();
            }
            if (this.DeploymentScheduleHistoryDetails != null)
            {
                coreModelObject.DeploymentScheduleHistoryDetails = this.DeploymentScheduleHistoryDetails.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult coreModelObject)
        {
            // The argument is checked for null before any of its parts are read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills this instance in place, so a part that is already set here and null in the
            // core object keeps its old SDK value.
            if (coreModelObject.ImportPackageResult != null)
            {
                // A new SDK object is created instead of reusing the current one, so values from
                // an earlier conversion are not mixed with this one.
                this.ImportPackageResult = new Agility.Sdk.Model.Package.ImportPackageResultResponse();
                this.ImportPackageResult.ConvertFromCoreModel(coreModelObject.ImportPackageResult);
            }
            if (coreModelObject.SpaPackageImportResult != null)
            {
                this.SpaPackageImportResult = new Agility.Sdk.Model.SpaPackages.SpaPackageImportResultResponse();
                this.SpaPackageImportResult.ConvertFromCoreModel(coreModelObject.SpaPackageImportResult);
            }
            if (coreModelObject.DeploymentScheduleHistoryDetails != null)
            {
                this.DeploymentScheduleHistoryDetails = new Agility.Sdk.Model.DeploymentSchedules.DeploymentScheduleHistory();
                this.DeploymentScheduleHistoryDetails.ConvertFromCoreModel(coreModelObject.DeploymentScheduleHistoryDetails);
            }
        }
    }
}
