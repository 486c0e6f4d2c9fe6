/*
 * Exposes server-side integration operations over WCF: sending email, pushing a document or folder
 * to an AutoStore integration site, and calling configured RESTful web services. Each operation
 * checks the session first, does the work through a separate processor or executor, and turns any
 * exception into a fault through ExceptionHandler.ProcessExceptionAsFault. Integration site
 * details and session checks go through core service channels that are created and disposed per
 * call.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Email;
using DalsaTix.Core.Integration.AutoStore;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.RestfulWebService;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Allowed means the service runs with or without ASP.NET compatibility mode in the host.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ServerIntegrationService : DefaultServiceBehavior, IServerIntegrationService
    {
        public void SendEmail(string sessionId, EmailInfo emailInfo, string smtpServerName)
        {
            // Checked outside the try, so a null emailInfo is thrown as it is and not turned into
            // a fault.
            ArgumentValidator.ValidateForNotNull("emailInfo", emailInfo);

            try
            {
                // Checks the session through the user service; the returned session is not used
                // here.
                ValidateSession(sessionId);
                EmailProcessor emailProcessor = new EmailProcessor();
                emailProcessor.SendEmail(emailInfo, smtpServerName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex,true);
            }
        }

        public void ExecuteAutoStoreNode(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, string documentId, string folderId, DocumentFileType fileType, bool submitRejectedDocuments)
        {
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            IntegrationSite integrationSite = null;
            AutoStoreAuthenticationType authType = AutoStoreAuthenticationType.None;

            try
            {
                // sessionId is passed by ref, so the later service and AutoStore calls use
                // whatever value the validator leaves in it.
                SessionValidator.Validate(ref sessionId);
                using (CoreServiceChannelFactory<IIntegrationService> channelFactory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    // Only these four fields of the caller's identity are copied into the identity
                    // sent to the integration service.
                    IntegrationSiteIdentity identity = new IntegrationSiteIdentity()
                    {
                        AddInId = integrationSiteIdentity.AddInId,
                        CategoryId = integrationSiteIdentity.CategoryId,
                        Location = integrationSiteIdentity.Location,
                        Name = integrationSiteIdentity.Name
                    };

                    integrationSite = channelFactory.CreateChannel().GetIntegrationSite(sessionId, identity, false);
               
                    if (!string.IsNullOrEmpty(integrationSite.WebServiceUrl))
                    {
                        // A site with a web service URL must pass the whitelist check before
                        // anything is sent to it; a site with an empty URL skips the check.
                        WhitelistValidator.ValidateForServiceUrlWhitelist(integrationSite.WebServiceUrl);
                    }

                    foreach (IntegrationSiteSetting integrationSiteSetting in integrationSite.IntegrationSiteSettings)
                    {
                        // The setting name is matched ignoring case but the value must be exactly
                        // WindowsAuthentication; otherwise authType stays None.
                        if (integrationSiteSetting.Name.Equals("ConnectionMode", StringComparison.OrdinalIgnoreCase) &&
                            integrationSiteSetting.Value == "WindowsAuthentication")
                            authType = AutoStoreAuthenticationType.WindowsAuthentication;
                    }
                }

                AutoStoreCommunicator autoStoreCommunicator = new AutoStoreCommunicator(sessionId, integrationSite.WebServiceUrl, documentId, folderId, fileType, submitRejectedDocuments, authType);
                // documentId wins when both ids are given; when both are empty the communicator is
                // built but nothing is sent.
                if (!string.IsNullOrEmpty(documentId))
                {
                    autoStoreCommunicator.SendDocumentAndMetadataToAutoStore();
                }
                else if (!string.IsNullOrEmpty(folderId))
                {
                    autoStoreCommunicator.SendFolderAndMetadataToAutoStore();
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex,true);
            }
        }

        public RestfulWebServiceOutput ExecuteRestfulWebService(string sessionId, Model.References.WebServices.RestfulWebService restfulWebService, RestfulWebServiceInputCollection restfulWebServiceInputs, RestfulServiceExpressionCollection expressionVariables)
        {
            try
            {
                // Same ref session check as the AutoStore path, before the executor runs.
                SessionValidator.Validate(ref sessionId);

                RestfulWebServiceExecutor executor = new RestfulWebServiceExecutor();
                return executor.ExecuteMethod(restfulWebService, restfulWebServiceInputs, expressionVariables);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Second entry point taking a single input object; it uses a different executor method but
        /// the same session check and fault wrapping.
        /// </summary>
        public RestfulWebServiceOutputData ExecuteRestfulWebService2(string sessionId, RestfulServiceInputData restfulServiceInput)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                RestfulWebServiceExecutor executor = new RestfulWebServiceExecutor();
                return executor.ExecuteRestfulServiceMethod(restfulServiceInput);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        Session ValidateSession(string sessionId)
        {
            // Creates a user service channel for this one call and disposes the factory as soon as
            // the result comes back.
            using (CoreServiceChannelFactory<IUserService> channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                return channelFactory.CreateChannel().ValidateSession(sessionId, false);
            }
        }
    }
}
