using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Azure.Common.Storage;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Galtarix.SAL.Client;
using Galtarix.Licensing.Activation;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.CloudExtract
{
    /// <summary>
    /// Helper class will do the necessary logic for capture and cloud extract events.
    /// </summary>
    public class CloudExtractHelper
    {
        /// <summary>
        /// This method will take runtime document and fields to extract and call cloud extract to create and a job created.
        /// </summary>
        /// <param name="runtimeDocument">Runtime document having images, OCR data.</param>
        /// <param name="fieldsToExtract">Fields to be extracted.</param>
        /// <returns>RuntimeField2Collection</returns>
        public RuntimeField2Collection CreateJob(RuntimeDocument runtimeDocument, string fieldsToExtract)
        {
            // Only the document is checked here; a null fieldsToExtract still goes through as the
            // value of the FIELDS2EXTRACT variable.
            ArgumentValidator.ValidateForNotNull("runtimeDocument", runtimeDocument);

            RuntimeField2Collection runtimeField2Collection = new RuntimeField2Collection();

            // The factory is disposed when the block ends, so the channel from it must not be used
            // after the call returns.
            using (CoreServiceChannelFactory<Model.Interfaces.Services.IJobService> jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                Model.Interfaces.Services.IJobService jobService = jobChannelFactory.CreateChannel();
                ProcessIdentity processIdentity = new ProcessIdentity { Id = "3E693E65113AE38A16FAA840A7D02401" };
                // The document travels with the request, so the job runs synchronously and its
                // extracted fields come back in the reply.
                ProcessWithDocumentsInitialization processInitialization = new ProcessWithDocumentsInitialization
                {
                    InputVariables = CreateInitializationJobVariables(fieldsToExtract)
                };
                processInitialization.Documents.Add(runtimeDocument);
                processInitialization.CloudOCRMode = CloudOCRMode.Full;
                // Nothing is kept on the server after the call; the only result the caller gets is
                // the returned field collection.
                processInitialization.StoreFolderAndDocuments = false;
                // The reply is cast to SyncJobWithDocument; a reply of any other type throws
                // InvalidCastException instead of returning an empty collection.
                runtimeField2Collection = ((SyncJobWithDocument)jobService.CreateJobSyncWithDocuments(GlobalSettings.SystemSessionId, processIdentity, processInitialization, null, DataFormat.Object)).ReturnedDocumentField.ReturnedDocumentFields;
            }

            return runtimeField2Collection;
        }

        /// <summary>
        /// This method will get the registered document types in the server
        /// </summary>
        /// <param name="documentTypeName">document type name</param>
        /// <param name="allowPremiumTypes">bool value indicating premium document types extraction or not</param>
        /// <returns>list of registered document types</returns>
        public string GetDocumentTypeId(string documentTypeName, bool allowPremiumTypes)
        {
            // Only the name is checked; allowPremiumTypes applies only once a document type has
            // been found.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeName", documentTypeName);

            CaptureProjectReader captureReader = new CaptureProjectReader();
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();

            // The classification groups are looked up inside this one fixed category and searched
            // in the order the reader returns them.
            ClassificationGroupFilter classificationGroupFilter = new ClassificationGroupFilter { Category = new CategoryIdentity { Id = "255F970A8320498B9B8EED08B316F01A" } };

            // Get the Document Type Identity Map from Configuration
            foreach (ClassificationGroupSummary classificationGroup in captureConfigurationReader.GetClassificationGroups(classificationGroupFilter))
            {
                try
                {
                    // The first group that knows the name wins, so a name that exists in more than
                    // one group resolves to the earliest match.
                    DocumentTypeIdentity documentTypeIdentity = captureReader.GetDocumentTypeIdentity(classificationGroup.Identity, documentTypeName);

                    // This check comes after the lookup, so a name that is not found still reports
                    // DocumentTypeNotFound rather than the premium error.
                    if (!allowPremiumTypes)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.PremiumDocumentTypesExtractionNotAllowed);
                    }

                    return documentTypeIdentity.Id;
                }
                catch (UserException exception)
                {
                    // DocumentTypeNotFound only means "try the next group"; every other user
                    // error, including the premium one thrown above, is rethrown as is.
                    if (exception.ErrorCode != ErrorCode.DocumentTypeNotFound)
                    {
                        throw;
                    }
                }
            }

            // When no group in the category matches, a single fixed classification group is tried
            // last; a miss here is not caught and goes to the caller.
            ClassificationGroupIdentity classificationGroupIdentity = new ClassificationGroupIdentity
            {
                Id = "1A95D1439EC27A37086BFD14DC6BCF06"
            };

            DocumentTypeIdentity documentTypeId = captureReader.GetDocumentTypeIdentity(classificationGroupIdentity, documentTypeName);

            // Whichever group finds the name, a false allowPremiumTypes always ends in
            // PremiumDocumentTypesExtractionNotAllowed.
            if (!allowPremiumTypes)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PremiumDocumentTypesExtractionNotAllowed);
            }

            return documentTypeId.Id;
        }

        /// <summary>
        ///  This method will take extract document details and creates a runtime document
        /// </summary>
        /// <param name="extractDocumentDetails">extract document details</param>
        /// <returns>RuntimeDocument</returns>
        public RuntimeDocument CreateRuntimeDocument(ExtractDocumentDetails extractDocumentDetails)
        {
            ArgumentValidator.ValidateForNotNull("extractDocumentDetails", extractDocumentDetails);

            // Full-text OCR is left out of the result, while every field and the extract server
            // results are asked for.
            RuntimeDocument runtimeDocument = new RuntimeDocument
            {
                DocumentTypeId = extractDocumentDetails.DocumentTypeId,
                ReturnFullTextOcr = false,
                ReturnAllFields = true,
                ReturnExtractServerResults = true
            };

            // Pages are added in the order of the collection, so page order in the request is the
            // page order of the document.
            foreach (PageOCRData pageOCRData in extractDocumentDetails.PageOCRDataCollection)
            {
                runtimeDocument.PageDataList.Add(CreatePageData(pageOCRData));
            }

            return runtimeDocument;
        }

        /// <summary>
        /// This method will
        /// 1) Create a zip file which will contain (A) Original Image (Color, Grayscale or Binary) (B) Auto Rotated (Color, Grayscale or Binary) (C) Text Extracted OCR XML
        /// 2) Upload the archived zip file to our Azure blob storage
        /// 3) Store this for every call of CreateJob() call if the folder of the document type holds fewer than 100 zip files
        /// </summary>
        /// <param name="extractDocumentDetails">extract document details</param>
        /// <param name="documentTypeName">document type name</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should catch all errors")]
        public void CreateCopyOfDocumentToBlobStorage(ExtractDocumentDetails extractDocumentDetails, string documentTypeName)
        {
            ArgumentValidator.ValidateForNotNull("extractDocumentDetails", extractDocumentDetails);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeName", documentTypeName);

            // Collecting samples must never fail the extraction, so every error below is logged
            // and handed to ProcessException instead of being thrown.
            try
            {
                // Sampling runs only when the caller allows it and both the connection string and
                // the container name are set.
                if (!extractDocumentDetails.DisableCollection && !string.IsNullOrEmpty(ApplicationSettings.CloudExtractSampleBlobStorageConnectionString) && !string.IsNullOrEmpty(ApplicationSettings.CloudExtractSampleBlobStorageContainerName))
                {
                    Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> Started to create the copy of the files.");

                    BlobStorageHelper blobStorageHelper = new BlobStorageHelper(ApplicationSettings.CloudExtractSampleBlobStorageConnectionString, ApplicationSettings.CloudExtractSampleBlobStorageContainerName);

                    if (blobStorageHelper.ValidateStorageAccount())
                    {
                        // A Stop.txt blob in the document type folder turns off collection for
                        // that type without any change to the configuration.
                        if (DoesStopFileExist(documentTypeName, blobStorageHelper))
                        {
                            Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> Stop.txt exists.");

                            // Stops all document type collection
                            return;
                        }

                        // The count is read before the upload, so requests running at the same
                        // time can each see 99 and push the folder past 100.
                        if (DoesDocumentTypeBlobHaveZipFilesLessThanHundred(documentTypeName, blobStorageHelper))
                        {
                            // A fresh upper-case GUID names each sample, so uploads never
                            // overwrite one another.
                            string image = Guid.NewGuid().ToString().ToUpperInvariant() + ".zip";

                            using (Stream stream = CreatePageImageFileStream(extractDocumentDetails.PageOCRDataCollection))
                            {
                                blobStorageHelper.UploadBlob(documentTypeName + "/" + image, stream);
                            }

                            Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> Created the copy of the file '" + image + "' successfully in the folder '" + documentTypeName + "'.");
                        }
                        else
                        {
                            Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> There are more than hundred files in the folder '" + documentTypeName + "'.");
                        }
                    }
                    else
                    {
                        Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> Invalid blob storage account details.");
                    }
                }
                else
                {
                    // If the caller turned collection off, the method ends quietly; only missing
                    // storage settings are reported.
                    if (!extractDocumentDetails.DisableCollection)
                    {
                        if (string.IsNullOrEmpty(ApplicationSettings.CloudExtractSampleBlobStorageConnectionString) || string.IsNullOrEmpty(ApplicationSettings.CloudExtractSampleBlobStorageContainerName))
                        {
                            Logger.LogMessage("CreateCopyOfDocumentToBlobStorage() >> Either CloudExtractSampleBlobStorageConnectionString or CloudExtractSampleBlobStorageContainerName are not specified in config.");
                            // The missing-setting error is passed to ProcessException here rather
                            // than thrown, so extraction still goes on.
                            ExceptionHandler.ProcessException(new UserException(ErrorStrings.GetErrorString(ErrorCode.BlobStorageInfoNotProvided)));
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                Logger.LogErrorMessage("CreateCopyOfDocumentToBlobStorage() >> Exception occurred while creating the copy of the file.", exception);
                ExceptionHandler.ProcessException(exception);
            }
        }

        /// <summary>
        /// This method will decrypt the encrypted customer license data information.
        /// </summary>
        /// <param name="customerLicenseData">encrypted customer license data</param>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <returns>customer license data</returns>
        public CustomerLicenseData DecryptCustomerLicenseData(string customerLicenseData, string licenseSerialNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("customerLicenseData", customerLicenseData);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

            try
            {
                // The hex form of the serial number is passed to the decrypt call with the key, so
                // the same serial number must be given as when the data was encrypted.
                return JsonConverter.ConvertFromJson<CustomerLicenseData>(CryptoHelper.Decrypt(customerLicenseData, ConvertSerialNumberToHexString(licenseSerialNumber), "<ENCRYPTION_KEY>"));
            }
            catch (System.Exception exception)
            {
                // Any failure, from decryption or from the JSON conversion, reaches the caller
                // only as ErrorDecryptingLicenseData with the cause attached.
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorDecryptingLicenseData, exception);
            }
        }

        /// <summary>
        /// This method will validate registered license serial number.
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is for logging.")]
        public void ValidateLicenseSerialNumber(string licenseSerialNumber)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

            Logger.LogMessage("Validate License Serial Number() >> Validate License Serial Number Starts.");
            CloudExtractReader cloudExtractReader = new CloudExtractReader();

            if (!cloudExtractReader.DoesLicenseSerialNumberExist(licenseSerialNumber))
            {
                Logger.LogMessage("Validate License Serial Number() >> Throw license serial number not found error.");

                // A serial number that is not found is reported as a customer hash check failure.
                throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractServerCustomerHashCheckFailure);
            }

            Logger.LogMessage("Validate License Serial Number() >> Validate License Serial Number Ends.");
        }

        /// <summary>
        /// This method will validate the registered machine id.
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <param name="actualMachineId">actual machine id</param>
        /// <param name="searchMachineId">search machine id</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is for logging.")]
        public void ValidateMachineId(string licenseSerialNumber, string actualMachineId, string searchMachineId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("actualMachineId", actualMachineId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("searchMachineId", searchMachineId);

            Logger.LogMessage("Validate Machine id() >> Validate Machine Id Starts.");

            // Machine ids are compared ordinally and without regard to case.
            if (!actualMachineId.Equals(searchMachineId, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogMessage("Validate Machine id() >> Throw license details are invalid error.");

                throw ExceptionHandler.CreateUserException(ErrorCode.LicenseDetailsAreInvalid);
            }

            Logger.LogMessage("Validate Machine id() >> Validate Machine Id Ends.");
        }

        /// <summary>
        /// This method will validate if match two header data.
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <param name="clientSecret">client secret from database</param>
        /// <param name="formDataMultipart">FORM-Data multipart body</param>
        /// <param name="hashedExtractDocumentInputDataMultipart">if match two header for multipart body</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public void ValidateIfMatchTwoHeader(string licenseSerialNumber, string clientSecret, string formDataMultipart, string hashedExtractDocumentInputDataMultipart)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formDataMultipart", formDataMultipart);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("hashedExtractDocumentInputDataMultipart", hashedExtractDocumentInputDataMultipart);

            Logger.LogMessage("Validate If Match Two Header() >> Validation of If Match Two Header Starts.");

            // Only the part of the body up to the end of the second boundary marker is hashed,
            // which covers the serialNumber part and not the document data after it.
            string value = ConstructExtractDocumentInputDataMultiPartFormData(formDataMultipart);

            // clientSecret is not checked above, so a null or empty secret goes straight to the
            // hash generator.
            string hashedData = new ScryptHashGenerator().GenerateHash(value, clientSecret, "<ENCRYPTION_KEY>");

            // The hash sent by the client is compared without regard to case, so upper- or
            // lower-case hex both match.
            if (!hashedExtractDocumentInputDataMultipart.Equals(hashedData, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogMessage("Validate If Match Two Header() >> Throw Invalid If Match Two Header error.");

                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidIfMatchHeaderTwo);
            }

            Logger.LogMessage("Validate If Match Two Header() >> Validation of If Match Two Header Ends.");
        }

        /// <summary>
        /// This method will validate if we get valid data from Licensing Service during validating licence serial number and machine id(local DE)
        /// </summary>
        /// <param name="customerLicenseData">customer license data</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ValidateLicense(CustomerLicenseData customerLicenseData)
        {
            ArgumentValidator.ValidateForNotNull("customerLicenseData", customerLicenseData);

            // With license validation switched off in the settings, this method accepts every
            // license.
            if (ApplicationSettings.CloudExtractShouldValidateLicense)
            {
                // Three retries, with 1000 ms between them, are set on the activator before either
                // call below.
                SALicAutoActivator licensingService = new SALicAutoActivator
                {
                    Retries = 3,
                    TimeBetweenRetries = 1000
                };

                try
                {
                    // A failed online activation is not final; the fallback below gets its chance,
                    // and only when both fail does the caller see an error.
                    licensingService.RequestActivationCode2(customerLicenseData.SerialNumber, customerLicenseData.ProductCode, customerLicenseData.MachineId, false, new Version(customerLicenseData.ServerVersion));
                }
                catch (System.Exception)
                {
                    try
                    {
                        licensingService.ValidateWithTemp(customerLicenseData.SerialNumber, customerLicenseData.ProductCode, customerLicenseData.MachineId);
                    }
                    catch (System.Exception exception2)
                    {
                        // Only the fallback's exception is kept as the cause; the first failure is
                        // dropped.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CloudextractServerProductActivationCheckFailure, exception2);
                    }
                }
            }
        }

        /// <summary>
        /// This method will validate the timestamp and update the last access time in database.
        /// </summary>
        /// /// <param name="licenseSerialNumber">license serial number</param>
        /// <param name="clientUtcTimestamp">timestamp</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is for logging")]
        public void ValidateTimestampAndUpdateLastAccessTime(string licenseSerialNumber, DateTime clientUtcTimestamp)
        {
            // DateTime is a value type, so this null check always passes.
            ArgumentValidator.ValidateForNotNull("clientUtcTimestamp", clientUtcTimestamp);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

            // The timestamp is checked first, so a stale request never updates the last access
            // time.
            ValidateTimestamp(clientUtcTimestamp);

            Logger.LogMessage("Validate Timestamp And Update Last Access Time() >> Update the timestamp to db starts.");
            CloudExtractWriter cloudExtractWriter = new CloudExtractWriter();
            cloudExtractWriter.UpdateLastAccessedTime(licenseSerialNumber);
            Logger.LogMessage("Validate Timestamp() >> Updated the timestamp to db successfully.");
        }

        /// <summary>
        /// This method will validate the timestamp
        /// </summary>
        /// <param name="clientUtcTimestamp">timestamp</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is for logging")]
        public void ValidateTimestamp(DateTime clientUtcTimestamp)
        {
            ArgumentValidator.ValidateForNotNull("clientUtcTimestamp", clientUtcTimestamp);

            Logger.LogMessage("Validate Timestamp() >> Validate Timestamp Method ");

            // Only old timestamps are rejected; one set in the future always passes. For example,
            // with a lifetime of 300 seconds a stamp of 12:00:00 is accepted until 12:05:00 UTC.
            if (clientUtcTimestamp.AddSeconds(ApplicationSettings.CloudExtractTimestampLifetimeInSeconds) < DateTime.UtcNow)
            {
                Logger.LogMessage("Validate Timestamp() >> Throw access denied error for replay request.");

                throw ExceptionHandler.CreateUserException(ErrorCode.RequestRejectedDueToReplayOrInAdequateSecurity);
            }
        }

        /// <summary>
        /// This method will convert the serial number into a hex string
        /// </summary>
        /// <param name="licenseSerialNumber">license serial number</param>
        /// <returns>hexadecimal serial number</returns>
        public string ConvertSerialNumberToHexString(string licenseSerialNumber)
        {
            // Encoding.Default is the machine's ANSI code page, so non-ASCII serial numbers can
            // give different bytes on servers with different code pages.
            return CryptoHelper.ConvertByteArrayToHexString(System.Text.Encoding.Default.GetBytes(licenseSerialNumber));
        }

        /// <summary>
        /// This method will check if there are fewer than 100 zip files in the folder of the document type.
        /// </summary>
        /// <param name="documentTypeName">document type name</param>
        /// <param name="blobStorageHelper">blob storage helper</param>
        /// <returns>True if there are fewer than 100 zip files in the folder of document type; otherwise, false</returns>
        private bool DoesDocumentTypeBlobHaveZipFilesLessThanHundred(string documentTypeName, BlobStorageHelper blobStorageHelper)
        {
            // The limit is 100 zip files, not counting other blobs, so the folder takes new
            // uploads only while it holds 0 to 99 zips.
            return blobStorageHelper.GetFilesOfTypeCountInFolder(documentTypeName, ".zip") < 100;
        }

        /// <summary>
        /// This method will check if Stop.txt file is present or not.
        /// </summary>
        /// <param name="documentTypeName">document type name</param>
        /// <param name="blobStorageHelper">blob storage helper</param>
        /// <returns>True if Stop.txt exists; otherwise, false</returns>
        private bool DoesStopFileExist(string documentTypeName, BlobStorageHelper blobStorageHelper)
        {
            // The marker is looked up per document type folder, so one Stop.txt stops collection
            // for that type alone.
            return blobStorageHelper.DoesBlobExist(documentTypeName + "/Stop.txt");
        }

        /// <summary>
        /// This method will create a zip file which will contain 3 things,
        /// (A) Original Image (Color, Grayscale or Binary)
        /// (B) Auto Rotated (Color, Grayscale or Binary)
        /// (C) Extracted OCR data
        /// </summary>
        /// <param name="pageOCRDataCollection">page ocr data collection</param>
        /// <returns>memory stream containing all page image and extracted ocr text as zip file type</returns>
        private MemoryStream CreatePageImageFileStream(PageOCRDataCollection pageOCRDataCollection)
        {
            PackageHelper packageHelper = new PackageHelper();

            string fileExtension = string.Empty;

            DocumentFileOptions options = new DocumentFileOptions();

            options.FileType = string.Empty;

            // The caller owns the returned stream and must dispose of it; it is rewound to
            // position 0 so that the upload reads from the start.
            MemoryStream stream = new MemoryStream();

            foreach (PageOCRData pageOCRData in pageOCRDataCollection)
            {
                // Each page's image goes into the same package stream under its file name; an
                // empty collection gives an empty stream.
                Stream fileStream = packageHelper.CreatePackageStreamFromByteStream(pageOCRData.FileName, pageOCRData.ImageData, stream, fileExtension);
                packageHelper.CopyStream(fileStream, stream);
            }

            stream.Position = 0;
            stream.Flush();

            return stream;
        }

        /// <summary>
        /// This method will form a page data object from page ocr data
        /// </summary>
        /// <param name="pageOCRData">page ocr data</param>
        /// <returns>PageData</returns>
        private PageData CreatePageData(PageOCRData pageOCRData)
        {
            return new PageData { Data = pageOCRData.ImageData, OCRData = pageOCRData.OCRData, MimeType = pageOCRData.MimeType };
        }

        /// <summary>
        /// This method will create fields which are to be extracted.
        /// </summary>
        /// <param name="fieldsToExtract">Fields to be extracted.</param>
        /// <returns>JobVariableCollection</returns>
        private JobVariableCollection CreateInitializationJobVariables(string fieldsToExtract)
        {
            JobVariableCollection variableCollection = new JobVariableCollection();
            variableCollection.Add(CreateJobVariable("FIELDS2EXTRACT", fieldsToExtract, VariableType.String));
            return variableCollection;
        }

        /// <summary>
        /// This method will create job variable object.
        /// </summary>
        /// <param name="variableId">variable Id</param>
        /// <param name="value">variable value</param>
        /// <param name="variableType">variable type</param>
        /// <returns>job variable</returns>
        private JobVariable CreateJobVariable(string variableId, object value, VariableType variableType)
        {
            return new JobVariable { Id = variableId, Value = value, VariableType = variableType };
        }

        /// <summary>
        /// This method will construct the client data to compare with the hashed data sent from client.
        /// </summary>
        /// <param name="formDataMultipart">Data to decode and do the sting hashing</param>
        /// <returns>client data to be hashed</returns>
        private string ConstructExtractDocumentInputDataMultiPartFormData(string formDataMultipart)
        {
            int secondIndex = GetSecondIndexOfCloudExtractBoundaryForMultipart(formDataMultipart);

            // The prefix ends just after the second boundary marker. For example, with firstIndex
            // 2 and secondIndex 105 it is characters 0 to 136, because the marker is 32 characters
            // long. If the second marker is missing, secondIndex is -1 and only the first 31
            // characters are used.
            return formDataMultipart.Substring(0, secondIndex + "FD21058E60F149828DE546386474CAD7".Length);
        }

        /// <summary>
        /// This method will get the second index of boundary for multipartform.
        /// </summary>
        /// <param name="formDataMultipart">Data to decode and do the sting hashing</param>
        /// <returns>index of 2nd boundary</returns>
        private int GetSecondIndexOfCloudExtractBoundaryForMultipart(string formDataMultipart)
        {
            // Ex: multipartFormRequest
            // --FD21058E60F149828DE546386474CAD7\r\nContent-Disposition: form-data; name=\"serialNumber\"\r\n\r\n456CDDC76C2C4d2FAB94EA6D779FF8DC\r\n--FD21058E60F149828DE546386474CAD7\r\nContent-Disposition: form-data; name=\"extractDocumentInputData\"\r\n\r\n{\"FilePath\":\"C:\\\\Downloads\\\\65 (2).jpg\",\"FieldsToExtract\":\"ToInvoice::TotalAmount AS TotalAmount,InvoiceNumber,DeliveryOrderNumber,PoNumber,VendorName,Date,ShipToAddress,DeliveryAddress,BillToAddress\",\"DocumentType\":\"Invoice\"}\r\n--FD21058E60F149828DE546386474CAD7--\r\n
            int firstIndex = formDataMultipart.IndexOf("FD21058E60F149828DE546386474CAD7", StringComparison.Ordinal);
            // The search starts one character after the first match, so the same marker cannot be
            // found twice. If the first search fails, firstIndex is -1 and this search starts at
            // 0.
            int secondIndex = formDataMultipart.IndexOf("FD21058E60F149828DE546386474CAD7", firstIndex + 1, StringComparison.Ordinal);

            return secondIndex;
        }
    }
}
