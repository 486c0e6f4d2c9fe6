/*
 * Builds form initialization data, resolves client script files, reverts forms, reads form
 * elements, and manages form variants, form templates and capture control layouts. Most methods
 * follow one pattern: check arguments, validate the session with SessionValidator.Validate, hand
 * the work to a FormReader, FormWriter or another service, and rethrow any exception as a fault
 * through ExceptionHandler.ProcessExceptionAsFault. The session id is passed by reference, so
 * later calls in a method use whatever value validation leaves in it. Where argument checks sit
 * before the try block, their failures escape without that fault conversion. Writes to variants
 * and templates first compare the caller with the current lock holder or checkout state, and
 * template saves and deletes record an audit entry on both success and failure.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.FormsServer.Html;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    #region "Type definitions"   
    using DalsaTix.Core.Model.Interfaces.Services;

 

    /// <summary>
    /// The Service Contract for various methods dealing with Form Resources.
    /// </summary>
    public partial class FormService : DefaultServiceBehavior, IFormService
    {
        /// <summary>
        /// Gets the form initialization data - Resource identity, resource name, associate groups etc initialized.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="formInitializationInput">The form initialization input info.</param>
        /// <returns>The form initialization data.</returns>
        public FormInitializationData GetFormInitializationData(string sessionId, FormInitializationInput formInitializationInput)
        {
            // Checked outside the try block, so a null input escapes as the validator's own
            // exception rather than a processed fault.
            ArgumentValidator.ValidateForNotNull("formInitializationInput", formInitializationInput);

            // Created before any validation, so the method still returns an object when the
            // session turns out blank or invalid. In that case only the fields filled before the
            // stop are set.
            FormInitializationData formInitializationData = new FormInitializationData();
            ServerReader serverReader = new ServerReader();
            try
            {
                // Receives the session id left by decryption. If it stays empty, all population
                // below is skipped.
                string tempSessionId = string.Empty;

                // Wraps the raw session id so that decryption can write its result back into
                // SessionId.
                SessionSummary sessionSummary = new SessionSummary { SessionId = sessionId };
                // Only a missing file is caught here. Any other exception from decryption goes to
                // the outer handlers.
                try
                {
                    SessionValidator.RetrieveDecryptedSessionId(sessionSummary);
                }
                catch (System.IO.FileNotFoundException fileNotFoundEx)
                {
                    // A missing assembly whose file name contains the checked JSON library name is
                    // ignored and the flow continues. Any other missing file becomes a fault.
                    if (!fileNotFoundEx.FileName.Contains("Newtonsoft.Custom.Json"))
                    {
                        // The fault thrown here is caught again by the outer handlers below and
                        // passed through ProcessExceptionAsFault a second time.
                        throw ExceptionHandler.ProcessExceptionAsFault(fileNotFoundEx, true);
                    }
                }
                finally
                {
                    // Runs whether decryption succeeded, was ignored or threw, capturing whatever
                    // SessionId holds at that moment.
                    tempSessionId = sessionSummary.SessionId;
                }

                // A null, empty or whitespace session id skips everything below and returns the
                // data object as first created.
                if (string.IsNullOrWhiteSpace(tempSessionId) is false)
                {

                    // Full session validation. An invalid session raises a UserException, which
                    // the catch below turns into a normal return. sessionId may be rewritten here,
                    // and that value is the one used for the group lookup.
                    ResourceIdentity currentResourceIdentity = SessionValidator.Validate(ref sessionId);

                    //Populate Insight Server Url.
                    if (formInitializationInput.PopulateInsightServerUrl)
                    {
                        BusinessIntelligenceService businessIntelligenceService = new BusinessIntelligenceService();
                        // The URL is fetched with the global system session, not the caller's
                        // session.
                        formInitializationData.InsightServerUrl = businessIntelligenceService.GetInsightServerUrl(GlobalSettings.SystemSessionId);
                    }

                    //Set the Resource Identity
                    if (string.IsNullOrWhiteSpace(formInitializationInput.ResourceIdentity?.Id) is false)
                    {
                        // Example: input Id "A" while the session belongs to "B". The session's
                        // identity replaces the input, and GetResourceName is switched on in the
                        // caller's input object so its name is fetched below. When the Ids match,
                        // the caller's identity object is kept as supplied.
                        if (formInitializationInput.ResourceIdentity.Id != currentResourceIdentity.Id)
                        {
                            formInitializationData.CurrentResourceIdentity = currentResourceIdentity;
                            formInitializationInput.GetResourceName = true;
                        }
                        else
                        {
                            formInitializationData.CurrentResourceIdentity = formInitializationInput.ResourceIdentity;
                        }
                    }
                    else
                    {
                        // No identity was supplied, so the session's resource identity is used.
                        // Its name is fetched only if the caller asked for it.
                        formInitializationData.CurrentResourceIdentity = currentResourceIdentity;
                    }

                    //Get the Resource Name
                    if (formInitializationInput.GetResourceName)
                    {
                        ResourceReader resourceReader = new ResourceReader();
                        // Overwrites Name on whichever identity object was chosen above. In the
                        // matching-Id case that is the caller's own input object.
                        formInitializationData.CurrentResourceIdentity.Name = resourceReader.GetResourceName(formInitializationData.CurrentResourceIdentity);
                    }

                    //Get the Associated Groups
                    if (formInitializationInput.PopulateAssociatedGroups)
                    {
                        ResourceService resourceService = new ResourceService();
                        // Uses the session id as left by validation, together with the chosen
                        // resource identity.
                        formInitializationData.AssociatedGroups = resourceService.GetAssociatedGroups(sessionId, formInitializationData.CurrentResourceIdentity);
                    }

                    if (formInitializationInput.CaptureData is object)
                    {
                        // Runs only when the caller supplied a capture payload. It passes both the
                        // input and the result object to GetCaptureData.
                        this.GetCaptureData(formInitializationInput, formInitializationData);
                    }

                    var serverSettings2 = serverReader.GetServerSettings3((short)ServerSettingsSection.FormsSettings);
                    // A missing FormControlSettings is replaced with a fresh default instance, so
                    // the result does not carry null for it.
                    formInitializationData.FormControlSettings = serverSettings2.ServerSettings.ServerEntity.FormControlSettings ?? new FormControlSettings();

                    // reporting id
                    formInitializationData.ReportingId = BinaryConverter.GenerateGuid();
                }
            }
            catch (UserException userException)
            {
                // Allow web service method to return normally in this case.
                if (userException.ErrorCode != DalsaTix.Common.ErrorHandling.ErrorCode.InvalidSessionId)
                {
                    // Any other error code still becomes a fault. With InvalidSessionId, the
                    // partially built data is returned.
                    throw ExceptionHandler.ProcessExceptionAsFault(userException, true);
                }
            }
            catch (Exception exception)
            {
                // Also catches the fault rethrown for a missing file in the inner block.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            // Reached on success, on a blank decrypted session and on an invalid session, so
            // callers must tolerate fields left at their defaults.
            return formInitializationData;
        }

        /// <summary>
        /// Gets the list of Form Client Side files
        /// </summary>
        /// <param name="runtimeFormIdentity">RuntimeFormIdentity for accessing Sites Form</param>
        /// <param name="formTargetDevice">FormTargetDevice</param>
        /// <returns>FormFiles object</returns>
        public FormFiles GetFormFiles(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            // Validated before the try block, so a null identity is not converted to a fault.
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);

            try
            {
                // A whitespace-only form name is rejected as an invalid parameter. A null
                // FormIdentity or SiteIdentity would throw here instead, and the catch reports
                // that as a fault.
                if (string.IsNullOrWhiteSpace(runtimeFormIdentity.FormIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.InvalidParam));
                }

                // The site check uses IsNullOrEmpty, not IsNullOrWhiteSpace. So a site name of " "
                // counts as a named site and sets IsDefaultSite to false.
                if (string.IsNullOrEmpty(runtimeFormIdentity.SiteIdentity.Name))
                {
                    // Mutates the caller's identity: an empty site name is replaced with the fixed
                    // default site name and flagged as default before the paths are resolved.
                    runtimeFormIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                    runtimeFormIdentity.IsDefaultSite = true;
                }
                else
                {
                    runtimeFormIdentity.IsDefaultSite = false;
                }

                // The HTML forms server resolves the client script paths from the adjusted
                // identity and the target device.
                FormFiles formFiles = new HtmlFormsServer().GetFormJSFilePaths(runtimeFormIdentity, formTargetDevice);

                return formFiles;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Returns the form to be deleted while forms source control exclusive lock revert.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="formId">The form Id</param>
        /// <returns>Form identity object with version populated</returns>
        public FormIdentity GetFormToDelete(string sessionId, string formId)
        {
            try
            {
                // Only the session is validated here; no form ACL or permission is requested.
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormToDelete(formId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }


        /// <summary>
        /// Updates forms titles to titleString Ids.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        public void UpdateFormTitleStringIdForUpgrade(string sessionId)
        {
            try
            {
                // Only the session is validated; the writer's upgrade call takes no input from the
                // caller.
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UpdateFormTitleStringIdForUpgrade();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Reverts the form.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="revertFormOptions">options to specify what to revert</param>
        public void RevertForm(string sessionId, FormIdentity formIdentity, RevertFormOptions revertFormOptions)
        {
            try
            {
                // The caller's identity is kept so it can be compared with the lock owner below.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                //retrieve the latest draft version
                double userProvidedVersion = formIdentity.Version;
                // The version is zeroed before the latest-version lookup and the caller's value is
                // restored afterwards. So the lock check uses the latest version, while the form
                // is read at the caller's version.
                formIdentity.Version = 0;
                FormService formService = new FormService();
                double latestFormVersion = formService.GetLatestFormVersion(sessionId, formIdentity);
                formIdentity.Version = latestFormVersion;

                // A non-empty owner Id that differs from the caller blocks the revert. An empty
                // owner Id, or the caller's own Id, lets it continue.
                ResourceIdentity lockOwner = formService.IsFormLocked(sessionId, formIdentity);
                if (!string.IsNullOrEmpty(lockOwner.Id) && lockOwner.Id != resourceIdentity.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormIsLocked);
                }

                // Default save options are used for the revert save.
                var saveOptions = new SaveArtefactOptions();

                // Example: the caller asks for version 3 while the latest is 5. The lock check ran
                // against 5, and the content read below comes from version 3.
                formIdentity.Version = userProvidedVersion;

                Form latestForm = formService.GetForm(sessionId, formIdentity, false);

                // The form read at the caller's version is given the latest version number and the
                // revert options. It is then saved through SaveForm with its comments cleared.
                latestForm.UpdateFormProperties(latestFormVersion, revertFormOptions);

                latestForm.Comments = string.Empty;

                formService.SaveForm(sessionId, latestForm, saveOptions);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the elements of the form.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>FormElements2 object.</returns>
        public FormElements2 GetFormElements(string sessionId, FormIdentity formIdentity)
        {
            // Initialized before the try block. The result is returned only when every check
            // passes.
            Form form = new Form();
            FormElements2 formElements = new FormElements2();

            // Checked outside the try block, so a null identity escapes as the validator's
            // exception rather than a fault.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                //Get the form
                form = this.GetForm(sessionId, formIdentity, false);

                // Form types matching any of these checks, or FormClass, are rejected with
                // FormTypeNotSupported before any elements are read.
                if (form.FormType.IsMFPFormType() || form.FormType.IsDocumentOrFolderForm() || form.FormType.IsCaptureCNJOrActivityForm() || form.FormType == FormType.FormClass)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormTypeNotSupported);
                }

                // Desktop elements are filled first, and their count decides the responsive tablet
                // case below.
                formElements.DesktopFormElements = form.GetFormElements();

                if (form.TabletForm is object)
                {
                    if (form.TabletForm.FormType == FormType.ResponsiveForm)
                    {
                        // A responsive tablet form contributes no separate list;
                        // TabletFormElements stays unset. It is accepted only when the desktop
                        // list has more than one element. Example: 0 or 1 desktop elements throw,
                        // 2 pass.
                        if (formElements.DesktopFormElements.Count <= 1)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.FormTypeNotSupported);
                        }
                    }
                    else
                    {
                        formElements.TabletFormElements = form.TabletForm.GetFormElements();
                    }
                }

                if (form.MobileForm is object)
                {
                    // Phone elements come from the mobile form when one exists. A missing tablet
                    // or mobile form leaves that list unset.
                    formElements.PhoneFormElements = form.MobileForm.GetFormElements();
                }

                return formElements;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Delete the given Form Variant.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        public void DeleteFormVariant(string sessionId, VariantIdentity variantIdentity)
        {
            // Declared outside the try block and assigned by session validation.
            ResourceIdentity resourceIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // The checkout check runs only when source control is enabled. It loads the
                // variant to find its parent form.
                if (GlobalSettings.isSourceControlEnabled)
                {
                    var formVariant = new FormReader().GetFormVariant(variantIdentity);
                    ValidateIfFormIsCheckedout(formVariant.FormIdentity, resourceIdentity);
                }
                // The caller's resource identity is passed to the writer with a fixed false flag.
                new FormWriter().DeleteFormVariant(variantIdentity, resourceIdentity, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
        /// <summary>
        /// Locks the form variant.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="variantIdentity">The Variant Identity.</param>
        public void LockFormVariant(string sessionId, VariantIdentity variantIdentity)
        {
            // Validated before the try block, so a null variant identity is not converted to a
            // fault.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            try
            {
                ResourceIdentity lockOwner = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // The resource of the validated session becomes the lock owner.
                new FormWriter().LockFormVariant(variantIdentity, lockOwner);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        #region Unlock Form Variant
        /// <summary>
        /// Unlock the given Form Variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The Variant Identity.</param>
        /// <param name="force">Indicate whether to forcibly unlock</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnlockFormVariant(string sessionId, VariantIdentity variantIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            // Besides being non-null, the variant must carry a non-empty Id. Both checks run
            // outside the try block.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variant Id", variantIdentity.Id);
            try
            {
                ResourceIdentity lockOwner = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // force is passed through unchanged, with the caller as lock owner; the writer
                // decides how the unlock proceeds.
                new FormWriter().UnlockFormVariant(variantIdentity, force, lockOwner);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
        #endregion

        /// <summary>
        /// This function return the ResourceIdentity of form variant
        /// if form variant is checked-out by other user
        /// else returning empty ResourceIdentity having Id=Null and Name=Null
        /// </summary>
        ///<param name="sessionId">session Id.</param>
        /// <param name="variantIdentity">The Variant Identity.</param>
        /// <returns>ResourceIdentity with info of user who has checked-out the variant.</returns>
        public ResourceIdentity IsFormVariantLocked(string sessionId, VariantIdentity variantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity id", variantIdentity.Id);

            // Starts as an empty identity and is replaced by the reader's result when the call
            // succeeds.
            ResourceIdentity resourceIdentity = new ResourceIdentity();

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                resourceIdentity = new FormReader().IsFormVariantLocked(variantIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Method acting as interface function and calling Core function to Copy Form Variant
        /// </summary>
        /// <param name="sessionId">Current Session Identity</param>
        /// <param name="variantIdentity">Variant identity which needs to be copied.</param>
        /// <returns>the copied formVariant.</returns>
        public FormVariant CopyFormVariant(string sessionId, VariantIdentity variantIdentity)
        {
            FormVariant formVariant = null;

            try
            {
                // Copying requires Execute permission on forms. The other variant operations here
                // request Read.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Execute);
                // With source control enabled, the source variant's parent form must pass the
                // checkout check before it is copied.
                if (GlobalSettings.isSourceControlEnabled)
                {
                    var existingVariant = new FormReader().GetFormVariant(variantIdentity);
                    ValidateIfFormIsCheckedout(existingVariant.FormIdentity, resourceIdentity);
                }
                formVariant = new FormWriter().CopyFormVariant(variantIdentity, resourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return formVariant;
        }

        /// <summary>
        /// Interface function for Core function.
        /// </summary>
        /// <param name="sessionId">Current Session ID</param>
        /// <param name="variantIdentity">Variant for which to retrieve details</param>
        /// <returns>Formm Variant details</returns>
        public FormVariant GetFormVariant(string sessionId, VariantIdentity variantIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", variantIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                FormReader formReader = new FormReader();
                return formReader.GetFormVariant(variantIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Saves the form variant.
        /// </summary>
        /// <param name="sessionId">Current Session Identity</param>
        /// <param name="formVariant">FormVariant to be saved.</param>
        /// <param name="isLockedBy">indicates whether the Form be locked by the CurrentUser.</param>
        /// <returns>The identity of the form being saved in the database.</returns>
        public VariantIdentity SaveFormVariant(string sessionId, FormVariant formVariant, bool isLockedBy)
        {
            // Checked before the try block, so a null variant is not converted to a fault.
            ArgumentValidator.ValidateForNotNull("formVariant", formVariant);

            VariantIdentity variantIdentity = new VariantIdentity();
            FormWriter formWriter = new FormWriter();
            try
            {
                ResourceIdentity currentResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                // Unlike delete and copy, this checkout check does not depend on source control
                // being enabled.
                ValidateIfFormIsCheckedout(formVariant.FormIdentity, currentResourceIdentity);

                // The modification stamp uses the server's local time and the caller's resource
                // Id.
                formVariant.LastModifiedDateTime = DateTime.Now;
                formVariant.LastModifiedByUser = currentResourceIdentity.Id;

                // isLockedBy decides whether the saved variant records the caller as lock holder
                // or has its lock cleared.
                if (isLockedBy)
                {
                    formVariant.LockedBy = currentResourceIdentity;
                }
                else
                {
                    formVariant.LockedBy = null;
                }
                
                // The writer's returned identity replaces the placeholder created above.
                variantIdentity = formWriter.SaveFormVariant(formVariant);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return variantIdentity;
        }

        /// <summary>
        /// Gets the form variants.
        /// </summary>
        /// <param name="sessionId">Current Session Identity</param>
        /// <param name="formIdentity">The identity of the form</param>
        /// <returns>VariantSummaryCollection object.</returns>
        public VariantSummaryCollection GetFormVariants(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                return new FormReader().GetFormVariants(formIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the form associations
        /// </summary>
        /// <param name="sessionId">The session Id</param>
        /// <param name="formIdentity">The form identity</param>
        /// <param name="formAssociationsFilter">The filter based on which Array of (Identity, Type) tuples will be returned</param>
        /// <param name="formTargetDevice">Form Target device</param>
        /// <returns>FormAssociations object.</returns>
        public FormAssociations GetFormAssociations(string sessionId, FormIdentity formIdentity, FormAssociationsFilter formAssociationsFilter, FormTargetDevice formTargetDevice)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                return new FormReader().GetFormAssociations(formIdentity, formAssociationsFilter, formTargetDevice);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to get form variant identity given the form and variant name.
        /// </summary>
        /// <param name="sessionId">Current Session Identity</param>
        /// <param name="formName">The name of the form for which variant is to be retrieved</param>
        /// <param name="formVariantName">Variant name to identity the form variant</param>
        /// <returns>The Variant Identity</returns>
        public VariantIdentity GetFormVariantIdentity(string sessionId, string formName, string formVariantName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formName", formName);
                ArgumentValidator.ValidateForNotNull("formVariantName", formVariantName);
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                return new FormReader().GetFormVariantIdentity(formName, formVariantName);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Save the  FormTemplate.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="formTemplate">The FormTemplate.</param>
        /// <returns>FormTemplateIdentity object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "ok")]
        public FormTemplateIdentity SaveFormTemplate(string sessionId, FormTemplate formTemplate)
        {
            // Declared outside the try block so the failure audit in the catch can use the
            // caller's identity. If session validation has not yet succeeded, an empty identity is
            // audited instead.
            FormTemplateIdentity formTemplateIdentity = null;
            ResourceIdentity currentResourceIdentity = new ResourceIdentity();
            try
            {
                // The argument checks are inside the try block, so even a null template produces a
                // failed-save audit entry. The null-conditional access in the catch handles that
                // case.
                ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);
                ArgumentValidator.ValidateForNotNull("formTemplate Identity", formTemplate.Identity);

                currentResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                // The latest stored version drives the next steps; a value of 0 skips both the
                // access check and the lock check.
                double formTemplateVersion = this.GetLatestFormTemplateVersion(sessionId, formTemplate.Identity);

                if (formTemplateVersion > 0)
                {
                    // Modify access is checked against the caller-supplied version minus one,
                    // before that version is overwritten. Example: a caller version of 4 checks
                    // access at version 3.
                    SessionValidator.ValidateArtifactAccess(currentResourceIdentity, AccessType.Read, PermissionType.Modify, formTemplate.Identity.Id, formTemplate.Identity.Version - 1);
                }

                // From here on, the template identity carries the latest stored version instead of
                // the caller's.
                formTemplate.Identity.Version = formTemplateVersion;
                if (formTemplateVersion != 0)
                {
                    // A lock held by another resource blocks the save. An empty owner Id, or the
                    // caller's own Id, lets it continue.
                    ResourceIdentity lockOwner = this.GetFormTemplateLockedByDetails(sessionId, formTemplate.Identity);
                    if (!string.IsNullOrEmpty(lockOwner.Id) && lockOwner.Id != currentResourceIdentity.Id)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormTemplateIsLocked);
                    }
                }

                // Category access is checked only after the lock check, so a lock conflict is
                // reported first.
                new CategoryAccessor().CheckCategoryAccess(formTemplate.Category, currentResourceIdentity);
                // A successful save leaves the template marked as locked by the caller.
                formTemplate.LockedBy = currentResourceIdentity;
                // One timestamp is written to both the template and its form data. The caller's Id
                // is written to both last-modified fields.
                formTemplate.FormData.LastModifiedDateTime = formTemplate.LastModifiedDate = DateTime.Now;
                formTemplate.LastModifiedBy.Id = currentResourceIdentity.Id;
                formTemplate.FormData.LastModifiedByUser = formTemplate.LastModifiedBy.Id;
                formTemplateIdentity = new FormWriter().SaveFormTemplate(formTemplate, false);
                // The success audit runs only after the writer returns. If the audit call itself
                // throws, the catch also records a failed-save entry.
                AuditExecutor.AddFormTemplateAuditLog(AuditEntryType.SaveFormTemplate, formTemplate.Identity, currentResourceIdentity);
            }
            catch (Exception exception)
            {
                AuditExecutor.AddFormTemplateAuditLog(AuditEntryType.SaveFormTemplateFailed, formTemplate?.Identity, currentResourceIdentity);
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return formTemplateIdentity;
        }

        /// <summary>
        /// Given the FormTemplateIdentity, the Form Template is deleted from the Database.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="formTemplateIdentity">The formTemplateIdentity.</param>
        public void DeleteFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            // Starts as an empty identity, so the failure audit has a value even if session
            // validation throws.
            ResourceIdentity currentResourceIdentity = new ResourceIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
                currentResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // Modify access is checked at the exact version supplied, unlike the save path,
                // which subtracts one.
                SessionValidator.ValidateArtifactAccess(currentResourceIdentity, AccessType.Read, PermissionType.Modify, formTemplateIdentity.Id, formTemplateIdentity.Version);
                if (GlobalSettings.isSourceControlEnabled)
                {
                    // A form identity carrying only the template Id is built for the checkout
                    // check, which is told the artifact is a template.
                    FormIdentity formIdentity = new FormIdentity();
                    formIdentity.Id = formTemplateIdentity.Id;
                    if (formIdentity.Version == 0)
                    {
                        checkIfFormOrTemplateIsCheckedOut(formIdentity, isFormOrDocumentTemplate: true);
                    }
                }
                // The writer deletes the template with the caller's identity and a fixed false
                // flag.
                new FormWriter().DeleteFormTemplate(formTemplateIdentity, currentResourceIdentity, false);
                AuditExecutor.AddFormTemplateAuditLog(AuditEntryType.FormTemplateDelete, formTemplateIdentity, currentResourceIdentity);
            }
            catch (Exception exception)
            {
                // Every failure, including a null identity or denied access, is audited before it
                // is rethrown as a fault.
                AuditExecutor.AddFormTemplateAuditLog(AuditEntryType.FormTemplateDeleteFailed, formTemplateIdentity, currentResourceIdentity);
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        #region Capture Control Layouts

        /// <summary>
        /// Adds a captureControlLayout.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureControlLayout">CaptureControlLayout</param>
        /// <returns>CaptureControlLayoutIdentity</returns>
        public CaptureControlLayoutIdentity AddCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout)
        {
            CaptureControlLayoutIdentity captureControlLayoutIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);

                // Adding a layout requires Forms Read on the session. The Get methods below only
                // need a valid session.
                ResourceIdentity currentResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                // A fresh layout is passed by reference because the writer's signature requires
                // it. Whatever it holds afterwards is not used here.
                var defaultCaptureControlLayout = new CaptureControlLayout();
                // Called as a plain add: isImport and overwrite are both false, and the caller is
                // recorded as the acting resource.
                captureControlLayoutIdentity = new FormWriter().AddCaptureControlLayout(captureControlLayout, currentResourceIdentity, isImport: false, overwrite: false, ref defaultCaptureControlLayout);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureControlLayoutIdentity;
        }

        /// <summary>
        /// Updates a captureControlLayout.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureControlLayout">CaptureControlLayout</param>
        public void UpdateCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);
                ResourceIdentity currentResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);

                // The update runs with the caller's identity. No lock or checkout check is made at
                // this level.
                new FormWriter().UpdateCaptureControlLayout(captureControlLayout, currentResourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets a captureControlLayout.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="identity">CaptureProfileControlIdentity</param>
        /// <returns>CaptureControlLayout</returns>
        public CaptureControlLayout GetCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity)
        {
            CaptureControlLayout captureControlLayout = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                // AclType.Any with PermissionType.None requires only a valid session, not a form
                // permission.
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                captureControlLayout = new FormReader().GetCaptureControlLayout(identity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureControlLayout;
        }

        /// <summary>
        /// Gets a default captureControlLayout.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureControlType">FormControlType</param>
        /// <returns>CaptureControlLayout</returns>
        public CaptureControlLayout GetDefaultCaptureControlLayout(string sessionId, FormControlType captureControlType)
        {
            CaptureControlLayout captureControlLayout = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                // Returns the reader's default layout for the given control type. The type itself
                // is not checked here.
                captureControlLayout = new FormReader().GetDefaultCaptureControlLayout(captureControlType);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureControlLayout;
        }

        /// <summary>
        /// Gets all the captureControlLayouts for a captureControlType.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="captureControlType">captureControlType</param>
        ///<returns>CaptureControlLayoutIdentityCollection</returns>
        public CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(string sessionId, FormControlType captureControlType)
        {
            CaptureControlLayoutIdentityCollection captureControlLayoutIdentityCollection = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                // Returns only the identities of the layouts for one control type, as the reader
                // produces them.
                captureControlLayoutIdentityCollection = new FormReader().GetCaptureControlLayouts(captureControlType);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureControlLayoutIdentityCollection;
        }

        /// <summary>
        /// Gets all the captureControlLayouts.
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        ///<returns>CaptureControlLayoutSummaryCollection</returns>
        public CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts(string sessionId)
        {
            CaptureControlLayoutSummaryCollection captureControlLayoutSummaryCollection = null;

            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Any, PermissionType.None);

                // Returns summaries of all layouts, whatever their control type.
                captureControlLayoutSummaryCollection = new FormReader().GetAllCaptureControlLayouts();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return captureControlLayoutSummaryCollection;
        }
        #endregion
    }
    #endregion
}
