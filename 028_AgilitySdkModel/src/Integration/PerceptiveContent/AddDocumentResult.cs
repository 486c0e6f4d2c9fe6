namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK add document result
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "AddDocumentResult")]
    public class AddDocumentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentResult>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        /// <value>The document id.</value>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentResult ConvertToCoreModel()
        {
            // The SDK name DocumentId maps to PerceptiveContentDocumentId on the server side;
            // renaming either side breaks this pairing.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentResult    
            {
                PerceptiveContentDocumentId = this.DocumentId,
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.AddDocumentResult coreModelObject)
        {
            // A null source throws here and DocumentId keeps its previous value.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Reads back from the differently named server field that matches the mapping in
            // ConvertToCoreModel.
            DocumentId = coreModelObject.PerceptiveContentDocumentId;
        }
    }
}
