using System.ServiceModel;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Integration.OCR;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// OCR service
    /// </summary>
    public class OCRService
    {
        #region Constructors

        /// <summary>
        /// Null unless the binding constructor is used; every method passes it to the OCR channel
        /// factory as it stands.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Default constructor for OCR service
        /// </summary>
        /// <remarks>This constructor will be used when the generic calls on the service methods are made</remarks>
        public OCRService()
        {
            // Called on every construction, so each instance applies the security protocol before
            // its first call.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// All-purpose constructor for OCR service
        /// </summary>
        /// <param name="binding">The binding type to use in creating the channel</param>
        /// <remarks>This constructor will allow the caller to specify settings that will 
        /// be used when creating the channel</remarks>
        public OCRService(Binding binding)
        {
            // Apply the security protocol first, in the same order as the default constructor.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            // Kept by reference for the life of the instance and reused for each factory this
            // class creates.
            this.binding = binding;
        }

        #endregion

        #region OCR Service

        /// <summary>
        /// Add a new OCR provider
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="OCRProvider">OCR provider</param>
        [System.Security.SecuritySafeCritical]
        public void AddOCRProvider(string sessionId, OCRProvider OCRProvider)
        {
            try
            {
                // Full trust is asserted only around the channel work. It lets partly trusted
                // callers reach the OCR service and is reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // One factory per call, disposed when this block ends, so no connection state is
                // carried between provider calls.
                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // The parameter name matches the type name; the provider object is passed
                    // through unchanged.
                    factory.CreateChannel().AddOCRProvider(sessionId, OCRProvider);
                }
            }
            finally
            {
                // Runs even if the add throws, so the assert never outlives this call.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Update OCR provider
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="OCRProvider">OCR provider</param>
        [System.Security.SecuritySafeCritical]
        public void UpdateOCRProvider(string sessionId, OCRProvider OCRProvider)
        {
            try
            {
                // The assert must come before the factory is created, because creating the factory
                // may need the permissions being asserted.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // Add and update take the same model type; the server decides how an existing
                    // provider is matched.
                    factory.CreateChannel().UpdateOCRProvider(sessionId, OCRProvider);
                }
            }
            finally
            {
                // Undoes the assert from the start of this method whatever the outcome.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete OCR provider
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="OCRProviderIdentity">OCR provider Identity</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // Only the identity is sent; the provider object is never needed for a delete.
                    factory.CreateChannel().DeleteOCRProvider(sessionId, OCRProviderIdentity);
                }
            }
            finally
            {
                // Always reverts, including when the delete fails on the server.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get an OCR provider
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="OCRProviderIdentity">OCR provider Identity</param>
        /// <returns>The OCR provider specified by the OCR provider Identity</returns>
        [System.Security.SecuritySafeCritical]
        public OCRProvider GetOCRProvider(string sessionId, OCRProviderIdentity OCRProviderIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // The result is read before the factory is disposed at the end of the using
                    // block.
                    return factory.CreateChannel().GetOCRProvider(sessionId, OCRProviderIdentity);
                }
            }
            finally
            {
                // Removes full trust once the provider has been read or the call has failed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get all OCR proivders
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>A collection of OCR providers</returns>
        [System.Security.SecuritySafeCritical]
        public OCRProviderCollection GetOCRProviders(string sessionId)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // Takes only the session; no filter is applied on the client.
                    return factory.CreateChannel().GetOCRProviders(sessionId);
                }
            }
            finally
            {
                // The revert stays in finally so a failed listing does not leave the assert in
                // place.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets an OCR provider for extraction
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="providerIdentity">OCR provider identity</param>
        /// <returns>The OCR provider specified by the OCR provider Identity</returns>
        [System.Security.SecuritySafeCritical]
        public OCRProvider GetOCRProviderForExtraction(string sessionId, OCRProviderIdentity providerIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IOCRService> factory = SdkServicesCommunicator.CreateSdkOCRServiceChannelFactory(binding))
                {
                    // A separate server operation from GetOCRProvider with the same arguments, so
                    // the two must not be swapped when editing.
                    return factory.CreateChannel().GetOCRProviderForExtraction(sessionId, providerIdentity);
                }
            }
            finally
            {
                // Reverts the assert on every path out of the method.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion
    }
}
