/*
 * Reads a CRM site's settings into connection details and turns CRM service faults into user
 * errors. GetCrmDetails looks up each value through GetSetting, fills in defaults where one is
 * missing, picks the organization service address and builds the credentials to match the site
 * kind. GetCrmErrorMessageDetail stands alone: it takes any exception and gives back either a user
 * exception carrying the fault text or the exception it was given.
 */
namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.ServiceModel;
    using System.ServiceModel.Description;

    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Integration;

    using Microsoft.Xrm.Sdk;

    /// <summary>
    /// Reads the connection details of a Dynamics CRM site and turns CRM faults into user errors.
    /// </summary>
    public static class CrmHelper
    {
        /// <summary>
        /// Builds the details from the named site settings ("Server Name / IP", "Port", "Domain",
        /// "Username", "Password", "Organization", "Is Secure", "ClientId"). An online site's
        /// organization service is its identity location; an on-premises one is found under the
        /// server as {scheme}://{server}/{organization}/XRMServices/2011/Organization.svc.
        /// </summary>
        public static CrmDetails GetCrmDetails(IntegrationSite site)
        {
            ArgumentValidator.ValidateForNotNull("site", site);

            CrmDetails details = new CrmDetails();
            details.ServerAddress = GetSetting(site, GeneralConstants.ServerName);
            string port = GetSetting(site, GeneralConstants.Port);
            // The port is added only when both values are non-empty and the address has no colon
            // yet, so "crm01" with "5555" gives "crm01:5555", while "crm01:80" is kept as it is.
            if (!string.IsNullOrEmpty(details.ServerAddress) && !string.IsNullOrEmpty(port) && details.ServerAddress.IndexOf(':') < 0)
            {
                details.ServerAddress = details.ServerAddress + ":" + port;
            }

            details.Domain = GetSetting(site, GeneralConstants.Domain);
            // The ?? falls back to the site's own login only when the setting is absent; a setting
            // that is present but empty stays empty.
            details.UserName = GetSetting(site, GeneralConstants.UserName) ?? site.UserName;
            details.Password = GetSetting(site, GeneralConstants.Password) ?? site.Password;
            details.OrganizationName = GetSetting(site, GeneralConstants.OrganisationName);
            details.ClientId = GetSetting(site, GeneralConstants.ClientId);
            details.IsOnline = site.Online;
            bool isSecure;
            // A missing or unparseable value such as "yes" counts as not secure; only text that
            // bool.TryParse reads as true, like "True", sets it.
            details.IsSecure = bool.TryParse(GetSetting(site, GeneralConstants.IsSecureText), out isSecure) && isSecure;

            string location = site.Identity == null ? null : site.Identity.Location;
            if (details.IsOnline && !string.IsNullOrEmpty(location))
            {
                // The Uri constructor throws when the identity location is not a valid absolute
                // address.
                details.OrganizationServiceUrl = new Uri(location);
            }
            else if (!string.IsNullOrEmpty(details.ServerAddress) && !string.IsNullOrEmpty(details.OrganizationName))
            {
                details.OrganizationServiceUrl = new Uri(string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}://{1}/{2}/XRMServices/2011/Organization.svc",
                    details.IsSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                    details.ServerAddress,
                    details.OrganizationName));
            }

            details.ClientCredentials = new ClientCredentials();
            if (details.IsOnline)
            {
                details.ClientCredentials.UserName.UserName = details.UserName;
                details.ClientCredentials.UserName.Password = details.Password;
            }
            else
            {
                // On-premises sites log in with a Windows credential that carries the domain;
                // online sites above use a plain user name and password instead.
                details.ClientCredentials.Windows.ClientCredential = new NetworkCredential(details.UserName, details.Password, details.Domain);
            }

            return details;
        }

        /// <summary>
        /// A CRM service fault becomes a user error carrying the fault's own message; user errors
        /// and other exceptions are returned as they are.
        /// </summary>
        public static Exception GetCrmErrorMessageDetail(Exception ex)
        {
            FaultException<OrganizationServiceFault> fault = ex as FaultException<OrganizationServiceFault>;
            if (fault == null && ex != null)
            {
                // Only one level is unwrapped, so a fault nested deeper is not found. A null ex
                // gives a null fault, and null is returned.
                fault = ex.InnerException as FaultException<OrganizationServiceFault>;
            }

            if (fault != null && fault.Detail != null)
            {
                string message = fault.Detail.Message;
                if (fault.Detail.InnerFault != null && !string.IsNullOrEmpty(fault.Detail.InnerFault.Message))
                {
                    // The inner fault's text is joined with a space, for example "Create failed.
                    // Access denied."
                    message = message + " " + fault.Detail.InnerFault.Message;
                }

                return ExceptionHandler.CreateUserException(ErrorCode.IntegrationCrmServiceClientException, ex, message);
            }

            return ex;
        }

        private static string GetSetting(IntegrationSite site, string name)
        {
            if (site.IntegrationSiteSettings == null)
            {
                return null;
            }

            // Names match without regard to case, and the first matching setting wins when a name
            // appears twice.
            IntegrationSiteSetting setting = site.IntegrationSiteSettings.Find(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
            return setting == null ? null : setting.Value;
        }
    }
}
