/*
 * Turns image references on a form and its mobile and tablet variants into asset-store names,
 * gathers the data a form export needs into the shared formInfo, and runs the fixed sequence of
 * import steps. SetImagePathsOnForm dispatches each control type to a helper that, for a path
 * without "://", keeps only the text after the last '/' and sets a load-from-store flag; it then
 * repeats itself for the MobileForm and TabletForm. GetDataRequiredForFormsExport loads
 * server-wide lists into fields that UpdateFormInfoXmlData later filters per form, so
 * allSessionVariables must be loaded before an export with ExportGlobalVariables reaches it. Ids
 * gathered into navigationMenuIdsCollection and securityTokenIdsCollection are resolved
 * afterwards, for example by GetSecurityItemsInfo.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Defines methods to import and export form(s) assets
    /// </summary>
    public partial class FormImporterExporter
    {
        /// <summary>
        /// Rewrites image references across image, analytics image, button, PDF button, toolbar and
        /// toolstrip controls, Image and Hyperlink table and touch table columns, cell backgrounds
        /// and the form background. It then calls itself for the mobile and tablet variants, and
        /// finally handles document viewers. Each variant's document viewers are handled inside
        /// that variant's own call, because GetFormControlsBasedOnType is called on the form being
        /// processed. Any reference that contains "://" is left untouched in every branch.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void SetImagePathsOnForm(Form form)
        {
            FormControlCollection imageControls = form.GetFormControlsBasedOnType(FormControlType.Image);
            SetImagePathsForImageControls(imageControls);
            FormControlCollection analyticImageControls = form.GetFormControlsBasedOnType(FormControlType.ImageAnalyticsControl);
            SetImagePathsForImageControls(analyticImageControls);
            FormControlCollection buttonControls = form.GetFormControlsBasedOnType(FormControlType.Button);
            SetImagePathsForButtonControls(buttonControls);
            FormControlCollection pdfButtonControls = form.GetFormControlsBasedOnType(FormControlType.PDFButton);
            SetImagePathsForButtonControls(pdfButtonControls);
            SetImagePathsForToolBarControls(form);

            FormControlCollection tableControls = form.GetFormControlsBasedOnType(FormControlType.Table);
            List<TableControlColumn> tableColumnControls = new List<TableControlColumn>();
            foreach (FormControl formControl in tableControls)
            {
                // Columns are kept when their ControlType is "Image" or "Hyperlink" in any letter
                // case and their ImagePath is not blank. This filter is what lets
                // SetImagePathsForTableControls call Contains on ImagePath without a null check.
                tableColumnControls.AddRange(((TableControl)formControl).Columns.FindAll(
                    x => ((string.Compare(x.ControlType, "Image", StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(x.ControlType, "Hyperlink", StringComparison.OrdinalIgnoreCase) == 0)) && !string.IsNullOrWhiteSpace(x.ImagePath)));
            }
            SetImagePathsForTableControls(tableColumnControls);

            FormControlCollection touchTableControls = form.GetFormControlsBasedOnType(FormControlType.TouchTable);
            // A fresh list stops the table columns collected above from being passed through the
            // rewrite a second time along with the touch table columns.
            tableColumnControls = new List<TableControlColumn>();
            foreach (FormControl touchTableControl in touchTableControls)
            {
                tableColumnControls.AddRange(((TouchTableControl)touchTableControl).Columns.FindAll(
                    x => ((string.Compare(x.ControlType, "Image", StringComparison.OrdinalIgnoreCase) == 0) || (string.Compare(x.ControlType, "Hyperlink", StringComparison.OrdinalIgnoreCase) == 0)) && !string.IsNullOrWhiteSpace(x.ImagePath)));
            }
            SetImagePathsForTableControls(tableColumnControls);
            
            var cellControls = form.GetAllCellControlsInForm();
            //Cell backgrounds.
            foreach (Cell cell in cellControls)
            {
                // Backgrounds are handled differently from controls. The whole ImageSource, not
                // its last path segment, becomes the Name of a new AssetIdentity, and ImageSource
                // itself stays as it is. This branch is taken only when a background image is in
                // use and the source is non-empty and has no "://".
                if (cell != null && cell.BackgroundSettings != null && cell.BackgroundSettings.UseBackgroundImage && !string.IsNullOrEmpty(cell.BackgroundSettings.ImageSource)
                    && !cell.BackgroundSettings.ImageSource.Contains("://"))
                {
                    cell.BackgroundSettings.ImageStoreSource = new AssetIdentity();
                    cell.BackgroundSettings.ImageStoreSource.Name = cell.BackgroundSettings.ImageSource;
                    cell.BackgroundSettings.LoadImageFromStore = true;
                }
            }

            // Applies the same background rule to the form itself, replacing any ImageStoreSource
            // it already had.
            if (form.BackgroundSettings != null && form.BackgroundSettings != null && form.BackgroundSettings.UseBackgroundImage && !string.IsNullOrEmpty(form.BackgroundSettings.ImageSource)
                   && !form.BackgroundSettings.ImageSource.Contains("://"))
            {
                form.BackgroundSettings.ImageStoreSource = new AssetIdentity();
                form.BackgroundSettings.ImageStoreSource.Name = form.BackgroundSettings.ImageSource;
                form.BackgroundSettings.LoadImageFromStore = true;
            }

            // mobile form images


            if (form.MobileForm != null)
            {
                // The recursive call rewrites the variant's controls, backgrounds and document
                // viewers, and then any variants that variant has.
                SetImagePathsOnForm(form.MobileForm);
            }

            if (form.TabletForm != null)
            {
                SetImagePathsOnForm(form.TabletForm);
            }

            // Document viewers are processed last, after the variants, and each of their button
            // images follows the per-image rule in SetImagePathsForDocumentViewerControls.
            FormControlCollection formControls = form.GetFormControlsBasedOnType(FormControlType.DocumentViewer);
            SetImagePathsForDocumentViewerControls(formControls);
        }

        /// <summary>
        /// Callers must pass columns whose ImagePath is non-null, because Contains is called on it
        /// directly. Each relative path is cut down to its last '/' segment and LoadFromStore is
        /// set to true. A path with no '/' stays the same, because Split then returns a single
        /// element.
        /// </summary>
        private void SetImagePathsForTableControls(List<TableControlColumn> tableColumnControls)
        {
            foreach (TableControlColumn tableColumnControl in tableColumnControls)
            {
                if (!tableColumnControl.ImagePath.Contains("://"))
                {
                    // Example: "images/icons/edit.png" splits into three parts, and element 3 - 1
                    // = 2 gives "edit.png".
                    tableColumnControl.ImagePath = tableColumnControl.ImagePath.Split('/')[tableColumnControl.ImagePath.Split('/').Length - 1];
                    tableColumnControl.LoadFromStore = true;
                }
            }
        }

        /// <summary>
        /// The as-cast skips any entry that is not a ButtonControl. A null or empty ImagePath is
        /// skipped before the "://" test, so only non-empty relative paths are trimmed and flagged.
        /// </summary>
        private void SetImagePathsForButtonControls(FormControlCollection buttonControls)
        {
            foreach (FormControl formControl in buttonControls)
            {
                ButtonControl buttonControl = formControl as ButtonControl;
                if (buttonControl != null && !string.IsNullOrEmpty(buttonControl.ImagePath) && !buttonControl.ImagePath.Contains("://"))
                {
                    buttonControl.ImagePath = buttonControl.ImagePath.Split('/')[buttonControl.ImagePath.Split('/').Length - 1];
                    buttonControl.LoadFromStore = true;
                }
            }
        }

        private void SetImagePathsForToolBarControls(Form form)
        {
            List<FormControl> toolBarControls = form.GetFormControlsBasedOnType(FormControlType.ToolBar);
            // ToolStrip controls are appended to the ToolBar list, so both are walked by the same
            // loop and both are cast to ToolBarControl.
            toolBarControls.AddRange(form.GetFormControlsBasedOnType(FormControlType.ToolStrip));
            foreach (FormControl formControl in toolBarControls)
            {
                // GetAllToolBarControlItems supplies the items. Null items and items with an empty
                // ImagePath are skipped, and the rest get the same last-segment trim and
                // LoadFromStore flag as buttons.
                foreach (ToolBarControlItem toolbarControl in ((ToolBarControl)formControl).GetAllToolBarControlItems())
                {
                    if (toolbarControl != null && !string.IsNullOrEmpty(toolbarControl.ImagePath) && !toolbarControl.ImagePath.Contains("://"))
                    {
                        toolbarControl.ImagePath = toolbarControl.ImagePath.Split('/')[toolbarControl.ImagePath.Split('/').Length - 1];
                        toolbarControl.LoadFromStore = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one rule to each of the viewer's optional button images, from ScanImage through
        /// TextImage. If the ImageSettings object exists and its ImageSource has no "://", the
        /// source is cut to its last '/' segment, and LoadFromStore is set only when the result is
        /// not blank. After that, the delete-page, page-down and page-up images are created with
        /// fixed default file names when they are missing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void SetImagePathsForDocumentViewerControls(FormControlCollection documentViewerControls)
        {
            foreach (FormControl formControl in documentViewerControls)
            {
                DocumentViewerControl documentViewerControl = formControl as DocumentViewerControl;
                if (documentViewerControl != null)
                {
                    if (documentViewerControl.ScanImage != null && !documentViewerControl.ScanImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.ScanImage.ImageSource = documentViewerControl.ScanImage.ImageSource.Split('/')[documentViewerControl.ScanImage.ImageSource.Split('/').Length - 1];
                        // The blank check comes after trimming. For example, an ImageSource of ""
                        // splits into a single empty element and stays "", so LoadFromStore is
                        // left unset for it. The same check follows each of the image blocks
                        // below.
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.ScanImage.ImageSource))
                        {
                            documentViewerControl.ScanImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.FileUploadImage != null && !documentViewerControl.FileUploadImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.FileUploadImage.ImageSource = documentViewerControl.FileUploadImage.ImageSource.Split('/')[documentViewerControl.FileUploadImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.FileUploadImage.ImageSource))
                        {
                            documentViewerControl.FileUploadImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.PreviousImage != null && !documentViewerControl.PreviousImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.PreviousImage.ImageSource = documentViewerControl.PreviousImage.ImageSource.Split('/')[documentViewerControl.PreviousImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.PreviousImage.ImageSource))
                        {
                            documentViewerControl.PreviousImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.NextImage != null && !documentViewerControl.NextImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.NextImage.ImageSource = documentViewerControl.NextImage.ImageSource.Split('/')[documentViewerControl.NextImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.NextImage.ImageSource))
                        {
                            documentViewerControl.NextImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.ZoomInImage != null && !documentViewerControl.ZoomInImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.ZoomInImage.ImageSource = documentViewerControl.ZoomInImage.ImageSource.Split('/')[documentViewerControl.ZoomInImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.ZoomInImage.ImageSource))
                        {
                            documentViewerControl.ZoomInImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.ZoomOutImage != null && !documentViewerControl.ZoomOutImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.ZoomOutImage.ImageSource = documentViewerControl.ZoomOutImage.ImageSource.Split('/')[documentViewerControl.ZoomOutImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.ZoomOutImage.ImageSource))
                        {
                            documentViewerControl.ZoomOutImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.BestFitImage != null && !documentViewerControl.BestFitImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.BestFitImage.ImageSource = documentViewerControl.BestFitImage.ImageSource.Split('/')[documentViewerControl.BestFitImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.BestFitImage.ImageSource))
                        {
                            documentViewerControl.BestFitImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.FullSizeImage != null && !documentViewerControl.FullSizeImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.FullSizeImage.ImageSource = documentViewerControl.FullSizeImage.ImageSource.Split('/')[documentViewerControl.FullSizeImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.FullSizeImage.ImageSource))
                        {
                            documentViewerControl.FullSizeImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.FitToWidthImage != null && !documentViewerControl.FitToWidthImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.FitToWidthImage.ImageSource = documentViewerControl.FitToWidthImage.ImageSource.Split('/')[documentViewerControl.FitToWidthImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.FitToWidthImage.ImageSource))
                        {
                            documentViewerControl.FitToWidthImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.HighlightImage != null && !documentViewerControl.HighlightImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.HighlightImage.ImageSource = documentViewerControl.HighlightImage.ImageSource.Split('/')[documentViewerControl.HighlightImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.HighlightImage.ImageSource))
                        {
                            documentViewerControl.HighlightImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.LineImage != null && !documentViewerControl.LineImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.LineImage.ImageSource = documentViewerControl.LineImage.ImageSource.Split('/')[documentViewerControl.LineImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.LineImage.ImageSource))
                        {
                            documentViewerControl.LineImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.FreehandImage != null && !documentViewerControl.FreehandImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.FreehandImage.ImageSource = documentViewerControl.FreehandImage.ImageSource.Split('/')[documentViewerControl.FreehandImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.FreehandImage.ImageSource))
                        {
                            documentViewerControl.FreehandImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.RedactionImage != null && !documentViewerControl.RedactionImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.RedactionImage.ImageSource = documentViewerControl.RedactionImage.ImageSource.Split('/')[documentViewerControl.RedactionImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.RedactionImage.ImageSource))
                        {
                            documentViewerControl.RedactionImage.LoadFromStore = true;
                        }
                    }

                    if (documentViewerControl.TextImage != null && !documentViewerControl.TextImage.ImageSource.Contains("://"))
                    {
                        documentViewerControl.TextImage.ImageSource = documentViewerControl.TextImage.ImageSource.Split('/')[documentViewerControl.TextImage.ImageSource.Split('/').Length - 1];
                        if (!string.IsNullOrWhiteSpace(documentViewerControl.TextImage.ImageSource))
                        {
                            documentViewerControl.TextImage.LoadFromStore = true;
                        }
                    }

                    // Defaults are assigned only when the setting is null. These new settings get
                    // no LoadFromStore flag, and an existing delete, page-down or page-up setting
                    // keeps its source without being trimmed by this method.
                    if (documentViewerControl.DeletePageImage == null)
                    {
                        // these are critical to the control
                        documentViewerControl.DeletePageImage = new ImageSettings();
                        documentViewerControl.DeletePageImage.ImageSource = "viewerdeletepage.png";
                    }

                    if (documentViewerControl.PageDownImage == null)
                    {
                        // these are critical to the control
                        documentViewerControl.PageDownImage = new ImageSettings();
                        documentViewerControl.PageDownImage.ImageSource = "viewerreorderdown.png";
                    }

                    if (documentViewerControl.PageUpImage == null)
                    {
                        // these are critical to the control
                        documentViewerControl.PageUpImage = new ImageSettings();
                        documentViewerControl.PageUpImage.ImageSource = "viewerreorderup.png";
                    }
                }
            }
        }

        /// <summary>
        /// The as-cast skips entries that are not ImageControl. With MultipleImages set, each entry
        /// in ImageSettings is rewritten and flagged on its own. Otherwise only the control's
        /// single ImageSource is rewritten, and the ImageSettings collection is not touched.
        /// </summary>
        private void SetImagePathsForImageControls(FormControlCollection imageControls)
        {
            foreach (FormControl formControl in imageControls)
            {
                ImageControl imageControl = formControl as ImageControl;
                if (imageControl != null)
                {
                    if (imageControl.MultipleImages)
                    {
                        foreach (ImageSettings imageSettings in imageControl.ImageSettings)
                        {
                            // Entries with an empty source or a "://" source are skipped, while
                            // the other entries in the same control are still processed.
                            if (!string.IsNullOrEmpty(imageSettings.ImageSource) && !imageSettings.ImageSource.Contains("://"))
                            {
                                imageSettings.ImageSource = imageSettings.ImageSource.Split('/')[imageSettings.ImageSource.Split('/').Length - 1];
                                imageSettings.LoadFromStore = true;
                            }
                        }
                    }
                    else
                    {
                        if (imageControl != null && !string.IsNullOrEmpty(imageControl.ImageSource) && !imageControl.ImageSource.Contains("://"))
                        {
                            imageControl.ImageSource = imageControl.ImageSource.Split('/')[imageControl.ImageSource.Split('/').Length - 1];
                            imageControl.LoadFromStore = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the server-wide fields that UpdateFormInfoXmlData filters per form. Business rules
        /// are loaded only when they are exported, and only the Validation rule type is requested.
        /// Entity definitions with their data, in DataBase64 format, and web service references are
        /// loaded on every call. Session variables are loaded only for global-variable export. A
        /// field whose option is off keeps whatever value it already had.
        /// </summary>
        private void GetDataRequiredForFormsExport(FormExportOptions formExportOptions)
        {
            ServerReader serverReader = new ServerReader();
            if (formExportOptions.ExportBusinessRules)
            {
                allBusinessRules = serverReader.GetBusinessRules(true, RuleType.Validation);
            }

            SPPEntityDefinitionsIdentity entityIdentity = new SPPEntityDefinitionsIdentity();
            entityIdentity.UseEntityIdentities = false;
            entityIdentity.RetrieveEntityData = true;
            allEntities = serverReader.GetEntityDefinitions(entityIdentity, DataFormat.DataBase64);

            allWebServiceCollection = serverReader.GetWebServiceReferencesToExport();

            if (formExportOptions.ExportGlobalVariables)
            {
                VariableReader variableReader = new VariableReader();
                allSessionVariables = variableReader.GetSessionVariables(null);
            }
        }

        /// <summary>
        /// Sets each Include flag to true exactly when its collection in formInfo has at least one
        /// item; for example, an empty StaticLists makes IncludeStaticDataLists false. Run it after
        /// the collections are filled, or the flags describe their earlier contents. Every
        /// collection must be non-null, because Count is read on each one.
        /// </summary>
        private void SetFlagsBasedOnData()
        {
            formInfo.IncludeBusinessRules = formInfo.BusinessRules.Count > 0;
            formInfo.IncludeNavigation = formInfo.NavigationMenus.Count > 0;
            formInfo.IncludeGlobalVariables = formInfo.GlobalVariables.Count > 0;
            formInfo.IncludeSecurityTokens = formInfo.SecurityTokens.Count > 0;
            formInfo.IncludeSecurityRoles = formInfo.SecurityRoles.Count > 0;
            formInfo.IncludeStaticDataLists = formInfo.StaticLists.Count > 0;
            formInfo.IncludeEntities = formInfo.Entities.Count > 0;
            formInfo.IncludeScanProfiles = formInfo.ScanVrsProfiles.Count > 0;
        }

        /// <summary>
        /// Runs the import steps in a fixed order: categories, which are skipped for SPA packages;
        /// entities; static lists; scan profiles; navigation menus; global variables; security
        /// items; custom service groups; data models; tags; web services; and OAuth servers. For
        /// most steps, the returned duplicate items are turned into a name list and stored in the
        /// matching warning collection of the output. Data models, web services and OAuth servers
        /// return their warning collections directly, and tags produce none.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid Data")]
        private FormsImportOutput ImportFormsInfoData(FormImportOptions formImportOptions, ref RollbackLog rollbackLog)
        {
            // For SPA packages this initial empty collection is never read, because the entity
            // import replaces it before anything uses it.
            ProcessImportDuplicateItemCollection duplicateData = new ProcessImportDuplicateItemCollection();
            FormsImportOutput formsImportOutput = new FormsImportOutput();

            if (!formImportOptions.IsSpaPackage)
            {
                duplicateData = ImportCategories();
                formsImportOutput.CategoriesWarningCollection = duplicateData.GetDuplicateItemNameCollection();
            }

            duplicateData = ImportEntities(formImportOptions);
            formsImportOutput.EntityDefinitionsWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            duplicateData = ImportStaticDataLists(formImportOptions);
            formsImportOutput.StaticDataWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            duplicateData = ImportScanVrsProfiles(formImportOptions);
            formsImportOutput.ScanProfilesWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            // importing navigation menu
            duplicateData = importExportHelper.ImportNavigationMenus(formImportOptions.ImportNavigation, formInfo.NavigationMenus, resource, formInfo.Forms, formImportOptions.Overwrite, false, null).DuplicateData;
            // Navigation menus are imported through importExportHelper rather than a local method,
            // with formInfo.Forms passed alongside the menus. Only the DuplicateData part of its
            // result is kept.
            formsImportOutput.NavigationWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            duplicateData = ImportGlobalVariables(formImportOptions);
            formsImportOutput.GlobalVariablesWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            // rollbackLog is passed on by reference, so the security import receives the same log
            // the caller holds.
            duplicateData = ImportSecurityItemsData(formImportOptions, ref rollbackLog);
            formsImportOutput.SecurityDataItemsWarningCollection = duplicateData.GetDuplicateItemNameCollection();

            duplicateData = ImportCustomServiceGroups();
            formsImportOutput.CustomServiceGroupWarningCollection = duplicateData.GetDuplicateItemNameCollection();
            formsImportOutput.DataModelWarningCollection = ImportDataModels();
            //Do not track duplicate data for tags, just import it.
            ImportTagInfo();
            formsImportOutput.WebServicesWarningCollection = ImportWebServices(formImportOptions);
            formsImportOutput.OAuthServersWarningCollection = ImportOAuthServers(formImportOptions);
            return formsImportOutput;
        }

        /// <summary>
        /// Gathers into formInfo everything one form refers to, then repeats for its mobile and
        /// tablet variants. This covers business rules, entities and web services, the OAuth
        /// servers those web services use, custom services, lookups, scan profiles, and optionally
        /// security token ids, navigation menu ids and global variables. Additions go through
        /// AddUnique methods, so an item shared by several variants or forms is stored once.
        /// GetDataRequiredForFormsExport must have run first whenever ExportGlobalVariables is set.
        /// </summary>
        private void UpdateFormInfoXmlData(Form form, FormExportOptions formExportOptions)
        {
            GetBusinessRulesAndEntitiesAndWebservicesToExport(form, formExportOptions.ExportBusinessRules);

            // OAuth servers are taken from formInfo.WebServices as it stands after the preceding
            // call. For SPA exports they go into the package helper, and otherwise into formInfo.
            var usedOAuthServers = importExportHelper.GetOAuthServerCollectionFromWebServiceReferences(formInfo.WebServices);
            if (formExportOptions.IsSpaExport)
            {
                formExportOptions.SpaPackageExportHelper.OAuthServers.AddUniqueData(usedOAuthServers);

            }
            else
            {
                formInfo.OAuthServers.AddUniqueData(usedOAuthServers);
            }


            GetCustomServicesAndGroupsUsedInFormAction(form, formExportOptions.IsSpaExport);

            // This copy depends on SpaPackageExportHelper being non-null, not on IsSpaExport, so
            // web services reach the helper whenever one is supplied.
            if (formExportOptions.SpaPackageExportHelper != null)
            {
                formExportOptions.SpaPackageExportHelper.WebServices.AddUniqueData(formInfo.WebServices);
            }

            GetEntitiesUsedInFormControls(form);
            GetEmbeddedEntities();

            ProcessReader processReader = new ProcessReader();
            LookupCollection mapLookups = new LookupCollection();
            // Reads formInfo.Entities after the entity-gathering calls above, so the static lists
            // tied to those entities' maps include the entities just added. These lists are passed
            // on to the control lookup scan.
            mapLookups = processReader.GetStaticDataListsAssociatedWithMap(formInfo.Entities);

            var formLookups = GetLookupsUsedInFormControls(form, mapLookups);
            // Lookups are appended with AddUniqueRange, so a list used by more than one form variant
            // is stored once.
            if (formLookups.Count > 0)
            {
                formInfo.StaticLists.AddUniqueRange(formLookups);
            }

            // get Source Profiles
            ScanVrsProfileIdentityCollection scanningProfiles = GetScanVrsProfilesUsedInFormControls(form);
            // Profiles come from both controls and form actions, merged without duplicates. For
            // the listed document viewer scan form types, the tablet variant's own profile
            // identity is added as well.
            scanningProfiles.AddUniqueData(GetScanVrsProfilesUsedInFormActions(form));
            if (form.FormType == FormType.DocumentViewerScanControl || form.FormType == FormType.MobileDocumentViewerScanControl || form.FormType == FormType.TabletDocumentViewerScanControl || form.FormType == FormType.TouchDocumentViewerScanControl || form.FormType == FormType.TouchPdfViewerScanControl)
            {
                if (form.TabletForm != null && form.TabletForm.ScanVrsProfileIdentity != null)
                {
                    scanningProfiles.AddUnique(form.TabletForm.ScanVrsProfileIdentity);
                }
            }
            // The server is asked for full profile configurations only when at least one identity
            // was found, which avoids an empty request.
            if (scanningProfiles.Count > 0)
            {
                ScanVrsProfileCollection scanVrsProfileCollection = new ServerReader().GetScanVrsProfilesConfiguration(scanningProfiles);
                formInfo.ScanVrsProfiles.AddUniqueRange(scanVrsProfileCollection);
            }

            // Only token ids are collected here. GetSecurityItemsInfo later turns
            // securityTokenIdsCollection into the exported tokens and roles.
            if (formExportOptions.ExportSecurityTokens)
            {
                PopulateSecurityTokensIds(form);
            }

            if (formExportOptions.ExportNavigation)
            {
                PopulateNavigationMenuIds(form);
            }

            if (formExportOptions.ExportGlobalVariables)
            {
                SessionVariableAssociationCollection sessionVariablesInUse = form.GetSessionVariablesAssociatedWithForm();
                // A session variable is exported when any association on the form has a Name
                // equal, by case-sensitive ==, to the variable's Identity.Name.
                // allSessionVariables must be non-null here.
                formInfo.GlobalVariables.AddUniqueRange(allSessionVariables.Where(x => sessionVariablesInUse.Any(y => y.Name == x.Identity.Name)));
            }

            // The recursive calls add into the same formInfo and id collections, so the variants'
            // items merge with the main form's items.
            if (form.MobileForm != null)
            {
                UpdateFormInfoXmlData(form.MobileForm, formExportOptions);
            }

            if (form.TabletForm != null)
            {
                UpdateFormInfoXmlData(form.TabletForm, formExportOptions);
            }
        }

        /// <summary>
        /// Adds the ids of the horizontal and vertical menus to navigationMenuIdsCollection
        /// whenever those menus exist. Touch-enabled forms also add the menu ids named by
        /// ShowNavigationAction actions, but only ids that are not blank. AddUniqueString keeps
        /// each id once across forms and variants.
        /// </summary>
        private void PopulateNavigationMenuIds(Form form)
        {
            // horizontal navigational menu ids
            if (form.HorizontalNavigationMenu != null)
            {
                navigationMenuIdsCollection.AddUniqueString(form.HorizontalNavigationMenu.Id);
            }

            // vertical navigational menu ids
            if (form.VerticalNavigationMenu != null)
            {
                navigationMenuIdsCollection.AddUniqueString(form.VerticalNavigationMenu.Id);
            }

            // in case of touch forms also check the show actions of the form
            if (form.TouchEnabled)
            {
                foreach (var item in form.Actions.Where(x => x.Identity.ActionType == FormActionType.ShowNavigationAction))
                {
                    // The direct cast relies on an action whose ActionType is ShowNavigationAction
                    // being of that type.
                    var showAction = (ShowNavigationAction)item;
                    if (showAction.NavigationMenuIdentity != null && !string.IsNullOrWhiteSpace(showAction.NavigationMenuIdentity.Id))
                    {
                        navigationMenuIdsCollection.AddUniqueString(showAction.NavigationMenuIdentity.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches tokens only when token export is on and at least one id was gathered. Roles are
        /// fetched with the same token id list, and only when role export is on and at least one
        /// token came back; ExportRoleMembers controls whether members are included. When these
        /// conditions fail, SecurityTokens and SecurityRoles keep their previous values.
        /// </summary>
        private void GetSecurityItemsInfo(FormExportOptions formExportOptions)
        {
            if (formExportOptions.ExportSecurityTokens && securityTokenIdsCollection.Count > 0)
            {
                var securityRepository = RepositoryFactory.CreateSecurityRepository();
                formInfo.SecurityTokens = securityRepository.GetSecurityTokensToExport(securityTokenIdsCollection);

                if (formExportOptions.ExportSecurityRoles && formInfo.SecurityTokens.Count > 0)
                {
                    formInfo.SecurityRoles = securityRepository.GetSecurityRolesToExport(securityTokenIdsCollection, formExportOptions.ExportRoleMembers);
                }
            }
        }

        /// <summary>
        /// Merges the resources of all exported roles into one list without duplicates, fills in
        /// each resource's type and name from resourceReader, and passes the list to GetResources
        /// with true. GetResources is still called when the list is empty.
        /// </summary>
        private void GetResourcesOfSecurityRoles(ExportedFormInfo exportedFormInfo)
        {
            ResourceIdentityCollection resources = new ResourceIdentityCollection();
            ResourceReader resourceReader = new ResourceReader();

            foreach (SecurityRole securityRole in formInfo.SecurityRoles)
            {
                // Because the merge skips duplicates, a resource shared by two roles appears once
                // and is looked up once.
                resources.AddUniqueData(securityRole.Resources);
            }

            // populate resource type and name for all roles
            if (resources.Count > 0)
            {
                foreach (var item in resources)
                {
                    // One lookup is made per unique resource Id, and the result is written into
                    // the identity objects held in the collection.
                    var typeInfo = resourceReader.GetResourceType(item.Id);
                    item.ResourceType = typeInfo.ResourceType;
                    item.Name = typeInfo.ResourceName;
                }
            }

            GetResources(resources, exportedFormInfo, true);
        }
    }
}
