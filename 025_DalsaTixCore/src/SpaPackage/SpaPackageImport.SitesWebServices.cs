/*
 * Imports sites, themes, global variables and web service references from an SPA package, and
 * builds connector deployment properties from the import options. Each import method returns
 * without work unless its inputs are present and the exported collection is non-empty. It then
 * deserializes the XML of the first exported entry into a typed collection and keeps only the
 * items that CanImportItem accepts. Sites and themes are checked and saved one at a time, and any
 * UserException becomes an error entry for that item. Global variables and web services are
 * gathered into one batch for importExportHelper, whose validation data is turned into result
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IdentityModel.Services;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Agility.Common.Validation;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Model;
using Galtarix.TaldeRo.Install.Common;
using Newtonsoft.Json;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using System.ComponentModel;
using ResourceExportErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageImport
    {
        #region Internal Methods
        /// <summary>
        /// Only spaPackageImportResult is required, and a null value throws. Any other missing
        /// input, including empty exportedSites or null importOptions.Sites, ends the method
        /// without saving anything or recording any result.
        /// </summary>
        public void InternalImportSites(SpaExportedItemCollection exportedSites, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // importOptions.Sites is only tested for null here. Which sites are imported is
            // decided per item by CanImportItem below.
            if (exportedSites != null && exportedSites.Count > 0 && importOptions != null && importOptions.Sites != null && spaPackageImportExportData != null)
            {
                // A single CategoryReader serves the category checks for every site in the loop.
                CategoryReader categoryReader = new CategoryReader();
                // Only exportedSites[0] is read, and its Xml holds the whole SiteCollection. Any
                // further entries in exportedSites are not deserialized.
                foreach (Site site in (SiteCollection)XmlConverter.ConvertFromXml(exportedSites[0].Xml, typeof(SiteCollection)))
                {
                    // Sites rejected by CanImportItem are skipped silently and leave no entry in
                    // spaPackageImportResult.Sites.
                    if (this.CanImportItem(site.SiteIdentity.Id, SpaPackageArtifactType.Site, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // The category id is copied into a local so the FindIndex lambda below
                        // compares against a fixed value for this site.
                        string categoryId = site.CategoryIdentity.Id;
                        try
                        {
                            FormReader formReader = new FormReader();
                            // A site whose identity already exists is not saved. The thrown
                            // UserException is caught below and recorded as an error entry that
                            // carries the site name.
                            if (formReader.DoesSiteExist(site.SiteIdentity))
                            {
                                throw ExceptionHandler.CreateUserException(ResourceExportErrorCodes.SpaImportSiteExistsWarning, null, site.SiteIdentity.Name);
                            }
                            else if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                // This branch runs only when the site's category is absent from
                                // spaPackageImportResult.Categories. The database is then asked
                                // whether that category id exists before the site is saved.
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    // The catch block below turns this code into the
                                    // SpaValidationItemMissingCategory message, so the thrown code
                                    // and the reported text come from different error codes.
                                    throw ExceptionHandler.CreateUserException(ResourceExportErrorCodes.SpaPackageMissingCategory, null);
                                }
                                // Save the site
                                importExportHelper.SaveSite(site, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);
                            }
                        }
                        catch (UserException e)
                        {
                            // Each caught UserException adds exactly one entry to
                            // spaPackageImportResult.Sites, keyed by the site identity. Exceptions
                            // of other types leave this method and stop the remaining sites from
                            // being processed.
                            SpaPackageItemImportError<SiteIdentity> errorMessage = new SpaPackageItemImportError<SiteIdentity>();
                            errorMessage.Identity = site.SiteIdentity;
                            if (e.ErrorCode == ResourceExportErrorCodes.SpaImportSiteExistsWarning)
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // The localized warning text is formatted with the site name, so
                                // the entry reads the same as the exception message built at the
                                // throw.
                                errorMessage.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ResourceExportErrorCodes.SpaImportSiteExistsWarning), site.SiteIdentity.Name));
                                spaPackageImportResult.Sites.Add(errorMessage);
                            }
                            else if (e.ErrorCode == ResourceExportErrorCodes.SpaPackageMissingCategory)
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // No format arguments are passed, so the missing-category text
                                // does not name the category or the site.
                                errorMessage.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ResourceExportErrorCodes.SpaValidationItemMissingCategory)));
                                spaPackageImportResult.Sites.Add(errorMessage);
                            }
                            else
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // Any other UserException, for example one raised inside SaveSite,
                                // is recorded with its message unchanged.
                                errorMessage.Error.Errors.Add(e.Message);
                                spaPackageImportResult.Sites.Add(errorMessage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same path as site import, but existence is checked through ServerReader.
        /// databaseVersion is the version string of the package source and controls a one-time
        /// fix-up of menu styles before any theme is saved.
        /// </summary>
        public void InternalImportThemes(SpaExportedItemCollection exportedThemes, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, string databaseVersion)
        {
            // A null result throws. Other missing inputs make the method return without work.
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            if (exportedThemes != null && exportedThemes.Count > 0 && importOptions != null && importOptions.Themes != null && spaPackageImportExportData != null)
            {
                CategoryReader categoryReader = new CategoryReader();
                ServerReader serverReader = new ServerReader();
                // As with sites, only the first exported entry is deserialized, and it supplies
                // the whole ThemeCollection.
                ThemeCollection themes = (ThemeCollection)XmlConverter.ConvertFromXml(exportedThemes[0].Xml, typeof(ThemeCollection));

                if (DBHelper.GetProductVersionInfo(databaseVersion).Compare(new ProductVersionInfo(7, 10, 0, 0)) == ProductVersionComparisonResult.Lesser)
                {
                    foreach (Theme theme in themes)
                    {
                        theme.DefaultVerticalMenuStyle = theme.DefaultMenuDefaultStyle;
                        theme.DefaultVerticalMenuHoverStyle = theme.DefaultMenuHoverStyle;
                    }
                }

                // The import loop runs after the version fix-up, so saved themes already carry the
                // copied vertical styles. The fix-up also touches themes that CanImportItem will
                // later reject.
                foreach (Theme theme in themes)
                {

                    if (this.CanImportItem(theme.ThemeIdentity.Id, SpaPackageArtifactType.Theme, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = theme.CategoryIdentity.Id;
                        try
                        {
                            // An existing theme is reported as a warning entry by the catch block
                            // and is not overwritten, whatever OverwriteNonVersionedItems says.
                            if (serverReader.DoesThemeExist(theme.ThemeIdentity))
                            {
                                throw ExceptionHandler.CreateUserException(ResourceExportErrorCodes.SpaImportThemeExistsWarning, null, theme.ThemeIdentity.Name);
                            }
                            else if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    // This is mapped below to the SpaValidationItemMissingCategory
                                    // text, the same as for sites.
                                    throw ExceptionHandler.CreateUserException(ResourceExportErrorCodes.SpaPackageMissingCategory, null);
                                }
                                // Save the Theme
                                importExportHelper.SaveTheme(theme, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);
                            }
                        }
                        catch (UserException e)
                        {
                            // Each caught UserException yields one entry in
                            // spaPackageImportResult.Themes. Exceptions of other types propagate
                            // and abort the remaining themes.
                            SpaPackageItemImportError<ThemeIdentity> errorMessage = new SpaPackageItemImportError<ThemeIdentity>();
                            errorMessage.Identity = theme.ThemeIdentity;
                            if (e.ErrorCode == ResourceExportErrorCodes.SpaImportThemeExistsWarning)
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // The warning is formatted with the theme name.
                                errorMessage.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ResourceExportErrorCodes.SpaImportThemeExistsWarning), theme.ThemeIdentity.Name));
                                spaPackageImportResult.Themes.Add(errorMessage);
                            }
                            else if (e.ErrorCode == ResourceExportErrorCodes.SpaPackageMissingCategory)
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // The message takes no arguments, so it does not identify the
                                // missing category.
                                errorMessage.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ResourceExportErrorCodes.SpaValidationItemMissingCategory)));
                                spaPackageImportResult.Themes.Add(errorMessage);
                            }
                            else
                            {
                                errorMessage.Error = new ImportErrorsInfo();
                                // Other user errors, such as failures raised while saving, keep
                                // their original message.
                                errorMessage.Error.Errors.Add(e.Message);
                                spaPackageImportResult.Themes.Add(errorMessage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepted variables are collected into one batch and saved together. Duplicates and
        /// errors reported by the save become result entries. Unlike sites and themes, a null
        /// spaPackageImportResult does not throw: the save still runs and nothing is recorded.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok for now")]
        public void InternalImportGlobalVariables(SpaExportedItemCollection exportedGlobalVariables, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // importOptions.GlobalVariablesCollection must be non-null for anything to happen,
            // even though a variable without a matching option is still imported.
            if (importOptions != null && importOptions.GlobalVariablesCollection != null && spaPackageImportExportData != null && exportedGlobalVariables != null && exportedGlobalVariables.Count > 0)
            {
                SessionVariableCollection sessionVariables = (SessionVariableCollection)XmlConverter.ConvertFromXml(exportedGlobalVariables[0].Xml, typeof(SessionVariableCollection));
                // Holds only the variables that pass CanImportItem, so the batch save below never
                // sees rejected ones.
                SessionVariableCollection vars = new SessionVariableCollection();
                foreach (SessionVariable sessionVariable in sessionVariables)
                {
                    if (this.CanImportItem(sessionVariable.Identity.Id, SpaPackageArtifactType.GlobalVariable, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // UpdateCategory is called on each accepted variable's category before its
                        // value is adjusted and the variable is queued.
                        UpdateCategory(sessionVariable.Category);

                        // The option is matched on the variable's identity id. When one exists,
                        // the value entered during import replaces the value stored in the
                        // package.
                        SpaPackageItemImportOptions<SessionVariable> optionsMatchingVariableRefId = importOptions.GlobalVariablesCollection.Find(x => x.Identity.Identity.Id == sessionVariable.Identity.Id);
                        if (optionsMatchingVariableRefId != null)
                        {
                            sessionVariable.Value = optionsMatchingVariableRefId.Identity.Value;
                        }

                        // Variables with no matching option keep the value they had in the
                        // package.
                        vars.Add(sessionVariable);
                    }
                }

                // The overwrite flag is read from importOptions.FormImportOptions, so that object
                // must be set whenever this line is reached. The save is called even when vars is
                // empty.
                ProcessImportItemValidationData validationData = importExportHelper.SaveGlobalVariables(vars, true, true, importOptions.FormImportOptions.OverwriteExistingGlobalVariables, spaPackageImportResult);

                if (spaPackageImportResult != null)
                {
                    // Each duplicate becomes a warning entry with Duplicate set and type
                    // DuplicateItemWithDifferentId. The text is formatted from
                    // ExportImportParentAlreadyExistsInDifferentCategory with the duplicate's
                    // name.
                    if (validationData != null && validationData.DuplicateData != null && validationData.DuplicateData.Count > 0)
                    {
                        foreach (ProcessImportDuplicateItem duplicateData in validationData.DuplicateData)
                        {
                            SpaPackageItemImportError<SessionVariableIdentity> errorMessage = new SpaPackageItemImportError<SessionVariableIdentity>();
                            errorMessage.Duplicate = true;
                            // The identity is rebuilt from the id and name in the validation data,
                            // not taken from the package variable.
                            errorMessage.Identity = new SessionVariableIdentity();
                            errorMessage.Identity.Name = duplicateData.Name;
                            errorMessage.Identity.Id = duplicateData.Id;
                            errorMessage.Warning = new ImportWarningsInfo();
                            errorMessage.Warning.ImportWarningType = ImportWarningType.DuplicateItemWithDifferentId;
                            errorMessage.Warning.Warnings = new StringCollection();
                            errorMessage.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ResourceExportErrorCodes.ExportImportParentAlreadyExistsInDifferentCategory), duplicateData.Name));
                            spaPackageImportResult.GlobalVariables.Add(errorMessage);
                        }
                    }

                    // Error details are added after the duplicates, so one variable can appear in
                    // GlobalVariables both as a warning and as an error.
                    if (validationData != null && validationData.ImportErrorDetailsCollection != null && validationData.ImportErrorDetailsCollection.Count > 0)
                    {
                        foreach (ImportErrorDetails errorDetail in validationData.ImportErrorDetailsCollection)
                        {
                            SpaPackageItemImportError<SessionVariableIdentity> errorMessage = new SpaPackageItemImportError<SessionVariableIdentity>();
                            errorMessage.Identity = new SessionVariableIdentity();
                            errorMessage.Identity.Id = errorDetail.Id;
                            errorMessage.Identity.Name = errorDetail.Name;
                            errorMessage.Error = new ImportErrorsInfo();
                            errorMessage.Error.Errors.Add(errorDetail.Error);
                            spaPackageImportResult.GlobalVariables.Add(errorMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always returns a non-null collection, which is empty when any guard fails.
        /// exportedConnectorMappings is only checked for being non-empty, and its contents are
        /// never read. Every property comes from importOptions.ExportConnectorDeploymentProperties.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok for now")]
        public ConnectorDeploymentPropertyCollection InternalImportExportConnectorMappings(SpaExportedItemCollection exportedConnectorMappings, SpaPackageImportOptions importOptions, SpaPackageImportExportData spaPackageImportExportData)
        {
            ConnectorDeploymentPropertyCollection connectorCollection = new ConnectorDeploymentPropertyCollection();

            if (importOptions != null && importOptions.ExportConnectorDeploymentProperties != null && spaPackageImportExportData != null && exportedConnectorMappings != null && exportedConnectorMappings.Count > 0)
            {
                foreach (SpaPackageItemImportOptions<ConnectorDeploymentProperty> connectorProperty in importOptions.ExportConnectorDeploymentProperties)
                {
                    // Identity holds the connector deployment property as edited in the import
                    // options.
                    ConnectorDeploymentProperty deploymentProperty = connectorProperty.Identity;

                    // Building a new object and copying each field keeps the returned entries
                    // separate from the option objects. Fields not assigned below keep their
                    // defaults.
                    ConnectorDeploymentProperty connectorDeployment = new ConnectorDeploymentProperty();
                    connectorDeployment.ConnectorId = deploymentProperty.ConnectorId;
                    connectorDeployment.ConnectorName = deploymentProperty.ConnectorName;
                    connectorDeployment.ConnectorType = deploymentProperty.ConnectorType;
                    connectorDeployment.DocumentTypeId = deploymentProperty.DocumentTypeId;
                    connectorDeployment.DocumentTypeName = deploymentProperty.DocumentTypeName;
                    // Both Encrypted flags and Value are copied as they are, with no encryption or
                    // decryption applied.
                    connectorDeployment.Encrypted = deploymentProperty.Encrypted;
                    connectorDeployment.Encrypted2 = deploymentProperty.Encrypted2;
                    connectorDeployment.Override = deploymentProperty.Override;
                    connectorDeployment.PasswordChanged = deploymentProperty.PasswordChanged;
                    connectorDeployment.ProcessId = deploymentProperty.ProcessId;
                    connectorDeployment.ProcessName = deploymentProperty.ProcessName;
                    connectorDeployment.Property = deploymentProperty.Property;
                    connectorDeployment.Value = deploymentProperty.Value;
                    connectorCollection.Add(connectorDeployment);
                }
            }
            return connectorCollection;
        }

        /// <summary>
        /// Accepted web services have their packaged password cleared and their settings filled in.
        /// The URL, endpoint, user name and any newly entered password are then taken from the
        /// matching import option. Everything is saved in one batch, and that save is tied to the
        /// rollback log. The batch is saved only when spaPackageImportResult is non-null.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public void InternalImportWebServices(ResourceIdentity resource, SpaExportedItemCollection exportedWebServices, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // spaPackageImportExportData.WebServices must be non-null for the import to run,
            // although this method reads nothing else from it.
            if ((spaPackageImportExportData != null && spaPackageImportExportData.WebServices != null)
                && importOptions != null
                && importOptions.WebServiceReferences != null
                && exportedWebServices != null
                && exportedWebServices.Count > 0)
            {
                // Only the first exported entry is deserialized into the WebServiceCollection.
                WebServiceCollection webServices = (WebServiceCollection)XmlConverter.ConvertFromXml(exportedWebServices[0].Xml, typeof(WebServiceCollection));

                // Collects the accepted services. Those rejected by CanImportItem are neither
                // modified nor saved.
                WebServiceCollection webServicesToBeImported = new WebServiceCollection();
                foreach (WebService webService in webServices)
                {
                    if (this.CanImportItem(webService.WebServiceIdentity.Id, SpaPackageArtifactType.WebServiceReference, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        //SpaPackageImage :: deserializing webservicesettings xml to webservicesettings Object, blanking Password and serializing
                        //Password will be stored at the database only if it is entered by user in import wizard
                        WebServiceSettingsEntity webServiceSettingsEntity = new WebServiceSettingsEntity();
                        // The settings string is parsed into an entity so the password can be
                        // cleared. The entity is then serialized back into WebServiceSettings,
                        // replacing the packaged settings XML.
                        XmlData webServiceSettingsEntityXml = new XmlData(webService.WebServiceSettings);
                        webServiceSettingsEntity.ConvertFromXml(webServiceSettingsEntityXml, null);
                        webServiceSettingsEntity.Password = string.Empty;
                        webService.WebServiceSettings = XmlConverter.ConvertToXml(webServiceSettingsEntity);

                        //SpaPackageImage :: populates webserviceSettingsEntity based on isHostedWebServiceEnabled
                        PopulateWebServiceSettings(webService);

                        // In case when import the webservice and latestproxyDLLname is null from package
                        // the web service will throw error out of the box, we set proxyDllName value into latestproxyDLLname.
                        if (!webService.WebServiceSettingsEntity.RestfulWebService &&
                            webService.WebServiceIdentity != null &&
                            string.IsNullOrEmpty(webService.WebServiceIdentity.LatestProxyDllName))
                        {
                            webService.WebServiceIdentity.LatestProxyDllName = webService.ProxyDllName;
                        }

                        //populating userName, userPassword and WebService endpoint from importOptions and adding it to WebService web service
                        //EndPoint, userName and Password should be populated only for the web services those got imported. 
                        SpaPackageItemImportOptions<DalsaTix.Core.Model.References.WebServices.WebService> webServiceOption = importOptions.WebServiceReferences.FirstOrDefault(option => option.Identity.WebServiceIdentity.Id == webService.WebServiceIdentity.Id);
                        // A service with no matching option is still imported, keeping its package
                        // URL and settings with the password cleared.
                        if (webServiceOption != null)
                        {
                            // The URL from the option is applied even when the option carries no
                            // settings entity.
                            webService.Url = webServiceOption.Identity.Url;
                            if (webServiceOption.Identity.WebServiceSettingsEntity != null && webService != null)
                            {
                                // The endpoint URL and user name from the option overwrite those
                                // populated from the package.
                                webService.WebServiceSettingsEntity.EndPointUrl = webServiceOption.Identity.WebServiceSettingsEntity.EndPointUrl;
                                webService.WebServiceSettingsEntity.UserName = webServiceOption.Identity.WebServiceSettingsEntity.UserName;

                                //WebServiceDialog only enables Password TextBox and Test button in case of unavailability of WebService EndPointUrl and UserName
                                //so When a WebService has EndPointUrl and UserName available against it we blank out its password.
                                //if Customer enters password in WebServiceDialog for this particular WebService, a non-empty string will be popoulated and encrypted password will be stored in DB.

                                //If we are encountering New WebService(WebService with Id that doesn't exist in database) written to database with non-empty or non-null password string is already encrypted.  
                                if (webService.WebServiceSettingsEntity.Password != webServiceOption.Identity.WebServiceSettingsEntity.Password && !string.IsNullOrEmpty(webServiceOption.Identity.WebServiceSettingsEntity.Password))
                                {
                                    // Encryption happens only when the option supplies a non-empty
                                    // password that differs from the service's current one. A new
                                    // ServerReader and security key are fetched for each such
                                    // service.
                                    ServerReader serverReader = new ServerReader();
                                    string securityKey = serverReader.GetSecurityKey();
                                    // The password is encrypted from the option's settings entity
                                    // using the server security key, and only the encrypted form
                                    // is stored on the service.
                                    webService.WebServiceSettingsEntity.Password = webService.EncryptPassword(webServiceOption.Identity.WebServiceSettingsEntity, securityKey);
                                }
                            }
                        }

                        // Every accepted service is added here, whether or not an import option
                        // matched it.
                        webServicesToBeImported.Add(webService);
                    }
                }

                if (spaPackageImportResult != null)
                {
                    //Set the rollbacklog on that the state of the resource so that it can be deleted if it fails further down the line.
                    RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;
                    // The batch is saved with OverwriteWebServiceReferences against the given
                    // resource. The rollback log is passed by reference so the save can record
                    // what it wrote.
                    ProcessImportItemValidationData validationData = importExportHelper.SaveWebServices(webServicesToBeImported, resource, true, importOptions.OverwriteWebServiceReferences, ref rollbackLog);
                    if (validationData != null && validationData.ImportErrorDetailsCollection != null && validationData.ImportErrorDetailsCollection.Count > 0)
                    {
                        // Each error detail from the save becomes an entry in
                        // spaPackageImportResult.WebServices, with an identity rebuilt from the
                        // reported id and name.
                        foreach (ImportErrorDetails errorDetail in validationData.ImportErrorDetailsCollection)
                        {
                            SpaPackageItemImportError<WebServiceIdentity> errorMessage = new SpaPackageItemImportError<WebServiceIdentity>();
                            errorMessage.Identity = new WebServiceIdentity();
                            errorMessage.Identity.Id = errorDetail.Id;
                            errorMessage.Identity.Name = errorDetail.Name;
                            errorMessage.Error = new ImportErrorsInfo();
                            errorMessage.Error.Errors.Add(errorDetail.Error);
                            spaPackageImportResult.WebServices.Add(errorMessage);
                        }
                    }
                }
            }
        }
        #endregion            
    }
}
