/*
 * Builds capture scan activity forms that pair a desktop form with an MFP scan tablet form for
 * each activity in the build data, saves them through the form service and records each saved
 * form's file name against its process activity. GenerateForm drives the flow: it reads each
 * activity's capture settings, creates the form pair with CreateMFPForm, fills it through the
 * inherited CreateTakeActivityForm, optionally merges it into a stored form with IncludeMFPForm,
 * and then saves it. A FormAlreadyExists fault becomes a per-activity result rather than stopping
 * the build. RegenerateForm reloads the activity and settings of a stored form and rebuilds its
 * tablet part. The fields currentActivity, activitySettings and processActivities are working
 * state overwritten on every call, so overlapping calls on one instance would overwrite each
 * other's data.
 */
#pragma warning disable 1709
namespace DalsaTix.Core.Forms
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Users;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;

    /// <summary>
    /// Form object for a scan activity on an MFP device.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Required")]
    public class MFPScanTakeActivityFormBuilder : MFPTakeActivityFormBuilder
    {
        /// <summary>
        /// The build form data.
        /// </summary>
        private BuildTakeActivityFormData buildFormData;

        /// <summary>
        /// The MFP job that is currently being built.
        /// </summary>
        private TakeActivityProcessActivityHelper currentActivity;

        /// <summary>
        /// The associated files
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;

        /// <summary>
        /// The current capture activity settings
        /// </summary>
        private ScanCaptureActivitySettings activitySettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanTakeActivityFormBuilder" /> class.
        /// </summary>
        public MFPScanTakeActivityFormBuilder()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanTakeActivityFormBuilder" /> class.
        /// </summary>
        /// <param name="formData">The build form data.</param>
        public MFPScanTakeActivityFormBuilder(BuildFormData formData):base()
        {
            // The 'as' cast leaves the field null when formData is any other BuildFormData type,
            // and GenerateForm then returns an empty collection; the parameterless constructor
            // also leaves it null.
            this.buildFormData = formData as BuildTakeActivityFormData;
        }

        /// <summary>
        /// Generates the form object.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <returns>
        /// The generated forms.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is optional")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Only activities whose save hit an already-existing form add an entry here;
            // successful saves are recorded in processActivities instead.
            var formResult = new BuildFormResultCollection();
            // Reset on every call so that associated files from an earlier build are not sent
            // again.
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            if (this.buildFormData != null && this.buildFormData.Activities != null)
            {
                foreach (var activity in this.buildFormData.Activities)
                {
                    // Must be set before CreateMFPForm and IncludeMFPForm run, because both read
                    // it to derive form names.
                    this.currentActivity = activity;
                    // Null when the activity's settings are not scan capture settings; the null
                    // value is still passed on to CreateTakeActivityForm below.
                    this.activitySettings = new ActivityReader().GetCaptureActivitySettings(new ProcessActivityIdentity(activity.ProcessIdentity, activity.Activity.Id)) as ScanCaptureActivitySettings;
                    CaptureScanActivityForm newForm = null;
                    Form existingForm = null;
                    // Only the first VRS profile is used; with no settings or no profiles, the
                    // activity keeps whatever ScanVrsProfileIdentity it already had. CreateMFPForm
                    // copies this value onto the tablet form.
                    if (this.activitySettings != null && this.activitySettings.ScanVrsProfiles.Count > 0)
                    {
                        activity.ScanVrsProfileIdentity = this.activitySettings.ScanVrsProfiles.FirstOrDefault();
                    }
                    newForm = this.CreateMFPForm(sessionId, activity);
                    // Indexes the first row of the first column that AddColumn created in
                    // CreateMFPForm, and throws if that layout is absent; its cells are emptied
                    // before the take-activity controls are added.
                    newForm.TabletForm.Columns[0].Rows[0].Cells.Clear();
                    newForm.UseRelativeHeight = true;
                    this.AddMFPScanFormVariables(newForm.TabletForm);
                    // RegenerateForm calls the same method with true as its last argument; here it
                    // is false.
                    this.CreateTakeActivityForm(newForm, this.currentActivity, this.activitySettings, false, this.buildFormData, false);
                    // buildFormData cannot be null here because the enclosing check already
                    // excluded that case.
                    if (this.buildFormData.IncludeMFPForm)
                    {
                        newForm = this.IncludeMFPForm(sessionId, newForm);
                    }

                    // Set after IncludeMFPForm so that it applies to whichever form object is then
                    // saved.
                    newForm.TabletForm.RedirectConfirmation = true;
                    try
                    {
                        this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, newForm);
                    }
                    catch (FaultException fe)
                    {
                        BuildFormResult result = new BuildFormResult();
                        // The fault code name is compared with the enum's integer value formatted
                        // as a decimal string.
                        if (fe.Code != null && fe.Code.Name == ((int)ErrorCode.FormAlreadyExists).ToString("d"))
                        {
                            // GetCaptureForm clears newForm.FormIdentity.Id as a side effect, so
                            // the stored form is looked up without the freshly generated id.
                            existingForm = this.GetCaptureForm(sessionId, newForm.FormIdentity);

                            // Both branches report MFPFormExists as false; they differ in the
                            // error message and in whether DesktopFormExists and FormName are set.
                            if (this.CheckIfMFPFormDoesntExists(existingForm))
                            {
                                result.DesktopFormExists = true;
                                result.FormName = newForm.FormIdentity.Name;
                                result.MFPFormExists = false;
                                result.ErrorMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.FormIdentityAlreadyExists),
                                    newForm.FormIdentity.Name);
                            }
                            else
                            {
                                result.ErrorMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    ErrorStrings.GetErrorString(ErrorCode.CaptureScanFormAlreadyExists),
                                    newForm.FormIdentity.Name);
                                result.DesktopFormExists = false;
                                result.MFPFormExists = false;
                            }

                            formResult.Add(result);
                            // Skips the associated-file registration below, so an activity whose
                            // form already existed is not linked to a new .form file.
                            continue;
                        }

                        // Any other fault aborts the whole loop, and the associated-file update
                        // after the loop is then never reached for the activities already saved.
                        throw;
                    }

                    var activityFile = new ProcessActivityAssociatedFile();
                    // For example, a form named ClaimsScan is registered as ClaimsScan.form.
                    activityFile.AssociatedFile = newForm.FormIdentity.Name + ".form";
                    // The activity's node id and the process id identify which process activity
                    // the file belongs to.
                    activityFile.ProcessActivity = new ProcessActivityIdentity() { ActivityName = activity.Activity.Name, NodeId = activity.Activity.Id, ProcessId = activity.ProcessIdentity.Id };
                    this.processActivities.Add(activityFile);
                }

                // A single batched update runs after every activity has been processed.
                if (this.buildFormData.UpdateAssociatedFilePath)
                {
                    // Update the process associated file for processes/activities
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            return formResult;
        }

        /// <summary>
        /// Regenerates the form.
        /// </summary>
        /// <param name="form">The form to regenerate.</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>The regenerated form.</returns>
        public override Form RegenerateForm(Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // A copy of the incoming identity is taken before rebuilding and later stored as
            // SourceFormIdentity, so the original id, name and version are kept even if the
            // rebuild changes the form's identity.
            FormIdentity formIdentity = new FormIdentity { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            var captureScanActivityForm = form as CaptureScanActivityForm;

            if (captureScanActivityForm != null)
            {
                ProcessReader processReader = new ProcessReader();
                processReader.GetLatestMapVersion(captureScanActivityForm.FormGenerationSettings.Identity, ProcessStatusType.Released);

                this.currentActivity = this.GetActivityDetails(captureScanActivityForm);

                // The process and node identities come from FormGenerationSettings, which
                // CreateMFPForm filled when the form was first built.
                this.activitySettings = new ActivityReader().GetCaptureActivitySettings(new ProcessActivityIdentity(form.FormGenerationSettings.Identity, form.FormGenerationSettings.NodeIdentity.Id)) as ScanCaptureActivitySettings;

                this.UpdateFormUsingRegenerateOptions(captureScanActivityForm, regenerateFormOptions);

                // Both upgrade steps run on the tablet form before the scan variables and the
                // take-activity controls are added to it.
                this.Upgrade731Forms(captureScanActivityForm.TabletForm, false);
                this.Upgrade732Forms(captureScanActivityForm.TabletForm);
                this.AddMFPScanFormVariables(captureScanActivityForm.TabletForm);
                // buildFormData is null when this builder was made with the parameterless
                // constructor, and the null is passed through.
                this.CreateTakeActivityForm(captureScanActivityForm, this.currentActivity, this.activitySettings, false, this.buildFormData, true);

                // Runs after the rebuild so that controls whose variables are no longer used are
                // dropped.
                this.RemoveUnusedVariableControls(captureScanActivityForm.TabletForm);

                // The tablet part takes on the parent form's identity before it is returned.
                captureScanActivityForm.TabletForm.FormIdentity = captureScanActivityForm.FormIdentity;
                captureScanActivityForm.SourceFormIdentity = formIdentity;
                captureScanActivityForm.IsRegenerateForm = true;
            }

            // Returns only the tablet part, not the parent capture scan form.
            return captureScanActivityForm.TabletForm;
        }

        /// <summary>
        /// Gets a capture form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>The capture form.</returns>
        private Form GetCaptureForm(string sessionId, FormIdentity formIdentity)
        {
            // This mutates the caller's identity object, so the lookup goes by the remaining
            // identity fields and not by id.
            formIdentity.Id = string.Empty;
            Form existingForm = null;
            // The channel factory is disposed when the using block ends; the returned form is
            // kept.
            using (CoreServiceChannelFactory<IFormService> formService = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                existingForm = formService.CreateChannel().GetForm(sessionId, formIdentity, false);
            }

            return existingForm;
        }

        /// <summary>
        /// A comand type form also has an MFP form. This method will check if one exists, else will create the MFP part of it.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="newForm">The new form.</param>
        /// <returns>The form.</returns>
        private CaptureScanActivityForm IncludeMFPForm(string sessionId, CaptureScanActivityForm newForm)
        {
            // The fallback name joins the process and activity names before removing illegal
            // characters, whereas CreateMFPForm cleans each name separately before joining them.
            if (newForm.FormIdentity == null)
            {
                newForm.FormIdentity = new FormIdentity();
                newForm.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(this.currentActivity.ProcessIdentity.Name + this.currentActivity.Activity.Name, false);
            }

            var existingForm = this.GetCaptureForm(sessionId, newForm.FormIdentity);

            // When the stored form has no tablet part, the stored form is adopted and given the
            // new tablet form; otherwise the newly built form is returned unchanged.
            if (existingForm.TabletForm == null)
            {
                CaptureScanActivityForm scanForm = existingForm as CaptureScanActivityForm;

                // set this to default MFP form
                scanForm.TabletForm = this.CreateDefaultForm(existingForm.FormIdentity, FormType.CaptureScanActivity, FormTargetDevice.TabletOrMFP);

                // add area to existing form and update the props
                scanForm.TabletForm = newForm.TabletForm;
                // Marks the adopted stored form as targeting the tablet or MFP device.
                scanForm.PrimaryForm = FormTargetDevice.TabletOrMFP;

                // Runs after the new tablet form has been attached, so it works on the tablet form
                // that will be saved.
                this.UpdateSharedProps(scanForm.TabletForm, scanForm);

                return scanForm;
            }

            return newForm;
        }

        /// <summary>
        /// Creates the take activity form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="activity">The activity.</param>
        /// <returns>
        /// The built MFP take activity form object.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required.")]
        private CaptureScanActivityForm CreateMFPForm(string sessionId, TakeActivityProcessActivityHelper activity)
        {
            // Validate takes sessionId by ref and returns the worker identity, which is used both
            // for the category lookup and for LastModifiedByUser.
            ResourceIdentity workerIdentity = SessionValidator.Validate(ref sessionId);
            var newForm = new CaptureScanActivityForm();

            CategoryIdentity catId = null;
            // The activity's own category wins only when it has a non-empty id; otherwise the
            // worker's working category is fetched from the resource service.
            if (activity.CategoryIdentity != null &&
                !string.IsNullOrEmpty(activity.CategoryIdentity.Id))
            {
                catId = activity.CategoryIdentity;
            }
            else
            {
                using (var resourceService = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    catId = resourceService.CreateChannel().GetWorkingCategory(sessionId, workerIdentity);
                }
            }

            var fid = new FormIdentity();
            // A new GUID is generated on every build, while the name can repeat across builds.
            fid.Id = BinaryConverter.GenerateGuid();
            if (activity.FormIdentity != null && !string.IsNullOrEmpty(activity.FormIdentity.Name))
            {
                fid.Name = activity.FormIdentity.Name;
            }
            else
            {
                // For example, process "Claims" and activity "Scan" give the name ClaimsScan,
                // assuming neither name contains illegal characters.
                fid.Name = FormConstants.RemoveIllegalCharacters(this.currentActivity.ProcessIdentity.Name, false) + FormConstants.RemoveIllegalCharacters(this.currentActivity.Activity.Name, false);
            }

            newForm.FormLayout = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
            if (newForm.FormLayout == FormLayout.Responsive)
            {
                newForm.PercentageWidth = 100d;
            }

            newForm.Width = 1300d;
            newForm.DesignWidth = 1300d;
            newForm.Height = 420d;
            newForm.Language = "en";

            newForm.LocalisedStringCollection = new LocalisedStringCollection();

            // This replaces newForm with a new default form built from fid; the 'as' cast yields
            // null if the result is not a CaptureScanActivityForm.
            newForm = this.CreateDefaultForm(fid, FormType.CaptureScanActivity, FormTargetDevice.Desktop) as CaptureScanActivityForm;
            newForm.Title = null;

            // A newly built form always starts at version 0.
            newForm.FormIdentity.Version = 0.0d;
            newForm.CategoryId = catId.Id;

            newForm.LastModifiedByUser = workerIdentity.Id;
            // BuildAndRelease decides whether the form is saved as Released or Draft.
            newForm.Status = this.buildFormData.BuildAndRelease ? FormStatus.Released : FormStatus.Draft;
            // Records the process and activity node that RegenerateForm later reads back to reload
            // the activity settings.
            newForm.FormGenerationSettings = new FormGenerationSettings();
            newForm.FormGenerationSettings.Identity = activity.ProcessIdentity;
            newForm.FormGenerationSettings.NodeIdentity = activity.Activity;
            newForm.PrimaryForm = FormTargetDevice.TabletOrMFP;
            // Adds the desktop layout column to the parent form.
            this.AddColumn(newForm, FormTargetDevice.Desktop);

            // The tablet form is created with the same identity object as the desktop form, so
            // both share one id and name.
            newForm.TabletForm = this.CreateDefaultForm(fid, FormType.MFPScanTakeActivity, FormTargetDevice.TabletOrMFP) as MFPScanTakeActivityForm;
            newForm.TabletForm.FormType = FormType.MFPScanTakeActivity;
            newForm.TabletForm.PrimaryForm = FormTargetDevice.TabletOrMFP;
            // Carries over the VRS profile that GenerateForm chose from the activity settings.
            newForm.TabletForm.ScanVrsProfileIdentity = activity.ScanVrsProfileIdentity;
            this.UpdateSharedProps(newForm.TabletForm, newForm);
            // This column holds the first row whose cells GenerateForm clears right after this
            // method returns.
            this.AddColumn(newForm.TabletForm, FormTargetDevice.TabletOrMFP);
            return newForm;
        }
    }
}
#pragma warning restore 1709
