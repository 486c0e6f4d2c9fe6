namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;
    using Agility.Sdk.Model.AzureStorage;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// WCF Service for importing and exporting cloud storage files
    /// </summary>
    [ServiceContract]
    public interface ICloudStorageService
    {
        /// <summary>
        /// Executes the azure blob storage import activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="azureStorageImportSettings">The azure storage import settings.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AzureStorageImportOutput ExecuteAzureBlobStorageImportActivity(string sessionId, AzureStorageImportSettings azureStorageImportSettings);

        /// <summary>
        /// Executes the azure blob storage export activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="azureStorageExportSettings">The azure storage export settings.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteAzureBlobStorageExportActivity(string sessionId, AzureStorageExportSettings azureStorageExportSettings);
    }
}
