/*
 * Contract for a signing integration. ValidateIntegrationSite takes the full site. The other calls
 * are keyed by site identity: they list or read templates, read user settings, and create or
 * delete signing packages.
 */
#region Using

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Garrotix;


#endregion

namespace DalsaTix.Core.Model.Interfaces.Integration
{
    public interface IGarrotixCommunicator
    {
        IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite);

        SignDocTemplateIdentityCollection GetGarrotixTemplates(IntegrationSiteIdentity integrationSiteIdentity);

        SignDocTemplateSettings GetGarrotixTemplate(IntegrationSiteIdentity integrationSiteIdentity, SignDocTemplateIdentity templateIdentity);

        GarrotixUserSettings GetGarrotixUserSettings(IntegrationSiteIdentity integrationSiteIdentity);

        /// <summary>
        /// Returns a string. DeleteSigningPackage names its target by a string package id, and both
        /// calls take the site identity rather than the full site.
        /// </summary>
        string CreateSigningPackage(IntegrationSiteIdentity integrationSiteIdentity, SignDocumentsActivitySettings activitySettings, JobActivityIdentity jobActivity);

        void DeleteSigningPackage(IntegrationSiteIdentity integrationSiteIdentity, string packageId);
    }
}
