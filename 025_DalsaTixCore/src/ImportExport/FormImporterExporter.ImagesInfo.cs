/*
 * Exports forms, or form templates, into an ExportedFormInfo and collects the image references
 * those forms use. InternalExportForms loads each requested form and attaches its access tokens,
 * tag and global data model information. It strips some tokens, stamps the database version,
 * serializes the form to XML, and then calls itself once with the forms newly found to be
 * associated. The formInfo field is state shared across those recursive calls: its Forms list
 * records which form Ids have already been exported, and its ProductDatabaseVersion is written
 * into each form. The private helpers read images from controls, cells and backgrounds. Images
 * flagged as loaded from the store go to ImageAssetsCollection, and all others go to
 * ImagePathCollection.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Widgets;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Scripting;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Web;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// FormImporterExporter is the class responsible for both importer and exporter.
    /// </summary>
    public partial class FormImporterExporter
    {
        /// <summary>
        /// This method performs a recursive Export Forms operation.
        /// </summary>
        /// <param name="forms">
        /// This is a collection representing the id and the version number of the form.
        /// </param>
        /// <param name="formExportOptions">
        /// The export options that were chosen before exporting the forms. If there were no export
        /// options chosen, then they will be defaulted.
        /// </param>
        /// <param name="exportedFormInfo">
        /// This is the information related to all the exported forms.
        /// </param>
        /// <param name="isFormTemplateExport">
        /// If it is true, then we are exporting a form template, otherwise we are exporting the form.
        /// </param>
        public void InternalExportForms(Model.Forms.FormIdentityCollection forms, Model.Forms.FormExportOptions formExportOptions,
            Model.Forms.ExportedFormInfo exportedFormInfo, bool isFormTemplateExport = false)
        {
            // A single reader serves every form in this batch; each recursive call creates its
            // own.
            FormReader formReader = new FormReader();

            // Associated forms found while exporting this batch are collected here and exported
            // together by one recursive call after the loop, not one form at a time inside it.
            var newFormAssociations = new FormIdentityCollection();

            foreach (Model.Forms.FormIdentity formIdentity in forms)
            {
                // The check is by Id only, against the shared formInfo.Forms list. This is what
                // stops the recursion from looping: if form A references B and B references A, B's
                // pass finds A already listed and skips it. A second identity with the same Id but
                // another version is skipped as well.
                if (formInfo.Forms.Find(x => x.Id == formIdentity.Id) == null)
                {
                    // This changes the identity object held in the caller's collection. That same
                    // object, now with Version 0, is the one later added to formInfo.Forms and
                    // passed to GetItemTagsInfo, while the exported XML uses the version carried
                    // by form.FormIdentity.
                    formIdentity.Version = 0;
                    Form form = null;

                    // For a template, the template is read by Id and its FormData is exported as
                    // the form; the source control version check below does not run on this
                    // branch.
                    if (isFormTemplateExport)
                    {
                        FormTemplate formTemplate = formReader.GetFormTemplate(new FormTemplateIdentity(formIdentity.Id));
                        form = formTemplate.FormData;
                    }
                    else
                    {
                        // The released form is the one exported. Its FormIdentity.Version is the
                        // released version, which may be older than the latest saved version.
                        form = formReader.GetLatestReleasedForm(formIdentity);

                        // isSourceControlCheckin is a field of the class, so it holds for the
                        // whole export, including recursive calls.
                        if (isSourceControlCheckin)
                        {
                            // Checking in process - need to validate checked out items
                            // are checked in so final check in succeeds.
                            if (sourceControlItemsNotCheckedOut == null ||
                                !sourceControlItemsNotCheckedOut.Exists(item => item.SourceControlItemIdentity.Id == form.FormIdentity.Id))
                            {
                                // The version check runs only when the form's Id is not in
                                // sourceControlItemsNotCheckedOut, or when that list is null. For
                                // example, if the released version is 3 and the latest version is
                                // 4, the check throws.
                                if (formReader.GetLatestFormVersion(formIdentity) != form.FormIdentity.Version)
                                {
                                    // The exception ends the whole export, including any pending
                                    // recursion. Forms exported earlier in this call stay in
                                    // exportedFormInfo and formInfo.Forms.
                                    throw ExceptionHandler.CreateUserException(ErrorCode.FormModifiedPriorCheckIn, null, form.FormIdentity.Name);
                                }
                            }
                        }
                    }

                    ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                    // The tokens are read for the exact Id and version that was loaded, not for
                    // the identity passed in, whose Version is now 0.
                    form.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(form.FormIdentity.Id, form.FormIdentity.Version);

                    // The tag item type follows the same template flag used for reading, so
                    // template tags are looked up as FormTemplate items.
                    TagItemType tagItemType = TagItemType.Form;
                    if (isFormTemplateExport)
                        tagItemType = TagItemType.FormTemplate;

                    GetItemTagsInfo(formIdentity, tagItemType);

                    // Global data models are gathered only for non-SPA exports. The main form's
                    // variables are always checked; the mobile and tablet variants are checked
                    // only when present. The Count guards skip the call when a variable list is
                    // empty.
                    if (!formExportOptions.IsSpaExport)
                    {
                        if (form.FormVariables.Count > 0)
                        {
                            GetGlobalDataModels(form.FormVariables);
                        }

                        if (form.MobileForm != null && form.MobileForm.FormVariables.Count > 0)
                        {
                            GetGlobalDataModels(form.MobileForm.FormVariables);
                        }

                        if (form.TabletForm != null && form.TabletForm.FormVariables.Count > 0)
                        {
                            GetGlobalDataModels(form.TabletForm.FormVariables);
                        }
                    }

                    // Form does not contain security tokens for Read Access, we can safely remove those tokens.
                    form.ResourceAccessTokens.RemoveAll(token => token.AccessType == AccessType.Read);

                    // Execute tokens are considered for removal only when the options carry a
                    // non-empty protected item list; a null or empty list leaves them in place.
                    if (formExportOptions.ProtectedItems != null && formExportOptions.ProtectedItems.Count > 0)
                    {
                        // The search key is built from the form Id and the Form item type, so a
                        // protected item of another type with the same Id does not match.
                        ProtectedItem searchProtectedItem = new ProtectedItem(form.FormIdentity.Id, SpaPackageItemType.Form);

                        ProtectedItem protectedItem = formExportOptions.ProtectedItems.FindItem(searchProtectedItem);

                        // A matching protected item removes Execute tokens only when its ServerId
                        // equals this server's GlobalSettings.ServerId. A protected item recorded
                        // for another server leaves the form's Execute tokens in the export.
                        if (protectedItem != null && protectedItem.ServerId == GlobalSettings.ServerId)
                        {
                            // Form has security tokens for Execute Access, we can safely remove those tokens.
                            form.ResourceAccessTokens.RemoveAll(token => token.AccessType == AccessType.Execute);
                        }
                    }

                    // During check-in the version is read again from the server for every form.
                    // This overwrites whatever formInfo.ProductDatabaseVersion held before.
                    if (isSourceControlCheckin)
                    {
                        ServerReader serverReader = new ServerReader();
                        formInfo.ProductDatabaseVersion = serverReader.GetProductDatabaseVersion();
                    }

                    // Outside check-in, the value already on formInfo is used as is. When it is
                    // null or empty, form.DBVersion keeps whatever value the stored form had.
                    if (!string.IsNullOrEmpty(formInfo.ProductDatabaseVersion))
                    {
                        string formattedProductVersion = StringHelper.FormatProductDatabaseVersion(formInfo.ProductDatabaseVersion);

                        form.DBVersion = formattedProductVersion;
                    }

                    // Set the exported form into ExportedForm.
                    Model.Forms.ExportedForm exportedForm = new Model.Forms.ExportedForm();

                    // Serialization comes after every token removal and the DBVersion change, so
                    // the XML reflects them. Moving this line earlier would export the tokens that
                    // were meant to be removed.
                    exportedForm.Xml = Model.Forms.FormFactory.ConvertFormToXml(form);
                    exportedForm.FormIdentity = form.FormIdentity;

                    // The form is recorded in the output and in formInfo.Forms only after its XML
                    // is built. If any earlier step throws, the form is not marked as exported.
                    exportedFormInfo.ExportedForms.Add(exportedForm);
                    formInfo.Forms.Add(formIdentity);

                    // During check-in, images, form info XML and associations are all skipped.
                    // newFormAssociations then stays empty, so only the requested forms are
                    // exported and no recursion happens.
                    if (!isSourceControlCheckin)
                    {
                        // The condition amounts to: either not an SPA export, or an SPA export
                        // whose package type is MultiSite.
                        if (!formExportOptions.IsSpaExport || (formExportOptions.IsSpaExport && formExportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.MultiSite))
                        {
                            // Image references are added to exportedFormInfo, which every
                            // recursive call shares. Images from associated forms therefore end up
                            // in the same two collections.
                            GetImageInfoFromForm(form, exportedFormInfo);

                            UpdateFormInfoXmlData(form, formExportOptions);

                            // Getting the list of associated forms.
                            GetAssociatedForms(form, newFormAssociations, formExportOptions.ExportHeader);
                        }
                    }
                }
            }

            // Each recursion level exports the associations found by the level above. The
            // recursion stops when a pass finds no new associated forms.
            if (newFormAssociations.Count > 0)
            {
                FormIdentityCollection associatedFormIdentityCollection = new FormIdentityCollection();

                foreach (Model.Forms.FormIdentity associatedFormIdentity in newFormAssociations)
                {
                    // For SPA exports, associations are filtered by Id against the forms already
                    // in the SPA package helper; for other exports, they are filtered against
                    // formInfo.Forms. Either way, the Id check at the top of the loop still skips
                    // forms exported earlier.
                    if (formExportOptions.IsSpaExport)
                    {
                        if (formExportOptions.SpaPackageExportHelper.Forms.Find(x => x.FormIdentity.Id == associatedFormIdentity.Id) == null)
                        {
                            // AddUniqueForm is used so that one form referenced from several
                            // places in this batch is queued through the same call as the others.
                            associatedFormIdentityCollection.AddUniqueForm(associatedFormIdentity);
                        }
                    }
                    else if (formInfo.Forms.FindForm(associatedFormIdentity) == null)
                    {
                        associatedFormIdentityCollection.AddUniqueForm(associatedFormIdentity);
                    }
                }

                // The same options, output object and template flag are passed on. In a template
                // export, associated forms are therefore also read as templates by Id.
                InternalExportForms(associatedFormIdentityCollection, formExportOptions, exportedFormInfo, isFormTemplateExport);
            }
        }

        /// <summary>
        /// Method to fetch images from table columns.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="tableColumnControls">
        /// A collection of table columns.
        /// </param>
        private void GetImagesInfoFromTableColumnControls(Model.Forms.ExportedFormInfo exportedFormInfo, List<TableControlColumn> tableColumnControls)
        {
            // Each column is routed by its LoadFromStore flag: store images go to
            // ImageAssetsCollection and others go to ImagePathCollection. Unlike the other
            // helpers, there is no null or empty check, so a column's ImagePath is passed on
            // whatever its value.
            foreach (TableControlColumn tableColumn in tableColumnControls)
            {
                if (tableColumn.LoadFromStore)
                {
                    exportedFormInfo.ImageAssetsCollection.AddUniqueString(tableColumn.ImagePath);
                }
                else
                {
                    exportedFormInfo.ImagePathCollection.AddUniqueString(tableColumn.ImagePath);
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Button controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="buttonControls">
        /// The Button controls.
        /// </param>
        private void GetImagesInfoFromButtonControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection buttonControls)
        {
            foreach (var control in buttonControls)
            {
                // The pattern match skips entries that are not ButtonControl, so a mixed
                // collection can be passed. A button with a null or empty ImagePath adds nothing.
                if (control is ButtonControl buttonControl && !string.IsNullOrEmpty(buttonControl.ImagePath))
                {
                    // A store image is recorded as an asset name and any other image as a path,
                    // the same split used by every helper here.
                    if (buttonControl.LoadFromStore)
                    {
                        exportedFormInfo.ImageAssetsCollection.AddUniqueString(buttonControl.ImagePath);
                    }
                    else
                    {
                        exportedFormInfo.ImagePathCollection.AddUniqueString(buttonControl.ImagePath);
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Tile controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="tileControls">
        /// The Tile controls.
        /// </param>
        private void GetImagesInfoFromTileControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection tileControls)
        {
            foreach (var control in tileControls)
            {
                // Tile images go to ImageAssetsCollection without any LoadFromStore check; a tile
                // with an empty ImageSource adds nothing.
                if (control is TileControl tileControl && !string.IsNullOrEmpty(tileControl.ImageSource))
                {
                    exportedFormInfo.ImageAssetsCollection.AddUniqueString(tileControl.ImageSource);
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Touch Tile controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="tileControls">
        /// The Touch Tile controls.
        /// </param>
        private void GetImagesInfoFromTouchTileControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection tileControls)
        {
            foreach (var control in tileControls)
            {
                // This follows the same rule as the tile helper but matches the mobile
                // TouchTileControl type. Entries of any other type, including desktop TileControl,
                // are ignored.
                if (control is Model.Forms.Controls.MobileControls.TouchTileControl tileControl && !string.IsNullOrEmpty(tileControl.ImageSource))
                {
                    exportedFormInfo.ImageAssetsCollection.AddUniqueString(tileControl.ImageSource);
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Custom Action Button controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="buttonControls">
        /// The Custom Action Button controls.
        /// </param>
        private void GetImagesInfoFromCustomActionButtonControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection buttonControls)
        {
            foreach (var result in buttonControls)
            {
                // The icon's Name is the recorded reference, routed by LoadImageFromStore. A null
                // Icon or a blank Name adds nothing.
                if (result is CustomActionButton customActionButton && customActionButton.Icon != null && !string.IsNullOrWhiteSpace(customActionButton.Icon.Name))
                {
                    if (customActionButton.LoadImageFromStore)
                    {
                        exportedFormInfo.ImageAssetsCollection.AddUniqueString(customActionButton.Icon.Name);
                    }
                    else
                    {
                        exportedFormInfo.ImagePathCollection.AddUniqueString(customActionButton.Icon.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from ToolBar controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="form">
        /// The form containing ToolBar controls.
        /// </param>
        private void GetImagesInfoFromToolBarControls(Model.Forms.ExportedFormInfo exportedFormInfo, Model.Forms.Form form)
        {
            // Controls are read from the form itself rather than from a passed collection, and
            // both ToolBar and WebToolBar types are combined into one list.
            List<FormControl> toolBarControls = form.GetFormControlsBasedOnType(FormControlType.ToolBar);

            toolBarControls.AddRange(form.GetFormControlsBasedOnType(FormControlType.WebToolBar));

            foreach (FormControl toolbarControl in toolBarControls)
            {
                // The direct cast throws InvalidCastException for any control of either type that
                // is not a ToolBarControl. Items are taken from GetAllToolBarControlItems, not
                // from a top-level list.
                foreach (ToolBarControlItem item in ((ToolBarControl)toolbarControl).GetAllToolBarControlItems())
                {
                    // Only non-blank images that are flagged LoadFromStore are recorded. A toolbar
                    // item with a non-store image adds nothing to ImagePathCollection.
                    if (!string.IsNullOrWhiteSpace(item.ImagePath) && item.LoadFromStore)
                    {
                        exportedFormInfo.ImageAssetsCollection.AddUniqueString(item.ImagePath);
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Image controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="imageControls">
        /// A collection of Image controls.
        /// </param>
        private void GetImagesInfoFromImageControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection imageControls)
        {
            foreach (var result in imageControls)
            {
                if (result is ImageControl imageControl)
                {
                    // With MultipleImages set, each ImageSettings entry is routed by its own
                    // LoadFromStore flag, and the control's single ImageSource is not read. For
                    // example, settings "a.png" (store) and "b.png" (not store) put "a.png" into
                    // assets and "b.png" into paths.
                    if (imageControl.MultipleImages)
                    {
                        foreach (var imageSetting in imageControl.ImageSettings)
                        {
                            if (!string.IsNullOrEmpty(imageSetting.ImageSource))
                            {
                                if (imageSetting.LoadFromStore)
                                {
                                    exportedFormInfo.ImageAssetsCollection.AddUniqueString(imageSetting.ImageSource);
                                }
                                else
                                {
                                    exportedFormInfo.ImagePathCollection.AddUniqueString(imageSetting.ImageSource);
                                }
                            }
                        }
                    }
                    else if (imageControl != null && !string.IsNullOrEmpty(imageControl.ImageSource))
                    {
                        if (imageControl.LoadFromStore)
                        {
                            exportedFormInfo.ImageAssetsCollection.AddUniqueString(imageControl.ImageSource);
                        }
                        else
                        {
                            exportedFormInfo.ImagePathCollection.AddUniqueString(imageControl.ImageSource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from DocumentViewer controls.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="documentViewerControls">
        /// A collection of DocumentViewer controls.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void GetImagesInfoFromDocumentViewerControls(Model.Forms.ExportedFormInfo exportedFormInfo, FormControlCollection documentViewerControls)
        {
            // Each viewer button image is gathered only when its Show or Draw flag is set. An
            // image configured for a hidden button is therefore not exported, even if its source
            // is filled in.
            foreach (var result in documentViewerControls)
            {
                if (result is DocumentViewerControl documentViewerControl)
                {
                    // Every block below has the same shape: check the visibility flag, require a
                    // non-null image object with a non-blank ImageSource, and then route it by
                    // that image's own LoadFromStore flag.
                    if (documentViewerControl.ShowScan)
                    {
                        if (documentViewerControl.ScanImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ScanImage.ImageSource))
                        {
                            if (documentViewerControl.ScanImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ScanImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ScanImage.ImageSource);
                            }
                        }
                    }

                    // The file upload image is checked independently of the scan image; a viewer
                    // can contribute both, either one, or neither.
                    if (documentViewerControl.ShowFileUpload)
                    {
                        if (documentViewerControl.FileUploadImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.FileUploadImage.ImageSource))
                        {
                            if (documentViewerControl.FileUploadImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.FileUploadImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.FileUploadImage.ImageSource);
                            }
                        }
                    }

                    // The page navigation images (previous and next) each depend on their own
                    // flag, not on a shared paging setting.
                    if (documentViewerControl.ShowPreviousPage)
                    {
                        if (documentViewerControl.PreviousImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.PreviousImage.ImageSource))
                        {
                            if (documentViewerControl.PreviousImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.PreviousImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.PreviousImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowNextPage)
                    {
                        if (documentViewerControl.NextImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.NextImage.ImageSource))
                        {
                            if (documentViewerControl.NextImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.NextImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.NextImage.ImageSource);
                            }
                        }
                    }

                    // The zoom and fit images, from zoom in through fit to width, are each gated
                    // by their own Show flag.
                    if (documentViewerControl.ShowZoomIn)
                    {
                        if (documentViewerControl.ZoomInImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ZoomInImage.ImageSource))
                        {
                            if (documentViewerControl.ZoomInImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ZoomInImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ZoomInImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowZoomOut)
                    {
                        if (documentViewerControl.ZoomOutImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ZoomOutImage.ImageSource))
                        {
                            if (documentViewerControl.ZoomOutImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ZoomOutImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ZoomOutImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowBestFit)
                    {
                        if (documentViewerControl.BestFitImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.BestFitImage.ImageSource))
                        {
                            if (documentViewerControl.BestFitImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.BestFitImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.BestFitImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowFullSize)
                    {
                        if (documentViewerControl.FullSizeImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.FullSizeImage.ImageSource))
                        {
                            if (documentViewerControl.FullSizeImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.FullSizeImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.FullSizeImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowFitToWidth)
                    {
                        if (documentViewerControl.FitToWidthImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.FitToWidthImage.ImageSource))
                        {
                            if (documentViewerControl.FitToWidthImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.FitToWidthImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.FitToWidthImage.ImageSource);
                            }
                        }
                    }

                    // The annotation images use the Draw flags rather than the Show flags to
                    // decide whether their image is recorded.
                    if (documentViewerControl.DrawHighlight)
                    {
                        if (documentViewerControl.HighlightImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.HighlightImage.ImageSource))
                        {
                            if (documentViewerControl.HighlightImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.HighlightImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.HighlightImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.DrawLine)
                    {
                        if (documentViewerControl.LineImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.LineImage.ImageSource))
                        {
                            if (documentViewerControl.LineImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.LineImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.LineImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.DrawFreehand)
                    {
                        if (documentViewerControl.FreehandImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.FreehandImage.ImageSource))
                        {
                            if (documentViewerControl.FreehandImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.FreehandImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.FreehandImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.DrawRedaction)
                    {
                        if (documentViewerControl.RedactionImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.RedactionImage.ImageSource))
                        {
                            if (documentViewerControl.RedactionImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.RedactionImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.RedactionImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.DrawText)
                    {
                        if (documentViewerControl.TextImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.TextImage.ImageSource))
                        {
                            if (documentViewerControl.TextImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.TextImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.TextImage.ImageSource);
                            }
                        }
                    }

                    // Import to existing and scan to existing are separate flags from plain
                    // scanning, so each contributes its own image.
                    if (documentViewerControl.ShowImportToExisting)
                    {
                        if (documentViewerControl.ImportExistingImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ImportExistingImage.ImageSource))
                        {
                            if (documentViewerControl.ImportExistingImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ImportExistingImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ImportExistingImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowSave)
                    {
                        if (documentViewerControl.SaveImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.SaveImage.ImageSource))
                        {
                            if (documentViewerControl.SaveImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.SaveImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.SaveImage.ImageSource);
                            }
                        }
                    }

                    // The scanner selection and start scan images are gated separately from
                    // ShowScan, which covers only ScanImage.
                    if (documentViewerControl.ShowSelectScanner)
                    {
                        if (documentViewerControl.SelectScannerImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.SelectScannerImage.ImageSource))
                        {
                            if (documentViewerControl.SelectScannerImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.SelectScannerImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.SelectScannerImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowStartScan)
                    {
                        if (documentViewerControl.StartScanImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.StartScanImage.ImageSource))
                        {
                            if (documentViewerControl.StartScanImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.StartScanImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.StartScanImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowScanToExisting)
                    {
                        if (documentViewerControl.ScanExistingImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ScanExistingImage.ImageSource))
                        {
                            if (documentViewerControl.ScanExistingImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ScanExistingImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ScanExistingImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowDelete)
                    {
                        if (documentViewerControl.DeletePageImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.DeletePageImage.ImageSource))
                        {
                            if (documentViewerControl.DeletePageImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.DeletePageImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.DeletePageImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowPageUp)
                    {
                        if (documentViewerControl.PageUpImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.PageUpImage.ImageSource))
                        {
                            if (documentViewerControl.PageUpImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.PageUpImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.PageUpImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowPageDown)
                    {
                        if (documentViewerControl.PageDownImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.PageDownImage.ImageSource))
                        {
                            if (documentViewerControl.PageDownImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.PageDownImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.PageDownImage.ImageSource);
                            }
                        }
                    }

                    if (documentViewerControl.ShowHelp)
                    {
                        if (documentViewerControl.HelpImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.HelpImage.ImageSource))
                        {
                            if (documentViewerControl.HelpImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.HelpImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.HelpImage.ImageSource);
                            }
                        }
                    }

                    // The clear highlight zone image is gated by ShowClearHighlightZone, not by
                    // DrawHighlight, so either highlight image can be exported without the other.
                    if (documentViewerControl.ShowClearHighlightZone)
                    {
                        if (documentViewerControl.ClearHighlightZoneImage != null && !string.IsNullOrWhiteSpace(documentViewerControl.ClearHighlightZoneImage.ImageSource))
                        {
                            if (documentViewerControl.ClearHighlightZoneImage.LoadFromStore)
                            {
                                exportedFormInfo.ImageAssetsCollection.AddUniqueString(documentViewerControl.ClearHighlightZoneImage.ImageSource);
                            }
                            else
                            {
                                exportedFormInfo.ImagePathCollection.AddUniqueString(documentViewerControl.ClearHighlightZoneImage.ImageSource);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Cells.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="formCells">
        /// A collection of cells.
        /// </param>
        private void GetCellBackgroundImages(Model.Forms.CellCollection formCells, Model.Forms.ExportedFormInfo exportedFormInfo)
        {
            foreach (Model.Forms.Cell cell in formCells)
            {
                // Null cells and cells without BackgroundSettings are skipped, and a background
                // image counts only when UseBackgroundImage is true.
                if (cell != null && cell.BackgroundSettings != null && cell.BackgroundSettings.UseBackgroundImage)
                {
                    // In store mode, the store source's Name is preferred and goes to assets. If
                    // the store source is null or its Name is blank, ImageSource is used instead
                    // and goes to paths. For example, ImageStoreSource null with ImageSource
                    // "bg.png" adds "bg.png" to ImagePathCollection.
                    if (cell.BackgroundSettings.LoadImageFromStore)
                    {
                        if (cell.BackgroundSettings.ImageStoreSource != null && !string.IsNullOrWhiteSpace(cell.BackgroundSettings.ImageStoreSource.Name))
                        {
                            exportedFormInfo.ImageAssetsCollection.AddUniqueString(cell.BackgroundSettings.ImageStoreSource.Name);
                        }
                        else if (!string.IsNullOrWhiteSpace(cell.BackgroundSettings.ImageSource))
                        {
                            exportedFormInfo.ImagePathCollection.AddUniqueString(cell.BackgroundSettings.ImageSource);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(cell.BackgroundSettings.ImageSource))
                    {
                        // In non-store mode only ImageSource is read, and a blank value adds
                        // nothing.
                        exportedFormInfo.ImagePathCollection.AddUniqueString(cell.BackgroundSettings.ImageSource);
                    }
                }
            }
        }

        /// <summary>
        /// Method to fetch images from Form Background.
        /// </summary>
        /// <param name="exportedFormInfo">
        /// Exported form info to which the images needs to be added.
        /// </param>
        /// <param name="form">
        /// The form whose background image is fetched.
        /// </param>
        private void GetFormBackgroundImage(Model.Forms.Form form, Model.Forms.ExportedFormInfo exportedFormInfo)
        {
            // This applies the same store-first-then-path rule as the cell backgrounds to the
            // form's own background; the form itself must not be null.
            if (form.BackgroundSettings != null && form.BackgroundSettings != null && form.BackgroundSettings.UseBackgroundImage)
            {
                // In store mode, a blank store name falls back to ImageSource as a path, so one
                // form contributes at most one background reference.
                if (form.BackgroundSettings.LoadImageFromStore)
                {
                    if (form.BackgroundSettings.ImageStoreSource != null && !string.IsNullOrWhiteSpace(form.BackgroundSettings.ImageStoreSource.Name))
                    {
                        exportedFormInfo.ImageAssetsCollection.AddUniqueString(form.BackgroundSettings.ImageStoreSource.Name);
                    }
                    else if (!string.IsNullOrWhiteSpace(form.BackgroundSettings.ImageSource))
                    {
                        exportedFormInfo.ImagePathCollection.AddUniqueString(form.BackgroundSettings.ImageSource);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(form.BackgroundSettings.ImageSource))
                {
                    exportedFormInfo.ImagePathCollection.AddUniqueString(form.BackgroundSettings.ImageSource);
                }
            }
        }
    }
}
