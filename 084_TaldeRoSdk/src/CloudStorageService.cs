namespace TaldeRo.Sdk
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.AzureStorage;
    using Agility.Sdk.Model.Factories;
    using System.Security;
    using System.Security.Permissions;
    using System.ServiceModel.Channels;
    
    
    /// <summary>
    /// This class is a wrapper for blob storage import and export activities. Each call blocks
    /// until the server finishes the activity.
    /// </summary>
    public class CloudStorageService
    {
        
        /// <summary>
        /// A null binding is passed on to the factory creator as it is.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// The protocol is set before any storage call can be made through this instance.
        /// </summary>
        public CloudStorageService()
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }
        
        /// <summary>
        /// Both constructors set the protocol first.
        /// </summary>
        public CloudStorageService(Binding binding)
        {
            // This call ensures that security protocol is explicitly set as TLS1.2 for the SDK consumers.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // Both storage methods reuse this binding.
            this.binding = binding;
        }
        
        /// <summary>
        ///     The AzureBlobStorageImport web method
        /// </summary>
        
        /// <remarks>
        ///     <para>
        ///         AzureBlobStorageImport imports content from given storage account. The
        ///         AzureBlobStorageImport returns the count of documents imported to content server.
        ///     </para>
        /// </remarks>
        
        /// <param name="sessionId">Session identifier allocated to session with server</param>
        /// <param name="azureStorageImportSettings">Settings required for azure blob storage import activity execution.</param>
        
        /// <exception cref="Agility.Sdk.Model.LogonRequiredException">
        ///     The "Logon Required" exception occurs when the endpoint on the server is
        ///     called without starting a session.  To correct this problem call LogOn and
        ///     pass the returned unique session identifier to all subsequent method calls.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.PermissionDeniedException">
        ///     The "Permission Denied" exception occurs when the caller is attempting to
        ///     perform a function on the server for which they do not have
        ///     sufficient privilege.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.ParameterErrorException">
        ///     The "Parameter Error" exception occurs when invalid data is passed to a
        ///     method of the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.VersionMismatchException">
        ///     The Caller is using a different version of the DalsaTix.Web.Service
        ///     web service to that which is running on the server and therefore might be
        ///     requesting the execution of a function that does not exist on the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.SystemFailureException">
        ///     The "System Failure" exception occurs when an unexpected error has been
        ///     detected.  The exception message will describe the detected problem.
        /// </exception>
        [
        SecuritySafeCritical]
        public Agility.Sdk.Model.AzureStorage.AzureStorageImportOutput ExecuteAzureBlobStorageImportActivity(string sessionId, Agility.Sdk.Model.AzureStorage.AzureStorageImportSettings azureStorageImportSettings)
        {
            // The try/finally guarantees that the assert is reverted, even when the import fails
            // on the server.
            try
            {
                // This is the same unrestricted assert as in the other methods.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                // This is the single Assert allowed in this frame.
                permissions.Assert();

                // A fresh factory is built for each call. A long import keeps the factory and its
                // channel open for the whole call.
                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICloudStorageService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCloudStorageServiceChannelFactory(this.binding);

                // The factory is disposed after the import output has been received.
                using (sdkServiceChannelFactory)
                {
                    // This channel is used for one call.
                    Agility.Sdk.Model.Interfaces.Services.ICloudStorageService cloudStorageService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cloudStorageService.ExecuteAzureBlobStorageImportActivity(sessionId, azureStorageImportSettings);
                }
            }
            finally
            {
                // The revert runs whether the call succeeds or fails.
                PermissionSet.RevertAssert();
            }
        }
        
        /// <summary>
        ///     The ExecuteAzureBlobStorageExportActivity web method
        /// </summary>
        
        /// <remarks>
        ///     <para>
        ///         ExecuteAzureBlobStorageExport returns the post export action item action url.
        ///     </para>
        /// </remarks>
        
        /// <param name="sessionId">Session identifier allocated to session with server</param>
        /// <param name="azureStorageExportSettings">Settings required for azure blob storage export activity execution.</param>
        
        /// <exception cref="Agility.Sdk.Model.LogonRequiredException">
        ///     The "Logon Required" exception occurs when the endpoint on the server is
        ///     called without starting a session.  To correct this problem call LogOn and
        ///     pass the returned unique session identifier to all subsequent method calls.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.PermissionDeniedException">
        ///     The "Permission Denied" exception occurs when the caller is attempting to
        ///     perform a function on the server for which they do not have
        ///     sufficient privilege.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.VersionMismatchException">
        ///     The Caller is using a different version of the DalsaTix.Web.Service
        ///     web service to that which is running on the server and therefore might be
        ///     requesting the execution of a function that does not exist on the server.
        /// </exception>
        /// 
        /// <exception cref="Agility.Sdk.Model.SystemFailureException">
        ///     The "System Failure" exception occurs when an unexpected error has been
        ///     detected.  The exception message will describe the detected problem.
        /// </exception>
        [
        SecuritySafeCritical]
        public string ExecuteAzureBlobStorageExportActivity(string sessionId, Agility.Sdk.Model.AzureStorage.AzureStorageExportSettings azureStorageExportSettings)
        {
            // The try/finally guarantees that the assert is reverted.
            try
            {
                // This is the same unrestricted assert as in the other methods.
                PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);

                // This is the single Assert allowed in this frame.
                permissions.Assert();

                // A new factory is created for each export.
                Agility.Sdk.Model.Factories.SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.ICloudStorageService> sdkServiceChannelFactory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkCloudStorageServiceChannelFactory(this.binding);

                // The factory is disposed after the URL string has been read.
                using (sdkServiceChannelFactory)
                {
                    // This channel is used for one call.
                    Agility.Sdk.Model.Interfaces.Services.ICloudStorageService cloudStorageService = sdkServiceChannelFactory.CreateChannel();

                    // Invoke the called method within the service.
                    return cloudStorageService.ExecuteAzureBlobStorageExportActivity(sessionId, azureStorageExportSettings);
                }
            }
            finally
            {
                // The revert runs whether the call succeeds or fails.
                PermissionSet.RevertAssert();
            }
        }

    }
}
