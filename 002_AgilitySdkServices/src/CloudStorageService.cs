/*
 * Exposes cloud storage import and export by forwarding each request to a core cloud storage
 * service over a channel. Each method first checks its settings argument. It then opens a channel
 * factory from CoreServicesCommunicator in a using block, so the factory is disposed when the call
 * ends. Inside that block it converts the SDK settings to the core model, calls the proxy and maps
 * the result back. Any exception raised along the way, including a failed argument check, is
 * rethrown as the fault built by ExceptionHandler.ProcessExceptionAsFault.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.AzureStorage;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using System;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents the cloud storage service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CloudStorageService : DefaultServiceBehavior, ICloudStorageService
    {
        /// <summary>
        /// Executes the azure blob storage import activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="azureStorageImportSettings">The azure storage import settings.</param>
        /// <returns>The import output.</returns>
        public AzureStorageImportOutput ExecuteAzureBlobStorageImportActivity(string sessionId, AzureStorageImportSettings azureStorageImportSettings)
        {
            try
            {
                // A null settings object fails here, inside the try block, so the caller receives
                // the processed fault rather than the raw validation exception.
                ArgumentValidator.ValidateForNotNull("azureStorageImportSettings", azureStorageImportSettings);
                // This stays null when the core service returns no output. In that case the method
                // returns null, not an empty output object.
                AzureStorageImportOutput blobUploadOutput = null;
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICloudStorageService> factory = CoreServicesCommunicator.CreateCoreCloudStorageServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICloudStorageService proxy = factory.CreateChannel();
                    // Conversion happens inside the try and using blocks, so a conversion failure
                    // is also turned into a fault, and the factory is still disposed.
                    DalsaTix.Core.Model.AzureStorage.AzureStorageImportSettings azureStorageImportSettingsCore = azureStorageImportSettings.ConvertToCoreModel();
                    // Only the settings object is validated by this method; sessionId is forwarded
                    // to the core service exactly as received.
                    DalsaTix.Core.Model.AzureStorage.AzureStorageImportOutput blobUploadOutputCore = proxy.ExecuteAzureBlobStorageImportActivity(sessionId: sessionId, azureStorageImportSettings: azureStorageImportSettingsCore);
                    if (blobUploadOutputCore != null)
                    {
                        blobUploadOutput = new AzureStorageImportOutput();
                        // The core output is copied into a fresh SDK object, so the caller never
                        // holds a core model instance.
                        blobUploadOutput.ConvertFromCoreModel(coreModelObject: blobUploadOutputCore);
                    }
                }
                return blobUploadOutput;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }

        /// <summary>
        /// Executes the azure blob storage export activity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="azureStorageExportSettings">The azure storage export settings.</param>
        /// <returns>The folder id of the newly created folder.</returns>
        public String ExecuteAzureBlobStorageExportActivity(string sessionId, AzureStorageExportSettings azureStorageExportSettings)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("azureStorageExportSettings", azureStorageExportSettings);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICloudStorageService> factory = CoreServicesCommunicator.CreateCoreCloudStorageServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICloudStorageService proxy = factory.CreateChannel();
                    DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings azureStorageExportSettingsCore = azureStorageExportSettings.ConvertToCoreModel();
                    // The folder id returned by the core call is stored on the caller's own
                    // settings object, so the argument is changed as a side effect. The return
                    // below reads that value back after the factory has been disposed.
                    azureStorageExportSettings.FolderId = proxy.ExecuteAzureBlobStorageExportActivity(sessionId: sessionId, azureStorageExportSettings: azureStorageExportSettingsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
            return azureStorageExportSettings.FolderId;
        }
    }
}
