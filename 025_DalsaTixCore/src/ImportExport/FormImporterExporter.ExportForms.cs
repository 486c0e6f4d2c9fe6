/*
 * Exports forms into an XML package and reads such packages back for import, with helpers that
 * collect what a form depends on. ExportForms copies the chosen options into the instance field
 * formInfo, runs the gathering steps that fill it, then serializes it into
 * ExportedFormInfo.FormInfoXml. For SPA exports it first moves global variables, tagged items and
 * the theme into the shared SpaPackageExportHelper. GetFormsImportData parses a package into the
 * same formInfo field, or into legacyFormInfo when the root element is not FormInfo, and refuses
 * packages from a newer database version. The remaining public methods walk a form, its controls
 * and its mobile and tablet variants, or a process's nodes, and add images, associated forms and
 * lookups to collections the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Upgrade.Forms;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.ImportExport
{
    public partial class FormImporterExporter
    {
        /// <summary>
        /// Get the selected form information to be Exported
        /// </summary>
        /// <param name="forms">List containing form ids</param>
        /// <param name="formExportOptions">FormExportOptions to be exported with the form information</param>
        /// <param name="isFormTemplateExport">Is Form Template Export</param>
        /// <returns>Exported Form Info</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public ExportedFormInfo ExportForms(FormIdentityCollection forms, FormExportOptions formExportOptions, bool isFormTemplateExport = false)
        {
            // Both arguments are required. isFormTemplateExport is passed unchanged to
            // InternalExportForms.
            ArgumentValidator.ValidateForNotNull("forms", forms);
            ArgumentValidator.ValidateForNotNull("formExportOptions", formExportOptions);

            // This is the result object handed back to the caller, and the gathering steps below
            // add to it. The package contents themselves collect in the instance field formInfo.
            ExportedFormInfo exportedForm = new();

            ServerReader serverReader = new();
            // Stamps the package with this server's database version. GetFormsImportData later
            // compares its major and minor parts against the importing server's version.
            formInfo.ProductDatabaseVersion = serverReader.GetProductDatabaseVersion();
            // The Include flags mirror the export options so the importer can tell which sections
            // the package carries.
            formInfo.IncludeBusinessRules = formExportOptions.ExportBusinessRules;
            formInfo.IncludeGlobalVariables = formExportOptions.ExportGlobalVariables;
            formInfo.IncludeHeader = formExportOptions.ExportHeader;
            formInfo.IncludeNavigation = formExportOptions.ExportNavigation;
            formInfo.IncludeSecurityTokens = formExportOptions.ExportSecurityTokens;
            formInfo.IncludeSecurityRoles = formExportOptions.ExportSecurityRoles;
            formInfo.IncludeRoleMembers = formExportOptions.ExportRoleMembers;

            try
            {
                // The order matters. Security items are read after the forms are exported, and the
                // role-resource step runs only when formInfo holds at least one security role by
                // then. SetFlagsBasedOnData comes after every gathering step, so it sees the final
                // contents of formInfo.
                GetDataRequiredForFormsExport(formExportOptions);
                InternalExportForms(forms, formExportOptions, exportedForm, isFormTemplateExport);
                GetSecurityItemsInfo(formExportOptions);
                if (formInfo.SecurityRoles.Count > 0)
                {
                    GetResourcesOfSecurityRoles(exportedForm);
                }
                GetNavigaionMenus(formExportOptions.ExportNavigation, exportedForm);
                SetFlagsBasedOnData();
                // One XmlData instance serves both conversions. Only the Xml text of each result
                // is kept on formInfo.
                XmlData filterXmlData = new();
                formInfo.WebServicesXml = formInfo.WebServices.ConvertToXml(filterXmlData, null).Xml;
                formInfo.OAuthServersXml = formInfo.OAuthServers.ConvertToXml(filterXmlData, null).Xml;
                // A plain export serializes formInfo as it stands. An SPA export first moves the
                // shared items into the package-wide helper, so forms exported into one package do
                // not each repeat them.
                if (!formExportOptions.IsSpaExport)
                {
                    exportedForm.FormInfoXml = XmlConverter.ConvertToXml(formInfo);
                }
                else
                {
                    if (formExportOptions.ExportGlobalVariables)
                    {
                        // AddUniqueRange skips variables already gathered from earlier forms of
                        // the package. The entry and its Include flag are then cleared, so this
                        // form's XML neither holds the variables nor claims to.
                        formExportOptions.SpaPackageExportHelper.GlobalVariables.AddUniqueRange(formInfo.GlobalVariables);
                        formInfo.GlobalVariables = null;
                        formInfo.IncludeGlobalVariables = false;
                    }
                    // Tagged items are moved whenever present, independent of any export option.
                    if (formInfo.TaggedItems != null)
                    {
                        formExportOptions.SpaPackageExportHelper.TaggedItems.AddUniqueData(formInfo.TaggedItems);
                        formInfo.TaggedItems = null;
                    }
                    if (formInfo.Theme != null)
                    {
                        // The theme follows the same pattern: it is merged into the helper's
                        // themes, removed from formInfo, and IncludeTheme is turned off.
                        formExportOptions.SpaPackageExportHelper.Themes.AddUniqueTheme(formInfo.Theme);
                        formInfo.Theme = null;
                        formInfo.IncludeTheme = false;
                    }
                    exportedForm.FormInfoXml = XmlConverter.ConvertToXml(formInfo);
                }
                // These two steps run after FormInfoXml has been produced, and they work on
                // exportedForm, the object returned to the caller.
                AddRuleMapsToAssociatedProcessCollection(exportedForm);
                AddCustomServicesToAssociatedProcessCollection(exportedForm);
            }
            catch (System.Exception)
            {
                throw;
            }

            return exportedForm;
        }

        /// <summary>
        /// Get FormInfo from the xml
        /// </summary>
        /// <param name="xml">xml for the FormInfo</param>
        /// <returns>ImportFormData</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToInt32(System.String)", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "vB", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.CompareTo(System.String)", Justification = "ok")]
        public ImportFormData GetFormsImportData(string xml)
        {
            // A null or empty string is rejected before any parsing.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
            var importData = new ImportFormData();
            bool oldFormat = false;
            XmlData formXmlData = new(xml);
            // The root element decides the format. A FormInfo root selects the current format; any
            // other document is read as a LegacyFormInfo package.
            var root = formXmlData.XmlDocument.CreateNavigator().SelectSingleNode("FormInfo");
            if (root == null)
            {
                oldFormat = true;
            }
            if (!oldFormat)
            {
                // The parsed package stays in the instance field formInfo, so later import steps
                // on this object can read it.
                formInfo = (FormInfo)XmlConverter.ConvertFromXml(xml, typeof(FormInfo));
                // Packages without a recorded database version skip the compatibility check
                // entirely.
                if (formInfo != null &&
                    !string.IsNullOrWhiteSpace(formInfo.ProductDatabaseVersion))
                {
                    ServerReader serverReader = new();
                    string currentDatabaseVersion = serverReader.GetProductDatabaseVersion();
                    char[] splitChars = { '.' };
                    //consider only the major. and minor versions. ignore the release and build number
                    string[] currentDatabaseVersionArray = currentDatabaseVersion.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                    string[] importDatabaseVersionArray = formInfo.ProductDatabaseVersion.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                    // Compares major, then minor, as integers and stops at the first part that
                    // differs. Example: current 8.2 and package 8.3 tie on the major, then 3 > 2
                    // sets isCompatible to false and the import is refused. Package 7.9 is decided
                    // by 7 < 8 at once, whatever its minor. Package 8.2 ties on both parts, so the
                    // loop ends and isCompatible keeps its initial true. Both strings are expected
                    // to have at least two parts that Convert.ToInt32 can parse.
                    int vA = 0;
                    int vB = 0;
                    bool isCompatible = true;
                    for (int i = 0; i < 2; i++)
                    {
                        vA = Convert.ToInt32(currentDatabaseVersionArray[i]);
                        vB = Convert.ToInt32(importDatabaseVersionArray[i]);
                        if (vB > vA)
                        {
                            isCompatible = false;
                            break;
                        }
                        else if (vB < vA)
                        {
                            isCompatible = true;
                            break;
                        }
                    }

                    if (!isCompatible)
                    {
                        // The user exception carries ErrorCode.ImportNotSupported and is raised
                        // before anything is copied into importData.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ImportNotSupported, null);
                    }
                }
                // Copies the package's Include flags into the import description. HasScanProfiles
                // is set only in this branch, while the legacy branch sets HasLanguages and
                // SolutionName instead.
                importData.Forms = formInfo.Forms;
                importData.HasBusinessRules = formInfo.IncludeBusinessRules;
                importData.HasGlobalVariables = formInfo.IncludeGlobalVariables;
                importData.HasHeaderForms = formInfo.IncludeHeader;
                importData.HasNavigations = formInfo.IncludeNavigation;
                importData.HasRoleMembers = formInfo.IncludeRoleMembers;
                importData.HasSecurityRoles = formInfo.IncludeSecurityRoles;
                importData.HasSecurityTokens = formInfo.IncludeSecurityTokens;
                importData.HasEntities = formInfo.IncludeEntities;
                importData.HasStaticDataLists = formInfo.IncludeStaticDataLists;
                importData.HasScanProfiles = formInfo.IncludeScanProfiles;
            }
            else
            {
                // Legacy packages go through no version check. The parsed object stays in the
                // instance field legacyFormInfo.
                legacyFormInfo = (LegacyFormInfo)XmlConverter.ConvertFromXml(xml, typeof(LegacyFormInfo));
                importData.Forms = legacyFormInfo.Forms;
                importData.HasBusinessRules = legacyFormInfo.IncludeBusinessRules;
                importData.HasGlobalVariables = legacyFormInfo.IncludeGlobalVariables;
                importData.HasHeaderForms = legacyFormInfo.IncludeHeader;
                importData.HasNavigations = legacyFormInfo.IncludeNavigation;
                importData.HasRoleMembers = legacyFormInfo.IncludeRoleMembers;
                importData.HasSecurityRoles = legacyFormInfo.IncludeSecurityRoles;
                importData.HasSecurityTokens = legacyFormInfo.IncludeSecurityTokens;
                importData.HasEntities = legacyFormInfo.IncludeEntities;
                importData.HasStaticDataLists = legacyFormInfo.IncludeStaticDataLists;
                importData.HasLanguages = legacyFormInfo.HasLanguages;
                importData.SolutionName = legacyFormInfo.SolutionName;
            }
            return importData;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "This is required")]
        public void GetImageInfoFromForm(Form form, ExportedFormInfo exportedFormInfo)
        {
            // A null form adds nothing. Every helper below receives the same exportedFormInfo, so
            // images from all control kinds, and from the mobile and tablet variants, collect in
            // one place.
            if (form is not null)
            {
                //check if the form is CaptureDORDALIXScanCNJForm
                if (form is CaptureDORDALIXScanCNJForm)
                {
                    //Check if IdentifyStatusImage is available for export
                    CaptureDORDALIXScanCNJForm dordalixScanCNJForm = (CaptureDORDALIXScanCNJForm)form;
                    // The image name is added only when it is set. AddUniqueString keeps the same
                    // asset from being listed twice.
                    if (exportedFormInfo is not null && !string.IsNullOrEmpty(dordalixScanCNJForm.Image))
                    {
                        exportedFormInfo.ImageAssetsCollection.AddUniqueString(dordalixScanCNJForm.Image);
                    }
                }
                //check images on web image controls
                FormControlCollection ctlImages = form.GetFormControlsBasedOnType(FormControlType.WebImage);
                // Web and touch image controls share one helper, and plain and action buttons
                // share another.
                GetImagesInfoFromImageControls(exportedFormInfo, ctlImages);

                //Check images on touch image controls
                FormControlCollection ctlTouchImages = form.GetFormControlsBasedOnType(FormControlType.TouchImage);
                GetImagesInfoFromImageControls(exportedFormInfo, ctlTouchImages);

                //Check images on button controls
                FormControlCollection ctlButtons = form.GetFormControlsBasedOnType(FormControlType.Button);
                GetImagesInfoFromButtonControls(exportedFormInfo, ctlButtons);

                //Check images on action button controls
                FormControlCollection ctlActionButtons = form.GetFormControlsBasedOnType(FormControlType.ActionButton);
                GetImagesInfoFromButtonControls(exportedFormInfo, ctlActionButtons);

                // Toolbar images are read from the form itself rather than from a list filtered by
                // control type.
                GetImagesInfoFromToolBarControls(exportedFormInfo, form);

                FormControlCollection ctlCustomActionButtons = form.GetFormControlsBasedOnType(FormControlType.CustomActionButton);
                GetImagesInfoFromCustomActionButtonControls(exportedFormInfo, ctlCustomActionButtons);

                //Check images on Table controls
                FormControlCollection tableColumns = form.GetFormControlsBasedOnType(FormControlType.Table);
                // Keeps only table columns whose ControlType equals Image or Hyperlink, compared
                // case-insensitively, and whose ImagePath is not blank. Example: a column of type
                // image with path logo.png is kept, while a Hyperlink column with an all-space
                // path is dropped.
                List<TableControlColumn> imageAndHyperLinkColumns = new();
                foreach (FormControl control in tableColumns)
                {
                    // Each control in this list is cast to TableControl, which relies on the type
                    // filter used to build the list.
                    imageAndHyperLinkColumns.AddRange(((TableControl)control).Columns.FindAll(x =>
                        (string.Compare
                            (x.ControlType, "Image", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(x.ControlType, "Hyperlink", StringComparison.OrdinalIgnoreCase) == 0) &&
                        !string.IsNullOrWhiteSpace(x.ImagePath)));
                }
                GetImagesInfoFromTableColumnControls(exportedFormInfo, imageAndHyperLinkColumns);
                //Check images on Touch Table controls
                FormControlCollection touchTableColumns = form.GetFormControlsBasedOnType(FormControlType.TouchTable);
                // Touch tables use the same column filter, and their controls are cast to
                // TouchTableControl.
                List<TableControlColumn> imageAndHyperLinkTouchColumns = new();
                foreach (FormControl control in touchTableColumns)
                {
                    imageAndHyperLinkTouchColumns.AddRange(((TouchTableControl)control).Columns.FindAll(x =>
                        (string.Compare
                            (x.ControlType, "Image", StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(x.ControlType, "Hyperlink", StringComparison.OrdinalIgnoreCase) == 0) &&
                        !string.IsNullOrWhiteSpace(x.ImagePath)));
                }
                GetImagesInfoFromTableColumnControls(exportedFormInfo, imageAndHyperLinkTouchColumns);
                //Check for cells with background images
                CellCollection cells = form.GetAllCellControlsInForm();
                // Cell and form background images are gathered after all the control types above.
                GetCellBackgroundImages(cells, exportedFormInfo);
                GetFormBackgroundImage(form, exportedFormInfo);
                // Recursion walks the mobile and tablet variants with the same collector. A
                // variant's own variants are walked too.
                if (form.MobileForm is not null)
                {
                    GetImageInfoFromForm(form.MobileForm, exportedFormInfo);
                }
                if (form.TabletForm is not null)
                {
                    GetImageInfoFromForm(form.TabletForm, exportedFormInfo);
                }
                //Check images on document viewer controls
                FormControlCollection ctlDocumentViewers = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);
                // Document viewers and tiles are checked after the variants have been visited.
                GetImagesInfoFromDocumentViewerControls(exportedFormInfo, ctlDocumentViewers);

                FormControlCollection ctlTiles = form.GetFormControlsBasedOnType(FormControlType.TileControl);
                GetImagesInfoFromTileControls(exportedFormInfo, ctlTiles);

                FormControlCollection ctlTouchTiles = form.GetFormControlsBasedOnType(FormControlType.TouchTileControl);
                GetImagesInfoFromTouchTileControls(exportedFormInfo, ctlTouchTiles);

            }
        }

        /// <summary>
        /// Get AssociatedForms
        /// </summary>
        /// <param name="processDetails">ProcessDetails</param>
        /// <param name="associatedFormIds">associatedForms</param>
        /// <param name="spaPackageData">SpaPackageData</param>
        public void GetAssociatedForms(Process processDetails, FormIdentityCollection associatedFormIds, SpaPackageData spaPackageData)
        {
            ArgumentValidator.ValidateForNotNull("processDetails", processDetails);
            ArgumentValidator.ValidateForNotNull("associatedFormIds", associatedFormIds);
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);

            // AddUniqueString deduplicates the collected form names, so a form used by several
            // nodes is resolved only once.
            StringCollection formsToExport = new();

            ProcessReader processReader = new();

            // The job-creation form comes from the stored process summary, fetched by the process
            // identity, and not from processDetails itself.
            ProcessSummary processSummary = processReader.GetProcessSummary(processDetails.ProcessIdentity);
            string formName = processSummary.JobCreationForm;
            if (!string.IsNullOrWhiteSpace(formName))
            {
                formsToExport.AddUniqueString(formName);
            }
            // Each of the five handled node types adds its AssociatedFile when the node really is
            // the matching activity class and the name is non-empty. Other node types add nothing.
            foreach (Node node in processDetails.Nodes)
            {
                switch (node.NodeType)
                {
                    case NodeType.Validation:
                        ValidationCaptureActivity validationActivity = node as ValidationCaptureActivity;
                        if (validationActivity != null && !string.IsNullOrEmpty(validationActivity.AssociatedFile))
                        {
                            formsToExport.AddUniqueString(validationActivity.AssociatedFile);
                        }
                        break;
                    case NodeType.Scan:
                        ScanCaptureActivity scanActivity = node as ScanCaptureActivity;
                        if (scanActivity != null && !string.IsNullOrEmpty(scanActivity.AssociatedFile))
                        {
                            formsToExport.AddUniqueString(scanActivity.AssociatedFile);
                        }
                        break;
                    case NodeType.Verification:
                        VerificationCaptureActivity verificationActivity = node as VerificationCaptureActivity;
                        if (verificationActivity != null && !string.IsNullOrEmpty(verificationActivity.AssociatedFile))
                        {
                            formsToExport.AddUniqueString(verificationActivity.AssociatedFile);
                        }
                        break;
                    case NodeType.ReviewCaptureDocumentActivity:
                        DocumentReviewCaptureActivity documentReviewActivity = node as DocumentReviewCaptureActivity;
                        if (documentReviewActivity != null && !string.IsNullOrEmpty(documentReviewActivity.AssociatedFile))
                        {
                            formsToExport.AddUniqueString(documentReviewActivity.AssociatedFile);
                        }
                        break;
                    case NodeType.Ordinary:
                        OrdinaryActivity ordinaryActivity = node as OrdinaryActivity;
                        if (ordinaryActivity != null && !string.IsNullOrEmpty(ordinaryActivity.AssociatedFile))
                        {
                            formsToExport.AddUniqueString(ordinaryActivity.AssociatedFile);
                        }
                        break;
                    default:
                        break;
                }
            }
            if (formsToExport.Count > 0)
            {
                foreach (string name in formsToExport)
                {
                    // A name that no longer resolves to a form does not stop the export. It is
                    // recorded in spaPackageData.MissingAssociations as a Form item holding that
                    // name. Any other user error, and any other exception, propagates to the
                    // caller.
                    try
                    {
                        associatedFormIds.AddUniqueForm(GetFormIdentity(name));
                    }
                    catch (UserException exception)
                    {
                        // unchecked lets the constant enum value convert to int even if it lies
                        // outside the int range, so both sides are compared as ints.
                        if ((int)exception.ErrorCode == unchecked((int)(ErrorCode.ItemDoesNotExist)))
                        {
                            SpaPackageItem missingFormAsscAssociation = new();
                            missingFormAsscAssociation.ItemIds = new();
                            missingFormAsscAssociation.ItemIds.Add(name);
                            missingFormAsscAssociation.ItemType = SpaPackageItemType.Form;
                            spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(missingFormAsscAssociation);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        public void GetAssociatedForms(Form form, FormIdentityCollection associatedForms, bool exportHeader)
        {

            //The form exported needs to have the header form exported as well.
            if (form is not null && associatedForms is not null)
            {
                // Nothing happens when form or associatedForms is null. The repository is created
                // once per call, including each recursive call for a variant.
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                // With exportHeader set, the header form is added both to the caller's list and to
                // formInfo.HeaderForms, the list that goes into the package XML.
                if (exportHeader &&
                    form is not null &&
                    form.HeaderIdentity is not null && associatedForms is not null)
                {
                    associatedForms.AddUniqueForm(form.HeaderIdentity);
                    formInfo.HeaderForms.AddUniqueForm(form.HeaderIdentity);
                }
                if (form is not null && form.RedirectOnLoadErrorForm is not null)
                {
                    // Only the Specific redirect option names a particular form. Other options add
                    // nothing.
                    if (form.RedirectOnLoadErrorForm.RedirectOptions == UseRedirectOnLoadErrorForm.Specific &&
                        form.RedirectOnLoadErrorForm.FormIdentity is not null && associatedForms is not null)
                    {
                        associatedForms.AddUniqueForm(form.RedirectOnLoadErrorForm.FormIdentity);
                    }
                }
                //Check Embedded page controls
                FormControlCollection embeddedPageControls = form.GetFormControlsBasedOnType(FormControlType.EmbeddedPage);
                // Touch-enabled forms also look up touch embedded pages, which are appended to the
                // plain embedded page list.
                if (form.TouchEnabled)
                {
                    embeddedPageControls.AddRange(form.GetFormControlsBasedOnType(FormControlType.TouchEmbeddedPage));
                }
                else
                {
                    embeddedPageControls = form.GetFormControlsBasedOnType(FormControlType.EmbeddedPage);
                }
                if (embeddedPageControls is not null && embeddedPageControls.Count > 0)
                {
                    foreach (FormControl form_control in embeddedPageControls)
                    {
                        EmbeddedPageControl embeddedPageControl = form_control as EmbeddedPageControl;
                        // Only Internal URLs point at forms. The query string is dropped before
                        // the lookup: Url Orders?id=5 splits into Orders and id=5, so the name
                        // Orders is used. A Url without a question mark is used whole.
                        if (embeddedPageControl is not null && embeddedPageControl.UrlType == "Internal")
                        {
                            FormIdentity formIdentity = new();
                            formIdentity.Name = embeddedPageControl.Url;
                            string[] names = embeddedPageControl.Url.Split('?');
                            if (names.Length > 1)
                            {
                                formIdentity.Name = names[0];
                            }
                            // The repository lookup can return null for a name it cannot match.
                            // Such pages are skipped rather than raising an error.
                            formIdentity = formRepository.GetFormIdentityBasedOnNameForExport(formIdentity);
                            if (formIdentity is not null)
                            {
                                associatedForms.AddUniqueForm(formIdentity);
                            }
                        }
                    }
                }
                // The variants add into the same collection and rely on AddUniqueForm to keep each
                // form only once.
                if (form.MobileForm is not null)
                {
                    GetAssociatedForms(form.MobileForm, associatedForms, exportHeader);
                }
                if (form.TabletForm is not null)
                {
                    GetAssociatedForms(form.TabletForm, associatedForms, exportHeader);
                }
            }
        }

        /// <summary>
        /// Get lookup associated with the form
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="lookupsToExport">LookupCollecction</param>
        /// <returns>LookupCollection</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public LookupCollection GetLookupsUsedInFormControls(Form form, LookupCollection lookupsToExport)
        {
            // This is the returned collection of fully loaded lookups. It stays empty when form or
            // lookupsToExport is null.
            LookupCollection exportLookups = new();

            if (form is not null)
            {
                //Get Lookups used in Dropdown controls
                FormControlCollection dropdownControls = form.GetFormControlsBasedOnType(FormControlType.DropDownList);
                //Get Lookups used in Touch Dropdown controls
                FormControlCollection touchDropDownControls = form.GetFormControlsBasedOnType(FormControlType.TouchDropdownList);
                //Get Lookups used in Verification controls
                FormControlCollection verificationControls = form.GetFormControlsBasedOnType(FormControlType.Verification);
                //Get Lookups used in Validation controls
                FormControlCollection validationControls = form.GetFormControlsBasedOnType(FormControlType.Validation);
                //Get Lookups used in DocumentReview controls
                FormControlCollection documentReviewControls = form.GetFormControlsBasedOnType(FormControlType.DocumentReview);
                //Get Lookups used in Scan controls
                FormControlCollection scanControls = form.GetFormControlsBasedOnType(FormControlType.Scan);
                //Get Lookups used in CreateScanProfile controls 
                FormControlCollection createScanProfileControls = form.GetFormControlsBasedOnType(FormControlType.CreateScanProfile);
                // lookupsToExport serves as the running set of lookup ids across calls. For each
                // control type below, a stub Lookup holding only an identity id is appended when
                // IsAlreadyAdded does not find that id.
                Lookup lookup = new();
                if (lookupsToExport is not null)
                {
                    // The typed foreach casts each control to the class expected for its control
                    // type.
                    foreach (DropDownListControl control in dropdownControls)
                    {
                        if (!string.IsNullOrEmpty(control.Lookup.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.Lookup.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.Lookup.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }

                    foreach (TouchDropDownListControl control in touchDropDownControls)
                    {
                        if (!string.IsNullOrEmpty(control.Lookup.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.Lookup.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.Lookup.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }

                    // Capture controls contribute their RejectionReasons lookup instead of a
                    // Lookup property.
                    foreach (VerificationCaptureControl control in verificationControls)
                    {
                        if (!string.IsNullOrEmpty(control.RejectionReasons.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.RejectionReasons.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.RejectionReasons.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }
                    foreach (ValidationCaptureControl control in validationControls)
                    {
                        if (!string.IsNullOrEmpty(control.RejectionReasons.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.RejectionReasons.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.RejectionReasons.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }
                    foreach (DocumentReviewCaptureControl control in documentReviewControls)
                    {
                        if (!string.IsNullOrEmpty(control.RejectionReasons.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.RejectionReasons.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.RejectionReasons.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }
                    foreach (CreateNewActivityScanCaptureControl control in scanControls)
                    {
                        if (!string.IsNullOrEmpty(control.RejectionReasons.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.RejectionReasons.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.RejectionReasons.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }
                    foreach (CreateNewJobScanCaptureControl control in createScanProfileControls)
                    {
                        // For this control type, a null RejectionReasons simply skips the control.
                        if (control.RejectionReasons is not null &&
                            !string.IsNullOrEmpty(control.RejectionReasons.Id))
                        {
                            if (!IsAlreadyAdded(lookupsToExport, control.RejectionReasons.Id))
                            {
                                lookup = new Lookup();
                                lookup.Identity = new LookupIdentity();
                                lookup.Identity.Id = control.RejectionReasons.Id;
                                lookupsToExport.Add(lookup);
                            }
                        }
                    }
                    // Every entry in lookupsToExport is loaded, including entries added by earlier
                    // calls for other forms. The returned collection therefore covers the whole
                    // running set, not just this form's lookups. Example: if a previous form added
                    // lookup A and this form adds B, both A and B are read and returned.
                    ServerReader reader = new();
                    foreach (Lookup item in lookupsToExport)
                    {
                        exportLookups.Add(reader.GetLookup(item.Identity));
                    }
                }
            }
            return exportLookups;
        }
    }
}
