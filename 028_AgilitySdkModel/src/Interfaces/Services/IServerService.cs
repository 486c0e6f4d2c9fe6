using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.AIProxyServices;
using Agility.Sdk.Model.Audit;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Calculations;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.CloudExtract;
using Agility.Sdk.Model.Component;
using Agility.Sdk.Model.CurrencyCodes;
using Agility.Sdk.Model.DeploymentSchedules;
using Agility.Sdk.Model.DotNet;
using Agility.Sdk.Model.DotNetController;
using Agility.Sdk.Model.Email;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.License;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Navigation;
using Agility.Sdk.Model.Package;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.RecentItems;
using Agility.Sdk.Model.References.DotNet;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.RetentionPolicy;
using Agility.Sdk.Model.Rules;
using Agility.Sdk.Model.Scripting;
using Agility.Sdk.Model.Search;
using Agility.Sdk.Model.Security;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.WorkAllocation;
using ServiceModel = System.ServiceModel;
using MethodInfo = Agility.Sdk.Model.DotNet.MethodInfo;
using ServerSettings = Agility.Sdk.Model.Server.ServerSettings;
using LicenseServer = Agility.Sdk.Model.License.LicenseServer;
using LicenseServers = Agility.Sdk.Model.License.LicenseServers;
using ServerSettingsSummary = Agility.Sdk.Model.Server.ServerSettingsSummary;
using Tenants = Agility.Sdk.Model.Tenants;
using Agility.Sdk.Model.Variables;
using ImportConnection = Agility.Sdk.Model.Capture.Import.ImportConnection;
using ImportConnectionSummary = Agility.Sdk.Model.Capture.Import.ImportConnectionSummary;
using SessionVariable = Agility.Sdk.Model.Variables.SessionVariable;
using SessionVariableFilter = Agility.Sdk.Model.Variables.SessionVariableFilter;
using SessionVariableIdentity = Agility.Sdk.Model.Variables.SessionVariableIdentity;
using CustomExceptionDetail = DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>Service interface for access to SDK based server functionality.</summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Valid Data")]
    [ServiceModel::ServiceContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "IServerService")]
    [ServiceModel::ServiceKnownType(typeof(object))]
    [ServiceModel::ServiceKnownType(typeof(object[]))]
    [ServiceModel::ServiceKnownType(typeof(object[][]))]
    public interface IServerService
    {
        #region Server

        /// <summary>Gets the settings for the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The settings for the server.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ServerSettings GetServerSettings(string sessionId);

        /// <summary>Gets the version 2 settings for the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The version 2 settings for the server.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ServerSettings2 GetServerSettings2(string sessionId);

        /// <summary>Gets the settings for the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="settingsSection">The settings section.</param>
        /// <returns>The settings for the server.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ServerSettings3 GetServerSettings3(string sessionId, short settingsSection);

        /// <summary>Gets the VRS profiles.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The VRS profiles.</returns>
        [ServiceModel::OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs",
             Justification = "ok")]
        ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId);

        /// <summary>Gets the document conversion profiles.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The document conversion profiles.</returns>
        [ServiceModel::OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
             MessageId = "DocConversion",
             Justification = "ok")]
        DocConversionProfileIdentityCollection GetDocConversionProfiles(string sessionId);

        /// <summary>Gets the document conversion profile summaries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The document conversion profiles.</returns>
        [ServiceModel::OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
             MessageId = "DocConversion", Justification = "ok")]
        DocConversionProfileSummaryCollection GetDocConversionProfileSummaries(string sessionId);

        /// <summary>Gets the associations for a document conversion profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="profileIdentity">The profile identifier.</param>
        /// <returns>The associations for the document conversion profile.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(string sessionId,
            DocumentConversionProfileIdentity profileIdentity);

        /// <summary>Deletes the specified document conversion profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of the document conversion profile to delete.</param>
        /// <param name="force">
        /// If true forcibly deletes the document conversion profile and object
        /// references even if has references to it from other product items.
        /// </param>
        [ServiceModel::OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
             MessageId = "DocConversion", Justification = "ok")]
        void DeleteDocConversionProfile(string sessionId, DocumentConversionProfileIdentity identity, bool force);

        /// <summary>Gets the PDF profile identities.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The PDF profile identities.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileIdentityCollection GetPdfProfileIdentities(string sessionId);

        /// <summary>Gets the page separation profiles.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The separation profiles.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId);

        /// <summary>Gets the page separation profile summaries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The separation profiles.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileSummaryCollection GetSeparationProfileSummaries(string sessionId);

        /// <summary>Gets the page separation profile summaries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "ignoreMaintenanceAccess">
        /// Indicates if the maintenance access controls on the items returned should be honoured or not.
        /// </param>
        /// <returns>The separation profiles.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileSummaryCollection GetSeparationProfileSummaries2(string sessionId, bool ignoreMaintenanceAccess);

        /// <summary>Gets the specified page separation profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="separationProfileIdentity">The page separation profile identifier.</param>
        /// <returns>The separation profile.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfile GetSeparationProfile(string sessionId, SeparationProfileIdentity separationProfileIdentity);

        /// <summary>Adds a page separation profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="separationProfile">The page separation profile.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddSeparationProfile(string sessionId, SeparationProfile separationProfile);

        /// <summary>Updates a page separation profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="separationProfile">The page separation profile.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSeparationProfile(string sessionId, SeparationProfile separationProfile);

        /// <summary>
        /// Gets the associations for a page separation profile.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="separationProfileIdentity">The page separation profile identity.</param>
        /// <returns>The associations for the page separation profile.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileAssociations GetSeparationProfileAssociations(string sessionId,
            SeparationProfileIdentity separationProfileIdentity);

        /// <summary>Gets the Barcode patchcode profile summaries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The Barcode/Patchcode profiles.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        BarcodePatchcodeProfileSummaryCollection GetBarcodePatchcodeProfileSummaries(string sessionId);

        /// <summary>Gets the specified Barcode/Patchcode profile</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="barcodePatchcodeProfileIdentity">The Barcode/Patchode profile identifier.</param>
        /// <returns>The Barcode/Patchcode profile.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        BarcodePatchcodeProfile GetBarcodePatchcodeProfile(string sessionId,
            BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity);

        /// <summary>Adds a Barcode/Patchcode profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="barcodePatchcodeProfile">The Barcode/Patchcode profile.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile);

        /// <summary>Updates a Barcode/Patchcode profile.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="barcodePatchcodeProfile">The Barcode/Patchcode profile.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile);

        /// <summary>
        /// Gets the associations for a Barcode/Patchcode profile.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="barcodePatchcodeProfileIdentity">The Barcode/Patchcode profile identity.</param>
        /// <returns>The associations for the Barcode/Patchcode profile.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        BarcodePatchcodeProfileAssociations GetBarcodePatchcodeProfileAssociations(string sessionId,
            BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity);

        /// <summary>
        /// Gets the specified PDF profile.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="pdfGenerationProfileIdentity">The PDF profile identifier.</param>
        /// <returns>The PDF profile.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfile GetPdfGenerationProfile(string sessionId,
            PdfGenerationProfileIdentity pdfGenerationProfileIdentity);


        /// <summary>
        /// Gets the associations for a PDF generation profile.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="pdfGenerationProfileIdentity">The PDF generation profile identifier.</param>
        /// <returns>The associations for the PDF generation profile.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileAssociations GetPdfGenerationProfileAssociations(string sessionId,
            PdfGenerationProfileIdentity pdfGenerationProfileIdentity);

        #endregion

        #region Lookups

        /// <summary>Gets the requested lookup.</summary>
        /// <param name = "lookupIdentity">The lookup identity.</param>
        /// <returns>The requested lookup.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Lookup GetLookup(LookupIdentity lookupIdentity);

        /// <summary>Adds a new lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="lookup">The lookup to add.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddLookup(string sessionId, Lookup lookup);

        /// <summary>Updates the lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="lookup">The lookup to update.</param>
        /// <param name="overwrite">
        /// Do we overwrite if a lookup with the same id already exists.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLookup(string sessionId, Lookup lookup, bool overwrite);

        /// <summary>Gets the lookups.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="lookupFilter">
        /// The filter to use to restrict the set of lookups returned.
        /// </param>
        /// <returns>The collection of lookups.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LookupSummaryCollection GetLookups(string sessionId, LookupFilter lookupFilter);
        
        /// <summary>Deletes the specified lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "lookupIdentity">The lookup identity.</param>
        /// <returns>
        /// True is the lookup deletion was successful, false otherwise.
        /// </returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteLookup(string sessionId, LookupIdentity lookupIdentity);

        /// <summary>Adds a new currency code lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "currencyCode">The currency code to add.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddCurrencyCode(string sessionId, CurrencyCode currencyCode);

        /// <summary>Updates a currency code lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "currencyCode">The currency code lookup to update.</param>
        /// <param name="overwrite">
        /// Do we overwrite if a currency code lookup with the same id already exists.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCurrencyCode(string sessionId, CurrencyCode currencyCode, bool overwrite);

        /// <summary>Gets the currency code lookups.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The currency code lookups.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        CurrencyCodeCollection GetCurrencyCodes(string sessionId);

        /// <summary>Deletes the specified currency code lookup.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "currencyCode">The currency code lookup to delete.</param>
        /// <returns>
        /// True is the currency code lookup deletion was successful, false otherwise.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteCurrencyCode(string sessionId, string currencyCode);

        /// <summary>Deletes the reporting staging data.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(string sessionId);

        #endregion

        #region Server

        /// <summary>Update settings on the server</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serverSettingInformation">
        /// Contains updated property information for server settings.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerSettings(string sessionId, ServerSettings serverSettingInformation);
        
        /// <summary>Update version 2 settings on the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serverSettingInformation2">
        /// Contains updated property information for the version 2 server settings.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerSettings2(string sessionId, ServerSettings2 serverSettingInformation2);
        
        /// <summary>Update settings on the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serverSettingInformation">
        /// Contains updated property information for server settings.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerSettings3(string sessionId, ServerSettings3 serverSettingInformation);

        /// <summary>Update settings on the server.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serverSettingInformation">
        /// Contains updated property information for server settings.
        /// </param>
        /// <param name="settingsSection">The settings section.</param>
        /// <returns>
        /// A JSON string containing a list of the settings that were updated.
        /// </returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string UpdateServerSettings4(string sessionId, ServerSettings3 serverSettingInformation,
            short settingsSection);

        #endregion

        #region Entities

        /// <summary>Gets the resource entity definition.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The resource entity definition.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        EntityDefinition GetResourceEntityDefinition(string sessionId);

        #endregion

        #region Cultures

        /// <summary>Gets the cultures.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The cultures.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        CultureCollection GetCultures(string sessionId);

        #endregion

        #region Server

        /// <summary>Gets the server id.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The server id.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string GetServerId(string sessionId);

        #endregion

        #region Processes

        /// <summary>Gets the collection of exceptions.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "exceptionFilter">The exception filter.</param>
        /// <returns>The collection of exceptions.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ProcessExceptionCollection GetExceptions(string sessionId, short exceptionFilter);

        #endregion

        #region Forms

        /// <summary>Deletes the navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenuIdentity">
        /// The identifier for the navigation menu.
        /// </param>
        /// <param name="categoryIdentity">The category identity.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity,
            CategoryIdentity categoryIdentity);

        /// <summary>Updates the specified navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name = "newNavigationMenuId">New navigation menu id (if present)</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNavigationMenu(string sessionId, NavigationMenu navigationMenu, string newNavigationMenuId);

        /// <summary>Adds the navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenu">The navigation menu to add.</param>
        /// <returns>
        /// The identifier for the navigation menu added to the system.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuIdentity AddNavigationMenu(string sessionId, NavigationMenu navigationMenu);

        /// <summary>Gets the navigation controls.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>THe navigation controls.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationControlCollection GetNavigationControls(string sessionId);

        /// <summary>Updates the quick application settings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="allowedProcess">The allowed process.</param>
        /// <param name="quickAppProcessSettings">The quickapp process settings.</param>
        /// <param name="associatedBusinessRule">
        /// The business rule to associate with the QuickApp.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateQuickAppProcessSettings(string sessionId, AllowedProcess allowedProcess,
            QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule);

        /// <summary>Gets the navigation menus.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenuFilter">
        /// The filter used to restrict the collection of navigation menus returned.
        /// </param>
        /// <returns>The collection of navigation menus.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuIdentityCollection GetNavigationMenus(string sessionId,
            NavigationMenuFilter navigationMenuFilter);

        /// <summary>Gets the navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenuIdentity">
        /// The identifier for the form.
        /// </param>
        /// <returns>The navigation menu.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenu GetNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity);

        #endregion

        #region SessionVariables

        
        /// <summary>Gets the set of session variables.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="sessionVariableFilter">
        /// The filter used to restrict the collection of session variables returned.
        /// </param>
        /// <returns>The session variables.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SessionVariableCollection GetSessionVariables(string sessionId, SessionVariableFilter sessionVariableFilter);

        /// <summary>Adds the session variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="sessionVariable">The session variable to add.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddSessionVariable(string sessionId, SessionVariable sessionVariable);

        /// <summary>Updates the session variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="sessionVariable">
        /// The session variable to update.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSessionVariable(string sessionId, SessionVariable sessionVariable);

        /// <summary>Deletes the session variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="sessionVariableIdentity">
        /// The session variable identifier.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSessionVariable(string sessionId, SessionVariableIdentity sessionVariableIdentity);

        #endregion

        #region Skill Levels

        /// <summary>Updates the skill levels.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="skillLevelCollection">
        /// The skill level collection containing the skill levels to update.
        /// </param>
        /// <param name = "overwrite">
        /// Do we overwrite existing skill levels.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSkillLevels(string sessionId, SkillLevelCollection skillLevelCollection, bool overwrite);
        #endregion

        #region Entities

        /// <summary>Deletes the resource extension entity.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="entityDefinitionIdentity">
        /// The entity definition identifier.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteResourceExtensionEntity(string sessionId, EntityDefinitionIdentity entityDefinitionIdentity);

        #endregion

        #region Regular Expression

        /// <summary>
        ///     Get the list of regular expressions.
        /// </summary>
       /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>Regular expression collection.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RegularExpressionCollection GetRegularExpressions(string sessionId);

        /// <summary>
        ///     Get the list of regular expressions.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>Regular expression 2 collection</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RegularExpression2Collection GetRegularExpressions2(string sessionId);

        /// <summary>Gets the specified regular expression.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="regularExpressionIdentity">
        /// The regular expression identifier.
        /// </param>
        /// <returns>The regular expression.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RegularExpression2 GetRegularExpression(string sessionId, RegularExpressionIdentity regularExpressionIdentity);

        /// <summary>
        ///     Adds a regular expression.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="expressionToAdd">
        /// The regular expression to add.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddRegularExpression(string sessionId, RegularExpression2 expressionToAdd);

        /// <summary>
        ///     Updates the regular expression.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="expressionToUpdate">
        /// The regular expression to update.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRegularExpression(string sessionId, RegularExpression2 expressionToUpdate);

        /// <summary>Deletes the specified regular expression.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The regular expression identity.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRegularExpression(string sessionId, RegularExpressionIdentity identity);

        #endregion

        #region Variables

        /// <summary>
        /// Checks whether the condition text is valid or not
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="conditionText">Expression text</param>
        /// <param name="variables">input collection</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResult ValidateConditionText(string sessionId, string conditionText, InputVariableCollection variables);

        #endregion

        #region WorkAllocation

        /// <summary>Gets the work allocation rules.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationFilter">
        /// The filter to use to restrict the set of work allocation rules returned.
        /// </param>
        /// <returns>The collection of work allocation rules.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleSummaryCollection GetWorkAllocationRules(string sessionId,
            WorkAllocationRuleFilter workAllocationFilter);

        #endregion

        #region Server
        /// <summary>Adds the data access connection string.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="connectionString">The connection string to add.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        void AddDASConnectionString(string sessionId, string connectionString);

        /// <summary>Deletes the data access connection string.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="connectionString">
        /// The connection string to delete.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        void DeleteDASConnectionString(string sessionId, string connectionString);

        /// <summary>Updates the data access connection string.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="connectionString">
        /// The connection string to update.
        /// </param>
        /// <param name = "oldConnectionString">The old connection string.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name",
            Justification = "For Now no change in method name")]
        void UpdateDASConnectionString(string sessionId, string connectionString, string oldConnectionString);

        /// <summary>Gets the data access connection strings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The data access connection strings.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        StringCollection GetDASConnectionStrings(string sessionId);

        #endregion

        #region Job Schedules

        /// <summary>Adds the job schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobSchedule">The job schedule to add.</param>
        /// <returns>
        /// The identifier for the schedule item added.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleIdentity AddJobSchedule(string sessionId, JobSchedule jobSchedule);

        /// <summary>Adds the schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="newSchedule">The new schedule to add.</param>
        /// <returns>
        /// The identifier for the schedule item added.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScheduleIdentity AddSchedule(string sessionId, NewSchedule newSchedule);

        #endregion

        #region Business Calendar
        /// <summary>Gets the time categories.</summary>
        /// <param name="sessionId">THe session identifier obtained when invoking Logon.</param>
        /// <returns>The set of time categories.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        TimeCategoryCollection GetTimeCategories(string sessionId);
        #endregion

        #region Machines

        /// <summary>Gets the machines.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The machine collection.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        MachineCollection GetMachines(string sessionId);

        #endregion

        #region Skill Levels

        /// <summary>Gets the server skill levels.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The skill levels.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelCollection GetSkillLevels(string sessionId);

        #endregion

        #region Variables

        /// <summary>Gets the collection of server variables.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serverVariablesFilter">
        /// The variable filter.
        /// </param>
        /// <returns>The server variable collection.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetServerVariables(string sessionId, ServerVariablesFilter serverVariablesFilter);

        #endregion

        #region Job Schedules

        /// <summary>Deletes the job schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleIdentity">The job schedule identifier.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity);

        /// <summary>Deletes the schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="scheduleIdentity">The schedule identifier.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSchedule(string sessionId, ScheduleIdentity scheduleIdentity);

        #endregion

        #region Skill Levels

        /// <summary>Gets the specified skill level.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <returns>The skill level for the specified skill level value.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SkillLevel GetSkillLevel(string sessionId, short skillLevel);

        #endregion

        #region Notes

        /// <summary>Gets the note types.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The collection of note types.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NoteTypeCollection GetNoteTypes(string sessionId);

        #endregion

        #region Audit
        /// <summary>Removes all audit log entries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAllAuditLogEntries(string sessionId);

        /// <summary>Removes all completed jobs.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAllCompletedJobs(string sessionId);

        /// <summary>
        /// Removes one or all jobs that have been completed, either successfully or by
        /// recording a fatal error, with the specified date/time range.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dateFrom">The date from.</param>
        /// <param name="dateTo">The date to.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void RemoveCompletedJobs(string sessionId, DateTime dateFrom, DateTime dateTo);

        /// <summary>Removes the audit log entries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "auditType">Type of the audit.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAuditLogEntries(string sessionId, short auditType, DateTime fromDate, DateTime toDate);

        /// <summary>Gets the audit entries.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="auditTypes">The audit types.</param>
        /// <param name="fromDate">The date/time from which to get audit entries.</param>
        /// <param name="toDate">The date/time to which to get audit entries.</param>
        /// <returns>The audit entries.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        AuditEntryCollection GetAuditEntries(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate,
            DateTime toDate);

        /// <summary>Gets the audit entry types.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The audit entry types.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        AuditTypeCollection GetAuditEntryTypes(string sessionId);

        #endregion

        #region Job Schedules

        /// <summary>Updates the job schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobSchedule">The job schedule to update.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateJobSchedule(string sessionId, JobSchedule jobSchedule);

        /// <summary>Updates the schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="updatedSchedule">The updated schedule details.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSchedule(string sessionId, UpdatedSchedule updatedSchedule);

        #endregion

        #region Variables

        /// <summary>Adds a server variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableSummary">
        /// The variable to add.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddServerVariable(string sessionId, VariableSummary variableSummary);

        /// <summary>Updates a server variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableSummary">
        /// The variable to update.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerVariable(string sessionId, VariableSummary variableSummary);

        /// <summary>Updates a set of server variables.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="updatedVariables">
        /// The variables to update.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerVariables(string sessionId, VariableValue2Collection updatedVariables);

        /// <summary>Deletes a server variable.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableSummary">
        /// The variable to delete.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServerVariable(string sessionId, VariableSummary variableSummary);

        #endregion

        #region Job Schedules

        /// <summary>Gets the job schedules.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleFilter">The job schedule filter.</param>
        /// <returns>The collection of job schedules.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter);

        /// <summary>Gets the specified job schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleIdentity">The job schedule identifier.</param>
        /// <returns>The job schedule.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        JobSchedule GetJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity);

        /// <summary>Gets the specified schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="scheduleIdentity">The schedule identifier.</param>
        /// <param name = "categoryIdentity">The category identity.</param>
        /// <returns>The schedule.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Schedule GetSchedule(string sessionId, ScheduleIdentity scheduleIdentity, CategoryIdentity categoryIdentity);

        /// <summary>Adds the note type.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="noteType">The note type</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddNoteType(string sessionId, NoteType noteType);
        #endregion

        #region Dot-Net Components

        /// <summary>Interrogates the dot-net component.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="componentIdentity">
        /// The dot net component identifier.
        /// </param>
        /// <returns>The dot-net component.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetComponent InterrogateDotNetComponent(string sessionId, DotNetComponentIdentity componentIdentity);

        /// <summary>Interrogates the dot net method.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetMethodIdentity">The dot net method identifier.</param>
        /// <returns>The dot-net method.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetMethod InterrogateDotNetMethod(string sessionId, DotNetMethodIdentity dotNetMethodIdentity);

        /// <summary>Verifies the dot net component.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="componentIdentity">
        /// The component identifier.
        /// </param>
        /// <returns>The verified component.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetComponent VerifyDotNetComponent(string sessionId, DotNetComponentIdentity componentIdentity);

        /// <summary>Gets the dot net component classes.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetComponentIdentity">
        /// The dot net component identifier.
        /// </param>
        /// <returns>The dot net component classes.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetDotNetComponentClasses(string sessionId, DotNetComponentIdentity dotNetComponentIdentity);
        #endregion

        #region References

        /// <summary>Gets the collection of dot net references.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetReferenceFilter">The dot-net reference filter.</param>
        /// <returns>The dot net references.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetReferenceCollection GetDotNetReferences(string sessionId, DotNetReferenceFilter dotNetReferenceFilter);

        #endregion

        #region Dot-Net Components

        /// <summary>Interrogates the dot net class.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetClassIdentity">The dot-net class to interogate.</param>
        /// <returns>The dot net class details.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetClass InterrogateDotNetClass(string sessionId, DotNetClassIdentity dotNetClassIdentity);
        #endregion

        #region Variables

        /// <summary>
        ///  Gets the details of whether the variable is in use or not.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>True if the variable is in use, false otherwise.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool IsServerVariableInUse(string sessionId, VariableIdentity variableIdentity);

        /// <summary>
        ///  Gets the variable associations.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <returns>The list of variable type and name usages.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        VariableAssociationCollection GetServerVariableAssociations(string sessionId, VariableIdentity variableIdentity);

        #endregion

        #region Session Variables

        /// <summary>
        ///  Gets the session variable associations.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="sessionVariableIdentity">
        /// The session variable identity.
        /// </param>
        /// <returns>The list of session variable usages.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SessionVariableAssociationCollection GetSessionVariableAssociations(string sessionId,
            SessionVariableIdentity sessionVariableIdentity);
        #endregion

        #region Dot Net References

        /// <summary>Gets the dot net reference for the specified identity.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="referenceIdentity">The Dot Net reference identity.</param>
        /// <returns>The dot net reference.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetReference GetDotNetReference(string sessionId, DotNetReferenceIdentity referenceIdentity);

        #endregion

        #region Web Services References

        /// <summary>Adds the web service reference.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReference">The web service reference.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddWebServiceReference(string sessionId, WebServiceReference webServiceReference);

        /// <summary>Updates the web service reference.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReference">The web service reference.</param>
        /// <param name = "regenerateProxy">do we regenerate proxy.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWebServiceReference(string sessionId, WebServiceReference webServiceReference,
            bool regenerateProxy);

        /// <summary>Deletes the web service reference.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReferenceIdentity">The web service reference identity.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWebServiceReference(string sessionId, WebServiceReferenceIdentity webServiceReferenceIdentity);

        /// <summary>Gets the web service reference.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReferenceIdentity">The web service reference identity.</param>
        /// <returns>The web service reference.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WebServiceReference GetWebServiceReference(string sessionId, WebServiceReferenceIdentity webServiceReferenceIdentity);

        /// <summary>Gets the collection of web service references.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReferenceFilter">
        /// The web service reference filter.
        /// </param>
        /// <returns>The collection of web service references.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WebServiceReferenceCollection GetWebServiceReferences(string sessionId,
            WebServiceReferenceFilter webServiceReferenceFilter);

        #endregion

        #region Dot Net References

        /// <summary>Adds a dot-net reference.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetReference">The dot-net reference to add.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddDotNetReference(string sessionId, DotNetReference dotNetReference);

        /// <summary>
        ///     Updates the dot net reference.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="reference">The dot net reference.</param>
        /// <param name="overwrite">True if the reference is to be overwritten if it already exists.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDotNetReference(string sessionId, DotNetReference reference, bool overwrite);
        #endregion

        #region Product Version

        /// <summary>Gets the version of the database.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The version of the database.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string GetProductDatabaseVersion(string sessionId);

        /// <summary>Gets the product version details.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The product version details.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ProductVersionDetails GetProductVersionDetails(string sessionId);

        #endregion

        #region Thread Pools

        /// <summary>Gets the thread pools.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>THe thread pool collection.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ThreadPoolCollection GetThreadPools(string sessionId);

        #endregion

        #region Scripting

        /// <summary>
        /// Gets the collection of scripting languages.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="scriptingEngineName">The scripting engine name.</param>
        /// <returns>The scripting languages.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScriptingLanguageCollection GetScriptingLanguages(string sessionId, string scriptingEngineName);

        /// <summary>Gets the scripting settings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The scripting settings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScriptingSettings GetScriptingSettings(string sessionId);

        #endregion

        #region Job Schedules

        /// <summary>
        /// Locks (disables) the specified job schedule so that it cannot be executed.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleIdentity">The job schedule identifier.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void LockJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity);

        /// <summary>Unlocks the specified job schedule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleIdentity">The job schedule identifier.</param>
        /// <param name = "force">
        /// if set to <c>true</c> the job schedule is to be forcibly unlocked (enabled).
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UnlockJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity, bool force);

        /// <summary>
        /// Gets the value of the installation type (standalone, client server)
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The value of the installation type.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>        
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        short GetInstallationType(string sessionId);

        #endregion

        #region Search
        /// <summary>
        /// Searches the items.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "filter">The filter to use to decide what to return from the search.</param>
        /// <returns>The search item results matching the filter criteria.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>        
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SearchItemResultCollection SearchItems(string sessionId, SearchItemsFilter filter);
        #endregion

        #region Protected Items

        /// <summary>Gets the protected items.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <returns>The protected items.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ProtectedItemSummaryCollection GetProtectedItems(string sessionId, ProtectedItemFilter protectedItemFilter);

        /// <summary>Deletes the protected item.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="itemToDelete">The item to delete.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteProtectedItem(string sessionId, ProtectedItemSummary itemToDelete);
        #endregion

        #region WorkAllocation

        /// <summary>Adds a new work allocation rule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkAllocationRule(string sessionId, WorkAllocationRule workAllocationRule);

        /// <summary>Updates the specified work allocation rule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        /// <param name = "overwrite">
        /// Do we overwrite if a work allocation rule with the same identity already exists.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkAllocationRule(string sessionId, WorkAllocationRule workAllocationRule, bool overwrite);

        /// <summary>Deletes the work allocation rule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity);

        /// <summary>Gets the work allocation rule.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRuleIdentity">
        /// The work allocation rule identity.
        /// </param>
        /// <returns>The work allocation rule.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRule GetWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity);
        #endregion

        #region References

        /// <summary>
        /// Deletes the specified Dot Net references.
        /// </summary>
        /// <param name="sessionId">
        /// The session identifier obtained when invoking Logon.
        /// </param>
        /// <param name="reference">
        /// The dot-net reference identity
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDotNetReference(string sessionId, DotNetReferenceIdentity reference);
        #endregion

        #region Scripting

        /// <summary>Validates the VB script.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="script">The script to validate.</param>
        /// <returns>The validation result.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        VBScriptValidationResult ValidateVBScript(string sessionId, string script);

        /// <summary>Validates the dot net script.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="script">The script to validate.</param>
        /// <returns>The validation result.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        DotNetScriptValidationResult ValidateDotNetScript(string sessionId, DotNetScript script);

        #endregion

        #region DotNet

        /// <summary>Gets the method info for the specified method.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assemblyType">The assembly type.</param>
        /// <param name="method">The method.</param>
        /// <returns>The method information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        MethodInfo GetDotNetMethodInfo(string sessionId, AddIn assemblyType, MethodIdentity method);

        #endregion

        #region Server

        /// <summary>Gets the server languages.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The server languages.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        LanguageCollection GetServerLanguages(string sessionId);

        #endregion

        #region Licensing

        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseKey">
        /// The license key.
        /// </param>
        /// <param name="options">The license options.</param>
        /// <returns>The product license settings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicenseSettings(string sessionId, string licenseKey,
            LicenseValidationOptions options);

        /// <summary>
        /// Gets the product license servers.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The product license servers.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LicenseServers GetProductLicenseServers(string sessionId);

        /// <summary>
        /// Gets the product license servers.
        /// </summary>
        /// <remarks>This method should be used by 8.7 and higher components along with the 
        /// GetProductLicenseServers(sessionId) while 8.6 only uses the GetProductLicenseServers(sessionId) and
        /// assumes that when there is only one license server that it is the one for the local server.</remarks>
        /// <returns>The product license servers.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        LicenseServers GetProductLicenseServers2();

        /// <summary>
        /// Updates the product license servers.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseServers">The license servers.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProductLicenseServers(string sessionId, LicenseServers licenseServers);

        /// <summary>
        /// Updates the product license servers.
        /// </summary>
        /// <param name="licenseServers">The license servers.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProductLicenseServers2(LicenseServers licenseServers);
        #endregion

        #region WebServices
        /// <summary>
        /// Gets whether the web service reference is in use or not.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="webServiceReferenceIdentity">
        /// The web service reference identity.
        /// </param>
        /// <returns>True if the web service reference is in use, false otherwise.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool IsWebServiceReferenceInUse(string sessionId, WebServiceReferenceIdentity webServiceReferenceIdentity);
        #endregion

        #region Package

        /// <summary>Exports a package (capture project, Dot Net component(s), or navigation menu(s).</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="options">Package export options.</param>
        /// <returns>A byte array containing the exported package.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackage(string sessionId, PackageExportOptions options);
        
        /// <summary>
        /// Imports a package of items (capture projects, Dot Net components and web services).
        /// </summary>
        /// <param name="importParameter">
        /// The encapsulated parameters used to import a package.
        /// </param>
        /// <exception cref="System.ServiceModel.FaultException{T}">The exception that is thrown if the package cannot be imported.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ImportPackage(ImportPackageParameter importParameter);

        #endregion

        #region Calculations
        /// <summary>Executes a loop.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="complexVariableValue">
        /// The complex variable value.
        /// </param>
        /// <param name="numberOfColumns">The number of columns.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="varMembers">The variable members.</param>
        /// <returns>The loop output object.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LoopOutput ExecuteLoop(string sessionId, object complexVariableValue, int numberOfColumns, double startIndex,
            ComplexVarColumnMappingCollection varMembers);

        /// <summary>Executes a loop with encapsulated options.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="loopInput">The encapsulated loop input data.</param>
        /// <returns>The loop output object.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LoopOutput ExecuteLoop2(string sessionId, LoopInput loopInput);

        /// <summary>
        /// Execute a calculation node - executes the variable expressions in the node. It
        /// returns all the values calculated after the execution.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="calculationNode">The calculation node.</param>
        /// <returns>The output variable collection.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        OutputVariableCollection ExecuteCalculationNode(string sessionId, CalculationNode calculationNode);

        /// <summary>
        /// Validates a calculation node.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="calculationNode">The calculation node.</param>
        /// <returns>The validation result.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResult ValidateCalculationNode(string sessionId, CalculationNode calculationNode);

        #endregion

        #region Package

        /// <summary>Loads package information from package data.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="packageData">The package data.</param>
        /// <returns>The package information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PackageInformation GetPackageInformation(string sessionId, byte[] packageData);
        #endregion

        #region Email

        /// <summary>
        /// Send an email using the specified email information and SMTP server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="emailInfo">The email information.</param>
        /// <param name="smtpServerName">The SMTP server name.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void SendEmail(string sessionId, EmailInfo emailInfo, string smtpServerName);

        /// <summary>
        /// Sends an email using the specified email information.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="emailInfo">The email information.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void SendEmail2(string sessionId, EmailInfo2 emailInfo);

        #endregion

        #region SLA Statuses
        /// <summary>Gets the SLA statuses.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The SLA statuses.</returns>
        [ServiceModel::OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA",
            Justification = "Name should have that to identify")]
        SLAStatusCollection GetSLAStatuses(string sessionId);

        #endregion

        #region Job Schedules

        /// <summary>
        /// Determines whether the specified job schedule is locked (disabled).
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns>
        /// The resource identity of the owner of the lock, or null if the job schedule
        /// is not locked.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Resources.ResourceIdentity IsJobScheduleLocked(string sessionId, JobScheduleIdentity scheduleIdentity);

        #endregion

        #region Notes

        /// <summary>Updates the note type.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="noteType">The note type.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNoteType(string sessionId, NoteType noteType);

        /// <summary>Deletes the note type.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="noteTypeId">The note type id.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNoteType(string sessionId, string noteTypeId);

        /// <summary>Deletes the notes.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="noteIds">The collection of note ids.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNotes(string sessionId, StringCollection noteIds);
        #endregion

        #region Localisation Strings
        /// <summary>Gets the localisation strings for the specified section key and table ID.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <returns>Localisation strings collection.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        LocalisationStringsCollection GetLocalisationStrings(string sessionId,
            LocalisationIdentity localisationIdentity);


        /// <summary>Saves the localisation strings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationIdentity">The identity of the localisation strings to save.</param>
        /// <param name="localisationStrings">The localisation strings.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        void SaveLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity,
            LocalisationStringsCollection localisationStrings);

        /// <summary>Saves the localisation strings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationIdentity">The identity of the localisation strings to save.</param>
        /// <param name="localisationStrings">The localisation strings.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        void SaveLocalisationStrings2(string sessionId, LocalisationIdentity2 localisationIdentity,
            LocalisationStringsCollection localisationStrings);
        #endregion

        #region WorkAllocation
        /// <summary>Imports the work allocation rules.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRulesToImport">
        /// The work allocation rules to import.
        /// </param>
        /// <param name = "overwrite">
        /// Do we overwrite if a work allocation rule with the same id already exists.
        /// </param>
        /// <returns>Any errors that were encountered.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleImportErrorCollection ImportWorkAllocationRules(string sessionId,
            ExportedWorkAllocationRuleCollection workAllocationRulesToImport, bool overwrite);

        #endregion

        #region WebServices

        /// <summary>Executes the restful web service and returns details about the resulting output.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="restfulService">The restful service to execute.</param>
        /// <param name="inputs">The restful service inputs.</param>
        /// <param name="expressions">
        /// The restful service output expressions to execute.
        /// </param>
        /// <returns>The restful service output results.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RestfulServiceOutput ExecuteRestfulWebService(string sessionId, RestfulService restfulService,
            RestfulServiceInputCollection inputs, RestfulServiceExpressionCollection expressions);

        /// <summary>Executes the restful web service and returns details about the resulting output.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="restfulServiceInput">The restful service ui inputs.</param>
        /// <returns>The restful service output data.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        RestfulServiceOutputData ExecuteRestfulWebService2(string sessionId, RestfulServiceInputData restfulServiceInput);
        #endregion

        #region Localisation Strings
        /// <summary>Imports the localisation strings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationStringsToImport">
        /// The localisation strings to import.
        /// </param>
        /// <returns>Any errors that were encountered.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisationstrings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        LocalisationStringsImportErrorCollection ImportLocalisationStrings(string sessionId,
            ExportedLocalisationStringsCollection localisationStringsToImport);

        /// <summary>Imports the localisation strings.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationStringsToImport">
        /// The localisation strings to import.
        /// </param>
        /// <param name="autoReleaseForms">Whether to automatically release new forms on updates or not.</param>
        /// <returns>Any errors that were encountered.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisationstrings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        LocalisationStringsImportErrorCollection ImportLocalisationStrings2(string sessionId,
            ExportedLocalisationStringsCollection localisationStringsToImport, bool autoReleaseForms);
        #endregion

        #region Licensing
        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The product license settings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicense(string sessionId);

        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The product license settings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        ProductLicenseSettings GetProductLicense2();

        /// <summary>
        /// Gets the product licenses held by the specified license server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">True to include expired licenses.</param>
        /// <returns>The product licenses.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        ProductLicenses GetProductLicenses(string sessionId, LicenseServer licenseServer,
            bool getExpiredLicenses = false);
        #endregion

        #region Navigation Menus

        /// <summary>Gets the navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenuIdentity">
        /// The identifier for the form.
        /// </param>
        /// <returns>The navigation menu.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenu2 GetNavigationMenu2(string sessionId, NavigationMenuIdentity navigationMenuIdentity);

        /// <summary>Adds the navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenu">The navigation menu to add.</param>
        /// <returns>
        /// The identifier for the navigation menu added to the system.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuIdentity AddNavigationMenu2(string sessionId, NavigationMenu2 navigationMenu);

        /// <summary>Updates the specified navigation menu.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name = "newNavigationMenuId">New navigation menu id (if present)</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNavigationMenu2(string sessionId, NavigationMenu2 navigationMenu, string newNavigationMenuId);
        #endregion

        #region System Tasks

        /// <summary>Gets a collection of system tasks.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The system tasks.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskSummaryCollection GetSystemTasks(string sessionId);
        
        /// <summary>Gets a collection of system tasks.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The system tasks.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskSummary2Collection GetSystemTasks2(string sessionId);

        /// <summary>Gets the settings for a system task.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The worker task identity.</param>
        /// <returns>The system task.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        SystemTaskSettings GetSystemTaskSettings(string sessionId, WorkerTaskIdentity identity);

        /// <summary>
        /// Updates the settings for the specified system task.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="systemTaskSettings">The system task settings.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSystemTaskSettings(string sessionId, WorkerTaskSummary systemTaskSettings);

        /// <summary>
        /// Updates the settings for the specified system task.
        /// </summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="systemTaskSettings">The system task settings.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSystemTaskSettings2(string sessionId, WorkerTaskSummary2 systemTaskSettings);
        #endregion

        #region Import
        /// <summary>
        /// Test the email connection based on the import control parameters.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnection">The import connection.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void TestImportConnection(string sessionId, ImportConnection importConnection);

        /// <summary>
        /// Checks if selected mailbox exists in email server or not.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importSource">The import source.</param>
        /// <param name="importConnectionSummary">The import connection summary.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void TestMailbox(string sessionId, ImportSource importSource, ImportConnectionSummary importConnectionSummary);

        /// <summary>
        /// Checks if archive path is valid or not
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="archivePath">The archive path.</param>
        /// <param name="importConnectionSummary">The import connection summary.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void TestArchivePath(string sessionId, string archivePath, ImportConnectionSummary importConnectionSummary);

        /// <summary>
        /// Get list of users from specified fax server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importFaxServer">The import fax server.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <param name="importConnectionIdentity">The import fax server identity.</param>
        /// <returns>The collection of users for the specified fax server.</returns>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        FaxUserCollection GetFaxUsers(string sessionId, ImportFaxServer importFaxServer, ImportSourceIdentity importSourceIdentity, ImportConnectionIdentity importConnectionIdentity);

        /// <summary>
        /// Add Import Connection to server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnection">The import connection.</param>
        /// <returns>The identity of the added import connection.</returns>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection);

        /// <summary>
        /// Deletes the import connection.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteImportConnection(string sessionId, ImportConnectionIdentity importConnectionIdentity);

        /// <summary>
        /// Gets import connection from server
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of import connection to get.</param>
        /// <returns>The import connection.</returns>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity);

        /// <summary>Gets the import connections.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The import connection collection.</returns>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
                           Justification = "This should be a method not a property")]
        ImportConnectionIdentityCollection GetImportConnections(string sessionId);

        /// <summary>
        /// Gets the import connections.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The import connections.</returns>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        ImportConnectionCollection GetImportConnections2(string sessionId);

        /// <summary>
        /// Updates the specified import connection.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnection">The import connection to update.</param>
        /// <param name="overwrite">True to overwrite the import connection</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateImportConnection(string sessionId, ImportConnection importConnection, bool overwrite);

        /// <summary>
        /// Activates the import source.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity);

        /// <summary>
        /// Deactivates the import source.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">thrown if an exception occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeactivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity);

        #endregion

        #region Package

        /// <summary>Exports a package (capture project, Dot Net component(s), or navigation menu(s)).</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="options">
        /// The Package Export Options to restrict the export of data.
        /// </param>
        /// <returns>The exported data.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackage2(string sessionId, PackageExportOptions2 options);

        /// <summary>Loads package information from package data.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="packageData">The package data.</param>
        /// <param name="isLegacy">True if the data loaded from an older package version.</param>
        /// <returns>The package information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PackageInformation2 GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy);
        #endregion

        #region Licensing

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="serverName">The server name.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(string sessionId, string activationCode, string serverName);

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="serverName">The server name.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense2(string activationCode, string serverName);

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <returns>The product license activation code.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode,
            string machineId);

        /// <summary>
        /// Gets the machine id.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The machine id.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string GetMachineId(string sessionId);

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="serverName">The server name.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(string sessionId, string serialNumber, string productCode,
            string machineId, string serverName);

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="serverName">The server name.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically2(string serialNumber, string productCode,
            string machineId, string serverName);
        #endregion

        #region Package

        /// <summary>
        /// Imports a package of items (capture projects, Dot Net components and web services).
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="packageData">The package data to import.</param>
        /// <param name="importOptions">
        /// The import data restrictions.
        /// </param>
        /// <returns>The result of the package import.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageResult ImportPackage2(string sessionId, byte[] packageData,
            PackageImportOptions2 importOptions);
        #endregion

        #region Session Variables
        /// <summary>Gets the variable owner type.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="variableIdentity">The variable identifier.</param>
        /// <returns>The owner type for the variable (profile, or capture project).</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        short GetVariableOwnerType(string sessionId, Model.Variables.VariableIdentity2 variableIdentity);
        #endregion

        #region Package

        /// <summary>
        /// Imports a package of items (capture projects, Dot Net components and web services).
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="packageData">The package data to import.</param>
        /// <param name="importOptions">
        /// The import data restrictions.
        /// </param>
        /// <param name="packageImportType">The package import type (MSI, CPS or DSD</param>
        /// <returns>The result of the package import.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageResult ImportPackage3(string sessionId, byte[] packageData, PackageImportOptions3 importOptions,
            short packageImportType);

        /// <summary>
        /// Gets information about a package to import which enables package contents to be selectively imported.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="packageData">The package data to import.</param>
        /// <param name="packageImportType">The package import type (MSI, CPS or DSD</param>
        /// <returns>The package data import information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageInfo GetImportPackageData(string sessionId, byte[] packageData, short packageImportType);
        #endregion

        #region WorkAllocation

        /// <summary>
        /// Exports the work allocation rules.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="workAllocationRuleIdentityCollection">The collection of work allocation rule identities to extract.</param>
        /// <returns>The exported work allocation rules.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ExportedWorkAllocationRuleCollection ExportWorkAllocationRules(string sessionId, WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection);
        #endregion

        #region Localisation Strings
        /// <summary>Exports the specified the localisation strings.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="localisationIdentityCollection">
        /// A collection of localisation string identifiers to export.
        /// </param>
        /// <returns>The export localisation strings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "localisation", Justification = "Valid Data")]
        ExportedLocalisationStringsCollection ExportLocalisationStrings(string sessionId,
            LocalisationIdentityCollection localisationIdentityCollection);
        #endregion

        #region License Servers
        /// <summary>
        /// Ascertains whether the server is configured for the integration server or the data server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>True if the server is set up for the integration server, false otherwise.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool IsIntegrationServer(string sessionId);
        #endregion

        #region Retention Policy
        /// <summary>Gets the set of retention policy failure types.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The retention policy failure types collection.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes(string sessionId);

        /// <summary>
        /// Gets the set of retention policy failures.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="filter">The retention policy filter.</param>
        /// <returns>The collection of retention policy failures.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RetentionPolicyFailureCollection GetRetentionPolicyFailures(string sessionId,
            RetentionPolicyFailureFilterCriteria filter);
        #endregion

        #region Server

        /// <summary>Forces all users to change their password on next logon.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ForceAllUsersToChangePasswordOnNextLogon(string sessionId);


        /// <summary>Updates the federated authentication setting.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="useFederatedAuthentication">
        /// if set to <c>true</c> [use federated authentication].
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFederatedAuthenticationSetting(string sessionId, bool useFederatedAuthentication);
        #endregion

        #region Capture

        /// <summary>
        /// Gets the Page Renditions.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The page rendition data used when exporting to Analytics for Capture.</returns>
        [ServiceModel::OperationContract]
        PageRenditionCollection GetPageRenditions(string sessionId);

        /// <summary>
        /// Gets the reporting tags used when exporting to Analytics for Capture.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The reporting tag identifiers and descriptions.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ReportingTagCollection GetReportingTags(string sessionId);

        /// <summary>Safes the page renditions.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="pageRenditions">The page renditions.</param>
        [ServiceModel::OperationContract]
        void SavePageRenditions(string sessionId, PageRenditionCollection pageRenditions);

        /// <summary>Safes the reporting tags.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="reportingTags">The reporting tags.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void SaveReportingTags(string sessionId, ReportingTagCollection reportingTags);
        #endregion

        #region Server

        /// <summary>Gets the server settings summary.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The server settings summary.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ServerSettingsSummary GetServerSettingsSummary(string sessionId);

        /// <summary>Generates the capture security key.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void GenerateNewSecurityKey(string sessionId);

        /// <summary>Gets the set of capture projects that are preloaded.</summary>
        /// <returns>
        /// Collection of the capture project identities that are preloaded.
        /// </returns>
        [ServiceModel::OperationContract]
        Capture.ProjectIdentityCollection GetCaptureProjectsToPreload(string sessionId);
        #endregion

        #region Lookups

        /// <summary>Gets the requested lookups.</summary>
        /// <param name="lookupIdentityCollection">The lookup identity collection.</param>
        /// <returns>The requested lookups.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LookupCollection GetLookups2(LookupIdentityCollection lookupIdentityCollection);
        #endregion

        #region Audit

        /// <summary>Gets the audit entries.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="auditTypes">The audit types.</param>
        /// <param name="fromDate">The date/time from which to get audit entries.</param>
        /// <param name="toDate">The date/time to which to get audit entries.</param>
        /// <param name="category">The audit category.</param>
        /// <param name="level">The audit level.</param>
        /// <returns>The audit entries.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        AuditEntry2Collection GetAuditEntries2(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate,
            DateTime toDate, short category, short level);

        /// <summary>Gets the audit entries.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="filter">The audit entry filter to apply to the returned entries.</param>
        /// <returns>The audit entries.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        AuditEntry2Collection GetAuditEntries3(string sessionId, AuditEntriesFilter filter);

        /// <summary>Gets the audit categorisations.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The audit categorisations.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
                   MessageId = "Categorisations", Justification = "Same name is required")]
        AuditCategorisations GetAuditCategorisations(string sessionId);
        #endregion

        #region Scanning

        /// <summary>Gets the VRS profiles, for the profiles that the user has access to.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="vrsProfileIdentities">The VRS profile identities, for the profiles that the user has access to.</param>
        /// <returns>The VRS profiles.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileCollection GetScanVrsProfilesConfiguration(string sessionId, ScanVrsProfileIdentityCollection vrsProfileIdentities);

        /// <summary>Gets the scan VRS profile associations.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="scanVrsProfileIdentity">
        /// The scan VRS profile identifier.
        /// </param>
        /// <returns>
        /// The list of where the specified scan VRS profile is used.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileAssociations GetScanVrsProfileAssociations(string sessionId,
            ScanVrsProfileIdentity scanVrsProfileIdentity);

        /// <summary>Gets the data for the specified asset.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assetId">The asset identifier.</param>
        /// <returns>The asset data.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetAssetData(string sessionId, string assetId);

        /// <summary>Gets the VRS profile summaries.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileSummaryCollection GetScanVrsProfileSummaries(string sessionId);
        #endregion

        #region Pdf Generation Profiles

        /// <summary>Gets the PDF profile summaries.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The PDF profile summaries.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileSummaryCollection GetPdfProfileSummaries(string sessionId);

        /// <summary>Gets the PDF profile summaries.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "ignoreMaintenanceAccess">
        /// Indicates if the maintenance access controls on the items returned should be honoured or not.
        /// </param>
        /// <returns>The PDF profile summaries.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileSummaryCollection GetPdfProfileSummaries2(string sessionId, bool ignoreMaintenanceAccess);




        /// <summary>Deletes the specified PDF profile.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of the PDF profile to delete.</param>
        /// <param name="force">
        /// If true forcibly deletes the PDF profile and object references even if has references to it
        /// from other product items.
        /// </param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeletePdfProfile(string sessionId, PdfGenerationProfileIdentity identity, bool force);

        /// <summary>Deletes the specified SCAN VRS profile.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of the SCAN VRS profile to delete.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteScanVrsProfile(string sessionId, ScanVrsProfileIdentity identity);

        /// <summary>Deletes the specified separation profile.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of the separation profile to delete.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSeparationProfile(string sessionId, SeparationProfileIdentity identity);

        /// <summary>Deletes the specified barcode patchcode profile.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="identity">The identity of the barcode patchcode profile.</param>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfileIdentity identity);

        #endregion

        #region Assets
        /// <summary>Adds the specified asset data.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetData">The asset data.</param>
        /// <returns>The asset identifier.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string AddAssetData(string sessionId, string assetName, byte[] assetData);

        /// <summary>Deletes the specified asset.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assetId">The asset identifier.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAssetData(string sessionId, string assetId);

        #endregion

        #region Import Connections

        /// <summary>
        /// Gets the latest import connections (email and fax) for the user's session.
        /// </summary>
        /// <remarks>
        /// Email, doc prep and outbound email import connections are considered as email connections and fax, outbound fax connections are
        /// considered as fax import connections. 
        /// </remarks>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The latest import connections.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        LatestImportConnections GetLatestImportConnections(string sessionId);           
        #endregion

        #region Rules

        /// <summary>Validates the specified rule.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="rule">The rule.</param>
        /// <returns>The rule validation result.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RuleValidationResult ValidateRule(string sessionId, Rule rule);
        #endregion

        #region Rules

        /// <summary>Validates the specified rules.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="rules">The rules.</param>
        /// <returns>The rule validation results.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RuleValidationResultCollection ValidateRules(string sessionId, RuleCollection rules);
        #endregion

        #region Email

        /// <summary>
        /// Sends an email using the specified email information, input variables and SMTP server.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="emailInfo">The email information.</param>
        /// <param name="smtpServerName">The SMTP server name.</param>
        /// <param name="inputVariables">The input variables to use when processing database lookups for the address information.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void SendEmail3(string sessionId, EmailInfo3 emailInfo, string smtpServerName, InputVariableCollection inputVariables);

        #endregion

        #region RecentItems

        /// <summary>
        /// Gets the recent items.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="recentItemFilter">The recent items filter.</param>
        /// <returns>The recent items.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        RecentItemCollection GetRecentItems(string sessionId, RecentItemFilter recentItemFilter);

        /// <summary>
        /// Deletes the recent items.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRecentItems(string sessionId);
        #endregion


        #region License

        /// <summary>
        /// Determines whether [is feature license available] [the specified license identifier].
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseId">The license identifier.</param>
        /// <returns>True if the feature license is available, false if not.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool IsFeatureLicenseAvailable(string sessionId, int licenseId);
        #endregion

        #region Worker Tasks

        /// <summary>Deletes the failed non system worker tasks matching the specified filter.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="nonSystemTasksFilter">The non system tasks filter.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFailedNonSystemWorkerTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter);

        /// <summary>
        /// Activates the failed non-system tasks.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="nonSystemTasksFilter">The non system tasks filter.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ActivateFailedNonSystemTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter);

        /// <summary>
        /// Gets the failed non system tasks collection.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>
        /// The failed non system tasks collection.
        /// </returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        FailedNonSystemTasksCollection GetFailedNonSystemTasks(string sessionId);


        #endregion

        #region Integration

        /// <summary>Performs an AutoStore Import Node using the specified integration site, document and destination.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        /// <param name="documentId">The source document identifier.</param>
        /// <param name="folderId">The destination folder identifier.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="submitRejectedDocuments">Submit rejected documents.</param>
        /// <exception cref="System.ServiceModel.FaultException{CustomExceptionDetail}">When an exception
        /// occurs.</exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteAutoStoreNode(string sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, string documentId, string folderId,
            short fileType, bool submitRejectedDocuments);

        #endregion

        #region Server

        /// <summary>Gets the capture repository configuration.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The capture repository configuration.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        CaptureRepositoryConfiguration GetCaptureRepositoryConfiguration(string sessionId);
        #endregion

        #region Variables

        /// <summary>
        /// Executes the expression or condition, based on the specified input variables and rule.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="ruleText">The rule text.</param>
        /// <returns>The result of variable processing from the rule, such as the resulting value.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        VariableValue2 TestExpression(string sessionId, VariableValue3Collection inputVariables, string ruleText);
        #endregion

        #region Machines

        /// <summary>
        /// Gets the machine services for the machines that are in the server. Each machine has an instance of the services that are executing on the machine.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="machineServiceFilter">The machine service filter.</param>
        /// <returns>The machine services on different machines.</returns>
        /// <exception cref="ServiceModel::FaultException{CustomExceptionDetail}">
        /// thrown if an exception occurs.
        /// </exception>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        MachineServiceCollection GetMachineServices(string sessionId, MachineServiceFilter machineServiceFilter);
        #endregion

        #region Security
        /// <summary>Encrypts the strings.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="unencryptedData">The unencrypted data.</param>
        /// <returns>The encrypted data.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData);

        #endregion

        #region TextCodes

        /// <summary>Adds the text lookup code to the database.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="textCode">The text lookup code object to add.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void AddTextCode(string sessionId, Server.TextCodes.TextCode textCode);

        /// <summary>Deletes the text lookup code from the database.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name = "textCodeID">The text code ID.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTextCode(string sessionId, string textCodeID);

        /// <summary>Gets the text lookup code.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="textCodeID">The text lookup code id to get.</param>
        /// <returns>The text lookup code.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Server.TextCodes.TextCode GetTextCode(string sessionId, string textCodeID);

        /// <summary>Gets the Text lookup codes.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="textCodeFilter">
        /// The filter to use to restrict the set of text lookup codes returned.
        /// </param>
        /// <returns>The collection of text lookup codes.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Server.TextCodes.TextCodeCollection GetTextCodes(string sessionId, Server.TextCodes.TextCodeFilter textCodeFilter);

        /// <summary>Updates the Text lookup code to the database.</summary>
        /// <param name = "sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="textCode">The text lookup code update.</param>
        /// <param name = "overwrite">
        /// Do we overwrite if a text lookup with the same id already exists.
        /// </param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTextCode(string sessionId, Server.TextCodes.TextCode textCode, bool overwrite);

        #endregion

        #region Message Connectors

        /// <summary>Gets the default message connector pool identity.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>Collection of message connectors pool.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities(string sessionId);
        #endregion

        #region Import Connections

        /// <summary>
        /// Test the message connector credentials based on the connection mode.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="importMessageConnector">The import message connector.</param>
        /// <param name="connectionMode">The connection mode 1 for sending and 2 for polling.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, short connectionMode);
        
        #endregion

        #region Assets
        /// <summary>Adds the specified asset data.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetData">The asset data.</param>
        /// <param name="assetType">The type of asset data.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <returns>The asset identifier.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string AddAssetData2(string sessionId, string assetName, byte[] assetData, short assetType, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Gets the asset data by name and type.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="assetName">Name of the asset.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <returns>The asset data.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetAssetDataByNameAndType(string sessionId, string assetName, short assetType);
        #endregion


        #region Security
        /// <summary>Save custom secure storage process settings.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="customSecureStorageProcesses">The custom secure storage processes.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void SaveCustomSecurityStorageSettings(string sessionId, CustomSecureStorageProcesses customSecureStorageProcesses);
        #endregion

        #region Server

        /// <summary>
        /// Gets the help URL from the database.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The help URL.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        string GetHelpURL(string sessionId);

        /// <summary>Gets the KCM designer URL.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The KCM designer URL.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings",
            Justification = "This service returns a URL")]
        string GetKCMDesignerURL(string sessionId);

        #endregion

        #region DeploymentSchedules

        /// <summary>Gets the deployment schedule history for the specified schedule.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="jobScheduleIdentity">The job scheduled identifier.</param>
        /// <returns>The deployment schedule history.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(string sessionId, JobScheduleIdentity jobScheduleIdentity);
        #endregion

        #region Security
        /// <summary>
        /// Updates whether to use the security key for scanner and connector passwords or not.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="useSecurityKeyForResourcePasswords">if set to <c>true</c> then use the scanner and connector passwords.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void UpdateUseSecurityKeyForResourcePasswords(string sessionId, bool useSecurityKeyForResourcePasswords);
        #endregion

        #region Cloud Extract

        /// <summary>Gets the cloud extract information.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="refreshKey">
        /// When true forces the current token to be replaced with a new one.
        /// </param>
        /// <returns>The cloud extract information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        CloudExtractInfo GetCloudExtractInfo(string sessionId, bool refreshKey);
        #endregion

        #region Security
        /// <summary>
        /// Does the security key exist in the data base.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>True if the security key exists for the server, false otherwise.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        bool DoesSecurityKeyExist(string sessionId);
        #endregion

        #region QuickApps

        /// <summary>Gets the quick application access settings.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The quick application access settings.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        QuickAppAccessSettings GetQuickAppAccessSettings(string sessionId);
        #endregion

        #region SDK
        /// <summary>
        /// Generates an SDK JSON payload.
        /// </summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="dotNetMethodIdentity">The dot net method identifier.</param>
        /// <returns>The generated JSON payload.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        JsonPayload GenerateSdkJsonPayload(string sessionId, DotNetMethodIdentity dotNetMethodIdentity);

        #endregion

        #region Monitor

        /// <summary>Gets the monitor reporting count collection.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <returns>The monitor reporting collection containing the reporting count details.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        MonitorReportingCountCollection GetMonitorReportingCounts(string sessionId);
        #endregion

        #region Tenants
        /// <summary>Gets the pending upgrade configuration.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="currentClientProductVersion">The current client product version.</param>
        /// <param name="clientProductType">The type of client product.</param>
        /// <returns>The pending upgrade configuration.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        Tenants.PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion,
            short clientProductType);
        #endregion

        #region Security
        /// <summary>Validates the certificate.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="base64Cert">The base64 encoded certificate.</param>
        /// <param name="certPassword">The certificate password.</param>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        void ValidateCertificate(string sessionId, string base64Cert, string certPassword);

        #endregion

        #region Artificial Intelligence
        /// <summary>Gets the AI proxy server connection information.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="generateNewAPIKey">True to enerate a new API token, false to return the current one if one exists.</param>
        /// <returns>The AI proxy service information.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        AIProxyServiceInfo GetAIProxyServiceInfo(string sessionId, bool generateNewAPIKey);

        #endregion

        #region Licensing

        /// <summary>Gets the station license usage.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseUsageFilter">The license usage filter.</param>
        /// <returns>The station license usage.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        StationLicenseUsage GetStationLicenseUsage(string sessionId, LicenseUsageFilter licenseUsageFilter);

        /// <summary>Gets the volume license usage.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="licenseUsageFilter">The license usage filter.</param>
        /// <returns>The volume license usage.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        VolumeLicenseUsage GetVolumeLicenseUsage(string sessionId, LicenseUsageFilter licenseUsageFilter);

        /// <summary>Gets the Certificate Details.</summary>
        /// <param name="sessionId">The session identifier obtained when invoking Logon.</param>
        /// <param name="base64Cert">The base64 encoded certificate.</param>
        /// <param name="certPassword">The certificate password.</param>
        /// <returns>The certificate summary.</returns>
        [ServiceModel::OperationContract]
        [ServiceModel::FaultContract(typeof(CustomExceptionDetail))]
        CertificateSummary GetCertificateDetails(string sessionId, string base64Cert, string certPassword);

        #endregion
    }
}
