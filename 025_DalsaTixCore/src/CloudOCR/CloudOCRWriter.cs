/*
 * Performs the database side of the OCR service: API key changes, volume records, queuing
 * asynchronous OCR and fetching its results, each inside a Required transaction scope completed
 * only if the repository call returns without throwing. PerformAsync uploads the bytes to blob
 * storage through CloudOCRHelper, writes the blob id into the config and queues a worker task
 * holding the config as XML, returning the task id as the operation id. GetResult loads the stored
 * result and, for a completed error-free one, fills the PDF and perfected image from their blobs
 * and deletes those blobs.
 */
using System;
using System.Transactions;

using Agility.Common.Validation;
using DalsaTix.Azure.Common.Logging;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.CloudOCR
{
    public class CloudOCRWriter
    {
        /// <summary>
        /// Generates the unique API key for given customer and license detail.
        /// </summary>
        /// <param name="customerLicenseDetails"></param>
        /// <returns></returns>
        public string GenerateAPIKey(CustomerLicenseDetails customerLicenseDetails)
        {
            ArgumentValidator.ValidateForNotNull("customerLicenseDetails", customerLicenseDetails);

            string apiKey;
            var repository = RepositoryFactory.CreateCloudOCRRepository();

            // Required joins an ambient transaction if one exists or starts one; if the repository
            // throws, Complete is skipped and the scope's work is not committed.
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                apiKey = repository.GenerateAPIKey(customerLicenseDetails);

                Scope.Complete();
            }

            return apiKey;
        }

        /// <summary>
        /// Deletes the API key from database.
        /// </summary>
        /// <param name="apiKey"></param>
        public void DeleteAPIKey(string apiKey)
        {
            var repository = RepositoryFactory.CreateCloudOCRRepository();

            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                repository.DeleteAPIKey(apiKey);

                Scope.Complete();
            }
        }

        /// <summary>
        /// Updates the API key based on the license details input values.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="customerLicenseDetails"></param>
        public void UpdateAPIKey(string apiKey, CustomerLicenseDetails customerLicenseDetails)
        {
            var repository = RepositoryFactory.CreateCloudOCRRepository();

            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                repository.UpdateAPIKey(apiKey, customerLicenseDetails);

                Scope.Complete();
            }
        }

        /// <summary>
        /// Performs asynchronous OCR on the document, using the settings from DocumentConfig.
        /// An operationId is returned, which can be used get the OCR information.
        /// </summary>
        /// <param name="documentConfig"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        public string PerformAsync(OCRDocumentConfig documentConfig, byte[] document)
        {
            // The config is changed in place: its DocumentId is overwritten with the new blob id
            // before the config is serialised into the task.
            ArgumentValidator.ValidateForNotNull("documentConfig", documentConfig);

            string operationId;
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                var cloudOCRHelper = new CloudOCRHelper();
                // The blob name is a fresh GUID, but the id stored in the config is the one the
                // upload returned.
                var documentId = cloudOCRHelper.AddToBlobStorage(BinaryConverter.GenerateGuid(), document);
                documentConfig.DocumentId = documentId;
                // The returned task id is the operation id callers later pass to GetResult.
                operationId = AddWorkerTask(documentConfig);

                Scope.Complete();
            }

            return operationId;
        }

        /// <summary>
        /// Gets the ocr results including the pdfs and perfected images
        /// </summary>
        /// <param name="operationId"></param>
        /// <param name="apiKey"></param>
        /// <returns></returns>
        public Model.CloudOCR.OCRDocumentResult GetResult(string operationId, string apiKey)
        {
            // Only operationId is checked; apiKey goes to the repository as given.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("operationId", operationId);
            Model.CloudOCR.OCRDocumentResult ocrDocumentResult;

            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ocrDocumentResult = RepositoryFactory.CreateCloudOCRRepository().GetResult(operationId, apiKey);

                // Blobs are fetched only for a Complete status with no error message; any other
                // result is returned as the repository built it.
                if (ocrDocumentResult.Status == Model.Enumerations.OcrResultStatus.Complete && string.IsNullOrEmpty(ocrDocumentResult.ErrorMessage))
                {
                    var cloudOCRHelper = new CloudOCRHelper();
                    // A null or empty PDF blob id means the PDF was embedded or not requested, as
                    // decided in BuildDocumentFromJob.
                    if (!string.IsNullOrEmpty(ocrDocumentResult.OCRDocument.ReturnedGeneratedPdfBlobId))
                    {
                        ocrDocumentResult.OCRDocument.ReturnedGeneratedPDF = new Model.Capture.BinaryData();
                        ocrDocumentResult.OCRDocument.ReturnedGeneratedPDF.Data = cloudOCRHelper.GetFromBlobStorage(ocrDocumentResult.OCRDocument.ReturnedGeneratedPdfBlobId);
                        // The blob holds no MIME type, so the PDF type is set here.
                        ocrDocumentResult.OCRDocument.ReturnedGeneratedPDF.MimeType = "application/pdf";

                        // Each blob is deleted right after its bytes are copied into the result,
                        // within this same call.
                        cloudOCRHelper.RemoveFromBlobStorage(ocrDocumentResult.OCRDocument.ReturnedGeneratedPdfBlobId);
                    }

                    if (!string.IsNullOrEmpty(ocrDocumentResult.OCRDocument.ReturnedPerfectedImageBlobId))
                    {
                        ocrDocumentResult.OCRDocument.ReturnedPerfectedImage = new Model.Capture.BinaryData();
                        ocrDocumentResult.OCRDocument.ReturnedPerfectedImage.Data = cloudOCRHelper.GetFromBlobStorage(ocrDocumentResult.OCRDocument.ReturnedPerfectedImageBlobId);
                        // Restores the MIME type that BuildDocumentFromJob saved next to the blob
                        // id.
                        ocrDocumentResult.OCRDocument.ReturnedPerfectedImage.MimeType = ocrDocumentResult.OCRDocument.PerfectedImageMimeType;

                        cloudOCRHelper.RemoveFromBlobStorage(ocrDocumentResult.OCRDocument.ReturnedPerfectedImageBlobId);
                    }

                }

                Scope.Complete();
            }

            return ocrDocumentResult;
        }

        /// <summary>
        /// Adds the volume used per api key.
        /// Add a record, tracking the number of pages that have been used per api key per date.
        /// </summary>
        /// <param name="apiKey"></param>
        /// <param name="volumeUsed"></param>
        public void AddVolumeUsed(string apiKey, int volumeUsed)
        {
            using (TransactionScope Scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                // Records the page count for the key; CloudOCRHelper.AddPageVolumeConsumed calls
                // this and turns any failure into a fault.
                RepositoryFactory.CreateCloudOCRRepository().AddVolumeUsed(apiKey, volumeUsed);
                Scope.Complete();
            }
            
        }

        /// <summary>
        /// Adds a worker task that processes the document asynchronously.
        /// </summary>
        /// <param name="documentConfig"></param>
        /// <returns></returns>
        private string AddWorkerTask(OCRDocumentConfig documentConfig)
        {
            // One GUID serves both as the task identity and as the operation id returned through
            // PerformAsync.
            string taskId = BinaryConverter.GenerateGuid();

            WorkerTask workerTask = new Model.Server.WorkerTask();
            workerTask.Identity.Id = taskId;
            workerTask.TaskType = Model.Enumerations.WorkerTaskType.OcrInput;
            // The task is stored as new, active and due immediately, with its taken timeout read
            // from application settings.
            workerTask.Status = DalsaTix.Core.Model.Enumerations.WorkerTaskStatus.New;
            workerTask.Active = true;
            workerTask.DueDateTime = DateTime.Now;
            workerTask.TakenTimeoutPeriodInSeconds = Common.Configuration.ApplicationSettings.OcrAsyncProcessingTimeoutInSecs;
            // The whole config, including the DocumentId set by PerformAsync, is stored as XML in
            // the task's data.
            workerTask.DataXML = Common.Xml.XmlConverter.ConvertToXml(documentConfig);

            RepositoryFactory.CreateServerRepository().AddWorkerTask(workerTask, false);
            return taskId;
        }
    }

}
