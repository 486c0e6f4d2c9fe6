using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.Exchange;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using System;
using System.ServiceModel.Activation;
using System.Web;
using CoreModel = DalsaTix.Core.Model;
using CoreServicesModel = DalsaTix.Core.Model.Interfaces.Services;
using System.Collections.Generic;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using StringCollection = Agility.Sdk.Model.Server.StringCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed compatibility lets the service run with or without ASP.NET compatibility mode
    /// enabled in the host configuration.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ExchangeIntegrationService :  DefaultSdkServiceBehavior, Model.Interfaces.Services.IExchangeIntegrationService
    {

        #region Get Email Attachments
        /// <summary>
        /// Returns list of file names of email attachments saved by ActivityManager.
        /// </summary>
        /// <param name="emailUniqueId">Identifier used by ActivityManager for this email.</param>
        /// <param name="integrationSiteId">Identifier for configured integration site.</param>
        /// <returns>List of full paths and file names of all of the saved email attachements.</returns>
        public StringCollection GetEmailAttachments(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId)
        {
            // Created before the try block so the method always returns a non-null collection when
            // no exception is raised.
            var retval = new StringCollection();
            try
            {
                // sessionId and targetLocation are not validated here; they are passed to the core
                // service unchanged, so any check on them happens there.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("emailUniqueId", emailUniqueId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteId);

                // A new core channel factory is created per call and disposed by the using block,
                // so no channel state is shared between requests.
                using (CoreServiceChannelFactory<CoreServicesModel.IExchangeIntegrationService> factory =
                    CoreServicesCommunicator.CreateExchangeIntegrationServiceChannelFactory())
                {
                    CoreServicesModel.IExchangeIntegrationService clientChannel = factory.CreateChannel();

                    string updated = string.Empty;

                    // The first variant has no site name or target folder type, so both are sent
                    // as empty strings and the returned updated folder id is discarded.
                    var coreResult = clientChannel.GetEmailAttachments(
                        sessionId, emailUniqueId, targetLocation, integrationSiteId, string.Empty, string.Empty, ref updated);
                    // A null core result yields an empty collection to the client rather than
                    // null.
                    if (coreResult != null)
                    {
                        retval.AddRange(coreResult);
                    }
                }
            }
            catch (Exception e)
            {
                // Now rethrow it as something the client will understand:
                throw ExceptionHandler.ProcessExceptionAsFault(e, includeDetailWithFault: true);
            }

            return retval;
        }
        #endregion

        #region Get Email Attachments 2
        /// <summary>
        /// Returns list of file names of email attachments saved by ActivityManager.
        /// </summary>
        /// <param name="emailUniqueId">Identifier used by ActivityManager for this email.</param>
        /// <param name="integrationSiteId">Identifier for configured integration site.</param>
        /// <param name="siteName">Site Name.</param>
        /// <returns>List of full paths and file names of all of the saved email attachements.</returns>
        public StringCollection GetEmailAttachments2(string sessionId, string emailUniqueId, string targetLocation, string integrationSiteId, string siteName)
        {
            var retval = new StringCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("emailUniqueId", emailUniqueId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteId);

                using (CoreServiceChannelFactory<CoreServicesModel.IExchangeIntegrationService> factory =
                    CoreServicesCommunicator.CreateExchangeIntegrationServiceChannelFactory())
                {
                    CoreServicesModel.IExchangeIntegrationService clientChannel = factory.CreateChannel();

                    string updated = string.Empty;

                    // Same as GetEmailAttachments but forwards siteName; the target folder type is
                    // still sent empty and the updated folder id is still discarded.
                    var coreResult = clientChannel.GetEmailAttachments(
                        sessionId, emailUniqueId, targetLocation, integrationSiteId, siteName, string.Empty, ref updated);
                    if (coreResult != null)
                    {
                        retval.AddRange(coreResult);
                    }
                }
            }
            catch (Exception e)
            {
                // Now rethrow it as something the client will understand:
                throw ExceptionHandler.ProcessExceptionAsFault(e, includeDetailWithFault: true);
            }

            return retval;
        }
        #endregion

        #region Get Email Attachments 3
        /// <summary>
        /// Returns list of file names of email attachments saved by ActivityManager.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="getAttachmentsInput">GetAttachmentsInput.</param>
        /// <returns>List of full paths and file names of all of the saved email attachements.</returns>
        public GetAttachmentsOutput GetEmailAttachments3(string sessionId, GetAttachmentsInput getAttachmentsInput)
        {
            GetAttachmentsOutput output = new GetAttachmentsOutput();
            try
            {
                // The input object is checked before its members so a null input raises a
                // validation error rather than a NullReferenceException on the next line.
                ArgumentValidator.ValidateForNotNull("getAttachmentsInput", getAttachmentsInput);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("emailUniqueId", getAttachmentsInput.EmailUniqueId);
                // IntegrationSiteIdentity must be checked for null before its Id is read; only Id
                // is required, while Name and TargetFolderTypeId are forwarded as given.
                ArgumentValidator.ValidateForNotNull("getAttachmentsInput.IntegrationSiteIdentity", getAttachmentsInput.IntegrationSiteIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("getAttachmentsInput.IntegrationSiteIdentity.Id", getAttachmentsInput.IntegrationSiteIdentity.Id);

                using (var factory = CoreServicesCommunicator.CreateExchangeIntegrationServiceChannelFactory())
                {
                    var clientChannel = factory.CreateChannel();

                    string updatedFolderId = string.Empty;

                    var coreResult = clientChannel.GetEmailAttachments(
                        sessionId,
                        getAttachmentsInput.EmailUniqueId,
                        getAttachmentsInput.TargetLocation,
                        getAttachmentsInput.IntegrationSiteIdentity.Id,
                        getAttachmentsInput.IntegrationSiteIdentity.Name,
                        getAttachmentsInput.TargetFolderTypeId,
                        ref updatedFolderId);

                    // A null core result leaves Attachments unset on the output instead of an
                    // empty collection, so callers must handle a null Attachments property.
                    if (coreResult != null)
                    {
                        //Initialize the collection before adding additems to it, since we are not converting to whole sdk
                        //model from the core model using autommaper and thus we need to initialize the collection sdk object
                        //in the befow lines before adding the attachments obtained from core model to sdk model
                        output.Attachments = new StringCollection();
                        output.Attachments.AddRange(coreResult);
                    }

                    // UpdatedFolderId is copied even when no attachments came back, since the core
                    // call sets it through the out parameter regardless of the result.
                    output.UpdatedFolderId = updatedFolderId;
                }
            }
            catch (Exception exception)
            {
                // Validation failures and core service errors alike are converted here, so the
                // client sees a fault with detail instead of a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, includeDetailWithFault: true);
            }

            return output;
        }
        #endregion

        #region Get Exchange Folders
        /// <summary>
        /// Returns ExchangeFolderCollection.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="integrationSiteId">Identifier for configured integration site.</param> 
        /// <returns>List of Folders.</returns>
        public ExchangeFolderCollection GetExchangeFolders(string sessionId, string integrationSiteId)
        {
            var retval = new ExchangeFolderCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("integrationSiteId", integrationSiteId);

                using (CoreServiceChannelFactory<CoreServicesModel.IExchangeIntegrationService> factory =
                    CoreServicesCommunicator.CreateExchangeIntegrationServiceChannelFactory())
                {
                    CoreServicesModel.IExchangeIntegrationService clientChannel = factory.CreateChannel();
                    // The core service returns its own folder model type, which is mapped into the
                    // SDK collection on the next line.
                    DalsaTix.Integration.Model.Integration.ExchangeFolderCollection coreResult = clientChannel.GetExchangeFolders(sessionId, integrationSiteId);
                    // The core result is passed through without a null check, so how a null result
                    // is handled depends on ConvertFromCoreModel.
                    retval.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, includeDetailWithFault: true);
            }

            return retval;
        }
        #endregion

    }
}
