/*
 * Adapts a site to IIntegrationProxy through IsValidSite, which reads the site's ConnectionMode
 * setting to choose an authentication type, opens an AutostoreClient on the site's web service URL
 * and reports whether a test connection succeeded. The client is created and disposed within that
 * one call. The proxy therefore keeps no state between calls, and one instance can check any
 * number of sites in any order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Interfaces;

namespace DalsaTix.Core.Integration.AutoStore
{
    public class AutoStoreIntegrationProxy : IIntegrationProxy
    {
        public AutoStoreIntegrationProxy()
        {
        }

        /// <summary>
        /// Returns true only when the test connection reports success. A null site is rejected by
        /// the validator before any work is done. Any exception raised while reading settings,
        /// building the client or testing the connection is handed to
        /// ExceptionHandler.ProcessException, and if that returns, the method returns false.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "This is fine!!")]
        public bool IsValidSite(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            // Stays false unless TestConnection runs to completion and returns true.
            bool flag = false;
            // Declared outside the try so that the finally block can reach it; it stays null if
            // the constructor throws.
            AutostoreClient autostoreClient = null;
            try
            {
                // The default is no authentication, used when no setting asks for Windows
                // authentication.
                AutoStoreAuthenticationType authenticationType = AutoStoreAuthenticationType.None;
                // Every setting is scanned and nothing resets the type, so one match anywhere in
                // the collection is enough. For example, ConnectionMode=WindowsAuthentication
                // followed by ConnectionMode=Other still gives WindowsAuthentication.
                foreach (IntegrationSiteSetting integrationSiteSetting in site.IntegrationSiteSettings)
                {
                    // The setting name is matched ignoring case, but the value is compared with
                    // ordinal, case-sensitive ==, so a value written as windowsauthentication
                    // leaves the type at None.
                    if (integrationSiteSetting.Name.Equals("ConnectionMode", StringComparison.OrdinalIgnoreCase) && integrationSiteSetting.Value == "WindowsAuthentication")
                        authenticationType = AutoStoreAuthenticationType.WindowsAuthentication;
                }
                autostoreClient = new AutostoreClient(site.WebServiceUrl, authenticationType);
                // Any exception from here or from the constructor skips the assignment, so the
                // result keeps its false value.
                flag = autostoreClient.TestConnection();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
            }
            finally
            {
                // The null check covers a constructor that threw. Disposing here releases the
                // client whether the test returned true, returned false or threw.
                if (autostoreClient != null)
                    autostoreClient.Dispose();
            }
            return flag;
        }

        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
        }

        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            return null;
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            return null;
        }

        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
        }

        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            return null;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower", Justification = "Done as part of porting")]
        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            return null;
        }

        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            return null;
        }

        [SuppressMessage(
            "Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "integrationSite",
            Justification = "Done as per porting")]
        [SuppressMessage(
            "Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "repositoryFolder",
            Justification = "Done as per porting")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "integrationsite",
            Justification = "Done as per porting")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "getChildren",
            Justification = "Done as per porting")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "integrationsite",
            Justification = "Done as per porting")]
        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            return null;
        }

        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            return null;
        }

        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new NotImplementedException();
        }

        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new NotImplementedException();
        }

        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            throw new NotImplementedException();
        }

        public string ExecuteCrmAction(CrmAction action)
        {
            throw new NotImplementedException();
        }

        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new NotImplementedException();
        }
    }
}
