/*
 * Exposes signing-template and signing-package operations to SDK callers by forwarding each call
 * to a core signing service over a channel. Each method validates its arguments, creates its own
 * channel factory in a using block, converts the SDK arguments to core models, calls the core
 * proxy and fills a new SDK result from the core reply. No state is shared between calls. Any
 * exception, including a failed validation, goes through ExceptionHandler.ProcessExceptionAsFault
 * and is rethrown. The methods ending in 2 make the same core calls as their counterparts and
 * differ only in the SDK result type they fill.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Integration.Garrotix;
using Agility.Sdk.Model.Integration;
using System;

using CoreSigningService = DalsaTix.Core.Model.Interfaces.Services.ISigningService;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// With the mode set to Allowed, WCF hosting accepts this service whether or not ASP.NET
    /// compatibility is switched on.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class SigningService : DefaultSdkServiceBehavior, ISigningService
    {
        #region ISigningService Implementation

        /// <summary>
        /// Get a collection of Signing templates.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="signDocSite">Signing Service server connection information.</param>
        /// <returns>Collection of Singing template identities.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SignDocTemplateIdentityCollection GetSignDocTemplates(string sessionId, IntegrationSiteIdentity2 signDocSite)
        {
            // Created before the try and filled in place after the core call; every failure path
            // throws, so callers only receive it once it has been converted.
            SignDocTemplateIdentityCollection templates = new SignDocTemplateIdentityCollection();

            try
            {
                // The validation sits inside the try, so a null site reaches the caller as a
                // processed fault, like any core failure.
                ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);

                // Each call builds and disposes its own factory, so the channel made from it is
                // valid only inside this block and must not be kept.
                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    // The site is converted to the core model on the way out, and the returned
                    // core collection is copied into the SDK collection on the way back.
                    DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentityCollection coreCollection = coreProxy.GetSignDocTemplates(sessionId, signDocSite.ConvertToCoreModel());
                    templates.ConvertFromCoreModel(coreCollection);
                }
            }
            catch (Exception e)
            {
                // ProcessExceptionAsFault returns the exception to throw rather than throwing it
                // itself, so the throw keyword here is what ends the call.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return templates;
        }

        /// <summary>
        /// Get a Signing template.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="signDocSite">Signing service server connection information.</param>
        /// <param name="templateIdentity">Identity of the template - package id will be used in this implementation.</param>
        /// <returns>Signing template settings.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SignDocTemplateSettings GetSignDocTemplate(string sessionId, IntegrationSiteIdentity2 signDocSite, SignDocTemplateIdentity templateIdentity)
        {
            SignDocTemplateSettings templateSettings = new SignDocTemplateSettings();

            try
            {
                ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
                // Both the site and the template identity are required here; unlike
                // GetGeneratedDocumentTemplate, neither may stand in for the other.
                ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);

                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings coreTemplateSettings = coreProxy.GetSignDocTemplate(sessionId, signDocSite.ConvertToCoreModel(), templateIdentity.ConvertToCoreModel());
                    templateSettings.ConvertFromCoreModel(coreTemplateSettings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return templateSettings;
        }

        /// <summary>
        /// Returns the same template as GetSignDocTemplate, with the same validation and core call,
        /// but fills SignDocTemplateSettings2 instead of SignDocTemplateSettings.
        /// </summary>
        public SignDocTemplateSettings2 GetSignDocTemplate2(string sessionId, IntegrationSiteIdentity2 signDocSite, SignDocTemplateIdentity templateIdentity)
        {
            SignDocTemplateSettings2 templateSettings = new SignDocTemplateSettings2();

            try
            {
                ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
                ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);

                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    // The core method and core result type are the same ones GetSignDocTemplate
                    // uses; only the ConvertFromCoreModel on the next line differs.
                    DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings coreTemplateSettings = coreProxy.GetSignDocTemplate(sessionId, signDocSite.ConvertToCoreModel(), templateIdentity.ConvertToCoreModel());
                    templateSettings.ConvertFromCoreModel(coreTemplateSettings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return templateSettings;
        }

        /// <summary>
        /// Get the generated document template settings.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="signDocSite">Signing service server connection information. Do not pass in if Document Template Name is passed in.</param>
        /// <param name="documentTemplateName">Optional. Name of the document template to use thereby avoiding the need to pass in SigningDoc Constellation Server connection.</param>
        /// <returns>Generated document template settings.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public GeneratedDocumentTemplateSettings GetGeneratedDocumentTemplate(string sessionId, IntegrationSiteIdentity2 signDocSite, string documentTemplateName)
        {
            GeneratedDocumentTemplateSettings templateSettings = new GeneratedDocumentTemplateSettings();

            try
            {
                // Together these two checks require at least one of the site or the template name.
                // Site null and name "" fails here; site given and name null passes both; both
                // given passes and forwards both.
                if (null == signDocSite)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTemplateName", documentTemplateName);
                }

                // This fails only when the name is empty and the site is null, which is the same
                // pair the first check covers, so both checks enforce one rule.
                if (string.IsNullOrEmpty(documentTemplateName))
                {
                    ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
                }

                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    // A missing site is passed to the core call as null because ConvertToCoreModel
                    // cannot be called on a null site; the template name is forwarded unchanged,
                    // even when empty.
                    DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings coreTemplateSettings = coreProxy.GetGeneratedDocumentTemplate(sessionId, (null == signDocSite) ? null : signDocSite.ConvertToCoreModel(), documentTemplateName);
                    templateSettings.ConvertFromCoreModel(coreTemplateSettings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return templateSettings;
        }

        /// <summary>
        /// Makes the same checks and core call as GetGeneratedDocumentTemplate but fills
        /// GeneratedDocumentTemplateSettings2 from the core GeneratedDocumentTemplateSettings.
        /// </summary>
        public GeneratedDocumentTemplateSettings2 GetGeneratedDocumentTemplate2(string sessionId, IntegrationSiteIdentity2 signDocSite, string documentTemplateName)
        {
            GeneratedDocumentTemplateSettings2 templateSettings = new GeneratedDocumentTemplateSettings2();

            try
            {
                // The same rule as in GetGeneratedDocumentTemplate applies: a null site is allowed
                // only when a non-empty template name is supplied.
                if (null == signDocSite)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTemplateName", documentTemplateName);
                }

                if (string.IsNullOrEmpty(documentTemplateName))
                {
                    ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
                }

                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    // This still calls the core GetGeneratedDocumentTemplate, so a change to that
                    // core call affects both versions.
                    DalsaTix.Core.Model.Integration.Garrotix.GeneratedDocumentTemplateSettings coreTemplateSettings = coreProxy.GetGeneratedDocumentTemplate(sessionId, (null == signDocSite) ? null : signDocSite.ConvertToCoreModel(), documentTemplateName);
                    templateSettings.ConvertFromCoreModel(coreTemplateSettings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return templateSettings;
        }

        /// <summary>
        /// Delete a signing package that had been submitted for digital signature - but has not yet been returned from the Signing Service.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="signDocSite">Signing Service server connection information.</param>
        /// <param name="packageId">Name of SignDocument package to delete.</param>
        public void DeleteSigningPackage(string sessionId, IntegrationSiteDetails signDocSite, string packageId)
        {
            try
            {
                // This method takes IntegrationSiteDetails, not the IntegrationSiteIdentity2 the
                // other methods take, so callers need the fuller site type to delete a package.
                ArgumentValidator.ValidateForNotNull("signDocSite", signDocSite);
                // An empty packageId is rejected as well as a null one, so the core call never
                // receives a blank package name.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageId);

                using (CoreServiceChannelFactory<CoreSigningService> channelFactory = CoreServicesCommunicator.CreateCoreSigningServiceChannelFactory())
                {
                    CoreSigningService coreProxy = channelFactory.CreateChannel();

                    // Nothing is returned; the call counts as successful when the core call
                    // completes without an exception being turned into a fault.
                    coreProxy.DeleteSigningPackage(sessionId, signDocSite.ConvertToCoreModel(), packageId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        #endregion
    }
}
