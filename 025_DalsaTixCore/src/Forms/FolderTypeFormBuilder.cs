/*
 * Builds capture forms (scan, validation, verification and document review) for folder types,
 * fills their controls from the folder type's field groups, saves them, and can link the saved
 * forms back to the folder type. GenerateForm handles a batch request: it checks access and locks
 * for each folder type, then calls one Build*Form method for each requested form kind.
 * RegenerateForm instead rebuilds one existing form, reusing the controls already on it. Every
 * Build*Form method flows through BuildFolderForm, which sets up naming, the folder type variable,
 * the column, the controls and the save actions. The instance fields carry naming state and the
 * regeneration mode between these calls, so one builder instance should serve one request.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Events;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;

    /// <summary>
    /// Form builder for folder types, layered on CaptureFormBuilder. Its state is per request:
    /// buildFormData, isRegenerate and the two name fields are written during one build and read by
    /// later steps of the same build.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
    public class FolderTypeFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Request being served; the constructor sets it, and RegenerateForm replaces it with a
        /// one-folder request. BuildFolderForm reads its Folders list to attach the matching
        /// summary to each form, so it must be non-null before any Build*Form call.
        /// </summary>
        private BuildFolderFormData buildFormData;
        /// <summary>
        /// Set to true only by RegenerateForm and never cleared. While true, the Build*Form methods
        /// keep the incoming form's settings and save it against sourceFormIdentity, and
        /// AddNewlyAddedFolTypeFieldsToForm places new fields by field-group cell instead of by row
        /// position.
        /// </summary>
        private bool isRegenerate;
        /// <summary>
        /// Name template with a "{0}" slot, for example "Invoice{0}_Scan", written by
        /// BuildFolderForm. SaveFolderForm fills the slot with a counter suffix, and the unsaved
        /// path passes the template to GetFormName.
        /// </summary>
        private string folderFormName;
        /// <summary>
        /// Default form name without the placeholder, for example "Invoice_Scan". It is applied
        /// only when the form still has no name.
        /// </summary>
        private string folderTypeFormName;
        /// <summary>
        /// Snapshot of the Id, Name and Version of the form passed to RegenerateForm. It is a
        /// separate object, so later changes to the rebuilt form's identity do not alter it. The
        /// regeneration save path attaches it as SourceFormIdentity.
        /// </summary>
        private FormIdentity sourceFormIdentity;

        /// <summary>
        /// The "as" cast leaves buildFormData null when a different BuildFormData subtype is
        /// passed, and GenerateForm then returns an empty result collection without validating the
        /// session.
        /// </summary>
        public FolderTypeFormBuilder(BuildFormData buildFormData)
        {
            // A null value here also makes BuildFolderForm fail later if GetFolderTypeForm is
            // called on this instance.
            this.buildFormData = buildFormData as BuildFolderFormData;
            this.folderFormName = string.Empty;
        }

        /// <summary>
        /// Produces one BuildFormResult per folder type in the request, in request order. A result
        /// with no error message means the requested forms were built, or that the folder type
        /// could not be loaded. A NoPermissionToAccess failure during the access check ends the
        /// whole call with an exception, so earlier results are not returned.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            var buildFormResult = new BuildFormResultCollection();

            if (this.buildFormData != null)
            {
                // Validates the session and returns the caller's user identity. That identity is
                // compared later with the folder type's LockedBy to tell the caller's own lock
                // from another user's lock.
                var userId = SessionValidator.Validate(ref sessionId);

                var allFormsAlreadyExist = false;
                foreach (FolderTypeSummary folderTypeSummary in this.buildFormData.Folders)
                {
                    var result = new BuildFormResult();
                    // All four slots start as empty FormIdentity objects rather than null. A slot
                    // that is not built this pass keeps an empty Id, which the release step below
                    // treats as "not built".
                    var captureForms = new CaptureForms
                    {
                        DocumentReviewForm = new FormIdentity(),
                        ScanForm = new FormIdentity(),
                        ValidationForm = new FormIdentity(),
                        VerificationForm = new FormIdentity()
                    };

                    var folderType = this.GetFolderType(sessionId, folderTypeSummary.Identity);

                    // This one FolderForm instance is passed to every Build*Form call made for
                    // this folder type in the loop below.
                    var folderForm = new FolderForm { UseRelativeHeight = true, ShowMandatoryAsterisk = true };
                    this.SetFormNameAndCategory(folderForm, this.buildFormData);

                    if (folderType != null)
                    {
                        var toBeSaved = false;

                        // Format template that is shared by the lock error and the check-in notice
                        // below, each filling it with a different artifact label, name and detail
                        // text.
                        string error = Strings.GetString(StringName.CheckInErrorMessage);
                        string rootFolderTypeId = string.Empty;

                        // Access is checked against the root folder type, not the one requested.
                        // When the reader finds no root, the folder type is its own root. The
                        // version passed is always the requested folder type's version.
                        try
                        {
                            var clientSessionData = SessionValidator.Validate(ref sessionId, false, AclType.Active, PermissionType.Read);
                            var captureConfigurationReader = new CaptureConfigurationReader();
                            var rootFolderType = captureConfigurationReader.GetRootFolderType(folderType.Identity);
                            if (rootFolderType != null)
                            {
                                rootFolderTypeId = rootFolderType.Identity.Id;
                            }
                            else
                            {
                                rootFolderTypeId = folderType.Identity.Id;
                            }

                            SessionValidator.ValidateArtifactAccess(clientSessionData, AccessType.ObjectLinks, PermissionType.Read, rootFolderTypeId, folderType.Identity.Version);
                        }
                        catch (UserException ex)
                        {
                            // A missing permission is reported as ProcessTemplateNotFound naming
                            // the folder type, so the caller sees a not-found error rather than a
                            // permission error. Any other UserException propagates unchanged.
                            if (ex.ErrorCode == ErrorCode.NoPermissionToAccess)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessTemplateNotFound, null, folderType.Identity.Name);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        // A lock held by another user blocks all form building for this folder
                        // type. Lock owner ids are compared ignoring case, and an empty or null
                        // LockedBy counts as unlocked.
                        if (folderType.LockedBy != null && !string.IsNullOrEmpty(folderType.LockedBy.Id) &&
                            !folderType.LockedBy.Id.Equals(userId.Id, StringComparison.OrdinalIgnoreCase))
                        {
                            string errorMessage = string.Format(
                                CultureInfo.InvariantCulture,
                                error,
                                Strings.GetString(StringName.FolderType),
                                folderType.Name,
                                ErrorStrings.GetErrorString(ErrorCode.LockArtifactOwnedByAnotherClient));
                            result.ErrorMessage = errorMessage;
                        }
                        else
                        {
                            // isFormExists becomes true as soon as any form is built in this pass.
                            // It later decides whether the check-in notice is shown.
                            bool isFormExists = false;
                            // OverwriteExisting is false here, so every Build*Form call takes its
                            // new-form branch. Release follows the request's BuildAndRelease flag.
                            RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
                            regenerateFormOptions.OverwriteExisting = false;
                            regenerateFormOptions.Release = this.buildFormData.BuildAndRelease;
                            if (this.buildFormData.CreateScanForm)
                            {
                                // Each form kind is built only when the repository has no form of
                                // that kind for this folder type. Otherwise an error is recorded
                                // and the other kinds are still attempted. Each later "exists"
                                // message replaces an earlier one, so result.ErrorMessage keeps
                                // only the last.
                                if (!this.DoesFormExist(sessionId, folderType.Identity.Id, FormType.ScanForm))
                                {
                                    Form scanForm = this.BuildScanForm(sessionId, folderForm, folderType, true, regenerateFormOptions);
                                    captureForms.ScanForm = scanForm.FormIdentity;
                                    // The identity recorded for linking is forced to version 0
                                    // before it is sent to UpdateFolderTypeForm.
                                    captureForms.ScanForm.Version = 0;
                                    isFormExists = true;
                                }
                                else
                                {
                                    string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ScanFormExists), folderType.Name);
                                    result.ErrorMessage = Strings.GetString(StringName.BuildFormError) + ": " + errorMessage;
                                }
                            }

                            if (this.buildFormData.CreateValidationForm)
                            {
                                if (!this.DoesFormExist(sessionId, folderType.Identity.Id, FormType.ValidationForm))
                                {
                                    Form validationForm = this.BuildValidationForm(sessionId, folderForm, folderType, true, regenerateFormOptions);
                                    captureForms.ValidationForm = validationForm.FormIdentity;
                                    captureForms.ValidationForm.Version = 0;
                                    isFormExists = true;
                                }
                                else
                                {
                                    string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ValidationFormDoesExist), folderType.Name);
                                    result.ErrorMessage = Strings.GetString(StringName.BuildFormError) + ": " + errorMessage;
                                }
                            }

                            if (this.buildFormData.CreateVerificationForm)
                            {
                                if (!this.DoesFormExist(sessionId, folderType.Identity.Id, FormType.VerificationForm))
                                {
                                    Form verificationForm = this.BuildVerificationForm(sessionId, folderForm, folderType, true, regenerateFormOptions);
                                    captureForms.VerificationForm = verificationForm.FormIdentity;
                                    captureForms.VerificationForm.Version = 0;
                                    isFormExists = true;
                                }
                                else
                                {
                                    string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.VerificationFormExists), folderType.Name);
                                    result.ErrorMessage = Strings.GetString(StringName.BuildFormError) + ": " + errorMessage;
                                }
                            }

                            if (this.buildFormData.CreateDocumentReviewForm)
                            {
                                if (!this.DoesFormExist(sessionId, folderType.Identity.Id, FormType.DocumentReviewForm))
                                {
                                    Form documentReviewForm = this.BuildDocumentReviewForm(sessionId, folderForm, folderType, true, regenerateFormOptions);
                                    captureForms.DocumentReviewForm = documentReviewForm.FormIdentity;
                                    captureForms.DocumentReviewForm.Version = 0;
                                    isFormExists = true;
                                }
                                else
                                {
                                    string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.DocumentReviewFormExists), folderType.Name);
                                    result.ErrorMessage = Strings.GetString(StringName.BuildFormError) + ": " + errorMessage;
                                }
                            }

                            // Once set to true, allFormsAlreadyExist stays true for the rest of
                            // the folder loop.
                            allFormsAlreadyExist = isFormExists ? true : allFormsAlreadyExist;

                            // Linking runs only for build-and-release requests. Slots not built in
                            // this pass are filled from the forms the folder type already links,
                            // so the update does not drop those links. Example: if only a scan
                            // form was built and the folder type already links a validation form,
                            // both are sent.
                            if (this.buildFormData.BuildAndRelease)
                            {
                                if (captureForms.DocumentReviewForm != null || captureForms.ScanForm != null || captureForms.ValidationForm != null || captureForms.VerificationForm != null)
                                {
                                    if (folderType.Forms != null)
                                    {
                                        // A slot counts as empty when it is null or its Id is null
                                        // or empty, which is how the untouched FormIdentity
                                        // objects from the initializer appear. An existing link is
                                        // copied only when it is non-null.
                                        if (captureForms.DocumentReviewForm == null || string.IsNullOrEmpty(captureForms.DocumentReviewForm.Id))
                                        {
                                            if (folderType.Forms.DocumentReviewForm != null)
                                            {
                                                captureForms.DocumentReviewForm = folderType.Forms.DocumentReviewForm;
                                            }
                                        }

                                        if (captureForms.ValidationForm == null || string.IsNullOrEmpty(captureForms.ValidationForm.Id))
                                        {
                                            if (folderType.Forms.ValidationForm != null)
                                            {
                                                captureForms.ValidationForm = folderType.Forms.ValidationForm;
                                            }
                                        }

                                        if (captureForms.VerificationForm == null || string.IsNullOrEmpty(captureForms.VerificationForm.Id))
                                        {
                                            if (folderType.Forms.VerificationForm != null)
                                            {
                                                captureForms.VerificationForm = folderType.Forms.VerificationForm;
                                            }
                                        }

                                        if (captureForms.ScanForm == null || string.IsNullOrEmpty(captureForms.ScanForm.Id))
                                        {
                                            if (folderType.Forms.ScanForm != null)
                                            {
                                                captureForms.ScanForm = folderType.Forms.ScanForm;
                                            }
                                        }
                                    }

                                    // toBeSaved is set only after the link update succeeds.
                                    try
                                    {
                                        this.UpdateFolderTypeForm(sessionId, folderType.Identity, captureForms);
                                        toBeSaved = true;
                                    }
                                    catch (FaultException ex)
                                    {
                                        // The fault code name holds the numeric error code as
                                        // text, so the code is formatted the same way before
                                        // comparing. A permission fault becomes a per-folder error
                                        // message, and any other fault stops the whole call.
                                        if (ex.Code.Name == ((int)ErrorCode.NoPermissionToAccess).ToString(CultureInfo.CurrentCulture))
                                        {
                                            result.ErrorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.NoPermissionToAccessCaptureArtifact), folderType.Identity.Name);
                                            toBeSaved = false;
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }
                                }
                            }

                            // When forms were built and linked and the caller holds the folder
                            // type's lock, the result carries the check-in notice and replaces any
                            // earlier message. This fills the same template with the build-error
                            // label and the additional check-in text.
                            if (toBeSaved)
                            {
                                if (isFormExists && folderType.LockedBy != null
                                    && !string.IsNullOrEmpty(folderType.LockedBy.Id) && folderType.LockedBy.Id.Equals(userId.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    string errorMessage = string.Format(
                                    CultureInfo.InvariantCulture,
                                    error,
                                    Strings.GetString(StringName.BuildFormError),
                                    folderType.Name,
                                    Strings.GetString(StringName.CheckInErrorMessageAdditionalInfo));
                                    result.ErrorMessage = errorMessage;
                                }
                            }
                        }
                    }

                    // A result is added for every folder summary, including one whose folder type
                    // could not be loaded; that result carries no error message.
                    buildFormResult.Add(result);
                }
            }

            return buildFormResult;
        }

        /// <summary>
        /// Rebuilds a single existing form from the current state of its folder type and returns
        /// the shared RegenerateFormsResult. It switches this instance into regeneration mode,
        /// builds only the form kind matching form.FormType, and saves it through the regeneration
        /// path. When release is requested it also relinks the folder type's forms, adding a
        /// warning rather than failing when permission is denied.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);
            // Copied before any rebuilding so that the save path can point back to the form as it
            // was received.
            this.sourceFormIdentity = new FormIdentity()
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };
            // The rest of the method relies on the form being a FolderForm, because the cast
            // result is used without a null check.
            FolderForm newForm = form as FolderForm;
            this.buildFormData = new BuildFolderFormData();
            this.buildFormData.Folders = new FolderTypeSummaryCollection();
            // When the form carries no summary, it gets one seeded from CaptureReferenceId, so
            // that the one-folder request built next has an entry for the lookup below.
            if (newForm.FolderTypeSummary == null)
            {
                newForm.FolderTypeSummary = new FolderTypeSummary();
                newForm.FolderTypeSummary.Identity.Id = newForm.CaptureReferenceId;
            }

            this.buildFormData.Folders.Add(newForm.FolderTypeSummary);
            // These two flags steer the shared Build*Form methods. BuildAndRelease marks the
            // request as releasing, and isRegenerate selects UpdateFormUsingRegenerateOptions and
            // SaveForm with options in place of defaults and SaveFolderForm.
            this.buildFormData.BuildAndRelease = true;
            this.isRegenerate = true;
            if (this.buildFormData != null)
            {
                // Finds the summary whose Id equals the form's CaptureReferenceId. When none
                // matches, nothing is rebuilt and the result is returned unchanged.
                FolderTypeSummary folderTypeSummary = this.buildFormData.Folders.SingleOrDefault(folderType => (folderType.Id == (form as FolderForm).CaptureReferenceId));
                if (folderTypeSummary != null)
                {
                    // The version is reset to 0 before the folder type is fetched, so the fetch
                    // uses version 0 instead of the version stored in the summary.
                    folderTypeSummary.Identity.Version = 0;
                    FolderType folderType = this.GetFolderType(sessionId, folderTypeSummary.Identity);
                    // When CheckIfFieldNameAlreadyExistsInForm reports a clash between the form
                    // and the folder type's field groups, regeneration stops here and nothing is
                    // built or saved.
                    if (folderType != null && this.CheckIfFieldNameAlreadyExistsInForm(form, folderType.FieldGroups))
                    {
                        return this.RegenerateFormsResult;
                    }

                    // Unlike in GenerateForm, all four slots start null here. Only the slot for
                    // the rebuilt kind is filled below.
                    CaptureForms captureForms = new CaptureForms();
                    if (folderType != null)
                    {
                        // At most one of these four branches runs, picked by the incoming form's
                        // FormType, and the existing form object is rebuilt in place.
                        if (((Form)newForm).FormType == FormType.ScanForm)
                        {
                            Form scanForm = this.BuildScanForm(sessionId, newForm, folderType, true, regenerateFormOptions);
                            if (scanForm != null)
                            {
                                captureForms.ScanForm = scanForm.FormIdentity;
                                captureForms.ScanForm.Version = 0;
                            }
                        }

                        if (((Form)newForm).FormType == FormType.ValidationForm)
                        {
                            Form validationForm = this.BuildValidationForm(sessionId, newForm, folderType, true, regenerateFormOptions);
                            if (validationForm != null)
                            {
                                captureForms.ValidationForm = validationForm.FormIdentity;
                                captureForms.ValidationForm.Version = 0;
                            }
                        }

                        if (((Form)newForm).FormType == FormType.VerificationForm)
                        {
                            Form verificationForm = this.BuildVerificationForm(sessionId, newForm, folderType, true, regenerateFormOptions);
                            if (verificationForm != null)
                            {
                                captureForms.VerificationForm = verificationForm.FormIdentity;
                                captureForms.VerificationForm.Version = 0;
                            }
                        }

                        if (((Form)newForm).FormType == FormType.DocumentReviewForm)
                        {
                            Form documentReviewForm = this.BuildDocumentReviewForm(sessionId, newForm, folderType, true, regenerateFormOptions);
                            if (documentReviewForm != null)
                            {
                                captureForms.DocumentReviewForm = documentReviewForm.FormIdentity;
                                captureForms.DocumentReviewForm.Version = 0;
                            }
                        }
                    }

                    // Release depends on the caller's options, not on BuildAndRelease. Empty slots
                    // are filled from the folder type's current links even when those links are
                    // null, so the update carries whatever the folder type already had.
                    if (regenerateFormOptions.Release)
                    {
                        if (captureForms.DocumentReviewForm != null || captureForms.ScanForm != null || captureForms.ValidationForm != null || captureForms.VerificationForm != null)
                        {
                            if (folderType.Forms != null)
                            {
                                if (captureForms.DocumentReviewForm == null || string.IsNullOrEmpty(captureForms.DocumentReviewForm.Id))
                                {
                                    captureForms.DocumentReviewForm = folderType.Forms.DocumentReviewForm;
                                }

                                if (captureForms.ValidationForm == null || string.IsNullOrEmpty(captureForms.ValidationForm.Id))
                                {
                                    captureForms.ValidationForm = folderType.Forms.ValidationForm;
                                }

                                if (captureForms.VerificationForm == null || string.IsNullOrEmpty(captureForms.VerificationForm.Id))
                                {
                                    captureForms.VerificationForm = folderType.Forms.VerificationForm;
                                }

                                if (captureForms.ScanForm == null || string.IsNullOrEmpty(captureForms.ScanForm.Id))
                                {
                                    captureForms.ScanForm = folderType.Forms.ScanForm;
                                }
                            }

                            try
                            {
                                this.UpdateFolderTypeForm(sessionId, folderType.Identity, captureForms);
                            }
                            catch (FaultException ex)
                            {
                                // A permission fault on relinking becomes a warning, so the
                                // rebuilt and saved form is still reported. Other faults
                                // propagate.
                                if (ex.Code.Name == ((int)ErrorCode.NoPermissionToAccess).ToString(CultureInfo.CurrentCulture))
                                {
                                    this.RegenerateFormsResult.Warnings.Add(string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.NoPermissionToAccessCaptureArtifact), folderType.Identity.Name));
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }

            return this.RegenerateFormsResult;
        }

        /// <summary>
        /// Builds an unsaved form of the requested kind for one folder type version and returns it,
        /// or returns null for any other form type. saveToRepository is false, so the form gets its
        /// display name from GetFormName and nothing is written. Release is set to true, but
        /// without a save it has no effect in these methods.
        /// </summary>
        public Form GetFolderTypeForm(string sessionId, string folderId, double version, Model.Enumerations.FormType formType)
        {
            FolderType folderType = this.GetFolderType(sessionId, new FolderTypeIdentity() { Id = folderId, Version = version });
            FolderForm newForm = new FolderForm();
            RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
            regenerateFormOptions.OverwriteExisting = false;
            regenerateFormOptions.Release = true;
            if (formType == FormType.ScanForm)
            {
                return this.BuildScanForm(sessionId, newForm, folderType, false, regenerateFormOptions);
            }
            else if (formType == FormType.ValidationForm)
            {
                return this.BuildValidationForm(sessionId, newForm, folderType, false, regenerateFormOptions);
            }
            else if (formType == FormType.VerificationForm)
            {
                return this.BuildVerificationForm(sessionId, newForm, folderType, false, regenerateFormOptions);
            }
            else if (formType == FormType.DocumentReviewForm)
            {
                return this.BuildDocumentReviewForm(sessionId, newForm, folderType, false, regenerateFormOptions);
            }

            return null;
        }
        /// <summary>
        /// Builds or rebuilds a scan form on newForm and returns that same object. With
        /// OverwriteExisting, the form is rebuilt as it stands (naming is skipped) and saved
        /// through SaveForm with the options. Otherwise, a new form gets defaults and its FormType,
        /// or a regenerated form gets its regenerate options. Either way it gets an identity and
        /// controls, then it is saved or just named. The FormType must be set before
        /// BuildFolderForm, because that method chooses verification or scan-style controls from
        /// it.
        /// </summary>
        private Form BuildScanForm(string sessionId, FolderForm newForm, FolderType folder, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string formSuffix = "_Scan";
            bool regenerate = false;
            // The overwrite branch skips SetFormDefaults and SetFormIdentity, so the form keeps
            // its current identity and type.
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildFolderForm(folder, newForm, formSuffix, regenerate, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                }
            }
            else
            {
                if (!this.isRegenerate)
                {
                    this.SetFormDefaults(newForm, sessionId);
                    newForm.FormType = FormType.ScanForm;
                }
                else
                {
                    this.UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
                }

                // Runs before BuildFolderForm, which derives the form Title from the identity name
                // and fills the name only when it is still empty.
                this.SetFormIdentity(folder, newForm, regenerateFormOptions.OverwriteExisting, newForm.FormIdentity.Name);
                this.BuildFolderForm(folder, newForm, formSuffix, regenerateFormOptions.OverwriteExisting);

                if (saveToRepository)
                {
                    // First-time builds go through SaveFolderForm with counter 0, which applies
                    // the template name only if the form has none. Regenerated builds keep their
                    // name and record the source identity first.
                    if (!this.isRegenerate)
                    {
                        this.SaveFolderForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    // Unsaved forms get their display name from GetFormName applied to the "{0}"
                    // template that BuildFolderForm just stored.
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.folderFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Same flow as BuildScanForm, for validation forms with the "_Validation" name suffix; it
        /// differs only in the FormType it sets. Because the FormType is not VerificationForm,
        /// BuildFolderForm gives it the scan-style capture controls.
        /// </summary>
        private Form BuildValidationForm(string sessionId, FolderForm newForm, FolderType folder, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string formSuffix = "_Validation";
            bool regenerate = false;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildFolderForm(folder, newForm, formSuffix, false, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                }
            }
            else
            {
                if (!this.isRegenerate)
                {
                    this.SetFormDefaults(newForm, sessionId);
                    newForm.FormType = FormType.ValidationForm;
                }
                else
                {
                    this.UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
                }

                this.SetFormIdentity(folder, newForm, regenerateFormOptions.OverwriteExisting, newForm.FormIdentity.Name);
                this.BuildFolderForm(folder, newForm, formSuffix, regenerate);

                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveFolderForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.folderFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Same flow as BuildScanForm, for verification forms with the "_Verification" suffix.
        /// Setting FormType to VerificationForm before BuildFolderForm is what makes
        /// BuildFolderForm use CreateControlsForVerificationForms, so only fields marked for
        /// verification display get controls.
        /// </summary>
        private Form BuildVerificationForm(string sessionId, FolderForm newForm, FolderType folder, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string formSuffix = "_Verification";
            bool regenerate = false;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildFolderForm(folder, newForm, formSuffix, false, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                }
            }
            else
            {
                if (!this.isRegenerate)
                {
                    this.SetFormDefaults(newForm, sessionId);
                    newForm.FormType = FormType.VerificationForm;
                }
                else
                {
                    this.UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
                }

                this.SetFormIdentity(folder, newForm, regenerateFormOptions.OverwriteExisting, newForm.FormIdentity.Name);
                this.BuildFolderForm(folder, newForm, formSuffix, regenerate);

                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveFolderForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.folderFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Sends the set of linked capture forms for a folder type to the capture configuration
        /// service. The channel factory is disposed when the call returns. Service faults are not
        /// caught here; both callers catch FaultException to tell a permission fault from other
        /// faults.
        /// </summary>
        private void UpdateFolderTypeForm(string sessionId, FolderTypeIdentity folderTypeIdentity, CaptureForms captureForms)
        {
            using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                channelFactory.CreateChannel().UpdateFolderTypeForms(sessionId, folderTypeIdentity, captureForms, false);
            }
        }

        /// <summary>
        /// Same flow as BuildScanForm, for document review forms with the "_DocumentReview" suffix.
        /// It gets scan-style controls because its FormType is not VerificationForm.
        /// </summary>
        private Form BuildDocumentReviewForm(string sessionId, FolderForm newForm, FolderType folder, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string formSuffix = "_DocumentReview";
            bool regenerate = false;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildFolderForm(folder, newForm, formSuffix, false, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                }
            }
            else
            {
                if (!this.isRegenerate)
                {
                    this.SetFormDefaults(newForm, sessionId);
                    newForm.FormType = FormType.DocumentReviewForm;
                }
                else
                {
                    this.UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
                }

                this.SetFormIdentity(folder, newForm, regenerateFormOptions.OverwriteExisting, newForm.FormIdentity.Name);
                this.BuildFolderForm(folder, newForm, formSuffix, regenerate);

                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveFolderForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.folderFormName);
                }
            }

            return newForm;
        }
        /// <summary>
        /// Fills a form from a folder type. It attaches the request's summary for that folder type,
        /// sets up names (unless overwriting), and records the capture reference and the folder
        /// type id variable. It then adds a column, reconciles the controls and adds the two save
        /// actions. Example: a folder named "Invoice" with suffix "_Scan" gives folderTypeFormName
        /// "Invoice_Scan" and folderFormName "Invoice{0}_Scan".
        /// </summary>
        private void BuildFolderForm(FolderType folder, FolderForm form, string appendedString = null, bool regenerate = false, bool overwriteExisting = false)
        {
            // The summary is reset first, so a form whose folder type has no entry in the request
            // ends up with an empty summary instead of a stale one. SingleOrDefault throws when
            // the request lists the same folder type id more than once.
            form.FolderTypeSummary = new FolderTypeSummary();
            if (this.buildFormData.Folders != null)
            {
                FolderTypeSummary folderTypeSummary = this.buildFormData.Folders.SingleOrDefault(folderType => folderType.Identity.Id == folder.Identity.Id);
                if (folderTypeSummary != null)
                {
                    form.FolderTypeSummary = folderTypeSummary;
                }
            }

            if (!overwriteExisting)
            {
                if (!regenerate)
                {
                    // Writes the cleaned name back onto the FolderType object, so later name
                    // building for this folder type uses the cleaned value.
                    folder.Name = FormConstants.RemoveIllegalCharacters(folder.Name, false);
                    this.folderTypeFormName = folder.Name + appendedString;
                    this.folderFormName = folder.Name + "{0}" + appendedString;
                    // Built from the identity name at this point, before the empty-name fallback
                    // below, so a form that has no name yet gets its Title from the empty name.
                    form.Title = FormConstants.RemoveIllegalCharactersFromTitle(form.FormIdentity.Name);
                }
                else
                {
                    this.folderTypeFormName = form.FormIdentity.Name;
                    this.folderFormName = form.FormIdentity.Name;
                }

                if (string.IsNullOrEmpty(form.FormIdentity.Name))
                {
                    form.FormIdentity.Name = this.folderTypeFormName;
                }
            }

            // The capture reference is set on every path, overwrite included, so the form always
            // points at the folder type id and version it was built from.
            form.CaptureReferenceId = folder.Identity.Id;
            form.CaptureReferenceVersion = folder.Identity.Version;

            form.FormVariables = this.CreateFolderTypeIdVariable(form.FormVariables, folder.Identity.Id);

            // Control creation below works on Columns[0], so this step must come first.
            this.AddFormColumn(form);

            if (form.FormType == FormType.VerificationForm)
            {
                this.CreateControlsForVerificationForms(folder, form, form.Columns[0]);
            }
            else
            {
                this.CreateControlsForScanAndValidationForms(folder, form, form.Columns[0]);
            }

            CommonInfo commonInfo = this.GetCommonInfo(form);

            // The save-changes and save-field-changes actions are added on every build, after all
            // controls exist.
            DotNetAction saveChangesAction = this.CreateSaveChangesAction(commonInfo);
            form.Actions.Add(form, saveChangesAction);

            DotNetAction saveFieldChangesAction = this.CreateSaveFieldChangesAction(commonInfo);
            form.Actions.Add(form, saveFieldChangesAction);
        }

        /// <summary>
        /// Returns the given collection with the folder-variable entry set to the folder type id,
        /// and creates the collection when it is null. AddOrUpdateFormVariable is used so that a
        /// rebuilt form that already has the variable gets its value updated in place.
        /// </summary>
        private FormVariableCollection CreateFolderTypeIdVariable(FormVariableCollection varCollection, string folderTypeId)
        {
            if (varCollection == null)
            {
                varCollection = new FormVariableCollection();
            }

            FormVariable var = new FormVariable();
            var.Identity = new FormVariableIdentity();
            var.Identity.Name = CaptureFormBuilder.FolderVariableName;
            var.VariableType = "String";
            var.Value = folderTypeId;
            varCollection.AddOrUpdateFormVariable(var);
            return varCollection;
        }

        /// <summary>
        /// Reconciles the existing capture controls in a non-verification form with the folder
        /// type's current fields, then adds controls for fields that are still missing. A capture
        /// control stays only when its Id matches a field and AddCaptureFieldToCell supports that
        /// field type. Any other capture control is removed, together with its capture actions and
        /// its mappings in normal actions. Controls that are not capture controls are never
        /// touched. Tab indexes for new controls continue from the form's current maximum.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void CreateControlsForScanAndValidationForms(FolderType folder, FolderForm folderForm, FormColumn column)
        {
            CaptureFieldCollection fields = this.GetAllFolderFields(folder);

            StringCollection controlsAdded = new StringCollection();
            var tabIndex = this.GetMaxTabIndex(folderForm);

            foreach (Row row in column.Rows)
            {
                foreach (Cell cell in row.Cells)
                {
                    for (int i = 0; i < cell.CellControls.Count; i++)
                    {
                        FormControl control = cell.CellControls[i];

                        bool isCaptureControl = false;

                        if (control is TextFieldCaptureControl || control is CheckBoxCaptureControl || control is ComboBoxCaptureControl
                            || control is TableCaptureControl)
                        {
                            isCaptureControl = true;
                        }

                        if (isCaptureControl)
                        {
                            // Controls are matched to fields by control Id against field identity
                            // Id. A control whose field was deleted from the folder type finds no
                            // match and is removed.
                            var capField = fields.Find(y => y.Identity.Id == control.Id);
                            // This call also refreshes the kept control in place, for example
                            // updating its field name, default value and actions.
                            if (capField != null && this.AddCaptureFieldToCell(capField, cell, folderForm, ref tabIndex))
                            {
                                controlsAdded.AddUniqueString(capField.Identity.Id);
                            }
                            else
                            {
                                this.RemoveScanValidationCaptureFormActions(folderForm, control);
                                this.ClearControlMappingsInNormalFormActions(folderForm.Actions.Where(x => x.IsCapture == false), RegenerationFieldStatus.Removed, control.Name, control.Id, null);
                                cell.CellControls.Remove(control);
                                // Removing the control shifts the next one into slot i, so i is
                                // decremented to examine that slot again. Example: with controls
                                // [A, B], removing A at i = 0 moves B to slot 0, i becomes -1, and
                                // the loop increment returns to 0 for B.
                                i--;
                            }
                        }
                    }
                }
            }

            // Ids recorded in controlsAdded tell the next step which fields already have controls,
            // so none is added twice.
            this.AddNewlyAddedFolTypeFieldsToForm(folder, folderForm, column, controlsAdded, false, ref tabIndex);
        }

        /// <summary>
        /// Adds controls for folder type fields that have none yet, placing each field group in its
        /// own cell. A fresh build gives group n the first cell of row n and creates rows after the
        /// first, so the column must already have row 0. Regeneration looks for a cell whose Id is
        /// the group's id, and appends a new row only when the group still has a field without a
        /// control. Each cell used gets the group id, becomes visible and has its height
        /// recomputed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is required")]
        private void AddNewlyAddedFolTypeFieldsToForm(FolderType folder, FolderForm folderForm, FormColumn column, StringCollection controlsAdded, bool isVerificationForm, ref int tabIndex)
        {
            int rowIndex = 0;
            foreach (FieldGroup fieldGroup in folder.FieldGroups)
            {
                Cell cell = null;

                if (this.isRegenerate)
                {
                    cell = column.Rows
                        .SelectMany(row => row.Cells, (row, rowCell) => new { row, cell = rowCell })
                        .Where(a => a.cell.Id == fieldGroup.Identity.Id)
                        .Select(a => a.cell)
                        .FirstOrDefault();

                    if (cell == null)
                    {
                        // For a group with no cell, this decides whether the group needs a row. A
                        // group whose fields all have controls already, or that has no fields, is
                        // skipped and gets no cell.
                        bool allFieldsAdded = true;

                        foreach (CaptureField field in fieldGroup.Fields)
                        {
                            if (controlsAdded.Find(x => x == field.Identity.Id) == null)
                            {
                                allFieldsAdded = false;
                                break;
                            }
                        }

                        if (!allFieldsAdded)
                        {
                            this.AddFormRow(column, column.Rows.Count);
                            cell = column.Rows.Last().Cells[0];
                        }
                    }
                }
                else
                {
                    // rowIndex advances only when a cell was used, so rows stay one per placed
                    // group in a fresh build.
                    if (rowIndex > 0)
                    {
                        this.AddFormRow(column, rowIndex);
                    }

                    cell = column.Rows[rowIndex].Cells[0];
                }

                if (cell != null)
                {
                    cell.Id = fieldGroup.Identity.Id;
                    cell.Visible = true;

                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        if (controlsAdded.Find(x => x == field.Identity.Id) == null)
                        {
                            if (isVerificationForm)
                            {
                                this.AddFieldForVerificationToCell(field, cell, folderForm, ref tabIndex);
                            }
                            else
                            {
                                this.AddCaptureFieldToCell(field, cell, folderForm, ref tabIndex);
                            }
                        }
                    }

                    // Height is the sum of each control's height plus 2. Example: controls of
                    // height 20 and 30 give 22 + 32 = 54.
                    cell.Height = cell.CellControls.Sum(control => control.Height + 2);

                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Adds or refreshes the control for one field according to the control type mapped from
        /// its field type. Returns false when the type maps to none of the four capture controls;
        /// nothing is added then, and the scan loop removes the field's existing control.
        /// </summary>
        private bool AddCaptureFieldToCell(CaptureField field, Cell cell, FolderForm folderForm, ref int tabIndex)
        {
            bool addedControl = false;
            FormControlType formControlType = this.GetFormControlTypeForCaptureFieldType(field.FieldType);
            switch (formControlType)
            {
                case FormControlType.TextFieldCaptureControl:
                    this.AddTextField(folderForm, field, cell, ref tabIndex);
                    addedControl = true;
                    break;
                case FormControlType.CheckBoxCaptureControl:
                    this.AddCheckBox(folderForm, field, cell, ref tabIndex);
                    addedControl = true;
                    break;
                case FormControlType.ComboBoxCaptureControl:
                    this.AddComboBox(folderForm, field, cell, ref tabIndex);
                    addedControl = true;
                    break;
                case FormControlType.TableCaptureControl:
                    this.AddTableControl(folderForm, (TableField)field, cell, ref tabIndex);
                    addedControl = true;
                    break;
                default:
                    break;
            }

            return addedControl;
        }

        /// <summary>
        /// Flattens every field group's fields into one collection, in group order, so that
        /// existing controls can be matched to a field regardless of its group.
        /// </summary>
        private CaptureFieldCollection GetAllFolderFields(FolderType folder)
        {
            CaptureFieldCollection allFields = new CaptureFieldCollection();

            foreach (FieldGroup fieldGroup in folder.FieldGroups)
            {
                allFields.AddRange(fieldGroup.Fields);
            }

            return allFields;
        }

        /// <summary>
        /// Verification counterpart of CreateControlsForScanAndValidationForms, with the same walk
        /// and the same index correction on removal. A control is kept only when
        /// AddFieldForVerificationToCell accepts its field, so fields no longer marked for
        /// verification display, and table fields, lose their controls on a rebuild.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is fine")]
        private void CreateControlsForVerificationForms(FolderType folder, FolderForm folderForm, FormColumn column)
        {
            CaptureFieldCollection fields = this.GetAllFolderFields(folder);

            StringCollection controlsAdded = new StringCollection();
            var tabIndex = this.GetMaxTabIndex(folderForm);

            foreach (Row row in column.Rows)
            {
                foreach (Cell cell in row.Cells)
                {
                    for (int i = 0; i < cell.CellControls.Count; i++)
                    {
                        FormControl control = cell.CellControls[i];

                        bool isCaptureControl = false;

                        if (control is TextFieldCaptureControl ||
                            control is ComboBoxCaptureControl ||
                            control is CheckBoxCaptureControl
                            || control is TableCaptureControl)
                        {
                            isCaptureControl = true;
                        }

                        if (isCaptureControl)
                        {
                            var capField = fields.Find(y => y.Identity.Id == control.Id);
                            if (capField != null && this.AddFieldForVerificationToCell(capField, cell, folderForm, ref tabIndex))
                            {
                                controlsAdded.AddUniqueString(capField.Identity.Id);
                            }
                            else
                            {
                                this.RemoveVerificationCaptureFormActions(folderForm, control);
                                this.ClearControlMappingsInNormalFormActions(folderForm.Actions.Where(x => x.IsCapture == false), RegenerationFieldStatus.Removed, control.Name, control.Id, null);
                                cell.CellControls.Remove(control);
                                i--;
                            }
                        }
                    }
                }
            }

            this.AddNewlyAddedFolTypeFieldsToForm(folder, folderForm, column, controlsAdded, true, ref tabIndex);
        }

        /// <summary>
        /// Gate for verification forms. A field is rejected, and no control is added, when it is
        /// not flagged as a verification display field or when it is a table, so table fields never
        /// get a control on verification forms.
        /// </summary>
        private bool AddFieldForVerificationToCell(CaptureField field, Cell cell, FolderForm folderForm, ref int tabIndex)
        {
            if (!field.Verification.IsVerificationDisplayField || field.FieldType == CaptureFieldType.Table)
            {
                return false;
            }

            this.AddVerificationControl(field, cell, folderForm, ref tabIndex);

            return true;
        }
        /// <summary>
        /// Adds or refreshes the text capture control for a field. An existing text control with
        /// the field's Id is reused as it is, keeping its tab index, name and layout. Otherwise a
        /// new one is created; when another control type had that Id, the new control replaces it
        /// in the cell and copies its shared properties. On every call the field name, design mode
        /// and default text are rewritten, and the confirm and forced event actions are rebound.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddTextField(FolderForm folderForm, CaptureField field, Cell cell, ref int tabIndex)
        {
            // Writes the fallback back onto the field, so the display name stays filled for later
            // use.
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            FormControl existingControl = folderForm.GetFormControlUsingId(field.Identity.Id);
            TextFieldCaptureControl textField = existingControl as TextFieldCaptureControl;
            if (textField == null)
            {
                textField = this.CreateTextField(folderForm.FormIdentity, field.DisplayName, field.Identity.Id);

                // With browser tab order every new control gets tab index 0; otherwise it takes
                // the running counter, which then moves on. Example: counter 5 gives this control
                // 5 and leaves 6 for the next one.
                if (folderForm.UseBrowserTabOrder)
                {
                    textField.TabIndex = 0;
                }
                else
                {
                    textField.TabIndex = tabIndex;
                    tabIndex++;
                }

                this.UpdateControlNameAndActions(field, folderForm, textField, existingControl);

                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(textField, folderForm.FormLayout, textField.Width);

                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(textField, existingControl);
                }
            }

            textField.FieldName = field.Name;
            textField.GeneralFormType = GeneralFormType.Design;
            // The field must be a SimpleField here, because the cast result is used without a null
            // check.
            textField.Text = Convert.ToString((field as SimpleField).DefaultValue, CultureInfo.CurrentCulture);
            CommonInfo commonInfo = this.GetCommonInfo(folderForm);

            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(textField, commonInfo);
            folderForm.Actions.Add(folderForm, fieldConfirmedAction);

            DotNetAction fieldForcedValidAction = this.CreateFieldForcedValidAction(textField, commonInfo);
            folderForm.Actions.Add(folderForm, fieldForcedValidAction);

            bool isSelectedField = true;
            // This action is created only so that its identity can be removed from the Confirm and
            // Forced events; it is never added to the form's actions.
            DotNetAction getPostValidationUpdatesAction = this.CreateGetPostValidationUpdatesAction(textField, isSelectedField, commonInfo);

            FormActionSummary confirmedActionSummary = new FormActionSummary();
            confirmedActionSummary.Identity = fieldConfirmedAction.Identity;

            FormActionSummary unconfirmedActionSummary = new FormActionSummary();
            unconfirmedActionSummary.Identity = fieldForcedValidAction.Identity;

            FormActionSummary actionSummaryToRemove = new FormActionSummary();
            actionSummaryToRemove.Identity = getPostValidationUpdatesAction.Identity;

            foreach (FormEvent formEvent in textField.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Confirm)
                {
                    formEvent.Actions.AddOrReplace(formEvent, confirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }

                if (formEvent.EventType == FormEventType.Forced)
                {
                    formEvent.Actions.AddOrReplace(formEvent, unconfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }
            }

            // A reused control of the same type is already on the form and is left where it is. A
            // control of another type that had this Id is replaced in this cell by the new
            // control.
            if (existingControl == null)
            {
                cell.CellControls.Add(textField);
            }
            else
            {
                if (existingControl.ControlType != textField.ControlType)
                {
                    folderForm.ReplaceCellControl(cell, existingControl, textField);
                }
            }
        }

        /// <summary>
        /// Adds or refreshes the combo box capture control for a field, following the same reuse,
        /// tab-order and event-binding steps as AddTextField. Its choices are rebuilt on every
        /// call. A field with a lookup id binds the lookup. Otherwise each choice item becomes a
        /// static item, and the last item flagged as default becomes the default selection.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddComboBox(FolderForm folderForm, CaptureField field, Cell cell, ref int tabIndex)
        {
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            FormControl existingControl = folderForm.GetFormControlUsingId(field.Identity.Id);
            ComboBoxCaptureControl comboBox = existingControl as ComboBoxCaptureControl;
            if (comboBox == null)
            {
                comboBox = this.CreateComboBox(folderForm.FormIdentity, field.DisplayName, field.Identity.Id);

                if (folderForm.UseBrowserTabOrder)
                {
                    comboBox.TabIndex = 0;
                }
                else
                {
                    comboBox.TabIndex = tabIndex;
                    tabIndex++;
                }

                this.UpdateControlNameAndActions(field, folderForm, comboBox, existingControl);

                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(comboBox, folderForm.FormLayout, comboBox.Width);

                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(comboBox, existingControl);
                }
            }

            comboBox.FieldName = field.Name;
            comboBox.GeneralFormType = GeneralFormType.Design;
            // Cleared on every call, so static items and the default selection from an earlier
            // build never pile up on a reused combo box.
            comboBox.StaticData = new StaticDataItemCollection();
            comboBox.DefaultSelection = new StaticDataItem();

            SimpleField simpleField = new SimpleField();
            // The explicit cast throws InvalidCastException when the field is not a SimpleField.
            simpleField = (SimpleField)field;

            if (simpleField.Lookup.Id != null)
            {
                comboBox.Lookup = new ChoiceDataSourceEntity();
                comboBox.Lookup.Id = simpleField.Lookup.Id;
                comboBox.Lookup.DisplayMember = simpleField.Lookup.Name;
            }
            else
            {
                // Only this branch fills static data. A reused combo box may still carry an old
                // Lookup here, and the check after the event binding resolves that case.
                foreach (ChoiceDataSourceEntity choiceDataSourceEntity in simpleField.ChoiceItemsSource)
                {
                    StaticDataItem staticDataItem = new StaticDataItem();
                    staticDataItem.Id = choiceDataSourceEntity.Id;
                    staticDataItem.DisplayText = (string)choiceDataSourceEntity.DisplayMember;
                    staticDataItem.Value = (string)choiceDataSourceEntity.ValueMember;
                    if (choiceDataSourceEntity.IsDefaultValue)
                    {
                        comboBox.DefaultSelection.DisplayText = (string)choiceDataSourceEntity.DisplayMember;
                        comboBox.DefaultSelection.Value = (string)choiceDataSourceEntity.ValueMember;
                    }

                    comboBox.StaticData.Add(staticDataItem);
                }
            }

            CommonInfo commonInfo = this.GetCommonInfo(folderForm);

            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(comboBox, commonInfo);
            folderForm.Actions.Add(folderForm, fieldConfirmedAction);

            DotNetAction fieldForcedValidAction = this.CreateFieldForcedValidAction(comboBox, commonInfo);
            folderForm.Actions.Add(folderForm, fieldForcedValidAction);

            bool isSelectedField = true;
            DotNetAction getPostValidationUpdatesAction = this.CreateGetPostValidationUpdatesAction(comboBox, isSelectedField, commonInfo);

            FormActionSummary confirmedActionSummary = new FormActionSummary();
            confirmedActionSummary.Identity = fieldConfirmedAction.Identity;

            FormActionSummary unconfirmedActionSummary = new FormActionSummary();
            unconfirmedActionSummary.Identity = fieldForcedValidAction.Identity;

            FormActionSummary actionSummaryToRemove = new FormActionSummary();
            actionSummaryToRemove.Identity = getPostValidationUpdatesAction.Identity;

            foreach (FormEvent formEvent in comboBox.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Confirm)
                {
                    formEvent.Actions.AddOrReplace(formEvent, confirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }

                if (formEvent.EventType == FormEventType.Forced)
                {
                    formEvent.Actions.AddOrReplace(formEvent, unconfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }
            }

            // Runs after the choices are set, because it only acts when a combo box has both
            // static items and a lookup id.
            this.CheckIfLookupExistsAlongWithStaticData(comboBox);
            if (existingControl == null)
            {
                cell.CellControls.Add(comboBox);
            }
            else
            {
                if (existingControl.ControlType != comboBox.ControlType)
                {
                    folderForm.ReplaceCellControl(cell, existingControl, comboBox);
                }
            }
        }

        /// <summary>
        /// When a combo box has both static items and a lookup id, the lookup is looked up on the
        /// server and cleared if it no longer exists, so a stale lookup carried by a reused control
        /// does not remain next to the static items. A combo box missing either part is left
        /// unchanged.
        /// </summary>
        private void CheckIfLookupExistsAlongWithStaticData(ComboBoxCaptureControl comboBox)
        {
            if (comboBox.StaticData != null && comboBox.StaticData.Count > 0 && comboBox.Lookup != null && !string.IsNullOrEmpty(comboBox.Lookup.Id))
            {
                ServerReader serverReader = new ServerReader();
                if (!serverReader.DoesLookupExist(new LookupIdentity() { Id = comboBox.Lookup.Id }))
                {
                    comboBox.Lookup = new ChoiceDataSourceEntity();
                }
            }
        }

        /// <summary>
        /// Adds or refreshes the check box capture control for a field, following the same reuse,
        /// tab-order and event-binding steps as AddTextField. Its checked state is taken from the
        /// field's default value on every call.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddCheckBox(FolderForm folderForm, CaptureField field, Cell cell, ref int tabIndex)
        {
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            FormControl existingControl = folderForm.GetFormControlUsingId(field.Identity.Id);
            CheckBoxCaptureControl checkBox = existingControl as CheckBoxCaptureControl;
            if (checkBox == null)
            {
                checkBox = this.CreateCheckBox(folderForm.FormIdentity, field.DisplayName, field.Identity.Id);

                if (folderForm.UseBrowserTabOrder)
                {
                    checkBox.TabIndex = 0;
                }
                else
                {
                    checkBox.TabIndex = tabIndex;
                    tabIndex++;
                }

                this.UpdateControlNameAndActions(field, folderForm, checkBox, existingControl);
                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(checkBox, folderForm.FormLayout, checkBox.Width);
                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(checkBox, existingControl);
                }
            }

            checkBox.FieldName = field.Name;
            checkBox.GeneralFormType = GeneralFormType.Design;
            // The field must be a SimpleField, because the cast result is dereferenced without a
            // null check.
            checkBox.IsChecked = this.GetCheckBoxDefaultValue((field as SimpleField).DefaultValue);

            CommonInfo commonInfo = this.GetCommonInfo(folderForm);

            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(checkBox, commonInfo);
            folderForm.Actions.Add(folderForm, fieldConfirmedAction);

            DotNetAction fieldForcedValidAction = this.CreateFieldForcedValidAction(checkBox, commonInfo);
            folderForm.Actions.Add(folderForm, fieldForcedValidAction);

            bool isSelectedField = true;
            DotNetAction getPostValidationUpdatesAction = this.CreateGetPostValidationUpdatesAction(checkBox, isSelectedField, commonInfo);

            FormActionSummary confirmedActionSummary = new FormActionSummary();
            confirmedActionSummary.Identity = fieldConfirmedAction.Identity;

            FormActionSummary unconfirmedActionSummary = new FormActionSummary();
            unconfirmedActionSummary.Identity = fieldForcedValidAction.Identity;

            FormActionSummary actionSummaryToRemove = new FormActionSummary();
            actionSummaryToRemove.Identity = getPostValidationUpdatesAction.Identity;

            foreach (FormEvent formEvent in checkBox.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Confirm)
                {
                    formEvent.Actions.AddOrReplace(formEvent, confirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }

                if (formEvent.EventType == FormEventType.Forced)
                {
                    formEvent.Actions.AddOrReplace(formEvent, unconfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, actionSummaryToRemove);
                }
            }

            if (existingControl == null)
            {
                cell.CellControls.Add(checkBox);
            }
            else
            {
                if (existingControl.ControlType != checkBox.ControlType)
                {
                    folderForm.ReplaceCellControl(cell, existingControl, checkBox);
                }
            }
        }

        /// <summary>
        /// Turns a field's default value into a checked state, returning false for anything that
        /// cannot be converted. Convert.ToBoolean gives false for null, accepts "true" or "false"
        /// in any letter case, and treats a nonzero number as true. A string such as "yes" throws
        /// FormatException and so yields false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The excception does not to be thrown.")]
        private bool GetCheckBoxDefaultValue(object value)
        {
            try
            {
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gives an unnamed form a name from the "{0}" template and saves it. Counter 0 fills the
        /// slot with nothing, and a positive counter fills it with "_" and the number. Example:
        /// template "Invoice{0}_Scan" gives "Invoice_Scan" for 0 and "Invoice_2_Scan" for 2. A form
        /// that already has a name keeps it, and save faults pass through to the caller.
        /// </summary>
        private void SaveFolderForm(string sessionId, bool release, Form form, int counter = 0)
        {
            string formName = string.Empty;
            if (counter > 0)
            {
                string suffix = "_" + counter.ToString(CultureInfo.InvariantCulture);
                formName = string.Format(CultureInfo.InvariantCulture, this.folderFormName, suffix);
            }
            else
            {
                formName = string.Format(CultureInfo.InvariantCulture, this.folderFormName, string.Empty);
            }

            if (string.IsNullOrEmpty(form.FormIdentity.Name))
            {
                form.FormIdentity.Name = formName;
            }

            try
            {
                this.SaveForm(sessionId, release, form);
            }
            catch (FaultException)
            {
                throw;
            }
        }

        /// <summary>
        /// Gives a new, unnamed form a name built as formName, "_" and the folder type version with
        /// illegal characters removed. It also resets the form's Version to 0 and its Id to empty,
        /// so the form is saved as a new form, and then checks the name with ValidateFormName.
        /// Nothing changes when overwriting or when the form already has a name. Example: formName
        /// "Invoice" with version 1.5 gives "Invoice_" followed by the cleaned text of "1.5".
        /// </summary>
        private void SetFormIdentity(FolderType folder, Form newForm, bool overwriteExisting, string formName)
        {
            if (!overwriteExisting && string.IsNullOrEmpty(newForm.FormIdentity.Name))
            {
                newForm.FormIdentity.Name = formName + "_" + FormConstants.RemoveIllegalCharacters(folder.Identity.Version.ToString(CultureInfo.InvariantCulture), false);
                newForm.FormIdentity.Version = 0;
                newForm.FormIdentity.Id = string.Empty;
                this.ValidateFormName(newForm.FormIdentity.Name);
            }
        }
    }
}
