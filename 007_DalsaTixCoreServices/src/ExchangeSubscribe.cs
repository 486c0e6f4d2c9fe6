/*
 * A WCF service that passes subscription requests for an integration site to ExchangeHelper, and
 * saves a mail's attachments to a folder.
 */
using System;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Integration.Exchange;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ExchangeSubscribe : DefaultServiceBehavior, IExchangeSubscribe
    {
        public void Subscribe(String integrationSiteID)
        {
            ExchangeHelper.Subscribe(integrationSiteID);
        }

        public void Unsubscribe(String integrationSiteID)
        {
            // The site's subscription is removed through ExchangeHelper.UNSubscribe.
            ExchangeHelper.UNSubscribe(integrationSiteID);
        }

        public string[] GetAttachments(string emailUniqueID, string path, string siteID)
        {

            ArgumentValidator.ValidateStringForNotNullOrEmpty("emailUniqueID", emailUniqueID);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteID", siteID);
           
            // In a multitenant deployment the caller's path is ignored and replaced, without being
            // checked, by the generated-documents folder. Otherwise a non-empty path is required.
            if(ApplicationSettings.IsMultitenantDeployment)
            {
                path = ExchangeHelper.GetGeneratedDocumentsFolderPath();
            }
            else
            ArgumentValidator.ValidateStringForNotNullOrEmpty("TargetLocatiion", path);
            
            // A null and an empty RuntimeDocumentCollection are passed for the last two arguments.
            // The returned array comes straight from ExchangeHelper.GetAttachments.
            return ExchangeHelper.GetAttachments(emailUniqueID, path, siteID, null, new RuntimeDocumentCollection());
        }

    }
}
