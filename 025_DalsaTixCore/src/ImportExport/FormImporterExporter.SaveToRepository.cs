/*
 * Prepares a form object for storage and writes it through a FormWriter, either as a form template
 * or as an ordinary form. SaveFormToRepository first settles the form's LockedBy value. It then
 * runs a chain of upgrade steps, each gated on how the form's database version tag compares with a
 * fixed product version, and clears the locks on the form's variants before saving. When the
 * server allows solution rollback and a rollback log is supplied, the saved form or template and
 * its variants are recorded in the log as new items. The remaining private helpers parse dotted
 * version strings, mark default static list items, make capture controls read-only, turn touch
 * list overlay buttons into swipe buttons and update primary buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Processes;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Upgrade.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Parent Class for form importing / exporting
    /// </summary>
    public partial class FormImporterExporter
    {
        /// <summary>
        /// Saves the form.
        /// </summary>
        /// <param name="formWriter">The form writer.</param>
        /// <param name="form">The form.</param>
        /// <param name="isFormTemplate">if set to <c>true</c> [is form template].</param>
        /// <param name="isSourceControlCheckout">if set to <c>true</c> [is source control checkout].</param>
        /// <param name="rollbackLog">The rollback log.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        private void SaveFormToRepository(FormWriter formWriter, DalsaTix.Core.Model.Forms.Form form, bool isFormTemplate, bool isSourceControlCheckout, RollbackLog rollbackLog)
        {
            // Read once, before any work, so that the rollback decision at the end uses the server
            // setting as it stood when the save began.
            bool rollback = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            // Captured before the null check and before the variant locks are cleared; the
            // rollback loop near the end iterates this collection to record each variant's
            // identity.
            FormVariantCollection formVariant = form.FormVariants;
            if (form != null)
            {
                // A caller may pass null to have a fresh writer created for this single save.
                if (formWriter == null)
                {
                    formWriter = new FormWriter();
                }

                UpdateFormCategoryIfCategoryDoesNotExists(form);

                // LockedBy is decided on one of three paths: the class's own resource on checkout,
                // the source-control checkout owner, or the form's current lock from the form
                // reader.
                if (isSourceControlCheckout)
                {
                    // During source control checkout inserting the lockedby to form table 
                    form.LockedBy = resource;
                }
                else
                {
                    // In case of source control ignore the checked out resource due 
                    // to the source control with checked out item locked by should not 
                    // be available in repository
                    if (GlobalSettings.isSourceControlEnabled)
                    {
                        // Only the form's Id is set on the lookup model, so the checkout owner is
                        // found by item Id alone.
                        SourceControlItemIdentity model = new SourceControlItemIdentity();
                        model.Id = form.FormIdentity.Id;
                        SourceControlReader sourceControlReader = new SourceControlReader();
                        ResourceIdentity resourceDetails = sourceControlReader.GetItemCheckedOutToResourceDetails(model);
                        // Assigned as returned, so when nothing is checked out the form's LockedBy
                        // becomes whatever the reader reports for that case.
                        form.LockedBy = resourceDetails;
                    }
                    else
                    {
                        ResourceIdentity resResource = new FormReader().IsFormLocked(form.FormIdentity);
                        // A lock whose resource has a null or empty Id counts as no lock. For
                        // example, an identity with Id "" yields null rather than an empty
                        // resource.
                        form.LockedBy = resResource != null && !string.IsNullOrEmpty(resResource.Id) ? resResource : null;
                    }
                }

                // To upgrade legacy forms
                char[] charSeparator = new char[] { '.' };
                // The form's raw DBVersion is reduced to a major/minor tag here. Every
                // version-gated upgrade below compares against the product version derived from
                // this tag.
                string currentDatabaseTagVersion = new ProcessReader().GetMajorMinorDBVersion(form.DBVersion);
                ProductVersionInfo currentProductVersion = DBHelper.GetProductVersionInfo(currentDatabaseTagVersion);

                // This branch runs only when the tag equals 7.2 exactly. The else-if below covers
                // every tag greater than 7.2, so a form at 7.2 takes this path and never gets the
                // rotate-pages update.
                if (currentProductVersion.Compare(new ProductVersionInfo(7, 2)) == ProductVersionComparisonResult.Equal)
                {
                    // For forms prior to START 7.2, set the form allow by default check because of the Anyone Role.
                    if (form.Resources != null && form.Resources.Count > 0)
                    {
                        // A form with at least one assigned resource is never opened to anyone.
                        // Without resources, AllowAnyone copies AllowByDefault, so a form with no
                        // resources and AllowByDefault true ends up with AllowAnyone true.
                        form.AllowAnyone = false;
                    }
                    else
                    {
                        form.AllowAnyone = form.AllowByDefault ? true : false;
                    }

                    // The mobile and tablet variants follow the same resource rule as the main
                    // form, each judged by its own Resources and AllowByDefault.
                    if (form.MobileForm != null)
                    {
                        if (form.MobileForm.Resources != null && form.MobileForm.Resources.Count > 0)
                        {
                            form.MobileForm.AllowAnyone = false;
                        }
                        else
                        {
                            form.MobileForm.AllowAnyone = form.MobileForm.AllowByDefault ? true : false;
                        }
                    }

                    if (form.TabletForm != null)
                    {
                        if (form.TabletForm.Resources != null && form.TabletForm.Resources.Count > 0)
                        {
                            form.TabletForm.AllowAnyone = false;
                        }
                        else
                        {
                            form.TabletForm.AllowAnyone = form.TabletForm.AllowByDefault ? true : false;
                        }
                    }

                    // for cnj and activity forms, change events for undo actions, if previously there were more actions for undo related events or no actions at all
                    if (Enums.IsCaptureCNJOrActivityForm(form.FormType))
                    {
                        // The builder comes from the factory keyed on form type, so the
                        // undo-action update is specific to that type's builder.
                        FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                        builderFormTemp.UpdateCaptureFormActionsForOldForms(form);

                        // add rule(auto show complete activity for task/email task, decision forms) to existing caseworker forms in 7.2 upgrade
                        if (formInfo.ProductDatabaseVersion != null)
                        {
                            // Empty segments are dropped, so "7.2..1" splits into three parts
                            // rather than four. ProductVersionInfoDetails needs at least four
                            // parts.
                            string[] formversionsplit = formInfo.ProductDatabaseVersion.Split(charSeparator, StringSplitOptions.RemoveEmptyEntries);
                            if (formversionsplit != null)
                            {
                                ProductVersionInfo databaseInfo = this.ProductVersionInfoDetails(formversionsplit);
                                // The parsed database version and the same builder are passed on,
                                // so the added show-complete-activity rule is decided by both the
                                // form type and the exported product version.
                                importExportHelper.AddShowCompleteActivityDetails(databaseInfo, form, builderFormTemp);
                            }
                        }
                    }
                    else
                    {
                        // for CEF forms update the default column attributes of WorkQueueControl and JobListControl, Toolbars in Touch Forms
                        FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                        // For form types that are not capture CNJ or activity forms, three
                        // defaults are refreshed in turn: work queue columns, job list columns and
                        // touch form toolbars.
                        builderFormTemp.UpdateWorkQueueColumnDefaults(form);
                        builderFormTemp.UpdateJobListColumnDefaults(form);
                        builderFormTemp.UpdateTouchFormToolBars(form);
                    }
                }
                else if (currentProductVersion.Compare(new ProductVersionInfo(7, 2)) == ProductVersionComparisonResult.Greater)
                {
                    // Runs for every tag greater than 7.2, in addition to any exact-version block
                    // below that also matches.
                    FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                    builderFormTemp.UpdateCaptureControlRotatePagesAction(form);
                }

                // While importing forms from 7.2 and below, set the control layout properly, generate unique guid for form controls,
                // and swap startup events if it exists in old order (StartupSwapFormControlEventsIfExistsInOldOrder)
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) && currentProductVersion.Compare(new ProductVersionInfo(7, 3)) == ProductVersionComparisonResult.Equal)
                {
                    // Set the control layout properly to auto resize to fit content
                    importExportHelper.SetControlLayoutForLowerVersions(form);

                    // Generate unique guid for form controls
                    importExportHelper.RegenerateControlIds(form);
                }

                // While importing forms from 7.3 and below, add location bar based on the flag and
                // default values for cell
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion)
                    && currentProductVersion.Compare(new ProductVersionInfo(7, 4)) == ProductVersionComparisonResult.Equal)
                {
                    FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                    builderFormTemp.UpdateFormCellDefaults(form);
                }

                // While importing forms from 7.4 and below, set default properties to source file toolbar gettings
                // commands in thin client forms
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 5)) == ProductVersionComparisonResult.Equal)
                {
                    this.UpdateGetSourceFileToolbarCommandForThinClientForm(form);
                }

                // While importing forms from 7.5 and below, consider DocumentViewer control for single region form
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 6)) == ProductVersionComparisonResult.Equal)
                {
                    this.UpdateDocumentViewerControls(form);
                }

                // While importing forms from 7.6 and below, set the default value for ZoomMode and
                // Adding Zoom menu item to ToolBarGetSourceFiles
                bool inkAnnotationEnabled = false;
                // The same chart update is made for three versions with different ink flags. Tag
                // 7.7 passes false, while 7.8 and 7.9 set the flag to true before calling.
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 7)) == ProductVersionComparisonResult.Equal)
                {
                    FormBuilderFactory.CreateFormBuilder(form.FormType).UpdateChartControlDefaults(form, inkAnnotationEnabled);
                }

                // While importing the forms from 7.8 and below, make the visibility of ink area to true
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 8)) == ProductVersionComparisonResult.Equal)
                {
                    // The flag is a local that starts false for every call, so setting it here
                    // affects only this block and the 7.9 block.
                    inkAnnotationEnabled = true;
                    FormBuilderFactory.CreateFormBuilder(form.FormType).UpdateChartControlDefaults(form, inkAnnotationEnabled);
                }

                // While importing the forms from 7.9 and below, Add AfterSplitDocument event to Capture
                // document splitting forms and Add Document Types control to Capture forms
                // Individual output file name for chart control
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 9)) == ProductVersionComparisonResult.Equal)
                {
                    // One builder serves both steps, so the AfterSplitDocument event is added
                    // before the chart defaults are refreshed with ink enabled.
                    FormBuilder anotherBuilderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                    anotherBuilderFormTemp.UpdateCaptureFormsWithAfterSplitDocumentEvent(form);
                    inkAnnotationEnabled = true;
                    anotherBuilderFormTemp.UpdateChartControlDefaults(form, inkAnnotationEnabled);
                }

                // While importing the forms from 7.10 and below add JobListAction control to capture forms
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(7, 10)) == ProductVersionComparisonResult.Equal)
                {
                    FormBuilder anotherBuilderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                    anotherBuilderFormTemp.UpdateJobListActionDefaults(form);
                }

                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                     currentProductVersion.Compare(new ProductVersionInfo(7, 11)) == ProductVersionComparisonResult.Equal)
                {
                    FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                    builderFormTemp.UpdateCaptureFormsWithUploadCompleteEvent(form);
                    // Every DocumentViewerControl found on the form has ShowPrint turned off. The
                    // cast assumes that every control returned for this type is a
                    // DocumentViewerControl.
                    form.GetFormControlsBasedOnType(FormControlType.DocumentViewerControl).ForEach(x => ((DocumentViewerControl)x).ShowPrint = false);
                }

                // This check uses the product database version from formInfo, not the form's own
                // DBVersion tag. It re-applies the old-form capture actions that are not added
                // when a form exported at 7.3.0 is imported.
                if (formInfo.ProductDatabaseVersion != null)
                {
                    string[] formversionsplit = formInfo.ProductDatabaseVersion.Split(charSeparator, StringSplitOptions.RemoveEmptyEntries);
                    if (formversionsplit != null)
                    {
                        ProductVersionInfo databaseInfo = ProductVersionInfoDetails(formversionsplit);

                        // When Non-CNJ form is exported from 7.3 and imported to 7.4, DiplayCheckedout rule is not getting added to the table
                        // Since CanBeRejected setting flag is being updated during capture builder constructor, DiplayCheckedout rule need manual updation here.
                        if (databaseInfo.Major == 7 && databaseInfo.Minor == 3 && databaseInfo.Build == 0 && Enums.IsCaptureCNJOrActivityForm(form.FormType))
                        {
                            FormBuilder builderFormTemp = FormBuilderFactory.CreateFormBuilder(form.FormType);
                            builderFormTemp.UpdateCaptureFormActionsForOldForms(form);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(8, 0)) == ProductVersionComparisonResult.Equal)
                {
                    // The primary button update runs before the refreshed event is added, and both
                    // act on the form in place.
                    UpdatePrimaryButtonControl(form);
                    FormBuilderFactory.CreateFormBuilder(form.FormType).UpdateFormsWithRefreshedEvent(form);
                }

                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                        currentProductVersion.Compare(new ProductVersionInfo(8, 0, 1)) == ProductVersionComparisonResult.Equal)
                {
                    // A plain FormBuilder is used here rather than the factory, so the update does
                    // not depend on form type.
                    var formBuilder = new FormBuilder();
                    formBuilder.UpdateGenerativeAIChatControlsOfAllForms(form);
                }

                // While importing the forms from 2025.1 and below, show the toolbar in Document Viewer Control
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(2025, 1, 0)) == ProductVersionComparisonResult.Equal)
                {
                    var formBuilder = new FormBuilder();
                    // The main form is always updated. The mobile and tablet variants are updated
                    // only when they exist and are not touch-enabled.
                    formBuilder.UpdateDocumentViewerControls(form, true);
                    if(form.MobileForm != null && !form.MobileForm.TouchEnabled)
                    {
                        formBuilder.UpdateDocumentViewerControls(form.MobileForm, true);
                    }
                    if(form.TabletForm != null && !form.TabletForm.TouchEnabled)
                    {
                        formBuilder.UpdateDocumentViewerControls(form.TabletForm, true);
                    }
                }

                // While importing the forms from 2026.1 and below, Add LassoDrawn event to Capture forms
                if (!string.IsNullOrEmpty(currentDatabaseTagVersion) &&
                    currentProductVersion.Compare(new ProductVersionInfo(2026, 1, 0)) == ProductVersionComparisonResult.Equal)
                {
                    var formBuilder = new FormBuilder();
                    // A plain FormBuilder adds the LassoDrawn event, so the choice of which forms
                    // to update rests inside that method and not on a type-specific builder.
                    formBuilder.UpdateCaptureFormsWithLassoDrawnEvent(form);
                }

                // Removing locked by information in form variants
                this.RemoveFormVariantsLockedBy(form);

                // A template is saved through its own writer call. Its identity, category,
                // last-modified details, lock and touch flag are copied from the form, and the
                // whole form is stored as its FormData.
                if (isFormTemplate)
                {
                    FormTemplate formTemplate = new FormTemplate();

                    formTemplate.Identity = new FormTemplateIdentity();
                    formTemplate.Identity.Id = form.FormIdentity.Id;
                    formTemplate.Identity.Name = form.FormIdentity.Name;
                    formTemplate.Identity.Version = form.FormIdentity.Version;
                    // Only the category Id is carried over; the name is left empty.
                    formTemplate.Category = new CategoryIdentity(form.CategoryId, string.Empty);
                    formTemplate.LastModifiedBy = new ResourceIdentity();
                    formTemplate.LastModifiedBy.Id = form.LastModifiedByUser;
                    formTemplate.LastModifiedBy.Name = form.LastModifiedByUserName;
                    formTemplate.LastModifiedDate = form.LastModifiedDateTime;
                    formTemplate.LockedBy = form.LockedBy;
                    formTemplate.FormData = form;
                    formTemplate.TouchEnabled = form.TouchEnabled;

                    formWriter.SaveFormTemplate(formTemplate, true);
                }
                else
                {
                    formWriter.AddForm(form, true);
                }

                // Adding form to rollback information
                if (rollback && rollbackLog != null)
                {
                    // The log's new-item set is initialised before anything is added to it.
                    rollbackLog.InitializeNewItems();

                    // Templates are logged as a single template identity without variants.
                    // Ordinary forms log the form identity and then one summary per variant.
                    if (isFormTemplate)
                    {
                        FormTemplateIdentity templateIdentity = new FormTemplateIdentity();
                        templateIdentity.Id = form.FormIdentity.Id;
                        templateIdentity.Name = form.FormIdentity.Name;
                        templateIdentity.Version = form.FormIdentity.Version;
                        rollbackLog.NewItems.AddUniqueFormTemplate(templateIdentity);
                    }
                    else
                    {
                        rollbackLog.NewItems.AddUniqueForm(form.FormIdentity);

                        foreach (Model.Forms.FormVariants.FormVariant formVariantIdentity in formVariant)
                        {
                            // Each summary pairs the variant's identity with its form identity.
                            // AddUniqueFormVariant is used, so the same pair is meant to be
                            // recorded only once.
                            var varaintIdentity = new Model.Forms.FormVariants.FormVariantSummary()
                            {
                                VariantIdentity = formVariantIdentity.VariantIdentity,
                                FormIdentity = formVariantIdentity.FormIdentity
                            };
                            rollbackLog.NewItems.AddUniqueFormVariant(varaintIdentity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Meethod to remove locked by information in form variant
        /// </summary>
        /// <param name="form">form as input parameter</param>
        private void RemoveFormVariantsLockedBy(Model.Forms.Form form)
        {
            // Does nothing when the form has no variant collection or an empty one. Otherwise
            // every variant's lock is cleared in place before the form is written.
            if (form.FormVariants != null && form.FormVariants.Count() > 0)
            {
                form.FormVariants.ForEach(variant =>
                {
                    variant.LockedBy = null;
                });
            }
        }

        /// <summary>
        /// ProductVersionInfoDetails
        /// </summary>
        /// <param name="formversionsplit">form version split</param>
        /// <returns>productinfo details</returns>
        private ProductVersionInfo ProductVersionInfoDetails(string[] formversionsplit)
        {
            // Returns a default ProductVersionInfo when the array is null.
            ProductVersionInfo productInfo = new ProductVersionInfo();
            if (formversionsplit != null)
            {
                // Expects at least four numeric parts. For example, {"7","3","0","12"} gives Major
                // 7, Minor 3, Build 0, Revision 12. Fewer parts throw IndexOutOfRangeException,
                // and non-numeric text throws FormatException.
                productInfo.Major = Convert.ToInt32(formversionsplit[0], CultureInfo.InvariantCulture);
                productInfo.Minor = Convert.ToInt32(formversionsplit[1], CultureInfo.InvariantCulture);
                productInfo.Build = Convert.ToInt32(formversionsplit[2], CultureInfo.InvariantCulture);
                productInfo.Revision = Convert.ToInt32(formversionsplit[3], CultureInfo.InvariantCulture);
            }

            return productInfo;
        }

        /// <summary>
        /// Update legacy static data list with default indicator in items
        /// </summary>
        private void UpgradeLegacyStaticDataLists()
        {
            // Lists whose DefaultValue is null or empty are skipped, and their items keep their
            // current flags.
            foreach (Model.Lookups.Lookup dataList in formInfo.StaticLists)
            {
                if (!String.IsNullOrEmpty(dataList.DefaultValue))
                {
                    foreach (Model.Entities.ChoiceDataSourceEntity item in dataList.Items)
                    {
                        // Matching ignores case and uses each item's DisplayMember as a string.
                        // The loop stops at the first match, so with a default of "yes" and items
                        // "Yes" then "YES", only "Yes" is flagged.
                        if (String.Equals(dataList.DefaultValue, item.DisplayMember.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            item.IsDefaultValue = true;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the states of the form controls.
        /// </summary>
        /// <param name="form">The form.</param>
        private void UpdateCaptureFormControls(DalsaTix.Core.Model.Forms.Form form)
        {
            // Only the eight case attachment and case text form types listed here are changed. Any
            // other form type is left untouched.
            if (form.FormType == FormType.CaseAttachmentForm ||
                form.FormType == FormType.CaseAttachmentSubmittedView ||
                form.FormType == FormType.CaseAttachmentMultiPageView ||
                form.FormType == FormType.CaseTextEntryForm ||
                form.FormType == FormType.CaseTextSubmittedView ||
                form.FormType == FormType.CaseTextMultiPageView ||
                form.FormType == FormType.CaseAttachmentMobileForm ||
                form.FormType == FormType.CaseAttachmentTabletForm)
            {
                // Text box, date-time, time, currency and number controls anywhere in the form are
                // made read-only; other control types keep their state.
                foreach (FormControl formControl in form.GetAllControlsOfForm().Where(control =>
                    control.ControlType == FormControlType.TextBoxControl ||
                    control.ControlType == FormControlType.DateTimeControl ||
                    control.ControlType == FormControlType.TimeControl ||
                    control.ControlType == FormControlType.CurrencyControl ||
                    control.ControlType == FormControlType.NumberControl))
                {
                    formControl.State = DisplayRuleSetting.Readonly.ToString();
                    if (formControl.ControlType == FormControlType.TextBoxControl)
                    {
                        // Text boxes get an extra upgrade, but only on case text entry and case
                        // text multi-page forms. Case attachment forms just get the read-only
                        // state.
                        if (form.FormType == FormType.CaseTextEntryForm ||
                            form.FormType == FormType.CaseTextMultiPageView)
                        {
                            UpgradeForm upgradeForm = new UpgradeForm();
                            upgradeForm.UpdateCaptureTextBoxControl(formControl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the form controls.
        /// </summary>
        /// <param name="form">The form.</param>
        private void UpdateFormControls(DalsaTix.Core.Model.Forms.Form form)
        {
            // Mobile and tablet variants are handled independently, and either may be absent.
            if (form.MobileForm != null)
            {
                UpdateTouchListControl(form.MobileForm);
            }

            if (form.TabletForm != null)
            {
                UpdateTouchListControl(form.TabletForm);
            }
        }

        /// <summary>
        /// Updates the touch list control.
        /// </summary>
        /// <param name="form">The form.</param>
        private void UpdateTouchListControl(DalsaTix.Core.Model.Forms.Form form)
        {
            // Only touch-enabled forms are converted. A list control changes only when it has both
            // overlay buttons, so a control with just one overlay button is left as it is.
            if (form.TouchEnabled)
            {
                foreach (FormControl formControl in form.GetAllControlsOfForm())
                {
                    TouchListControl touchListControl = formControl as TouchListControl;
                    if (touchListControl != null && touchListControl.OverlayButton1 != null && touchListControl.OverlayButton2 != null)
                    {
                        // Copies the left overlay button's name, Id, state, text, layout and style
                        // into a new touch button with an empty confirmation.
                        TouchButtonControl leftButton = new TouchButtonControl()
                        {
                            Name = touchListControl.OverlayButton1.Name,
                            Id = touchListControl.OverlayButton1.Id,
                            Enabled = touchListControl.OverlayButton1.Enabled,
                            Text = touchListControl.OverlayButton1.Text,
                            TextAlignment = touchListControl.OverlayButton1.TextAlignment,
                            Width = touchListControl.OverlayButton1.Width,
                            State = touchListControl.OverlayButton1.State,
                            Font = touchListControl.OverlayButton1.Font,
                            StyleSource = touchListControl.OverlayButton1.StyleSource,
                            ControlType = FormControlType.TouchButtonControl,
                            Confirmation = new ConfirmationDetails()
                        };
                        // The new button's events must be created before actions are copied,
                        // because the loop below looks for its ControlClicked event.
                        leftButton.CreateEvents();

                        TouchButtonControl rightButton = new TouchButtonControl()
                        {
                            Name = touchListControl.OverlayButton2.Name,
                            Id = touchListControl.OverlayButton2.Id,
                            Enabled = touchListControl.OverlayButton2.Enabled,
                            Text = touchListControl.OverlayButton2.Text,
                            TextAlignment = touchListControl.OverlayButton2.TextAlignment,
                            Width = touchListControl.OverlayButton2.Width,
                            State = touchListControl.OverlayButton2.State,
                            Font = touchListControl.OverlayButton2.Font,
                            StyleSource = touchListControl.OverlayButton2.StyleSource,
                            ControlType = FormControlType.TouchButtonControl,
                            Confirmation = new ConfirmationDetails()
                        };
                        rightButton.CreateEvents();

                        // Events with no actions are skipped. Actions from the left and right
                        // overlay click events are appended to the ControlClicked event of the
                        // matching new button, and are dropped if that event does not exist.
                        foreach (FormEvent formControlEvent in touchListControl.FormControlEvents)
                        {
                            if (formControlEvent.Actions.Count > 0)
                            {
                                if (formControlEvent.EventType == FormEventType.LeftOverlayButtonClicked)
                                {
                                    FormEvent newFormControlEvent = leftButton.FormControlEvents.FirstOrDefault(buttonEvent => buttonEvent.EventType == FormEventType.ControlClicked);
                                    if (newFormControlEvent != null)
                                    {
                                        newFormControlEvent.Actions.AddRange(formControlEvent.Actions);
                                    }
                                }
                                else if (formControlEvent.EventType == FormEventType.RightOverlayButtonClicked)
                                {
                                    FormEvent newFormControlEvent = rightButton.FormControlEvents.FirstOrDefault(buttonEvent => buttonEvent.EventType == FormEventType.ControlClicked);
                                    if (newFormControlEvent != null)
                                    {
                                        newFormControlEvent.Actions.AddRange(formControlEvent.Actions);
                                    }
                                }
                            }
                        }

                        // Both overlay click events are removed after the loop, so the collection
                        // is not changed while it is being iterated.
                        touchListControl.FormControlEvents.Remove(FormEventType.LeftOverlayButtonClicked);
                        touchListControl.FormControlEvents.Remove(FormEventType.RightOverlayButtonClicked);

                        if (touchListControl.SwipeButtons == null)
                        {
                            touchListControl.SwipeButtons = new FormControlCollection();
                        }

                        // The left button is appended before the right one, so the pair keeps its
                        // left-then-right order after any swipe buttons already there.
                        touchListControl.SwipeButtons.Add(leftButton);
                        touchListControl.SwipeButtons.Add(rightButton);

                        // Clearing both overlays means a second run finds no overlay pair and does
                        // not add the buttons again.
                        touchListControl.OverlayButton1 = null;
                        touchListControl.OverlayButton2 = null;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the primary button control.
        /// </summary>
        /// <param name="form">The form.</param>
        private void UpdatePrimaryButtonControl(Model.Forms.Form form)
        {
            // The form is checked with ArgumentValidator before anything is done, and the work is
            // then handed to a new FormBuilder.
            ArgumentValidator.ValidateForNotNull("form", form);

            {
                FormBuilder formBuilder = new FormBuilder();
                formBuilder.UpdatePrimaryButtonControl(form);
            }
        }
    }
}
