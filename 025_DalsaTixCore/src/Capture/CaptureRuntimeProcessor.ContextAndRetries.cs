/*
 * Sets up the capture context for an activity and runs caller-supplied calls against a linked
 * server's service with retries. PopulateContextData converts the activity type to its reporting
 * form and records the job, node, system-change flag and classification group details in the
 * current CaptureContextData. ExecuteLinkedServerActionWithRetries fetches license info once, then
 * picks a plain binding for NTLM or anonymous targets and a client-certificate binding for all
 * others. ClassificationData bundles a classification group with its document type groups,
 * document types and document groups.
 */
using System;
using System.ServiceModel.Description;

using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.LinkedServers;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;

using ClassificationGroup = DalsaTix.Core.Model.Capture.ClassificationGroup;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Class used to manage the TA Runtime data, e.g. Batches, Documents etc.
    /// </summary>
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        /// <summary>
        /// Populates the context data.
        /// </summary>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="jobId">The job id.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="classificationGroup">The classification group.</param>
        /// <param name="isSystemChange">if set to true the change is a system change.</param>
        private void PopulateContextData(short activityType, string jobId, short nodeId, short embeddedProcessCount, ClassificationGroup classificationGroup, bool isSystemChange)
        {
            CaptureContextData contextData = CaptureContextData.Current;
            // The raw short is cast to ThinClientActivityType first, so it must be a value of that
            // enum for the conversion to the reporting type to be meaningful.
            ReportingActivityType reportingActivityType = CaptureDsUtility.ConvertThinClientActivityTypeToReporting((ThinClientActivityType)activityType);

            contextData.BeginActivityExecution(new TaldeRoActivityContextBase
            {
                ActivityType = reportingActivityType,
                EmbeddedProcessCount = embeddedProcessCount,
                JobId = jobId,
                NodeId = nodeId,             
            });

            // This flag is set after BeginActivityExecution, so it applies to the activity just
            // begun.
            contextData.ReportingSystemChangeMode = isSystemChange;

            // A null group leaves ActivityContext.ClassificationGroup untouched. A non-null group
            // needs non-null Identity and Category, or the property reads below throw.
            if (classificationGroup != null)
            {
                contextData.ActivityContext.ClassificationGroup = new ClassificationGroupContext
                {
                    Id = classificationGroup.Identity.Id,
                    Version = classificationGroup.Identity.Version,
                    Name = classificationGroup.Name,
                    CategoryId = classificationGroup.Category.Id,
                    CategoryName = classificationGroup.Category.Name
                };
            }
        }

        /// <summary>
        /// Execute the linked server Capture service call with Retries.
        /// </summary>
        /// <param name="linkedServer">The linked server to call.</param>
        /// <param name="executeFunction">The action to run against the linked server service.</param>
        private void ExecuteLinkedServerActionWithRetries(
            LinkedServer linkedServer,
            Action<ILinkedServerService, LicenseServerInfo> executeFunction)
        {
            var licenseHelper = new ProductLicenseHelper();
            // License info is read once, outside the retry loop, so every attempt passes the same
            // value to executeFunction.
            LicenseServerInfo license = licenseHelper.GetServerInfoUsingClientConnection(null, false);

            // Only these two credential types use the plain binding. Every other type takes the
            // certificate path, which needs TargetServerClientCertificate to be set.
            if (linkedServer.Settings.TargetServerCredentialType == CredentialType.NTLM ||
                linkedServer.Settings.TargetServerCredentialType == CredentialType.Anonymous)
            {
                // On one of the listed failure kinds the whole lambda runs again, up to
                // WcfServiceRetryCount times. Each attempt builds and disposes its own channel
                // factory.
                RetryHandler.ExecuteAction(() =>
                {
                    using (SdkServiceChannelFactory<ILinkedServerService> factory =
                    Agility.Sdk.Model.SdkServicesCommunicator.CreateRemoteSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl,
                        CreateBinding(linkedServer.TargetUrl, false, false, false)))
                    {
                        ILinkedServerService serviceProxy = factory.CreateChannel();
                        // Because a retry repeats this call, executeFunction may run more than
                        // once if a retryable failure happens after it has started.
                        executeFunction.Invoke(serviceProxy, license);
                    }

                }, RetryType.EndPointNotFound | RetryType.ChannelFaulted |
                    RetryType.ChannelNotFound | RetryType.CommunicationFailed,
                    ApplicationSettings.WcfServiceRetryCount);
            }
            else
            {
                // The certificate is decoded once, before any attempt, so an invalid base64 string
                // fails immediately and is not retried.
                byte[] certificate =
                    Convert.FromBase64String(linkedServer.Settings.TargetServerClientCertificate.Base64CertificateString);

                // The password is decrypted using the linked server's identity id, once for all
                // attempts.
                var certificatePassword = linkedServer.Settings.TargetServerClientCertificate.
                    DecryptCertificatePassword(linkedServer.Identity.Id);

                RetryHandler.ExecuteAction(() =>
                {
                    using (SdkServiceChannelFactory<ILinkedServerService> factory =
                        Agility.Sdk.Model.SdkServicesCommunicator.
                        CreateRemoteClientCertSdkLinkedServerServiceChannelFactory(linkedServer.TargetUrl,
                        CreateWSCertificateBinding(linkedServer.TargetUrl))) 
                    {
                        // A fresh X509Certificate2 is built from the decoded bytes on each
                        // attempt. It is disposed only after executeFunction returns.
                        using (var clientCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate, certificatePassword))
                        {
                            // The credentials are replaced on the factory before CreateChannel so
                            // the channel is created with this attempt's client certificate.
                            factory.ClientCredentials = new ClientCredentials();
                            factory.ClientCredentials.ClientCertificate.Certificate = clientCert;

                            //Call the ILinkedServerService 
                            ILinkedServerService serviceProxy = factory.CreateChannel();
                            executeFunction.Invoke(serviceProxy, license);
                        }
                    }

                }, RetryType.EndPointNotFound | RetryType.ChannelFaulted |
                    RetryType.ChannelNotFound | RetryType.CommunicationFailed,
                    ApplicationSettings.WcfServiceRetryCount);
            }
        }

        /// <summary>
        /// Holds the classification group together with its document type groups, document types and document groups.
        /// </summary>
        internal class ClassificationData
        {
            /// <summary>
            /// The caller fills all four properties. Nothing here checks that the collections
            /// belong to this group.
            /// </summary>
            internal ClassificationGroup ClassificationGroup { get; set; }
            internal DocumentTypeGroupCollection DocumentTypeGroups { get; set; }
            internal DocumentTypeCollection DocumentTypes { get; set; }
            internal DocumentGroupCollection DocumentGroups { get; set; }
        }
    }
}
