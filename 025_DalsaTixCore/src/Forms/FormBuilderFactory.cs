/*
 * Maps a form type to the FormBuilder subclass that builds it. Most cases pass buildFormData
 * straight to the builder's constructor. Unknown, Search, Query, FolderTypeExport and any unlisted
 * type get a SimpleFormBuilder without data, and AdHocLink and DocumentView get the base
 * FormBuilder. Paired desktop and MFP capture types share one builder. MFPScanTakeActivity is the
 * only type whose builder depends on isRegenerate and primaryFormFactor.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Common;
namespace DalsaTix.Core.Forms
{
    public static class FormBuilderFactory
    {
        /// <summary>
        /// buildFormData may be left null and is forwarded to whichever constructor takes it.
        /// isRegenerate and primaryFormFactor are ignored for every type except
        /// MFPScanTakeActivity.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It is required")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "It is required")]
        public static FormBuilder CreateFormBuilder(FormType formType, BuildFormData buildFormData = null, bool isRegenerate = false, FormTargetDevice primaryFormFactor = FormTargetDevice.None)
        {
            switch (formType)
            {
                case FormType.Unknown:
                    return new SimpleFormBuilder();

                case FormType.LogOn:
                    return new LogOnFormBuilder(buildFormData);

                case FormType.WorkQueue:
                    return new WorkQueueFormBuilder(buildFormData);

                // Ad hoc link and document view forms use the base builder and get no build data.
                case FormType.AdHocLink:
                    return new FormBuilder();

                case FormType.DocumentView:
                    return new FormBuilder();

                case FormType.Search:
                    return new SimpleFormBuilder();

                case FormType.Query:
                    return new SimpleFormBuilder();

                // New activity and new message forms share one builder.
                case FormType.NewActivity:
                case FormType.NewMessage:
                    return new TakeActivityFormBuilder(buildFormData);

                case FormType.NewJob:
                    return new CreateNewJobFormBuilder(buildFormData);

                case FormType.MultiviewForm:
                    return new MultiViewFormBuilder(buildFormData);

                case FormType.EntityForm:
                    return new EntityFormBuilder(buildFormData);

                case FormType.ScanCreateNewJob:
                    return new ScanCreateNewJobFormBuilder(buildFormData);

                // Each capture step maps its desktop and MFP variants to the same builder; for
                // example, both CaptureValidation and MFPCaptureValidation get
                // CaptureValidationFormBuilder.
                case FormType.CaptureValidation:
                case FormType.MFPCaptureValidation:
                    return new CaptureValidationFormBuilder(buildFormData);

                case FormType.CaptureVerification:
                case FormType.MFPCaptureVerification:
                    return new CaptureVerificationFormBuilder(buildFormData);

                case FormType.CaptureDocumentReview:
                case FormType.MFPCaptureDocumentReview:
                    return new CaptureDocReviewFormBuilder(buildFormData);

                case FormType.CaptureScanTakeActivity:
                case FormType.MFPCaptureScanTakeActivity:
                    return new CaptureScanActivityFormBuilder(buildFormData);

                // All four document type stages share DocumentTypeFormBuilder. The folder type
                // stages below do the same, except export, which gets SimpleFormBuilder.
                case FormType.DocumentTypeCapture:
                case FormType.DocumentTypeValidation:
                case FormType.DocumentTypeVerification:
                case FormType.DocumentTypeDocumentReview:
                    return new DocumentTypeFormBuilder(buildFormData);

                case FormType.FolderTypeCapture:
                case FormType.FolderTypeValidation:
                case FormType.FolderTypeVerification:
                case FormType.FolderTypeDocumentReview:
                    return new FolderTypeFormBuilder(buildFormData);

                case FormType.FolderTypeExport:
                    return new SimpleFormBuilder();

                case FormType.DordalixScanCreateNewJob:
                    return new DORDALIXScanCreateNewJobFormBuilder(buildFormData);

                case FormType.MFPWorkQueue:
                    return new MFPWorkQueueFormBuilder(buildFormData);

                case FormType.MFPScanCreateNewJob:
                    return new MFPScanCreateNewJobFormBuilder(buildFormData);

                case FormType.MFPScanTakeActivity:
                    return GetFormBuilderForMFPScanTakeActivity(buildFormData, isRegenerate, primaryFormFactor);

                case FormType.MFPTakeActivity:
                    return new MFPTakeActivityFormBuilder(buildFormData);
                case FormType.MFPFormPoint:
                    return new MFPSimpleFormBuilder(buildFormData);
                // An unlisted form type gets a simple builder rather than failing.
                default:
                    return new SimpleFormBuilder();
            }
        }

        private static FormBuilder GetFormBuilderForMFPScanTakeActivity(BuildFormData buildFormData, bool isRegenerate, FormTargetDevice primaryFormFactor)
        {
            // Only a regeneration with a Touch primary form factor uses the non-MFP capture scan
            // builder. Any other combination, such as a first build for Touch or a regeneration
            // for None, gets MFPScanTakeActivityFormBuilder.
            if (isRegenerate && primaryFormFactor == FormTargetDevice.Touch)
            {
                return new CaptureScanActivityFormBuilder(buildFormData);
            }

            return new MFPScanTakeActivityFormBuilder(buildFormData);
        }
    }
}
