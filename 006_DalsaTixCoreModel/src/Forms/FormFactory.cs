/*
 * Maps each FormType value to the concrete Form subclass that carries it, in three directions.
 * CreateForm builds an empty, named instance. CreateFormBasedOnTypeAndData deserializes XML into
 * the class chosen for a type. ConvertFormToXml serializes a form by switching on its FormType.
 * The three switches must stay in step, because several types share one class (the four folder
 * types, the four document types, and MultiviewForm with TakeActivityWorkspaceForm), and
 * MFPScanTakeActivityForm can be backed by either of two classes. All XML reading and writing goes
 * through XmlConverter.
 */
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Factory which creates a specific form based on the form type
    /// </summary>
    [DataContract(IsReference = true, Name = "FormFactory", Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public static class FormFactory
    {
        /// <summary>
        ///  Creates the form.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="formName">Name of the form.</param>
        /// <param name="primaryFormFactor">The primary form factor.</param>
        /// <returns>
        ///  Returns a form based on the passed form type.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ok")]
        public static Form CreateForm(FormType formType, string formName, FormTargetDevice primaryFormFactor = FormTargetDevice.None)
        {
            // Every branch picks a class with new and sets FormIdentity.Name to formName, so the
            // returned form is never null whatever formType is passed. formName is stored exactly
            // as given, with no check.
            Form form = null;

            // The FormType an instance reports comes from its own constructor, not from formType.
            // LogOnForm and SimpleForm, for example, pass their own value to the base class. Only
            // the server branch of MFPScanTakeActivityForm overwrites it.
            switch (formType)
            {
                case FormType.LogOnForm:
                    form = new LogOnForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.WorkQueueForm:
                    form = new WorkQueueForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.SimpleForm:
                    form = new SimpleForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.CaptureScanCNJForm:
                    form = new CaptureScanCNJForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.CaptureValidationActivityForm:
                    form = new CaptureValidationActivityForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.CaptureVerificationActivityForm:
                    form = new CaptureVerificationActivityForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.CaptureDocumentReviewForm:
                    form = new CaptureDocumentReviewActivityForm();
                    form.FormIdentity.Name = formName;
                    break;
                // The four folder types share FolderForm. formType is not stored on the instance
                // here, so this method does not keep which of the four was requested.
                case FormType.FolderScan:
                case FormType.FolderValidation:
                case FormType.FolderVerification:
                case FormType.FolderDocumentReview:
                    form = new FolderForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.CaptureScanActivityForm:
                    form = new CaptureScanActivityForm();
                    form.FormIdentity.Name = formName;
                    break;
                // The four document types share DocumentForm in the same way; only the name is set
                // on the new instance.
                case FormType.DocumentScan:
                case FormType.DocumentValidation:
                case FormType.DocumentVerification:
                case FormType.DocumentDocumentReview:
                    form = new DocumentForm();
                    form.FormIdentity.Name = formName;
                    break;
                // TakeActivityWorkspaceForm has no class of its own and is built as a
                // MultiviewForm. The XML reader and writer below group the same pair together.
                case FormType.TakeActivityWorkspaceForm:
                case FormType.MultiviewForm:
                    form = new MultiviewForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.Entity:
                    form = new EntityForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.DORDALIXScanCreateNewJobForm:
                    form = new CaptureDORDALIXScanCNJForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.VerificationActivityMultiviewForm:
                    form = new VerificationActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.ValidationActivityMultiviewForm:
                    form = new ValidationActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.ScanActivityMultiviewForm:
                    form = new ScanActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.DocumentReviewActivityMultiviewForm:
                    form = new DocumentReviewActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.SimpleMFPForm:
                    form = new SimpleMFPForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.MFPScanCNJForm:
                    form = new MFPScanCNJForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.MFPWorkQueueForm:
                    form = new MFPWorkQueueForm();
                    form.FormIdentity.Name = formName;
                    break;
                // primaryFormFactor is read only in this case. With Server, a
                // CaptureScanActivityForm is built and its FormType is forced to
                // MFPScanTakeActivityForm, so dispatch on FormType treats it as the MFP type while
                // the object is a capture scan form. Any other value, including the default None,
                // gives an MFPScanTakeActivityForm.
                case FormType.MFPScanTakeActivityForm:
                    if (primaryFormFactor == FormTargetDevice.Server)
                    {
                        form = new CaptureScanActivityForm();
                        form.FormIdentity.Name = formName;
                        // Without this line the form would keep whatever FormType the
                        // CaptureScanActivityForm constructor gives it. ConvertFormToXml needs the
                        // MFP value here to reach its class check for CaptureScanActivityForm.
                        form.FormType = FormType.MFPScanTakeActivityForm;
                    }
                    else
                    {
                        form = new MFPScanTakeActivityForm();
                        form.FormIdentity.Name = formName;
                    }
                    break;
                case FormType.MFPTakeActivityForm:
                    form = new MFPTakeActivityForm();
                    form.FormIdentity.Name = formName;
                    break;
                // Any type without a case, such as None, HeaderForm or CustomForm, yields a
                // SimpleForm. For example, CreateForm(FormType.CustomForm, "Intake") returns a
                // SimpleForm named "Intake" whose FormType is SimpleForm, not CustomForm.
                default:
                    form = new SimpleForm();
                    form.FormIdentity.Name = formName;
                    break;
            }
            return form;
        }

        /// <summary>
        /// Creates the form based on type and data.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public static Form CreateFormBasedOnTypeAndData(FormType formType, string xml)
        {
            // Each case passes xml and a target class to XmlConverter.ConvertFromXml and casts the
            // result to Form. That class, not formType, decides what kind of object comes back.
            // The cast throws InvalidCastException if the result is not a Form, and a null result
            // stays null.
            Form form = null;

            // Unlike CreateForm, this method sets no name; identity and all other state come from
            // the XML itself.
            switch (formType)
            {
                case FormType.LogOnForm:
                    form = new LogOnForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(LogOnForm));
                    break;
                case FormType.WorkQueueForm:
                    form = new WorkQueueForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(WorkQueueForm));
                    break;
                case FormType.SimpleForm:
                    form = new SimpleForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(SimpleForm));
                    break;
                case FormType.CaptureScanCNJForm:
                    form = new CaptureScanCNJForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureScanCNJForm));
                    break;
                case FormType.CaptureValidationActivityForm:
                    form = new CaptureValidationActivityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureValidationActivityForm));
                    break;
                case FormType.CaptureVerificationActivityForm:
                    form = new CaptureVerificationActivityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureVerificationActivityForm));
                    break;
                case FormType.CaptureDocumentReviewForm:
                    form = new CaptureDocumentReviewActivityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureDocumentReviewActivityForm));
                    break;
                case FormType.CaptureScanActivityForm:
                    form = new CaptureScanActivityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureScanActivityForm));
                    break;
                // Each of the four document types here, and the four folder types below, reads
                // into the same shared class. The requested type only selects that class.
                case FormType.DocumentScan:
                    form = new DocumentForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(DocumentForm));
                    break;
                case FormType.DocumentValidation:
                    form = new DocumentForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(DocumentForm));
                    break;
                case FormType.DocumentVerification:
                    form = new DocumentForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(DocumentForm));
                    break;
                case FormType.DocumentDocumentReview:
                    form = new DocumentForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(DocumentForm));
                    break;
                case FormType.FolderScan:
                    form = new FolderForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(FolderForm));
                    break;
                case FormType.FolderValidation:
                    form = new FolderForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(FolderForm));
                    break;
                case FormType.FolderDocumentReview:
                    form = new FolderForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(FolderForm));
                    break;
                case FormType.FolderVerification:
                    form = new FolderForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(FolderForm));
                    break;
                // TakeActivityWorkspaceForm reads as a MultiviewForm, matching CreateForm and
                // ConvertFormToXml.
                case FormType.TakeActivityWorkspaceForm:
                case FormType.MultiviewForm:
                    form = new MultiviewForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(MultiviewForm));
                    break;
                case FormType.Entity:
                    form = new EntityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(EntityForm));
                    break;
                case FormType.DORDALIXScanCreateNewJobForm:
                    form = new CaptureDORDALIXScanCNJForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureDORDALIXScanCNJForm));
                    break;
                case FormType.VerificationActivityMultiviewForm:
                    form = new VerificationActivityMultiviewForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(VerificationActivityMultiviewForm));
                    break;
                case FormType.ValidationActivityMultiviewForm:
                    form = new ValidationActivityMultiviewForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(ValidationActivityMultiviewForm));
                    break;
                case FormType.ScanActivityMultiviewForm:
                    form = new ScanActivityMultiviewForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(ScanActivityMultiviewForm));
                    break;
                case FormType.DocumentReviewActivityMultiviewForm:
                    form = new DocumentReviewActivityMultiviewForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(DocumentReviewActivityMultiviewForm));
                    break;
                case FormType.SimpleMFPForm:
                    form = new SimpleMFPForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(SimpleMFPForm));
                    break;
                case FormType.MFPScanCNJForm:
                    form = new MFPScanCNJForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(MFPScanCNJForm));
                    break;
                case FormType.MFPWorkQueueForm:
                    form = new MFPWorkQueueForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(MFPWorkQueueForm));
                    break;
                case FormType.MFPScanTakeActivityForm:
                    // The XML is inspected because this type may have been stored as either class.
                    // The ordinal, case-sensitive search includes the trailing space, so it
                    // matches an opening tag with attributes, such as "<CaptureScanActivityForm
                    // xmlns=...>", but not a longer element name with the same start. A null xml
                    // skips the test and reads as MFPScanTakeActivityForm.
                    if (xml != null && xml.Contains("<CaptureScanActivityForm "))
                    {
                        form = new CaptureScanActivityForm();
                        form = (Form)XmlConverter.ConvertFromXml(xml, typeof(CaptureScanActivityForm));
                    }
                    else
                    {
                        form = new MFPScanTakeActivityForm();
                        form = (Form)XmlConverter.ConvertFromXml(xml, typeof(MFPScanTakeActivityForm));
                    }
                    break;
                case FormType.MFPTakeActivityForm:
                    form = new MFPTakeActivityForm();
                    form = (Form)XmlConverter.ConvertFromXml(xml, typeof(MFPTakeActivityForm));
                    break;
                // Unlisted types convert as the class the XML holds: a document or folder form
                // (stored under types such as ManagedDocument or ScanForm), else a SimpleForm,
                // matching the fallback in CreateForm.
                default:
                    form = new SimpleForm();
                    // The tests run in order, so XML that holds both a "<DocumentForm " and a
                    // "<FolderForm " opening tag reads as DocumentForm. XML with neither tag reads
                    // as SimpleForm.
                    form = (Form)XmlConverter.ConvertFromXml(xml, xml.Contains("<DocumentForm ") ? typeof(DocumentForm) : xml.Contains("<FolderForm ") ? typeof(FolderForm) : typeof(SimpleForm));
                    break;
            }
            return form;
        }

        /// <summary>
        /// Converts a form to its XML string
        /// </summary>
        /// <param name="form">Form Object</param>
        /// <returns>Form Object as XML</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
        public static string ConvertFormToXml(Form form)
        {
            // Stays empty when form is null, so a null form returns "" rather than null or an
            // exception.
            string xml = string.Empty;

            if (form != null)
            {
                // Dispatch follows form.FormType, not the object's class. Each as-cast changes
                // only the static type handed to XmlConverter.ConvertToXml. If the runtime class
                // does not match the cast, as yields null and that null is what gets passed, so
                // FormType and class must agree; this is why the MFP scan case tests the class
                // first.
                switch (form.FormType)
                {
                    // None, HeaderForm and CustomForm are passed uncast, as a Form.
                    case FormType.None:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.LogOnForm:
                        xml = XmlConverter.ConvertToXml(form as LogOnForm);
                        break;
                    case FormType.WorkQueueForm:
                        xml = XmlConverter.ConvertToXml(form as WorkQueueForm);
                        break;
                    case FormType.SimpleForm:
                        xml = XmlConverter.ConvertToXml(form as SimpleForm);
                        break;
                    case FormType.HeaderForm:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.CustomForm:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.CaptureScanCNJForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureScanCNJForm);
                        break;
                    case FormType.CaptureValidationActivityForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureValidationActivityForm);
                        break;
                    case FormType.CaptureVerificationActivityForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureVerificationActivityForm);
                        break;
                    case FormType.CaptureDocumentReviewForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureDocumentReviewActivityForm);
                        break;
                    case FormType.CaptureScanActivityForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureScanActivityForm);
                        break;
                    // The four document types are also passed uncast, while the folder group below
                    // is cast to FolderForm.
                    case FormType.DocumentScan:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.DocumentValidation:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.DocumentVerification:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.DocumentDocumentReview:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                    case FormType.FolderScan:
                        xml = XmlConverter.ConvertToXml(form as FolderForm);
                        break;
                    case FormType.FolderVerification:
                        xml = XmlConverter.ConvertToXml(form as FolderForm);
                        break;
                    case FormType.FolderValidation:
                        xml = XmlConverter.ConvertToXml(form as FolderForm);
                        break;
                    case FormType.FolderDocumentReview:
                        xml = XmlConverter.ConvertToXml(form as FolderForm);
                        break;
                    case FormType.TakeActivityWorkspaceForm:
                    case FormType.MultiviewForm:
                        xml = XmlConverter.ConvertToXml(form as MultiviewForm);
                        break;
                    case FormType.Entity:
                        xml = XmlConverter.ConvertToXml(form as EntityForm);
                        break;
                    case FormType.DORDALIXScanCreateNewJobForm:
                        xml = XmlConverter.ConvertToXml(form as CaptureDORDALIXScanCNJForm);
                        break;
                    case FormType.VerificationActivityMultiviewForm:
                        xml = XmlConverter.ConvertToXml(form as VerificationActivityMultiviewForm);
                        break;
                    case FormType.ValidationActivityMultiviewForm:
                        xml = XmlConverter.ConvertToXml(form as ValidationActivityMultiviewForm);
                        break;
                    case FormType.ScanActivityMultiviewForm:
                        xml = XmlConverter.ConvertToXml(form as ScanActivityMultiviewForm);
                        break;
                    case FormType.DocumentReviewActivityMultiviewForm:
                        xml = XmlConverter.ConvertToXml(form as DocumentReviewActivityMultiviewForm);
                        break;
                    case FormType.SimpleMFPForm:
                        xml = XmlConverter.ConvertToXml(form as SimpleMFPForm);
                        break;
                    case FormType.MFPWorkQueueForm:
                        xml = XmlConverter.ConvertToXml(form as MFPWorkQueueForm);
                        break;
                    case FormType.MFPScanCNJForm:
                        xml = XmlConverter.ConvertToXml(form as MFPScanCNJForm);
                        break;
                    case FormType.MFPScanTakeActivityForm:
                        // This pairs with the server branch in CreateForm. A
                        // CaptureScanActivityForm whose FormType was set to
                        // MFPScanTakeActivityForm is written as CaptureScanActivityForm. That is
                        // the class CreateFormBasedOnTypeAndData picks when it finds a
                        // "<CaptureScanActivityForm " tag, so the object reads back as the same
                        // class.
                        if (form is CaptureScanActivityForm)
                        {
                            xml = XmlConverter.ConvertToXml(form as CaptureScanActivityForm);
                        }
                        else
                        {
                            xml = XmlConverter.ConvertToXml(form as MFPScanTakeActivityForm);
                        }
                        break;
                    case FormType.MFPTakeActivityForm:
                        xml = XmlConverter.ConvertToXml(form as MFPTakeActivityForm);
                        break;
                    // An unlisted type is written as the form's own class, so a document or folder
                    // form keeps its data.
                    default:
                        xml = XmlConverter.ConvertToXml(form);
                        break;
                }
            }
            return xml;
        }
    }
}
