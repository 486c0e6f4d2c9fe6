/*
 * Exposes form, form-variant, template, site, theme, capture-control-layout, import/export, build
 * and form-event operations as a WCF service. Each operation converts its SDK model arguments into
 * core model objects and forwards the call to a core form service. Every operation follows the
 * same sequence: validate arguments, create a disposable channel factory from
 * CoreServicesCommunicator, open a channel, convert inputs with ConvertToCoreModel, call the
 * matching core operation, then copy the result into a new SDK object with ConvertFromCoreModel.
 * No state is kept between calls, because each operation builds and disposes its own factory.
 * Errors raised inside an operation's try block go through
 * ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown. Defining
 * CODE_ANALYSIS keeps the conditional SuppressMessage attributes in the compiled metadata.
 */
#define CODE_ANALYSIS

namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Web;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.FormVariants;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SourceControl;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Implements the Agility form sdk service.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class FormService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IFormService
    {
        /// <inheritdoc/>
        public double GetLatestFormVersion(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // Zero is only a definite-assignment start value. Every failure throws, so a caller
            // that gets a number back got it from the core service.
            double latestVersionNumber = 0;
            // Declared outside the try but only assigned and used inside it. The catch block does
            // not depend on it.
            Core.Model.Forms.FormIdentity coreFormIdentity = null;

            try
            {
                // Validation runs inside the try, so a null identity reaches the caller as a
                // processed fault and not as a raw validation exception. The session id is not
                // checked here and is forwarded as given.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                // A new factory is created for this one call. The using block disposes it on both
                // the success path and the exception path, so channels never outlive the
                // operation.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    // The channel comes from the factory created just above. Its lifetime is
                    // bounded by that factory's using block.
                    IFormService serviceClient = factory.CreateChannel();

                    // Converted inside the using block, so a conversion failure also disposes the
                    // factory before the fault is raised.
                    coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The core answer is returned unchanged. This operation has no SDK conversion
                    // step because the value is a plain double.
                    latestVersionNumber = serviceClient.GetLatestFormVersion(sessionId, coreFormIdentity);
                }
            }
            catch (Exception ex)
            {
                // Any exception from validation, conversion or the core call ends here, is turned
                // into a fault by ExceptionHandler, and that result is thrown to the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return latestVersionNumber;
        }

        /// <summary>
        /// Gets the formvariant js file name.
        /// </summary>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="runtimeFormIdentity">The runtimeformidentity.</param>
        public string GetFormVariantJSFileName(Agility.Sdk.Model.Capture.Variant.VariantIdentity variantIdentity, Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            // Empty is only the start value. On success it is replaced by whatever file name the
            // core service returns, and every failure throws instead of returning it.
            string formVariantJS = string.Empty;
            try
            {
                // The checks run outer to inner: the runtime identity first, then its
                // FormIdentity, then the name. Each later check can then read the previous object
                // without a null dereference.
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity.FormIdentity);
                // The name must be non-empty, not merely non-null. An empty string fails here
                // before any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", runtimeFormIdentity.FormIdentity.Name);
                // Checked after the runtime identity, so a call missing both arguments reports the
                // runtime identity first.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                // This operation takes no session id, and none is passed to the core call.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity runtimeForm = runtimeFormIdentity.ConvertToCoreModel();
                    // Starts as null and is assigned from the conversion a few statements below.
                    // It is never used while still null.
                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = null;
                    // The device comes from the current request's User-Agent header through
                    // GetFormTargetDeviceFromRequest. It stays Desktop when there is no web
                    // operation context or no header.
                    DalsaTix.Common.FormTargetDevice targetDevice = this.GetFormTargetDeviceFromRequest();

                    coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    // The form type is fixed to FormXhtml whatever the caller's form is. The
                    // device found above is passed along, so the same identities can produce
                    // different file names for different clients.
                    formVariantJS = serviceClient.GetFormVariantJSFileName(coreVariantIdentity, runtimeForm, FormType.FormXhtml, targetDevice);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are processed into faults exactly as in every other operation of this
                // service.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formVariantJS;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.Form GetForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // Stays null until FormFactory builds the object. A caller never sees the null,
            // because every failure throws.
            Sdk.Model.Forms.Form form = null;
            Core.Model.Forms.FormIdentity coreFormIdentity = null;

            try
            {
                // Only the identity object itself is required. Its fields are left for the core
                // service to judge.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The third argument is always false from this SDK entry point. Callers cannot
                    // choose it.
                    Core.Model.Forms.Form coreForm = serviceClient.GetForm(sessionId, coreFormIdentity, false);

                    // The SDK form is built by FormFactory from the core form's type, name and
                    // primary form, each cast to short, and only then filled in. If the core
                    // service returns null, reading coreForm.FormType throws and the caller
                    // receives a fault.
                    form = Sdk.Model.Forms.FormFactory.CreateForm((short)coreForm.FormType, coreForm.FormIdentity.Name, (short)coreForm.PrimaryForm);
                    // Fills the factory-built instance from the core form. The returned object is
                    // therefore whatever type FormFactory chose for those three values.
                    form.ConvertFromCoreModel(coreForm);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return form;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormIdentity GetFormIdentity(string sessionId, string formName)
        {
            // This result object is filled by ConvertFromCoreModel after the core lookup and
            // returned. A fresh, empty instance is used on every call.
            Sdk.Model.Forms.FormIdentity formIdentity = new Sdk.Model.Forms.FormIdentity();
            Core.Model.Forms.FormIdentity coreFormIdentity = null;

            try
            {
                // Only null is rejected, so an empty name is still wrapped and sent to the core
                // service, which decides what an empty name means.
                ArgumentValidator.ValidateForNotNull("formName", formName);

                // A lookup identity that carries nothing but the name. All other identity fields
                // keep their defaults when sent to the core service.
                Sdk.Model.Forms.FormIdentity newFormIdentity = new Sdk.Model.Forms.FormIdentity();
                newFormIdentity.Name = formName;

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreFormIdentity = newFormIdentity.ConvertToCoreModel();

                    // The core service resolves the name-only identity into a full one. That
                    // identity is copied into the result object created at the start of the
                    // method.
                    Core.Model.Forms.FormIdentity coreFormIdentify = serviceClient.GetFormIdentity(sessionId, coreFormIdentity);

                    formIdentity.ConvertFromCoreModel(coreFormIdentify);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formIdentity;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormVariants.FormVariant CopyFormVariant(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity)
        {
            // Created before the try and filled from the core service's copy. It is returned only
            // on success.
            Sdk.Model.Forms.FormVariants.FormVariant formVariant = new Sdk.Model.Forms.FormVariants.FormVariant();
            try
            {
                // Only the identity object is checked. Its Id is not checked here, unlike in the
                // lock and unlock operations.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentify = variantIdentity.ConvertToCoreModel();

                    // The core service performs the copy and returns the new variant. That
                    // variant, not the source variant, is converted and returned.
                    Core.Model.Forms.FormVariants.FormVariant coreFormVariant = serviceClient.CopyFormVariant(sessionId, coreVariantIdentify);

                    formVariant.ConvertFromCoreModel(coreFormVariant);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formVariant;
        }

        /// <inheritdoc/>
        public void DeleteFormVariant(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity)
        {
            try
            {
                // The error label is written with a capital V, so a null argument is reported
                // under that exact name. Only null is rejected; an empty Id is forwarded to the
                // core service.
                ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    // Nothing is returned. A call that does not throw means the core service
                    // accepted the deletion.
                    serviceClient.DeleteFormVariant(sessionId, coreVariantIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void LockFormVariant(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity)
        {
            try
            {
                // Locking needs both a non-null identity and a non-empty Id. A missing Id is
                // rejected here before a channel is opened.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity Id", variantIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    // Nothing is returned. A caller learns of a lock conflict only through the
                    // fault raised from the core service's exception.
                    serviceClient.LockFormVariant(sessionId, coreVariantIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void UnlockFormVariant(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
                // The same two checks as for locking. The force flag is not validated and passes
                // straight to the core call.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity Id", variantIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    // The caller's force flag is forwarded unchanged. Its effect is decided by the
                    // core service.
                    serviceClient.UnlockFormVariant(sessionId, coreVariantIdentity, force);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Model.Resources.ResourceIdentity IsFormVariantLocked(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity)
        {
            // The lock state is returned as a resource identity that the core service fills. An
            // empty instance is the start value and is overwritten by conversion on success.
            Sdk.Model.Resources.ResourceIdentity resourceIdentity = new Sdk.Model.Resources.ResourceIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
                // An empty Id is rejected before the core service is asked about the lock.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity Id", variantIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    Core.Model.Resources.ResourceIdentity coreResourceIdentity = serviceClient.IsFormVariantLocked(sessionId, coreVariantIdentity);

                    // Copies the core service's answer into the SDK resource identity. No extra
                    // interpretation of the lock state happens here.
                    resourceIdentity.ConvertFromCoreModel(coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resourceIdentity;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormVariants.FormElements2 GetFormElements(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // An empty element set is created first and filled by ConvertFromCoreModel from the
            // core service's result.
            Sdk.Model.Forms.FormVariants.FormElements2 formElements = new Sdk.Model.Forms.FormVariants.FormElements2();

            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity identity = formIdentity.ConvertToCoreModel();

                    // The core elements are fetched by form identity alone. The target device and
                    // form type play no part here.
                    Core.Model.Forms.FormVariants.FormElements2 coreFormElements = serviceClient.GetFormElements(sessionId, identity);

                    formElements.ConvertFromCoreModel(coreFormElements);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formElements;
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.Variant.VariantSummaryCollection GetFormVariants(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // The variants are returned as a summary collection. Full variants are fetched one at
            // a time through GetFormVariant.
            Sdk.Model.Capture.Variant.VariantSummaryCollection formVariantCollection = new Sdk.Model.Capture.Variant.VariantSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity identity = formIdentity.ConvertToCoreModel();

                    // Every summary returned by the core service is copied into the SDK collection
                    // by the conversion below.
                    Core.Model.Capture.Variant.VariantSummaryCollection coreVariantSummaryCollection = serviceClient.GetFormVariants(sessionId, identity);

                    formVariantCollection.ConvertFromCoreModel(coreVariantSummaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formVariantCollection;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.FormAssociations GetFormAssociations(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, short formAssociationsFilter, short formTargetDevice)
        {
            // Both short arguments are cast straight to core enums. C# enum casts do not check
            // range, so a value with no named member is forwarded as that raw number.
            Sdk.Model.Forms.FormAssociations formAssociations = new Sdk.Model.Forms.FormAssociations();
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity identity = formIdentity.ConvertToCoreModel();

                    // For example, a filter of 3 and a device of 0 reach the core service as
                    // FormAssociationsFilter 3 and FormTargetDevice 0, whether or not those
                    // members are named.
                    Core.Model.Forms.FormAssociations coreFormAssociationss = serviceClient.GetFormAssociations(sessionId, identity, (DalsaTix.Core.Model.Enumerations.FormAssociationsFilter)formAssociationsFilter, (DalsaTix.Common.FormTargetDevice)formTargetDevice);

                    formAssociations.ConvertFromCoreModel(coreFormAssociationss);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formAssociations;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormVariants.FormVariant GetFormVariant(string sessionId, Sdk.Model.Capture.Variant.VariantIdentity variantIdentity)
        {
            // The fully loaded variant is built here, unlike GetFormVariants, which returns only
            // summaries.
            Sdk.Model.Forms.FormVariants.FormVariant formVariant = new Sdk.Model.Forms.FormVariants.FormVariant();

            try
            {
                // Only null is rejected. An identity with an empty Id is still sent to the core
                // service.
                ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.Variant.VariantIdentity coreVariantIdentity = variantIdentity.ConvertToCoreModel();

                    // The core service loads the variant by identity, and the result is copied
                    // into the SDK object created at the start.
                    Core.Model.Forms.FormVariants.FormVariant coreFormVariant = serviceClient.GetFormVariant(sessionId, coreVariantIdentity);

                    formVariant.ConvertFromCoreModel(coreFormVariant);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formVariant;
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.Variant.VariantIdentity SaveFormVariant(string sessionId, Sdk.Model.Forms.FormVariants.FormVariant formVariant)
        {
            // Saving returns only the identity of the saved variant, not the variant itself.
            Sdk.Model.Capture.Variant.VariantIdentity identity = new Sdk.Model.Capture.Variant.VariantIdentity();
            try
            {
                // Validation runs before conversion, so the conversion below always receives a
                // non-null variant.
                ArgumentValidator.ValidateForNotNull("formVariant", formVariant);

                Core.Model.Forms.FormVariants.FormVariant coreFormVariant = new Core.Model.Forms.FormVariants.FormVariant();

                // Required items for variants.
                if (formVariant != null)
                {
                    // The caller's variant, converted to the core model, is what gets saved.
                    coreFormVariant = formVariant.ConvertToCoreModel();
                }

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The third argument is always true from this entry point. The core service
                    // returns the identity under which the variant was stored.
                    Core.Model.Capture.Variant.VariantIdentity coreIdentity = serviceClient.SaveFormVariant(sessionId, coreFormVariant, true);

                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormTemplate GetFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            // A new template whose FormData is set below before the core template is copied in.
            Sdk.Model.Forms.FormTemplate formTemplate = new Sdk.Model.Forms.FormTemplate();
            Core.Model.Forms.FormTemplateIdentity coreFormTemplateIdentity = null;

            try
            {
                // Only the identity object is required. Its Id is not checked here.
                ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreFormTemplateIdentity = formTemplateIdentity.ConvertToCoreModel();

                    // If the core service returns null, reading coreFormTemplate.Identity below
                    // throws and becomes a fault.
                    Core.Model.Forms.FormTemplate coreFormTemplate = serviceClient.GetFormTemplate(sessionId, coreFormTemplateIdentity);

                    // FormData is always built as a Code-type, non-localized form named after the
                    // core template, whatever form the template holds. The unchecked context lets
                    // the constant cast to short compile even if the enum value lies outside
                    // short's range, in which case it wraps.
                    formTemplate.FormData = Sdk.Model.Forms.FormFactory.CreateForm(unchecked((short)FormType.Code), coreFormTemplate.Identity.Name, (short)FormPrimaryType.NonLocalized);
                    // Runs after FormData is assigned, so the conversion works on a template that
                    // already holds a form built from the core template's name.
                    formTemplate.ConvertFromCoreModel(coreFormTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formTemplate;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.SavedForm SaveForm(string sessionId, Sdk.Model.Forms.Form form)
        {
            // Filled from the core service's save result and returned on success.
            Sdk.Model.Forms.SavedForm savedForm = new Sdk.Model.Forms.SavedForm();
            Core.Model.Forms.Form coreForm = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("form", form);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreForm = form.ConvertToCoreModel();

                    // Send the default save form artefact option.
                    Core.Model.CaptureSolutions.SaveArtefactOptions saveArtefactOptions = new Core.Model.CaptureSolutions.SaveArtefactOptions();

                    // The same core SaveForm operation serves both SaveForm and SaveForm2. Only
                    // the options differ.
                    Core.Model.Forms.SavedForm coreSavedForm = serviceClient.SaveForm(sessionId, coreForm, saveArtefactOptions);

                    savedForm.ConvertFromCoreModel(coreSavedForm);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return savedForm;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.SavedForm SaveForm2(string sessionId, Sdk.Model.Forms.Form form, Sdk.Model.CaptureSolutions.SaveFormOptions options)
        {
            Sdk.Model.Forms.SavedForm savedForm = new Sdk.Model.Forms.SavedForm();
            Core.Model.Forms.Form coreForm = null;
            Core.Model.CaptureSolutions.SaveArtefactOptions coreSaveArtefactOptions = null;

            try
            {
                // Form and options are both required here. SaveForm needs only the form.
                ArgumentValidator.ValidateForNotNull("form", form);
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreForm = form.ConvertToCoreModel();
                    // The caller's save options are converted and sent in place of the defaults
                    // that SaveForm uses.
                    coreSaveArtefactOptions = options.ConvertToCoreModel();

                    Core.Model.Forms.SavedForm coreSavedForm = serviceClient.SaveForm(sessionId, coreForm, coreSaveArtefactOptions);

                    savedForm.ConvertFromCoreModel(coreSavedForm);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return savedForm;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormTemplateSummaryCollection GetFormTemplates(string sessionId, Sdk.Model.Forms.FormTemplateFilter formTemplateFilter)
        {
            // Despite its name, this holds the SDK summaries that are returned to the caller.
            Sdk.Model.Forms.FormTemplateSummaryCollection coreFormTemplateSummaries = new Sdk.Model.Forms.FormTemplateSummaryCollection();

            try
            {
                // No argument is validated. Both the session id and the filter go to the core
                // service as given.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // A null SDK filter stays null and is forwarded as null. What a null filter
                    // returns is up to the core service.
                    Core.Model.Forms.FormTemplateFilter coreFormFilter = null;
                    if (formTemplateFilter != null)
                    {
                        // Converted only when present, so a missing filter never reaches
                        // ConvertToCoreModel.
                        coreFormFilter = formTemplateFilter.ConvertToCoreModel();
                    }

                    // The core summaries are copied in full into the collection returned to the
                    // caller.
                    Core.Model.Forms.FormTemplateSummaryCollection formTemplateSummaries = serviceClient.GetFormTemplates(sessionId, coreFormFilter);

                    coreFormTemplateSummaries.ConvertFromCoreModel(formTemplateSummaries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return coreFormTemplateSummaries;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormTemplateSummaryCollection GetFormTemplateVersions(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            // The versions of one template are returned in the same summary collection type that
            // GetFormTemplates uses.
            Sdk.Model.Forms.FormTemplateSummaryCollection coreFormTemplateSummaries = new Sdk.Model.Forms.FormTemplateSummaryCollection();

            try
            {
                // The error label starts with a capital F, unlike GetFormTemplate's label for the
                // same kind of argument.
                ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormTemplateIdentity identity = formTemplateIdentity.ConvertToCoreModel();

                    // The core service lists the versions for the given identity. The conversion
                    // below copies them all.
                    Core.Model.Forms.FormTemplateSummaryCollection formTemplateSummaries = serviceClient.GetFormTemplateVersions(sessionId, identity);

                    coreFormTemplateSummaries.ConvertFromCoreModel(formTemplateSummaries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return coreFormTemplateSummaries;
        }

        /// <inheritdoc/>
        public Model.Forms.FormTemplateIdentity SaveFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplate formTemplate)
        {
            // Only the identity of the saved template is returned.
            Sdk.Model.Forms.FormTemplateIdentity identity = new Sdk.Model.Forms.FormTemplateIdentity();
            Core.Model.Forms.FormTemplate coreFormTemplate = null;

            try
            {
                // Only null is rejected. Template content checks are left to the core service.
                ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreFormTemplate = formTemplate.ConvertToCoreModel();

                    // The identity comes from the core service, so it reflects what was actually
                    // stored.
                    Core.Model.Forms.FormTemplateIdentity coreIdentity = serviceClient.SaveFormTemplate(sessionId, coreFormTemplate);

                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <inheritdoc/>
        public void DeleteFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                // Only null is rejected. An identity without an Id still reaches the core delete
                // call.
                ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormTemplateIdentity identity = formTemplateIdentity.ConvertToCoreModel();

                    // Nothing is returned. Success is signalled only by the absence of an
                    // exception.
                    serviceClient.DeleteFormTemplate(sessionId, identity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormIdentityCollection GetRecentForms(string sessionId, int numberOfForms)
        {
            // This version returns bare identities. GetRecentForms2 and GetRecentForms3 make the
            // same core call and return richer objects.
            Sdk.Model.Forms.FormIdentityCollection formIdentityCollection = new Sdk.Model.Forms.FormIdentityCollection();
            try
            {
                // numberOfForms is not validated, so zero or negative counts are passed to the
                // core service unchanged.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // All three recent-forms operations call this same core method. They differ
                    // only in how the result is reshaped.
                    Core.Model.Forms.RecentFormCollection coreFormIdentityCollection = serviceClient.GetRecentForms(sessionId, numberOfForms);

                    // A core identity collection is assembled here because the SDK collection can
                    // only be converted from that core type, not from the recent-form entries.
                    Core.Model.Forms.FormIdentityCollection coreFormIdentities = new Core.Model.Forms.FormIdentityCollection();

                    foreach (var formIdentity in coreFormIdentityCollection)
                    {
                        // Only each entry's Identity is kept, in the order the core service
                        // returned them. For example, three recent entries yield three identities
                        // in the same order.
                        coreFormIdentities.Add(formIdentity.Identity);
                    }

                    formIdentityCollection.ConvertFromCoreModel(coreFormIdentities);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formIdentityCollection;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.RecentFormCollection GetRecentForms2(string sessionId, int numberOfForms)
        {
            // Returns the recent-form entries themselves, converted, and not only their
            // identities.
            Sdk.Model.Forms.RecentFormCollection recentFormCollection = new Sdk.Model.Forms.RecentFormCollection();
            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The same core call as GetRecentForms. The whole collection is converted, not
                    // only the identities.
                    Core.Model.Forms.RecentFormCollection coreRecentFormCollection = serviceClient.GetRecentForms(sessionId, numberOfForms);

                    recentFormCollection.ConvertFromCoreModel(coreRecentFormCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return recentFormCollection;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.RecentForm2Collection GetRecentForms3(string sessionId, int numberOfForms)
        {
            // The third variant, converting the same core collection into RecentForm2Collection.
            Sdk.Model.Forms.RecentForm2Collection recentFormCollection2 = new Sdk.Model.Forms.RecentForm2Collection();
            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // Identical to the core call in GetRecentForms2. Only the SDK target type
                    // differs.
                    Core.Model.Forms.RecentFormCollection coreRecentFormCollection = serviceClient.GetRecentForms(sessionId, numberOfForms);

                    recentFormCollection2.ConvertFromCoreModel(coreRecentFormCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return recentFormCollection2;
        }

        /// <inheritdoc/>
        public void DeleteForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            try
            {
                // Only null is rejected. The identity's Id is not checked before deletion.
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // Send the default delete form artefact options.
                    Core.Model.CaptureSolutions.DeleteArtefactOptions deleteArtefactOptions = new Core.Model.CaptureSolutions.DeleteArtefactOptions();

                    // The boolean argument is always false, both here and in DeleteForm2.
                    serviceClient.DeleteForm(sessionId, coreFormIdentity, false, deleteArtefactOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void DeleteForm2(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, Sdk.Model.CaptureSolutions.DeleteFormOptions options)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
                // Both arguments are required. DeleteForm needs only the identity.
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The caller's options replace the newly constructed defaults used by
                    // DeleteForm.
                    Core.Model.CaptureSolutions.DeleteArtefactOptions coreDeleteArtefactOptions = options.ConvertToCoreModel();

                    // The same core DeleteForm call as in DeleteForm, with the same fixed false
                    // argument.
                    serviceClient.DeleteForm(sessionId, coreFormIdentity, false, coreDeleteArtefactOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.FormSummary2Collection GetForms(string sessionId, Sdk.Model.Forms.FormFilter formFilter)
        {
            // Summaries are returned as a FormSummary2Collection. GetForms2 and GetForms3 query
            // the same core operation with a different filter type.
            Sdk.Model.Forms.FormSummary2Collection collection = new Sdk.Model.Forms.FormSummary2Collection();
            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The filter is optional. A null SDK filter stays null and is sent as null.
                    Core.Model.Forms.FormFilter coreFormFilter = null;
                    if (formFilter != null)
                    {
                        coreFormFilter = formFilter.ConvertToCoreModel();
                    }

                    // Unlike GetForms2 and GetForms3, the result is converted without a null or
                    // empty check, so the conversion always runs.
                    Core.Model.Forms.FormSummary2Collection formsSummaries = serviceClient.GetForms(sessionId, coreFormFilter);

                    collection.ConvertFromCoreModel(formsSummaries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.RuntimeFormSummary GetRuntimeFormSummary(string sessionId, Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            // Filled from the core summary and returned on success.
            Sdk.Model.Forms.RuntimeFormSummary runtimeFormSummary = new Sdk.Model.Forms.RuntimeFormSummary();
            try
            {
                // The argument is named runtimeFormIdentity, but a null value is reported under
                // the label formIdentity.
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity identity = runtimeFormIdentity.ConvertToCoreModel();

                    // The device is always Desktop here. It is not read from the request headers,
                    // unlike the JS file name operations.
                    Core.Model.Forms.RuntimeFormSummary coreRuntimeFormSummary = serviceClient.GetRuntimeFormSummary(sessionId, identity, FormTargetDevice.Desktop);

                    runtimeFormSummary.ConvertFromCoreModel(coreRuntimeFormSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return runtimeFormSummary;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "To get it to build")]
        public Sdk.Model.Forms.Events.EventOutputDataCollection ExecuteFormEvents(Sdk.Model.Forms.FormIdentity formIdentity, string methodName, Sdk.Model.Forms.Events.EventInputDataCollection eventsToExecute, string locale, string locale2, bool isMobile)
        {
            try
            {
                // Maps the boolean to one of two devices: true gives Phone and false gives
                // Desktop. Tablet cannot be requested through this overload.
                FormTargetDevice target = isMobile ? FormTargetDevice.Phone : FormTargetDevice.Desktop;
                // The enum is cast to short and parsed back into the same enum inside
                // ExecuteFormEvents2. A fault raised there passes through this catch, where it is
                // processed a second time.
                return ExecuteFormEvents2(formIdentity, methodName, eventsToExecute, locale, locale2, (short)target);
            }
            catch (Exception ex)
            {
                // Handles exceptions thrown by ExecuteFormEvents2, including faults that it has
                // already processed.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormIdentityCollection GetFormVersions(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // Returns only the identities of the versions. GetFormVersions2 returns the full
            // version summaries.
            Sdk.Model.Forms.FormIdentityCollection collection = new Sdk.Model.Forms.FormIdentityCollection();
            try
            {
                // The capital F label matches the other FormIdentity checks in this service.
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity identity = formIdentity.ConvertToCoreModel();

                    // The core service returns version summaries. Only their identities are kept
                    // below.
                    Core.Model.Forms.FormSummary2Collection formSummaries = serviceClient.GetFormVersions(sessionId, identity);

                    // A core identity collection is built because the SDK collection converts from
                    // that core type, not from summaries.
                    Core.Model.Forms.FormIdentityCollection formIdentities = new Core.Model.Forms.FormIdentityCollection();

                    foreach (Core.Model.Forms.FormSummary2 formSummary in formSummaries)
                    {
                        // Keeps each summary's FormIdentity in the core service's order, with one
                        // identity per version returned.
                        formIdentities.Add(formSummary.FormIdentity);
                    }

                    collection.ConvertFromCoreModel(formIdentities);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormSummary3Collection GetFormVersions2(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // Returns the version summaries themselves, converted into FormSummary3Collection.
            Sdk.Model.Forms.FormSummary3Collection collection = new Sdk.Model.Forms.FormSummary3Collection();
            try
            {
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity identity = formIdentity.ConvertToCoreModel();

                    // The same core GetFormVersions call as in GetFormVersions, converted whole
                    // with no filtering.
                    Core.Model.Forms.FormSummary2Collection coreFormSummaryCollection = serviceClient.GetFormVersions(sessionId, identity);
                    collection.ConvertFromCoreModel(coreFormSummaryCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.SiteIdentity AddSite(string sessionId, Sdk.Model.Forms.Site site)
        {
            // Returns only the identity that the core service assigns to the new site.
            Sdk.Model.Forms.SiteIdentity siteIdentity = new Sdk.Model.Forms.SiteIdentity();
            try
            {
                // Only null is rejected. Site content checks are left to the core service.
                ArgumentValidator.ValidateForNotNull("site", site);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.Site coreSite = site.ConvertToCoreModel();

                    // The identity returned by the core service is the one the caller should use
                    // for later site operations.
                    Core.Model.Forms.SiteIdentity coreSideIdentity = serviceClient.AddSite(sessionId, coreSite);

                    siteIdentity.ConvertFromCoreModel(coreSideIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return siteIdentity;
        }

        /// <inheritdoc/>
        public void UpdateSite(string sessionId, Sdk.Model.Forms.Site site)
        {
            try
            {
                // Only null is rejected before the update is forwarded.
                ArgumentValidator.ValidateForNotNull("site", site);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.Site coreSite = site.ConvertToCoreModel();

                    // Nothing is returned. A missing or conflicting site surfaces only as a fault.
                    serviceClient.UpdateSite(sessionId, coreSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void DeleteSite(string sessionId, Sdk.Model.Forms.SiteIdentity siteIdentity)
        {
            try
            {
                // Only null is rejected. Unlike GetSite, an empty Id is not checked here.
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.SiteIdentity coreSite = siteIdentity.ConvertToCoreModel();

                    // Deletes by identity, and success is silent.
                    serviceClient.DeleteSite(sessionId, coreSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public Sdk.Model.Forms.SiteIdentityCollection GetSites(string sessionId, Sdk.Model.Forms.SiteFilter filter)
        {
            // Only site identities are returned, not full sites.
            Sdk.Model.Forms.SiteIdentityCollection siteIdentityCollection = new Sdk.Model.Forms.SiteIdentityCollection();
            try
            {
                // The filter is optional and nothing is validated before the channel opens.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // Stays null when the caller gives no filter, so the core service receives
                    // null and decides what that returns.
                    Core.Model.Forms.SiteFilter coreSideFilter = null;
                    if (filter != null)
                    {
                        coreSideFilter = filter.ConvertToCoreModel();
                    }

                    // The matching identities from the core service are converted in full below.
                    Core.Model.Forms.SiteIdentityCollection siteIdentities = serviceClient.GetSites(sessionId, coreSideFilter);

                    siteIdentityCollection.ConvertFromCoreModel(siteIdentities);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return siteIdentityCollection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.Site GetSite(string sessionId, Sdk.Model.Forms.SiteIdentity siteIdentity)
        {
            // The full site is returned here, unlike GetSites, which returns identities only.
            Sdk.Model.Forms.Site site = new Sdk.Model.Forms.Site();
            try
            {
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
                // The Id must be non-empty. This check is stricter than the one in DeleteSite.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("siteIdentity Id", siteIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.SiteIdentity coreSeIdentity = siteIdentity.ConvertToCoreModel();

                    // If the core service returns null, what the conversion does with it depends
                    // on ConvertFromCoreModel.
                    Core.Model.Forms.Site coreSite = serviceClient.GetSite(sessionId, coreSeIdentity);

                    site.ConvertFromCoreModel(coreSite);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return site;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.SiteIdentityCollection GetRecentSites(string sessionId)
        {
            // Takes no filter. The core service chooses which sites count as recent for the
            // session.
            Sdk.Model.Forms.SiteIdentityCollection siteIdentityCollection = new Sdk.Model.Forms.SiteIdentityCollection();
            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // Only the session id is sent to the core service.
                    Core.Model.Forms.SiteIdentityCollection coreSiteIdentityCollection = serviceClient.GetRecentSites(sessionId);

                    siteIdentityCollection.ConvertFromCoreModel(coreSiteIdentityCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return siteIdentityCollection;
        }

        /// <inheritdoc/>
        public void LockForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            try
            {
                // The identity is required. Its Id must also be non-empty, checked next.
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FormIdentity Id", formIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // Nothing is returned. A form already held by another user surfaces only as a
                    // fault from the core service.
                    serviceClient.LockForm(sessionId, coreFormIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void LockFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                // The same two checks as for locking a form, applied to a template identity.
                ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FormTemplateIdentity Id", formTemplateIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormTemplateIdentity coreFormTemplateIdentity = formTemplateIdentity.ConvertToCoreModel();

                    // Success is silent, as with the other lock operations.
                    serviceClient.LockFormTemplate(sessionId, coreFormTemplateIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void UnlockFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);
                // The Id must be non-empty before an unlock is attempted.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FormTemplateIdentity Id", formTemplateIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormTemplateIdentity coreFormTemplateIdentity = formTemplateIdentity.ConvertToCoreModel();

                    // The caller's force flag passes through unchanged.
                    serviceClient.UnlockFormTemplate(sessionId, coreFormTemplateIdentity, force);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void UnlockForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
                // The same validation as LockForm.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("FormIdentity Id", formIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The core method is spelled UnLockForm, with a capital L. The force flag is
                    // forwarded as given.
                    serviceClient.UnLockForm(sessionId, coreFormIdentity, force);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void AddTheme(string sessionId, Sdk.Model.Forms.Theme theme)
        {
            try
            {
                // Only null is rejected. Theme content checks happen in the core service.
                ArgumentValidator.ValidateForNotNull("theme", theme);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.Theme coretheme = theme.ConvertToCoreModel();

                    // The SDK operation AddTheme maps to the core NewTheme operation. No identity
                    // is returned to the caller.
                    serviceClient.NewTheme(sessionId, coretheme);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void UpdateTheme(string sessionId, Sdk.Model.Forms.Theme theme)
        {
            try
            {
                // Only null is rejected before the update is forwarded.
                ArgumentValidator.ValidateForNotNull("theme", theme);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.Theme coretheme = theme.ConvertToCoreModel();

                    // Success is silent, as with the other update operations.
                    serviceClient.UpdateTheme(sessionId, coretheme);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.Theme GetTheme(string sessionId, Sdk.Model.Forms.ThemeIdentity themeIdentity)
        {
            // Filled from the core theme details and returned on success.
            Sdk.Model.Forms.Theme theme = new Sdk.Model.Forms.Theme();
            try
            {
                ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.ThemeIdentity coreThemeIdentity = themeIdentity.ConvertToCoreModel();

                    // The SDK GetTheme maps to the core RetrieveThemeDetails operation.
                    Core.Model.Forms.Theme coreTheme = serviceClient.RetrieveThemeDetails(sessionId, coreThemeIdentity);

                    theme.ConvertFromCoreModel(coreTheme);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return theme;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.ThemeIdentityCollection GetThemes(string sessionId, Sdk.Model.Forms.ThemeFilter filter)
        {
            // The result holds identities only. GetThemeIdentities produces the same result type
            // from a core call that returns identities directly.
            Sdk.Model.Forms.ThemeIdentityCollection themeIdentityCollection = new Sdk.Model.Forms.ThemeIdentityCollection();
            try
            {
                // Unlike GetSites and GetForms, the filter is mandatory here, so a null filter
                // fails with a fault.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.ThemeFilter coreThemeFilter = filter.ConvertToCoreModel();

                    // The core service returns full themes, which are converted to SDK themes
                    // before their identities are read.
                    Core.Model.Forms.ThemeCollection coreThemes = serviceClient.RetrieveThemes(sessionId, coreThemeFilter);

                    // A temporary SDK collection of converted themes. Only their identities are
                    // returned.
                    Sdk.Model.Forms.ThemeCollection theme = new Sdk.Model.Forms.ThemeCollection();
                    theme.ConvertFromCoreModel(coreThemes);

                    // Walks the converted themes in order and keeps one identity per theme. For
                    // example, two themes yield two identities in the same order.
                    foreach (Sdk.Model.Forms.Theme item in theme)
                    {
                        Sdk.Model.Forms.ThemeIdentity themeIdentity = new Sdk.Model.Forms.ThemeIdentity();
                        // The identity added is the theme's own ThemeIdentity object as produced
                        // by the conversion.
                        themeIdentity = item.ThemeIdentity;
                        themeIdentityCollection.Add(themeIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return themeIdentityCollection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.ThemeIdentityCollection GetThemeIdentities(string sessionId, Sdk.Model.Forms.ThemeFilter filter)
        {
            // Produces the same result type as GetThemes, but from a core call that returns
            // identities directly.
            Sdk.Model.Forms.ThemeIdentityCollection themeIdentityCollection = new Sdk.Model.Forms.ThemeIdentityCollection();
            try
            {
                // The filter is mandatory, as in GetThemes.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.ThemeFilter coreThemeFilter = filter.ConvertToCoreModel();

                    // The core service returns identities directly, so no full themes are loaded
                    // or converted.
                    Core.Model.Forms.ThemeIdentityCollection coreThemeIdentities = serviceClient.GetThemeIdentities(sessionId, coreThemeFilter);

                    themeIdentityCollection.ConvertFromCoreModel(coreThemeIdentities);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return themeIdentityCollection;
        }

        /// <inheritdoc/>
        public void DeleteTheme(string sessionId, Sdk.Model.Forms.ThemeIdentity themeIdentity)
        {
            try
            {
                // Only null is rejected before the deletion is forwarded.
                ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.ThemeIdentity coreThemeIdentity = themeIdentity.ConvertToCoreModel();

                    // Success is silent. A missing theme surfaces only as a fault.
                    serviceClient.DeleteTheme(sessionId, coreThemeIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Model.Resources.ResourceIdentity IsFormLocked(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // The lock holder, as reported by the core service, is returned as a resource
            // identity.
            Sdk.Model.Resources.ResourceIdentity formResourceIdentity = new Sdk.Model.Resources.ResourceIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                // An empty Id is rejected before the core service is asked about the lock.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("formIdentity Id", formIdentity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The core answer is copied over without further interpretation.
                    Core.Model.Resources.ResourceIdentity resourceIdentity = serviceClient.IsFormLocked(sessionId, coreFormIdentity);

                    formResourceIdentity.ConvertFromCoreModel(resourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formResourceIdentity;
        }

        /// <summary>
        /// Gets the css classes from styles.css.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// A list of css classes from styles.css.
        /// </returns>
        public Agility.Sdk.Model.Forms.CssClassCollection GetCssClasses(string sessionId, string fileName)
        {
            // Filled from the class list that the core service extracts for the named file.
            Sdk.Model.Forms.CssClassCollection cssClassCollection = new Sdk.Model.Forms.CssClassCollection();
            try
            {
                // The file name must be non-empty, but it is not otherwise checked. It is passed
                // to the core service exactly as given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("fileName", fileName);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The session id is forwarded without validation, along with the file name.
                    Core.Model.Forms.CssClassCollection coreCssClassCollection = serviceClient.GetCssClasses(sessionId, fileName);

                    // Every class the core service returns is converted into the SDK collection.
                    cssClassCollection.ConvertFromCoreModel(coreCssClassCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return cssClassCollection;
        }

        /// <summary>
        /// Gets the form JS file name.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <returns>
        /// The form JS file name.
        /// </returns>
        public string GetFormJSFileName(Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            // Only the FormJS string is returned, not the rest of the file data.
            // GetFormJSFileName2 returns all of it.
            string jsFileName = string.Empty;

            try
            {
                // The same outer-to-inner checks as in GetFormVariantJSFileName, so nested
                // properties are read only after their parents are confirmed non-null.
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity.FormIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", runtimeFormIdentity.FormIdentity.Name);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity runtimeForm = runtimeFormIdentity.ConvertToCoreModel();
                    // The device comes from the request's User-Agent header and defaults to
                    // Desktop.
                    DalsaTix.Common.FormTargetDevice targetDevice = this.GetFormTargetDeviceFromRequest();

                    // The form type is fixed to FormXhtml and the third argument is always null.
                    // Only the FormJS property of the core result is kept. A null core result
                    // throws here and becomes a fault.
                    jsFileName = serviceClient.GetFormJSFileName(runtimeForm, FormType.FormXhtml, null, targetDevice).FormJS;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jsFileName;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormFileData GetFormJSFileName2(Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            // Holds every part of the core file data, not only the JS name.
            Sdk.Model.Forms.FormFileData jsFileName = new Sdk.Model.Forms.FormFileData();

            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity.FormIdentity);
                // An empty form name is rejected before any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", runtimeFormIdentity.FormIdentity.Name);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity runtimeForm = runtimeFormIdentity.ConvertToCoreModel();
                    // The same request-based device detection as GetFormJSFileName.
                    DalsaTix.Common.FormTargetDevice targetDevice = this.GetFormTargetDeviceFromRequest();

                    // The same core call as GetFormJSFileName, with the same fixed form type and
                    // null third argument.
                    Core.Model.Forms.FormFileData fileData = serviceClient.GetFormJSFileName(runtimeForm, FormType.FormXhtml, null, targetDevice);

                    // The whole file data is converted, so callers get every field the core
                    // service filled.
                    jsFileName.ConvertFromCoreModel(fileData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jsFileName;
        }

        /// <summary>
        /// Gets the form JS file name.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="captureReferenceId">The capture reference identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>
        /// The form JS file name.
        /// </returns>
        public Sdk.Model.Capture.CaptureFormInfo GetCaptureFormJSFileName(short formType, string captureReferenceId, double version, Sdk.Model.Forms.SiteIdentity siteIdentity)
        {
            // Returned on success after being filled from the core capture-form information.
            Sdk.Model.Capture.CaptureFormInfo captureForm = new Sdk.Model.Capture.CaptureFormInfo();
            // A runtime identity whose only field set here is SiteIdentity. Every other field
            // keeps its default when sent to the core service.
            DalsaTix.Core.Model.Forms.RuntimeFormIdentity coreRuntimeFormIdentity = new DalsaTix.Core.Model.Forms.RuntimeFormIdentity();
            // For these two fixed reference ids the method returns null at once, before any
            // validation, channel or core call. This check sits outside the try, so no fault is
            // ever raised for them.
            if (captureReferenceId == "298D0A0CFE2342A4BB66E240E9E2967D" || captureReferenceId == "0BA56967F1FC42EC89758D4674149019")
            {
                // The only path in this service that returns null from an SDK result-producing
                // operation before validation.
                return null;
            }

            try
            {
                // Validated only after the reference-id check, so one of the two fixed ids returns
                // null even when siteIdentity is null.
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The converted site is the only caller data placed on the runtime identity.
                    coreRuntimeFormIdentity.SiteIdentity = siteIdentity.ConvertToCoreModel();

                    // The short form type is cast to the core enum without a range check. The
                    // reference id and version are forwarded unchanged, and no session id is sent.
                    Core.Model.Capture.CaptureFormInfo coreCaptureForm = serviceClient.GetCaptureFormJSFileName(coreRuntimeFormIdentity, (Core.Model.Enumerations.FormType)formType, captureReferenceId, version);

                    // Copies the core capture-form information into the result created at the
                    // start.
                    captureForm.ConvertFromCoreModel(coreCaptureForm);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureForm;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormImportErrorCollection ImportForms(string sessionId, Sdk.Model.Forms.ExportedFormInfo exportedFormInfo, Sdk.Model.Forms.FormImportOptions formImportOptions)
        {
            // An empty error collection is returned when the core service reports no errors, or
            // returns null.
            Sdk.Model.Forms.FormImportErrorCollection collection = new Sdk.Model.Forms.FormImportErrorCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("exportedFormInfo", exportedFormInfo);
                // Both the exported data and the options are required.
                ArgumentValidator.ValidateForNotNull("formImportOptions", formImportOptions);

                // Both conversions run before the factory is created, so a conversion failure
                // raises a fault without opening a channel.
                DalsaTix.Core.Model.Forms.ExportedFormInfo coreFormData = exportedFormInfo.ConvertToCoreModel();
                DalsaTix.Core.Model.Forms.FormImportOptions coreImportOptions = formImportOptions.ConvertToCoreModel();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // ReSharper disable once PossibleNullReferenceException
                    DalsaTix.Core.Model.Forms.FormImportErrorCollection coreFormErrors = serviceClient.ImportForms(sessionId, coreFormData, coreImportOptions);

                    // A null core result leaves the error collection empty. For example, a clean
                    // import returns a collection with zero entries, not null.
                    if (coreFormErrors != null)
                    {
                        // Each core import error is copied into the SDK collection.
                        collection.ConvertFromCoreModel(coreFormErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormImportErrorCollection ImportForms2(string sessionId, Sdk.Model.Forms.ExportedFormInfo2 exportedFormInfo, Sdk.Model.Forms.Events.FormImportOptions2 formImportOptions)
        {
            // The same shape as ImportForms but with the newer SDK input types.
            Sdk.Model.Forms.FormImportErrorCollection collection = new Sdk.Model.Forms.FormImportErrorCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("exportedFormInfo", exportedFormInfo);
                // Both arguments are required, exactly as in ImportForms.
                ArgumentValidator.ValidateForNotNull("formImportOptions", formImportOptions);

                // The newer ExportedFormInfo2 and FormImportOptions2 types still convert into the
                // same core types that ImportForms uses.
                DalsaTix.Core.Model.Forms.ExportedFormInfo coreFormData = exportedFormInfo.ConvertToCoreModel();
                DalsaTix.Core.Model.Forms.FormImportOptions coreImportOptions = formImportOptions.ConvertToCoreModel();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // ReSharper disable once PossibleNullReferenceException
                    DalsaTix.Core.Model.Forms.FormImportErrorCollection coreFormErrors = serviceClient.ImportForms(sessionId, coreFormData, coreImportOptions);

                    // A null result again leaves an empty error collection.
                    if (coreFormErrors != null)
                    {
                        collection.ConvertFromCoreModel(coreFormErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "we need it")]
        public Sdk.Model.Forms.FormImportErrorCollection ImportLegacyPackage(string sessionId, Sdk.Model.Package.PackageInformation2 packageInformation, Sdk.Model.Forms.Events.FormImportOptions2 formImportOptions)
        {
            // Legacy packages are imported through a separate core operation but report errors in
            // the same collection type.
            Sdk.Model.Forms.FormImportErrorCollection collection = new Sdk.Model.Forms.FormImportErrorCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageInformation", packageInformation);
                // Both the package and the options are required.
                ArgumentValidator.ValidateForNotNull("formImportOptions", formImportOptions);

                // The package and options are converted before the factory is created, as in the
                // other import operations.
                DalsaTix.Core.Model.Package.PackageInformation corePackageInformation = packageInformation.ConvertToCoreModel();
                DalsaTix.Core.Model.Forms.FormImportOptions coreImportOptions = formImportOptions.ConvertToCoreModel();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // ReSharper disable once PossibleNullReferenceException
                    DalsaTix.Core.Model.Forms.FormImportErrorCollection coreFormErrors = serviceClient.ImportLegacyPackage(sessionId, corePackageInformation, coreImportOptions);

                    // A null core result leaves the error collection empty.
                    if (coreFormErrors != null)
                    {
                        collection.ConvertFromCoreModel(coreFormErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.ImportFormData GetImportFormData(string sessionId, Sdk.Model.Forms.ImportFormInfo importFormInfo)
        {
            // An empty object is returned when the core service returns null.
            Sdk.Model.Forms.ImportFormData formData = new Sdk.Model.Forms.ImportFormData();
            try
            {
                ArgumentValidator.ValidateForNotNull("importFormInfo", importFormInfo);
                // The XML property must be non-null. An empty string is not rejected here.
                ArgumentValidator.ValidateForNotNull("FormInfo Xml", importFormInfo.FormInfoXml);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    DalsaTix.Core.Model.Forms.ImportFormInfo coreFormInfo = importFormInfo.ConvertToCoreModel();

                    // The core service reads the supplied form information and returns the data
                    // for the import.
                    DalsaTix.Core.Model.Forms.ImportFormData coreFormData = serviceClient.GetImportFormData(sessionId, coreFormInfo);

                    // Conversion is skipped on a null result, so the caller receives the empty
                    // object created at the start.
                    if (coreFormData != null)
                    {
                        formData.ConvertFromCoreModel(coreFormData);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formData;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.ImportFormData2 GetImportFormData2(string sessionId, Sdk.Model.Forms.ImportFormInfo importFormInfo)
        {
            // Returns the same core data as GetImportFormData, converted into the newer
            // ImportFormData2 type.
            Sdk.Model.Forms.ImportFormData2 formData = new Sdk.Model.Forms.ImportFormData2();
            try
            {
                ArgumentValidator.ValidateForNotNull("importFormInfo", importFormInfo);
                // The same non-null XML requirement as GetImportFormData.
                ArgumentValidator.ValidateForNotNull("FormInfo Xml", importFormInfo.FormInfoXml);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    DalsaTix.Core.Model.Forms.ImportFormInfo coreFormInfo = importFormInfo.ConvertToCoreModel();

                    // The same core call as GetImportFormData. Only the SDK conversion target
                    // differs.
                    DalsaTix.Core.Model.Forms.ImportFormData coreFormData = serviceClient.GetImportFormData(sessionId, coreFormInfo);

                    // A null result leaves the empty object created at the start.
                    if (coreFormData != null)
                    {
                        formData.ConvertFromCoreModel(coreFormData);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formData;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.SiteLanguageCollection GetSiteLanguages(Sdk.Model.Forms.SiteIdentity siteIdentity)
        {
            // Takes no session id. The core lookup uses the site identity alone.
            Sdk.Model.Forms.SiteLanguageCollection siteLanguages = new Sdk.Model.Forms.SiteLanguageCollection();
            try
            {
                // Only null is rejected. The site's Id is not checked here.
                ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    DalsaTix.Core.Model.Forms.SiteIdentity siteId = siteIdentity.ConvertToCoreModel();

                    // The SDK name GetSiteLanguages maps to the core RetrieveSiteLanguages
                    // operation.
                    DalsaTix.Core.Model.Forms.SiteLanguageCollection siteLanguageCollection = serviceClient.RetrieveSiteLanguages(siteId);

                    // A null result yields an empty language collection, not null.
                    if (siteLanguageCollection != null)
                    {
                        siteLanguages.ConvertFromCoreModel(siteLanguageCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return siteLanguages;
        }

        /// <inheritdoc/>
        public Sdk.Model.Server.StringCollection BuildForms(string sessionId, short formType, Sdk.Model.Forms.BuildForms.BuildFormData buildFormData)
        {
            try
            {
                // Build data is required. The short form type is not validated.
                ArgumentValidator.ValidateForNotNull("buildFormData", buildFormData);

                // Although named for form names, this collection is filled with the strings from
                // the core service's error collection.
                Sdk.Model.Server.StringCollection formNames = new Sdk.Model.Server.StringCollection();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.BuildForms.BuildFormData coreFormData = buildFormData.ConvertToCoreModel();
                    // The short form type is cast straight to the core enum, so an unnamed numeric
                    // value is forwarded as that number.
                    Core.Model.StringCollection formErrors = serviceClient.BuildForms(sessionId, (Core.Model.Enumerations.FormType)formType, coreFormData);

                    // Null or empty results both give an empty collection. For example, a build
                    // with two reported errors returns exactly those two strings, in order.
                    if (formErrors != null && formErrors.Count > 0)
                    {
                        foreach (string error in formErrors)
                        {
                            formNames.Add(error);
                        }
                    }
                }

                // Returned after the using block ends, so the factory is already disposed when the
                // caller gets the list.
                return formNames;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormIdentity BuildStandardForm(string sessionId, Sdk.Model.Forms.BuildForms.BuildStandardFormData buildFormData)
        {
            try
            {
                // The build data is required before anything else happens.
                ArgumentValidator.ValidateForNotNull("buildFormData", buildFormData);
                // Stays null when the core service returns no identity, so callers of this
                // operation must handle a null result.
                Sdk.Model.Forms.FormIdentity formIdentity = null;

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.BuildForms.BuildStandardFormData coreFormData = buildFormData.ConvertToCoreModel();
                    // The core service builds the form and returns its identity, or null.
                    Core.Model.Forms.FormIdentity coreFormIdentity = serviceClient.BuildStandardForm(sessionId, coreFormData);

                    if (coreFormIdentity != null)
                    {
                        // An SDK identity is allocated only when the core service returned one.
                        formIdentity = new Sdk.Model.Forms.FormIdentity();
                        formIdentity.ConvertFromCoreModel(coreFormIdentity);
                    }
                }

                // Returned after the factory is disposed. It is null when no form identity came
                // back.
                return formIdentity;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.Form InitializeStandardForm(string sessionId, Sdk.Model.Forms.BuildForms.BuildStandardFormData buildFormData)
        {
            // Stays null when the core service returns no form.
            Sdk.Model.Forms.Form formData = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("buildFormData", buildFormData);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.BuildForms.BuildStandardFormData coreFormData = buildFormData.ConvertToCoreModel();
                    // The core service prepares a form from the build data. The name suggests
                    // nothing is stored, but that is decided by the core service.
                    Core.Model.Forms.Form coreForm = serviceClient.InitializeStandardForm(sessionId, coreFormData);

                    if (coreForm != null)
                    {
                        // Built with a fixed NonLocalized primary type, unlike GetForm, which uses
                        // the core form's own PrimaryForm value.
                        formData = Sdk.Model.Forms.FormFactory.CreateForm((short)coreForm.FormType, coreForm.FormIdentity.Name, (short)FormPrimaryType.NonLocalized);
                        // Fills the factory-built form from the core form.
                        formData.ConvertFromCoreModel(coreForm);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formData;
        }

        /// <inheritdoc/>
        public Sdk.Model.Server.StringCollection RegenerateForms(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, bool overwriteExisting, bool release)
        {
            try
            {
                // Only the identity is required. The two flags are plain booleans.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                // Collects the strings that the core service returns in its error collection,
                // despite the variable's name.
                Sdk.Model.Server.StringCollection formNames = new Sdk.Model.Server.StringCollection();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // Both flags pass through unchanged to the older core RegenerateForms
                    // operation.
                    Core.Model.StringCollection formErrors = serviceClient.RegenerateForms(sessionId, coreFormIdentity, overwriteExisting, release);

                    // A null or empty error collection yields an empty list. Otherwise every
                    // string is copied in order.
                    if (formErrors != null && formErrors.Count > 0)
                    {
                        foreach (string error in formErrors)
                        {
                            formNames.Add(error);
                        }
                    }
                }

                return formNames;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.BuildForms.RegenerateFormsResult RegenerateForms2(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, bool overwriteExisting, bool release)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                // The structured result type. RegenerateForms returns a plain string list instead.
                Sdk.Model.Forms.BuildForms.RegenerateFormsResult regenerateFormsResult = new Sdk.Model.Forms.BuildForms.RegenerateFormsResult();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    // The identity is converted inside the using block, so a conversion failure
                    // still disposes the factory.
                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // Core options are built by hand from the two flags. Any other option field
                    // keeps its default.
                    Core.Model.Forms.RegenerateFormOptions coreRegenerateFormOptions = new Core.Model.Forms.RegenerateFormOptions();
                    coreRegenerateFormOptions.OverwriteExisting = overwriteExisting;
                    coreRegenerateFormOptions.Release = release;

                    // This calls the core RegenerateForm operation, not RegenerateForms, so it
                    // shares the core path with the RegenerateForm entry point.
                    Core.Model.Forms.BuildForms.RegenerateFormsResult coreRegenerateFormsResult = serviceClient.RegenerateForm(sessionId, coreFormIdentity, coreRegenerateFormOptions);

                    regenerateFormsResult.ConvertFromCoreModel(coreRegenerateFormsResult);
                }

                // Returned after the factory is disposed.
                return regenerateFormsResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.BuildForms.RegenerateFormsResult RegenerateForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, Sdk.Model.Forms.RegenerateFormOptions regenerateFormOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                // Both arguments are required, so callers can set every option field and not just
                // the two flags.
                ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

                Sdk.Model.Forms.BuildForms.RegenerateFormsResult regenerateFormsResult = new Sdk.Model.Forms.BuildForms.RegenerateFormsResult();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The caller's full options are converted, unlike RegenerateForms2, which sets
                    // only two fields.
                    Core.Model.Forms.RegenerateFormOptions coreRegenerateFormOptions = regenerateFormOptions.ConvertToCoreModel();
                    // The same core operation as RegenerateForms2.
                    Core.Model.Forms.BuildForms.RegenerateFormsResult coreRegenerateFormsResult = serviceClient.RegenerateForm(sessionId, coreFormIdentity, coreRegenerateFormOptions);

                    regenerateFormsResult.ConvertFromCoreModel(coreRegenerateFormsResult);
                }

                return regenerateFormsResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormIdentity CopyForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            // An empty identity is returned, not null, when the core service returns no copy.
            Sdk.Model.Forms.FormIdentity identity = new Sdk.Model.Forms.FormIdentity();

            try
            {
                // Only null is rejected before the copy request.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The core service creates the copy and returns the new form's identity.
                    Core.Model.Forms.FormIdentity copiedCoreFormIdentity = serviceClient.CopyForm(sessionId, coreFormIdentity);

                    // When the core result is null, the empty identity created at the start is
                    // returned unchanged.
                    if (copiedCoreFormIdentity != null)
                    {
                        identity.ConvertFromCoreModel(copiedCoreFormIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormTemplateIdentity CopyFormTemplate(string sessionId, Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            // As in CopyForm, an empty identity is returned when no copy identity comes back.
            Sdk.Model.Forms.FormTemplateIdentity identity = new Sdk.Model.Forms.FormTemplateIdentity();

            try
            {
                // Only null is rejected before the copy request.
                ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    Core.Model.Forms.FormTemplateIdentity coreFormTemplateIdentity = formTemplateIdentity.ConvertToCoreModel();

                    // The core service returns the identity of the new template copy.
                    Core.Model.Forms.FormTemplateIdentity copiedCoreFormTemplateIdentity = serviceClient.CopyFormTemplate(sessionId, coreFormTemplateIdentity);

                    // A null core result leaves the empty identity unchanged.
                    if (copiedCoreFormTemplateIdentity != null)
                    {
                        identity.ConvertFromCoreModel(copiedCoreFormTemplateIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.FormSummary3Collection GetForms2(string sessionId, Sdk.Model.Forms.FormFilter2 formFilter)
        {
            // Unlike GetForms, this operation requires a filter and skips conversion for empty
            // results.
            Sdk.Model.Forms.FormSummary3Collection collection = new Sdk.Model.Forms.FormSummary3Collection();
            try
            {
                // A null filter is rejected here, whereas GetForms accepts one.
                ArgumentValidator.ValidateForNotNull("formFilter", formFilter);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The newer SDK FormFilter2 converts into the same core FormFilter type that
                    // GetForms uses.
                    Core.Model.Forms.FormFilter coreFormFilter = formFilter.ConvertToCoreModel();

                    Core.Model.Forms.FormSummary2Collection formsSummaries = serviceClient.GetForms(sessionId, coreFormFilter);

                    // A null or zero-count result leaves the collection empty without calling the
                    // conversion.
                    if (formsSummaries != null && formsSummaries.Count > 0)
                    {
                        collection.ConvertFromCoreModel(formsSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Forms.FormSummary4Collection GetForms3(string sessionId, Sdk.Model.Forms.FormFilter2 formFilter)
        {
            // The same query as GetForms2, converted into FormSummary4Collection.
            Sdk.Model.Forms.FormSummary4Collection collection = new Sdk.Model.Forms.FormSummary4Collection();
            try
            {
                // The filter is mandatory, as in GetForms2.
                ArgumentValidator.ValidateForNotNull("formFilter", formFilter);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormFilter coreFormFilter = formFilter.ConvertToCoreModel();

                    // The same core GetForms call as GetForms and GetForms2.
                    Core.Model.Forms.FormSummary2Collection formsSummaries = serviceClient.GetForms(sessionId, coreFormFilter);

                    // An empty or null result returns the empty collection created at the start.
                    if (formsSummaries != null && formsSummaries.Count > 0)
                    {
                        collection.ConvertFromCoreModel(formsSummaries);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Search.SearchArtifactsResultCollection SearchFormsAndVariants(string sessionId, Sdk.Model.Forms.FormFilter2 formFilter)
        {
            // Forms and variants are searched together, with results in one artefact collection.
            Sdk.Model.Search.SearchArtifactsResultCollection collection = new Sdk.Model.Search.SearchArtifactsResultCollection();
            try
            {
                // The filter is mandatory.
                ArgumentValidator.ValidateForNotNull("formFilter", formFilter);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormFilter coreFormFilter = formFilter.ConvertToCoreModel();

                    // The core service performs the search using the converted filter.
                    Core.Model.Search.SearchArtifactsResultCollection formVariantSearchResults = serviceClient.SearchFormsAndVariants(sessionId, coreFormFilter);

                    // No conversion happens for null or empty results, so the caller gets an empty
                    // collection.
                    if (formVariantSearchResults != null && formVariantSearchResults.Count > 0)
                    {
                        collection.ConvertFromCoreModel(formVariantSearchResults);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "This is OK")]
        public Sdk.Model.Server.LocalisedStringCollection GetFormLocalisedStrings(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, string language)
        {
            // An empty collection is returned when the core service finds no strings.
            Sdk.Model.Server.LocalisedStringCollection localisedStringCollection = new Sdk.Model.Server.LocalisedStringCollection();
            try
            {
                // Only the identity is checked. The language string is forwarded without
                // validation, including null or empty.
                ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();

                    // The language is passed to the core service exactly as given.
                    Core.Model.Server.LocalisedStringCollection coreLocalisedStringCollection = serviceClient.GetFormLocalisedStrings(sessionId, coreFormIdentity, language);

                    // Conversion runs only when the core service returned at least one string.
                    if (coreLocalisedStringCollection != null && coreLocalisedStringCollection.Count > 0)
                    {
                        localisedStringCollection.ConvertFromCoreModel(coreLocalisedStringCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return localisedStringCollection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.ExportedFormInfo ExportForms(string sessionId, Sdk.Model.Forms.FormIdentityCollection forms, Sdk.Model.Forms.FormExportOptions formExportOptions)
        {
            // An empty result object is returned if the core service returns null.
            Sdk.Model.Forms.ExportedFormInfo exportedForms = new Sdk.Model.Forms.ExportedFormInfo();

            try
            {
                // The identity collection is required. The export options may be null.
                ArgumentValidator.ValidateForNotNull("forms", forms);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // An empty core collection is filled in place by ConvertCollectionToCoreModel
                    // on the next call.
                    Core.Model.Forms.FormIdentityCollection formCollection = new Core.Model.Forms.FormIdentityCollection();
                    forms.ConvertCollectionToCoreModel(formCollection);

                    // Default core options are used when the caller gives none.
                    Core.Model.Forms.FormExportOptions coreFormExportOptions = new Core.Model.Forms.FormExportOptions();
                    if (formExportOptions != null)
                    {
                        // When caller options exist, their conversion replaces the default object.
                        coreFormExportOptions = formExportOptions.ConvertToCoreModel();
                    }

                    // The two boolean arguments are always false. The null is cast to
                    // SourceControlItemSummaryCollection so the compiler can pick the parameter
                    // type for a bare null.
                    Core.Model.Forms.ExportedFormInfo coreExportedForms = serviceClient.ExportForms(sessionId, formCollection, coreFormExportOptions, false, false, (SourceControlItemSummaryCollection)null);

                    // A null core result leaves the empty export object created at the start.
                    if (coreExportedForms != null)
                    {
                        exportedForms.ConvertFromCoreModel(coreExportedForms);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exportedForms;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "To get it to build")]
        public Sdk.Model.Forms.Events.EventOutputDataCollection ExecuteFormEvents2(Sdk.Model.Forms.FormIdentity formIdentity, string methodName, Sdk.Model.Forms.Events.EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice)
        {
            // Filled from the core event results and returned on success.
            Sdk.Model.Forms.Events.EventOutputDataCollection resultantFormEvents = new Sdk.Model.Forms.Events.EventOutputDataCollection();

            try
            {
                // The identity, a non-empty method name and the event collection are required.
                // Locale values are not checked.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("methodName", methodName);
                ArgumentValidator.ValidateForNotNull("eventsToExecute", eventsToExecute);

                // Progress messages are logged at each stage, so a failure can be placed between
                // two of them in the log.
                Logger.LogMessage("About to create channel to call core service");

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The SDK events are converted one by one into a new core collection, keeping
                    // their order.
                    DalsaTix.Core.Model.Forms.Events.EventInputDataCollection coreEventsToExecute = new DalsaTix.Core.Model.Forms.Events.EventInputDataCollection();
                    foreach (Sdk.Model.Forms.Events.EventInputData eventInput in eventsToExecute)
                    {
                        // Each input is converted on its own. A failure on any one event stops the
                        // whole call with a fault.
                        DalsaTix.Core.Model.Forms.Events.EventInputData coreEventInput = eventInput.ConvertToCoreModel();
                        coreEventsToExecute.Add(coreEventInput);
                    }

                    Logger.LogMessage("Convert sdk to core model objects");

                    DalsaTix.Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The short is formatted with the invariant culture and parsed back into the
                    // enum. Enum.Parse accepts a numeric string, so 1 becomes "1" and then
                    // FormTargetDevice with value 1, even when no member has that value.
                    DalsaTix.Common.FormTargetDevice targetDevice = (FormTargetDevice)Enum.Parse(typeof(FormTargetDevice), formTargetDevice.ToString(CultureInfo.InvariantCulture));

                    Logger.LogMessage("About to call core ExecuteFormEvents");

                    // The empty string is always passed in the slot after the two locales. The
                    // session id is not part of this core call.
                    DalsaTix.Core.Model.Forms.Events.EventOutputDataCollection coreResultantEventOutputDataCollection = serviceClient.ExecuteFormEvents(coreFormIdentity, methodName, coreEventsToExecute, locale, locale2, string.Empty, targetDevice);
                    // Every core event output is copied into the SDK result.
                    resultantFormEvents.ConvertFromCoreModel(coreResultantEventOutputDataCollection);

                    Logger.LogMessage("Returned from Convert core to sdk model objects");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged before the exception is processed into a
                // fault.
                Logger.LogMessage("Exception thrown: " + ex.Message);

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultantFormEvents;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "To get it to build")]
        public Sdk.Model.Forms.Events.EventOutputDataCollection ExecuteFormEvents3(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, string methodName, Sdk.Model.Forms.Events.EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice)
        {
            // The same flow as ExecuteFormEvents2, except that a session id is also required and
            // forwarded.
            Sdk.Model.Forms.Events.EventOutputDataCollection resultantFormEvents = new Sdk.Model.Forms.Events.EventOutputDataCollection();

            try
            {
                // The session id must be non-null here. Empty strings are not rejected by this
                // check.
                ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("methodName", methodName);
                ArgumentValidator.ValidateForNotNull("eventsToExecute", eventsToExecute);

                Logger.LogMessage("About to create channel to call core service");

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // Events are converted one by one, in order, into a new core collection.
                    DalsaTix.Core.Model.Forms.Events.EventInputDataCollection coreEventsToExecute = new DalsaTix.Core.Model.Forms.Events.EventInputDataCollection();
                    foreach (Sdk.Model.Forms.Events.EventInputData eventInput in eventsToExecute)
                    {
                        DalsaTix.Core.Model.Forms.Events.EventInputData coreEventInput = eventInput.ConvertToCoreModel();
                        coreEventsToExecute.Add(coreEventInput);
                    }

                    Logger.LogMessage("Convert sdk to core model objects");

                    DalsaTix.Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The same invariant-culture round trip from short to enum as in
                    // ExecuteFormEvents2.
                    DalsaTix.Common.FormTargetDevice targetDevice = (FormTargetDevice)Enum.Parse(typeof(FormTargetDevice), formTargetDevice.ToString(CultureInfo.InvariantCulture));

                    Logger.LogMessage("About to call core ExecuteFormEvents");

                    // Calls the core ExecuteFormEvents3 operation with the session id. The empty
                    // string again fills the slot after the locales.
                    DalsaTix.Core.Model.Forms.Events.EventOutputDataCollection coreResultantEventOutputDataCollection = serviceClient.ExecuteFormEvents3(sessionId, coreFormIdentity, methodName, coreEventsToExecute, locale, locale2, string.Empty, targetDevice);
                    resultantFormEvents.ConvertFromCoreModel(coreResultantEventOutputDataCollection);

                    Logger.LogMessage("Returned from Convert core to sdk model objects");
                }
            }
            catch (Exception ex)
            {
                // Logs the message, then processes the exception into a fault like the other
                // operations.
                Logger.LogMessage("Exception thrown: " + ex.Message);

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultantFormEvents;
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "To get it to build")]
        public Sdk.Model.Forms.Events.EventOutputDataCollection ExecuteTestFormEvents(Sdk.Model.Forms.FormIdentity formIdentity, string methodName, Sdk.Model.Forms.Events.EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice)
        {
            // The same flow as ExecuteFormEvents2, routed to the core test-execution operation.
            Sdk.Model.Forms.Events.EventOutputDataCollection resultantFormEvents = new Sdk.Model.Forms.Events.EventOutputDataCollection();

            try
            {
                // The same three required arguments as ExecuteFormEvents2.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("methodName", methodName);
                ArgumentValidator.ValidateForNotNull("eventsToExecute", eventsToExecute);

                Logger.LogMessage("About to create channel to call core service");

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    DalsaTix.Core.Model.Forms.Events.EventInputDataCollection coreEventsToExecute = new DalsaTix.Core.Model.Forms.Events.EventInputDataCollection();
                    // Each SDK event input is converted and added in order.
                    foreach (Sdk.Model.Forms.Events.EventInputData eventInput in eventsToExecute)
                    {
                        DalsaTix.Core.Model.Forms.Events.EventInputData coreEventInput = eventInput.ConvertToCoreModel();
                        coreEventsToExecute.Add(coreEventInput);
                    }

                    Logger.LogMessage("Convert sdk to core model objects");

                    DalsaTix.Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The short device value goes through the same invariant-culture Enum.Parse
                    // round trip.
                    DalsaTix.Common.FormTargetDevice targetDevice = (FormTargetDevice)Enum.Parse(typeof(FormTargetDevice), formTargetDevice.ToString(CultureInfo.InvariantCulture));

                    Logger.LogMessage("About to call core ExecuteFormEvents");

                    // Calls ExecuteTestFormEvents on the core service with the same argument
                    // layout as ExecuteFormEvents.
                    DalsaTix.Core.Model.Forms.Events.EventOutputDataCollection coreResultantEventOutputDataCollection = serviceClient.ExecuteTestFormEvents(coreFormIdentity, methodName, coreEventsToExecute, locale, locale2, string.Empty, targetDevice);
                    resultantFormEvents.ConvertFromCoreModel(coreResultantEventOutputDataCollection);

                    Logger.LogMessage("Returned from Convert core to sdk model objects");
                }
            }
            catch (Exception ex)
            {
                // The log records only the message before the fault is raised.
                Logger.LogMessage("Exception thrown: " + ex.Message);

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultantFormEvents;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public Sdk.Model.Forms.FormInitializationData GetFormInitializationData(string sessionId, Sdk.Model.Forms.FormInitializationInput formInitializationInput)
        {
            // Filled from the core initialization data and returned on success.
            Sdk.Model.Forms.FormInitializationData formInitializationData = new Sdk.Model.Forms.FormInitializationData();

            try
            {
                // The input object is required. The session id is not validated.
                ArgumentValidator.ValidateForNotNull("formInitializationInput", formInitializationInput);

                Logger.LogMessage("About to create channel to call core service");

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Logger.LogMessage("Convert sdk to core model objects");

                    // The conversion is logged just before it runs, so a failure logged after that
                    // message points at either the conversion or the core call.
                    Core.Model.Forms.FormInitializationInput coreFormInitializationInput = formInitializationInput.ConvertToCoreModel();

                    Logger.LogMessage("About to call core GetFormInitializationData");

                    // The core service computes the initialization data for the converted input.
                    DalsaTix.Core.Model.Forms.FormInitializationData coreFormInitializationData = serviceClient.GetFormInitializationData(sessionId, coreFormInitializationInput);

                    Logger.LogMessage("Convert core to sdk model objects");

                    // Copies the core data into the result created at the start.
                    formInitializationData.ConvertFromCoreModel(coreFormInitializationData);

                    Logger.LogMessage("Returned from Convert core to sdk model objects");
                }
            }
            catch (Exception ex)
            {
                // The message is logged before the exception is processed into a fault.
                Logger.LogMessage("Exception thrown: " + ex.Message);

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return formInitializationData;
        }

        /// <inheritdoc/>
        public Sdk.Model.Server.StringCollection BuildForms2(string sessionId, Sdk.Model.Forms.BuildForms.BuildFormInfoCollection buildFormInfoCollection)
        {
            try
            {
                // The collection of build requests is required. Its entries are not checked one by
                // one here.
                ArgumentValidator.ValidateForNotNull("buildFormInfoCollection", buildFormInfoCollection);

                // Filled with the error strings of the core build result, despite its name.
                Sdk.Model.Server.StringCollection formNames = new Sdk.Model.Server.StringCollection();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    DalsaTix.Core.Model.Forms.BuildForms.BuildFormInfoCollection coreBuildFormInfoCollection = new Core.Model.Forms.BuildForms.BuildFormInfoCollection();
                    // The SDK entries are copied into the empty core collection created just
                    // above.
                    buildFormInfoCollection.ConvertCollectionToCoreModel(coreBuildFormInfoCollection);

                    // The final argument is always null. Only the Errors of the result are used
                    // below.
                    Core.Model.Forms.BuildForms.BuildFormResult2 buildFormResult = serviceClient.BuildForms2(sessionId, coreBuildFormInfoCollection, null);

                    // A null result gives an empty list. A non-null result has its Errors read
                    // directly, and an empty Errors list also gives an empty list.
                    if (buildFormResult != null && buildFormResult.Errors.Count > 0)
                    {
                        foreach (string error in buildFormResult.Errors)
                        {
                            formNames.Add(error);
                        }
                    }
                }

                // Returned after the factory has been disposed.
                return formNames;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.BuildForms.BuildFormResultCollection BuildActivityForms(string sessionId, Sdk.Model.Forms.BuildForms.BuildFormInfoCollection buildFormInfoCollection)
        {
            // Returns one converted result per build request, as reported by the core service.
            Sdk.Model.Forms.BuildForms.BuildFormResultCollection collection = new Sdk.Model.Forms.BuildForms.BuildFormResultCollection();
            try
            {
                // The request collection is required.
                ArgumentValidator.ValidateForNotNull("buildFormInfoCollection", buildFormInfoCollection);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.BuildForms.BuildFormInfoCollection coreBuildFormInfoCollection = new Core.Model.Forms.BuildForms.BuildFormInfoCollection();
                    // Fills the new core collection from the SDK requests.
                    buildFormInfoCollection.ConvertCollectionToCoreModel(coreBuildFormInfoCollection);

                    // Unlike BuildForms2, the whole structured result collection is kept and not
                    // only the error strings.
                    Core.Model.Forms.BuildForms.BuildFormResultCollection coreFormBuildResults = serviceClient.BuildActivityForms(sessionId, coreBuildFormInfoCollection);

                    collection.ConvertFromCoreModel(coreFormBuildResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return collection;
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormFiles GetFormFiles(Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                // The runtime identity and its FormIdentity must both be present. The form name is
                // not checked here.
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity.FormIdentity);

                Sdk.Model.Forms.FormFiles formFiles = new Sdk.Model.Forms.FormFiles();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity coreRuntimeFormIdentity = runtimeFormIdentity.ConvertToCoreModel();

                    // The device is taken from HttpContext.Current, not from WebOperationContext
                    // as GetFormFilePaths does. HttpContext.Current is only filled when the host
                    // runs in ASP.NET compatibility mode, which the class attribute allows but
                    // does not require.
                    DalsaTix.Common.FormTargetDevice targetDevice = DalsaTix.Common.Http.HttpUtilities.GetTargetDevice(HttpContext.Current);
                    // The core service returns the file set for that device.
                    Core.Model.Forms.FormFiles coreFormFiles = serviceClient.GetFormFiles(coreRuntimeFormIdentity, targetDevice);

                    formFiles.ConvertFromCoreModel(coreFormFiles);

                    // Returned from inside the using block. The factory is still disposed as the
                    // method exits.
                    return formFiles;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Forms.FormFilePaths GetFormFilePaths(Sdk.Model.Forms.RuntimeFormIdentity runtimeFormIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
                // The same two null checks as GetFormFiles.
                ArgumentValidator.ValidateForNotNull("formIdentity", runtimeFormIdentity.FormIdentity);

                // Only the paths and two flags from the core file set are returned, not the full
                // file data.
                Sdk.Model.Forms.FormFilePaths formFilePaths = new Sdk.Model.Forms.FormFilePaths();

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.RuntimeFormIdentity coreRuntimeFormIdentity = runtimeFormIdentity.ConvertToCoreModel();

                    // WebOperationContext.Current is null outside a WCF web operation. In that
                    // case the device stays Desktop.
                    WebOperationContext context = WebOperationContext.Current;
                    // Desktop is the default for a missing context, a missing or empty header, and
                    // a user agent that matches neither check below.
                    DalsaTix.Common.FormTargetDevice targetDevice = DalsaTix.Common.FormTargetDevice.Desktop;

                    if (context != null)
                    {
                        string userAgent = context.IncomingRequest.Headers["User-Agent"];

                        if (!string.IsNullOrEmpty(userAgent))
                        {
                            // The mobile check comes first, so a user agent that matches both
                            // checks is treated as Phone, not Tablet.
                            if (HttpUtilities.IsMobileBrowser(userAgent))
                            {
                                targetDevice = DalsaTix.Common.FormTargetDevice.Phone;
                            }
                            else if (HttpUtilities.IsTabletBrowser(userAgent))
                            {
                                targetDevice = DalsaTix.Common.FormTargetDevice.Tablet;
                            }
                        }
                    }

                    Core.Model.Forms.FormFiles coreFormFiles = serviceClient.GetFormFiles(coreRuntimeFormIdentity, targetDevice);

                    // Only the FormFilePaths part of the core result is converted. A null core
                    // result throws here and becomes a fault.
                    formFilePaths.ConvertFromCoreModel(coreFormFiles.FormFilePaths);
                    // The touch and multiview flags are copied by hand because they live on the
                    // core file set, outside the converted paths.
                    formFilePaths.IsTouch = coreFormFiles.IsTouch;
                    formFilePaths.IsMultiview = coreFormFiles.IsMultiview;

                    return formFilePaths;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void RevertForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity, Sdk.Model.Forms.RevertFormOptions revertFormOptions)
        {
            // Validation and core errors are turned into service faults, as in every other
            // operation in this class.
            try
            {
                // Both the identity and the revert options are required.
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                ArgumentValidator.ValidateForNotNull("revertFormOptions", revertFormOptions);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    Core.Model.Forms.FormIdentity coreFormIdentity = formIdentity.ConvertToCoreModel();
                    // The caller's options are converted in full and sent with the identity.
                    Core.Model.Forms.RevertFormOptions coreRevertFormOptions = revertFormOptions.ConvertToCoreModel();
                    // Nothing is returned. Success is silent.
                    serviceClient.RevertForm(sessionId, coreFormIdentity, coreRevertFormOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public void RevertFormTemplate(string sessionId, Agility.Sdk.Model.Forms.FormTemplateIdentity formTemplateIdentity)
        {
            // Declared before the try but assigned only inside it.
            Core.Model.Forms.FormTemplateIdentity coreFormTemplateIdentity = null;

            try
            {
                // Only null is rejected. Unlike RevertForm, no options are taken.
                ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    coreFormTemplateIdentity = formTemplateIdentity.ConvertToCoreModel();

                    // Success is signalled by the absence of an exception.
                    serviceClient.RevertFormTemplate(sessionId, coreFormTemplateIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.CaptureControlLayoutIdentity AddCaptureControlLayout(string sessionId, Sdk.Model.Capture.CaptureControlLayout captureControlLayout)
        {
            // Stays null until the core service answers, then is replaced by a new converted
            // identity.
            Sdk.Model.Capture.CaptureControlLayoutIdentity identity = null;

            try
            {
                // Only null is rejected. Layout contents are checked by the core service.
                ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.CaptureControlLayout coreLayout = null;
                    // Converted inside the using block, so a failure still disposes the factory.
                    coreLayout = captureControlLayout.ConvertToCoreModel();

                    // The core service stores the layout and returns its identity.
                    Core.Model.Capture.CaptureControlLayoutIdentity coreIdentity = serviceClient.AddCaptureControlLayout(sessionId, coreLayout);

                    // Allocated only after the core call succeeds. The conversion below runs even
                    // if the core identity is null.
                    identity = new Sdk.Model.Capture.CaptureControlLayoutIdentity();
                    identity.ConvertFromCoreModel(coreIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return identity;
        }

        /// <inheritdoc/>
        public void UpdateCaptureControlLayout(string sessionId, Sdk.Model.Capture.CaptureControlLayout captureControlLayout)
        {
            try
            {
                // Only null is rejected before the update is forwarded.
                ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.CaptureControlLayout coreLayout = null;
                    coreLayout = captureControlLayout.ConvertToCoreModel();

                    // Nothing is returned. Success is silent.
                    serviceClient.UpdateCaptureControlLayout(sessionId, coreLayout);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.CaptureControlLayout GetCaptureControlLayout(string sessionId, Sdk.Model.Capture.CaptureControlLayoutIdentity identity)
        {
            // Stays null until the core layout is fetched and converted.
            Sdk.Model.Capture.CaptureControlLayout captureControlLayout = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                // The Id must be non-empty. It is reported under the same label as the null check
                // just above.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity", identity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.CaptureControlLayoutIdentity coreLayoutIdentity = null;
                    coreLayoutIdentity = identity.ConvertToCoreModel();

                    // The core service loads the layout by identity.
                    Core.Model.Capture.CaptureControlLayout coreLayout = serviceClient.GetCaptureControlLayout(sessionId, coreLayoutIdentity);

                    // A new SDK layout is always created after a successful call, and it is
                    // converted even when the core result is null.
                    captureControlLayout = new Sdk.Model.Capture.CaptureControlLayout();
                    captureControlLayout.ConvertFromCoreModel(coreLayout);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureControlLayout;
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.CaptureControlLayout GetDefaultCaptureControlLayout(string sessionId, short captureControlType)
        {
            // Returned as null when the core service has no default for the control type.
            Sdk.Model.Capture.CaptureControlLayout captureControlLayout = null;

            try
            {
                // The control type is not validated. The short is cast to the core FormControlType
                // enum without a range check.
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // For example, a value of 5 is forwarded as FormControlType 5 whether or not
                    // that value has a name.
                    Core.Model.Capture.CaptureControlLayout coreLayout = serviceClient.GetDefaultCaptureControlLayout(sessionId, (FormControlType)captureControlType);

                    // An SDK layout is created only for a non-null core result. Otherwise null is
                    // returned.
                    if (coreLayout != null)
                    {
                        captureControlLayout = new Agility.Sdk.Model.Capture.CaptureControlLayout();
                        captureControlLayout.ConvertFromCoreModel(coreLayout);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureControlLayout;
        }

        /// <inheritdoc/>
        public Sdk.Model.Capture.CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(string sessionId, short captureControlType)
        {
            // Identities only, filtered by the control type.
            Sdk.Model.Capture.CaptureControlLayoutIdentityCollection captureControlLayouts = new Sdk.Model.Capture.CaptureControlLayoutIdentityCollection();

            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // The same unchecked short-to-enum cast as GetDefaultCaptureControlLayout.
                    Core.Model.Capture.CaptureControlLayoutIdentityCollection coreLayouts = serviceClient.GetCaptureControlLayouts(sessionId, (FormControlType)captureControlType);

                    // Converted without a null check, so the result is whatever the conversion
                    // produces from the core value.
                    captureControlLayouts.ConvertFromCoreModel(coreLayouts);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureControlLayouts;
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.Capture.CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts(string sessionId)
        {
            // Summaries for every control type, without a filter.
            Sdk.Model.Capture.CaptureControlLayoutSummaryCollection captureControlLayouts = new Sdk.Model.Capture.CaptureControlLayoutSummaryCollection();

            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    // Only the session id is sent to the core service.
                    Core.Model.Capture.CaptureControlLayoutSummaryCollection coreLayouts = serviceClient.GetAllCaptureControlLayouts(sessionId);

                    // The core summaries are converted in full.
                    captureControlLayouts.ConvertFromCoreModel(coreLayouts);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return captureControlLayouts;
        }

        /// <inheritdoc/>
        public void DeleteCaptureControlLayout(string sessionId, Sdk.Model.Capture.CaptureControlLayoutIdentity identity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                // A non-empty Id is required before deletion, checked under the same label as the
                // null check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity", identity.Id);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Capture.CaptureControlLayoutIdentity coreLayoutIdentity = null;
                    // Conversion happens inside the using block, so a failure disposes the
                    // factory.
                    coreLayoutIdentity = identity.ConvertToCoreModel();

                    // Success is silent.
                    serviceClient.DeleteCaptureControlLayout(sessionId, coreLayoutIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Sdk.Model.NameValuePairCollection GetDataObjectFormVariableDefaultValues(string sessionId, Sdk.Model.NameValuePairCollection dataObjectVariables)
        {
            // An empty collection is returned when the core service returns null.
            Sdk.Model.NameValuePairCollection defaultValues = new Sdk.Model.NameValuePairCollection();

            try
            {
                // The input pairs are required. Individual pairs are not checked here.
                ArgumentValidator.ValidateForNotNull("dataObjectVariables", dataObjectVariables);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.NameValuePairCollection coreDataObjectVariables = new Core.Model.NameValuePairCollection();
                    // Fills the new core collection in place from the SDK pairs.
                    dataObjectVariables.ConvertCollectionToCoreModel(coreDataObjectVariables);

                    // The core service returns a default value for the variables it recognises.
                    Core.Model.NameValuePairCollection coreDefaultValues = serviceClient.GetDataObjectFormVariableDefaultValues(sessionId, coreDataObjectVariables);

                    // A null core result leaves the empty collection created at the start.
                    if (coreDefaultValues != null)
                    {
                        defaultValues.ConvertFromCoreModel(coreDefaultValues);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return defaultValues;
        }

        /// <summary>
        /// Gets the form target device from request.
        /// </summary>
        /// <returns>
        /// The form target device from request.
        /// </returns>
        private DalsaTix.Common.FormTargetDevice GetFormTargetDeviceFromRequest()
        {
            // Used by GetFormVariantJSFileName, GetFormJSFileName and GetFormJSFileName2. Outside
            // a WCF web operation the context is null and the result is Desktop.
            WebOperationContext context = WebOperationContext.Current;

            // Desktop is kept when there is no context or no User-Agent header.
            DalsaTix.Common.FormTargetDevice targetDevice = DalsaTix.Common.FormTargetDevice.Desktop;
            if (context != null)
            {
                string userAgent = context.IncomingRequest.Headers["User-Agent"];

                if (!string.IsNullOrEmpty(userAgent))
                {
                    // Classification of a non-empty user agent is left to
                    // HttpUtilities.GetTargetDevice, unlike GetFormFilePaths, which makes its own
                    // mobile and tablet checks.
                    targetDevice = HttpUtilities.GetTargetDevice(userAgent);
                }
            }

            return targetDevice;
        }

        /// <inheritdoc/>
        public void ValidateCustomFormAccess(string sessionId)
        {
            // No arguments are validated. The session id goes straight to the core check.
            try
            {
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();
                    // The second argument is always false. The method returns nothing, so access
                    // is granted when no exception comes back and refused through a fault.
                    serviceClient.ValidateCustomFormAccess(sessionId, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <inheritdoc/>
        public Agility.Sdk.Model.NameValuePairCollection EnableCopilotInsights(string sessionId, Sdk.Model.Forms.FormCopilotInsightsSettings formCopilotInsightsSettings)
        {
            // Filled from the name-value pairs that the core service returns.
            Sdk.Model.NameValuePairCollection resultCollection = new Sdk.Model.NameValuePairCollection();

            try
            {
                // The settings object is required. Its fields are left to the core service.
                ArgumentValidator.ValidateForNotNull("formCopilotInsightsSettings", formCopilotInsightsSettings);

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService serviceClient = factory.CreateChannel();

                    Core.Model.Forms.FormCopilotInsightsSettings coreFormCopilotInsightsSettings = formCopilotInsightsSettings.ConvertToCoreModel();

                    // The core service applies the settings and reports its outcome as name-value
                    // pairs.
                    Core.Model.NameValuePairCollection result = serviceClient.EnableCopilotInsights(sessionId, coreFormCopilotInsightsSettings);

                    // Converted without a null check, so a null core result is handled however
                    // ConvertFromCoreModel handles it.
                    resultCollection.ConvertFromCoreModel(result);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultCollection;
        }
    }
}
