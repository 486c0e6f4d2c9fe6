/*
 * Builds the notification email subject and body for an invoice. GetMailSubjectAndBody requires an
 * existing invoice with a job ID and a business unit. It reads the single stored template, then
 * replaces its tags with invoice values, including the URL of the pending manual activity. The
 * template reader and URL builder are created from the service context on first use, unless the
 * setters supplied them earlier.
 */
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.ObjectModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Galtarix.ApAgility.Workflow
{
    /// <summary>
    /// Serialized as a data contract. It holds template text as read from the database, then the
    /// substituted text once FormatMessage has run on it.
    /// </summary>
    [DataContract]
    public class MailSubjectAndBody
    {
        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }
    }

    public class MailSubjectAndBodyProcessor : ServiceProcessor
    {
        private ActivityUrlBuilder activityUrlBuilder;
        private MailSubjectAndBodyReader mailSubjectAndBodyReader;

        public MailSubjectAndBodyProcessor(string sessionId) : base(sessionId)
        {
        }

        /// <summary>
        /// Verification failures throw AnalyticsException, and a missing template row throws
        /// ServiceException. The returned object is the one read from the database, changed in
        /// place by FormatMessage.
        /// </summary>
        public MailSubjectAndBody GetMailSubjectAndBody(int invoiceId)
        {
            var invoice = ReadInvoiceWorkflowData(invoiceId, true);
            VerifyInvoice(invoice, mustBeAlive: true, checkBusinessUnitSet: true, checkNotOnHold: false);
            MailSubjectAndBody mailSubjectAndBody = GetMailTemplates(invoice);
            if (mailSubjectAndBody == null)
            {
                throw new ServiceException("Email; notification configuration isn't specified");
            }
            FormatMessage(mailSubjectAndBody, invoice);
            return mailSubjectAndBody;
        }

        /// <summary>
        /// Replaces the lazily created builder; after this call, the builder given here is the one
        /// GetActivityUrl uses.
        /// </summary>
        public void SetActivityUrlBuilder(ActivityUrlBuilder urlBuilder)
        {
            this.activityUrlBuilder = urlBuilder;
        }

        public void SetMailSubjectAndBodyReader(MailSubjectAndBodyReader reader)
        {
            this.mailSubjectAndBodyReader = reader;
        }

        private ActivityUrlBuilder ActivityUrlBuilder
        {
            // Creates the builder from ServiceContext only on the first read and caches it.
            get => activityUrlBuilder != null ? activityUrlBuilder
                : (activityUrlBuilder = new ActivityUrlBuilder(ServiceContext));
        }

        private MailSubjectAndBodyReader MailSubjectAndBodyReader
        {
            get
            {
                return mailSubjectAndBodyReader ?? (mailSubjectAndBodyReader
                 = new MailSubjectAndBodyReader(ServiceContext.ApaConnectionProvider));
            }
        }

        /// <summary>
        /// Returns an empty string when no pending activity matches the invoice's unit, current
        /// state and job, so the URL tag expands to nothing.
        /// </summary>
        private string GetActivityUrl(InvoiceWorkflowData invoice)
        {
            string result = string.Empty;

            // Relies on the business-unit check in GetMailSubjectAndBody; if BusinessUnitId were
            // null, reading Value would throw InvalidOperationException.
            int unitId = invoice.BusinessUnitId.Value;
            LiveActivityInfo pendingActivity = FindPendingActivity(unitId, invoice.CurrentState, invoice.JobId);
            if (pendingActivity == null)
            {
                Trace.TraceInformation(string.Format("Manual activity ID for invoice {0},"
                    + " operation'{1}' not found", invoice.Id, invoice.CurrentState));
                return result;
            }

            Trace.TraceInformation(string.Format("Activity Parameter - jobId={0} nodeId={1},"
                + " epc={2} associatedFile={3}", pendingActivity.JobId, pendingActivity.NodeId,
                pendingActivity.EmbeddedProcessCount, pendingActivity.AssociatedFile));

            result = ActivityUrlBuilder.GetActivityUrl(pendingActivity);

            Trace.TraceInformation($"Activity URL: {result}");

            return result;
        }

        /// <summary>
        /// The reader query takes no arguments, so every invoice gets the same template; null comes
        /// back when the settings table has no row.
        /// </summary>
        private MailSubjectAndBody GetMailTemplates(InvoiceWorkflowData invoice)
        {
            MailSubjectAndBody mailSubjectAndBody = MailSubjectAndBodyReader.ReadMailSubjectAndBody();

            return mailSubjectAndBody;
        }

        private void FormatMessage(MailSubjectAndBody mailSubjectAndBody, InvoiceWorkflowData invoice)
        {
            // Each tag name maps to a getter on the invoice. Dates use the "d" short-date pattern
            // of the current culture, and missing dates give null. InvoiceURL is bound to
            // GetActivityUrl, so building the URL needs the activity lookup.
            var stringProcessor = new TaggedStringFormator<InvoiceWorkflowData>(
                new Dictionary<string, Func<InvoiceWorkflowData, object>>
                {
                { "InvoiceNumber", i => i.InvoiceNumber },
                { "InvoiceDate", i => i.InvoiceDate == null ? null : i.InvoiceDate.Value.ToString("d") },
                { "DueDate", i => i.DueDate == null ? null : i.DueDate.Value.ToString("d") },
                { "DiscountDueDate", i => i.DiscountDueDate == null ? null : i.DiscountDueDate.Value.ToString("d") },
                { "Total", i => i.Amount },
                { "VendorName", i => i.VendorName },
                { "InvoiceURL", GetActivityUrl }
                });

            // Subject and body are formatted with the same formatter and invoice, each overwriting
            // its template text.
            mailSubjectAndBody.Subject = stringProcessor.Format(mailSubjectAndBody.Subject, invoice);
            mailSubjectAndBody.Body = stringProcessor.Format(mailSubjectAndBody.Body, invoice);
        }
    }
}
