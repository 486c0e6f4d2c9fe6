using System.IO;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.SpaPackages;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Package Streaming Service
    /// </summary>
    public class PackageStreamingService
    {
        #region Constructors

        /// <summary>
        /// Null with the default constructor; each export and import passes it to the streaming
        /// factory unchanged.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Default constructor for PackageStreamingService service
        /// </summary>
        /// <remarks>This constructor will be used when the generic calls on the service methods are made</remarks>
        public PackageStreamingService()
        {
            // The security protocol is set before any streaming call is made from this instance.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// All-purpose constructor for PackageStreamingService service
        /// </summary>
        /// <param name="binding">The binding type to use in creating the channel</param>
        /// <remarks>This constructor will allow the caller to specify settings that will 
        /// be used when creating the channel</remarks>
        public PackageStreamingService(Binding binding)
        {
            // Same order as the default constructor: set the protocol first, then keep the
            // binding.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        #endregion

        #region PackageStreamingService Service

        /// <summary>
        /// Exports a package as a stream
        /// </summary>
        /// <remarks>Calls the IPackageStreamingService ExportPackageToStream method channel service.</remarks>
        /// <returns>Package Stream</returns>
        [System.Security.SecuritySafeCritical]
        public Stream ExportPackageToStream()
        {
            try
            {
                // Full trust is asserted only while the stream call is set up and made, and is
                // reverted in finally.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                // The factory is disposed as soon as this method returns, so the package is copied
                // into memory before that.
                using (SdkServiceChannelFactory<IPackageStreamingService> factory = SdkServicesCommunicator.CreateSdkPackageStreamingServiceChannelFactory(binding))
                {
                    // Takes no session id, unlike the other services; the call goes out with the
                    // channel alone.
                    return DalsaTix.Core.Capture.CaptureDocumentProcessor.ConvertStreamToMemoryStream(factory.CreateChannel().ExportPackageToStream());
                }
            }
            finally
            {
                // The revert happens on return, before the caller reads the stream, so reading it
                // later runs without the assert.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports or updates a package from a stream
        /// </summary>
        /// <remarks>Calls the IPackageStreamingService ImportPackageFromStream method channel service.</remarks>
        /// <param name="packageData">The package to import or update</param>
        /// <returns>The result of the import</returns>
        [System.Security.SecuritySafeCritical]
        public SpaPackageImportResult ImportPackageFromStream(Stream packageData)
        {
            try
            {
                // Asserted for the length of the upload call only.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<IPackageStreamingService> factory = SdkServicesCommunicator.CreateSdkPackageStreamingServiceChannelFactory(binding))
                {
                    // The caller keeps ownership of the stream. This method does not rewind, close
                    // or dispose it.
                    return factory.CreateChannel().ImportPackageFromStream(packageData);
                }
            }
            finally
            {
                // Reverts even when the import throws, so a bad package cannot leave full trust
                // active.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion
    }
}
