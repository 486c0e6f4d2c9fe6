namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ExportedProcess"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ExportedProcess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedProcess : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ExportedProcess>
    {
        /// <summary>
        /// Gets or sets the xml.
        /// </summary>
        [DataMember(Name = "Xml", Order = 1, IsRequired = false)]
        public string Xml { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "FileName", Order = 2, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 4, IsRequired = false)]
        public Int16 ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the assets.
        /// </summary>
        [DataMember(Name = "Assets", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetIdentityCollection Assets { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ExportedProcess ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ExportedProcess();
            coreModelObject.Xml = this.Xml;
            coreModelObject.FileName = this.FileName;
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;
            if (this.Assets != null)
            {
                coreModelObject.Assets = new DalsaTix.Core.Model.Assets.AssetIdentityCollection();
                this.Assets.ConvertCollectionToCoreModel(coreModelObject.Assets);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ExportedProcess coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Xml = coreModelObject.Xml;
            this.FileName = coreModelObject.FileName;
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            this.ProcessType = (Int16)coreModelObject.ProcessType;
            if (coreModelObject.Assets != null)
            {
                this.Assets = new Agility.Sdk.Model.Assets.AssetIdentityCollection();
                this.Assets.ConvertFromCoreModel(coreModelObject.Assets);
            }
        }
    }
}
