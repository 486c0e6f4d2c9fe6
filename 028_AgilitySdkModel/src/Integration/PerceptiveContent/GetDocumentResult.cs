namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK get document result
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "GetDocumentResult")]
    public class GetDocumentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentResult>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="GetDocumentResult" /> class.
        /// </summary>
        public GetDocumentResult()
            : base()
        {
            // Creating DocumentData here means a new result is never null-valued.
            // ConvertFromCoreModel depends on this, because it only fills an existing
            // DocumentData.
            this.DocumentData = new DocumentIdentity();
        }

        #region Data Members

        /// <summary>
        /// Gets or sets the document data.
        /// </summary>
        /// <value>The document data.</value>
        [DataMember(Name = "DocumentData", Order = 1, IsRequired = false)]
        public DocumentIdentity DocumentData { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentResult ConvertToCoreModel()
        {
            // There is no null check; if a caller sets DocumentData to null, this line fails
            // instead of producing an empty result.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentResult
            {
                DocumentData = this.DocumentData.ConvertToCoreModel()
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.GetDocumentResult coreModelObject)
        {
            // Throws on null before DocumentData is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // If DocumentData was set to null after construction, nothing is copied and the result
            // stays empty without an error.
            if (this.DocumentData != null)
            {
                this.DocumentData.ConvertFromCoreModel(coreModelObject.DocumentData);
            }
        }
    }
}
