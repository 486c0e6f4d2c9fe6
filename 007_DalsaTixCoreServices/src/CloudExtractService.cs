/*
 * Exposes the cloud extraction operations of a service class: issuing a per-license client secret,
 * extracting fields from a submitted document, listing document types with their fields, and
 * deleting a stored secret. Each operation builds its own CloudExtractHelper, CloudExtractReader
 * or CloudExtractWriter, so the class keeps no state between calls. GenerateSecret is the step
 * that stores or refreshes the license row and its ClientSecret, and ExtractDocument reads that
 * same row back to check the request. Every public method wraps its work in a try block whose
 * catch hands the exception to LogAndThrowError, which logs it and rethrows it as a fault.
 */
using System;
using System.ServiceModel.Activation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.CloudExtract;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using System.Threading.Tasks;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Runs as a service that allows ASP.NET compatibility mode without requiring it, and picks up
    /// shared behavior from DefaultServiceBehavior.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CloudExtractService : DefaultServiceBehavior, ICloudExtractService
    {
        /// <summary>
        /// Decrypts the license data with the serial number, validates the license and its UTC
        /// timestamp, and then returns a client secret. If no row exists for the decrypted serial
        /// number, a new secret comes from the writer. Otherwise the stored secret is reused and
        /// the row's machine id or last-accessed time is refreshed. On any failure the method does
        /// not return, because LogAndThrowError throws.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is for logging")]
        public string GenerateSecret(string encryptedCustomerLicenseData, string licenseSerialNumber)
        {
            // Stays empty only until one of the two branches assigns it; a failed call never
            // reaches the return.
            string secret = string.Empty;
            try
            {
                // These checks run inside the try, so a missing argument is logged and surfaced as
                // a fault like any other error.
                ArgumentValidator.ValidateListForNotNullOrEmpty("customerLicenseData", encryptedCustomerLicenseData);
                ArgumentValidator.ValidateListForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

                Logger.LogMessage("Generate Secret() >> Decrypt customer license data.", LogCategory.Plugin);
                CloudExtractHelper cloudExtractHelper = new CloudExtractHelper();
                CustomerLicenseData customerLicenseDataObj = cloudExtractHelper.DecryptCustomerLicenseData(encryptedCustomerLicenseData, licenseSerialNumber);

                Logger.LogMessage("Generate Secret() >>  Check whether the provided license is valid or not.", LogCategory.Plugin);
                cloudExtractHelper.ValidateLicense(customerLicenseDataObj);

                Logger.LogMessage("Generate Secret() >>  If entry exists, then validate for replay attack.", LogCategory.Plugin);
                // The timestamp is checked before the database lookup, so a rejected timestamp
                // leaves the stored row untouched.
                cloudExtractHelper.ValidateTimestamp(customerLicenseDataObj.UtcTimestamp);

                Logger.LogMessage("Generate Secret() >>  If valid, then check if any corresponding entry exists in db and get the details.", LogCategory.Plugin);
                CloudExtractWriter cloudExtractWriter = new CloudExtractWriter();
                CloudExtractReader cloudExtractReader = new CloudExtractReader();
                // The lookup uses the serial number taken from the decrypted data, not the
                // licenseSerialNumber argument.
                CustomerLicenseData customerLicenseData = cloudExtractReader.GetCustomerLicenseData(customerLicenseDataObj.SerialNumber, true);
                if (customerLicenseData == null)
                {
                    Logger.LogMessage("Generate Secret() >>  Generate secret, as the entry is not there in db.", LogCategory.Plugin);
                    secret = cloudExtractWriter.GenerateSecret(customerLicenseDataObj);
                    Logger.LogMessage("Generate Secret() >>  Generated the secret successfully.", LogCategory.Plugin);
                }
                else
                {
                    Logger.LogMessage("Generate Secret() >> Update the client secret to db starts.", LogCategory.Plugin);
                    // The comparison ignores case, so "ABC1" and "abc1" count as the same machine
                    // and only the last-accessed time is touched.
                    if (!customerLicenseData.MachineId.Equals(customerLicenseDataObj.MachineId, StringComparison.OrdinalIgnoreCase))
                    {
                        cloudExtractWriter.UpdateMachineId(customerLicenseData.SerialNumber, customerLicenseDataObj.MachineId);
                        Logger.LogMessage("Generate Secret() >> UpdateMachineId called to update machine id from  {0} to {1}.", customerLicenseData.SerialNumber, customerLicenseDataObj.MachineId);
                    }
                    else
                    {
                        cloudExtractWriter.UpdateLastAccessedTime(customerLicenseData.SerialNumber);
                        Logger.LogMessage("Generate Secret() >> UpdateLastAccessedTime called.", LogCategory.Plugin);
                    }

                    // Both update branches return the secret already stored for the license rather
                    // than a new one.
                    secret = customerLicenseData.ClientSecret;
                    Logger.LogMessage("Generate Secret() >> Updated the client secret to db successfully.", LogCategory.Plugin);
                }
            }
            catch (Exception ex)
            {
                // LogAndThrowError always throws, so the return below runs only when the try block
                // completes.
                this.LogAndThrowError("Error while generating secret: ", ex);
            }

            return secret;
        }

        /// <summary>
        /// Performs one synchronous extraction. It checks the request against the license row's
        /// stored client secret, checks the machine id unless the serial starts with "AA", and
        /// checks the timestamp. It then resolves the document type, builds a runtime document,
        /// runs a job for the requested fields and records the usage. The returned collection holds
        /// whatever CreateJob produced.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should catch all errors")]
        public RuntimeField2Collection ExtractDocument(ExtractDocumentDetails extractDocumentDetails, string formDataMultipart, string hashedExtractDocumentInputDataMultipart)
        {
            // Replaced by the CreateJob result on success; a failure throws instead of returning
            // this empty collection.
            RuntimeField2Collection extractedFields = new RuntimeField2Collection();
            CloudExtractHelper cloudExtractHelper = new CloudExtractHelper();
            // This check and the log line after it sit outside the try, so their failures bypass
            // LogAndThrowError and are not turned into a fault here.
            ArgumentValidator.ValidateForNotNull("extractDocumentDetails", extractDocumentDetails);
            Logger.LogMessage("Extract Document() core service >> Performing Extracion for  document type name {0} Starts", extractDocumentDetails.DocumentTypeName);
            try
            {
                CloudExtractReader cloudExtractReader = new CloudExtractReader();
                // Passes false where GenerateSecret passes true for the same reader call.
                CustomerLicenseData customerLicenseData = cloudExtractReader.GetCustomerLicenseData(extractDocumentDetails.SerialNumber, false);
                // The stored client secret is checked together with the raw multipart form data
                // and its hashed counterpart before any other work is done.
                cloudExtractHelper.ValidateIfMatchTwoHeader(extractDocumentDetails.SerialNumber, customerLicenseData.ClientSecret, formDataMultipart, hashedExtractDocumentInputDataMultipart);

                // The prefix test ignores case, so "aa1234" also skips the machine-id comparison,
                // while any other serial is checked against the machine id stored for the license.
                if (!extractDocumentDetails.SerialNumber.StartsWith("AA", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.LogMessage("Extract Document() core service >> Validate machine id {0} ", extractDocumentDetails.MachineId);
                    cloudExtractHelper.ValidateMachineId(extractDocumentDetails.SerialNumber, customerLicenseData.MachineId, extractDocumentDetails.MachineId);
                }
                else
                {
                    Logger.LogMessage("Extract Document() core service >> Bypassing machine id validation for serial number starting with 'AA'", LogCategory.Plugin);
                }

                // Checks the request timestamp and, in the same call, updates the license's last
                // access time.
                cloudExtractHelper.ValidateTimestampAndUpdateLastAccessTime(extractDocumentDetails.SerialNumber, extractDocumentDetails.UtcTimestamp);

                // Fire and forget the document storage operation to blob storage.
                Task.Run(() => cloudExtractHelper.CreateCopyOfDocumentToBlobStorage(extractDocumentDetails, extractDocumentDetails.DocumentTypeName));

                // The resolved id is written back onto extractDocumentDetails before that object
                // is passed to CreateRuntimeDocument, so this step must stay ahead of it.
                extractDocumentDetails.DocumentTypeId = cloudExtractHelper.GetDocumentTypeId(extractDocumentDetails.DocumentTypeName, extractDocumentDetails.AdvancedPremium);
                Logger.LogMessage("Extract Document() core service >> Get document type id {0} completed.", extractDocumentDetails.DocumentTypeId);

                Logger.LogMessage("Extract Document() core service >> Construct the runtime document to create job..", LogCategory.Plugin);
                var runtimeDocument = cloudExtractHelper.CreateRuntimeDocument(extractDocumentDetails);

                Logger.LogMessage("Extract Document() core service >> Call to create job starts.", LogCategory.Plugin);
                extractedFields = cloudExtractHelper.CreateJob(runtimeDocument, extractDocumentDetails.FieldsToExtract);
                Logger.LogMessage("Extract Document() core service >> Created the job successfully.", LogCategory.Plugin);

                Logger.LogMessage("Extract Document() core service >> Records {0} and {1} to log.", extractDocumentDetails.DocumentTypeName, extractDocumentDetails.SerialNumber);

                // Usage is recorded only after CreateJob returns, so a failed job leaves no log
                // entry.
                new CloudExtractWriter().RecordToLog(extractDocumentDetails.SerialNumber, extractDocumentDetails.DocumentTypeName);
            }
            catch (Exception ex)
            {
                // Throws, so the closing log line and the return run only after a successful
                // extraction.
                LogAndThrowError("Error while extracting document synchronously: ", ex);
            }

            Logger.LogMessage("Extract Document() core service >> Performing Extracion for  document type {0} Ends", extractDocumentDetails.DocumentTypeName);
            return extractedFields;
        }

        /// <summary>
        /// Returns the document types and their fields for a valid license serial number, passing
        /// the advancedPremium flag to the reader. On a blank serial or a failed license check,
        /// nothing is read and a fault is thrown.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should catch all errors")]
        public DocumentTypeInfoCollection GetDocumentTypesAndFields(string licenseSerialNumber, bool advancedPremium)
        {
            DocumentTypeInfoCollection documentTypes = new DocumentTypeInfoCollection();
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("licenseSerialNumber", licenseSerialNumber);

                Logger.LogMessage("Get Document Types And Fields() >>  Check whether the provided license is valid or not.", LogCategory.Plugin);
                CloudExtractHelper cloudExtractHelper = new CloudExtractHelper();
                // The license check runs before any data is read, so an invalid serial never
                // reaches the reader.
                cloudExtractHelper.ValidateLicenseSerialNumber(licenseSerialNumber);

                Logger.LogMessage("Get Document Types And Fields() >>  get the document types and fields from reader.", LogCategory.Plugin);
                CloudExtractReader cloudExtractReader = new CloudExtractReader();
                documentTypes = cloudExtractReader.GetDocumentTypesAndFields(advancedPremium);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error while getting DocumentTypesAndFields: ", ex);
            }

            return documentTypes;
        }

        /// <summary>
        /// Removes the stored secret for a serial number after checking the system admin API key.
        /// Validation and deletion both run inside the try, so either failure is logged and
        /// rethrown as a fault.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        public void DeleteSecret(string adminAPIKey, string licenseSerialNumber)
        {
            // Runs before validation, so a null or blank serial number is still logged.
            Logger.LogMessage("Delete Secret() >> Deleting Secret for {0}", licenseSerialNumber, LogCategory.Plugin);

            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("licenseSerialNumber", licenseSerialNumber);

                // The admin key check is done by the CloudOCR reader, and it must pass before the
                // writer deletes anything.
                new CloudOCRReader().ValidateSystemAdminAPIKey(adminAPIKey);
                CloudExtractWriter cloudExtractWriter = new CloudExtractWriter();
                cloudExtractWriter.DeleteSecret(licenseSerialNumber);
            }
            catch (Exception ex)
            {
                this.LogAndThrowError("Error while deleting secret: ", ex);
            }
        }

        /// <summary>
        /// Logs the message and the exception, then throws the fault built by
        /// ExceptionHandler.ProcessExceptionAsFault with faultServerException set to true. Because
        /// it never returns normally, code after each caller's catch block runs only on success.
        /// </summary>
        private void LogAndThrowError(string msg, Exception ex)
        {
            Logger.LogErrorMessage(msg, ex);
            throw ExceptionHandler.ProcessExceptionAsFault(ex, faultServerException: true);
        }
    }
}
