using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Common.Audit;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.DeploymentSchedules;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Tenants;
using DocumentFieldCollection = DalsaTix.Core.Model.Integration.DocumentFieldCollection;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Every operation marked [OperationContract] here is exposed over WCF, and most declare
    /// CustomExceptionDetail as their typed fault, so clients can catch
    /// FaultException&lt;CustomExceptionDetail&gt;. WCF does not support method overloading in a
    /// contract, so variants carry numeric suffixes (GetServerSettings2, ImportPackage3 and so on)
    /// rather than sharing a name. Renaming or reordering parameters changes the wire contract that
    /// existing clients were generated against. Optional parameter defaults apply only to C#
    /// callers of this interface, not to the service contract, so a generated proxy must pass every
    /// argument.
    /// </summary>
    [ServiceContract]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope="class", Justification="No need to avoid excessive class coupling")]
    public interface IServerService
    {
        /// <summary>
        /// Get the Details about Server database
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <returns>Details About server database</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        DatabaseSettings GetDatabaseSettings(string sessionId);

        /// <summary>
        /// Get the Details about Server
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <returns>Details About server</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings GetServerSettings(string sessionId, bool validateSession, bool populateCaptureSettings, bool validateProfileCheck = false);

        /// <summary>
        /// Get the Details about Server only settings which belong to Server Table and capture settings table
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <returns>Details About server</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings2 GetServerSettings2(string sessionId, bool validateSession, bool populateCaptureSettings);

        /// <summary>
        /// Get the Details about Server only settings 
        /// </summary>
        /// <param name="sessionId">Current Session Id</param>
        /// <returns>Details About server</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ServerSettings2 GetServerSettings3(string sessionId, short settingsSection, bool ignoreACLCheck = false);

        #region scan vrs profile

        /// <summary>
        /// Gets the scan vrs profile identity collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Scan Vrs profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId);

        /// <summary>
        /// Gets the scan vrs profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Scan Vrs profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfile GetScanVrsProfile(string sessionId, ScanVrsProfileIdentity profileIdentity);
        #endregion
        #region Doc Conversion profile

        /// <summary>
        /// Gets the Doc Conversion profile identity collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Document Conversion profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocConversionProfileIdentityCollection GetDocConversionProfiles(string sessionId);

        /// <summary>
        /// Gets the Doc Conversion profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profileIdentity">The profile identity.</param>
        /// <returns>Document Conversion profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentConversionProfile GetDocConversionProfile(string sessionId, DocumentConversionProfileIdentity profileIdentity);

        /// <summary>
        /// Gets the document conversion profile associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="docConversionProfileIdentity">The doc conversion profile identity.</param>
        /// <returns>Document Conversion profile associations</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(string sessionId, DocumentConversionProfileIdentity docConversionProfileIdentity);
        #endregion

        #region pdf generation profile

        /// <summary>
        /// Gets the pdf generation profile identity collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>PDF Generation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileIdentityCollection GetPdfGenerationProfileIdentities(string sessionId);

        /// <summary>
        /// Gets the pdf generation profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="pdfGenerationProfileIdentity">The pdf generation profile identity.</param>
        /// <returns>PDF Generation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfile GetPdfGenerationProfile(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity);

        /// <summary>
        /// Gets the pdf generation profile associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="pdfGenerationProfileIdentity">The pdf generation profile identity.</param>
        /// <returns>PDF Generation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PdfGenerationProfileAssociations GetPdfGenerationProfileAssociations(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity);

        #endregion

        #region Seperation Profile

        /// <summary>
        /// Gets the separation profiles such as Image File Separation , Barcode Separation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Separation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId);

        /// <summary>
        /// Get separation profiles summaries
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileSummaryCollection GetSeparationProfileSummaries(string sessionId, bool ignoreMaintenanceAccess);

        /// <summary>
        /// Gets the Barcode Path code profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfileIdentity">The Barcode Path code profile Identity.</param>
        /// <returns>Barcode Path code profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BarcodePatchcodeProfile GetBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfileIdentity separationProfileIdentity);

        /// <summary>
        /// Gets the separation profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfileIdentity">The separation profile identity.</param>
        /// <returns>Separation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfile GetSeparationProfile(string sessionId, SeparationProfileIdentity separationProfileIdentity);

        /// <summary>
        /// Adds the separation profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfile">The separation profile.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// Added extra layer to reduce the amount of data sent across the wire because of image processing profiles
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddSeparationProfile(string sessionId, SeparationProfile separationProfile);

        /// <summary>
        /// Adds the Barcode path Code profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="barcodePatchcodeProfile">The barcode patchcode profile.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// Added extra layer to reduce the amount of data sent across the wire because of image processing profiles
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile);

        /// <summary>
        /// Updates the separation profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfile">The separation profile.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// Added extra layer to reduce the amount of data sent across the wire because of image processing profiles
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSeparationProfile(string sessionId, SeparationProfile separationProfile);
        
        /// <summary>
        /// update Barcode patchcode separation profile
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="barcodePatchcodeProfile"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile);

        /// <summary>
        /// Gets the separation profile associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfileIdentity">The separation profile identity.</param>
        /// <returns>Separation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileAssociations GetSeparationProfileAssociations(string sessionId, SeparationProfileIdentity separationProfileIdentity);

        /// <summary>
        /// Gets the separation profile associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="separationProfileIdentity">The separation profile identity.</param>
        /// <returns>Separation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BarcodePatchcodeProfileAssociations GetBarcodePatchcodeProfileAssociations(string sessionId, BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity);

        /// <summary>
        /// Gets the separation profile collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Separation profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SeparationProfileCollection GetSeparationProfileCollection(string sessionId);

        #endregion

        /// <summary>
        /// Updates the Server settings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="serverSettings">Server Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerSettings(string sessionId, ServerSettings serverSettings, bool validateProfileCheck = false);

        /// <summary>
        /// Updates the Server settings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="serverSettings">Server Settings only for Server Table changes</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerSettings2(string sessionId, ServerSettings2 serverSettings2);

        /// <summary>
        /// Updates the Server settings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="serverSettings">Server Settings only for Server Table changes</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateServerSettings4(string sessionId, ServerSettings2 serverSettings2,short settingsSection);

        /// <summary>
        /// Gets the placeholders list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="templatePath">The template path.</param>
        /// <returns>System.String.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentFieldCollection GetPlaceholdersListForStringOfBytes(String sessionId, byte[] templateData);

        /// <summary>
        /// Creates a document using document template.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="templatePath">Path to document template.</param>
        /// <param name="outFilePath">Output path to save generated document.</param>
        /// <param name="outFileName">Name of the file to save the document as.</param>
        /// <param name="overwrite">Overwrite the existing file</param>
        /// <param name="docFields">Array of DocField</param>
        /// <param name="documentType">Output document type</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string CreateDocument(string sessionId, string templatePath, string outFilePath, string outFileName, bool overwrite, DocumentFieldCollection docFields, short documentType);

        /// <summary>
        /// Gets the placeholders list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="templatePath">The template path.</param>
        /// <returns>System.String.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentFieldCollection GetPlaceholdersList(String sessionId, DocumentTemplateInfo documentTemplateInfo);

        /// <summary>
        /// Get the new Validated Session Id
        /// </summary>
        /// <param name="resourceName">The user name of the user</param>
        /// <param name="logOnType"> 1 - AD ID , 2 - Internal ID</param>
        /// <returns>Validated Session</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session GetSessionId(string resourceName, short logOnType, AuthenticationProviderIdentity authenticationProviderIdentity = null);

        /// <summary>
        /// Determines whether this instance [can import entity definition] the specified session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionXml">The entity definition XML.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <returns>
        ///   <c>true</c> if this instance [can import entity definition] the specified session id; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CanImportEntityDefinition(string sessionId, string entityDefinitionXml, bool overwrite);

        /// <summary>
        /// Gets the lookup.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lookupIdentity">The lookup identity.</param>
        /// <returns>Lookup values</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Lookup GetLookup(LookupIdentity lookupIdentity);

        /// <summary>
        /// Adds the lookup.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lookup">The lookup.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddLookup(string sessionId, Lookup lookup);

        /// <summary>
        /// Updates the lookup.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="lookup">The lookup object which has all the information.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLookup(string sessionId, Lookup lookup, bool overwrite);

        /// <summary>
        /// Gets the lookups.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lookupFilter">The lookup filter.</param>
        /// <returns>A collection of lookups</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LookupCollection GetLookups(string sessionId, LookupFilter lookupFilter);

        /// <summary>
        /// Deletes the lookup.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lookupIdentity">The lookup identity.</param>
        /// <returns>Boolean</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteLookup(string sessionId, LookupIdentity lookupIdentity);

        /// <summary>
        /// Adds a new Currency Code..
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currencyCode">The Currency code.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddCurrencyCode(string sessionId, CurrencyCode currencyCode);

        /// <summary>
        /// Updates the Currency Code.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="currencyCode">The Currency Code object.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCurrencyCode(string sessionId, CurrencyCode currencyCode, bool overwrite);

        /// <summary>
        /// Gets the Currency Codes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A collection of Currency Codes</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CurrencyCodeCollection GetCurrencyCodes(string sessionId);

        /// <summary>
        /// Gets the Currency Code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A collection of Currency Codes</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CurrencyCode GetCurrencyCode(string sessionId, string currencyCode);

        /// <summary>
        /// Deletes Currency Code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currencyCode">The currency code identity.</param>
        /// <returns>Boolean</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteCurrencyCode(string sessionId, string currencyCode);

        /// <summary>
        /// Delete reporting staging data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteReportingStagingData(string sessionId);

        #region Entities
        /// <summary>
        /// Adds the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Entity Instance</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstance AddEntityInstance(string sessionId, SPPEntityInstance entityInstance, DataFormat dataFormat);

        /// <summary>
        /// Retrieves the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="language">The language.</param>
        /// <returns>Entity Instance</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstance GetEntityInstance(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity, DataFormat dataFormat, string language);

        /// <summary>
        /// Extract the values from the Instance. It will return an error if the applied right is just view.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="instanceId"></param>
        /// <returns>Entity Instance</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstanceCollection GetEntityInstances(string sessionId, SPPEntityInstancesIdentity entityInstancesIdentity, DataFormat dataFormat);

        /// <summary>
        /// Deletes the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEntityInstance(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity);

        /// <summary>
        /// Gets the resource entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>SPPEntityInstance</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinition GetResourceEntityDefinition(string sessionId);

        /// <summary>
        /// Adds the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <param name="dataFormat">The data format.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinitionIdentity AddEntityDefinition(string sessionId, SPPEntityDefinition entityDefinition, DataFormat dataFormat);

        /// <summary>
        /// Updates the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <param name="overwrite">Boolean</param>
        /// <param name="isImport">Boolean</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateEntityDefinition(string sessionId, SPPEntityDefinition entityDefinition, bool overwrite, bool isImport);

        /// <summary>
        /// Gets the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="language">The language.</param>
        /// <returns>Entity Definition</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinition GetEntityDefinition(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity, DataFormat dataFormat, string language);

        /// <summary>
        /// Gets the entity definition collections.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityFilter">The entity FieldType filter.</param>
        /// <returns>SPPEntityInstanceCollection</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinitionIdentityCollection GetEntityDefinitions(String sessionId, EntityFilter entityFilter);

        /// <summary>
        /// Gets list of Entity definitions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionsIdentities">List of Entity definitions</param>
        /// <returns>List of Entity definitions</returns>
        /// <remarks>Revision History
        /// Name    Date         Description.</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinitionCollection GetEntityDefinitionsList(string sessionId, SPPEntityDefinitionIdentityCollection entityDefinitionsIdentities);

        /// <summary>
        /// Deletes the entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity def identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteEntityDefinition(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity);

        #endregion

        /// <summary>
        /// Gets the cultures.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Culture collection</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CultureCollection GetCultures(string sessionId);

        /// <summary>
        /// Adds the business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRule">The business rule.</param>
        /// <param name="isFromImport">Boolean</param>
        /// <param name="overwrite">Boolean</param>
        /// <returns>Process Import Item Validation Data</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessImportItemValidationData AddBusinessRule(string sessionId, BusinessRule businessRule, bool isFromImport, bool overwrite);

        /// <summary>
        /// Adds the .Net references.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dotNetReferences">The List of dotnet references to be added.</param>
        /// <param name="raisePrimaryKeyError">if set to <c>true</c> raises the PK exception.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDotNetReferences(string sessionId, DotNetReferenceCollection dotNetReferences, bool raisePrimaryKeyError);

        /// <summary>
        /// Adds the server group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="group">The group.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddServerGroup(string sessionId, Grouping group);

        /// <summary>
        /// Adds the server variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableSummaryEntity">The variable summary entity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddServerVariable(string sessionId, VariableSummary variableSummaryEntity);

        /// <summary>
        /// Adds the TaldeRo entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="taldeRoEntityDefinition">The taldero entity definition.</param>
        /// <returns>Entity Instance</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinition AddTAEntityDefinition(string sessionId, SPPEntityDefinition taldeRoEntityDefinition);

        /// <summary>
        /// Deletes the add in.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="addInRefEntity">The add in ref entity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAddIn(string sessionId, AddInIdentity addInRefEntity);

        /// <summary>
        /// Deletes the business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Deletes the .Net reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reference">The reference to be deleted.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDotNetReference(string sessionId, DotNetReferenceIdentity reference);

        /// <summary>
        /// Deletes the server group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entity">The entity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServerGroup(string sessionId, Grouping entity);

        /// <summary>
        /// Deletes the server variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableSummaryEntity">The variable summary entity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteServerVariable(string sessionId, VariableSummary variableSummaryEntity);

        /// <summary>
        /// Deletes the web service identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceIdentity">The web service identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWebServiceIdentity(string sessionId, WebServiceIdentity webServiceIdentity);

        /// <summary>
        /// Edits the web service reference.
        /// </summary>
        /// <param name="webService">The web service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void EditWebServiceReference(WebService webService);

        /// <summary>
        /// Gets the AddIn collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Addin collection</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AddInCollection GetAddInCollection(string sessionId);

        /// <summary>
        /// Gets the business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <param name="ignoreACLCheck"></param>
        /// <returns>Business Rule</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Need to ignore ACL check when called from quick apps")]
        BusinessRule GetBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, bool ignoreACLCheck=false);

        /// <summary>
        /// Gets the business rules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="allRules">if true gets all, otherwise gets rules existing at a specific level.</param>
        /// <param name="ruleType">Type of the rule.().</param>
        /// <returns>All Business rules for a specific level</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleCollection GetBusinessRules(string sessionId, bool allRules, RuleType ruleType);

        /// <summary>
        /// Gets the business rules by category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleFilter">The business rule filter.</param>
        /// <returns>List of Business rules</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleCollection GetBusinessRulesByCategory(string sessionId, BusinessRuleFilter businessRuleFilter);

        /// <summary>
        /// Gets the .Net reference.
        /// </summary>
        /// <returns> A DotNetReference </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DotNetReference GetDotNetReference(string sessionId, DotNetReferenceIdentity referenceInfo);

        /// <summary>
        /// Gets the .Net references.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reference">Not used.</param>
        /// <returns>Returns a collection of references i.e., Referenced Assemblies</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DotNetReferenceCollection GetDotNetReferences(string sessionId, DotNetReferenceFilter dotNetReferenceFilter);

        /// <summary>
        /// Gets the exceptions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exceptionFilter">The exception filter.</param>
        /// <returns>Exception</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessExceptionCollection GetExceptions(string sessionId, ExceptionFilter exceptionFilter);

        /// <summary>
        /// Gets the server entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverIdentity">The server identity.</param>
        /// <returns>Grouping</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GroupingCollection GetServerEntities(string sessionId, ServerIdentity serverIdentity);

        /// <summary>
        /// Gets the server id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Server Id</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetServerId(string sessionId);

        /// <summary>
        /// Gets the server variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverVariablesFilter">The server variables filter.</param>
        /// <returns>Collection of variables</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableSummaryCollection GetServerVariables(string sessionId, ServerVariablesFilter serverVariablesFilter);

        /// <summary>
        /// Gets the product database version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Product DataBase version.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProductDatabaseVersion(string sessionId);

        /// <summary>
        /// Gets the product version details.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Product Version Details.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductVersionDetails GetProductVersionDetails(string sessionId);

        /// <summary>
        /// Gets the SPP version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>SPP Version</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetSPPVersion(string sessionId);
        
        /// <summary>
        /// Gets the system session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need to have this for internal purpose")]
        string GetSystemSessionId(string sessionId);

        /// <summary>
        /// Gets the thread pools.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>List of Thread Pools</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThreadPoolCollection GetThreadPools(string sessionId);

        /// <summary>
        /// Gets the thread pools of type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="threadPoolType">Type of the thread pool.</param>
        /// <returns>List of Thread Pools.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThreadPoolCollection GetThreadPoolsOfType(string sessionId, ThreadPoolType threadPoolType);

        /// <summary>
        /// Gets the web service reference.
        /// </summary>
        /// <param name="webServiceId">The web service id.</param>
        /// <param name="isDecryptPassword"></param>
        /// <returns>Returns a specific Web Service </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        WebService GetWebServiceReference(WebServiceIdentity webServiceIdentity, bool isDecryptPassword = true);

        /// <summary>
        /// Gets the web service references.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceReferenceFilter">The web service reference filter.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebServiceCollection GetWebServiceReferences(string sessionId, WebServiceReferenceFilter webServiceReferenceFilter);

        /// <summary>
        /// Gets the work queue for case.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Work Queue</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetWorkQueueForCase(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the work queue associated map versions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processSummary">The process summary.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>Work Queue</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessDetailCollection GetWorkQueueAssociatedMapVersions(string sessionId, ProcessSummary processSummary, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Determines whether [is add in in use] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="addInIdentity">The add in identity.</param>
        /// <returns>
        /// <c>true</c> if [is add in in use] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsAddInInUse(string sessionId, AddInIdentity addInIdentity);

        /// <summary>
        /// Determines whether [is business alert exists] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="alertDefinition">The alert definition.</param>
        /// <returns>
        /// <c>true</c> if [is business alert exists] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsBusinessAlertExists(string sessionId, AlertDefinition alertDefinition);

        /// <summary>
        /// Determines whether [is business rule in use].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>
        /// <c>true</c> if [is business rule in use] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsBusinessRuleInUse(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Determines whether [is server variable in use] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableIdentity">The variable entity.</param>
        /// <returns>
        /// <c>true</c> if [is server variable in use] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsServerVariableInUse(string sessionId, VariableIdentity variableIdentity);

        /// <summary>
        /// Determines whether is business event exists or not.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinition">The event definition.</param>
        /// <returns>
        /// <c>true</c> if business event exists; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsBusinessEventExists(string sessionId, EventDefinition eventDefinition);

        /// <summary>
        /// Locks the schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="scheduleId">The schedule id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockSchedule(string sessionId, string resourceId, string scheduleId);

        /// <summary>
        /// Modifies the .Net references.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reference">The reference to be modified.</param>
        /// <param name="overwrite">Should we overwrite the existing data or not.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DotNetReference ModifyDotNetReferences(string sessionId, DotNetReference reference, bool overwrite);

        /// <summary>
        /// Selects unique ID from known unique id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleId">The business rule id.</param>
        /// <returns>unique ID</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string SelectUniqueGuidFromId(string sessionId, int businessRuleId);

        /// <summary>
        /// Unlocks the schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="scheduleId">The schedule id.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockSchedule(string sessionId, string resourceId, string scheduleId, bool force);

        /// <summary>
        /// Executes a loop using the specified parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="complexVariableValue">The value of complex variables.</param>
        /// <param name="numberOfColumns">The number of columns with multiplicity.</param>
        /// <param name="startIndex">The index from which looping should start.</param>
        /// <param name="varMembers">The ArrayList containing members.</param>
        /// <returns>Output values of loop.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LoopOutput ExecuteLoop(string sessionId, Object complexVariableValue, int numberOfColumns, int startIndex, ComplexVarColumnMappingCollection varMembers);

        /// <summary>
        /// Executes a loop using the specified parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="loopInput">Loop Input</param>
        /// <returns>LoopOutput</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LoopOutput ExecuteLoop2(string sessionId, LoopInput loopInput);

        /// <summary>
        /// Creates a new version of the business rule with the changed validation configurations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="revert">Whether the it's reverting functionality or not.</param>
        /// <param name="businessRule">The business rule.</param>
        /// <returns>The business rule with the newly created version.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRule UpdateBusinessRule(string sessionId, bool revert, BusinessRule businessRule);

        /// <summary>
        /// Updates the flow business rule version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFlowBusinessRuleVersion(string sessionId);

        /// <summary>
        /// Updates the server entity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerEntity(string sessionId, SPPEntityDefinition entityDefinition);

        /// <summary>
        /// Updates the server variable summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableSummary">The variable summary.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerVariable(string sessionId, VariableSummary variableSummary);

        /// <summary>
        /// Updates the server variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="updatedVariables">The updated variables.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerVariables(string sessionId, VariableValueCollection updatedVariables);

        /// <summary>
        /// Updates the work queue definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition);

        /// <summary>
        /// Upgrades the integration details.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpgradeIntegrationDetails(string sessionId);

        /// <summary>
        /// Gets the rule versions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>List of Business Rules
        /// Name    Date         Description</returns>
        /// <remarks>Revision History
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentityCollection GetRuleVersions(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Adds the note.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="subject">The subject.</param>
        /// <param name="noteText">The note text.</param>
        /// <returns>Note</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddNote(string sessionId, string ownerId, string subject, string noteText);

        /// <summary>
        /// Deletes the notes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="noteIds">The note ids.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNotes(string sessionId, List<string> noteIds);

        /// <summary>
        /// Deletes the notes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="noteIds">The note ids.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNotesUsingStatus(string sessionId, string ownerId, short status);

        /// <summary>
        /// Gets the notes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NoteCollection GetNotes(string sessionId, string ownerId, NoteFilter noteFilter);

        /// <summary>
        /// Gets all Note count.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ownerId">The instance or resource id.</param>
        /// <param name="status">The status of the note.</param>
        /// <returns>Note count</returns>
        /// <remarks>Revision History
        /// Name    Date         Description </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetNoteCount(string sessionId, string ownerId, short status);

        /// <summary>
        /// Updates the server runtime settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverSettings">Server Settings</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateServerRuntimeSettings(string sessionId, ServerSettings serverSettings);

        /// <summary>
        /// Process Data Field Used In Event
        /// </summary>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool ProcessDataFieldUsedInEvent(string sessionId, string dataFieldId);

        /// <summary>
        /// Getting partial entity defintion details for showing in business rule grid
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EntitySummaryCollection GetEntitySummaries(String sessionId);

        /// <summary>
        /// Determines whether [is work queue definition in use] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="definitionId">The definition id.</param>
        /// <returns>
        /// <c>true</c> if [is work queue definition in use] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkQueueDefinitionInUse(string sessionId, string definitionId);

        /// <summary>
        /// Gets the work allocation rules for the given category
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryId">The identity of the category.</param>
        /// <returns>Work Allocation Rule Collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleSummaryCollection GetWorkAllocationRulesForCategory(string sessionId, string categoryId);

        /// <summary>
        /// Add the dot net.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="dotNetReference">The Details about .Net Reference</param>
        /// <param name="raisePrimaryKeyError">If user wants to over write while importing or else raise pk exception.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDotNetReference(string sessionId, DotNetReference dotNetReference, bool raisePrimaryKeyError);

        /// <summary>
        /// Adds the web reference.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="webService">The web service.</param>
        /// <param name="resource">The resource.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWebReference(string sessionId, WebService webService, ResourceIdentity resource);

        /// <summary>
        /// Edits the web service.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="webService">The web service.</param>
        /// <param name="resource">The resource.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void EditWebService(string sessionId, WebService webService, ResourceIdentity resource);

        /// <summary>
        /// Gets the web services.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <returns>Returns a collection of web services.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebServiceCollection GetWebServices(string sessionId);

        /// <summary>
        /// Add Thread Pool to server.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="threadPool">The Thread Pool to add.</param>
        /// <param name="raisePrimaryKeyError">If user wants to over write while importing or else raise pk exception.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddThreadPool(string sessionId, ThreadPool threadPool, bool raisePrimaryKeyError);

        /// <summary>
        /// Deletes the Thread Pool from server.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="threadPoolIdentity">The Thread Pool Identity to delete.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteThreadPool(string sessionId, ThreadPoolIdentity threadPoolIdentity);

        /// <summary>
        /// Modify Thread Pool.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="threadPool">The details about Thread Pool to be modified.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifyThreadPool(string sessionId, ThreadPool threadPool);

        /// <summary>
        /// Retrieves the list of Thread Pools available in the system.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <returns>Returns a collection of Thread Pools.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThreadPoolCollection RetrieveThreadPools(string sessionId);

        /// <summary>
        /// Get All Skill Levels
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <returns>Returns a collection of Skill Levels.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkillLevelCollection GetSkillLevels(string sessionId);

        /// <summary>
        /// Get All Machines
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <returns>Returns a collection of Machines.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineCollection GetMachines(string sessionId);

        /// <summary>
        /// Gets the skill level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <returns>Skill Level</returns>
        /// <remarks>Revision History
        /// Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SkillLevel GetSkillLevel(string sessionId, short skillLevel);

        /// <summary>
        /// Gets the Server Details
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverId">The serverId.</param>
        /// <returns>Server Details</returns>
        /// <remarks> </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        KnownServers GetServerDetails(string sessionId, string serverId);

        /// <summary>
        /// Gets the web service detail.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceIdentity">The web service identity.</param>
        /// <returns>Web Service Detail</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebService GetWebServiceDetails(string sessionId, WebServiceIdentity webServiceIdentity);

        /// <summary>
        /// Does the name of the web service exist.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceIdentity"> The web service identity.</param>
        /// <param name="category"></param>
        /// <returns>returns true if name exist.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description */
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesWebServiceNameExist(string sessionId, WebServiceIdentity webServiceIdentity, CategoryIdentity category);

        /// <summary>
        /// Is the WebService mapped to any Dynamic Participant settings
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceIdentity">The web service identity.</param>
        /// <returns>true if in use, false if not in use.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWebServiceInUse(string sessionId, WebServiceIdentity webServiceIdentity);

        /// <summary>
        /// Updates the skill level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="overwrite">Overwrite the existing entry</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSkillLevel(string sessionId, SkillLevel skillLevel, bool overwrite);

        /// <summary>
        /// Updates the skill level.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="skillLevelCollection">The SkillLevel to be updated.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSkillLevels(string sessionId, SkillLevelCollection skillLevelCollection, bool overwrite);

        /// <summary>
        /// Gets the last monitor runtime.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Last monitor runtime</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetLastMonitorRuntime(string sessionId);

        /// <summary>
        /// Gets the exception map.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exceptionCode">The exception code.</param>
        /// <returns>Exception map</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomExceptionSummary GetExceptionMap(string sessionId, string exceptionCode);

        /// <summary>
        /// Gets the monitor info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>MonitorInfo</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MonitorSettings GetMonitorInfo(string sessionId);

        /// <summary>
        /// Gets the web service detail using name and category.
        /// </summary>
        /// <returns>returns the web service detail </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebService GetWebServiceDetailsUsingNameAndCategory(string sessionId, String name, String categoryName);

        /// <summary>
        /// Checks the AW database version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CheckAWDatabaseVersion(string sessionId);

        /// <summary>
        /// Deletes the invalid note type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNoteType(string sessionId, NoteType noteType);

        /// <summary>
        /// Gets all note types.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NoteTypeCollection GetAllNoteTypes(string sessionId);

        /// <summary>
        /// Gets all rules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>List of rules</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleCollection GetAllRules(string sessionId);

        /// <summary>
        /// Get the Note Type Id
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>returns the note Type Id</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NoteType GetIdFromNoteType(string sessionId, NoteType noteType);

        /// <summary>
        /// Gets the session timeout interval in minutes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>gets the Session Timeout Interval In Minutes</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetSessionTimeoutIntervalInMinutes(string sessionId);

        /// <summary>
        /// Get the Note Type name
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>returns the note Type Name</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NoteType GetNoteTypeFromId(string sessionId, NoteType noteType);

        /// <summary>
        /// Gets the work allocation algorithm.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>WorkAllocationAlgorithm</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationAlgorithm GetWorkAllocationAlgorithm(string sessionId);

        /// <summary>
        /// Gets the work allocation protocol.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>WorkAllocationProtocol</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationProtocol GetWorkAllocationProtocol(string sessionId);

        /// <summary>
        /// Updates the last monitor runtime.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dateTime">The date time.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLastMonitorRuntime(string sessionId, DateTime dateTime);

        /// <summary>
        /// Gets the script engine list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>List of script engines.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScriptLanguageCollection GetScriptEngineList(string sessionId);

        /// <summary>
        /// Gets the header script for prog id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scriptName">The script name.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetHeaderScriptForProgId(string sessionId, string scriptName);

        /// <summary>
        /// Gets the default script prog id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDefaultScriptProgId(string sessionId);

        /// <summary>
        /// Updates the note type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="noteType">The Note Type</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNoteType(string sessionId, NoteType noteType);

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverId">The server id</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String GetLocation(string sessionId, string serverId);

        /// <summary>
        /// Gets the type of the variable owner.
        /// </summary>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="variableIdentity">Identity of the variable.</param>
        /// <returns>Variable owner type</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
        VariableScope GetVariableOwnerType(string sessionId, VariableIdentity variableIdentity);

        /// <summary>
        /// Deletes the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenuIdentity">The navigaion menu identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Updates the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name="newNavigationMenuId">The new navigation menu identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNavigationMenu(string sessionId, NavigationMenu navigationMenu, string newNavigationMenuId);

        /// <summary>
        /// Adds the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuIdentity AddNavigationMenu(string sessionId, NavigationMenu navigationMenu);

        /// <summary>
        /// Gets all menu items available
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NavigationControlCollection GetNavigationControls(string sessionId);


        /// <summary>
        /// Gets the Department details for Current Server
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <returns>Department details for current server.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceDetailsCollection GetWorkerGroupsForServer(string sessionId, ServerIdentity serverIdentity);

        /// <summary>
        /// Gets the navigation menus.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Navigation menu</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuIdentityCollection GetNavigationMenus(string sessionId, NavigationMenuFilter navigationMenuFilter);

        /// <summary>
        /// Retrieves audit entries.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="auditTypes">The audit types.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="category">The category.</param>
        /// <param name="level">The level.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuditEntryCollection GetAuditEntries(string sessionId, AuditTypeCollection auditTypes, DateTime fromDate, DateTime toDate, short category, short level);

        /// <summary>
        /// Retrieves filtered audit entries
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuditEntryCollection GetAuditEntries2(string sessionId, AuditEntriesFilter filter);

        /// <summary>
        /// Gets the audit entry types.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuditTypeCollection GetAuditEntryTypes(string sessionId);

        /// <summary>
        /// Removes audit entries for completed jobs.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dateFrom">From date.</param>
        /// <param name="dateTo">To date.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveCompletedJobs(string sessionId, DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// Removes audit entries of the specified type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="auditType">The audit type.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAuditLogEntries(string sessionId, AuditEntryType auditType, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Removes all completed jobs.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAllCompletedJobs(string sessionId);

        /// <summary>
        /// Removes all audit log.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveAllAuditLogEntries(string sessionId);

        /// <summary>
        /// Gets the engine list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        KnownServerCollection GetEngineList(String sessionId);

        /// <summary>
        /// Gets the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenuIdentity">The navigation menu identity.</param>
        /// <param name="getConfiguredLanguages">if set to <c>true</c> [get configured languages].</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenu GetNavigationMenu(string sessionId, NavigationMenuIdentity navigationMenuIdentity, bool getConfiguredLanguages);

        /// <summary>
        /// Gets the navigation menus2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenus">The navigation menus.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NavigationMenuCollection GetNavigationMenus2(string sessionId, NavigationMenuIdentityCollection navigationMenus);

        /// <summary>
        /// Gets the session variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariableFilter">The session variable filter.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SessionVariableCollection GetSessionVariables(string sessionId, SessionVariableFilter sessionVariableFilter);

        /// <summary>
        /// Adds the session variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariable">The session variable.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddSessionVariable(string sessionId, SessionVariable sessionVariable, bool isImport);

        /// <summary>
        /// Updates the session variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariable">The session variable.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSessionVariable(string sessionId, SessionVariable sessionVariable, bool isImport);

        /// <summary>
        /// Deletes the session variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariableIdentity">The session variable identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSessionVariable(string sessionId, SessionVariableIdentity sessionVariableIdentity);

        /// <summary>
        /// Deletes the resource extension entity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteResourceExtensionEntity(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity);

        /// <summary>
        /// Add a new time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimeCategory AddTimeCategory(string sessionId, TimeCategory timeCategory);

        /// <summary>
        /// Get all time categories
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        TimeCategoryCollection GetTimeCategories(string sessionId);

        /// <summary>
        /// Get Time Category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategoryEntity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimeCategory GetTimeCategory(string sessionId, TimeCategoryEntity timeCategoryEntity);

        /// <summary>
        /// Delete Time Category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTimeCategory(string sessionId, TimeCategoryEntity timeCategory);

        /// <summary>
        /// Get the data of the entity instances
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="entityInstancesIdentityCollection"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstanceCollection GetEntityInstancesData(string sessionId, SPPEntityInstanceIdentityCollection entityInstancesIdentityCollection);

        /// <summary>
        /// Get Entity Instance
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="entityInstanceIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstance GetEntityInstanceNotExecuteDASActions(string sessionId, SPPEntityInstanceIdentity entityInstanceIdentity);

        /// <summary>
        /// Gets the instance for the entity def for single instance entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityIdentity">The entity identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String GetEntityDefinitionSingleInstance(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields);

        /// <summary>
        /// Gets the instances (identity culture and version) and fields tagged as primary key.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityIdentity">The entity identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityKeyFieldsSummaryCollection GetEntityDefinitionMultipleInstances(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection keyFields);

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityAttributes">The entity attributes.</param>
        /// <param name="entityIdentity">The entity identity.</param>
        /// <param name="entityInstanceIdentity">The entity instance identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstanceIdentity UpdateEntityInstance1(string sessionId, EntityFieldMappingCollection entityAttributes, EntityIdentity entityIdentity, SPPEntityInstanceIdentity entityInstanceIdentity);

        /// <summary>
        /// Gets the target runtime value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinitionIdentity">The target definitionidentity.</param>
        /// <param name="userFrequency">The user frequency.</param>
        /// <returns>Target Runtime Value</returns>
        /// <remarks>
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        object GetTargetRuntimeValue(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity, Frequency userFrequency);

        /// <summary>
        /// Gets the entity attributes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="requiredAttributes">The required attributes.</param>
        /// <returns>Entity Attribute</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        EntityFieldMappingCollection GetEntityAtributes(string sessionId, String instanceId, EntityFieldIdentityCollection requiredAttributes);

        /// <summary>
        /// Gets the regular expressions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RegularExpressionCollection GetRegularExpressions(string sessionId);

        /// <summary>
        /// Adds the regular expression.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="expressionToAdd">The expression to add.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddRegularExpression(string sessionId, RegularExpression expressionToAdd);

        /// <summary>
        /// Updates the regular expression.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="expressionToUpdate">The expression to update.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateRegularExpression(string sessionId, RegularExpression expressionToUpdate);

        /// <summary>
        ///  deletes the regular expression.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The identity.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRegularExpression(string sessionId, RegularExpressionIdentity identity);

        /// <summary>
        /// validates the condition text.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="conditionText">The conditiona text.</param>
        /// <param name="variables">The variables.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResult ValidateConditionText(string sessionId, string conditionText, JobVariableCollection variables);

        /// <summary>       
        /// Gets the target runtime value.       
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinition">The target definition.</param>
        /// <returns>Event Definition.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TargetDefinition ModifyTargetDefinition(string sessionId, TargetDefinition targetDefinition);

        /// <summary>
        /// Determines whether is business target exists or not.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="targetDefinition">The Target definition.</param>
        /// <returns>
        /// <c>true</c> if business event exists; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsBusinessTargetExists(string sessionId, TargetDefinition targetDefinition);

        /// <summary>
        /// Determines whether [is business rules exist].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>
        /// <c>true</c> if [is business rules exist] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesBusinessRuleExist(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        /// <returns>Work Allocation Rule</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleEntity GetWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity);

        /// <summary>
        /// Gets the work allocation rules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Collection of Work Allocation Rules</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleEntityCollection GetWorkAllocationRules(string sessionId);

        /// <summary>
        /// Gets the work queue overview.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <returns>WorkQueueOverView</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueOverview GetWorkQueueOverview(string sessionId, ResourceIdentity resource, WorkQueueOverviewFilter activityFilter);

        /// <summary>
        /// Gets the Workers(Users and Groups).
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceInfo">The resource info.</param>
        /// <returns>Resource summary collection - Id and Name of workers and groups</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceSummaryCollection GetWorkersForServer(string sessionId, ResourceFilter resourceFilter);

        /// <summary>
        /// Gets the script engine list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="language">The language.</param>        
        /// <returns>Script Engine List</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScriptingEngine GetScriptSettingDefaults(string sessionId);

        /// <summary>
        /// Gets the script languages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="language">The language.</param>
        /// <returns>Scripting languages</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScriptingLanguageCollection GetNormalScriptLanguages(string sessionId, ScriptLanguage language);

        /// <summary>
        /// Saves the server variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableSummaryCollection">The variable summary collection.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveServerVariables(string sessionId, VariableSummaryCollection variableSummaryCollection);

        /// <summary>
        /// Gets the server variables values.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableCollection">The variable collection.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void GetServerVariablesValues(string sessionId, VariableCollection variableCollection);

        /// <summary>
        /// Gets the server variably value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableId">The variable id.</param>
        /// <returns>Variable</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Variable GetServerVariableValue(string sessionId, String variableId);

        /// <summary>
        /// Gets the session variable value.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableId">The variable id.</param>
        /// <returns>Session variable</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SessionVariable GetSessionVariableById(string sessionId, String variableId);

        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverRef">if set to <c>true</c> [server ref].</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetReferences(string sessionId, bool serverRef);

        /// <summary>
        /// Modifies the schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ModifySchedule(string sessionId, JobSchedule jobSchedule);

        /// <summary>
        /// Updates the schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="updatedSchedule">The updated schedule.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSchedule(string sessionId, UpdatedSchedule updatedSchedule);

        /// <summary>
        /// Modifies the event definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinition">The event definition.</param>
        /// <returns>Event Definition</returns>
        /// <remarks>
        /// Name    Date         Description.</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventDefinition ModifyEventDefinition(string sessionId, EventDefinition eventDefinition);

        /// <summary>
        /// Gets the business rule associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>The business rule associations.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleAssociations GetBusinessRuleAssociations(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the process identity for business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns>The process identity math</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessIdentity GetProcessIdentityForBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Updates the web service reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webService">The web service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWebServiceReference(WebService webService);

        /// <summary>
        /// Adds the web service reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webService">The web service.</param>
        /// <param name="lastModifiedUser">The person who modified latest.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWebServiceReference(WebService webService, ResourceIdentity lastModifiedUser);

        /// <summary>
        /// Add Job Schedule
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleIdentity AddJobSchedule(string sessionId, JobSchedule jobSchedule);

        /// <summary>
        /// Add Schedule
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="newSchedule">The schedule.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScheduleIdentity AddSchedule(string sessionId, NewSchedule newSchedule);

        /// <summary>
        /// Deletes the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <param name="raisePrimaryKeyError">The raise primary key error.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteJobSchedule(string sessionId, JobScheduleIdentity jobScheduleIdentity, bool forceDelete = false);

        /// <summary>
        /// Deletes the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSchedule(string sessionId, ScheduleIdentity scheduleIdentity);

        /// <summary>
        /// Imports the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRulesToImport">The work allocation rules to import.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleImportErrorCollection ImportWorkAllocationRules(string sessionId, ExportedWorkAllocationRuleCollection workAllocationRulesToImport, bool overwrite);

        /// <summary>
        /// Exports the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentityCollection">The work allocation identity collection.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedWorkAllocationRuleCollection ExportWorkAllocationRules(string sessionId, WorkAllocationRuleIdentityCollection workAllocationRuleIdentityCollection);

        /// <summary>
        /// Searches the items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="searchItem">The search item.</param>
        /// <returns>Search Item Result</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchItemResultCollection SearchItems(string sessionId, SearchItem searchItem);

        /// <summary>
        /// Gets the protected items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="protectedItemFilter">The protected item filter.</param>
        /// <returns>Protected Items From Type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProtectedItemSummaryCollection GetProtectedItems(string sessionId, ProtectedItemFilter protectedItemFilter);

        /// <summary>
        /// Deletes the protected item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="itemToDelete">The item to delete.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteProtectedItem(string sessionId, ProtectedItemSummary itemToDelete);

        /// <summary>
        /// Updates the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityInstance">The entity instance.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="dataFormat">The data format.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateEntityInstance(string sessionId, SPPEntityInstance entityInstance, bool overwrite, DataFormat dataFormat);

        /// <summary>
        /// Imports the entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityXmlStrings">The entity XML strings.</param>
        /// <param name="expImpAddIn">The add in identity.</param>
        /// <param name="entityImportOptions">The entity Import Export Options.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Design", "CA1031: Do not catch general exception types", Scope = "class", Justification = "Need to catch general Exceptions")]
        ArrayList ImportEntities(string sessionId, ArrayList entityXmlStrings, AddIn expImpAddIn, ProcessImportOptions entityImportOptions);

        /// <summary>
        /// Exports the entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentityCollection">The entity def identity.</param>
        /// <param name="exportImportAddIn">The add in identity.</param>
        /// <param name="entityExportOptions">The entity Export Options.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        ArrayList ExportEntities(string sessionId, SPPEntityDefinitionIdentityCollection entityDefinitionIdentityCollection, AddIn exportImportAddIn, EntityExportImportOptions entityExportOptions);

        /// <summary>
        /// Retrieves the schedule page.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSchedulerIdentity">The job scheduler identity.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
        JobSchedules RetrieveSchedulePage(string sessionId, JobScheduleIdentity jobSchedulerIdentity, int pageSize);

        /// <summary>
        /// Gets the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobSchedule GetJobScheduleDetails(string sessionId, JobScheduleIdentity jobScheduleIdentity);
        
        /// <summary>
        /// Gets the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The schedule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Schedule GetScheduleDetails(string sessionId, ScheduleIdentity scheduleIdentity, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Gets the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleCollection GetAllScheduleEntries(string sessionId);

        /// <summary>
        /// Gets the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter);

        /// <summary>
        /// Gets the max schedule id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetMaxScheduleId(string sessionId);

        /// <summary>
        /// Increments the number of occurs so far and next due date.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void IncrementNumberOfOccursSoFarAndNextDueDate(string sessionId, JobSchedule jobSchedule);

        /// <summary>
        /// Updates the next due date.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateNextDueDate(string sessionId, JobSchedule jobSchedule);

        /// <summary>
        /// Gets the variable associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableIdentity">The variable entity.</param>
        /// <returns>Variable associations</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableAssociationCollection GetServerVariableAssociations(string sessionId, VariableIdentity variableIdentity);

        /// <summary>
        /// Gets the session variable associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariableIdentity">The session variable identity.</param>
        /// <returns>Session variable associations</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SessionVariableAssociationCollection GetSessionVariableAssociations(string sessionId, SessionVariableIdentity sessionVariableIdentity);

        /// <summary>
        /// Updates the time category.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        /// <param name="overwrite"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTimeCategory(string sessionId, TimeCategory timeCategory, bool overwrite);

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        short GetInstallationType(string sessionId);

        /// <summary>
        /// Adds the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkAllocationRule(string sessionId, WorkAllocationRuleEntity workAllocationRule);

        /// <summary>
        /// Updates the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkAllocationRule(string sessionId, WorkAllocationRuleEntity workAllocationRule, bool overwrite);

        /// <summary>
        /// Deletes the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWorkAllocationRule(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity);

        /// <summary>
        /// Sets the entity attributes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="requiredAttributes">The required attributes.</param>
        /// <returns>Entity Attribute</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void SetEntityAtributes(string sessionId, String instanceId, EntityFieldMappingCollection requiredAttributes);

        /// <summary>
        /// Deletes the entity list item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="instanceId">The instance id.</param>
        /// <param name="deleteItem">The delete item.</param>
        /// <param name="dataFormat">The data format.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteEntityListItem(string sessionId, string instanceId, EntityListIdentity entityListIdentity, EntityListItemAttributeCollection entityListItemAttributes, DataFormat dataFormat);
 
        /// <summary>
        /// Gets the server languages.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Server Languages</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        LanguageCollection GetServerLanguages(string sessionId);

        /// <summary>
        /// Takes the worker tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskCollection TakeWorkerTasks(string sessionId, WorkerTaskFilter filter);

        /// <summary>
        /// Updates the batch session timeout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="batchId">The batch id.</param>
        /// <param name="dueDateTime">The due date time.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateBatchSessionTimeout(string sessionId, string batchId, DateTime dueDateTime);

        /// <summary>
        /// Completes the worker task.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskToComplete">The worker task identity to complete.</param>
        /// <param name="newWorkerTask">The new worker task.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteWorkerTask(string sessionId, WorkerTaskIdentity workerTaskToComplete, WorkerTask newWorkerTask);

        /// <summary>
        /// Completes the worker task with history.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTaskToComplete">The worker task identity to complete.</param>
        /// <param name="newWorkerTask">The new worker task.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CompleteWorkerTaskWithHistory(string sessionId, WorkerTask workerTaskToComplete, WorkerTask newWorkerTask);

        /// <summary>
        /// Adds the worker task.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workerTask">The worker task.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkerTask(string sessionId, WorkerTask workerTask);

        /// <summary>
        /// Resets the timed out worker tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ResetTimedOutWorkerTasks(string sessionId);

        /// <summary>
        /// Gets the product license settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicenseSettings(string sessionId, string licenseKey, LicenseValidationOptions options);

        /// <summary>
        /// Exports the package.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageExportOptions">The package export options.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] ExportPackage(string sessionId, PackageExportOptions packageExportOptions);

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="importPackageParameters">Import package parameters</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ImportPackage(ImportPackageParameter importPackageParameters);

        /// <summary>
        /// Gets the package information.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageData">The package data.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PackageInformation GetPackageInformation(string sessionId, byte[] packageData);

        /// <summary>
        /// Gets the package information.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageData">The package data.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PackageInformation GetPackageInformation2(string sessionId, byte[] packageData, bool isLegacy);

        /// <summary>
        /// Gets the SLA statuses.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>SLAStatusCollection</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Name should have that to identify")]
        SLAStatusCollection GetSLAStatuses(string sessionId);

        /// <summary>
        /// Determines whether [is job schedule locked] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsJobScheduleLocked(string sessionId, JobScheduleIdentity scheduleIdentity);

        /// <summary>
        /// Adds the entity instance.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityIdentity">The entity identity.</param>
        /// <param name="entityAttributes">The entity attributes.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityInstanceIdentity AddEntityInstance2(string sessionId, SPPEntityDefinitionIdentity entityIdentity, EntityFieldMappingCollection entityAttributes, DataFormat dataFormat, string language);

        /// <summary>
        /// Evaluates the business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <param name="ruleInputs">The rule inputs.</param>
        /// <param name="verifyReleasedStatus">if set to <c>true</c> [verify released status].</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>Rule outputs</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Most efficient way to do this.")]
        BusinessRuleOutputCollection EvaluateBusinessRule(string sessionId, BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection ruleInputs, bool verifyReleasedStatus, DataFormat dataFormat, bool allowDigitalAssistantRules = false);

        /// <summary>
        /// Executes the Calculation Node.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="calculationNode">The calculation node.</param>
        /// <returns>Variable Collection</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection ExecuteCalculationNode(string sessionId, global::DalsaTix.Core.Model.Calculations.CalculationNode calculationNode);

        /// <summary>
        /// Validates the Calculation Node.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="calculationNode">The calculation node.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResult ValidateCalculationNode(string sessionId, global::DalsaTix.Core.Model.Calculations.CalculationNode calculationNode);

        /// <summary>
        /// Get localisation strings from services against Txt Resource ID.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="localisationIdentity">The localisation Identity.</param>
        /// <remarks>Revision History</remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        LocalisationStringsCollection GetLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity);

        /// <summary>
        /// Save localisation strings using TxtResourceID.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="localisationIdentity">The localisation Identity.</param>
        /// <param name="localisationStrings">The localisation Strings.</param>
        /// <remarks>Revision History</remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        void SaveLocalisationStrings(string sessionId, LocalisationIdentity localisationIdentity, LocalisationStringsCollection localisationStrings);

        /// <summary>
        /// Executes the RESTful web service using the specified parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="restfulWebService">The RESTful web service.</param>
        /// <param name="restfulServiceInputs">The RESTful service inputs.</param>
        /// <param name="expressionVariables">The expression variables.</param>
        /// <returns>RESTfulWebServiceOutput</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RestfulWebServiceOutput ExecuteRestfulWebService(string sessionId, global::DalsaTix.Core.Model.References.WebServices.RestfulWebService restfulWebService, RestfulWebServiceInputCollection restfulWebServiceInputs, RestfulServiceExpressionCollection expressionVariables);

        /// <summary>
        /// Executes the RESTful web service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="restfulServiceInput">The restful service input.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RestfulWebServiceOutputData ExecuteRestfulWebService2(string sessionId, RestfulServiceInputData restfulServiceInput);

        /// <summary>
        /// Export the Localisation Strings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="localisationIdentityCollection">The Localisation identitys.</param>
        /// <returns>ExportedLocalisationStringsCollection Object</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        ExportedLocalisationStringsCollection ExportLocalisationStrings(string sessionId, LocalisationIdentityCollection localisationIdentityCollection);

        /// <summary>
        /// Import Localisation strings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="localisationstringsToImport">Exported Localisation Strings Collection object.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisationstrings", Justification = "Valid Data")]
        LocalisationStringsImportErrorCollection ImportLocalisationStrings(string sessionId, ExportedLocalisationStringsCollection localisationstringsToImport, bool autoReleaseForms);

        /// <summary>
        /// Import Legacy Localisation strings.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="localisationstringsToImport">Exported Localisation Strings Collection object.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisationstrings", Justification = "Valid Data")]
        LocalisationStringsImportErrorCollection ImportLegacyLocalisationStrings(string sessionId, ExportedLocalisationStringsCollection localisationstringsToImport, bool overwrite);

        /// <summary>
        /// Gets the machine details.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="validateSession">if set to <c>true</c> [validate session].</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Machine GetMachineDetails(string sessionId, bool validateSession);

        /// <summary>
        /// Gets the web service identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webService">The web service.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebServiceIdentity GetWebServiceIdentity(string sessionId, WebServiceIdentity webService);

        /// <summary>
        /// Gets the business rule identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRuleIdentity">The business rule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleIdentity GetBusinessRuleIdentity(string sessionId, BusinessRuleIdentity businessRuleIdentity);

        /// <summary>
        /// Gets the job schedule identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobScheduleIdentity GetJobScheduleIdentity(string sessionId, JobScheduleIdentity jobScheduleIdentity);

        /// <summary>
        /// Gets the schedule identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScheduleIdentity GetScheduleIdentity(string sessionId, ScheduleIdentity scheduleIdentity);

        /// <summary>
        /// Gets the server identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serverIdentity">The server identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServerIdentity GetServerIdentity(string sessionId, ServerIdentity serverIdentity);

        /// <summary>
        /// Gets the session variable identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="sessionVariableIdentity">The session variable identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SessionVariableIdentity GetSessionVariableIdentity(string sessionId, SessionVariableIdentity sessionVariableIdentity);

        /// <summary>
        /// Gets the work allocation rule identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkAllocationRuleIdentity GetWorkAllocationRuleIdentity(string sessionId, WorkAllocationRuleIdentity workAllocationRuleIdentity);

        /// <summary>
        /// Gets the entity definition identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SPPEntityDefinitionIdentity GetEntityDefinitionIdentity(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity);

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Product Licence Settings</returns>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProductLicenseSettings GetProductLicense(string sessionId);

        /// <summary>
        /// Gets the product license.
        /// Is Atomic to this Station
        /// </summary>
        /// <returns>Product Licence Settings</returns>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        ProductLicenseSettings GetProductLicense2();

        /// <summary>
        /// Gets the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseServer">Server from which license fetch.</param>
        /// <param name="getInvalidLicenses">If include expired licenses, false by default.</param>
        /// <returns>Product Licence Settings</returns>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        ProductLicenses GetProductLicenses(string sessionId, LicenseServer licenseServer, bool getExpiredLicenses = false);

        /// <summary>
        /// Gets the system tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Worker Task Collection</returns>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskSummaryCollection GetSystemTasks(string sessionId);        

        /// <summary>
        /// Gets the system task settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The worker task identity.</param>
        /// <returns>System Task Settings</returns>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SystemTaskSettings GetSystemTaskSettings(string sessionId, WorkerTaskIdentity identity);

        /// <summary>
        /// Updates the system task settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="systemTaskSettings">The system task settings.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSystemTaskSettings(string sessionId, WorkerTaskSummary systemTaskSettings);

        /// <summary>
        /// Adds the import connection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnection">The import connection.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection);

        /// <summary>
        /// Deletes the import connection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteImportConnection(string sessionId, ImportConnectionIdentity importConnectionIdentity);

        /// <summary>
        /// Gets the import connection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The import connection identity.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity, bool maskPassword = true);

        /// <summary>
        /// Gets the import source.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportSource GetImportSource(string sessionId, ImportSourceIdentity importSourceIdentity);

        /// <summary>
        /// Activates the import source.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity);

        /// <summary>
        /// Deactivates the import source.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeactivateImportSource(string sessionId, ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity);

        /// <summary>
        /// Gets the import connections.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ImportConnectionIdentityCollection GetImportConnections(string sessionId);

        /// <summary>
        /// Gets the import connections2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="This is required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        ImportConnectionCollection GetImportConnections2(string sessionId, bool maskPassword = true);

        /// <summary>
        /// Updates the import connection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnection">The import connection.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateImportConnection(string sessionId, ImportConnection importConnection, bool overwrite);

        /// <summary>
        /// Activates the product license.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense(string sessionId, string activationCode, string serverName);


        /// <summary>
        /// Activates the product license.
        /// Is Atomic to this Station
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicense2(string activationCode, string serverName);

        /// <summary>
        /// Gets the product license activation code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetProductLicenseActivationCode(string sessionId, string serialNumber, string productCode, string machineId);

        /// <summary>
        /// Gets the machine id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetMachineId(string sessionId);

        /// <summary>
        /// Gets the license server version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetLicenseServerVersion(string sessionId);

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically(string sessionId, string serialNumber, string productCode, string machineId, string serverName);

        /// <summary>
        /// Activates the product license automatically.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="machineId">The machine id.</param>
        /// <param name="serverName">Name of the server.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ActivateProductLicenseAutomatically2(string serialNumber, string productCode, string machineId, string serverName);

        /// <summary>
        /// Updates the product license servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseServers">The license servers.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProductLicenseServers(string sessionId, LicenseServers licenseServers);

        /// <summary>
        /// Updates the product license servers.
        /// Is Atomic to Licenses Server
        /// </summary>
        /// <param name="licenseServers">The license servers.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateProductLicenseServers2(LicenseServers licenseServers);

        /// <summary>
        /// Gets the product license servers.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseServers GetProductLicenseServers(string sessionId);


        /// <summary>
        /// Gets the product license servers.
        /// Is Atomic to Licenses Server
        /// </summary>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        LicenseServers GetProductLicenseServers2();

        /// <summary>
        /// Create document For Generate Document Ad hoc feature 
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="createDocumentInfo">The create document info</param>
        /// <param name="templatePath">The path to the document template</param>
        /// <param name="outFilePath">The path to save the new document</param>
        /// <param name="outFileName">The name to use for the new file</param>
        /// <param name="overwrite">The file overwrite option, <c>true</c> if file should be over written if already exists</param>
        /// <param name="docFields">The VRS fields to supplement document</param>
        /// <param name="documentType">The out put document type</param>
        /// <returns>The new file path</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CreateDocumentResult CreateDocument2(string sessionId, CreateDocumentInfo createDocumentInfo);

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="packageData">The package data.</param>
        /// <param name="importOptions">The import options.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageResult ImportPackage2(string sessionId, byte[] packageData, PackageImportOptions importOptions);

        /// <summary>
        /// Gets the logged on limited user session count.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required now")]
        int GetLoggedOnLimitedUserSessionCount();

        /// <summary>
        /// Registers the transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL.</param>
        /// <param name="pushActivityProvider">if set to <c>true</c> [push activity provider].</param>
        /// <param name="captureDesignProvider">if set to <c>true</c> [capture design provider].</param>
        /// <remarks>Revision History.
        /// Name    Date         Description</remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider);

        /// <summary>
        /// Unregisters the transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL.</param>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        void UnregisterTransformationServerInstance(string serviceUrl);

        /// <summary>
        /// Gets the transformation server instance.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        global::DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstance(TransServerNodeSyncType transServerNodeSyncType);


        /// <summary>
        /// Works like GetTransformationServerInstance, but never returns a server that appears in
        /// listToExclude. Callers can pass servers they have already tried so that a retry picks a
        /// different one. Because the collection is serialized as an argument, it should be kept
        /// small.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        global::DalsaTix.Core.Model.Server.TransformationServer GetTransformationServerInstanceWithListToExclude(ICollection<global::DalsaTix.Core.Model.Server.TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType);

        /// <summary>
        /// Removes the transformation server instance.
        /// </summary>
        /// <param name="id">The id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveTransformationServerInstance(string id);

        /// <summary>
        /// Import Package with Full User List(Clears and replaces all existing);
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="packageData">The Package Data.</param>
        /// <param name="importOptions">The Import Package Options Required for Package.</param>
        /// <returns>Import Package Result.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageResult ImportPackage3(string sessionId, byte[] packageData, PackageImportOptions importOptions, PackageImportType packageImportType);

        /// <summary>
        /// Reads the package bytes and returns its contents as ImportPackageInfo for the given
        /// import type; nothing is imported. It takes the same packageData and PackageImportType as
        /// ImportPackage3, so both calls should receive the same bytes and type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportPackageInfo GetImportPackageData(string sessionId, byte[] packageData, PackageImportType packageImportType);

        /// <summary>
        /// Gets the share point entity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobId">The job id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Sharepoint GetSharePointEntity(string sessionId, string jobId);

        /// <summary>
        /// Determines whether [is integration server].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsIntegrationServer(string sessionId);

        /// <summary>
        /// Gets the web service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="webServiceIdentity">The web service identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebService GetWebService(string sessionId, WebServiceIdentity webServiceIdentity);

        /// <summary>
        /// Gets the server id2.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetServerId2();

        /// <summary>
        /// Gets the in memory worker tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter);

        /// <summary>
        /// Gets the integration server worker tasks.
        /// </summary>
        /// <param name="filter">The filter.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter);

        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="retentionPolicyWorkerTaskData">The retention policy worker task data.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteItems(string sessionId, RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerTaskData);

        /// <summary>
        /// Gets the retention policy buiness rule summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="uniqueId">The unique id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessRuleSummary GetBusinessRuleToDelete(string sessionId, string uniqueId);

        /// <summary>
        /// Gets the regular expression.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="regularExpressionIdentity">The regular expression identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RegularExpression GetRegularExpression(string sessionId, RegularExpressionIdentity regularExpressionIdentity);

        /// <summary>
        /// Gets the retention policy failures.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Retention Policy Failure Collection.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RetentionPolicyFailureCollection GetRetentionPolicyFailures(string sessionId, RetentionPolicyFailureFilterCriteria filter);

        /// <summary>
        /// Gets the retention policy failure types.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Retention Policy Failure Type Collection.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes(string sessionId);

        /// <summary>
        /// Forces all users to change password on next logon.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceAllUsersToChangePasswordOnNextLogon(string sessionId);

        /// <summary>
        /// Updates the federated authentication setting.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="useFederatedAuthentication">if set to <c>true</c> [use federated authentication].</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFederatedAuthenticationSetting(string sessionId, bool useFederatedAuthentication);

        /// <summary>
        /// Gets the page renditions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        PageRenditionCollection GetPageRenditions(string sessionId);

        /// <summary>
        /// Gets the reporting tags.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReportingTagCollection GetReportingTags(string sessionId);

        /// <summary>
        /// Saves the page renditions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="pageRenditions">The page renditions.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        void SavePageRenditions(string sessionId, PageRenditionCollection pageRenditions);

        /// <summary>
        /// Saves the reporting tags.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportingTags">The reporting tags.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveReportingTags(string sessionId, ReportingTagCollection reportingTags);

        /// <summary>
        /// Gets the single sign on session.
        /// </summary>
        /// <param name="systemSessionId">The system session id.</param>
        /// <param name="userIdentity">The user identity.</param>
        /// <returns></returns>
        [OperationContract]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "SignOn", Justification = "SignOn is a better term than SignIn")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Session GetSingleSignOnSession(string systemSessionId, UserIdentity2 userIdentity);

        /// <summary>
        /// Gets the server settings summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ServerSettingsSummary GetServerSettingsSummary(string sessionId);

        /// <summary>
        /// Generates the new security key.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="updateArtefactsToUseNewKey">if set to <c>true</c> [update artefacts to use new key].</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Agreed with Arch team")]
        void GenerateNewSecurityKey(string sessionId, bool updateArtefactsToUseNewKey = false);

        /// <summary>
        /// Update Web.config with Generated Recovery Session Id
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void GenerateRecoveryModeSessionId(string sessionId);

        /// <summary>
        /// Generates the new telemetry API key.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="isDatacenterSessionID">if set to <c>true</c> token would be generated using datacenter token id(For Azure only)</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed to check for Azure when reactivating license")]
        void GenerateNewTelemetryAPIKey(string sessionId, string serialNumber, string productCode, bool isDatacenterSessionID = false);


        /// <summary>
        /// Setting the Security Key in Web config.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="securityKey">The security key.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SetSecurityKey(String sessionId, String securityKey);

        /// <summary>
        /// Gets the projects to preload that have been configured to do so
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        [OperationContract]
        ProjectIdentityCollection GetCaptureProjectsToPreload(string sessionId);

        /// <summary>
        /// Gets the lookups for lookup collection.
        /// </summary>
        /// <param name="lookupIdentityCollection">The lookup identity collection.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LookupCollection GetLookupsForLookupIdentityCollection(LookupIdentityCollection lookupIdentityCollection);

        /// <summary>
        /// Gets the audit categorisations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Categorisations", Justification = "Same name is required")]
        AuditCategorisations GetAuditCategorisations(string sessionId);

        /// <summary>
        /// This is the only operation here with neither a summary nor a FaultContract. With no
        /// declared fault, an error reaches the client as a generic fault rather than as
        /// CustomExceptionDetail. The Async suffix is part of the operation name, so WCF does not
        /// treat it as a task-based asynchronous method.
        /// </summary>
        [OperationContract]
        void UpgradeJobsAsync(string sessionId, ResourceIdentity resource, UpgradeJobFilter upgradeJobFilter);

        /// <summary>
        /// Gets the Scan vrs profiles configuration.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="vrsProfileIdentities">The vrs profile identities.</param>
        /// <returns>Scanvrs profile Collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileCollection GetScanVrsProfilesConfiguration(string sessionId, ScanVrsProfileIdentityCollection vrsProfileIdentities);

        /// <summary>
        /// Gets the scan vrs profile associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scanVrsProfileIdentity">The scan VRS profile identity.</param>
        /// <returns>Scan Vrs profile</returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ScanVrsProfileAssociations GetScanVrsProfileAssociations(string sessionId, ScanVrsProfileIdentity scanVrsProfileIdentity);
        /// <summary>
        /// Returns the raw bytes of the stored asset with this id. A large asset must fit within
        /// the binding's maximum received message size on the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetAssetData(string sessionId, string assetId);

        /// <summary>
        /// Gets the business rule logging collection of a specific category as core collection.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuleLoggingConfigCollection GetLoggingConfig(string sessionId, CategoryIdentity categoryIdentity);

        /// <summary>
        /// Updates the business rule logging config collection as core collection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLoggingConfig(string sessionId, RuleLoggingConfigCollection coreBusinessRuleLoggingCollection);

        /// <summary>
        /// Deletes the business rule logging config collection as core collection.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string DeleteLogging(string sessionId, RuleLoggingConfigCollection loggingCollection);

        /// <summary>
        /// Gets the capture profiles summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureProfileType">Type of the capture profile.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureProfilesSummary GetCaptureProfilesSummary(String sessionId, CaptureProfileType captureProfileType, bool ignoreMaintenanceAccess);

        /// <summary>
        /// Deletes the capture profile.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="profileId">The profile id.</param>
        /// <param name="profileName">Name of the profile.</param>
        /// <param name="captureProfileType">Type of the capture profile.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        ///</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCaptureProfile(String sessionId, String profileId, String profileName, CaptureProfileType captureProfileType, bool force);

        /// <summary>
        /// Stores assetData under assetName and assetType and returns a string, which callers pass
        /// as assetId to GetAssetData or DeleteAssetData. Only C# callers of this interface get
        /// null for categoryIdentity by default; WCF clients must send it explicitly.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddAssetData(string sessionId, string assetName, byte[] assetData, AssetType assetType, CategoryIdentity categoryIdentity = null);

        /// <summary>
        /// Removes the asset with the id that AddAssetData returned.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAssetData(string sessionId, string assetId);

        /// <summary>
        /// Takes only the session id and returns a LatestImportConnections result, without filter
        /// or paging arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LatestImportConnections GetLatestImportConnections(string sessionId);

        /// <summary>
        /// Validates a single rule and reports the outcome in ConditionValidationResult, the same
        /// result type used by ValidateConditionText and ValidateCalculationNode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResult ValidateRule(string sessionId, Rule rule);

        /// <summary>
        /// This is the batch form of ValidateRule and returns a ConditionValidationResultCollection
        /// for a RuleCollection, so many rules are checked in one round trip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ConditionValidationResultCollection ValidateRules(string sessionId, RuleCollection rules);

        /// <summary>
        /// Gets the recent items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="recentItemFilter">The recent item filter.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RecentItemCollection GetRecentItems(string sessionId, RecentItemFilter recentItemFilter);

        /// <summary>
        /// Deletes the recent items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRecentItems(string sessionId);

        /// <summary>
        /// Checks whether a specific feature license is available or not 
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="licenseId">The license id.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsFeatureLicenseAvailable(string sessionId, int licenseId);

        /// <summary>
        /// Updates the machine status.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="isActive">if set to <c>true</c> [is active].</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateMachineStatus(string sessionId, bool isActive);

        /// <summary>
        /// This method has no [OperationContract], so WCF does not expose it as an operation and a
        /// service proxy cannot call it. It is reachable only through a direct reference to an
        /// implementation of this interface.
        /// </summary>
        void ActivateFailedNonSystemTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter);

        /// <summary>
        /// Like the method above, this has no [OperationContract] and is not part of the WCF
        /// service contract. It takes the same NonSystemTasksFilter type as
        /// ActivateFailedNonSystemTasks.
        /// </summary>
        void DeleteFailedNonSystemWorkerTasks(string sessionId, NonSystemTasksFilter nonSystemTasksFilter);

        /// <summary>
        /// This method also has no [OperationContract]. Its result lists failed non-system tasks,
        /// which are the targets of the filtered activate and delete methods above.
        /// </summary>
        FailedNonSystemTasksCollection GetFailedNonSystemTasks(string sessionId);

        /// <summary>
        /// Returns the capture repository configuration for the caller's session and declares
        /// CustomExceptionDetail as its fault type.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureRepositoryConfiguration GetCaptureRepositoryConfiguration(string sessionId);

        /// <summary>
        /// Executes the business rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="inputVariables">The input variables.</param>
        /// <param name="ruleText">The rule text.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableValue TestExpression(string sessionId, VariableValueCollection inputVariables, string ruleText);

        /// <summary>
        /// Gets the machine services.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="machineServiceFilter">The machine service filter.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MachineServiceCollection GetMachineServices(string sessionId, MachineServiceFilter machineServiceFilter);

        /// <summary>
        /// Deletes the pending capture binaries.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeletePendingCaptureBinaries(string sessionId);

        /// <summary>
        /// Gets the business data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <returns>Collection of Business Data Variables</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BusinessDataVariableCollection GetBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Saves the business data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <param name="updatedVariables">The updated variables.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBusinessData(string sessionId, BusinessRuleIdentity ruleIdentity, BusinessDataVariableCollection updatedVariables);

        /// <summary>
        /// Encrypts the strings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="unencryptedData">The unencrypted data.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection EncryptStrings(string sessionId, StringCollection unencryptedData);

        /// <summary>
        /// Refreshes the tenant GIT folders.
        /// </summary>
        /// <param name="addInIdentity">The add in identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RefreshTenantGITFolders(IntegrationAddInIdentity addInIdentity);

        /// <summary>
        /// Adds the text code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreTextCode">The core text code.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTextCode(string sessionId, TextCode coreTextCode);
       
        /// <summary>
        /// Deletes the text code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="textCodeID">The text code ID.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTextCode(string sessionId, string textCodeID);

        /// <summary>
        /// Gets the text code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="textCodeID">The text code ID.</param>
        /// <returns>Core TextCode</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TextCode GetTextCode(string sessionId, string textCodeID);

        /// <summary>
        /// Gets the text codes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="coreTextCodeFilter">Filter Object.</param>
        /// <returns>Collection of Core Text Code</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TextCodeCollection GetTextCodes(string sessionId, TextCodeFilter coreTextCodeFilter);

        /// <summary>
        /// Updates the text code.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="textCodeID">The text code ID.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTextCode(string sessionId, TextCode coreTextCode, bool overwrite);


        /// <summary>
        /// Gets the message connector pool.
        /// </summary>
        /// <param name="sessionId"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPool GetMessageConnectorPool(string sessionId, MessageConnectorPoolIdentity poolIdentity);

        /// <summary>
        /// Gets the message connector pool identities.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MessageConnectorPoolIdentityCollection GetMessageConnectorPoolIdentities(string sessionId);

        /// <summary>
        /// Deletes request tokens that have exceeded the timeout.
        /// </summary>
        /// <param name="requestTokenTimeoutIntervalInMinutes">Time in minutes used to determine timeout.</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteRequestTokensExceededTimeout(string sessionId, int requestTokenTimeoutIntervalInMinutes);

        /// <summary>
        /// Adds multiple request tokens.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection AddRequestTokens();

        /// <summary>
        /// Adds a request token.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string AddRequestToken();

        /// <summary>
        /// Deletes the request token.
        /// </summary>
        /// <param name="requestToken">Token to delete.</param>
        /// <returns></returns>   
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DeleteRequestToken(string requestToken);

        /// <summary>
        /// Gets asset data by assetName and type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="assetName">The asset id.</param>
        /// <param name="assetType">The asset type.</param>
        /// <returns>Asset Data By AssetName And Type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        byte[] GetAssetDataByNameAndType(string sessionId, string assetName, AssetType assetType);

        /// <summary>
        /// Posts the telemetry data 
        /// </summary>
        /// <param name="fromDate">From Date.</param>
        /// <param name="toDate">To Date.</param>
        /// <param name="tenantCode">tenant code.</param>
        /// <param name="existingTelemetryLicenses">out expired license collection.</param>
        /// <remarks>revisiion</remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PostTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode, ref TelemetryLicenseCollection existingTelemetryLicenses);

        /// <summary>
        /// Saves the custom security storage settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customSecureStorageProcesses">The custom secure storage processes.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveCustomSecurityStorageSettings(string sessionId, CustomSecureStorageProcesses customSecureStorageProcesses);

        /// <summary>
        /// Updates the QuickApp process settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="allowedProcess">The allowed process.</param>
        /// <param name="quickAppProcessSettings">The QuickApp process settings.</param>
        /// <param name="associatedBusinessRule">The associated business rule.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateQuickAppProcessSettings(string sessionId, AllowedProcess allowedProcess, QuickAppProcessSettings quickAppProcessSettings, BusinessRuleIdentity associatedBusinessRule);


        /// <summary>
        /// Gets the security key using custom process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processTemplate">The process template.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetSecurityKeyUsingCustomProcess(string sessionId, ProcessIdentity processTemplate);

        /// <summary>
        /// Gets the security key.
        /// </summary>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        String GetSecurityKey();

        /// <summary>
        /// Extracts the email content from rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="businessRule">The business rule.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExtractEmailContentFromRule(String sessionId, Rule rule, bool allowMultiline);

        /// <summary>
        /// Deletes the timed out ocr results.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTimedOutOcrResults(string sessionId);

        /// <summary>
        /// Gets the outstanding ocr worker tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetOutstandingOcrWorkerTasks(string sessionId);

        /// <summary>
        /// This method has no [OperationContract], so WCF clients cannot call it. The similar
        /// GetKCMDesignerURL below is exposed over WCF.
        /// </summary>
        string GetHelpURL(string sessionId);

        /// <summary>
        /// Get KCM Designer URL
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>URL string</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        string GetKCMDesignerURL(string sessionId);

        /// <summary>
        /// Determines whether [is deployment schedule already running] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="scheduleIdentity">The schedule identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsDeploymentScheduleAlreadyRunning(string sessionId, JobScheduleIdentity scheduleIdentity);

        /// <summary>
        /// Executes the deployment schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteDeploymentSchedule(string sessionId, JobSchedule jobSchedule);

        /// <summary>
        /// Generates the SDK.
        /// </summary>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        global::DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayloadForBusinessRule(String sessionId, String methodName, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Gets the deployment schedule history.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The job schedule identity.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeploymentScheduleHistoryCollection GetDeploymentScheduleHistory(string sessionId, JobScheduleIdentity jobScheduleIdentity);

        /// <summary>
        /// Generates the REST SDK.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <returns>JSON payload</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// 
        /// </remarks>
        [OperationContract]
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#", Justification = "Relative URL, fine as per SDK request")]
        [FaultContract(typeof(CustomExceptionDetail))]
        global::DalsaTix.Core.Model.Server.JsonPayload GenerateRestSdkJsonPayloadForBusinessRule(String sessionId, String serviceUrl, BusinessRuleIdentity ruleIdentity);

        /// <summary>
        /// Gets information required for cloud extract.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="refreshKey"></param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CloudExtractInfo GetCloudExtractInfo(string sessionId, bool refreshKey);

        /// <summary>
        /// Updates whether Security key should be used for Resource passwords.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="useSecurityKeyForResourcePasswords"></param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateUseSecurityKeyForResourcePasswords(string sessionId, bool useSecurityKeyForResourcePasswords);

        /// <summary>
        /// Determines whether a security key exists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns><c>true</c> if a security key exists; otherwise, <c>false</c>.</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool DoesSecurityKeyExist(string sessionId);

        /// <summary>
        /// Generates the QuickApp access setting.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>QuickAppAccessSetting</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickAppAccessSettings GetQuickAppAccessSettings(string sessionId);

        /// <summary>
        /// Generates the SDK.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="componentMethod">The component method.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        global::DalsaTix.Core.Model.Server.JsonPayload GenerateSdkJsonPayload(string sessionId, ClrComponentMethod componentMethod);

        /// <summary>
        /// Gets the monitor reporting info.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        MonitorReportingCountCollection GetMonitorReportingCounts(string sessionId);

        /// <summary>
        /// Monitors the reporting escalation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void MonitorReportingEscalation(string sessionId);

        /// <summary>
        /// Gets the pending upgrade configuration.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currentClientProductVersion">The current client product version.</param>
        /// <param name="clientProductType">Type of the client product.</param>
        /// <returns>PendingUpgradeConfiguration</returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType);

        /// <summary>
        /// Determines whether [is product version compatible] [the specified session id].
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currentClientProductVersion">The current client product version.</param>
        /// <param name="clientProductType">Type of the client product.</param>
        /// <returns>
        ///   <c>true</c> if [is product version compatible] [the specified session id]; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>Revision History
        /// Name    Date         Description
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsProductVersionCompatible(string sessionId, string currentClientProductVersion, short clientProductType);

        /// <summary>
        /// Gets the GenAI control style settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>GenAI control style settings</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        GenAIControlStyleSettings GetGenAIControlStyleSettings(string sessionId);

        /// <summary>
        /// Returns nothing, so a certificate that fails validation is reported to the caller as a
        /// fault, not as a return value. The certificate is passed as a base64 string along with
        /// its password; GetCertificateDetails takes the same pair.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateCertificate(string sessionId, string base64Cert, string certPassword);

        /// <summary>
        /// The SuppressMessage for CA1026 covers default parameters, but this method declares none;
        /// its only parameter is sessionId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        void GenerateAndUpdateThinClientSecurityKeys(string sessionId); 

        /// <summary>
        /// Gets the AI proxy service information.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="generateNewAPIKey">if set to <c>true</c> [generate new API key].</param>
        /// <param name="validateLLMLicense">Flag to force a check of the LLM license</param>
        /// <param name="suppressUserExceptionLogging">Suppress user exception logging</param>
        /// <returns>
        /// AIProxyServiceInfo
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AIProxyServiceInfo GetAIProxyServiceInfo(string sessionId, bool generateNewAPIKey, bool validateLLMLicense = true, bool suppressUserExceptionLogging = false);

        /// <summary>
        /// Gets the license tier.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        string GetLicenseTier();

        /// <summary>
        /// Initializes the trace logging.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void InitializeTraceLogging();

        /// <summary>
        /// Gets the station license usage collection
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="licenseUsageFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StationLicenseUsage GetStationLicenseUsage(string sessionId, LicenseUsageFilter licenseUsageFilter);

        /// <summary>
        /// This is the volume counterpart of GetStationLicenseUsage and takes the same
        /// LicenseUsageFilter.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VolumeLicenseUsage GetVolumeLicenseUsage(String sessionId, LicenseUsageFilter licenseUsageFilter);
        
        /// <summary>
        /// Get Certificate details
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="base64Cert"></param>
        /// <param name="certPassword"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CertificateSummary GetCertificateDetails(string sessionId, string base64Cert, string certPassword);
    }
}
