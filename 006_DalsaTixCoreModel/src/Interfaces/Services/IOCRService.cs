using DalsaTix.Core.Model.Integration.OCR;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Collections.Generic;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service contract for OCR providers, exposed over WCF. Every operation takes the session
    /// identifier first and declares CustomExceptionDetail as its fault contract, so clients can
    /// catch a typed fault from any of them. This includes GetOCRProviderForExtraction, even though
    /// its summary lists no exception. The maskPasword flag on GetOCRProvider lets the same
    /// operation serve callers that must not receive the stored password. Keep the flag in place
    /// when changing that signature, because WCF matches parameters by position and name, not by
    /// meaning.
    /// </summary>
    [ServiceContract]
    public interface IOCRService
    {
        /// <summary>
        /// Adds an OCR Provider.
        /// </summary>
        /// <param name="OCRProvider">The Provider information.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddOCRProvider(string sessionId, OCRProvider OCRProvider);


        /// <summary>
        /// Update an OCR Provider.
        /// </summary>
        /// <param name="OCRProvider">The Provider information.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateOCRProvider(string sessionId, OCRProvider OCRProvider);

        /// <summary>
        /// Deletes the OCR Provider.
        /// </summary>
        /// <param name="OCRProviderIdentity">The Provider identity.</param>
        /// <returns>void.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity);


        /// <summary>
        /// Gets an OCR provider information.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="OCRProviderIdentity">The Provider identity.</param>
        /// <param name="maskPasword">Whether to mask the password.</param>
        /// <returns>OCR provider.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProvider GetOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity, bool maskPasword);

        /// <summary>
        /// Gets a list of OCR provider information.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <returns>List of OCR provider.</returns>
        /// <exception cref="CustomException">CustomExceptionDetail</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProviderCollection GetOCRProviders(string sessionId);

        /// <summary>
        /// Retrieves the OCR Provider for extraction.
        /// </summary>
        /// <param name="sessionId">The identifier which represents the session.</param>
        /// <param name="providerIdentity">The Provider identity.</param>
        /// <returns>OCR provider.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProvider GetOCRProviderForExtraction(string sessionId, OCRProviderIdentity providerIdentity);
    }
}
