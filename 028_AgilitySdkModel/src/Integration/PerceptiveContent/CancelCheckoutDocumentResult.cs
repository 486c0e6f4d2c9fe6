namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The s d k cancel document result
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CancelCheckoutDocumentResult")]
    public class CancelCheckoutDocumentResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentResult>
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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentResult ConvertToCoreModel()
        {
            // Maps the two error fields one to one into a new server-side object. ExtensionData
            // stays behind on the SDK side and is not forwarded.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentResult    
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CancelCheckoutDocumentResult coreModelObject)
        {
            // Rejects a null source up front, so neither error field is overwritten when the
            // argument is missing.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null or empty values are copied unchanged; no default is put in for a missing code
            // or message.
            ErrorCode = coreModelObject.ErrorCode;

            ErrorMessage = coreModelObject.ErrorMessage;
        }
    }
}
