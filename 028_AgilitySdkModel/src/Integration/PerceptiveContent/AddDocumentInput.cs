/*
 * Describes a request to add a document. It covers where the source comes from, the destination
 * drawer and folder, the document type and name, two property collections, and the version-control
 * and overwrite options. ConvertToCoreModel copies each field into a new core object, converts the
 * nested SourceDocument and fills the property collections the core object already holds.
 * ConvertFromCoreModel does the reverse and builds fresh nested SDK objects only for the parts the
 * core object supplies.
 */
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    [DataContract(Name = "AddDocumentInput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AddDocumentInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentInput>
    {
        /// <summary>
        /// The location codes and VersionControl are shorts on the wire. The core side takes them
        /// without a cast in ConvertToCoreModel, but ConvertFromCoreModel needs an explicit short
        /// cast to bring them back.
        /// </summary>
        [DataMember(Name = "DocumentSourceLocation", Order = 1, IsRequired = false)]
        public short DocumentSourceLocation { get; set; }

        [DataMember(Name = "SourceDocument", Order = 2, IsRequired = false)]
        public SourceDocument SourceDocument { get; set; }

        [DataMember(Name = "DestinationLocation", Order = 3, IsRequired = false)]
        public short DestinationLocation { get; set; }

        [DataMember(Name = "DrawerName", Order = 4, IsRequired = false)]
        public string DrawerName { get; set; }

        [DataMember(Name = "FolderId", Order = 5, IsRequired = false)]
        public string FolderId { get; set; }

        [DataMember(Name = "DocumentTypeName", Order = 6, IsRequired = false)]
        public string DocumentTypeName { get; set; }

        [DataMember(Name = "DocumentProperties", Order = 7, IsRequired = false)]
        public IntegrationDataCollection DocumentProperties { get; set; }

        [DataMember(Name = "CustomProperties", Order = 8, IsRequired = false)]
        public IntegrationDataCollection CustomProperties { get; set; }

        [DataMember(Name = "VersionControl", Order = 9, IsRequired = false)]
        public short VersionControl { get; set; }

        [DataMember(Name = "CaptureProfileId", Order = 10, IsRequired = false)]
        public string CaptureProfileId { get; set; }

        [DataMember(Name = "Overwrite", Order = 11, IsRequired = false)]
        public bool Overwrite { get; set; }

        [DataMember(Name = "DocumentName", Order = 12, IsRequired = false)]
        public string DocumentName { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        public DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentInput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentInput();

            coreModelObject.DocumentSourceLocation = DocumentSourceLocation;
            // SourceDocument is optional; when it is null, the core object's SourceDocument is not
            // assigned.
            if (this.SourceDocument != null)
                coreModelObject.SourceDocument = this.SourceDocument.ConvertToCoreModel();
            coreModelObject.DestinationLocation = DestinationLocation;
            coreModelObject.DrawerName = DrawerName;
            coreModelObject.FolderId = FolderId;
            // The SDK name DocumentTypeName maps to the core property DocumentType. Because the
            // names differ, a rename on either side must update both conversion methods.
            coreModelObject.DocumentType = DocumentTypeName;

            // Both property collections are converted into the collections the core object already
            // holds, with no new ones assigned. The result therefore depends on the core type
            // having created those collections.
            if (DocumentProperties != null)
                DocumentProperties.ConvertCollectionToCoreModel( coreModelObject.DocumentProperties );

            if (CustomProperties != null)
                CustomProperties.ConvertCollectionToCoreModel( coreModelObject.CustomProperties) ;

            coreModelObject.VersionControl = VersionControl;
            coreModelObject.CaptureProfileId = CaptureProfileId;
            coreModelObject.Overwrite = Overwrite;
            coreModelObject.DocumentName = DocumentName;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentInput coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentSourceLocation = (short)coreModelObject.DocumentSourceLocation;
            // Nested objects are rebuilt only when the core side has them. Otherwise this instance
            // keeps its current SourceDocument and property collections, which for a new instance
            // means null.
            if (coreModelObject.SourceDocument != null)
            {
                this.SourceDocument = new SourceDocument();
                this.SourceDocument.ConvertFromCoreModel(coreModelObject.SourceDocument);
            }
            this.DestinationLocation = (short)coreModelObject.DestinationLocation;
            this.DrawerName = coreModelObject.DrawerName;
            this.FolderId = coreModelObject.FolderId;
            this.DocumentTypeName = coreModelObject.DocumentType;

            if (coreModelObject.DocumentProperties != null)
            {
                // A new SDK collection replaces any earlier one, so items from a previous
                // conversion are never merged in.
                this.DocumentProperties = new IntegrationDataCollection();
                this.DocumentProperties.ConvertFromCoreModel(coreModelObject.DocumentProperties);
            }
            if (coreModelObject.CustomProperties != null)
            {
                this.CustomProperties = new IntegrationDataCollection();
                this.CustomProperties.ConvertFromCoreModel(coreModelObject.CustomProperties);
            }

            this.VersionControl = (short)coreModelObject.VersionControl;
            this.CaptureProfileId = coreModelObject.CaptureProfileId;
            this.Overwrite = coreModelObject.Overwrite;
            this.DocumentName = coreModelObject.DocumentName;
        }
        #endregion
    }
}
