namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Processes.ProcessExportOptions"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "ProcessExportOptions2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessExportOptions2 : Agility.Sdk.Model.Processes.ProcessExportOptions
    {
        /// <summary>
        /// Gets or sets whether the extraction and classification data (document groups and folder
        /// types) is exported with the process.
        /// </summary>
        [DataMember(Name = "ExportExtractionClassificationData", Order = 1, IsRequired = false)]
        public bool ExportExtractionClassificationData { get; set; }

        public override DalsaTix.Core.Model.Processes.ProcessExportOptions ConvertToCoreModel()
        {
            var coreModelObject = base.ConvertToCoreModel();
            coreModelObject.ExportExtractionClassificationData = this.ExportExtractionClassificationData;
            return coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessExportOptions coreModelObject)
        {
            base.ConvertFromCoreModel(coreModelObject);
            this.ExportExtractionClassificationData = coreModelObject.ExportExtractionClassificationData;
        }
    }
}
