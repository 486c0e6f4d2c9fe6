namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentIdentity>
    {
        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 2, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentIdentity();
            coreModelObject.DocumentId = this.DocumentId;
            coreModelObject.FolderId = this.FolderId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DocumentId = coreModelObject.DocumentId;
            this.FolderId = coreModelObject.FolderId;
        }
    }
}
