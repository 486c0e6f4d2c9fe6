/*
 * Runs a document through a fixed recognition process on the core job service and turns the
 * finished job into an OCR result; it also holds license checks, page-volume recording, blob
 * storage access and date conversions. CreateJob packs the request settings into typed job
 * variables through CreateJobVariables and starts a synchronous job with the document attached.
 * BuildDocumentFromJob copies the job's pages and words into an OCRDocument and either embeds the
 * PDF and perfected image or uploads them with AddToBlobStorage, keeping only blob ids that
 * GetFromBlobStorage and RemoveFromBlobStorage later take.
 */
using System;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Azure;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;


namespace DalsaTix.Core.CloudOCR
{
    /// <summary>
    /// Helper for CloudOCR service
    /// </summary>
    public partial class CloudOCRHelper
    {
        /// <summary>
        /// Wraps one value as a job variable under the given id; the value's runtime type must
        /// match variableType, which is why CreateJobVariables casts the mode to short.
        /// </summary>
        private JobVariable CreateJobVariable(string variableId, object value, Model.Enumerations.VariableType variableType)
        {
            var variableInfo = new JobVariable()
            {
                Id = variableId,
                Value = value,
                VariableType = variableType
            };

            return variableInfo;
        }

        /// <summary>
        /// The recognition settings of the request as input variables of the recognition process.
        /// </summary>
        private JobVariableCollection CreateJobVariables(OCRDocumentConfig documentConfig, Model.Capture.RuntimeDocument runtimeDocument)
        {
            // Only documentConfig is checked; runtimeDocument may be null and then only yields no
            // MIME type.
            ArgumentValidator.ValidateForNotNull("documentConfig", documentConfig);

            var variableCollection = new JobVariableCollection();
            variableCollection.Add(CreateJobVariable("DOCUMENTID", documentConfig.DocumentId, Model.Enumerations.VariableType.String));
            // The config's MIME type wins; when it is null the runtime document's MIME type is
            // used, and when that document is also null the variable holds null.
            variableCollection.Add(CreateJobVariable("MIMETYPE", documentConfig.MimeType ?? (runtimeDocument == null ? null : runtimeDocument.MimeType), Model.Enumerations.VariableType.String));
            variableCollection.Add(CreateJobVariable("LANGUAGE", documentConfig.Language, Model.Enumerations.VariableType.String));
            // The enum is cast to short so the boxed value matches the Short variable type.
            variableCollection.Add(CreateJobVariable("OCRMODE", (short)documentConfig.OCRMode, Model.Enumerations.VariableType.Short));
            // The remaining settings follow as Bool variables, nine variables in total.
            variableCollection.Add(CreateJobVariable("IMAGEPERFECTION", documentConfig.ImagePerfection, Model.Enumerations.VariableType.Bool));
            variableCollection.Add(CreateJobVariable("ORIENTATIONDETECTION", documentConfig.OrientationDetection, Model.Enumerations.VariableType.Bool));
            variableCollection.Add(CreateJobVariable("CREATEPDF", documentConfig.CreatePdf, Model.Enumerations.VariableType.Bool));
            variableCollection.Add(CreateJobVariable("CREATEPERFECTEDIMAGE", documentConfig.CreatePerfectedImage, Model.Enumerations.VariableType.Bool));
            variableCollection.Add(CreateJobVariable("RETURNOCRDATA", documentConfig.ReturnOCRData, Model.Enumerations.VariableType.Bool));
            return variableCollection;
        }

