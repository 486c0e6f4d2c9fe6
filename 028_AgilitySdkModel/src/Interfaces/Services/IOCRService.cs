/*
 * Declares the WCF contract for adding, updating, deleting and reading OCR provider definitions.
 * Each call takes a session identifier first and may return a CustomExceptionDetail fault, and
 * single providers are addressed through OCRProviderIdentity.
 */
using System.ServiceModel;
using Agility.Sdk.Model.Integration.OCR;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IOCRService",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IOCRService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddOCRProvider(string sessionId, OCRProvider OCRProvider);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateOCRProvider(string sessionId, OCRProvider OCRProvider);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProvider GetOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProviderCollection GetOCRProviders(string sessionId);

        /// <summary>
        /// Takes the same inputs and returns the same type as GetOCRProvider; the two are separate
        /// operations distinguished only by name, so any difference between them lies in the
        /// service implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRProvider GetOCRProviderForExtraction(string sessionId, OCRProviderIdentity providerIdentity);
    }
}
