namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDocumentPackageConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDocumentPackageConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration>
    {
        /// <summary>
        /// Gets or sets the document template.
        /// </summary>
        [DataMember(Name = "DocumentTemplate", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentity DocumentTemplate { get; set; }

        /// <summary>
        /// Gets or sets the target process.
        /// </summary>
        [DataMember(Name = "TargetProcess", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity TargetProcess { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 3, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration();
            if (this.DocumentTemplate != null)
            {
                coreModelObject.DocumentTemplate = this.DocumentTemplate.ConvertToCoreModel();
            }
            if (this.TargetProcess != null)
            {
                coreModelObject.TargetProcess = this.TargetProcess.ConvertToCoreModel();
            }
            coreModelObject.FolderId = this.FolderId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDocumentPackageConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.DocumentTemplate != null)
            {
                this.DocumentTemplate = new Agility.Sdk.Model.Integration.CCM.CCMDocumentTemplateIdentity();
                this.DocumentTemplate.ConvertFromCoreModel(coreModelObject.DocumentTemplate);
            }
            if (coreModelObject.TargetProcess != null)
            {
                this.TargetProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.TargetProcess.ConvertFromCoreModel(coreModelObject.TargetProcess);
            }
            this.FolderId = coreModelObject.FolderId;
        }
    }
}
