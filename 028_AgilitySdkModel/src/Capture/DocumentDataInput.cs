/*
 * Carries one document's input (raw bytes with its MIME type, runtime fields and their properties,
 * page data, page images, document type and file details) across the SDK data contract, and turns
 * it into the core model object and back. ConvertToCoreModel builds a new core object from this
 * one. ConvertFromCoreModel writes a core object's values onto this instance. Scalar and string
 * members are assigned directly. Nested identities and collections are converted only when they
 * are non-null, by handing the work to their own conversion methods.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentDataInput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentDataInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentDataInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentDataInput>
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [DataMember(Name = "Data", Order = 1, IsRequired = false)]
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 2, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the runtime fields.
        /// </summary>
        [DataMember(Name = "RuntimeFields", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.RuntimeFieldCollection RuntimeFields { get; set; }

        /// <summary>
        /// Gets or sets the page data list.
        /// </summary>
        [DataMember(Name = "PageDataList", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PageDataCollection PageDataList { get; set; }

        /// <summary>
        /// Gets or sets the document type identity.
        /// </summary>
        [DataMember(Name = "DocumentTypeIdentity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the page images.
        /// </summary>
        [DataMember(Name = "PageImages", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PageImageDataCollection PageImages { get; set; }

        /// <summary>
        /// Gets or sets the runtime field properties.
        /// </summary>
        [DataMember(Name = "RuntimeFieldProperties", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldPropertiesCollection RuntimeFieldProperties { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        [DataMember(Name = "FilePath", Order = 8, IsRequired = false)]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the variant name.
        /// </summary>
        [DataMember(Name = "VariantName", Order = 9, IsRequired = false)]
        public string VariantName { get; set; }

        /// <summary>
        /// Gets or sets the split tiff.
        /// </summary>
        [DataMember(Name = "SplitTiff", Order = 10, IsRequired = false)]
        public bool SplitTiff { get; set; }

        /// <summary>
        /// Gets or sets the is quick capture document.
        /// </summary>
        [DataMember(Name = "IsQuickCaptureDocument", Order = 11, IsRequired = false)]
        public bool IsQuickCaptureDocument { get; set; }

        /// <summary>
        /// Gets or sets the source file id.
        /// </summary>
        [DataMember(Name = "SourceFileId", Order = 12, IsRequired = false)]
        public string SourceFileId { get; set; }

        /// <summary>
        /// DataContractSerializer keeps contract members it does not recognise here and writes them
        /// back when serializing; neither conversion method below carries this value to or from the
        /// core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentDataInput ConvertToCoreModel()
        {
            // A fresh core object is built on every call, so a member skipped below keeps whatever
            // default the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentDataInput();
            coreModelObject.Data = this.Data;
            coreModelObject.MimeType = this.MimeType;
            // A null SDK collection is not turned into an empty core one; the core member is
            // simply never assigned.
            if (this.RuntimeFields != null)
            {
                // The target collection has to exist before the next call, because the SDK
                // collection fills the instance it is given rather than returning a new one.
                coreModelObject.RuntimeFields = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
                // Each element of the SDK collection is converted into the core collection just
                // created.
                this.RuntimeFields.ConvertCollectionToCoreModel(coreModelObject.RuntimeFields);
            }
            if (this.PageDataList != null)
            {
                coreModelObject.PageDataList = new DalsaTix.Core.Model.Capture.PageDataCollection();
                this.PageDataList.ConvertCollectionToCoreModel(coreModelObject.PageDataList);
            }
            if (this.DocumentTypeIdentity != null)
            {
                // Unlike the collections, the identity's converter builds and returns its own core
                // object, so nothing is created here first.
                coreModelObject.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }
            if (this.PageImages != null)
            {
                // Same create-then-fill order as the runtime fields: the SDK page image collection
                // fills this new core collection.
                coreModelObject.PageImages = new DalsaTix.Core.Model.Capture.PageImageDataCollection();
                this.PageImages.ConvertCollectionToCoreModel(coreModelObject.PageImages);
            }
            if (this.RuntimeFieldProperties != null)
            {
                // Created and filled in the same way as the other collections, keeping null and
                // empty apart on the core side.
                coreModelObject.RuntimeFieldProperties = new DalsaTix.Core.Model.Capture.FieldPropertiesCollection();
                this.RuntimeFieldProperties.ConvertCollectionToCoreModel(coreModelObject.RuntimeFieldProperties);
            }
            // Strings and flags are passed through unchanged, including null strings.
            coreModelObject.FilePath = this.FilePath;
            coreModelObject.VariantName = this.VariantName;
            coreModelObject.SplitTiff = this.SplitTiff;
            coreModelObject.IsQuickCaptureDocument = this.IsQuickCaptureDocument;
            coreModelObject.SourceFileId = this.SourceFileId;
            // Returns the new core object, which the caller owns.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentDataInput coreModelObject)
        {
            // The check runs before any member is assigned, so if it rejects the argument this
            // object has not been changed at all.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Data and MimeType are taken over together, so they stay as the core object had them.
            this.Data = coreModelObject.Data;
            this.MimeType = coreModelObject.MimeType;
            // When the core member is null this branch is skipped and the current value is kept,
            // not cleared. For example, if an instance is filled from a document with three page
            // images and then filled again from one whose PageImages is null, it still holds the
            // three images.
            if (coreModelObject.RuntimeFields != null)
            {
                // A new SDK collection replaces any existing one before it is filled, so elements
                // from an earlier fill are not merged with the new ones.
                this.RuntimeFields = new Agility.Sdk.Model.Capture.RuntimeFieldCollection();
                this.RuntimeFields.ConvertFromCoreModel(coreModelObject.RuntimeFields);
            }
            if (coreModelObject.PageDataList != null)
            {
                this.PageDataList = new Agility.Sdk.Model.Capture.PageDataCollection();
                this.PageDataList.ConvertFromCoreModel(coreModelObject.PageDataList);
            }
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                // The SDK identity is created first and then fills itself from the core identity,
                // the reverse of the return-style conversion used in ConvertToCoreModel.
                this.DocumentTypeIdentity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
            if (coreModelObject.PageImages != null)
            {
                this.PageImages = new Agility.Sdk.Model.Capture.PageImageDataCollection();
                this.PageImages.ConvertFromCoreModel(coreModelObject.PageImages);
            }
            if (coreModelObject.RuntimeFieldProperties != null)
            {
                this.RuntimeFieldProperties = new Agility.Sdk.Model.Capture.FieldPropertiesCollection();
                this.RuntimeFieldProperties.ConvertFromCoreModel(coreModelObject.RuntimeFieldProperties);
            }
            // Unlike the guarded members above, these are always overwritten, so a null core
            // string clears an earlier value here.
            this.FilePath = coreModelObject.FilePath;
            this.VariantName = coreModelObject.VariantName;
            this.SplitTiff = coreModelObject.SplitTiff;
            this.IsQuickCaptureDocument = coreModelObject.IsQuickCaptureDocument;
            // Nothing is returned; the caller reads the filled values from this same instance.
            this.SourceFileId = coreModelObject.SourceFileId;
        }
    }
}
