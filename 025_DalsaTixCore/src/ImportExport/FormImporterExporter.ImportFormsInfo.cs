/*
 * Gathers what a form depends on for export (custom services and their groups, categories, entity
 * definitions and scan profiles) into the shared formInfo, and imports the items a package carries
 * into the server: categories, global variables, security tokens and roles, data models, tags, web
 * services and OAuth servers. The gathering methods add into formInfo collections and call
 * themselves for mobile and tablet forms, while the import methods read those collections and
 * return duplicate items or error messages for the caller to report. State is shared through the
 * fields formInfo, allEntities, resource, importExportHelper and serverRepository. The web service
 * and OAuth imports first rebuild their formInfo collections from stored XML, so those collections
 * hold only what the XML yields.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Categories;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using Enums = DalsaTix.Core.Model.Enumerations.Enums;
using DalsaTix.Core.Scripting;
using Galtarix.TaldeRo.Install.Common;
using System.ServiceModel;
using System.Data;
using Microsoft.Data.SqlClient;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalsaTix.Scripting;
using static DalsaTix.Core.Server.ServerReader;
using Agility.Sdk.Model.Forms.Controls;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Model.OAuthServer;
using DocumentViewerControl = DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl;
using FormControlCollection = DalsaTix.Core.Model.Forms.Controls.FormControlCollection;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Exposes method to export form to XML document.
    /// </summary>
    public partial class FormImporterExporter
    {
        /// <summary>
        /// Walks each form action and, for custom service actions, reads the referenced service
        /// from the server, adds it to formInfo.CustomServices with its version set to 0, then
        /// matches every service gathered so far against the server's groups and adds their groups
        /// to formInfo.CustomServiceGroups. Categories of services and groups go into
        /// formInfo.Categories only when IsSpaExport is false.
        /// </summary>
        private void GetCustomServicesAndGroupsUsedInFormAction(Form form, bool IsSpaExport)
        {
            CustomActivityTypeReader custActReadper = new CustomActivityTypeReader();
            CustomService cService = new CustomService();

            foreach (FormAction formAction in form.Actions)
            {
                if (formAction.Identity.ActionType == FormActionType.CustomService)
                {
                    CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                    // Set only when the action's parameters hold a non-empty service id; other
                    // method names leave it false, so no read is made for them.
                    bool method2CustomServiceId = false;
                    if (formAction.Method.Name == "ExecuteCustomService")
                    {
                        // For ExecuteCustomService the id is the value of the first member of the
                        // second parameter; an action with fewer parameters or members throws on
                        // this indexing.
                        customServiceIdentity.Id = formAction.Method.Parameters[1].Member[0].Value;

                        if (!string.IsNullOrEmpty(formAction.Method.Parameters[1].Member[0].Value))
                            method2CustomServiceId = true;
                    }

                    else if (formAction.Method.Name == "ExecuteCustomService2")
                    {
                        // ExecuteCustomService2 keeps the id one level deeper, in the first
                        // submember of that member.
                        customServiceIdentity.Id = formAction.Method.Parameters[1].Member[0].SubMember[0].Value;

                        if (!string.IsNullOrEmpty(formAction.Method.Parameters[1].Member[0].SubMember[0].Value))
                            method2CustomServiceId = true;
                    }

                    if (method2CustomServiceId)
                    {
                        cService = custActReadper.GetCustomService(customServiceIdentity);
                    }

                    // Version is reset to 0 on whichever service object cService holds at this
                    // point when it has an identity, which may be the one read for an earlier
                    // action when this action carried no service id.
                    if (cService != null && cService.Identity != null)
                    {
                        // Version is changed on the object itself, so the instance added to
                        // formInfo carries 0.
                        cService.Identity.Version = 0;

                        formInfo.CustomServices.AddUnique(cService);

                        // SPA exports skip every category lookup, for services here and for groups
                        // below.
                        if (IsSpaExport == false)
                        {
                            CategoryIdentity catId = cService.Category;
                            CategoryReader cReader1 = new CategoryReader();
                            // When GetCategory returns null nothing is added for this service.
                            Category category1 = cReader1.GetCategory(catId);
                            if (category1 != null)
                            {
                                formInfo.Categories.AddUniqueCategory(category1);
                            }
                        }
                    }

                    // get all custom services groups
                    CustomServiceGroupCollection cServiceGroups = new CustomServiceGroupCollection();
                    // All groups are read on each custom service action, and every gathered
                    // service is matched against them again, so groups are added only when not
                    // already present.
                    cServiceGroups = custActReadper.GetCustomServiceGroups(new CustomServiceGroupFilter() { SearchText = string.Empty }, null);

                    foreach (CustomService cService1 in formInfo.CustomServices)
                    {
                        // Groups are matched by id against the service's Group; a service whose
                        // group is not among the groups read adds nothing.
                        CustomServiceGroup cGroup = cServiceGroups.FirstOrDefault(a => a.Identity.Id == cService1.Identity.Group.Id);
                        if (cGroup != null && !formInfo.CustomServiceGroups.Any(g => g.Identity.Id == cGroup.Identity.Id))
                        {
                            formInfo.CustomServiceGroups.Add(cGroup);
                        }
                    }

                    if (IsSpaExport == false)
                    {
                        // Every group gathered so far is looked up again on each custom service
                        // action, relying on AddUniqueCategory to handle categories already
                        // present.
                        foreach (CustomServiceGroup cServiceGroup in formInfo.CustomServiceGroups)
                        {
                            CategoryIdentity catId = cServiceGroup.Category;
                            CategoryReader cReader1 = new CategoryReader();
                            Category category1 = cReader1.GetCategory(catId);
                            if (category1 != null)
                            {
                                formInfo.Categories.AddUniqueCategory(category1);
                            }
                        }
                    }
                }

                // The nested mobile and tablet forms go through the same method with the same
                // IsSpaExport flag, so their actions add into the same formInfo collections.
                if (form.MobileForm != null)
                {
                    GetCustomServicesAndGroupsUsedInFormAction(form.MobileForm, IsSpaExport);
                }

                if (form.TabletForm != null)
                {
                    GetCustomServicesAndGroupsUsedInFormAction(form.TabletForm, IsSpaExport);
                }
            }
        }

        /// <summary>
        /// Looks the id up among the allEntities definitions and adds a match to formInfo.Entities
        /// through AddUniqueEntityDefinition; an id with no definition is ignored.
        /// </summary>
        private void GetEntityDefinitionUsedInFormAction(String entityId)
        {
            SPPEntityDefinition entityDefinition = allEntities.FindEntityDefinition(entityId);

            if (entityDefinition != null)
            {
                formInfo.Entities.AddUniqueEntityDefinition(entityDefinition);
            }
        }

        /// <summary>
        /// Reads the FormType element directly under the root of the form XML and parses its text
        /// as a FormType member name, case-sensitively. A missing or empty element gives
        /// FormType.Unknown, while text naming no member makes Enum.Parse throw; numeric text is
        /// also accepted by Enum.Parse.
        /// </summary>
        private FormType GetFormType(string xml)
        {
            FormType formType = FormType.Unknown;
            XmlData formXmlData = new XmlData(xml);
            XmlNode typeNode = formXmlData.Document.DocumentElement.SelectSingleNode("FormType");
            if (typeNode != null && !string.IsNullOrEmpty(typeNode.InnerText))
                formType = (FormType)Enum.Parse(typeof(FormType), typeNode.InnerText);
            return formType;
        }

        /// <summary>
        /// Collects the scan profiles set on the form's document viewer controls, building a new
        /// identity with only Id and Name for each. Controls with no profile or an empty id are
        /// skipped, and so are ids already collected, compared ignoring case; two viewers set to
        /// 'abc' and 'ABC' give one entry, the first one met.
        /// </summary>
        ScanVrsProfileIdentityCollection GetScanVrsProfilesUsedInFormControls(Form form)
        {
            FormControlCollection documentViewerFormControls = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);
            ScanVrsProfileIdentityCollection scanVrsProfileIdentities = new ScanVrsProfileIdentityCollection();
            // foreach casts each item to DocumentViewerControl, so the collection must hold only
            // that control type.
            foreach (DocumentViewerControl control in documentViewerFormControls)
            {
                if (control.ScanVrsProfileIdenity != null && !string.IsNullOrEmpty(control.ScanVrsProfileIdenity.Id)
                    && !IsScanVrsProfileAlreadyAdded(scanVrsProfileIdentities, control.ScanVrsProfileIdenity.Id))
                {
                    ScanVrsProfileIdentity scanVrsProfileIdentity = new ScanVrsProfileIdentity();
                    scanVrsProfileIdentity.Id = control.ScanVrsProfileIdenity.Id;
                    scanVrsProfileIdentity.Name = control.ScanVrsProfileIdenity.Name;
                    scanVrsProfileIdentities.Add(scanVrsProfileIdentity);
                }
            }
            return scanVrsProfileIdentities;
        }

        /// <summary>
        /// Collects the scan profiles referenced by MFP scan actions, passing the actions' own
        /// identity objects to AddUniqueData rather than the new identities the control-based
        /// method builds.
        /// </summary>
        ScanVrsProfileIdentityCollection GetScanVrsProfilesUsedInFormActions(Form form)
        {
            ScanVrsProfileIdentityCollection scanVrsProfileIdentitiesInFormActions = new ScanVrsProfileIdentityCollection();

            // Each action is paired with its MFPScanAction cast, which is null for actions of
            // other classes.
            var formActions = form.Actions.Select(action => new {
                action,
                scanAction = action as MFPScanAction
            });

            // The action type test comes first and && short-circuits, so scanAction is read only
            // for actions typed MFPScan; the query is lazy and runs when AddUniqueData enumerates
            // it.
            var formActionsWithScanProfiles = formActions
                .Where(a => a.action.Identity.ActionType == FormActionType.MFPScan && a.scanAction.ScanVrsProfileIdentity != null && !string.IsNullOrEmpty(a.scanAction.ScanVrsProfileIdentity.Id));

            var scanProfileIdentitiesUsedInFormActions = formActionsWithScanProfiles.Select(a => a.scanAction.ScanVrsProfileIdentity);
            scanVrsProfileIdentitiesInFormActions.AddUniqueData(scanProfileIdentitiesUsedInFormActions);

            return scanVrsProfileIdentitiesInFormActions;
        }

        /// <summary>
        /// Returns true only when a lookup whose id matches, ignoring case, is already in
        /// lookUpsToExport.
        /// </summary>
        bool IsAlreadyAdded(LookupCollection lookUpsToExport, string id)
        {
            bool alreadyAdded = false;
            foreach (Lookup item in lookUpsToExport)
            {
                // Equals is called on each lookup's id, so every item in the collection must have
                // a non-null Identity.Id.
                if (item.Identity.Id.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    alreadyAdded = true;
                    break;
                }
            }
            if (!alreadyAdded)
            {
                ServerReader severReader = new ServerReader();
                LookupIdentity lookUpTableIdentity = new LookupIdentity();
                lookUpTableIdentity.Id = id;
                bool exists = severReader.DoesLookupExist(lookUpTableIdentity);
                if (exists)
                {
                    alreadyAdded = false;
                }
            }
            return alreadyAdded;
        }

        /// <summary>
        /// Linear, case-insensitive scan by id; it is called once per candidate, so the cost grows
        /// with the square of the number of profiles.
        /// </summary>
        bool IsScanVrsProfileAlreadyAdded(ScanVrsProfileIdentityCollection scanVrsProfileIdentityCollection, string id)
        {
            foreach (ScanVrsProfileIdentity item in scanVrsProfileIdentityCollection)
            {
                if (item.Id.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When the form names a category the server cannot find, the form is moved to a fixed
        /// fallback category id; a null form or one with a null or empty CategoryId is left
        /// unchanged.
        /// </summary>
        void UpdateFormCategoryIfCategoryDoesNotExists(Form form)
        {
            if (form != null && !string.IsNullOrEmpty(form.CategoryId))
            {
                CategoryReader categoryReader = new CategoryReader();
                CategoryIdentity category = new CategoryIdentity();
                category.Id = form.CategoryId;
                if (!categoryReader.CheckCategoryIdExists(category))
                {
                    form.CategoryId = "201F370CA5164F76ADDD8EEEFF666AF7";
                }
            }
        }

        /// <summary>
        /// Throws through ArgumentValidator on a null form; only form types for which
        /// Enums.IsCaptureCNJOrActivityForm is true have their toolbar commands updated by
        /// importExportHelper.
        /// </summary>
        private void UpdateGetSourceFileToolbarCommandForThinClientForm(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            if (Enums.IsCaptureCNJOrActivityForm(form.FormType))
            {
                importExportHelper.UpdateToolBarCommandForThinClientForm(form);
            }
        }

        /// <summary>
        /// Throws on a null form, then hands it to a new FormBuilder with false as the second
        /// argument.
        /// </summary>
        private void UpdateDocumentViewerControls(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            FormBuilder formBuilder = new FormBuilder();
            formBuilder.UpdateDocumentViewerControls(form, false);
        }

        private ProductVersionInfo GetProtectedAccessVersion(string databaseVersion)
        {
            ProductVersionInfo productVersionInfo = null;
            Version dbVersion = string.IsNullOrEmpty(databaseVersion) ? null : new Version(databaseVersion);
            Version pavSupportedProductVersion = new Version("7.3.1.0");
            // The empty check is repeated so dbVersion is used only when it was parsed.
            if (!string.IsNullOrEmpty(databaseVersion) && dbVersion.CompareTo(pavSupportedProductVersion) >= 0)
            {
                productVersionInfo = new ProductVersionInfo(7, 3, 1, 0);
            }
            return productVersionInfo;
        }

        /// <summary>
        /// Adds each category in formInfo.Categories through the category repository and returns
        /// the ones rejected as duplicate ids, with id and name. Any other UserException is wrapped
        /// in a system exception and thrown, ending the loop so later categories are not attempted;
        /// exceptions of other types propagate unchanged.
        /// </summary>
        ProcessImportDuplicateItemCollection ImportCategories()
        {
            ProcessImportDuplicateItemCollection duplicateItems = new ProcessImportDuplicateItemCollection();
            ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();

            // A null or empty category collection returns the new duplicate collection with
            // nothing added.
            if (formInfo.Categories != null && formInfo.Categories.Count > 0)
            {
                //Need to check and see if any of the data already exists
                foreach (Category category in formInfo.Categories)
                {
                    try
                    {
                        categoryRepository.AddCategory(category, true);
                    }
                    catch (UserException exception)
                    {
                        if (exception.ErrorCode == ErrorCode.DuplicateCategoryId)
                        {
                            ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                            duplicateItem.Id = category.Identity.Id;
                            duplicateItem.Name = category.Identity.Name;
                            duplicateItems.Add(duplicateItem);
                        }
                        else { throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, exception); }
                    }
                }
            }
            return duplicateItems;
        }

        /// <summary>
        /// Saves formInfo.GlobalVariables through importExportHelper only when the option is on and
        /// variables exist, passing Overwrite; otherwise it returns the DuplicateData of a newly
        /// created validation object and nothing is saved.
        /// </summary>
        ProcessImportDuplicateItemCollection ImportGlobalVariables(FormImportOptions formImportOptions)
        {
            ProcessImportItemValidationData importData = new ProcessImportItemValidationData();
            if (formImportOptions.ImportGlobalVariables && formInfo.GlobalVariables != null && formInfo.GlobalVariables.Count > 0)
            {
                importData = importExportHelper.SaveGlobalVariables(formInfo.GlobalVariables, formImportOptions.Overwrite, false, false, null);
            }

            return importData.DuplicateData;
        }

        /// <summary>
        /// Adds security tokens and then roles. Duplicates are updated when Overwrite is set, and
        /// otherwise reported. Rollback entries are kept only when the server allows
        /// solution rollback and a log was passed.
        /// </summary>
        ProcessImportDuplicateItemCollection ImportSecurityItemsData(FormImportOptions formImportOptions, ref RollbackLog rollbackLog)
        {
            ProcessImportDuplicateItemCollection duplicateItems = new ProcessImportDuplicateItemCollection();
            ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
            // Read once, so every token and role in this call follows the same rollback setting.
            bool allowSolutionRollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;

            if (formImportOptions.ImportSecurityTokens && formInfo.SecurityTokens != null && formInfo.SecurityTokens.Count > 0)
            {
                foreach (SecurityToken securityToken in formInfo.SecurityTokens)
                {
                    try
                    {
                        securityRepository.AddSecurityToken(securityToken);
                        // A new token logs only its identity, while the overwrite path below logs
                        // the object the update returns.
                        if (allowSolutionRollback && rollbackLog != null)
                        {
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueSecurityToken(securityToken.Identity);
                        }
                    }
                    catch (UserException exception)
                    {
                        // DuplicateEntityId is handled the same as a duplicate token id; any other
                        // UserException is caught and ignored, and the loop moves on to the next
                        // token.
                        if (exception.ErrorCode == ErrorCode.DuplicateSecurityTokenId || exception.ErrorCode == ErrorCode.DuplicateEntityId)
                        {
                            if (formImportOptions.Overwrite)
                            {
                                // update the token even if;
                                // its inside a transaction and solution rollback enabled
                                bool includeSystemData = allowSolutionRollback && (rollbackLog != null);
                                // The token UpdateSecurityToken returns is what the rollback log
                                // keeps as the modified item.
                                SecurityToken securityTokenPriorToUpdate = securityRepository.UpdateSecurityToken(securityToken, includeSystemData);
                                if (allowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    rollbackLog.ModifiedItems.AddUniqueSecurityToken(securityTokenPriorToUpdate);
                                }
                            }
                            else
                            {
                                ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                                duplicateItem.Id = securityToken.Identity.Id;
                                // Both Id and Name of the duplicate entry are filled from the
                                // token id.
                                duplicateItem.Name = securityToken.Identity.Id;
                                duplicateItems.Add(duplicateItem);
                            }
                        }
                    }
                }

            }

            // Roles are imported whether or not tokens are imported.
            if (formImportOptions.ImportSecurityRoles && formInfo.SecurityRoles != null && formInfo.SecurityRoles.Count > 0)
            {
                //Need to check and see if any of the data already exists
                foreach (SecurityRole securityRole in formInfo.SecurityRoles)
                {
                    try
                    {
                        // This clears Resources on the formInfo role itself, and the same object
                        // is passed to UpdateSecurityRole, so with ImportRoleMembers off the role
                        // is saved with no resources on both the add and overwrite paths.
                        if (!formImportOptions.ImportRoleMembers)
                        {
                            securityRole.Resources.Clear();
                        }

                        securityRepository.AddSecurityRole(securityRole);
                        if (allowSolutionRollback && rollbackLog != null)
                        {
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueSecurityRole(securityRole.Identity);
                        }
                    }
                    catch (UserException exception)
                    {
                        // A duplicate role with Overwrite off is reported as a duplicate.
                        if (exception.ErrorCode == ErrorCode.DuplicateSecurityRoleId || exception.ErrorCode == ErrorCode.DuplicateEntityId)
                        {
                            if (formImportOptions.Overwrite)
                            {
                                // update the role even if;
                                // its inside a transaction and solution rollback enabled

                                bool includeSystemData = allowSolutionRollback && (rollbackLog != null);
                                // As with tokens, the returned role is logged as modified; error
                                // codes other than the two duplicates fall through the catch and
                                // are ignored.
                                SecurityRole securityRolePriorToUpdate = securityRepository.UpdateSecurityRole(securityRole, includeSystemData);
                                if (allowSolutionRollback && rollbackLog != null)
                                {
                                    rollbackLog.InitializeModifiedItems();
                                    rollbackLog.ModifiedItems.AddUniqueSecurityRole(securityRolePriorToUpdate);
                                }
                            }
                            else
                            {
                                ProcessImportDuplicateItem duplicateItem = new ProcessImportDuplicateItem();
                                duplicateItem.Id = securityRole.Identity.Id;
                                duplicateItem.Name = securityRole.Identity.Id;
                                duplicateItems.Add(duplicateItem);
                            }
                        }
                    }
                }
            }
            return duplicateItems;
        }

        /// <summary>
        /// Saves each data model as owned by this server and unlocked, publishing it when its
        /// imported status is Published. A duplicate name adds a formatted message and a model whose
        /// id already exists is left as it is; any other user error is turned into a system
        /// exception and stops the import.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        StringCollection ImportDataModels()
        {
            StringCollection duplicateItemsMsg = new StringCollection();
            DataModelWriter dmWriter = new DataModelWriter();
            foreach (DalsaTix.Core.Model.Server.DataModel datamodel in formInfo.DataModels)
            {
                // The publish flag comes from the imported status, read before any field is
                // changed.
                bool isPublish = false;

                if (datamodel.Status == DataModelStatus.Published)
                {
                    isPublish = true;
                }

                // These assignments change the models held in formInfo, so they stay changed after
                // the call whether or not the save succeeds.
                datamodel.OwnerId = GlobalSettings.ServerId;
                datamodel.LockedBy = null;

                try
                {
                    dmWriter.SaveDataModel(datamodel, isPublish, false);
                }
                catch (UserException exception)
                {
                    if (exception.ErrorCode == ErrorCode.DuplicateDataModel)
                    {
                        // The DuplicateDataModelName error string is filled with the model name,
                        // using invariant culture.
                        string msg = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DuplicateDataModelName), datamodel.Identity.Name);

                        duplicateItemsMsg.Add(msg);
                    }
                    else if (exception.ErrorCode != ErrorCode.DataModelIdExists) { throw ExceptionHandler.CreateSystemException(ErrorCode.UnknownError, exception); }
                }
            }

            return duplicateItemsMsg;
        }

        /// <summary>
        /// Saves the tags of every tagged item in formInfo against the current resource through
        /// importExportHelper; a null TaggedItems does nothing.
        /// </summary>
        private void ImportTagInfo()
        {
            if (formInfo.TaggedItems != null)
            {
                // One local log starts null and is passed by ref to every SaveTag call, so
                // whatever SaveTag assigns carries over to later items but is dropped when the
                // method returns.
                RollbackLog rollbackLog = null;
                foreach (TaggedItem taggedItem in formInfo.TaggedItems)
                {
                    importExportHelper.SaveTag(taggedItem.Tags, resource, ref rollbackLog);
                }
            }
        }

        /// <summary>
        /// Rebuilds formInfo.WebServices from WebServicesXml, updates stored passwords by the
        /// source database version, then matches each imported service against the server's
        /// references in a fixed category for the current resource. A match is updated only with
        /// Overwrite or a newer LastModifiedDate and its id is copied into the import; an unmatched
        /// service is added as new. Failure messages are returned, and nothing is done when the XML
        /// is null or the option is off.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed")]
        StringCollection ImportWebServices(FormImportOptions formImportOptions)
        {
            StringCollection duplicateItemsMsg = new StringCollection();
            if (formInfo.WebServicesXml == null || !formImportOptions.ImportWebServices)
            {
                return duplicateItemsMsg;
            }

            // The collection is replaced on each call, so anything formInfo.WebServices held
            // before is discarded.
            formInfo.WebServices = new WebServiceCollection();
            XmlData xmlData = new XmlData(formInfo.WebServicesXml);
            // Selecting from the document root finds a root element named webservices; without one
            // nothing is converted and the loop below processes no service.
            System.Xml.XPath.XPathNavigator tempxmlNavigator = xmlData.XmlDocument.CreateNavigator().SelectSingleNode("webservices");
            if (tempxmlNavigator != null)
            {
                xmlData.XmlNode = tempxmlNavigator;
                XmlConverter.ConvertFromXml(new XmlData(tempxmlNavigator, xmlData), formInfo.WebServices, null);
            }

            if (string.IsNullOrWhiteSpace(formInfo.ProductDatabaseVersion))
            {
                UpdateEncryptedPasswords();
            }

            if (!string.IsNullOrWhiteSpace(formInfo.ProductDatabaseVersion))
            {
                var productVersion = DBHelper.GetProductVersionInfo(StringHelper.FormatProductDatabaseVersion(formInfo.ProductDatabaseVersion));
                if (productVersion.Compare(new ProductVersionInfo(7, 6, 0, 0)) == ProductVersionComparisonResult.Lesser)
                {
                    UpdateEncryptedPasswordsForAes();
                }
            }

            WebServiceReferenceFilter wsReferenceFilter = new WebServiceReferenceFilter();
            // Only references under this fixed category id and for the current resource are
            // fetched for comparison.
            wsReferenceFilter.CategoryIdentity = new CategoryIdentity { Id = "DF6F07856D1D47BBB68F35901162EAD1" };
            wsReferenceFilter.ResourceIdentity = this.resource;

            WebServiceCollection existingServices = serverRepository.GetWebServiceReferences(wsReferenceFilter);

            bool importWebServiceReference = false;
            bool wsExists = false;

            foreach (WebService wsImport in formInfo.WebServices)
            {
                // Both flags are reset per imported service, so one service's outcome never
                // carries to the next.
                importWebServiceReference = false;
                wsExists = false;

                if (existingServices != null)
                {
                    foreach (var existingService in existingServices)
                    {
                        // A match is by id, or by name only when the imported service has no id;
                        // an import with an empty id named 'Orders' matches an existing 'Orders'
                        // whatever its id.
                        if (existingService.WebServiceIdentity.Id == wsImport.WebServiceIdentity.Id || (string.IsNullOrEmpty(wsImport.WebServiceIdentity.Id) && existingService.WebServiceIdentity.Name == wsImport.WebServiceIdentity.Name))
                        {
                            wsExists = true;
                            // With Overwrite off, a newer LastModifiedDate on the import still
                            // forces the update; an equal or older date leaves the existing
                            // reference untouched.
                            if (formImportOptions.Overwrite)
                            {
                                importWebServiceReference = true;
                            }
                            else if (wsImport.LastModifiedDate > existingService.LastModifiedDate)
                            {
                                importWebServiceReference = true;
                            }

                            // Breaking here leaves wsExists true, so an unchanged match is neither
                            // updated nor added again, and the imported id is not rewritten.
                            if (!importWebServiceReference)
                                break;


                            existingService.Url = wsImport.Url;
                            existingService.LastModifiedResource = new ResourceIdentity();
                            existingService.LastModifiedResource.Id = resource.Id;
                            //Setting this to true will force an integration proxy dll to be generated.
                            //This is required because the end user may be importing the ws in a different cultureinfo
                            //than the one that is on the source server.
                            existingService.OverwriteExisting = true;
                            existingService.WebServiceSettingsEntity = wsImport.WebServiceSettingsEntity;

                            //If restful ,since we might need to regnerate this , do not call savewebservicereference.
                            try
                            {
                                // A null settings entity also skips the write, leaving the changes
                                // above in memory only.
                                if (existingService.WebServiceSettingsEntity != null && existingService.WebServiceSettingsEntity.RestfulWebService == false)
                                {
                                    ServerWriter writer = new ServerWriter();
                                    writer.UpdateWebServiceReference(existingService, false);
                                }
                            }
                            catch (FaultException exception)
                            {
                                // A FaultException from the update is recorded as name:message,
                                // and the id copy below still runs.
                                string msg = existingService.WebServiceIdentity.Name + ":" + exception.Message;
                                duplicateItemsMsg.Add(msg);
                            }

                            // formInfo.WebServices ends up holding the server record's id for this
                            // service.
                            wsImport.WebServiceIdentity.Id = existingService.WebServiceIdentity.Id;
                            break;
                        }
                    }
                }

                if (!wsExists)
                {
                    WebService webService = null;
                    string previousProxyDll = string.Empty;
                    try
                    {
                        webService = new WebService();
                        webService.WebServiceIdentity = new WebServiceIdentity();

                        // An import with no id gets a new GUID, copied back so formInfo and the
                        // added service share it.
                        if (string.IsNullOrEmpty(wsImport.WebServiceIdentity.Id))
                        {
                            webService.WebServiceIdentity.Id = BinaryConverter.GenerateGuid();
                            //Keep a copy of this id in the pf
                            wsImport.WebServiceIdentity.Id = webService.WebServiceIdentity.Id;
                        }
                        else
                        {
                            webService.WebServiceIdentity.Id = wsImport.WebServiceIdentity.Id;
                        }

                        webService.WebServiceIdentity.Name = wsImport.WebServiceIdentity.Name;
                        webService.OverwriteExisting = false;
                        webService.LastModifiedResource = new ResourceIdentity();
                        webService.LastModifiedResource.Id = resource.Id;
                        webService.Url = wsImport.Url;
                        webService.CategoryIdentity = new CategoryIdentity();

                        // Without an imported category the service goes into a fixed fallback
                        // category id.
                        webService.CategoryIdentity.Id = wsImport.CategoryIdentity != null ? wsImport.CategoryIdentity.Id : "201F370CA5164F76ADDD8EEEFF666AF7";
                        webService.WebServiceSettingsEntity = wsImport.WebServiceSettings != null
                            ? wsImport.WebServiceSettingsEntity
                            : new WebServiceSettingsEntity();

                        // The password is blanked before the add, whatever the import carried.
                        webService.WebServiceSettingsEntity.Password = String.Empty;

                        webService.WebServiceIdentity.LatestProxyDllName = wsImport.ProxyDllName;


                        try
                        {
                            ServerWriter serverWriter = new ServerWriter();
                            serverWriter.AddWebService(webService, resource, true);
                        }
                        catch (UserException exception)
                        {
                            // A UserException from the add becomes a name:message entry, and the
                            // next service is processed.
                            string msg = webService.WebServiceIdentity.Name + ":" + exception.Message;
                            duplicateItemsMsg.Add(msg);
                        }
                    }
                    catch (UserException exception)
                    {
                        string msg = webService.WebServiceIdentity.Name + ":" + exception.Message;
                        duplicateItemsMsg.Add(msg);
                    }

                    if (!string.IsNullOrEmpty(previousProxyDll))
                    {
                        webService.WebServiceIdentity.LatestProxyDllName = previousProxyDll;
                    }
                }
            }
            return duplicateItemsMsg;
        }

        /// <summary>
        /// Rebuilds formInfo.OAuthServers from OAuthServersXml and adds each through
        /// OAuthServerWriter for the current resource, passing Overwrite through. Every
        /// UserException message is collected as it is, with no name prefix; a null XML returns
        /// without adding any message, and no import option is checked here.
        /// </summary>
        StringCollection ImportOAuthServers(FormImportOptions formImportOptions)
        {
            StringCollection duplicateItemsMsg = new StringCollection();
            if (formInfo.OAuthServersXml == null)
            {
                return duplicateItemsMsg;
            }

            formInfo.OAuthServers = new OAuthServerCollection();
            XmlData xmlData = new XmlData(formInfo.OAuthServersXml);
            // Without a root element named oauthservers no server is converted, and the loop below
            // adds nothing.
            System.Xml.XPath.XPathNavigator tempxmlNavigator = xmlData.XmlDocument.CreateNavigator().SelectSingleNode("oauthservers");
            if (tempxmlNavigator != null)
            {
                xmlData.XmlNode = tempxmlNavigator;
                XmlConverter.ConvertFromXml(new XmlData(tempxmlNavigator, xmlData), formInfo.OAuthServers, null);
            }

            OAuthServerWriter oauthserverWriter = new OAuthServerWriter();
            foreach (DalsaTix.Core.Model.OAuthServer.OAuthServer oAuthServer in formInfo.OAuthServers)
            {
                try
                {
                    oauthserverWriter.AddOAuthServer(oAuthServer, resource.Id, formImportOptions.Overwrite, true);
                }
                catch (UserException exception)
                {
                    string msg = exception.Message;
                    duplicateItemsMsg.Add(msg);
                }
            }

            return duplicateItemsMsg;
        }
    }
}
