/*
 * Wraps AsCaptureServiceClient so that each remote call runs on a fresh channel. Every public call
 * closes any earlier client, builds a new one from the stored address and authentication type,
 * makes the call, and closes the client again in a finally block. Failures in the call are not
 * rethrown: they become user exceptions, are handed to ExceptionHandler.ProcessException, and are
 * reported as false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Integration.AutoStore
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Autostore", Justification = "The spelling is correct.")]
    public sealed class AutostoreClient : IDisposable
    {
        private string serverAddress = String.Empty;
        private AutoStoreAuthenticationType authenticationType;

        private EndpointAddress endpointAddress;

        /// <summary>
        /// Non-null only during a call: InitClient sets it, and each finally block resets it to
        /// null.
        /// </summary>
        AsCaptureServiceClient client;

        #region T O R S

        public AutostoreClient()
        {
        }

        public AutostoreClient(string serverAddress)
        {
            this.serverAddress = serverAddress;
        }

        /// <summary>
        /// The other two constructors leave authenticationType at its enum default.
        /// </summary>
        public AutostoreClient(string serverAddress, AutoStoreAuthenticationType authenticationType)
        {
            this.serverAddress = serverAddress;
            this.authenticationType = authenticationType;
        }

        #endregion

        #region I D I S P O S A B L E

        /// <summary>
        /// Usually finds client already null, since every public call clears it before returning.
        /// </summary>
        public void Dispose()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
            GC.SuppressFinalize(this);
        }

        #endregion

        #region P U B L I C M E T H O D S

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine!!")]
        public bool TestConnection()
        {
            bool retVal = false;

            try
            {
                CloseClient();
                InitClient();

                client.TestConncetion();
                retVal = true;
            }
            catch (System.Exception ex)
            {
                var userException = ExceptionHandler.CreateUserException(ErrorCode.FailedTestConnectionToAutoStore, ex);
                ExceptionHandler.ProcessException(true, userException);
                retVal = false;
            }
            finally
            {
                CloseClient();
                client = null;
            }
            return retVal;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is fine!!")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine!!")]
        public bool SendDocument(Stream documentStream, AsOccContract.DocumentInfo docInfo, string documentId)
        {
            ArgumentValidator.ValidateForNotNull("documentSourceFile", documentStream);
            ArgumentValidator.ValidateForNotNull("docInfo", docInfo);

            bool retVal;

            try
            {
                CloseClient();
                InitClient();

                retVal = client.SendDocumentToAs(docInfo, documentStream);
            }
            catch (System.Exception ex)
            {
                var userException = ExceptionHandler.CreateUserException(ErrorCode.FailedToSendDocumentToAutoStore,
                    ex, documentId);
                ExceptionHandler.ProcessException(true, userException);

                retVal = false;
            }
            finally
            {
                CloseClient();
                client = null;
            }
            return retVal;
        }

        #endregion

        #region P R I V A T E M E T H O D S

        private void InitClient()
        {
            WcfUtilities.SetSecurityProtocol();

            // The endpoint is the protocol prefix for authenticationType, then serverAddress, then
            // "/IAsCapture". For serverAddress "host:8080" that gives the prefix followed by
            // "host:8080/IAsCapture". The binding comes from the same authentication type.
            var serverUriString = BindingFactory.GetProtocolString(authenticationType) + serverAddress;
            var binding = BindingFactory.GetBinding(authenticationType);

            endpointAddress = new EndpointAddress(serverUriString + "/IAsCapture");

            client = new AsCaptureServiceClient(binding, endpointAddress);
        }

        private void CloseClient()
        {
            WcfExceptionHandler.CloseOrAbortServiceChannel(client);
        }

        #endregion
    }
}
