using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Rest.Capture
{
    /// <summary>
    /// An alternative to a field's value and its confidence
    /// </summary>
    [DataContractAttribute(Name = "FieldAlternative")]
    public class FieldAlternative
    {
        /// <summary>
        /// Gets or sets the page index that contains the value
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets a double that represents the rough confidence from 0.00 to 1.00 that the value is correct
        /// </summary>
        [DataMember]
        public double Confidence { get; set; }

        /// <summary>
        /// Gets or sets the text alternative
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the height of the alternative's target on the page
        /// </summary>
        [DataMember]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the distance of the value from the left of the page at 100 dpi
        /// </summary>
        [DataMember]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the distance of the value from the top of the page at 100 dpi
        /// </summary>
        [DataMember]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets The width of the alternative's target on the page
        /// </summary>
        [DataMember]
        public int Width { get; set; }

        /// <summary>
        /// Converts from a Gateway SDK Model object to a REST SDK data contract.
        /// </summary>
        /// <param name="sdkFieldAlternative2"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.FieldAlternative2 sdkFieldAlternative2)
        {
            // Copies geometry, page index, confidence and text from the server-side
            // FieldAlternative2 into this contract; nothing is scaled or validated.
            ArgumentValidator.ValidateForNotNull("sdkFieldAlternative2", sdkFieldAlternative2);

            this.Width = sdkFieldAlternative2.Width;
            this.Left = sdkFieldAlternative2.Left;
            this.Confidence = sdkFieldAlternative2.Confidence;
            this.Height = sdkFieldAlternative2.Height;
            this.PageIndex = sdkFieldAlternative2.PageIndex;
            this.Top = sdkFieldAlternative2.Top;
            this.Text = sdkFieldAlternative2.Text;
        }
    }

    /// <summary>
    /// A collection of FieldAlternatives
    /// </summary>
    [CollectionDataContract(Name = "FieldAlternativeCollection")]
    public class FieldAlternativeCollection : BaseCollection<FieldAlternative>
    {
        /// <summary>
        /// Converts from a gateway-sdk model object to a REST SDK data contract
        /// </summary>
        /// <param name="sdkFieldAlternative"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.FieldAlternative2Collection sdkFieldAlternative)
        {
            // A null collection throws. Items are appended in source order after any already
            // present.
            ArgumentValidator.ValidateForNotNull("sdkFieldAlternative", sdkFieldAlternative);

            foreach(Agility.Sdk.Model.Capture.FieldAlternative2 fieldAlternative in sdkFieldAlternative)
            {
                FieldAlternative alternative = new FieldAlternative();
                alternative.ConvertToRestSdk(fieldAlternative);
                this.Add(alternative);
            }
        }
    }

    /// <summary>
    /// Definition of a new document.
    /// </summary>
    [DataContract(Name = "NewDocument2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewDocument2
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public NewDocument2()
        {
            // Every string defaults to empty so that optional document details are sent as empty
            // strings rather than null. RuntimeFields and FieldsToReturn stay null and
            // ReturnAllFields is false unless set.
            this.MimeType = string.Empty;
            this.FolderId = string.Empty;
            this.DocumentTypeId = string.Empty;
            this.FolderTypeId = string.Empty;
            this.Base64Data = string.Empty;
            this.DocumentTypeName = string.Empty;
            this.DocumentGroupId = string.Empty;
            this.DocumentGroupName = string.Empty;
        }

        ///<summary>
        /// Gets or sets the new document's mimeType.
        ///</summary>
        [DataMember]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets a collection of runtimeFields for the new document.
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }

        /// <summary>
        /// Gets or sets the folder identifier to be used when adding the new document to a new or existing folder.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the new document's document type identifier.
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the new document's folder type identifier.
        /// </summary>
        [DataMember]
        public string FolderTypeId { get; set; }

        /// <summary>
        /// Gets or sets the new document's base64 data (encoded document content).
        /// </summary>
        [DataMember]
        public string Base64Data { get; set; }

        /// <summary>
        /// Gets or sets an array of document fields to include in the response
        /// </summary>
        [DataMember]
        public RuntimeFieldToReturnCollection FieldsToReturn { get; set; }

        /// <summary>
        /// Gets or sets whether to return all document fields
        /// </summary>
        [DataMember]
        public bool ReturnAllFields { get; set; }

        /// <summary>
        /// Gets or sets the DocumentType's name
        /// </summary>
        [DataMember]
        public string DocumentTypeName { get; set; }

        /// <summary>
        /// Gets or sets the new document's document group identifier.
        /// </summary>
        [DataMember]
        public string DocumentGroupId { get; set; }

        /// <summary>
        /// Gets or sets the new document's document group name.
        /// </summary>
        [DataMember]
        public string DocumentGroupName { get; set; }
    }

}
