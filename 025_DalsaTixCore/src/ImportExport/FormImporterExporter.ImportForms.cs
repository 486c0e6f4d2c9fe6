/*
 * Imports a batch of exported forms into the repository and returns the per-form errors and
 * warnings, so one failing form does not stop the rest. ImportForms first turns the package's
 * form-info XML into the formInfo field, using the legacy type when isLegacy is set. It then
 * imports the related items through ImportFormsInfoData. In legacy mode it runs a first pass that
 * imports the header form, so the second pass can attach that header's identity to the other
 * forms. The second pass builds a Form from each form's XML, applies version-dependent adjustments
 * and saves it, recording any exception as an entry in the result. Last, header and navigation
 * warnings are added for non-SPA imports, and tagged items are written for forms that have no
 * entry in the result.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Upgrades.Forms;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Tags;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Upgrade.Forms;
using DalsaTix.Core.Upgrades;
using DalsaTix.Core.Variables;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using static DalsaTix.Core.Model.GlobalSettings;
using SystemException = DalsaTix.Common.ErrorHandling.SystemException;

namespace DalsaTix.Core.ImportExport {
  public partial class FormImporterExporter
  {
    #region Public Methods

    /// <summary>
    /// This method is responsible for importing all the forms which are displayed on the import from file screen.
    /// </summary>
    /// <param name="exportedFormInfo"></param>
    /// <param name="lastModifiedResource"></param>
    /// <param name="formImportOptions"></param>
    /// <param name="isLegacy">Determines if importing a legacy form</param>
    /// <param name="workQueueDefinitionIdentityCollection"></param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals",
      Justification = "Needs to be reviewed")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
      Justification = "Ok")]
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
      Justification = "this is ok")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
      Justification = "needed")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
      Justification = "this is ok")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
      Justification = "This is Ok")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
      Justification = "All the errors occured while import should be handle as soft errors")]

    public FormImportErrorCollection ImportForms(ExportedFormInfo exportedFormInfo,
                                                  ResourceIdentity lastModifiedResource,
                                                  FormImportOptions formImportOptions, bool isLegacy,
                                                  WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection,
                                                  bool isFormTemplateImport, ref RollbackLog rollbackLog, bool isSourceControlCheckout = false)
    {
      // The three required arguments are checked before any repository work. rollbackLog and the
      // work queue collection may be null; a null work queue collection is replaced with an empty
      // one further down.
      ArgumentValidator.ValidateForNotNull("exportedFormInfo", exportedFormInfo);
      ArgumentValidator.ValidateForNotNull("formImportOptions", formImportOptions);
      ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedResource id", lastModifiedResource.Id);
      // Initialize the Form Warning.
      var warnings = new FormImportErrorCollection();
      // Form Versions.
      var formVersions = new Dictionary<FormIdentity, FormIdentity>();
      // Form Navigation Menus.
      var formsNavigationMenu = new Dictionary<FormIdentity, NavigationMenuIdentityCollection>();
      // A single reader serves both the legacy header lookup by name and ValidateHeaderForm in the
      // main loop.
      var formReader = new FormReader();
      var resourceRepository = RepositoryFactory.CreateResourceRepository();
      // The caller only needs to supply the resource Id. The name is filled in here from the
      // resource repository, so the caller's identity object is changed in place.
      lastModifiedResource.Name = resourceRepository.GetResourceName(lastModifiedResource);
      var sessionVariableRepository = RepositoryFactory.CreateVariableRepository();
      var sessionVariableCollection = new SessionVariableCollection();
      // Session variables are loaded once, before any form is processed, and every
      // ConditionRuleParser built for a non-legacy form reuses them.
      sessionVariableCollection = sessionVariableRepository.GetSessionVariables(null);
      try
      {
        // Stays an empty identity unless the legacy branch below replaces it. It is the fallback
        // folder for legacy forms that have no entry in FormWithFolderCollection.
        var folderIdentity = new CategoryIdentity();
        var formWriter = new FormWriter();

        // If the WQ list is not provided then creating a blank list to avoid the null reference exceptions.
        if (workQueueDefinitionIdentityCollection == null)
        {
          // Because the parameter is not passed by ref, swapping in an empty collection affects
          // only this call. It guarantees GetWorkTypesUsedInForm always receives a collection.
          workQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();
        }

        // When the XML is empty, neither formInfo nor legacyFormInfo is assigned here, and the
        // whole block under the next check is skipped as well.
        if (!string.IsNullOrEmpty(exportedFormInfo.FormInfoXml))
        {
          if (!isLegacy)
          {
            // formInfo and legacyFormInfo are instance fields rather than locals, so the values
            // assigned here are visible to the other members of this class that run later in the
            // call.
            formInfo = (FormInfo)XmlConverter.ConvertFromXml(exportedFormInfo.FormInfoXml, typeof(FormInfo));
          }
          else
          {
            // The legacy info is kept in its own field and also assigned to formInfo. Later
            // legacy-only steps read FormWithFolderCollection through legacyFormInfo, while the
            // shared steps read formInfo.
            legacyFormInfo = (LegacyFormInfo)XmlConverter.ConvertFromXml(exportedFormInfo.FormInfoXml, typeof(LegacyFormInfo));
            formInfo = legacyFormInfo;
            // The returned folder becomes the fallback location for every legacy form, header
            // included, that has no folder entry of its own.
            folderIdentity = AddLegacySolutionInfo(lastModifiedResource, formImportOptions);
          }
        }

        if (!string.IsNullOrEmpty(exportedFormInfo.FormInfoXml))
        {
          if (isLegacy && formInfo.StaticLists != null && formInfo.StaticLists.Count > 0)
          {
            // Static lists are upgraded only for legacy packages that contain at least one list.
            UpgradeLegacyStaticDataLists();
          }

          // Imports the form related information like folders, workqueues, lookups, etc.
          var formImportOutput = ImportFormsInfoData(formImportOptions, ref rollbackLog);

          // Business rules are copied onto exportedFormInfo only when the option is on and the
          // list is non-empty. A null or empty list leaves exportedFormInfo's existing value
          // untouched.
          if (formImportOptions.ImportBusinessRules && (formInfo.BusinessRules != null) && (formInfo.BusinessRules.Count > 0))
          {
            exportedFormInfo.BusinessRuleCollection = formInfo.BusinessRules;
          }

          // For SPA packages the output of ImportFormsInfoData is not turned into a warning. The
          // header and navigation warnings at the end are also skipped for SPA packages.
          if (!formImportOptions.IsSpaPackage)
          {
            // A null result means there is nothing to report, so only a non-null entry is added.
            var formImportErrorIsUnresolvedItemNotFound = CreateWarningsCollection(formImportOutput);
            if (formImportErrorIsUnresolvedItemNotFound != null)
            {
              warnings.Add(formImportErrorIsUnresolvedItemNotFound);
            }
          }
        }

        // Stays null unless the legacy first pass imports or finds a header form. In the second
        // pass, null causes header use to be removed from forms that ask for a header.
        FormIdentity headerIdentity = null;
        // The setting is read once, so every rollback decision in this call uses the same value.
        bool storeSolutionRollback = ServerSettings.ServerEntity.AllowSolutionRollback;

        // If the form is legacy form then first import the header form.
        if (isLegacy)
        {
          // Loop for each form and create form and add.
          foreach (var exportedForm in exportedFormInfo.ExportedForms)
          {
            // The form name is the formname element under the sfdlentity element. If formname is
            // missing, the name stays empty and cannot match the header name.
            var xmlNodes = new XmlData(exportedForm.Xml).XmlDocument.CreateNavigator().SelectSingleNode("sfdlentity").SelectSingleNode("formname");
            var formName = string.Empty;
            if (xmlNodes != null)
            {
              formName = xmlNodes.Value;
            }

            // If the form is header form, import it to header repository.
            if (formImportOptions.ImportHeader && string.Compare(formInfo.HeaderForms[0].Name, formName, StringComparison.OrdinalIgnoreCase) == 0)
            {
              FormWithFolder formWithFolder = null;
              CategoryIdentity categoryIdentity = new CategoryIdentity();

              // The legacy header forms will always exists as common form in 5.5, they can never exists as spa specific form.
              // Reference: Classic mode Header forms will not use the solution overriding approach.
              if (legacyFormInfo.FormWithFolderCollection != null)
              {
                // This folder match is an exact, case-sensitive name comparison, unlike the
                // case-insensitive header-name check just above.
                formWithFolder = legacyFormInfo.FormWithFolderCollection.Find(formIdentity => formIdentity.FormName == formName);
              }

              // If the header has a folder entry, its category is read to fill in the name and
              // description. Otherwise the header goes to the fallback folder from
              // AddLegacySolutionInfo.
              if (formWithFolder != null)
              {
                categoryIdentity.Id = formWithFolder.FolderId;
                var categoryReader = new CategoryReader();
                var category = categoryReader.GetCategory(categoryIdentity);
                categoryIdentity.Name = category.Identity.Name;
                categoryIdentity.Description = category.Identity.Description;
              }
              else
              {
                categoryIdentity.Id = folderIdentity.Id;
                categoryIdentity.Name = folderIdentity.Name;
                categoryIdentity.Description = folderIdentity.Description;
              }

              // A null result leads to a lookup, by name, of a form that already exists in the
              // repository.
              headerIdentity = ImportLegacyHeaderForm(lastModifiedResource, warnings, categoryIdentity, exportedForm);

              try
              {
                // Only a header created by this call is recorded in rollbackLog as a new item, and
                // only when rollback is allowed and a log was given. A looked-up header is used
                // without being logged.
                if (headerIdentity == null)
                {
                  var headerCheckForm = new FormIdentity { Name = formName };
                  headerIdentity = formReader.GetFormIdentity(headerCheckForm);
                }
                else if (storeSolutionRollback && rollbackLog != null)
                {
                  // InitializeNewItems runs before NewItems is touched, so NewItems is set up
                  // before the header identity is added to it.
                  rollbackLog.InitializeNewItems();
                  rollbackLog.NewItems.AddUniqueForm(headerIdentity);
                }
              }
              catch (UserException userException)
              {
                // Only the TwoSingleQuotesRequired user error is swallowed here, and
                // headerIdentity keeps whatever value it had. Any other exception leaves
                // ImportForms entirely instead of being recorded per form.
                if (userException.ErrorCode != ErrorCode.TwoSingleQuotesRequired)
                {
                  throw;
                }
              }
            }
          }
        }

        // Looping through all the forms to be imported.
        foreach (var exportedForm in exportedFormInfo.ExportedForms)
        {
          // isErrorExists suppresses the legacy control and action warnings for a form whose save
          // failed. isHeaderImported marks the legacy header so it is not saved a second time.
          var isErrorExists = false;
          Form form = null;
          var isHeaderImported = false;
          // Upgrade55Form fills this in the legacy branch, and
          // CreateControlAndActionWarningsCollection reads it after the save attempt. For
          // non-legacy forms it stays empty.
          var legacyFormImportOutput = new FormsImportOutput();
          if (!isLegacy)
          {
            // The type read from the XML decides which Form subtype the factory builds.
            var formType = GetFormType(exportedForm.Xml);
            // Gets the specific form object from the serialized form xml.
            form = FormFactory.CreateFormBasedOnTypeAndData(formType, exportedForm.Xml);
            // In 11.0.5, 11.0.1 Patch 1. Change capture type is set to string(Dropdown) instead of Keyin(text).
            if (Enums.IsCaptureForm(formType))
            {
              // On capture forms, each variable whose type string equals
              // typeof(string).ToString(), which is "System.String", is switched to DataField.
              // Variables with any other type string keep their type.
              foreach (var formVariable in form.FormVariables)
              {
                if (formVariable.VariableType.ToString() == typeof(string).ToString())
                {
                  formVariable.VariableType = FormVariableType.DataField.ToString();
                }
              }
            }

            // Will hanble the logic to import saving workqueue against work to process form.
            var spaPackageItemAssociations = new SpaPackageItemAssociations();
            // Adds the work types the form uses to workQueueDefinitionIdentityCollection, which is
            // why that collection was made non-null earlier.
            spaPackageItemAssociations.GetWorkTypesUsedInForm(form, workQueueDefinitionIdentityCollection);
            SetImagePathsOnForm(form);
            UpdateFormControls(form);
            UpdateCaptureFormControls(form);
            // Stays null when the form has no DBVersion, and UpdateResourceAccessTokens then
            // receives null.
            ProductVersionInfo sourcedProductVersionInfo = null;
            if (form != null)
            {
              if (!string.IsNullOrEmpty(form.DBVersion))
              {
                sourcedProductVersionInfo = GetProtectedAccessVersion(form.DBVersion);
              }
              var ruleUpgrader = new RuleUpgrader();
              var conditionParser = new ConditionRuleParser();
              conditionParser.SessionVariables = sessionVariableCollection;
              var xmlTagExistsInSessionVariable = true;
              // Form actions go through RuleUpgrader with the session variables loaded at the
              // start, and the tag flag is always passed as true.
              ruleUpgrader.UpdateFormActions(conditionParser, form, xmlTagExistsInSessionVariable);
            }

            UpdateResourceAccessTokens(form, sourcedProductVersionInfo);
            importExportHelper.UpdateDeviceCaptureFormControlsWithFieldName(form);
            // Navigation is validated only when it is not being imported. Results are gathered in
            // formsNavigationMenu, which PopulateNavigationFormWarnings reads after the loop.
            if (!formImportOptions.ImportNavigation)
            {
              ValidateFormNavigations(form, formsNavigationMenu);
            }
            
            // The version steps below key off the major and minor version of the database the form
            // came from. For example, a 7.9 form runs only UpdateShowQueryEditor, while a 7.10
            // form runs UpdateTileControlRefreshInterval and UpdateWorkLoadControl.
            var majorMinorDBVersion = new ProcessReader().GetMajorMinorDBVersion(form.DBVersion);
            var productVersionInfo = DBHelper.GetProductVersionInfo(majorMinorDBVersion);

            // The 7.8, 7.9 and 7.10 steps each require an exact version match, so any one form
            // runs at most one of them.
            if (!string.IsNullOrEmpty(majorMinorDBVersion) &&
               productVersionInfo.Compare(new ProductVersionInfo(7, 8, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
              var formBuilder = new FormBuilder();
              formBuilder.UpdateQueryDisplayType(form);
            }

            if (!string.IsNullOrEmpty(majorMinorDBVersion) &&
               productVersionInfo.Compare(new ProductVersionInfo(7, 9, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
              var formBuilder = new FormBuilder();
              formBuilder.UpdateShowQueryEditor(form);
            }

            if (!string.IsNullOrEmpty(majorMinorDBVersion) &&
            productVersionInfo.Compare(new ProductVersionInfo(7, 10, 0, 0)) == ProductVersionComparisonResult.Equal)
            {
              var formBuilder = new FormBuilder();
              formBuilder.UpdateTileControlRefreshInterval(form);
              UpdateWorkLoadControl(form);
            }

            // These two checks accept equal or greater. A 7.12 form runs
            // UpdateWorkloadControlsTo711 but none of the exact-match steps above, and a form from
            // 2025.2 or later runs both this step and the next.
            if ((!string.IsNullOrEmpty(majorMinorDBVersion) &&
                 productVersionInfo.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal) ||
                productVersionInfo.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Greater)
            {
              importExportHelper.UpdateWorkloadControlsTo711(form);
            }

            if ((!string.IsNullOrEmpty(majorMinorDBVersion) &&
                 productVersionInfo.Compare(new ProductVersionInfo(2025, 2, 0, 0)) == ProductVersionComparisonResult.Equal) ||
                productVersionInfo.Compare(new ProductVersionInfo(2025, 2, 0, 0)) == ProductVersionComparisonResult.Greater)
            {
              importExportHelper.UpdateWorkqueueAndWorkLoadControlColumns(form);
            }
          }
          else
          {
            // Each legacy form is upgraded from its raw XML, and its folder is chosen the same way
            // as in the header pass.
            var formUpgrader = new UpgradeForm();
            var folderIdentityOfForm = new CategoryIdentity();
            var formWithFolder = (FormWithFolder)null;
            var formName = string.Empty;
            if (legacyFormInfo.FormWithFolderCollection != null)
            {
              var xmlNodes = new XmlData(exportedForm.Xml).XmlDocument.CreateNavigator().SelectSingleNode("sfdlentity").SelectSingleNode("formname");
              if (xmlNodes != null)
              {
                formName = xmlNodes.Value;
              }
              // If FormWithFolderCollection is null, formName stays empty, formWithFolder stays
              // null, and the fallback folder is used.
              formWithFolder = legacyFormInfo.FormWithFolderCollection.Find(formIdentity => formIdentity.FormName == formName);
            }

            if (formWithFolder != null)
            {
              folderIdentityOfForm.Id = formWithFolder.FolderId;
              var categoryReader = new CategoryReader();
              var category = categoryReader.GetCategory(folderIdentityOfForm);
              folderIdentityOfForm.Name = category.Identity.Name;
              folderIdentityOfForm.Description = category.Identity.Description;
            }
            else
            {
              folderIdentityOfForm.Id = folderIdentity.Id;
              folderIdentityOfForm.Name = folderIdentity.Name;
              folderIdentityOfForm.Description = folderIdentity.Description;
            }

            // Upgrade55Form may return null. In that case nothing is saved, but the legacy
            // warnings below can still be reported under the name taken from the raw XML.
            form = formUpgrader.Upgrade55Form(exportedForm.Xml, legacyFormInfo, folderIdentityOfForm, legacyFormImportOutput);

            if (form != null)
            {
              // The importing user and the local server time are stamped on each upgraded form,
              // replacing whatever values the package carried.
              form.LastModifiedByUser = lastModifiedResource.Id;
              form.LastModifiedDateTime = DateTime.Now;
              // With header import on, the form whose name matches the first header, ignoring
              // case, is flagged so the main save skips it, since the first pass already imported
              // it. Any other form that uses a header gets headerIdentity, or loses header use
              // when no header identity is available.
              if (formImportOptions.ImportHeader)
              {
                if (string.Compare(formInfo.HeaderForms[0].Name, form.FormIdentity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  isHeaderImported = true;
                }
                else
                {
                  isHeaderImported = false;
                  if (form.UseHeader == true)
                  {
                    if (headerIdentity != null)
                    {
                      form.HeaderIdentity = headerIdentity;
                      // form.HeaderIdentity refers to the same object as headerIdentity. Setting
                      // Version to 0 and AutomaticallyPopulate to true therefore changes that
                      // shared instance for every later form as well.
                      form.HeaderIdentity.Version = 0;
                      form.HeaderIdentity.AutomaticallyPopulate = true;
                    }
                    else
                    {
                      form.UseHeader = null;
                      form.HeaderIdentity = null;
                    }
                  }
                }
              }
              else
              {
                // Without header import, every legacy form that asked for a header has both the
                // flag and the identity cleared.
                if (form.UseHeader == true)
                {
                  form.UseHeader = null;
                  form.HeaderIdentity = null;
                }
              }
            }
          }

          // Continue with regular form i.e.w/o Header
          if (form != null && !isHeaderImported)
          {
            // Create the TabletForm default variable which will be used to disable the Scan Button.
            if (form.FormType == FormType.DeviceCapture || form.FormType == FormType.HtmlCapture || form.FormType == FormType.MFP
              || form.FormType == FormType.CaptureInsideProcess || form.FormType == FormType.Capture
              || (form.FormType == FormType.Mobile && form.TabletForm != null && form.TabletForm.FormType == FormType.TabletCapture))
            {
              // The variable is added only when a tablet form is attached, and it goes on the
              // tablet form rather than on the outer form.
              if (form.TabletForm != null)
              {
                var variableIdentity = new FormVariableIdentity
                {
                  Name = "ScanStatus"
                };

                var variable = new FormVariable
                {
                  Identity = variableIdentity,
                  VariableType = FormVariableType.DataField.ToString(),
                  Value = string.Empty
                };
                form.TabletForm.FormVariables.AddOrUpdateFormVariable(variable);
              }
            }

            // With header import on, the form is saved directly, without the existence check or
            // header validation of the other branch. A SystemException keeps its code.
            // InvalidTaskAssociationInHtmlPackage becomes a warning with no error code. Other user
            // errors keep their code, and anything else gets SystemError. The message is always
            // ex.Message.
            if (formImportOptions.ImportHeader)
            {
              try
              {
                SaveFormToRepository(formWriter, form, isFormTemplateImport, isSourceControlCheckout, rollbackLog);
              }
              catch (System.Exception ex)
              {
                var formImportError = new FormImportError
                {
                  Error = ex.Message
                };
                if (ex is SystemException)
                {
                  formImportError.ErrorCode = (int)((SystemException)ex).ErrorCode;
                }
                else if (ex is UserException)
                {
                  if (((UserException)ex).ErrorCode == ErrorCode.InvalidTaskAssociationInHtmlPackage)
                  {
                    var importWarningsInfo = new FormsImportWarningsInfo();
                    importWarningsInfo.ImportWarningType = FormsImportWarningType.UnableToCreateTask;
                    formImportError.Warnings = new FormsImportWarningsInfoCollection();
                    importWarningsInfo.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.InvalidTaskAssociationInHtmlPackage, form.FormIdentity.Name));
                    formImportError.Warnings.Add(importWarningsInfo);
                  }
                  else
                  {
                    formImportError.ErrorCode = (int)((UserException)ex).ErrorCode;
                  }
                }
                else
                {
                  formImportError.ErrorCode = (int)ErrorCode.SystemError;
                }
                formImportError.Form = form.FormIdentity;
                warnings.Add(formImportError);
                isErrorExists = true;
              }
            }
            // If the header form is not imported then import the normal form.
            else
            {
              // If the form is not normal navigation header form, then import the form.
              if (formInfo.HeaderForms.FindForm(form.FormIdentity) == null)
              {
                try
                {
                  ValidateHeaderForm(formReader, form, formVersions, formInfo.Forms);
                  // A design width of zero falls back to the form's width. For example, Width 800
                  // with DesignWidth 0 is saved with DesignWidth 800.
                  if (form.DesignWidth == 0)
                  {
                    form.DesignWidth = form.Width;
                  }

                  var formRepository = RepositoryFactory.CreateFormRepository();
                  // A form with the same identity is never overwritten. The FormExistsFreezeState
                  // exception thrown here is caught just below and recorded for this form, and the
                  // loop goes on to the next form.
                  if (formRepository.DoesFormExists(form.FormIdentity))
                  {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormExistsFreezeState, null, form.FormIdentity.Name);
                  }
                  SaveFormToRepository(formWriter, form, isFormTemplateImport, isSourceControlCheckout, rollbackLog);
                }
                catch (System.Exception ex)
                {
                  var formImportError = new FormImportError();
                  // A SystemException keeps its own message and code. UserExceptions are mapped by
                  // code in the branches below, and any other exception gets its message plus the
                  // generic SystemError code.
                  if (ex is SystemException)
                  {
                    formImportError.Error = ex.Message;
                    formImportError.ErrorCode = (int)((SystemException)ex).ErrorCode;
                  }
                  else if (ex is UserException)
                  {
                    // FormExistsFreezeState and FormWindowIdentifierExists get a message built
                    // from the form name. Their ErrorCode is then set again from the exception in
                    // the final else below, to the same value.
                    if (((UserException)ex).ErrorCode == ErrorCode.FormExistsFreezeState)
                    {
                      formImportError.Error = ErrorStrings.GetErrorString(ErrorCode.FormExistsFreezeState, form.FormIdentity.Name);
                      formImportError.ErrorCode = (int)ErrorCode.FormExistsFreezeState;
                    }
                    else if (((UserException)ex).ErrorCode == ErrorCode.FormWindowIdentifierExists)
                    {
                      formImportError.Error = ErrorStrings.GetErrorString(ErrorCode.FormWindowIdentifierExists, form.FormIdentity.Name);
                      formImportError.ErrorCode = (int)ErrorCode.FormWindowIdentifierExists;
                    }
                    // InvalidTaskAssociationInHtmlPackage, ContractIdentifierNameNotFound and
                    // FormVariantIdentifierExists each add a warning. Because the
                    // ExternalResourceNotFound check that follows is separate, these codes still
                    // get their ErrorCode from its else branch.
                    if (((UserException)ex).ErrorCode == ErrorCode.InvalidTaskAssociationInHtmlPackage)
                    {
                      var importWarningsInfo = new FormsImportWarningsInfo();
                      importWarningsInfo.ImportWarningType = FormsImportWarningType.UnableToCreateTask;
                      formImportError.Warnings = new FormsImportWarningsInfoCollection();
                      importWarningsInfo.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.InvalidTaskAssociationInHtmlPackage, form.FormIdentity.Name));
                      formImportError.Warnings.Add(importWarningsInfo);
                    }
                    else if (((UserException)ex).ErrorCode == ErrorCode.ContractIdentifierNameNotFound)
                    {
                      var importWarningsInfo = new FormsImportWarningsInfo();
                      formImportError.Warnings = new FormsImportWarningsInfoCollection();
                      importWarningsInfo.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.ContractIdentifierNameNotFound));
                      formImportError.Warnings.Add(importWarningsInfo);
                    }
                    else if (((UserException)ex).ErrorCode == ErrorCode.FormVariantIdentifierExists)
                    {
                      var importWarningsInfo = new FormsImportWarningsInfo();
                      importWarningsInfo.ImportWarningType = FormsImportWarningType.UnableToAddVariant;
                      formImportError.Warnings = new FormsImportWarningsInfoCollection();
                      importWarningsInfo.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.FormVariantIdentifierExists));
                      formImportError.Warnings.Add(importWarningsInfo);
                    }

                    // ExternalResourceNotFound is the only user error that is recorded purely as a
                    // warning, with no ErrorCode set. Every other UserException code reaches the
                    // else branch and keeps its code.
                    if (((UserException)ex).ErrorCode == ErrorCode.ExternalResourceNotFound)
                    {
                      var formsImportWarningsInfo = new FormsImportWarningsInfo();
                      formsImportWarningsInfo.ImportWarningType = FormsImportWarningType.UnableToLinkExternalResource;
                      formImportError.Warnings = new FormsImportWarningsInfoCollection();
                      formsImportWarningsInfo.Warnings.Add(ErrorStrings.GetErrorString(ErrorCode.UnableToLinkExternalResource, form.FormIdentity.Name));
                      formImportError.Warnings.Add(formsImportWarningsInfo);
                    }
                    else
                    {
                      formImportError.ErrorCode = (int)((UserException)ex).ErrorCode;
                    }
                  }
                  else
                  {
                    formImportError.Error = ex.Message;
                    formImportError.ErrorCode = (int)ErrorCode.SystemError;
                  }
                  // Every failure, of whatever kind, ends with the form's identity attached and
                  // exactly one entry added, so the loop carries on with the next form.
                  formImportError.Form = form.FormIdentity;
                  warnings.Add(formImportError);
                  isErrorExists = true;
                }
              }
            }
          }

          // Legacy control and action warnings are reported only for non-header forms whose save
          // raised no error.
          if (isLegacy && !isHeaderImported && !isErrorExists)
          {
            var warning = CreateControlAndActionWarningsCollection(legacyFormImportOutput);
            if (warning != null)
            {
              if (form != null)
              {
                warning.Form = form.FormIdentity;
              }
              else
              {
                // When the upgrade returned null, the form name for the warning comes from
                // deserializing the raw legacy XML.
                var tempForm = UpgradeFormConstants.DeserializeSfdlXml(exportedForm.Xml);
                warning.Form = new FormIdentity
                {
                  Name = tempForm.formname,
                  AutomaticallyPopulate = false
                };
              }
              warnings.Add(warning);
            }
          }
        }

        // Header and navigation warnings are added after every form has been tried, using the
        // formVersions and formsNavigationMenu maps built up during the loop.
        if (!formImportOptions.IsSpaPackage)
        {
          PopulateHeaderFormWarnings(warnings, formVersions);
          PopulateNavigationFormWarnings(warnings, formsNavigationMenu);
        }
      }
      catch (System.Exception)
      {
        throw;
      }

      // Any tag whose item Id matches the form of a result entry, whether error or warning, is
      // first removed from formInfo.TaggedItems itself. Only the remaining tagged items are
      // written.
      if (formInfo.TaggedItems != null)
      {
        foreach (var formImportError in warnings)
        {
          var tag = formInfo.TaggedItems.FirstOrDefault(item => item.ItemIdentity.Id == formImportError.Form.Id);
          if (tag != null)
          {
            formInfo.TaggedItems.Remove(tag);
          }
        }
        var tagWriter = new TagWriter();
        foreach (var taggedItem in formInfo.TaggedItems)
        {
          tagWriter.TagItem(taggedItem);
        }
      }
      // The collection holds one entry per reported problem and is empty when nothing needed
      // reporting.
      return warnings;
    }
    #endregion Public Methods
  }
}
