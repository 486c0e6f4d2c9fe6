namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK delete document result
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "DeleteDocumentResult")]
    public class DeleteDocumentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.DeleteDocumentResult>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>The error code.</value>
        [DataMember(Name = "ErrorCode", Order = 1, IsRequired = false)]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>The error description.</value>
        [DataMember(Name = "ErrorMessage", Order = 2, IsRequired = false)]
        public string ErrorMessage { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.DeleteDocumentResult ConvertToCoreModel()
        {
            // Builds a fresh server-side result each call, so later edits to this SDK object do
            // not reach the returned instance. ExtensionData is not carried across; unknown
            // members received over the wire stop here.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.DeleteDocumentResult    
            {
                ErrorCode = this.ErrorCode,
                ErrorMessage = this.ErrorMessage,
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.DeleteDocumentResult coreModelObject)
        {
            // Throws before any field is touched, so a null argument leaves this object unchanged
            // rather than half-filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both fields are copied as they stand, including null; a null code passes through and
            // is not replaced with an empty string.
            ErrorCode = coreModelObject.ErrorCode;

            ErrorMessage = coreModelObject.ErrorMessage;
        }
    }
}
