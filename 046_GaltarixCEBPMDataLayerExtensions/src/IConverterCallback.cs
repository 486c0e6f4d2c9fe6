using Api = Galtarix.CEBPM.DataLayer.Api;
using System;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// Used to get missing information during an XML import.
    /// </summary>
    public interface IConverterCallback
    {
        /// <summary>
        /// Information to create new IDocument object
        /// </summary>
        /// <param name="documentTypeId">The document type ID to lookup the document group information.</param>
        /// <param name="documentTypeVersion">The document type version.</param>
        /// <returns>Information to create a new IDocument object.</returns>
        Api.DocumentGroupInfo GetDocumentGroupInfo(string documentTypeId, double documentTypeVersion);

        /// <summary>
        /// Returns the xml data for the given document type.
        /// </summary>
        /// <param name="documentTypeName">The document type name (from document type XML)</param>
        /// <returns>The document type XML</returns>
        /// <exception cref="Galtarix.CEBPM.DataLayer.XmlException">
        /// If the document type could not be found or had XML issues. Inner exception has the actual reason.
        /// </exception>
        string GetDocumentTypeXml(string documentTypeName);

        /// <summary>
        /// Returns the default value to the lookupid.
        /// This is used, when lookup is defined as non-sync on remaining fields.
        /// </summary>
        /// <param name="lookupId">The lookup id of the field to be looked up</param>
        /// <returns>The lookup default value.</returns>
        string GetLookupDefaultValue(string lookupId);

        /// <summary>
        /// Calls the IRepository->PayLicense method.
        /// </summary>
        /// <param name="pageGuid">The guid to pay license for.</param>
        /// <param name="licenseId">The license id</param>
        /// <param name="volumeCount">Always 1.</param>
        /// <seealso cref="Galtarix.CEBPM.DataLayer.Api.IRepository.PayLicense"/>
        /// <remarks>
        /// This method is only called for the NFR image feature, but only if it is used after initial page attach, like rotation syncing.
        /// License selection priority: 3it feature, 3rf3 feature, BCR feature, NFR feature
        /// </remarks>
        void PayLicense(Guid pageGuid, int licenseId, int volumeCount);

        /// <summary>
        /// Called when a feature has been used for the given document.
        /// </summary>
        /// <param name="documentGuid">The document guid that the feature was used for.</param>
        /// <param name="featureId">The feature id</param>
        /// <param name="featureName">The feature name</param>
        /// <seealso cref="Galtarix.CEBPM.DataLayer.Api.IRepository.PayLicense"/>
        void UsedFeature(Guid documentGuid, int featureId, string featureName);

        /// <summary>
        /// Called when a 3rd party classifier has extracted a document type
        /// </summary>
        /// <param name="documentGuid">The document guid of the extracted document</param>
        /// <param name="documentTypeName">The document type name that the document was classified to.</param>
        /// <remarks>
        /// This will e.g. activate the correct field sets for the given document.
        /// </remarks>
        void PredefinedDocumentTypeExtracted(Guid documentGuid, string documentTypeName);

        /// <summary>
        /// Called when an image has been rotated.
        /// </summary>
        /// <param name="page">The page where rotation is done.</param>
        /// <param name="rotation">The new rotation value</param>
        void RotationChanged(Api.IExtendedData page, Api.RotationType rotation);
    }
}
