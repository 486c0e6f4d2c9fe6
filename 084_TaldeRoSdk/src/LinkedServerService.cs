using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;



using Agility.Sdk.Model.Audit;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.License;
using Agility.Sdk.Model.LinkedServers;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Thin client for the license server. Every method opens its own channel, forwards its
    /// arguments unchanged and returns or discards the service result. Exceptions from the channel
    /// or the service propagate to the caller, and the factory is still disposed.
    /// </summary>
    public class LicenseServerService
    {
        private System.ServiceModel.Channels.Binding binding;

        /// <summary>
        /// With no binding supplied, the field stays null and that null is passed to the channel
        /// factory creator on every call, which decides the binding to use.
        /// </summary>
        public LicenseServerService()
        {
            // The security protocol is set before any channel is created, so every call made
            // through this instance uses the protocol settings applied here.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// The binding is stored unchanged and handed to every channel factory this instance
        /// creates. Changing it after construction is not possible, because the field has no
        /// setter.
        /// </summary>
        public LicenseServerService(System.ServiceModel.Channels.Binding binding)
        {
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        [SecurityCritical]
        public void SetLicenseName(string sessionId, int licenseId, string name)
        {
            // Each call builds a new channel factory from the stored binding and disposes it when
            // the call returns. No channel or factory is shared between calls, so an instance of
            // this class holds no open connection between calls.
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    channel.CreateChannel().SetLicenseName(sessionId, licenseId, name);
            }
        }

        #region Licensing

        /// <summary>
        /// The licenseServerKey and licenseId passed here are sent to the server unchanged.
        /// Releasing a license this client never obtained is left to the service to handle.
        /// </summary>
        [SecurityCritical]
        public void ReleaseFeatureLicense(string sessionId, string host, string debugName, int licenseId, long licenseServerKey)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    channel.CreateChannel().ReleaseFeatureLicense(sessionId, host, debugName, licenseId, licenseServerKey);
            }
        }

        /// <summary>
        /// Ping sends the same host, debug name and key triple used when the license was requested.
        /// Nothing is returned, so a failure only shows up as an exception.
        /// </summary>
        [SecurityCritical]
        public void Ping(string sessionId, string host, string debugName, long licenseServerKey)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    channel.CreateChannel().Ping(sessionId, host, debugName, licenseServerKey);
                
            }
        }

         /// <summary>
         /// ClientDispose is a remote call keyed by the same session, host and key values. It does
         /// not dispose this object or any local resource.
         /// </summary>
         [SecurityCritical]
        public void ClientDispose(string sessionId, string host, string debugName, long licenseServerKey)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    channel.CreateChannel().ClientDispose(sessionId, host, debugName, licenseServerKey);
            }
        }

       /// <summary>
       /// The challenge value is passed through untouched. Any check of the returned details
       /// against it is left to the caller, since nothing here inspects the result.
       /// </summary>
       [SecurityCritical]
        public LicenseServerDetails RequestFeatureLicense(string sessionId, string host, string debugName, int licenseId, int challenge, long licenseServerKey)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    return channel.CreateChannel().RequestFeatureLicense(sessionId, host, debugName, licenseId, challenge, licenseServerKey);
            }
        }

        /// <summary>
        /// unitsRequested is a long and is sent as given. Zero or negative values are not checked
        /// here, so their handling depends entirely on the service.
        /// </summary>
        [SecurityCritical]
        public SharedLicenseDetails RequestSharedFeatureLicenses(string sessionId, string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    return channel.CreateChannel().RequestSharedFeatureLicenses(sessionId, host, debugName, licenseId, unitsRequested, challenge, licenseServerKey);
            }
        }

        /// <summary>
        /// transactionId and cachedVolumeData are forwarded as given, with no local validation. A
        /// null cachedVolumeData is passed to the service unchanged.
        /// </summary>
        [SecurityCritical]
        public VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string sessionId, string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    return channel.CreateChannel().UseVolumeLicenseWithRollover(sessionId, host, debugName, licenseId, units, challenge, licenseServerKey, transactionId, cachedVolumeData);
                
            }
        }

        /// <summary>
        /// checkServerAvailability is only forwarded. This method makes no availability check of
        /// its own.
        /// </summary>
        [SecurityCritical]
        public LicenseServerInfo GetServerInfo(string sessionId, bool checkServerAvailability)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    return channel.CreateChannel().GetServerInfo(sessionId, checkServerAvailability);
                
            }
        }

        /// <summary>
        /// getExpiredLicenses defaults to false, so callers that omit it get the same request shape
        /// as GetServerInfo plus that flag.
        /// </summary>
        [SecurityCritical]
        public LicenseServerInfo GetServerInfo2(string sessionId, bool checkServerAvailability, bool getExpiredLicenses = false)
        {
            using (SdkServiceChannelFactory<ILicenseServerService> channel = SdkServicesCommunicator.CreateSdkLicenseServerServiceChannelFactory(binding))
            {
                    return channel.CreateChannel().GetServerInfo2(sessionId, checkServerAvailability, getExpiredLicenses);
                
            }
        }

        #endregion
    }
}

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Class for the Linked Server service methods
    /// </summary>
    public class LinkedServerService
    {
        /// <summary>
        /// The field is null when the parameterless constructor was used, and it is passed as-is to
        /// every channel factory created below.
        /// </summary>
        private System.ServiceModel.Channels.Binding binding;

        public LinkedServerService()
        {
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// As with the license client, the protocol is set first and the binding is kept for the
        /// lifetime of the instance.
        /// </summary>
        public LinkedServerService(System.ServiceModel.Channels.Binding binding)
        {
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        #region Linked Server Management

        /// <summary>
        /// Adds a linked server for the logged in user.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="linkedServer">The linked server.</param>
        /// <returns>The identity of the linked server.</returns>
        [SecuritySafeCritical]
        public LinkedServerIdentity AddLinkedServer(string sessionId, LinkedServer linkedServer)
        {
            try
            {
                // Asserting an unrestricted permission set stops the code access security stack
                // walk here, so callers with partial trust can still open the service channel. The
                // assert stays in force until RevertAssert in the finally block, which runs on
                // success, on a fault from the service and on a failed channel creation alike.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // The channel factory is created inside the asserted region, so building the
                // factory and the channel also runs under the unrestricted assert.
                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        // The return value is taken from inside the using block. The factory is
                        // disposed, and then the assert is reverted, before the caller receives
                        // the identity.
                        return channel.CreateChannel().AddLinkedServer(sessionId, linkedServer);

                }
            }
            finally
            {
                // Reverting in finally keeps the assert from outliving this call. If it were left
                // active, later code in the same frame could run with unrestricted permissions it
                // never asked for.
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the linked servers that the logged in user has created.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <returns>The collection of linked server identities.</returns>
        [SecuritySafeCritical]
        public LinkedServerIdentityCollection GetLinkedServers(string sessionId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        return channel.CreateChannel().GetLinkedServers(sessionId);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Updates linked server with the specified ID.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="linkedServer">The linked server.</param>
        [SecuritySafeCritical]
        public void UpdateLinkedServer(string sessionId, LinkedServer linkedServer)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {
                        // Any fault raised by the service leaves through the using block and the
                        // finally block, so the factory is disposed and the assert is reverted
                        // before the exception reaches the caller.
                        channel.CreateChannel().UpdateLinkedServer(sessionId, linkedServer);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes linked server with the specified ID.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="linkedServerIdentity">The identity of the linked server.</param>
        [SecuritySafeCritical]
        public void DeleteLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {
                        channel.CreateChannel().DeleteLinkedServer(sessionId, linkedServerIdentity);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the linked server with the specified ID.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="linkedServerIdentity">The identity of the linked server.</param>
        /// <returns>The linked server.</returns>
        [SecuritySafeCritical]
        public LinkedServer GetLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        return channel.CreateChannel().GetLinkedServer(sessionId, linkedServerIdentity);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion


        #region Linked Server synchronization

        /// <summary>
        /// Gets the categories from a linked server.
        /// </summary>
        /// <param name="sessionId">The current session identifier.</param>
        /// <param name="linkedServerIdentity">The identity of the linked server.</param>
        /// <param name="categoryFilter">The category filter.</param>
        /// <returns>A collection of category details.</returns>
        [SecuritySafeCritical]
        public CategorySummaryCollection GetCategoriesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, CategoryFilter categoryFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        return channel.CreateChannel().GetCategoriesForLinkedServer(sessionId, linkedServerIdentity, categoryFilter);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the processes from a linked server for the logged in user.
        /// </summary>
        /// <param name="sessionId">The current session ID.</param>
        /// <param name="linkedServerIdentity">The identity of the linked server.</param>
        /// <param name="filter">The process filter.</param>
        /// <returns>A collection of process details.</returns>
        [SecuritySafeCritical]
        public ProcessSummaryCollection GetProcessesForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using ( SdkServiceChannelFactory< ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        return channel.CreateChannel().GetProcessesForLinkedServer(sessionId, linkedServerIdentity, filter);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the collection of inputs and outputs for a linked services process.
        /// </summary>
        /// <param name="sessionId">The current session ID.</param>
        /// <param name="linkedServerIdentity">The identity of the linked server.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The process initialization.</returns>
        [SecuritySafeCritical]
        public ProcessInitialization GetProcessInitializationForLinkedServer(string sessionId, LinkedServerIdentity linkedServerIdentity, ProcessIdentity processIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        return channel.CreateChannel().GetProcessInitializationForLinkedServer(sessionId, linkedServerIdentity, processIdentity);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Method used to make a call to a Transfer Activity
        /// Activities are made available from the server to which the calling service is connected
        /// for example, from Capture/Production SdkServicesHttpService, or from the Reporting Server
        /// SdkReportingServicesHttpService
        /// 
        /// </summary>
        /// <param name="sessionId">session id created by the logon method</param>
        /// <param name="linkedServerIdentity">identity of the Performance Server</param>
        /// <param name="folderId">not currently used</param>
        /// <param name="documentId">not currently used</param>
        /// <param name="documentsReceivedProcess">identity of the destination process</param>
        /// <param name="jobType">job type, 0 = Case, 1 = Document</param>
        /// <param name="caseJobIdentity">not currently used</param>
        /// <param name="documentsReceivedProcessInputs">Inputs as specified by the destination process</param>
        /// <param name="failOnError">not currently used</param>
        /// <param name="transferBatchId">The guid for the batch transfer, used to group transfer of process data and document content files</param>
        /// <returns>The result returned by the transfer activity.</returns>
        [SecuritySafeCritical]
        public string ExecuteTransferActivity(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId,
            ProcessIdentity documentsReceivedProcess, Int16 jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs,
            bool failOnError, string transferBatchId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        // All ten arguments, including the ones documented as unused, are
                        // forwarded in the same order as they appear in the signature. Reordering
                        // the parameters here would silently swap values of the same type, such as
                        // folderId and documentId.
                        return channel.CreateChannel().ExecuteTransferActivity(sessionId, linkedServerIdentity, folderId, documentId, documentsReceivedProcess, jobType, caseJobIdentity, documentsReceivedProcessInputs, failOnError, transferBatchId);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        /// Method used to make a call to a Transfer Activity
        /// Activities are made available from the server to which the calling service is connected
        /// for example, from Capture/Production SdkServicesHttpService, or from the Reporting Server
        /// SdkReportingServicesHttpService
        /// 
        /// </summary>
        /// <param name="sessionId">session id created by the logon method</param>
        /// <param name="linkedServerIdentity">identity of the Performance Server</param>
        /// <param name="folderId">not currently used</param>
        /// <param name="documentId">not currently used</param>
        /// <param name="documentsReceivedProcess">identity of the destination process</param>
        /// <param name="jobType">job type, 0 = Case, 1 = Document</param>
        /// <param name="caseJobIdentity">not currently used</param>
        /// <param name="documentsReceivedProcessInputs">Inputs as specified by the destination process</param>
        /// <param name="failOnError">not currently used</param>
        /// <param name="transferBatchId">The guid for the batch transfer, used to group transfer of process data and document content files</param>
        /// <returns>The output of the transfer activity.</returns>
        [SecuritySafeCritical]
        public TransferActivityOutput ExecuteTransferActivity2(string sessionId, LinkedServerIdentity linkedServerIdentity, string folderId, string documentId,
            ProcessIdentity documentsReceivedProcess, Int16 jobType, CaseIdentity caseJobIdentity, ProcessInitialization documentsReceivedProcessInputs,
            bool failOnError, string transferBatchId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                    // This call has the same parameter list as ExecuteTransferActivity but returns
                    // a TransferActivityOutput instead of a string. Both methods must keep their
                    // argument order in step with each other.
                    return channel.CreateChannel().ExecuteTransferActivity2(sessionId, linkedServerIdentity, folderId, documentId, documentsReceivedProcess, jobType, caseJobIdentity, documentsReceivedProcessInputs, failOnError, transferBatchId);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }


        /// <summary>
        /// Method used to send reporting data to reporting server from production 
        ///  for a given function.
        /// </summary>
        /// <param name="sessionId">session id created by the logon method</param>
        /// <param name="functionName">function name</param>
        /// <param name="data">reporting data</param>
        /// <param name="isCompressed">specifies if input data needs decompress</param>
        [SecuritySafeCritical]
        public void SendReportingData(string sessionId, string functionName, byte[] data, bool isCompressed)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {
                        // The data array and the isCompressed flag are sent without being
                        // inspected. The bytes are never compressed or decompressed on this side.
                        channel.CreateChannel().SendReportingData(sessionId, functionName, data, isCompressed);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }


        /// <summary>
        /// Gets the linked server process type
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="linkedServerIdentity">Linked Server Identification</param>
        /// <param name="processId">Process Id</param>
        /// <returns>Process Type</returns>
        [SecuritySafeCritical]
        public ProcessType GetLinkedServerProcessType(string sessionId, LinkedServerIdentity linkedServerIdentity, string processId)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ILinkedServerService> channel = SdkServicesCommunicator.CreateSdkLinkedServerServiceChannelFactory(binding))
                {

                        // processId is sent as a plain string, unlike the other linked server
                        // calls, which take identity objects.
                        return channel.CreateChannel().GetLinkedServerProcessType(sessionId, linkedServerIdentity, processId);

                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        #endregion
    }
}
