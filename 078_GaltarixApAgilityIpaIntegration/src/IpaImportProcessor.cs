/*
 * Imports one IPA document and starts its workflow. ImportInvoice runs the importer, reads the new
 * invoice id from the returned header, starts the AP case for that invoice and returns the id. The
 * importer and case runner are created lazily from the base class's ServiceContext unless injected
 * through the setters beforehand.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Diagnostics;
    using Galtarix.ApAgility.IpaIntegration.Ipa;
    using Galtarix.ApAgility.Workflow;

    public class IpaImportProcessor : ServiceProcessor
    {
        private IpaInvoiceImporter invoiceImporter;
        private ApCaseRunner caseRunner;

        public IpaImportProcessor(string sessionId)
            : base(sessionId)
        {
        }

        public int ImportInvoice(string documentId, string dateFormat, string activeFields)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Importing IPA invoice, documentId: " + documentId + ", dateFormat: " + dateFormat + "\n activeFields: " + activeFields);
            var invoice = this.DoImport(documentId, dateFormat, activeFields);
            // The importer must have written InvoiceId into the header; GetField<int> throws if it
            // is absent.
            var invoiceId = invoice.Header.GetField<int>("InvoiceId");
            TraceSource.TraceEvent(TraceEventType.Information, 0, "Import done, invoiceId=" + invoiceId);

            // Runs after the import, so if starting the case throws, the invoice already written
            // is not undone here and no id is returned.
            this.StartApCase(invoice);

            return invoiceId;
        }

        /// <summary>
        /// Takes effect for later calls; set it before the first import so the default importer is
        /// never built.
        /// </summary>
        public void SetImporter(IpaInvoiceImporter importer)
        {
            this.invoiceImporter = importer;
        }

        public void SetCaseRunner(ApCaseRunner runner)
        {
            this.caseRunner = runner;
        }

        private IpaInvoiceImporter Importer
        {
            get
            {
                return this.invoiceImporter ?? (this.invoiceImporter = new IpaInvoiceImporter(this.ServiceContext));
            }
        }

        private ApCaseRunner CaseRunner
        {
            get
            {
                return this.caseRunner ?? (this.caseRunner = new ApCaseRunner(this.ServiceContext));
            }
        }

        private IpaInvoice DoImport(string documentId, string dateFormat, string activeFields)
        {
            return this.Importer.ImportDocument(documentId, dateFormat, activeFields);
        }

        private void StartApCase(IpaInvoice invoice)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Starting AP case");
            this.CaseRunner.StartCase(invoice);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "AP case has started");
        }

        private static readonly TraceSource TraceSource = new System.Diagnostics.TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