        /// <summary>
        /// Create a synchronous job that can be used to get the OCR result.
        /// </summary>
        /// <param name="documentConfig"></param>
        /// <param name="runtimeDocument"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public SyncJobWithDocuments CreateJob(OCRDocumentConfig documentConfig, Model.Capture.RuntimeDocument runtimeDocument, Model.Enumerations.CloudOCRMode mode)
        {
            // The factory is disposed when this block exits, which is after the synchronous call
            // below has returned its job.
            using (var jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                // defines the service proxy
                IJobService jobService = jobServiceChannelFactory.CreateChannel();

                // need to trigger a special process, which will reprocess the document and generate the ocr data
                ProcessIdentity processIdentifier = new ProcessIdentity()
                {
                    Id = "82B8904B6EF3518E2DA33E4A78D28265"
                };

                // create job variables
                JobVariableCollection jobVariableCollection = CreateJobVariables(documentConfig, runtimeDocument);

                // add input document
                ProcessWithDocumentsInitialization processInit = new ProcessWithDocumentsInitialization()
                {
                    InputVariables = jobVariableCollection
                };
                processInit.Documents.Add(runtimeDocument);
                processInit.CloudOCRMode = mode;
                processInit.StoreFolderAndDocuments = false;       // no need to store the folder and document items into the database, need to reduce db traffic


                // Runs under the system session and asks for binary data; the returned job is the
                // input BuildDocumentFromJob expects.
                return jobService.CreateJobSyncWithDocuments(GlobalSettings.SystemSessionId, processIdentifier, processInit, null, Model.Enumerations.DataFormat.Binary);
            }
        }

        /// <summary>
        /// Construct a result structure from a job that has been run.
        /// </summary>
        /// <param name="job"></param>
        /// <param name="createPdf"></param>
        /// <param name="createPerfectedImage"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public OCRDocument BuildDocumentFromJob(SyncJobWithDocuments job, bool createPdf, bool createPerfectedImage, bool returnOcrData, bool saveToBlobStorage)
        {
            ArgumentValidator.ValidateForNotNull("job", job);

            // build OCR document
            OCRDocument document = new OCRDocument();

            document.Pages = new PageCollection();

            // Pages from every returned document field are flattened into one list in order; for
            // example two fields with three and one pages give four pages.
            foreach (var item in job.ReturnedDocumentFields)
            {
                foreach (var page in item.PageTextOcrs)
                {
                    // Each page carries only its size and DPI; its words are appended in the order
                    // the OCR data lists them.
                    var cloudPage = BuildPage(page);

                    foreach (var word in page.FullTextOcr)
                    {
                        cloudPage.WordCollection.Add(BuildWord(word));
                    }

                    document.Pages.Add(cloudPage);
                }
            }

            // The flag is only recorded; pages and words above are built whether or not OCR data
            // was requested.
            document.ReturnOcrData = returnOcrData;

            if (createPdf)
            {
                // With blob storage the bytes are uploaded under a name built from the job id and
                // only the returned blob id is kept; CloudOCRWriter.GetResult later downloads the
                // PDF by that id, sets application/pdf and deletes the blob.
                if (saveToBlobStorage)
                {
                    document.ReturnedGeneratedPdfBlobId = AddToBlobStorage("GenPdf_" + job.JobIdentity.Id, job.ReturnedDocumentField.ReturnedGeneratedPDF.Data );
                }
                else
                {
                    document.ReturnedGeneratedPDF = job.ReturnedDocumentField.ReturnedGeneratedPDF;
                }
            }

            if (createPerfectedImage)
            {
                if (saveToBlobStorage)
                {
                    
                    document.ReturnedPerfectedImageBlobId = AddToBlobStorage("PerfImg_" + job.JobIdentity.Id, job.ReturnedDocumentField.ReturnedPerfectedImage.Data);
                }
                else
                {
                    document.ReturnedPerfectedImage = job.ReturnedDocumentField.ReturnedPerfectedImage;
                }
                // The MIME type is kept in both branches because a blob id alone does not carry
                // it; GetResult copies it back onto the downloaded image.
                document.PerfectedImageMimeType = job.ReturnedDocumentField.ReturnedPerfectedImage.MimeType;
            }

            return document;
        }

        private Page BuildPage(Model.Capture.PageTextOcr page)
        {
            var cloudPage = new Page()
            {
                HorizontalDPI = page.HorizontalDPI,
                Size = new PageSize()
                {
                    Height = page.PageHeight,
                    Width = page.PageWidth
                },
                VerticalDPI = page.VerticalDPI
            };
            return cloudPage;
        }

