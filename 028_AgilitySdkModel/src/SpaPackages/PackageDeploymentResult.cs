namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PackageDeploymentResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeploymentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult>
    {
        /// <summary>
        /// Gets or sets the test plan outputs.
        /// </summary>
        [DataMember(Name = "TestPlanOutputs", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Test.TestPlanOutputCollection TestPlanOutputs { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult();
            if (this.TestPlanOutputs != null)
            {
                coreModelObject.TestPlanOutputs = new DalsaTix.Core.Model.Processes.Test.TestPlanOutputCollection();
                this.TestPlanOutputs.ConvertCollectionToCoreModel(coreModelObject.TestPlanOutputs);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.TestPlanOutputs != null)
            {
                this.TestPlanOutputs = new Agility.Sdk.Model.Processes.Test.TestPlanOutputCollection();
                this.TestPlanOutputs.ConvertFromCoreModel(coreModelObject.TestPlanOutputs);
            }
        }
    }
}
