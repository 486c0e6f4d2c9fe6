namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK get document destination info
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "GetDocumentDestinationInfo")]
    public class GetDocumentDestinationInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentDestinationInfo>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="GetDocumentDestinationInfo" /> class.
        /// </summary>
        public GetDocumentDestinationInfo()
            : base()
        {
            
        }

        #region Data Members

        /// <summary>
        /// Gets or sets the save location type.
        /// </summary>
        /// <value>The save location type.</value>
        [DataMember(Name = "DocumentSaveLocationType", Order = 1, IsRequired = false)]
        public short DocumentSaveLocationType { get; set; }

        /// <summary>
        /// Gets or sets the name of the target file.
        /// </summary>
        /// <value>The name of the target file.</value>
        [DataMember(Name = "TargetFileName", Order = 2, IsRequired = false)]
        public string TargetFileName { get; set; }

        /// <summary>
        /// Gets or sets the target file path.
        /// </summary>
        /// <value>The target file path.</value>
        [DataMember(Name = "TargetFilePath", Order = 3, IsRequired = false)]
        public string TargetFilePath { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        /// <value>The document id.</value>
        [DataMember(Name = "DocumentId", Order = 4, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        /// <value>The folder id.</value>
        [DataMember(Name = "FolderId", Order = 5, IsRequired = false)]
        public string FolderId { get; set; }

         /// <summary>
        /// Gets or sets a value indicating whether [checkout].
        /// </summary>
        /// <value><c>true</c> if [checkout]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Checkout", Order = 6, IsRequired = false)]
        public bool Checkout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite].
        /// </summary>
        /// <value><c>true</c> if [overwrite]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Overwrite", Order = 7, IsRequired = false)]
        public bool Overwrite { get; set; }

        #endregion

        #region IExtensibleDataObject
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// The convert to coremodel.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentDestinationInfo ConvertToCoreModel()
        {
            // The short crosses the wire and is cast to DocumentLocation here. A cast does not
            // check that the number is a defined member, so any short value, 0 included, becomes
            // an enum value.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentDestinationInfo   
            {
                DocumentSaveLocationType = this.DocumentSaveLocationType,

                TargetFileName = this.TargetFileName,

                TargetFilePath = this.TargetFilePath,

                DocumentId = this.DocumentId,

                FolderId = this.FolderId,

                Overwrite = this.Overwrite,

                Checkout = this.Checkout
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentDestinationInfo coreModelObject)
        {
            // Throws on null before any field is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Reverses the cast above. The enum is narrowed to short, so its values must fit in a
            // short to round-trip unchanged.
            this.DocumentSaveLocationType = (short)coreModelObject.DocumentSaveLocationType;

            this.TargetFileName = coreModelObject.TargetFileName;

            this.TargetFilePath = coreModelObject.TargetFilePath;

            this.DocumentId = coreModelObject.DocumentId;

            this.FolderId = coreModelObject.FolderId;

            // The booleans default to false when left out of the message, because the members are
            // not required. Overwrite and Checkout are copied independently of each other.
            this.Overwrite = coreModelObject.Overwrite;

            this.Checkout = coreModelObject.Checkout;
        }
    }
}