        private PageWord BuildWord(Model.Capture.Word word)
        {
            return new PageWord()
            {
                Confidence = word.Confidence,
                PageIndex = word.PageIndex,
                Text = word.Text,
                Left = word.Left,
                Width = word.Width,
                Height = word.Height,
                Top = word.Top
            };
        }

        /// <summary>
        ///  Adds a page volume consumed by a customer to the databse.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Its for logging")]
        public void AddPageVolumeConsumed(string apiKey, int pageCountConsumed)
        {
            // Any failure while recording the volume is rethrown as the fault built by the
            // exception handler, not as the raw exception.
            try
            {
                CloudOCRWriter writer = new CloudOCRWriter();
                writer.AddVolumeUsed(apiKey, pageCountConsumed);
            }
            catch (System.Exception ex)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Validates the license based on the apikey. The execution goes past this method if valid.
        /// </summary>
        public void ValidateLicense(string apiKey, bool imagePerfection, bool createPdfLicensed)
        {
            // Each check below throws a user exception with its own error code, and the first
            // failing check ends the method.
            CloudOCRReader reader = new CloudOCRReader();
            var licenseDetails = reader.GetCustomerLicenseDetails(apiKey);

            if (!(licenseDetails.IsAPIKeyActive))
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ApiKeyInactive, null);
            }

            // Only non-production keys have their expiry compared with local time now; production
            // keys are never rejected for expiry here.
            if (!(licenseDetails.IsProduction))
            {
                if (licenseDetails.ExpiryDate < System.DateTime.Now)
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ApiTrialKeyExpired, null);
                }
            }

            // A missing feature license fails only when the caller requests that feature; an
            // unlicensed key that does not ask for it passes.
            if (!licenseDetails.IsImagePerfectionLicensed && imagePerfection)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ApiImagePerfectionNotLicensed, null);
            }

            // Same rule for PDF creation.
            if (!licenseDetails.IsCreatePDFLicensed && createPdfLicensed)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ApiPdfGenerationNotLicensed, null);
            }
        }

        public string AddToBlobStorage(string documentName,byte[] document)
        {
            // Returns the blob id reported by the upload, not the name passed in; that id is what
            // the get and remove methods below expect.
            var blob = CloudStorageHelper.UploadBlob(new Core.Model.Azure.Blob()
            {
                BlobData = document,
                BlobName = documentName,
            });

            return blob.BlobId;
        }

        public byte[] GetFromBlobStorage(string documentId)
        {
            // The blob id is paired with a fixed first argument of 1, built the same way in
            // RemoveFromBlobStorage.
            var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(1, documentId);
            byte[] data = CloudStorageHelper.ExportFile(blobIdentity);
            return data;
        }

        public void RemoveFromBlobStorage(string documentId)
        {
            var blobIdentity = new Galtarix.CEBPM.DataLayer.Api.Cloud.BlobIdentity(1, documentId);
            CloudStorageHelper.DeleteBlob(blobIdentity);
        }

        /// <summary>
        /// Computes new expiry date which is the given date + 1 day at 12:00:00.
        /// </summary>
        /// <param name="expiryDate"></param>
        /// <returns></returns>
        public DateTime GetNewExpiryDateFrom(DateTime expiryDate)
        {
            // Adding the day first carries over month and year ends, then the time is reset to
            // noon; for example 23:59 on a month's last day becomes 12:00 on the first of the next
            // month. The result's Kind is Unspecified whatever the input's Kind.
            DateTime newExpiryDate = expiryDate.AddDays(1);
            return  new DateTime(newExpiryDate.Year, newExpiryDate.Month, newExpiryDate.Day, 12, 0, 0);
        }

        public DateTime ConvertDateToDatabase(DateTime date)
        {
            // ToUniversalTime treats an Unspecified value as local time and returns a Utc value
            // unchanged.
            return date.ToUniversalTime();
        }

        public DateTime ConvertDateFromDatabase(DateTime date)
        {
            // ToLocalTime treats an Unspecified value as UTC, so values read back without a Kind
            // are shifted to local time; a Local value comes back unchanged.
            return date.ToLocalTime();
        }
    }
}
