/*
 * Manages form variants: it checks the arguments, then sends each create, read, update, list or
 * delete request over a channel to the core form service. Variant elements come in three optional
 * device lists: desktop, tablet and phone. Before a save, UpdateFormControlNameWithControlId
 * rewrites each element name against the matching device form. After a read,
 * UpdateFormControlIdWithFullyQualifiedName changes names that equal a control id back to that
 * control's name. For get and delete, FormReader finds the variant identity from the form name and
 * the variant name. Exceptions raised inside each method's try block reach the caller as faults
 * through ExceptionHandler.ProcessExceptionAsFault.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Xml.Serialization;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.FormVariants;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Core.Model.Factories;

    #region Types

    /// <summary>
    /// Component responsible for all core form variant services (such as managing form variant properties).
    /// </summary>    
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]

    public class FormVariantService : DefaultServiceBehavior, IFormVariantService
    {
        #region IFormVariantService Members

        /// <summary>
        /// Adds form variant for the specified form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formVariantName">Name of the form variant to be created.</param>
        /// <param name="formName">Name of the form to which variant is to be associated</param> 
        /// <param name="formVariantDescription">Description of the variant</param> 
        /// <param name="formElements">The form variant elements.</param>
        /// <returns>
        /// The variant identity of the newly created form variant.
        /// </returns>
        public VariantIdentity AddFormVariant(string sessionId, string formVariantName, string formName, string formVariantDescription, FormVariantElements formElements)
        {
            // These checks run before the try block, so their exceptions are not converted by
            // ProcessExceptionAsFault. The description is not checked and may be null.
            ArgumentValidator.ValidateForNotNull("formElements", formElements);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
            // At first the identity holds only the requested name. If the save succeeds, the
            // identity returned by SaveFormVariant replaces it.
            VariantIdentity identity = new VariantIdentity { Name = formVariantName };
            try
            {
                Form form = new Form();
                FormIdentity formIdentity = new FormIdentity { Name = formName };
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService formService = factory.CreateChannel();
                    // The stored form is loaded first because the support checks and the
                    // element-name rewriting both need its type, its tablet form and its mobile
                    // form.
                    form = formService.GetForm(sessionId, formIdentity, false);

                    // MFP forms, document or folder forms, capture CNJ or activity forms and
                    // DocumentViewer forms are rejected with FormDoesNotSupportVariant. This
                    // happens before any element is validated.
                    if (Enums.IsMFPFormType(form.FormType) ||
                        Enums.IsDocumentOrFolderForm(form.FormType) ||
                        Enums.IsCaptureCNJOrActivityForm(form.FormType) ||
                        form.FormType == FormType.DocumentViewer)
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormDoesNotSupportVariant, null);
                    // Only the device lists the caller supplied are validated. A null list is
                    // skipped.
                    ValidateFormElementState(formElements);

                    // A form is also rejected when its tablet form is of type TabletFormsBase and
                    // the form itself has at most one element. For example, a form with one
                    // element and a TabletFormsBase tablet form cannot take a variant.
                    if (form.TabletForm != null && form.TabletForm.FormType == FormType.TabletFormsBase && form.GetFormElements().Count <= 1)
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormDoesNotSupportVariant, null);
                    // The names are rewritten in place on the caller's element objects, so the
                    // variant saved on the next lines carries the rewritten names.
                    UpdateFormControlNameWithControlId(form, formElements);
                    // The variant points at the identity of the fetched form, not at the name-only
                    // FormIdentity built above.
                    Model.Forms.FormVariants.FormVariant variant = new Model.Forms.FormVariants.FormVariant { VariantIdentity = identity, Description = formVariantDescription, FormIdentity = form.FormIdentity, FormElements = formElements };
                    identity = formService.SaveFormVariant(sessionId, variant, false);
                }
            }
            catch (Exception ex)
            {
                // User exceptions thrown above, such as FormDoesNotSupportVariant, also pass
                // through here and leave as faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return identity;
        }

        /// <summary>
        /// Gets form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">Name of the form in which form variant is to be searched.</param>
        /// <returns>
        /// FormVariant object of requested form variant.
        /// </returns>
        public FormVariant GetFormVariant(string sessionId, string formVariantName, string formName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
            Model.Forms.FormVariants.FormVariant formvariant = new Model.Forms.FormVariants.FormVariant();
            // FormReader finds the variant identity from the two names, with no service call and
            // no session id.
            FormReader formReader = new FormReader();
            try
            {
                VariantIdentity identity = new VariantIdentity();
                // This method does not check the resolved identity for an empty Id, unlike
                // DeleteFormVariant. Any failure in the lookup comes from the form service call.
                identity = formReader.GetFormVariantIdentity(formName, formVariantName);
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    formvariant = factory.CreateChannel().GetFormVariant(sessionId, identity);
                    // A second channel factory is opened inside this one to fetch the form's
                    // elements. The returned variant's element names are changed in place from
                    // control ids to control names before the variant is returned.
                    UpdateFormControlIdWithFullyQualifiedName(sessionId, formName, formvariant.FormElements);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return formvariant;
        }

        /// <summary>
        /// Updates form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <param name="formName">Name of the form.</param>
        /// <param name="newFormVariantName">New name of the form variant.</param>
        /// <param name="formVariantDescription">The updated form variant description.</param>
        /// <param name="formElements">The updated form variant elements.</param>        
        public void UpdateFormVariant(string sessionId, string formVariantName, string formName, string newFormVariantName, string formVariantDescription, FormVariantElements formElements)
        {
            // formElements must not be null. Each of its three device lists may still be null,
            // which means the stored list for that device is kept.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
            ArgumentValidator.ValidateForNotNull("formElements", formElements);
            Model.Forms.FormVariants.FormVariant formvariant = new Model.Forms.FormVariants.FormVariant();
            Model.Forms.FormVariants.FormVariant modifiedFormvariant = new Model.Forms.FormVariants.FormVariant();
            try
            {                
                // The public GetFormVariant is reused, so the stored element names arrive already
                // turned back into control names. Any fault it raises goes through
                // ProcessExceptionAsFault again below.
                formvariant = GetFormVariant(sessionId, formVariantName, formName);
                modifiedFormvariant.VariantIdentity = formvariant.VariantIdentity;
                // A null or empty new name keeps the current variant name.
                if (!string.IsNullOrEmpty(newFormVariantName))
                {
                    modifiedFormvariant.VariantIdentity.Name = newFormVariantName;
                }

                // A null or empty description keeps the stored description, so this method cannot
                // clear a description.
                if (!string.IsNullOrEmpty(formVariantDescription))
                {
                    modifiedFormvariant.Description = formVariantDescription;
                }
                else
                {
                    modifiedFormvariant.Description = formvariant.Description;
                }

                if (formElements != null)
                {
                    // The stored element lists are the starting point. When the stored variant has
                    // no element set, whatever the freshly constructed FormVariant holds is used
                    // instead.
                    modifiedFormvariant.FormElements = formvariant.FormElements ?? modifiedFormvariant.FormElements;
                    // Each device list is replaced whole, and only when the caller supplies it.
                    // For example, if only TabletFormElements is passed, the tablet list is
                    // swapped out and the stored desktop and phone lists stay as they are.
                    if (formElements.DesktopFormElements != null)
                    {
                        modifiedFormvariant.FormElements.DesktopFormElements = formElements.DesktopFormElements;
                    }
                    if (formElements.TabletFormElements != null)
                    {
                        modifiedFormvariant.FormElements.TabletFormElements = formElements.TabletFormElements;
                    }
                    if (formElements.PhoneFormElements != null)
                    {
                        modifiedFormvariant.FormElements.PhoneFormElements = formElements.PhoneFormElements;
                    }

                }
                else
                {
                    modifiedFormvariant.FormElements = formvariant.FormElements;
                }

                // The form comes from the stored variant, so an update cannot move a variant to
                // another form.
                modifiedFormvariant.FormIdentity = formvariant.FormIdentity;
                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService formService = factory.CreateChannel();
                    // The form is needed so that element names can be rewritten against its
                    // desktop, tablet and mobile forms.
                    Form form = formService.GetForm(sessionId, modifiedFormvariant.FormIdentity, false);
                    // Only the lists the caller supplied are validated. Stored lists carried over
                    // by the merge are not validated again.
                    ValidateFormElementState(formElements);
                    // The rewriting covers the merged set, including stored lists, whose names
                    // GetFormVariant had turned back into control names.
                    UpdateFormControlNameWithControlId(form, modifiedFormvariant.FormElements);
                    // The identity returned by the save is not used. The method returns nothing.
                    formService.SaveFormVariant(sessionId, modifiedFormvariant, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the form elements for the form
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formName">Name of the form.</param>        
        /// <returns>The form elements of the form.</returns>
        public FormElements GetFormElements(string sessionId, string formName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
            FormElements formElementDictionary = new FormElements();
            // The form service returns FormElements2 entries. Only their Name is copied into the
            // FormElement entries returned to the caller.
            FormElements2 formElementDictionary2 = new FormElements2();

            FormIdentity identity = new FormIdentity { Name = formName };
            try
            {

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    formElementDictionary2 = factory.CreateChannel().GetFormElements(sessionId, identity);
                }
                // If the service returns null, an empty FormElements is returned and all three
                // lists stay unset.
                if (formElementDictionary2 != null)
                {
                    // A device list that is missing or empty stays null in the result, not an
                    // empty collection. The same rule applies to the tablet and phone lists below.
                    if (formElementDictionary2.DesktopFormElements != null && formElementDictionary2.DesktopFormElements.Count > 0)
                    {
                        formElementDictionary.DesktopFormElements = new FormElementCollection();
                        foreach (FormElement2 element in formElementDictionary2.DesktopFormElements)
                        {

                            formElementDictionary.DesktopFormElements.Add(new FormElement() { Name = element.Name });
                        }
                    }
                    if (formElementDictionary2.TabletFormElements != null && formElementDictionary2.TabletFormElements.Count > 0)
                    {
                        formElementDictionary.TabletFormElements = new FormElementCollection();
                        foreach (FormElement2 element in formElementDictionary2.TabletFormElements)
                        {

                            formElementDictionary.TabletFormElements.Add(new FormElement() { Name = element.Name });
                        }
                    }
                    if (formElementDictionary2.PhoneFormElements != null && formElementDictionary2.PhoneFormElements.Count > 0)
                    {
                        formElementDictionary.PhoneFormElements = new FormElementCollection();
                        foreach (FormElement2 element in formElementDictionary2.PhoneFormElements)
                        {

                            formElementDictionary.PhoneFormElements.Add(new FormElement() { Name = element.Name });
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return formElementDictionary;
        }

        /// <summary>
        /// Gets the summary of variants for a form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formName">Name of the form whose variants to be fethed.</param>        
        /// <returns>The collection of variant summary objects.</returns>
        public VariantSummaryCollection GetFormVariants(string sessionId, string formName)
        {
            try
            {
                // Here the argument check is inside the try block, so an invalid form name also
                // reaches the caller as a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
                VariantSummaryCollection summaryCollection = new VariantSummaryCollection();

                FormIdentity identity = new FormIdentity { Name = formName };

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    // The summary collection from the form service is returned unchanged.
                    summaryCollection = factory.CreateChannel().GetFormVariants(sessionId, identity);
                }

                return summaryCollection;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the specified form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formVariantName">Name of the form variant.</param>        
        /// <param name="formName">Name of the form.</param>
        public void DeleteFormVariant(string sessionId, string formVariantName, string formName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);

            FormReader formReader = new FormReader();
            try
            {
                VariantIdentity variantIdentity = new VariantIdentity();
                // The identity is found from the form name and the variant name, as in
                // GetFormVariant.
                variantIdentity = formReader.GetFormVariantIdentity(formName, formVariantName);

                // An empty Id means no variant with that name exists on the form.
                // FormVariantDoesNotExistForDeletion is thrown with the variant name as its
                // message argument, and the catch below turns it into a fault.
                if (string.IsNullOrEmpty(variantIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(
                        ErrorCode.FormVariantDoesNotExistForDeletion,
                        null,
                        new object[] { formVariantName });
                }

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    factory.CreateChannel().DeleteFormVariant(sessionId, variantIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion IFormVariantService Members

        #region private\protected methods

        /// <summary>
        /// Each list is matched to its own device form: desktop elements to the form itself, tablet
        /// elements to form.TabletForm, and phone elements to form.MobileForm. A non-null tablet or
        /// phone list needs that device form to be set, because its TouchEnabled value is read. The
        /// elements are changed in place.
        /// </summary>
        private void UpdateFormControlNameWithControlId(Model.Forms.Form form, FormVariantElements formElements)
        {
            if (formElements.DesktopFormElements != null)
            {

                foreach (FormVariantElement element in formElements.DesktopFormElements)
                {
                    element.UpdateFormElementName(form, element.Name, form.TouchEnabled);

                }
            }
            if (formElements.TabletFormElements != null)
            {
                foreach (FormVariantElement element in formElements.TabletFormElements)
                {
                    element.UpdateFormElementName(form.TabletForm, element.Name, form.TabletForm.TouchEnabled);
                }
            }
            if (formElements.PhoneFormElements != null)
            {
                foreach (FormVariantElement element in formElements.PhoneFormElements)
                {
                    element.UpdateFormElementName(form.MobileForm, element.Name, form.MobileForm.TouchEnabled);
                }
            }
        }

        /// <summary>
        /// This reverses the id form of element names. Each variant element whose Name equals the
        /// Id of an element in the same device list of the stored form takes that element's Name.
        /// For example, a variant element named "A1" next to a form element with Id "A1" and Name
        /// "Total" becomes "Total". Names with no matching Id are left as they are.
        /// </summary>
        private void UpdateFormControlIdWithFullyQualifiedName(string sessionId, string formName, FormVariantElements formVariantElements)
        {
            FormElements2 formElementDictionary = new Model.Forms.FormVariants.FormElements2();
            FormIdentity identity = new FormIdentity { Name = formName };
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                formElementDictionary = factory.CreateChannel().GetFormElements(sessionId, identity);
            }
            if (formVariantElements != null)
            {
                if (formVariantElements.DesktopFormElements != null)
                {
                    foreach (Model.Forms.FormVariants.FormVariantElement desktopElement in formVariantElements.DesktopFormElements)
                    {
                        // FirstOrDefault takes the first form element with that Id, so if Ids
                        // repeat, only the first one is used.
                        FormElement2 element = formElementDictionary.DesktopFormElements.FirstOrDefault(x => x.Id == desktopElement.Name);
                        if (element != null)
                            desktopElement.Name = element.Name;
                    }
                }
                if (formVariantElements.TabletFormElements != null)
                {
                    foreach (Model.Forms.FormVariants.FormVariantElement tabletElement in formVariantElements.TabletFormElements)
                    {
                        FormElement2 element = formElementDictionary.TabletFormElements.FirstOrDefault(x => x.Id == tabletElement.Name);
                        if (element != null)
                            tabletElement.Name = element.Name;
                    }
                }
                if (formVariantElements.PhoneFormElements != null)
                {
                    foreach (Model.Forms.FormVariants.FormVariantElement phoneElement in formVariantElements.PhoneFormElements)
                    {
                        FormElement2 element = formElementDictionary.PhoneFormElements.FirstOrDefault(x => x.Id == phoneElement.Name);
                        if (element != null)
                            phoneElement.Name = element.Name;
                    }
                }
            }
        }

        /// <summary>
        /// The check is delegated to each device list that is present. The formElements argument
        /// itself must not be null; both callers check this first.
        /// </summary>
        private void ValidateFormElementState(FormVariantElements formElements)
        {
            if (formElements.DesktopFormElements != null)
            {
                formElements.DesktopFormElements.ValidateFormElementState();
            }
            if (formElements.TabletFormElements != null)
            {
                formElements.TabletFormElements.ValidateFormElementState();
            }
            if (formElements.PhoneFormElements != null)
            {
                formElements.PhoneFormElements.ValidateFormElementState();
            }
        }
        #endregion private methods        
    }
    #endregion Types
}
