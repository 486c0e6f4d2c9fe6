namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

    /// <summary>
    /// Code to build a document type form
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Its okay for now")]
    public class DocumentTypeFormBuilder : CaptureFormBuilder
    {
        #region Private members

        /// <summary>
        /// Request naming the document types and form kinds to build; null when the constructor
        /// receives data of another type, and replaced by a one-entry request in RegenerateForm.
        /// </summary>
        private BuildDocumentTypeFormData buildFormData;
        /// <summary>
        /// Name pattern with a {0} placeholder for a counter, set by TruncateFormName (for example
        /// "Invoice{0}_Scan") and expanded by SaveDocumentForm or passed to GetFormName.
        /// </summary>
        private string documentFormName;
        /// <summary>
        /// Set to true by RegenerateForm and not reset anywhere in this class; it switches the
        /// Build* methods and AddNewlyAddedDocTypeFieldsToForm from fresh-build behavior to reuse
        /// of the existing layout.
        /// </summary>
        private bool isRegenerate;
        /// <summary>
        /// Truncated document name plus form suffix, for example "Invoice_Scan", used by
        /// BuildDocumentTypeForm as the form name when the form still has none.
        /// </summary>
        private string docTypeFormName;
        /// <summary>
        /// Copy of the identity of the form being regenerated, attached as SourceFormIdentity when
        /// the rebuilt form is saved.
        /// </summary>
        private FormIdentity sourceFormIdentity;
        #endregion  // Private members

        #region Constructor

        /// <summary>Initializes a new instance of the DocumentTypeFormBuilder class.</summary>
        /// <param name="buildFormData">The build form data.</param>
        public DocumentTypeFormBuilder(BuildFormData buildFormData)
        {
            // The as-cast yields null for any other BuildFormData subtype; GenerateForm then
            // returns an empty collection, and every method that reads buildFormData.DocumentTypes
            // needs this to be non-null.
            this.buildFormData = (BuildFormData)buildFormData as BuildDocumentTypeFormData;
            // Starts empty so SaveDocumentForm formats an empty pattern if it runs before
            // TruncateFormName has set one.
            this.documentFormName = string.Empty;
        }
        #endregion

        /// <summary>
        /// Used to generate forms
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <returns>Form generation results</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Exactly one BuildFormResult is added per requested document type, in request order,
            // whether that type was built, skipped or not found.
            BuildFormResultCollection results = new BuildFormResultCollection();

            if (this.buildFormData != null)
            {
                // Returns a Hashtable with "DocumentType ID" and "Resource Identity of user who locked that document".
                Hashtable lockStatusForDocumentTypes = this.GetLockStatusForDocumentTypes(sessionId, this.buildFormData.DocumentTypes);

                bool isGenerationSuccessfulForAtLeastOneDocType = false;
                // Validates the session and yields the caller's resource identity, which is
                // compared below with each document type's lock owner; sessionId is passed by ref,
                // so the validator may replace the value used by all later service calls.
                ResourceIdentity owner = SessionValidator.Validate(ref sessionId);

                // Loop through each document to build the forms for.
                foreach (DocumentTypeIdentity currentDocType in this.buildFormData.DocumentTypes)
                {
                    // A fresh result per document type; the create methods write error messages
                    // into it through their ref parameter.
                    BuildFormResult buildResult = new BuildFormResult();
                    CaptureForms captureFormIdentities = new CaptureForms();

                    // The four slots start as empty identities rather than null, so the release
                    // logic below tests for a null or empty Id to tell which form kinds were not
                    // built in this pass.
                    captureFormIdentities.DocumentReviewForm = new FormIdentity();
                    captureFormIdentities.ScanForm = new FormIdentity();
                    captureFormIdentities.ValidationForm = new FormIdentity();
                    captureFormIdentities.VerificationForm = new FormIdentity();

                    // The same DocumentForm instance is handed to every create call for this
                    // document type, so each later build starts from the state the earlier build
                    // left on it.
                    DocumentForm newForm = new DocumentForm();                                    // Create a blank form.

                    this.SetFormNameAndCategory(newForm, this.buildFormData);

                    newForm.UseRelativeHeight = true;
                    newForm.ShowMandatoryAsterisk = true;

                    // A null document type produces an empty result for this entry, which is added
                    // at the end of the loop body.
                    DocumentType documentType = this.GetDocumentType(sessionId, currentDocType);

                    if (documentType != null)
                    {
                        bool isProblemFound = false;

                        // Check whether document is locked
                        ResourceIdentity lockOwner = lockStatusForDocumentTypes[currentDocType.Id] as ResourceIdentity;
                        // The shared format takes the item kind, the item name and a reason, and
                        // is reused for both early rejections and the final all-forms-exist
                        // message.
                        string formBuilderErrorMessage = Strings.GetString(StringName.SDKFormBuilderError);
                        // Document types without a parent are rejected with a formatted error and
                        // no forms are built for them; the continue skips the shared results.Add
                        // at the end.
                        if (documentType.ParentDocumentType == null)
                        {
                            string documenttypeError = string.Format(CultureInfo.InvariantCulture, formBuilderErrorMessage, Strings.GetString(StringName.DocumentType), documentType.Name, ErrorStrings.GetErrorString(ErrorCode.CE_CAPTURE_CONFIG_PROCESS_METHODS_NOT_SUPPORTED_FOR_NULL_PARENT_DOCUMENT_TYPES));
                            buildResult.ErrorMessage = documenttypeError;
                            results.Add(buildResult);
                            continue;
                    }

                        // Only a lock held by a different user blocks the build, using a
                        // case-insensitive id comparison; a lock held by the caller lets the build
                        // go on and is reported after release.
                        if (lockOwner != null && !(string.IsNullOrEmpty(lockOwner.Id)) && !lockOwner.Id.Equals(owner.Id, StringComparison.OrdinalIgnoreCase))
                        {
                            string docTypeIsLockedMsg = string.Format(CultureInfo.InvariantCulture, formBuilderErrorMessage, Strings.GetString(StringName.DocumentType), documentType.Name, ErrorStrings.GetErrorString(ErrorCode.CE_CONFIG_DATA_ITEM_LOCKED));
                            buildResult.ErrorMessage = docTypeIsLockedMsg;
                            results.Add(buildResult);
                            continue;
                        }

                        // isProblemFound ends up true when at least one create call built a form;
                        // each create call instead returns false and writes an error message when
                        // its form kind already exists.
                        isProblemFound = false;

                        // Forms are built in the order scan, validation, verification, review;
                        // each create call that finds an existing form overwrites
                        // buildResult.ErrorMessage, so only the last such message survives.
                        if (this.buildFormData.CreateScanForm)
                        {
                            // The create call sits before || isProblemFound so it always runs;
                            // with the operands reversed a true flag would short-circuit and skip
                            // building this form kind.
                            isProblemFound = this.CreateDocumentTypeScanForm(sessionId, ref buildResult, captureFormIdentities, newForm, documentType) || isProblemFound;
                        }

                        if (this.buildFormData.CreateValidationForm)
                        {
                            isProblemFound = this.CreateDocumentTypeValidationForm(sessionId, ref buildResult, captureFormIdentities, newForm, documentType) || isProblemFound;
                        }

                        if (this.buildFormData.CreateVerificationForm)
                        {
                            isProblemFound = this.CreateDocumentTypeVerificationForm(sessionId, ref buildResult, captureFormIdentities, newForm, documentType) || isProblemFound;
                        }

                        if (this.buildFormData.CreateDocumentReviewForm)
                        {
                            isProblemFound = this.CreateDocumentTypeReviewForm(sessionId, ref buildResult, captureFormIdentities, newForm, documentType) || isProblemFound;
                        }

                        // The flag stays true once any document type in the request had a form
                        // built.
                        isGenerationSuccessfulForAtLeastOneDocType = isProblemFound ? true : isGenerationSuccessfulForAtLeastOneDocType;

                        // Release links the built forms to the document type on the service;
                        // without BuildAndRelease the create calls still save the forms but
                        // nothing is linked here.
                        if (this.buildFormData.BuildAndRelease)
                        {
                            // Stays false unless the service update below returns normally, which
                            // gates the lock-owner message at the end.
                            bool doesUpdateFormsSucceed = false;

                            // Only release if there isn't an error with creating the document type form.
                            if (captureFormIdentities.DocumentReviewForm != null || captureFormIdentities.ScanForm != null
                                || captureFormIdentities.ValidationForm != null || captureFormIdentities.VerificationForm != null)
                            {
                                // For each slot not filled in this pass, the form the document
                                // type already references is kept, so updating the links does not
                                // clear it; building only a scan form, for example, keeps the
                                // existing validation, verification and review links.
                                if (documentType.Forms != null)
                                {
                                    // Make sure that ids and version info that the user may selected are retained.
                                    if (captureFormIdentities.DocumentReviewForm == null || string.IsNullOrEmpty(captureFormIdentities.DocumentReviewForm.Id))
                                    {
                                        if (documentType.Forms.DocumentReviewForm != null)
                                        {
                                            captureFormIdentities.DocumentReviewForm = documentType.Forms.DocumentReviewForm;
                                        }
                                    }

                                    if (captureFormIdentities.ValidationForm == null || string.IsNullOrEmpty(captureFormIdentities.ValidationForm.Id))
                                    {
                                        if (documentType.Forms.ValidationForm != null)
                                        {
                                            captureFormIdentities.ValidationForm = documentType.Forms.ValidationForm;
                                        }
                                    }

                                    if (captureFormIdentities.VerificationForm == null || string.IsNullOrEmpty(captureFormIdentities.VerificationForm.Id))
                                    {
                                        if (documentType.Forms.VerificationForm != null)
                                        {
                                            captureFormIdentities.VerificationForm = documentType.Forms.VerificationForm;
                                        }
                                    }

                                    if (captureFormIdentities.ScanForm == null || string.IsNullOrEmpty(captureFormIdentities.ScanForm.Id))
                                    {
                                        if (documentType.Forms.ScanForm != null)
                                        {
                                            captureFormIdentities.ScanForm = documentType.Forms.ScanForm;
                                        }
                                    }
                                }

                                // The update sends all four slots at once, including those copied
                                // from the document type's current links.
                                try
                                {
                                    this.UpdateDocumentTypeForms(sessionId, documentType.Identity, captureFormIdentities);
                                    // Set only after the call returns, so a handled fault leaves
                                    // it false and suppresses the final message.
                                    doesUpdateFormsSucceed = true;
                                }
                                catch (FaultException fe)
                                {
                                    // The fault's code name carries the numeric error code as
                                    // text; only the not-valid-document code becomes an error
                                    // message on this result, and any other fault propagates,
                                    // ending the loop and discarding the results gathered so far.
                                    if (fe.Code.Name == ((int)ErrorCode.CE_CAPTURE_CONFIG_DATA_NOT_VALID_DOCUMENT).ToString(CultureInfo.CurrentCulture))
                                    {
                                        // This message replaces any form-exists message already on
                                        // the result.
                                        buildResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ErrorUpdatingDocumentTypeForms), documentType.Identity.Name);
                                        doesUpdateFormsSucceed = false;
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }

                            // If all new forms created have failed, and document is already locked by self than the error is not displayed earlier. So, need to display it at the end here.
                            if (doesUpdateFormsSucceed)
                            {
                                // When no form was built because every requested kind already
                                // existed and the caller holds the lock, the earlier checks
                                // reported no lock problem, so an all-forms-exist message is set
                                // here, replacing the last per-form message.
                                if (!isProblemFound && lockOwner != null && !string.IsNullOrEmpty(lockOwner.Id) && lockOwner.Id.Equals(owner.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    string docTypeIsLockedMsg = string.Format(CultureInfo.InvariantCulture, formBuilderErrorMessage, Strings.GetString(StringName.Document), documentType.Name, Strings.GetString(StringName.AllFormsAlreadyExist));
                                    buildResult.ErrorMessage = docTypeIsLockedMsg;
                                }
                            }
                        }
                    }

                    // Reached for built, partially built and null document types alike; the
                    // rejected cases above add their own result before continue.
                    results.Add(buildResult);
                }
            }

            return results;
        }

        /// <summary>
        /// Regenerate form identified by formIdentity. This is done by updating the column and all field controls with latest document type fields 
        /// </summary>
        /// <param name="sessionId">session token</param>
        /// <param name="form">The form to be updated</param>
        /// <param name="regenerateFormOptions">Various options which determine the manner in which the regeneration is to be done</param>
        /// <returns>RegenerateFormsResult result object</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Both arguments are required; form must also be a DocumentForm, because documentForm
            // is dereferenced below without a null check.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // A copy is taken before the form is mutated, so the saved regenerated form can refer
            // back to the identity it was rebuilt from.
            this.sourceFormIdentity = new FormIdentity
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };

            DocumentForm documentForm = form as DocumentForm;
            // Replaces any build request held by this instance with one listing only this form's
            // document type.
            this.buildFormData = new BuildDocumentTypeFormData();

            this.buildFormData.DocumentTypes = new DocumentTypeIdentityCollection();

            // A form without a stored document type identity gets one whose Id is its capture
            // reference id, so the match below can find it.
            if (documentForm.DocumentTypeIdentity == null)
            {
                documentForm.DocumentTypeIdentity = new DocumentTypeIdentity();
                documentForm.DocumentTypeIdentity.Id = documentForm.CaptureReferenceId;
            }

            this.buildFormData.DocumentTypes.Add(documentForm.DocumentTypeIdentity);
            // Marks the request as build-and-release for the shared helpers; the actual link
            // update here is controlled by regenerateFormOptions.Release.
            this.buildFormData.BuildAndRelease = true;

            // From here on, the Build* methods and AddNewlyAddedDocTypeFieldsToForm take the
            // regenerate path for this instance.
            this.isRegenerate = true;

            if (this.buildFormData != null)
            {
                // Matches by CaptureReferenceId; when the form's stored DocumentTypeIdentity
                // carries a different Id, no entry matches and the result is returned without any
                // rebuild.
                DocumentTypeIdentity targetDocumentType = this.buildFormData.DocumentTypes.SingleOrDefault<DocumentTypeIdentity>(docType => docType.Id == (form as DocumentForm).CaptureReferenceId);

                if (targetDocumentType != null)
                {
                    // Version is reset to 0 on the shared identity object before the lookup;
                    // BuildDocumentTypeForm later assigns this same object to the form.
                    targetDocumentType.Version = 0;
                    DocumentType documentType = this.GetDocumentType(sessionId, targetDocumentType, true);

                    // When the field-name check reports a clash, regeneration stops and the result
                    // object is returned as it stands, with nothing rebuilt or saved.
                    if (documentType != null && this.CheckIfFieldNameAlreadyExistsInForm(form, documentType.FieldGroups))
                    {
                        return this.RegenerateFormsResult;
                    }

                    // Slots start null here, unlike GenerateForm, so a non-null slot means that
                    // form kind was rebuilt in this call.
                    CaptureForms captureFormIdentities = new CaptureForms();

                    if (documentType != null)
                    {
                        // Only the builder matching the form's own type runs, so at most one slot
                        // is filled; the form object passed in is rebuilt in place and saved,
                        // because saveToRepository is true.
                        if (documentForm.FormType == FormType.ManagedDocument)
                        {
                            Form scanForm = this.BuildScanForm(sessionId, documentForm, documentType, true, regenerateFormOptions);

                            if (scanForm != null)
                            {
                                captureFormIdentities.ScanForm = scanForm.FormIdentity;
                                // The rebuilt identity is linked with Version 0, as the create
                                // methods used by GenerateForm also do.
                                captureFormIdentities.ScanForm.Version = 0;
                            }
                        }

                        if (documentForm.FormType == FormType.ValidationForm)
                        {
                            Form validationForm = this.BuildValidationForm(sessionId, documentForm, documentType, true, regenerateFormOptions);

                            if (validationForm != null)
                            {
                                captureFormIdentities.ValidationForm = validationForm.FormIdentity;
                                captureFormIdentities.ValidationForm.Version = 0;
                            }
                        }

                        if (documentForm.FormType == FormType.VerificationForm)
                        {
                            Form verificationForm = this.BuildVerificationForm(sessionId, documentForm, documentType, true, regenerateFormOptions);

                            if (verificationForm != null)
                            {
                                captureFormIdentities.VerificationForm = verificationForm.FormIdentity;
                                captureFormIdentities.VerificationForm.Version = 0;
                            }
                        }

                        if (documentForm.FormType == FormType.DocumentReviewForm)
                        {
                            Form documentReviewForm = this.BuildDocumentReviewForm(sessionId, documentForm, documentType, true, regenerateFormOptions);

                            if (documentReviewForm != null)
                            {
                                captureFormIdentities.DocumentReviewForm = documentReviewForm.FormIdentity;
                                captureFormIdentities.DocumentReviewForm.Version = 0;
                            }
                        }
                    }

                    // Release links the rebuilt form to the document type; nothing is sent when no
                    // slot was filled.
                    if (regenerateFormOptions.Release)
                    {
                        if (captureFormIdentities.DocumentReviewForm != null || captureFormIdentities.ScanForm != null
                                || captureFormIdentities.ValidationForm != null || captureFormIdentities.VerificationForm != null)
                        {
                            // The three slots not rebuilt are taken from the document type's
                            // current links, assigned even when those links are null, unlike
                            // GenerateForm, which only copies non-null links.
                            if (documentType.Forms != null)
                            {
                                // Make sure that ids and version info that the user may selected are retained.
                                if (captureFormIdentities.DocumentReviewForm == null || string.IsNullOrEmpty(captureFormIdentities.DocumentReviewForm.Id))
                                {
                                    captureFormIdentities.DocumentReviewForm = documentType.Forms.DocumentReviewForm;
                                }

                                if (captureFormIdentities.ValidationForm == null || string.IsNullOrEmpty(captureFormIdentities.ValidationForm.Id))
                                {
                                    captureFormIdentities.ValidationForm = documentType.Forms.ValidationForm;
                                }

                                if (captureFormIdentities.VerificationForm == null || string.IsNullOrEmpty(captureFormIdentities.VerificationForm.Id))
                                {
                                    captureFormIdentities.VerificationForm = documentType.Forms.VerificationForm;
                                }

                                if (captureFormIdentities.ScanForm == null || string.IsNullOrEmpty(captureFormIdentities.ScanForm.Id))
                                {
                                    captureFormIdentities.ScanForm = documentType.Forms.ScanForm;
                                }
                            }

                            try
                            {
                                // The update carries the rebuilt slot together with the copied
                                // links.
                                this.UpdateDocumentTypeForms(sessionId, documentType.Identity, captureFormIdentities);
                            }
                            catch (FaultException fe)
                            {
                                // The not-valid-document fault is downgraded to a warning on the
                                // regenerate result; any other fault propagates to the caller.
                                if (fe.Code.Name == ((int)ErrorCode.CE_CAPTURE_CONFIG_DATA_NOT_VALID_DOCUMENT).ToString(CultureInfo.CurrentCulture))
                                {
                                    this.RegenerateFormsResult.Warnings.Add(string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ErrorUpdatingDocumentTypeForms), documentType.Identity.Name));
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
        /// Returns the dynamic form for the given document type
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="documentId">document ID</param>
        /// <param name="version">document version</param>
        /// <param name="formType">Type of dynamic form</param>
        /// <returns>An instance of Form</returns>
        public Form GetDocumentTypeForm(string sessionId, string documentId, double version, FormType formType)
        {
            // Builds an unsaved form of the requested kind for the given document type id and
            // version; any other formType returns null without building anything.
            var documentIdentity = new DocumentTypeIdentity { Id = documentId, Version = version };
            var docType = this.GetDocumnetType(sessionId, documentIdentity);
            DocumentForm newForm = new DocumentForm();
            // OverwriteExisting false sends the Build* methods down the non-overwrite path;
            // Release has no effect there because saveToRepository is false.
            RegenerateFormOptions options = new RegenerateFormOptions();
            options.OverwriteExisting = false;
            options.Release = true;
            if (formType == FormType.ManagedDocument)
            {
                // With saveToRepository false the form is named through GetFormName from the
                // documentFormName pattern instead of being saved; BuildDocumentTypeForm reads
                // buildFormData.DocumentTypes, so this instance must hold
                // BuildDocumentTypeFormData, and if RegenerateForm ran earlier on it the
                // regenerate path is taken instead.
                return this.BuildScanForm(sessionId, newForm, docType, false, options);
            }

            if (formType == FormType.ValidationForm)
            {
                return this.BuildValidationForm(sessionId, newForm, docType, false, options);
            }

            if (formType == FormType.VerificationForm)
            {
                return this.BuildVerificationForm(sessionId, newForm, docType, false, options);
            }

            if (formType == FormType.DocumentReviewForm)
            {
                return this.BuildDocumentReviewForm(sessionId, newForm, docType, false, options);
            }

            return null;
        }

        /// <summary>
        /// Get type of document corresponding to a document id
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="documentIdentity">document identifier</param>
        /// <returns>Returns document type</returns>
        private DocumentType GetDocumnetType(string sessionId, DocumentTypeIdentity documentIdentity)
        {
            // A channel factory is created per call and disposed by the using block once the
            // document type has been fetched.
            using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                ICaptureConfigurationService documentTypeServiceCommunicator = channelFactory.CreateChannel();
                return documentTypeServiceCommunicator.GetDocumentType(sessionId, documentIdentity);
            }
        }

        /// <summary>
        /// Builds the scan form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <param name="saveToRepository">if set to <c>true</c> [save to repository].</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>Returns build scan form</returns>
        private Form BuildScanForm(string sessionId, DocumentForm newForm, DocumentType document, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            // Three paths: with OverwriteExisting the form is only rebuilt and optionally saved,
            // keeping its name; otherwise a fresh build applies defaults and the ManagedDocument
            // type, or a regeneration applies the options, and both then name, build and either
            // save or name the form.
            string appendString = string.Empty;
            appendString = "_Scan";
            bool overwriteExisting = false;
            // The name is captured before defaults or options are applied; SetFormIdentity builds
            // on it when the form ends up without a name.
            string formName = newForm.FormIdentity.Name;
            if (regenerateFormOptions.OverwriteExisting)
            {
                // Positional arguments here are isRegenerate false and overwriteExisting true,
                // which skips all naming inside BuildDocumentTypeForm.
                this.BuildDocumentTypeForm(document, newForm, appendString, false, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                }
            }
            else
            {
                // The form type is set before BuildDocumentTypeForm, which chooses between
                // verification and scan/validation controls by that type.
                if (!this.isRegenerate)
                {
                    this.SetFormDefaults(newForm, sessionId);
                    newForm.FormType = FormType.ManagedDocument;
                }
                else
                {
                    // A regenerated form keeps its existing type, since only the fresh path
                    // assigns one.
                    this.UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);
                }

                // Names the form only when its name is still empty at this point.
                this.SetFormIdentity(document, newForm, regenerateFormOptions.OverwriteExisting, formName);

                // The local overwriteExisting, always false, is passed in the isRegenerate
                // position, so BuildDocumentTypeForm derives docTypeFormName from the document
                // name and "_Scan".
                this.BuildDocumentTypeForm(document, newForm, appendString, overwriteExisting);
                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        // Fresh builds go through SaveDocumentForm, which fills an empty name from
                        // the documentFormName pattern with no counter.
                        this.SaveDocumentForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        // Regenerated forms record the identity they were rebuilt from before
                        // being saved with the caller's options.
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    // Unsaved forms are named from the pattern set during BuildDocumentTypeForm;
                    // GetFormName receives it with its {0} placeholder still in place.
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.documentFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Builds the validation form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <param name="saveToRepository">if set to <c>true</c> [save to repository].</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>Returns build validation form</returns>
        private Form BuildValidationForm(string sessionId, DocumentForm newForm, DocumentType document, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string appendString = string.Empty;
            // Same flow as BuildScanForm, with the ValidationForm type and the "_Validation"
            // suffix.
            appendString = "_Validation";
            string formName = newForm.FormIdentity.Name;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildDocumentTypeForm(document, newForm, appendString, false, regenerateFormOptions.OverwriteExisting);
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

                this.SetFormIdentity(document, newForm, regenerateFormOptions.OverwriteExisting, formName);

                // regenerateFormOptions.OverwriteExisting is false in this branch, so, as in
                // BuildScanForm, BuildDocumentTypeForm's isRegenerate parameter receives false.
                this.BuildDocumentTypeForm(document, newForm, appendString, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveDocumentForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.documentFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Builds the verification form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <param name="saveToRepository">if set to <c>true</c> [save to repository].</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>Returns build verification form.</returns>
        private Form BuildVerificationForm(string sessionId, DocumentForm newForm, DocumentType document, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string appendString = string.Empty;
            // Same flow as BuildScanForm, with the VerificationForm type and the "_Verification"
            // suffix; on the overwrite path the form must already carry the verification type to
            // get verification controls.
            appendString = "_Verification";
            string formName = newForm.FormIdentity.Name;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildDocumentTypeForm(document, newForm, appendString, false, regenerateFormOptions.OverwriteExisting);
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

                this.SetFormIdentity(document, newForm, regenerateFormOptions.OverwriteExisting, formName);

                // Passes false into the isRegenerate position, as in the other builders.
                this.BuildDocumentTypeForm(document, newForm, appendString, regenerateFormOptions.OverwriteExisting);
                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveDocumentForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.documentFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Builds the document review form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <param name="saveToRepository">if set to <c>true</c> [save to repository].</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>Retruns the build document review form.</returns>
        private Form BuildDocumentReviewForm(string sessionId, DocumentForm newForm, DocumentType document, bool saveToRepository, RegenerateFormOptions regenerateFormOptions)
        {
            string appendString = string.Empty;
            // Same flow as BuildScanForm, with the DocumentReviewForm type and the
            // "_DocumentReview" suffix; review forms get the scan/validation control set.
            appendString = "_DocumentReview";
            bool overwriteExisting = false;
            string formName = newForm.FormIdentity.Name;
            if (regenerateFormOptions.OverwriteExisting)
            {
                this.BuildDocumentTypeForm(document, newForm, appendString, false, regenerateFormOptions.OverwriteExisting);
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

                this.SetFormIdentity(document, newForm, regenerateFormOptions.OverwriteExisting, formName);

                this.BuildDocumentTypeForm(document, newForm, appendString, overwriteExisting);
                if (saveToRepository)
                {
                    if (!this.isRegenerate)
                    {
                        this.SaveDocumentForm(sessionId, regenerateFormOptions.Release, newForm, 0);
                    }
                    else
                    {
                        newForm.SourceFormIdentity = this.sourceFormIdentity;
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);
                    }
                }
                else
                {
                    newForm.FormIdentity.Name = this.GetFormName(sessionId, this.documentFormName);
                }
            }

            return newForm;
        }

        /// <summary>
        /// Saves the document form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="release">if set to <c>true</c> [release].</param>
        /// <param name="form">The form.</param>
        /// <param name="counter">The counter.</param>
        private void SaveDocumentForm(string sessionId, bool release, Form form, int counter = 0)
        {
            // Expands the {0} placeholder with "_" and the counter, or with nothing when the
            // counter is 0; for "Invoice{0}_Scan", counter 0 gives "Invoice_Scan" and counter 2
            // gives "Invoice_2_Scan".
            string formName = string.Empty;
            if (counter > 0)
            {
                string counterString = "_" + counter.ToString(CultureInfo.InvariantCulture);

                formName = string.Format(CultureInfo.InvariantCulture, this.documentFormName, counterString);
            }
            else
            {
                formName = string.Format(CultureInfo.InvariantCulture, this.documentFormName, string.Empty);
            }

            // The generated name is applied only when the form has none, so a name already on the
            // form takes precedence.
            if (string.IsNullOrEmpty(form.FormIdentity.Name))
            {
                form.FormIdentity.Name = formName;
            }

            // A FaultException from SaveForm is rethrown unchanged to the caller.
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
        /// Builds the document type form.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="form">The form.</param>
        /// <param name="appendedString">The appended string.</param>
        /// <param name="isRegenerate">if set to <c>true</c> [is regenerate].</param>
        /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "isRegenerate", Justification = "needed")]
        private void BuildDocumentTypeForm(DocumentType document, DocumentForm form, string appendedString = null, bool isRegenerate = false, bool overwriteExisting = false)
        {
            // The identity is reset, then replaced by the matching request entry; SingleOrDefault
            // throws InvalidOperationException if the request lists the same id twice.
            form.DocumentTypeIdentity = new DocumentTypeIdentity();
            if (this.buildFormData.DocumentTypes != null)
            {
                DocumentTypeIdentity documentIdentity = this.buildFormData.DocumentTypes.SingleOrDefault<DocumentTypeIdentity>(docType => docType.Id == document.Identity.Id);

                if (documentIdentity != null)
                {
                    form.DocumentTypeIdentity = documentIdentity;
                }
            }

            // Naming is skipped entirely when overwriting, leaving the form's current name and
            // title as they are.
            if (!overwriteExisting)
            {
                if (!isRegenerate)
                {
                    // The document's own Name is overwritten with the cleaned value, so the change
                    // is visible on the DocumentType object passed in.
                    document.Name = FormConstants.RemoveIllegalCharacters(document.Name, false);

                    // Sets docTypeFormName and documentFormName from the cleaned document name and
                    // suffix; the title comes from the form's name as it stands before the
                    // assignment below.
                    this.TruncateFormName(document.Name, appendedString);
                    if (!string.IsNullOrEmpty(form.FormIdentity.Name))
                    {
                        form.Title = FormConstants.RemoveIllegalCharactersFromTitle(form.FormIdentity.Name);
                    }
                }
                else
                {
                    // Regeneration keeps the form's own name, only cutting it to 80 characters
                    // with no suffix: a 90-character name keeps its first 80.
                    this.TruncateFormName(form.FormIdentity.Name, string.Empty);
                }

                // docTypeFormName is used only when the form still has no name; otherwise the
                // existing name is cleaned of illegal characters.
                if (string.IsNullOrEmpty(form.FormIdentity.Name))
                {
                    form.FormIdentity.Name = this.docTypeFormName;
                }
                else
                {
                    form.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(form.FormIdentity.Name, false);
                }
            }
            
            // Form variables and the capture reference tie the form to this document type's id and
            // version.
            form.FormVariables = this.CreateDocumentTypeFormVariables(form.FormVariables, document.Identity.Id);
            form.CaptureReferenceId = document.Identity.Id;
            form.CaptureReferenceVersion = document.Identity.Version;
            // The controls below go into Columns[0], so the form must hold at least one column
            // after this call.
            this.AddFormColumn(form);

            // Create controls
            if (form.FormType == FormType.VerificationForm)
            {
                // Verification forms get verification controls; every other type, including
                // document review, gets the scan/validation control set.
                this.CreateControlsForVerificationForms(document, form, form.Columns[0]);
            }
            else
            {
                this.CreateControlsForScanAndValidationForms(document, form, form.Columns[0]);
            }

            // Form-level save actions are added after the controls, both on the FormConfirmed
            // action type.
            CommonInfo commonInfo = this.GetCommonInfo(form);

            DotNetAction saveChangesAction = this.CreateSaveChangesAction(commonInfo);
            form.Actions.Add(form, saveChangesAction, FormActionType.FormConfirmed);

            DotNetAction saveFieldChangesAction = this.CreateSaveFieldChangesAction(commonInfo);
            form.Actions.Add(form, saveFieldChangesAction, FormActionType.FormConfirmed);
        }

        /// <summary>
        /// Updates the document type forms.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="captureForms">The capture forms.</param>
        private void UpdateDocumentTypeForms(string sessionId, DocumentTypeIdentity documentTypeIdentity, CaptureForms captureForms)
        {
            // Sends the four links in one call over a per-call channel factory that is disposed
            // afterwards; a service fault reaches the caller, which decides how to report it.
            using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                ICaptureConfigurationService documentTypeServiceCommunicator = channelFactory.CreateChannel();
                documentTypeServiceCommunicator.UpdateDocumentTypeForms(sessionId, documentTypeIdentity, captureForms, false);
            }
        }

        /// <summary>
        /// Gets the document group of a document type through the capture configuration service.
        /// </summary>
        /// <param name="sessionId">session token</param>
        /// <param name="documentTypeIdentity">document type identity for which group is requested</param>
        /// <returns>document group of the document type</returns>
        private DocumentGroup GetDocumentGroup(string sessionId, DocumentTypeIdentity documentTypeIdentity)
        {
            // A null identity returns null without contacting the service.
            DocumentGroup result = null;

            if (documentTypeIdentity != null)
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    var documentTypeServiceCommunicator = channelFactory.CreateChannel();
                    result = documentTypeServiceCommunicator.GetDocumentGroup2(sessionId, documentTypeIdentity);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the lock status for document types.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="documentTypes">The document types.</param>
        /// <returns>Returns a table of the lock owners keyed by document type id.</returns>
        private Hashtable GetLockStatusForDocumentTypes(string sessionId, DocumentTypeIdentityCollection documentTypes)
        {
            // Calls the service once per group rather than once per document type: after fetching
            // a type's group, every other requested type in that group gets the same lock owner;
            // types A and B in group G locked by user U give one call and entries A→U and B→U.
            Hashtable result = new Hashtable();
            foreach (DocumentTypeIdentity documentType in documentTypes)
            {
                // Keys are the ids as given, compared by Hashtable's default case-sensitive string
                // equality, while group membership below is matched case-insensitively.
                if (!result.ContainsKey(documentType.Id))
                {
                    DocumentGroup documentTypeGroup = this.GetDocumentGroup(sessionId, documentType);
                    // A type without a group gets no entry and reads as unlocked in GenerateForm.
                    if (documentTypeGroup != null)
                    {
                        result.Add(documentType.Id, documentTypeGroup.LockedBy);

                        foreach (DocumentTypeIdentity docType in documentTypes)
                        {
                            if (!result.ContainsKey(docType.Id) && documentTypeGroup.DocumentTypes.Exists(item => item.Identity.Id.Equals(docType.Id, StringComparison.OrdinalIgnoreCase)))
                            {
                                result.Add(docType.Id, documentTypeGroup.LockedBy);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the document document type form variables.
        /// </summary>
        /// <param name="varCollection">Form variables collection</param>
        /// <param name="documentTypeId">Document type identifier</param>
        /// <returns>Returns the formVariableCollection</returns>
        private FormVariableCollection CreateDocumentTypeFormVariables(FormVariableCollection varCollection, string documentTypeId)
        {
            // Adds or updates three string variables: the document type id under
            // DocumentVariableName, plus SelectedPageId and DocumentId with empty values; the same
            // collection instance is returned.
            FormVariable doctypeIdVariable = new FormVariable();
            doctypeIdVariable.Identity = new FormVariableIdentity();
            doctypeIdVariable.Identity.Name = DocumentVariableName;
            doctypeIdVariable.VariableType = "String";
            doctypeIdVariable.Value = documentTypeId;
            varCollection.AddOrUpdateFormVariable(doctypeIdVariable);

            FormVariable selectedPageId = new FormVariable();
            selectedPageId.Identity = new FormVariableIdentity();
            selectedPageId.Identity.Name = "SelectedPageId";
            selectedPageId.VariableType = "String";
            selectedPageId.Value = string.Empty;
            varCollection.AddOrUpdateFormVariable(selectedPageId);

            FormVariable documentIdentity = new FormVariable();
            documentIdentity.Identity = new FormVariableIdentity();
            documentIdentity.Identity.Name = DocumentId;
            documentIdentity.VariableType = "String";
            documentIdentity.Value = string.Empty;
            varCollection.AddOrUpdateFormVariable(documentIdentity);

            return varCollection;
        }

        /// <summary>
        /// Creates the controls for scan and validation forms.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="column">The column.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void CreateControlsForScanAndValidationForms(DocumentType document, DocumentForm documentForm, FormColumn column)
        {
            // Reconciles existing controls with the document's current fields first, then adds
            // controls for fields that have none.
            CaptureFieldCollection captureFields = this.GetAllDocumentFields(document);
            StringCollection controlsAdded = new StringCollection();
            // New controls are numbered starting from the tab index GetMaxTabIndex reports for the
            // form.
            int tabIndex = this.GetMaxTabIndex(documentForm);

            // Walks every cell in the form, not just the given column, so existing controls are
            // refreshed wherever they sit.
            foreach (Cell cell in documentForm.GetAllCellControlsInForm())
            {
                for (int j = 0; j < cell.CellControls.Count; j++)
                {
                    FormControl control = cell.CellControls[j];

                    if (this.IsCaptureControl(control))
                    {
                        CaptureField captureField = captureFields.Find(y => y.Identity.Id == control.Id);

                        // A control is kept only when its field still exists and maps to a
                        // supported control type; the helper then refreshes it in place.
                        if (captureField != null && this.AddCaptureFieldToCell(captureField, cell, documentForm, ref tabIndex))
                        {
                            controlsAdded.AddUniqueString(captureField.Identity.Id);
                        }
                        else
                        {
                            // Otherwise the control's capture actions are removed and its mappings
                            // in non-capture actions cleared before it leaves the cell.
                            this.RemoveScanValidationCaptureFormActions(documentForm, control);
                            this.ClearControlMappingsInNormalFormActions(documentForm.Actions.Where(x => x.IsCapture == false), RegenerationFieldStatus.Removed, control.Name, control.Id);
                            cell.CellControls.Remove(control);
                            // Step back because removal shifted the next control into index j;
                            // without it, the control right after each removed one would be
                            // skipped.
                            j--;
                        }
                    }
                }
            }

            // controlsAdded holds the field ids that already have a control, so only fields
            // without one are placed.
            this.AddNewlyAddedDocTypeFieldsToForm(document, documentForm, column, controlsAdded, false, ref tabIndex);
        }

        /// <summary>
        /// Adds the newly added doc type fields to form.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="column">The column.</param>
        /// <param name="controlsAdded">The controls added.</param>
        /// <param name="isVerificationForm">if set to <c>true</c> [is verification form].</param>
        /// <param name="tabIndex">The tab control</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        private void AddNewlyAddedDocTypeFieldsToForm(DocumentType document, DocumentForm documentForm, FormColumn column, StringCollection controlsAdded, bool isVerificationForm, ref int tabIndex)
        {
            // Counts placed field groups; it is read only on fresh builds, to pick the row for
            // each group.
            int rowCount = 0;

            foreach (FieldGroup fieldGroup in document.FieldGroups)
            {
                Cell matchingCell = null;
                if (this.isRegenerate)
                {
                    // On regeneration each field group owns the cell whose Id equals the group id,
                    // searched across all rows of the column.
                    matchingCell = column.Rows.SelectMany(row => row.Cells, (row, cell) => new { row, cell }).Where(a => a.cell.Id == fieldGroup.Identity.Id).Select(a => a.cell).FirstOrDefault();

                    // A group without a cell gets a new last row only if some of its fields are
                    // still unplaced; a group whose fields all kept their controls is skipped, and
                    // rowCount is not advanced.
                    if (matchingCell == null)
                    {
                        bool allControlsAvailable = true;
                        foreach (CaptureField field in fieldGroup.Fields)
                        {
                            if (controlsAdded.Find(x => x == field.Identity.Id) == null)
                            {
                                allControlsAvailable = false;
                                break;
                            }
                        }

                        if (!allControlsAvailable)
                        {
                            this.AddFormRow(column, rowCount: column.Rows.Count);
                            matchingCell = column.Rows.Last().Cells[0];
                        }
                    }
                }
                else
                {
                    // Fresh build: the first group uses row 0, which the column already holds, and
                    // each later group adds a row, so three groups use rows 0, 1 and 2.
                    if (rowCount > 0)
                    {
                        this.AddFormRow(column, rowCount);
                    }

                    matchingCell = column.Rows[rowCount].Cells[0];
                }

                if (matchingCell != null)
                {
                    // Tagging the cell with the group id lets a later regeneration find it again.
                    matchingCell.Id = fieldGroup.Identity.Id;
                    matchingCell.Visible = true;

                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        // Fields that already have a control in the form are left where they are.
                        if (controlsAdded.Find(x => x == field.Identity.Id) == null)
                        {
                            if (isVerificationForm)
                            {
                                this.AddFieldForVerificationToCell(field, matchingCell, documentForm, ref tabIndex);
                            }
                            else
                            {
                                this.AddCaptureFieldToCell(field, matchingCell, documentForm, ref tabIndex);
                            }
                        }
                    }

                    // Cell height is the sum of control heights plus 2 per control, so three
                    // controls 20 high give 66.
                    matchingCell.Height = matchingCell.CellControls.Sum(control => control.Height + 2);
                    rowCount++;
                }
            }
        }

        /// <summary>
        /// Adds the capture field to cell.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="tabIndex">The tab control</param>
        /// <returns>Returns Whether field is added or not</returns>
        private bool AddCaptureFieldToCell(CaptureField field, Cell cell, DocumentForm documentForm, ref int tabIndex)
        {
            bool result = false;
            // Field types that map to none of the four cases return false, which callers treat as
            // a control to remove.
            switch (GetFormControlTypeForCaptureFieldType(field.FieldType))
            {
                case FormControlType.TextFieldCaptureControl:
                    this.AddTextField(documentForm, field, cell, ref tabIndex);
                    result = true;
                    break;

                case FormControlType.CheckBoxCaptureControl:
                    this.AddCheckBox(documentForm, field, cell, ref tabIndex);
                    result = true;
                    break;

                case FormControlType.ComboBoxCaptureControl:
                    this.AddComboBox(documentForm, field, cell, ref tabIndex);
                    result = true;
                    break;

                case FormControlType.TableCaptureControl:
                    // The table control type implies the field is a TableField; the cast throws
                    // InvalidCastException otherwise.
                    this.AddTableControl(documentForm, (TableField)field, cell, ref tabIndex);
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Creates the controls for verification forms.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="column">The column.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void CreateControlsForVerificationForms(DocumentType document, DocumentForm documentForm, FormColumn column)
        {
            CaptureFieldCollection captureFields = this.GetAllDocumentFields(document);
            StringCollection controlsAdded = new StringCollection();

            int tabIndex = this.GetMaxTabIndex(documentForm);

            // Unlike the scan path, only cells of the given column are visited; ToList takes a
            // snapshot of them before the loop.
            foreach (Cell cell in column.Rows.SelectMany(x => x.Cells).ToList())
            {
                for (int j = 0; j < cell.CellControls.Count; j++)
                {
                    FormControl control = cell.CellControls[j];
                    if (this.IsCaptureControl(control))
                    {
                        CaptureField captureField = captureFields.Find(y => y.Identity.Id == control.Id);
                        // Fields that are not verification display fields, or are tables, are
                        // rejected, so their existing controls are removed below.
                        if (captureField != null && this.AddFieldForVerificationToCell(captureField, cell, documentForm, ref tabIndex))
                        {
                            controlsAdded.AddUniqueString(captureField.Identity.Id);
                        }
                        else
                        {
                            this.RemoveVerificationCaptureFormActions(documentForm, control);
                            this.ClearControlMappingsInNormalFormActions(documentForm.Actions.Where(x => x.IsCapture == false), RegenerationFieldStatus.Removed, control.Name, control.Id);
                            cell.CellControls.Remove(control);
                            // Step back after removal so the control that moved into index j is
                            // not skipped.
                            j--;
                        }
                    }
                }
            }

            this.AddNewlyAddedDocTypeFieldsToForm(document, documentForm, column, controlsAdded, true, ref tabIndex);
        }

        /// <summary>
        /// Checks the capture control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>Returns whether control is a capture control</returns>
        private bool IsCaptureControl(FormControl control)
        {
            // Only controls of these four types are matched against fields and possibly removed;
            // any other control is left untouched by reconciliation.
            return control is TextFieldCaptureControl || control is ComboBoxCaptureControl || control is CheckBoxCaptureControl || control is TableCaptureControl;
        }

        /// <summary>
        /// Adds the field for verification to cell.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="tabIndex">The tab control.</param>
        /// <returns>Returns field added for verification</returns>
        private bool AddFieldForVerificationToCell(CaptureField field, Cell cell, DocumentForm documentForm, ref int tabIndex)
        {
            // Only verification display fields that are not tables get a verification control; the
            // rest return false without touching the cell.
            if (field.Verification.IsVerificationDisplayField == false || field.FieldType == CaptureFieldType.Table)
            {
                return false;
            }

            this.AddVerificationControl(field, cell, documentForm, ref tabIndex);
            return true;
        }

        /// <summary>
        /// Gets all field are present in document.
        /// </summary>
        /// <param name="document">The document</param>
        /// <returns>Return the document fields.</returns>
        private CaptureFieldCollection GetAllDocumentFields(DocumentType document)
        {
            // Flattens all field groups in their order; lookups by id over this list are how
            // existing controls are matched to fields.
            CaptureFieldCollection captureFields = new CaptureFieldCollection();
            foreach (FieldGroup fieldGroup in document.FieldGroups)
            {
                captureFields.AddRange(fieldGroup.Fields);
            }

            return captureFields;
        }

        /// <summary>
        /// Adds the text field.
        /// </summary>
        /// <param name="form">The form</param>
        /// <param name="field">The capture field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">The tab control index.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddTextField(Form form, CaptureField field, Cell cell, ref int tabIndex)
        {
            // An empty DisplayName is replaced on the field itself by its Name, and that value is
            // what CreateTextField receives.
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            // The control is looked up by field id anywhere in the form; an existing text control
            // is reused as it is, keeping its name, layout and tab index.
            FormControl existingControl = form.GetFormControlUsingId(field.Identity.Id);
            TextFieldCaptureControl textBox = existingControl as TextFieldCaptureControl;

            // A missing control, or an existing one of another type, gets a newly created text
            // control.
            if (textBox == null)
            {
                textBox = this.CreateTextField(form.FormIdentity, field.DisplayName, field.Identity.Id);

                if (form.UseBrowserTabOrder)
                {
                    // With browser tab order every new control gets 0 and the running index is
                    // left unchanged.
                    textBox.TabIndex = 0;
                }
                else
                {
                    // Otherwise new controls are numbered in creation order: if tabIndex is 5, the
                    // next three new controls get 5, 6 and 7 and the caller's index ends at 8.
                    textBox.TabIndex = tabIndex;
                    tabIndex += 1;
            }

                this.UpdateControlNameAndActions(field, form, textBox, existingControl);
                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(textBox, form.FormLayout, textBox.Width);

                // When replacing a control of another type, its shared properties carry over to
                // the new one.
                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(textBox, existingControl);
                }
            }

            // FieldName and the default text are refreshed on reused and new controls alike.
            textBox.FieldName = field.Name;
            // The field is cast to SimpleField for its default value, which is converted to text
            // with the current culture.
            textBox.Text = Convert.ToString((field as SimpleField).DefaultValue, CultureInfo.CurrentCulture);

            CommonInfo commonInfo = this.GetCommonInfo(form);

            // Field-confirmed and forced-valid actions are registered on the form for this control
            // on each call.
            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(textBox, commonInfo);
            form.Actions.Add(form, fieldConfirmedAction, FormActionType.FormConfirmed);

            DotNetAction forceFieldValidAction = this.CreateFieldForcedValidAction(textBox, commonInfo);
            form.Actions.Add(form, forceFieldValidAction, FormActionType.FormConfirmed);

            // This action is not added to the form; only its identity is used to remove a matching
            // post-validation entry from the control's events.
            bool usesSourceConnector = true;
            DotNetAction getPahUpdatesForControlsAction = this.CreateGetPostValidationUpdatesAction(textBox, usesSourceConnector, commonInfo);

            FormActionSummary fieldConfirmedActionSummary = new FormActionSummary { Identity = fieldConfirmedAction.Identity };
            FormActionSummary forceFieldValidActionSummary = new FormActionSummary { Identity = forceFieldValidAction.Identity };
            FormActionSummary getPahUpdatesForControlsActionSummary = new FormActionSummary { Identity = getPahUpdatesForControlsAction.Identity };
            foreach (FormEvent formEvent in textBox.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.OnFieldConfirmed)
                {
                    // AddOrReplace keeps a single confirmed-action entry on the confirm event. Any
                    // post-validation update entry is removed from both events.
                    formEvent.Actions.AddOrReplace(formEvent, fieldConfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
                }

                if (formEvent.EventType == FormEventType.Validating)
                {
                    formEvent.Actions.AddOrReplace(formEvent, forceFieldValidActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
                }
            }

            // A new control is appended to the given cell; a reused text control stays where it
            // already was.
            if (existingControl == null)
            {
                cell.CellControls.Add(textBox);
            }
            else
            {
                if (existingControl.ControlType != textBox.ControlType)
                {
                    // An existing control of another type is swapped for the new one through
                    // ReplaceCellControl with the given cell.
                    form.ReplaceCellControl(cell, existingControl, textBox);
                }
            }
        }

        /// <summary>
        /// Adds the combo box.
        /// </summary>
        /// <param name="form">The document form.</param>
        /// <param name="field">The capture field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">The tab control index</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddComboBox(Form form, CaptureField field, Cell cell, ref int tabIndex)
        {
            // Same flow as AddTextField, with choice data filled in from the field instead of a
            // default text.
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            FormControl existingControl = form.GetFormControlUsingId(field.Identity.Id);
            ComboBoxCaptureControl comboBox = existingControl as ComboBoxCaptureControl;
            if (comboBox == null)
            {
                comboBox = this.CreateComboBox(form.FormIdentity, field.DisplayName, field.Identity.Id);

                if (form.UseBrowserTabOrder)
                {
                    comboBox.TabIndex = 0;
                }
                else
                {
                    comboBox.TabIndex = tabIndex;
                    tabIndex += 1;
            }

                this.UpdateControlNameAndActions(field, form, comboBox, existingControl);
                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(comboBox, form.FormLayout, comboBox.Width);

                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(comboBox, existingControl);
                }
            }

            comboBox.FieldName = field.Name;
            // Static data and default selection are rebuilt on each call, so a reused combo box
            // drops items the field no longer has.
            comboBox.StaticData = new StaticDataItemCollection();
            comboBox.DefaultSelection = new StaticDataItem();

            SimpleField simpleField = new SimpleField();
            simpleField = (SimpleField)field;

            // A field with a lookup id gets that lookup and no static items; otherwise its choice
            // items become static data and the lookup is set with a null id.
            if (simpleField.Lookup.Id != null && simpleField.Lookup.Id != string.Empty)
            {
                comboBox.Lookup = new ChoiceDataSourceEntity();
                comboBox.Lookup.Id = (simpleField as SimpleField).Lookup.Id;
                comboBox.Lookup.DisplayMember = (simpleField as SimpleField).Lookup.Name;
            }
            else
            {
                foreach (var item in (field as SimpleField).ChoiceItemsSource)
                {
                    StaticDataItem data = new StaticDataItem();
                    data.Id = item.Id;
                    data.DisplayText = (string)item.DisplayMember;
                    data.Value = (string)item.ValueMember;

                    // When several items are flagged as default, the last one wins.
                    if (item.IsDefaultValue)
                    {
                        comboBox.DefaultSelection.DisplayText = (string)item.DisplayMember;
                        comboBox.DefaultSelection.Value = (string)item.ValueMember;
                    }

                    comboBox.StaticData.Add(data);
                }

                comboBox.Lookup = new ChoiceDataSourceEntity();
                comboBox.Lookup.Id = null;
                comboBox.Lookup.DisplayMember = null;
            }

            CommonInfo commonInfo = this.GetCommonInfo(form);
            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(comboBox, commonInfo);
            form.Actions.Add(form, fieldConfirmedAction, FormActionType.FormConfirmed);

            DotNetAction forceFieldValidAction = this.CreateFieldForcedValidAction(comboBox, commonInfo);
            form.Actions.Add(form, forceFieldValidAction, FormActionType.FormConfirmed);

            bool usesSourceConnector = true;
            DotNetAction getPahUpdatesForControlsAction = this.CreateGetPostValidationUpdatesAction(comboBox, usesSourceConnector, commonInfo);

            FormActionSummary fieldConfirmedActionSummary = new FormActionSummary { Identity = fieldConfirmedAction.Identity };
            FormActionSummary forceFieldValidActionSummary = new FormActionSummary { Identity = forceFieldValidAction.Identity };
            FormActionSummary getPahUpdatesForControlsActionSummary = new FormActionSummary { Identity = getPahUpdatesForControlsAction.Identity };
            foreach (FormEvent formEvent in comboBox.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.OnFieldConfirmed)
                {
                    formEvent.Actions.AddOrReplace(formEvent, fieldConfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
                }

                if (formEvent.EventType == FormEventType.Validating)
                {
                    formEvent.Actions.AddOrReplace(formEvent, forceFieldValidActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
                }
            }

            // Clears the lookup when both static items and a lookup id are present and the lookup
            // no longer exists on the server.
            this.CheckIfLookupExistsAlongWithStaticData(comboBox);

            // Placement follows AddTextField: append new, swap a control of another type, leave a
            // reused combo box in place.
            if (existingControl == null)
            {
                cell.CellControls.Add(comboBox);
            }
            else
            {
                if (existingControl.ControlType != comboBox.ControlType)
                {
                    form.ReplaceCellControl(cell, existingControl, comboBox);
                }
            }
        }

        /// <summary>
        /// Checks the Lookup exists for the Lookup id of the combobox control.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        private void CheckIfLookupExistsAlongWithStaticData(ComboBoxCaptureControl comboBox)
        {
            // Acts only when the combo box has non-empty static data and a lookup id; only then is
            // the server asked, and a missing lookup is replaced by an empty entity.
            if (comboBox.StaticData != null && comboBox.StaticData.Count > 0 && comboBox.Lookup != null && !string.IsNullOrEmpty(comboBox.Lookup.Id))
            {
                ServerReader reader = new ServerReader();
                if (!reader.DoesLookupExist(new LookupIdentity() { Id = comboBox.Lookup.Id }))
                {
                    comboBox.Lookup = new ChoiceDataSourceEntity();
                }
            }
        }

        /// <summary>
        /// Adds the check box.
        /// </summary>
        /// <param name="documentForm">The document form.</param>
        /// <param name="field">The capture field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">The tab control index</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void AddCheckBox(DocumentForm documentForm, CaptureField field, Cell cell, ref int tabIndex)
        {
            // Same flow as AddTextField; the field's default value becomes the checked state
            // instead of text.
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            FormControl existingControl = documentForm.GetFormControlUsingId(field.Identity.Id);
            CheckBoxCaptureControl checkBox = existingControl as CheckBoxCaptureControl;

            if (checkBox == null)
            {
                checkBox = this.CreateCheckBox(documentForm.FormIdentity, field.DisplayName, field.Identity.Id);

                if (documentForm.UseBrowserTabOrder)
                {
                    checkBox.TabIndex = 0;
                }
                else
                {
                    checkBox.TabIndex = tabIndex;
                    tabIndex += 1;
            }

                this.UpdateControlNameAndActions(field, documentForm, checkBox, existingControl);
                this.SetFormControlLayoutAndWidthForFolderOrDocumentForm(checkBox, documentForm.FormLayout, checkBox.Width);

                if (existingControl != null)
                {
                    this.CopySharedPropertiesForCaptureControl(checkBox, existingControl);
                }
            }

            checkBox.FieldName = field.Name;
            // The default value is converted leniently, so an unparsable value leaves the box
            // unchecked rather than failing the build.
            checkBox.IsChecked = this.GetCheckBoxDefaultValue((field as SimpleField).DefaultValue);

            CommonInfo commonInfo = this.GetCommonInfo(documentForm);
            DotNetAction fieldConfirmedAction = this.CreateFieldConfirmedAction(checkBox, commonInfo);
            documentForm.Actions.Add(documentForm, fieldConfirmedAction, FormActionType.FormConfirmed);

            DotNetAction forceFieldValidAction = this.CreateFieldForcedValidAction(checkBox, commonInfo);
            documentForm.Actions.Add(documentForm, forceFieldValidAction, FormActionType.FormConfirmed);

            bool usesSourceConnector = true;
            DotNetAction getPahUpdatesForControlsAction = this.CreateGetPostValidationUpdatesAction(checkBox, usesSourceConnector, commonInfo);

            FormActionSummary fieldConfirmedActionSummary = new FormActionSummary { Identity = fieldConfirmedAction.Identity };
            FormActionSummary forceFieldValidActionSummary = new FormActionSummary { Identity = forceFieldValidAction.Identity };
            FormActionSummary getPahUpdatesForControlsActionSummary = new FormActionSummary { Identity = getPahUpdatesForControlsAction.Identity };
            foreach (FormEvent formEvent in checkBox.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.OnFieldConfirmed)
                {
                    formEvent.Actions.AddOrReplace(formEvent, fieldConfirmedActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
                }

                if (formEvent.EventType == FormEventType.Validating)
                {
                    formEvent.Actions.AddOrReplace(formEvent, forceFieldValidActionSummary);
                    formEvent.Actions.Remove(formEvent, getPahUpdatesForControlsActionSummary);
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
                    documentForm.ReplaceCellControl(cell, existingControl, checkBox);
                }
            }
    }

        /// <summary>
        /// Gets the default value for check box
        /// </summary>
        /// <param name="value">Value to be converted to bool</param>
        /// <returns>The bool value</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The excception does not to be thrown.")]
        private bool GetCheckBoxDefaultValue(object value)
        {
            // Convert.ToBoolean accepts bool values, numbers (non-zero is true) and the strings
            // "True" and "False" in any case, and gives false for null; strings such as "1" or
            // "yes" throw FormatException and fall back to false, as does any other failure.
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
        /// Creates the document type validation form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="buildFormResult">The build form result.</param>
        /// <param name="captureForms">The capture forms.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <returns>Returns whether validation form is created.</returns>
        private bool CreateDocumentTypeValidationForm(string sessionId, ref BuildFormResult buildFormResult, CaptureForms captureForms, DocumentForm newForm, DocumentType document)
        {
            // An existing validation form for this document type blocks creation: the result gets
            // a message prefixed with the localized "Document" text and false is returned.
            if (this.DoesFormExist(sessionId, document.Identity.Id, FormType.ValidationForm))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ValidationFormExists), document.Name);
                buildFormResult.ErrorMessage = Strings.GetString(StringName.Document) + ": " + errorMessage;
            }
            else
            {
                // Built as a fresh, saved form; Release follows the request's BuildAndRelease.
                RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
                regenerateFormOptions.OverwriteExisting = false;
                regenerateFormOptions.Release = this.buildFormData.BuildAndRelease;
                Form validationForm = this.BuildValidationForm(sessionId, newForm, document, true, regenerateFormOptions);
                // The saved form's identity fills the validation slot with Version 0 for the
                // release step in GenerateForm.
                captureForms.ValidationForm = validationForm.FormIdentity;
                captureForms.ValidationForm.Version = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the document type verification form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="buildFormResult">The build form result.</param>
        /// <param name="captureForms">The capture forms.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <returns>Returns whether verification form is created</returns>
        private bool CreateDocumentTypeVerificationForm(string sessionId, ref BuildFormResult buildFormResult, CaptureForms captureForms, DocumentForm newForm, DocumentType document)
        {
            // An existing verification form blocks creation the same way, writing its message into
            // the shared result.
            if (this.DoesFormExist(sessionId, document.Identity.Id, FormType.VerificationForm))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.VerificationFormExists), document.Name);
                buildFormResult.ErrorMessage = Strings.GetString(StringName.Document) + ": " + errorMessage;
            }
            else
            {
                RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
                regenerateFormOptions.OverwriteExisting = false;
                regenerateFormOptions.Release = this.buildFormData.BuildAndRelease;
                // Built as a fresh, saved verification form with Release taken from
                // BuildAndRelease.
                Form verificationForm = this.BuildVerificationForm(sessionId, newForm, document, true, regenerateFormOptions);
                captureForms.VerificationForm = verificationForm.FormIdentity;
                captureForms.VerificationForm.Version = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the document type review form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="buildFormResult">The build form result.</param>
        /// <param name="captureForms">The capture forms.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <returns>Returns whether review form is created</returns>
        private bool CreateDocumentTypeReviewForm(string sessionId, ref BuildFormResult buildFormResult, CaptureForms captureForms, DocumentForm newForm, DocumentType document)
        {
            // An existing review form blocks creation the same way, writing its message into the
            // shared result.
            if (this.DoesFormExist(sessionId, document.Identity.Id, FormType.DocumentReviewForm))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ReviewFormExists), document.Name);
                buildFormResult.ErrorMessage = Strings.GetString(StringName.Document) + ": " + errorMessage;
            }
            else
            {
                RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
                regenerateFormOptions.OverwriteExisting = false;
                regenerateFormOptions.Release = this.buildFormData.BuildAndRelease;
                // Built as a fresh, saved review form with Release taken from BuildAndRelease.
                Form documentReviewForm = this.BuildDocumentReviewForm(sessionId, newForm, document, true, regenerateFormOptions);
                captureForms.DocumentReviewForm = documentReviewForm.FormIdentity;
                captureForms.DocumentReviewForm.Version = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the document type scan form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="buildFormResult">The build form result.</param>
        /// <param name="captureForms">The capture forms.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="document">The document.</param>
        /// <returns>Returns whether scan form is created</returns>
        private bool CreateDocumentTypeScanForm(string sessionId, ref BuildFormResult buildFormResult, CaptureForms captureForms, DocumentForm newForm, DocumentType document)
        {
            // An existing scan form, looked up as the ManagedDocument type, blocks creation the
            // same way.
            if (this.DoesFormExist(sessionId, document.Identity.Id, FormType.ManagedDocument))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.GetString(StringName.ScanFormExists), document.Name);
                buildFormResult.ErrorMessage = Strings.GetString(StringName.Document) + ": " + errorMessage;
            }
            else
            {
                RegenerateFormOptions regenerateFormOptions = new RegenerateFormOptions();
                regenerateFormOptions.OverwriteExisting = false;
                regenerateFormOptions.Release = this.buildFormData.BuildAndRelease;
                // Built as a fresh, saved scan form; GenerateForm calls this first, so later
                // builds reuse the form object it leaves behind.
                Form scanForm = this.BuildScanForm(sessionId, newForm, document, true, regenerateFormOptions);
                captureForms.ScanForm = scanForm.FormIdentity;
                captureForms.ScanForm.Version = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Truncates the name of the form.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="appendedString">The appended string.</param>
        private void TruncateFormName(string name, string appendedString)
        {
            // Limits the base name so name plus suffix fits 80 characters: a 100-character name
            // with "_Scan" keeps its first 75, giving an 80-character docTypeFormName and a
            // pattern of those 75 plus "{0}_Scan"; names of 80 characters or fewer are kept whole,
            // so "Invoice" gives "Invoice_Scan" and "Invoice{0}_Scan".
            this.docTypeFormName = name;
            if (!string.IsNullOrEmpty(name) && name.Length > 80)
            {
                if (!string.IsNullOrEmpty(appendedString))
                {
                    this.docTypeFormName = name.Substring(0, 80 - appendedString.Length);
                }
                else
                {
                    this.docTypeFormName = name.Substring(0, 80);
                }
            }

            // The pattern reserves {0} before the suffix for SaveDocumentForm's counter.
            this.documentFormName = this.docTypeFormName + "{0}" + appendedString;
            this.docTypeFormName += appendedString;
        }

        /// <summary>
        /// Sets the form identity.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
        /// <param name="formName">Name of the form.</param>
        private void SetFormIdentity(DocumentType document, Form newForm, bool overwriteExisting, string formName)
        {
            // Runs only when not overwriting and the form has no name: it joins the supplied name
            // and the cleaned version text with "_", so "Invoice" and version 3 give "Invoice_3",
            // resets Version to 0 and Id to empty, then lets ValidateFormName check the result.
            if (!overwriteExisting && string.IsNullOrEmpty(newForm.FormIdentity.Name))
            {
                newForm.FormIdentity.Name = formName + "_" + FormConstants.RemoveIllegalCharacters(document.Identity.Version.ToString(CultureInfo.InvariantCulture), false);
                newForm.FormIdentity.Version = 0d;
                newForm.FormIdentity.Id = string.Empty;
                this.ValidateFormName(newForm.FormIdentity.Name);
            }
        }
    }
}
