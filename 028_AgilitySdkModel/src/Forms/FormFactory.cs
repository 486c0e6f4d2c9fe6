/*
 * Builds an SDK Form from a numeric form type code. A switch picks the concrete form class, sets
 * its name and FormType as each case requires, and CreateEvents is then called on the result
 * before it is returned. Several type codes share one class and are told apart only by the
 * FormType stored afterward, while any code without a case falls back to SimpleForm with only the
 * name set. The optional primaryFormFactor matters only for MFPCaptureScanTake, where it chooses
 * between a scanner form and an MFP form.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;
using System.Diagnostics.CodeAnalysis;
namespace Agility.Sdk.Model.Forms {
    [DataContract(Name = "FormFactory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public static class FormFactory {
        /// <summary>
        /// formName is applied only in some cases: Multiview, ValidationStation, Capture,
        /// CaptureScanCNJ, the four document codes, CaptureValidation and CaptureVerification leave
        /// FormIdentity.Name as the form class sets it. Every case assigns form, so the
        /// CreateEvents call below never sees null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public static Form CreateForm(short formType, string formName, short primaryFormFactor = 0) {
            Form form = null;
            switch (formType) {
                // Login and Simple set only the name; their constructors set FormType.
                case FormType.Login :
                    form = new LogOnForm();
                    form.FormIdentity.Name = formName;
                    break;
                case FormType.WorkQueue:
                    form = new WorkQueueForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.Simple:
                    form = new SimpleForm();
                    form.FormIdentity.Name = formName;
                    break;
                // Both codes build a MultiviewForm, and the FormType stored afterward is the only
                // thing that tells them apart.
                case FormType.Multiview:
                case FormType.ValidationStation:
                    form = new MultiviewForm();
                    form.FormType = formType;
                    break;

                case FormType.Capture:
                    form = new EntityForm();
                    form.FormType = formType;
                    break;
                case FormType.CaptureScanCNJ:
                    form = new CaptureScanCNJForm();
                    form.FormType = formType;
                    break;
                // Four codes share DocumentForm and differ only in the FormType stored on it.
                case FormType.CaptureDocumentReview:
                case FormType.Document_2:
                case FormType.DocumentVerification:
                case FormType.ManageAllDocuments:
                    form = new DocumentForm();
                    form.FormType = formType;
                    break;
                case FormType.CaptureValidation:
                    form = new CaptureValidationActivityForm();
                    form.FormType = formType;
                    break;
                case FormType.CaptureVerification:
                    form = new CaptureVerificationActivityForm();
                    form.FormType = formType;
                    break;
                case FormType.CaptureDocumentReviewActivity:
                    form = new CaptureDocumentReviewActivityForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.CaptureScan:
                    form = new CaptureScanActivityForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                // Four codes share FolderForm; each keeps its own code in FormType and receives
                // the name.
                case FormType.UploadFolder:
                case FormType.Folder_2:
                case FormType.ManageAllFolders:
                case FormType.Folder:
                    form = new FolderForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.CaptureDORDALIXScanCNJ:
                    form = new CaptureDORDALIXScanCNJForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.ScanActivityMultiviewForm:
                    form = new ScanActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.ValidationActivityMultiviewForm:
                    form = new ValidationActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.DocumentReviewActivityMultiviewForm:
                    form = new DocumentReviewActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.VerificationActivityMultiviewForm:
                    form = new VerificationActivityMultiviewForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.MFPSimple:
                    form = new SimpleMFPForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.MFPCaptureScanCNJ:
                    form = new MFPScanCNJForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                case FormType.MFPWorkqueue:
                    form = new MFPWorkQueueForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;                    
                    break;
                case FormType.MFPCaptureScanTake:
                    // Example: a primaryFormFactor equal to Scanner gives a
                    // CaptureScanActivityForm, the same class CaptureScan builds, tagged
                    // MFPCaptureScanTake; any other value gives an MFPScanTakeActivityForm.
                    if (primaryFormFactor == (short)DalsaTix.Common.FormTargetDevice.Scanner) {
                        form = new CaptureScanActivityForm();
                        form.FormIdentity.Name = formName;
                        // This constant equals formType here, since this case runs only when the
                        // two match.
                        form.FormType = FormType.MFPCaptureScanTake;
                    } else {
                        form = new MFPScanTakeActivityForm();
                        form.FormIdentity.Name = formName;
                        form.FormType = formType;
                    }                    
                    break;
                case FormType.MFPCaptureTake:
                    form = new MFPTakeActivityForm();
                    form.FormIdentity.Name = formName;
                    form.FormType = formType;
                    break;
                // FormType is not assigned here, so the result holds whatever SimpleForm's
                // constructor leaves rather than the requested code.
                default:

                    //Default Form if none matching
                    form = new SimpleForm();
                    form.FormIdentity.Name = formName;

                    break;

            }

            // Runs once for every result, after its class, name and FormType are settled.
            form.CreateEvents();

            return form;
        }
    }
}
