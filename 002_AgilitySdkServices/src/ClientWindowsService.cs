/*
 * Exposes Windows-authenticated logon over WCF for two kinds of client, each forwarding to a core
 * service through a channel factory created per call. The first logon puts the caller's Windows
 * account name, protocol and flags into an SDK identity, converts it to the core model, and
 * converts the core session back. It then adds deployment flags and, on an integration server,
 * drops two modules. The designer logon builds the core identity directly and asks the core
 * service to impersonate when the caller is unauthenticated. Any exception inside either try block
 * is rethrown as the fault built by ExceptionHandler.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Users;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Client;
using Agility.Sdk.Services.AutoMapping;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ServiceModel.Description;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// An implementation of the <see cref="Sdk.Model.Interfaces.Services.IClientWindowsService"/> interface.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ClientWindowsService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IClientWindowsService
    {
        #region IClientWindowsService Members

        /// <summary>
        /// Rejects callers without an authenticated Windows identity, then logs on as that identity
        /// and returns a ClientSession3 filled from the core session plus deployment flags.
        /// </summary>
        public ClientSession3 LogOnUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
        {
            // Created before the try so the steps after it can fill in flags; the converter below
            // writes into this instance rather than returning a new one.
            ClientSession3 clientSession = new ClientSession3();
            DalsaTix.Core.Model.Client.ClientIdentity coreClientIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("logOnProtocol", logOnProtocol);

                // A null context or an unauthenticated identity ends the call here; the user
                // exception is caught below and turned into a fault like any other failure.
                if (ServiceSecurityContext.Current == null || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.WindowsIdentityIsNotAuthenticated);
                }

                //Prepare clientIdentity object for core call
                ClientIdentity clientIdentity = new ClientIdentity();
                clientIdentity.UserIdentityWithPassword = new Sdk.Model.Users.UserIdentityWithPassword();
                // The user id is the caller's Windows account name; no password is set on this
                // identity.
                clientIdentity.UserIdentityWithPassword.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                clientIdentity.UserIdentityWithPassword.LogOnProtocol = logOnProtocol;
                clientIdentity.UserIdentityWithPassword.UnconditionalLogOn = unconditionalLogOn;

                //Call core service and get the core session model
                using (CoreServiceChannelFactory<IClientService> factory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    IClientService clientService = factory.CreateChannel();

                    coreClientIdentity = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);
                    // Set on the core identity after conversion, so the caller's value replaces
                    // whatever the conversion produced for this field.
                    coreClientIdentity.CheckForSecureSession = checkForSecureSession;

                    var session = clientService.LogOn(coreClientIdentity, null, null);

                    //Convert core session model to Sdk session model
                    CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession> converter = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>();

                    converter.ConvertFromCoreModel(session, clientSession);
                }
            }
            catch (Exception exception)
            {
                // Process exception as fault and add it to propmpt message queue
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            // These lines run after the try block, so an exception here is not passed through
            // ProcessExceptionAsFault.
            clientSession.IsAzure = ConfigSettings.IsAzure();
            clientSession.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            clientSession.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            // Must come after IsIntegrationServer is set on the line above, because the pruning
            // checks that flag.
            DeleteModulesOnIntegrationServer(clientSession);

            return clientSession;
        }

        /// <summary>
        /// Unlike the method above, this does not reject unauthenticated callers; it asks the core
        /// service to impersonate instead and returns an NgClientSession.
        /// </summary>
        public NgClientSession LogOnDesignerUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
        {
            var clientSession = new NgClientSession();
            try
            {
                bool isImpersonate = false;
                //Impersonate when the caller has no authenticated windows identity
                if (ServiceSecurityContext.Current == null || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
                {
                    isImpersonate = true;
                }

                //Call core service and get the core session model
                using (CoreServiceChannelFactory<INgClientService> factory = CoreServicesCommunicator.CreateCoreNgClientServiceChannelFactory())
                {
                    INgClientService clientService = factory.CreateChannel();

                    //Prepare clientIdentity object for core call
                    UserIdentity userIdentity = new UserIdentity();
                    userIdentity.LogOnProtocol = (LogOnProtocol)logOnProtocol;
                    userIdentity.UnconditionalLogOn = unconditionalLogOn;
                    // With no security context the user id is empty; when a context exists, its
                    // Windows name is used even when it is not authenticated, which is the case
                    // that set isImpersonate.
                    userIdentity.UserId = OperationContext.Current.ServiceSecurityContext != null ? OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name : string.Empty;
                    
                    // The core identity is built directly here, without the SDK-model conversion
                    // used by the other logon.
                    DalsaTix.Core.Model.Client.ClientIdentity clientIdentity = new DalsaTix.Core.Model.Client.ClientIdentity();
                    clientIdentity.UserIdentity = userIdentity;
                    clientIdentity.CheckForSecureSession = checkForSecureSession;

                    DalsaTix.Core.Model.Client.NgClientSession session = clientService.LogOnUsingWindowsAuthentication(clientIdentity, isImpersonate);

                    //Convert core session model to Sdk session model
                    clientSession.ConvertFromCoreModel(session);
                    // Only the integration-server flag is added here; the Azure and multitenant
                    // flags and the module pruning of the other logon are not applied.
                    clientSession.EnvironmentProperties.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
                }
            }
            catch (Exception exception)
            {
                // Process exception as fault and add it to propmpt message queue
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return clientSession;
        }

        /// <summary>
        /// Takes a ClientSession2, so it accepts the ClientSession3 built by the first logon.
        /// </summary>
        private void DeleteModulesOnIntegrationServer(ClientSession2 clientSession)
        {
            // Does nothing unless IsIntegrationServer is true; for example, with the flag false
            // both modules stay in the list.
            if (clientSession.IsIntegrationServer)
            {
                // Removes the first module with this exact Id; if none matches, FirstOrDefault
                // gives null and that null is what gets passed to Remove.
                clientSession.Modules.Remove(clientSession.Modules.FirstOrDefault(module => module.Id == "5CBE13E110BE4A259378AE9063034FD6"));
                // The same removal for a second Id; the two lookups are independent, so either
                // module may be present without the other.
                clientSession.Modules.Remove(clientSession.Modules.FirstOrDefault(module => module.Id == "0x83EEE0D6F1FB43D2B6C878EFA39A2C7D"));
            }
        }

        #endregion IClientWindowsService Members
    }
}
