/*
 * Implements the integration web operations by handing each call to a workflow, import or export
 * component built from the caller's session ID and disposed when the call ends. Each method writes
 * a Verbose entry trace, runs its component inside a using block, and traces and returns the
 * result. Failures are traced through TraceException and then handled one of three ways. Most
 * methods throw a new Exception listing the inputs, UpdateJobPrioriryFromForm and
 * GenerateFormVariant return a failure value, and ConcatenateLineIds and UpdateFieldsConfig
 * rethrow the original. The shared trace source is the only state kept between calls.
 */
namespace Galtarix.ApAgility.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using Galtarix.ApAgility.ErpIntegration;
    using Galtarix.ApAgility.IpaIntegration;
    using Galtarix.ApAgility.Model;
    using Galtarix.ApAgility.Model.Data;
    using Galtarix.ApAgility.Model.ObjectModel;
    using Galtarix.ApAgility.Workflow;
    using Galtarix.ApAgility.Workflow.Export;

    public class IntegrationService : IIntegrationService
    {
        /// <summary>
        /// Every operation traces through this source, named "Galtarix.ApAgility.Services". Output
        /// appears only if that source is configured.
        /// </summary>
        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.Services");

        /// <summary>
        /// Returns the invoice ID that the import processor produces for the given document.
        /// activeFields appears in the failure message but not in the entry trace.
        /// </summary>
        public int ImportIpaInvoice(string sessionId, string documentId, string dateFormat, string activeFields)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "ImportIpaInvoice entry: documentId={0}, dateFormat={1}",
                    documentId,
                    dateFormat));

            try
            {
                // The processor is disposed on both the return path and the exception path, before
                // the catch block runs.
                using (var processor = new IpaImportProcessor(sessionId))
                {
                    var invoiceId = processor.ImportInvoice(documentId, dateFormat, activeFields);
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("Import done, invoiceId={0}", invoiceId));
                    return invoiceId;
                }
            }
            catch (Exception ex)
            {
                // The replacement exception is built from the inputs alone and has no inner
                // exception. The original type, message and stack reach only the trace written
                // next.
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified documentId = {0}, dateFormat = {1}, activeFields = {2}. Internal error occured.",
                            documentId,
                            dateFormat,
                            activeFields));
                TraceException("ImportIpaInvoice", ex);
                throw exception;
            }
        }

        /// <summary>
        /// The parameter order here is jobId then sessionId, the reverse of the other operations,
        /// so positional callers must match it.
        /// </summary>
        public void ImportFromErp(string jobId, string sessionId)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format("ImportFromErp entry: jobId={0}", jobId));

            try
            {
                // The ServiceContext opened from the session ID is lent to CsvImporter and closed
                // at the end of the block, so the importer must finish its work inside it.
                using (var context = new ServiceContext(sessionId))
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        "Service context is created");

                    var importer = new CsvImporter(context);
                    importer.ImportFromErp(jobId);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        "ImportFromErp: done");
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified jobId = {0}. Internal error occured.",
                            jobId));
                TraceException("ImportFromErp", ex);
                throw exception;
            }
        }

        public string ValidateInvoice(string sessionId, int invoiceId)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "ValidateInvoice entry: invoiceId={0}",
                    invoiceId));

            try
            {
                using (var context = new ServiceContext(sessionId))
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        "Service context is created");

                    // Validation options are read from the same validator first and then applied
                    // to the invoice under the fixed "Process" label. The returned string goes
                    // back to the caller unchanged.
                    var validator = new InvoiceValidation(context);
                    var validationOptions = validator.GetInvoiceValidationOptions();
                    var errors = validator.ValidateInvoice(invoiceId, "Process", validationOptions);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("ValidateInvoice done, errors: {0}", errors));

                    return errors;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified invoiceId = {0}. Internal error occured.",
                            invoiceId));
                TraceException("ValidateInvoice", ex);
                throw exception;
            }
        }

        public string ExportInvoice(string sessionId, int invoiceId)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "ExportInvoice entry: invoiceId={0}",
                    invoiceId));

            try
            {
                using (var context = new ServiceContext(sessionId))
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        "Service context is created");

                    var exportProcessor = new InvoiceExport(context);
                    // The string returned by the export is traced as errors and handed back to the
                    // caller as is.
                    var errors = exportProcessor.ExportInvoice(invoiceId);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("ExportInvoice done, errors: {0}", errors));

                    return errors;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified invoiceId = {0}. Internal error occured.",
                            invoiceId));
                TraceException("ExportInvoice", ex);
                throw exception;
            }
        }

        public string GetActivityUrl(string sessionId, int invoiceId, string operation)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format("GetActivityURL entry: invoiceId={0}, operation={1}", invoiceId, operation));           

            try
            {
                // The processor is built from the session ID alone; no ServiceContext is opened
                // here.
                using (var processor = new ActivityUrlProcessor(sessionId))
                {
                    var url = processor.GetActivityUrl(invoiceId, operation);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("GetActivityUrl done, url: {0}", url));

                    return url;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified invoiceId = {0}, operation = {1}. Internal error occured.",
                            invoiceId, operation));
                TraceException("GetActivityUrl", ex);
                throw exception;
            }
        }

        public MailSubjectAndBody GetNotificationMailSubjectAndBody(string sessionId, int invoiceId)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "GetNotificationMailSubjectAndBody entry: invoiceId={0}",
                    invoiceId));

            try
            {
                using (var mailSubjectAndBodyProcessor = new MailSubjectAndBodyProcessor(sessionId))
                {
                    var result = mailSubjectAndBodyProcessor.GetMailSubjectAndBody(invoiceId);

                    // The subject and body are written in full to the Verbose trace. result is
                    // dereferenced here, so a null from the processor would surface as the generic
                    // exception below.
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format(
                            "GetNotificationMailSubjectAndBody done, subject: {0}, body:\n{1}",
                            result.Subject,
                            result.Body));

                    return result;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified invoiceId = {0}. Internal error occured.",
                            invoiceId));
                TraceException("GetNotificationMailSubjectAndBody", ex);
                throw exception;
            }
        }

        /// <summary>
        /// Unlike most operations here, a processor failure does not throw. It comes back as a
        /// result with Success set to false and an ErrorMessage naming the job ID.
        /// </summary>
        public UpdateJobPriorityResult UpdateJobPrioriryFromForm(string sessionId, string jobId)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "UpdateJobPrioriryFromForm entry: jobId={0}",
                    jobId));

            UpdateJobPriorityResult result = null;

            try
            {
                using (var formActionProcessor = new FormActionProcessor(sessionId))
                {
                    result = formActionProcessor.UpdateJobPrioriry(jobId);
                }
            }
            catch (Exception ex)
            {               
                var errorMessage = string.Format("Unable to execute method with specified jobId = {0}. Internal error occured.", jobId);
                TraceException("UpdateJobPrioriryFromForm", ex);
                // The catch branch always assigns a non-null result, so the completion trace after
                // the try block can read it on the failure path.
                result = new UpdateJobPriorityResult { Success = false, ErrorMessage = errorMessage };
            }

            TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("UpdateJobPrioriryFromForm done, success: {0}, message: {1}", result.Success, result.ErrorMessage));

            return result;   
        }

        public ActivityDetails GetActivityDetailsFromForm(string sessionId, string jobId, int activityType)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "GetActivityDetailsFromForm entry: jobId={0}, activityType={1}",
                    jobId,
                    activityType));

            try
            {
                using (var formActionProcessor = new FormActionProcessor(sessionId))
                {
                    var activityDetails = formActionProcessor.GetActivityDetails(jobId, activityType);

                    // A null from the processor is not treated as an error. It is traced as a
                    // Warning and returned to the caller as null.
                    if (activityDetails != null)
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Verbose,
                            0,
                            string.Format("GetActivityDetailsFromForm done, activityName: {0}", activityDetails.ActivityName));
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Warning,
                            0,                            
                            "GetActivityDetailsFromForm returning null");
                    }

                    return activityDetails;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified jobId = {0}, activityType = {1}. Internal error occured.",
                            jobId,
                            activityType));
                TraceException("GetActivityDetailsFromForm", ex);
                throw exception;
            }
        }

        /// <summary>
        /// Returns the processor's answer for the job and activity type. A failure throws the
        /// generic exception that names both inputs.
        /// </summary>
        public bool IsJobActivityTaken(string sessionId, string jobId, int activityType)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "IsJobActivityTaken entry: jobId={0}, activityType={1}",
                    jobId,
                    activityType));

            try
            {
                using (var formActionProcessor = new FormActionProcessor(sessionId))
                {
                    var result = formActionProcessor.IsActivityTaken(jobId, activityType);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("UpdateJobPrioriryFromForm done, result: {0}", result));

                    return result;
                }
            }
            catch (Exception ex)
            {
                var exception =
                    new Exception(
                        string.Format(
                            "Unable to execute method with specified jobId = {0}, activityType = {1}. Internal error occured.",
                            jobId,
                            activityType));
                TraceException("IsJobActivityTaken", ex);
                throw exception;
            }
        }

        /// <summary>
        /// On failure, the error message is returned in place of the URL. Callers cannot tell the
        /// two apart by type and must inspect the text.
        /// </summary>
        public string GenerateFormVariant(string sessionId, int orgId, string formName)
        {
            TraceSource.TraceEvent(
               TraceEventType.Verbose,
               0,
               string.Format(
                   "GenerateFormVariant entry, orgId: {0}, formName: {1}",
                   orgId,
                   formName));

            try
            {
                using (var formActionProcessor = new FormActionProcessor(sessionId))
                {
                    var resultUrl = formActionProcessor.GenerateFormVariant(orgId, formName);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("GenerateFormVariant done, result: {0}", resultUrl));

                    return resultUrl;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("Unable to execute method with specified orgId = {0}, formName = {1}. Internal error occured.", orgId, formName);
                TraceException("GenerateFormVariant", ex);
                return errorMessage;
            }
        }

        public string ConcatenateLineIds(string[] lineIds)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                "ConcatenateLineIds entry");

            try
            {
                // The processor is built with a null session ID, so this is the only operation
                // that needs no session.
                using (var formActionProcessor = new FormActionProcessor(null))
                {
                    var resultStr = formActionProcessor.ConcatenateLineIds(lineIds);

                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        string.Format("ConcatenateLineIds done, result: {0}", resultStr));

                    return resultStr;
                }
            }
            catch (Exception ex)
            {                
                TraceException("ConcatenateLineIds", ex);
                // A bare throw rethrows the original exception with its stack intact, unlike the
                // new exceptions thrown by most other methods here.
                throw;
            }
        }

        /// <summary>
        /// Converts three parallel arrays into organization field settings, stores them for one
        /// organization and returns the count from the database accessor. If the lengths differ,
        /// itemsNumber stays 0 and 0 is returned without writing anything. A null fields object or
        /// array throws and is rethrown. Example: names [A, B, C], statuses [Mandatory, Visible,
        /// Hidden] and three captions give A visible and mandatory, B visible only, and C neither.
        /// </summary>
        public int UpdateFieldsConfig(string sessionId, int organizationId, FieldsConfig fields)
        {
            TraceSource.TraceEvent(
                TraceEventType.Verbose,
                0,
                string.Format(
                    "UpdateFieldsConfig entry, orgId: {0}",
                    organizationId));

            var result = 0;
            try
            {
                var names = fields.FieldNames;
                var statuses = fields.FieldStatus;
                var captions = fields.Captions;

                int itemsNumber = 0;
                // Equal lengths are required. With 3 names and 2 captions, nothing is processed,
                // rather than only the first 2.
                if (names.Length == captions.Length && names.Length == statuses.Length)
                {
                    itemsNumber = names.Length;
                }

                if (itemsNumber > 0)
                {
                    var orgFields = new List<OrganizationField>(itemsNumber);
                    for (int i = 0; i < itemsNumber; ++i)
                    {
                        // An entry with any null or empty part is skipped without error. The list
                        // may end up shorter than itemsNumber, or empty, and is still sent to the
                        // database.
                        if (!string.IsNullOrEmpty(names[i]) && !string.IsNullOrEmpty(statuses[i]) && !string.IsNullOrEmpty(captions[i]))
                        {
                            var name = names[i];
                            // Status strings compare case-sensitively, so "visible" in lower case
                            // counts as hidden.
                            var visible = statuses[i] == "Visible" || statuses[i] == "Mandatory";
                            var mandatory = statuses[i] == "Mandatory";
                            // Keeps at most 100 characters. A 150-character caption is stored as
                            // its first 100, and a 40-character one is stored unchanged.
                            var caption = captions[i].Substring(0, Math.Min(captions[i].Length, 100));

                            orgFields.Add(
                                new OrganizationField 
                                { 
                                    InvoiceFieldName = name,
                                    Visible = visible,
                                    Mandatory = mandatory,
                                    Caption = caption,
                                });
                        }
                    }

                    // The service context is opened only when there is at least one item, so
                    // mismatched or empty arrays never reach the database.
                    using (var context = new ServiceContext(sessionId))
                    {
                        var dbAccessor = new OrganizationFieldDbAccessor(context.ApaConnectionProvider);
                        result = dbAccessor.UpdateOrganizationFieldsConfig(
                            organizationId,
                            orgFields);

                        TraceSource.TraceEvent(
                            TraceEventType.Verbose,
                            0,
                            string.Format("UpdateFieldsConfig done, result: {0} fields has been updated", result));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceException("UpdateFieldsConfig", ex);
                throw;
            }

            // Returns 0 when no items were processed, and otherwise the accessor's result.
            return result;
        }
        /// <summary>
        /// Writes one Error event with the exception's full type name, message and stack trace.
        /// Inner exceptions are not expanded.
        /// </summary>
        private void TraceException(string methodName, Exception e)
        {
            TraceSource.TraceEvent(
                TraceEventType.Error,
                0,
                string.Format(
                    "Exception is caught in method '{0}', {1}: {2}\nCallStack:\n{3}",
                    methodName,
                    e.GetType().FullName,
                    e.Message,
                    e.StackTrace));
        }
    }
}
