using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the interface for built-in service to use Galtarix Cloud Extract.
    /// </summary>
    [ServiceContract]
    public interface ICloudExtractService
    {
        /// <summary>
        /// Generates secret that is used for extracting document using Cloud Extract.
        /// </summary>
        /// <param name="encryptedCustomerLicenseData">The customer license data.</param>
        /// <param name="licenseSerialNumber">The license serial number of a site that has Extract capabilities.</param>
        /// <returns>The generated secret.</returns>
        /// <remarks>
        /// If an exception occurs while attempting to generate the secret, a fault will occur. 
        /// The exception will contain a detailed description and will include all available details from the fault in the fault exception type provided.
        ///  </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GenerateSecret(string encryptedCustomerLicenseData, string licenseSerialNumber);

        /// <summary>
        /// Extracts the document.
        /// </summary>
        /// <param name="extractDocumentDetails">The parameters required to extract the document.</param>
        /// <param name="formDataMultipart">The form data multipart string construction.</param>
        /// <param name="hashedExtractDocumentInputDataMultipart">The multipart containing the extract document input data along with its hash</param>
        /// <returns>The extracted data in form of fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuntimeField2Collection ExtractDocument(ExtractDocumentDetails extractDocumentDetails, string formDataMultipart, string hashedExtractDocumentInputDataMultipart);

        /// <summary>
        /// Gets the document types and the fields available in each type.
        /// </summary>
        /// <param name="licenseSerialNumber">The license serial number of current site.</param>
        /// <param name="advancedPremium">true if advanced premium services are to be used, otherwise false.</param>
        /// <returns>The document type info collection.</returns>
        /// <example>
        /// [ {
        ///   "DocumentTypeInfoCollection": {
        ///     "Name": "string",
        ///     "Classification": "string",
        ///     "Fields": [ {
        ///       "Name": "string"
        ///     } ]
        ///   }
        /// } ]
        /// </example>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeInfoCollection GetDocumentTypesAndFields(string licenseSerialNumber, bool advancedPremium);

        /// <summary>
        /// Deletes a Cloud Extract secret.
        /// </summary>
        /// <param name="adminAPIKey">The admin API key.</param>
        /// <param name="licenseSerialNumber">The license serial number of the site that uses Extract capabilities.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSecret(string adminAPIKey, string licenseSerialNumber);
    }
}
