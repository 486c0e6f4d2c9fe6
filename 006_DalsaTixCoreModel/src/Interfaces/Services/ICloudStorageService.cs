using DalsaTix.Core.Model.AzureStorage;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the cloud storage service.
    /// </summary>
    [ServiceContract]
    public interface ICloudStorageService
    {
        /// <summary>
        /// Invokes the azure blob storage import activity.
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="azureStorageImportSettings">The azure storage import setttings.</param>
        /// <returns>The azure storage import output.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AzureStorageImportOutput ExecuteAzureBlobStorageImportActivity(string sessionId, AzureStorageImportSettings azureStorageImportSettings);

        /// <summary>
        /// Invokes the azure blob storage export activity
        /// </summary>
        /// <param name="sessionId">The client session id.</param>
        /// <param name="azureStorageExportSettings">The azure storage export settings.</param>
        /// <returns>The message.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteAzureBlobStorageExportActivity(string sessionId, AzureStorageExportSettings azureStorageExportSettings);
    }
}
