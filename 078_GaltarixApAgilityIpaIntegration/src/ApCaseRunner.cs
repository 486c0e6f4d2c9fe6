/*
 * Starts the AP workflow case for an imported invoice and links the case back to the invoice
 * record. StartCase reads the invoice id and builds a unique case reference from a template held
 * in a server variable, falling back to a built-in template. It then creates the case with the
 * invoice id as its only input variable and stores the returned case id against the invoice. The
 * reference generator and invoice accessor are created lazily from the shared ServiceContext
 * unless the setters inject them first.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Diagnostics;
    using Agility.Sdk.Model.Variables;
    using Galtarix.ApAgility.IpaIntegration.Ipa;
    using Galtarix.ApAgility.Model;
    using Galtarix.ApAgility.Model.Data;

    public class ApCaseRunner
    {
        private ServiceContext serviceContext;
        private CaseReferenceGenerator caseReferenceGenerator;
        private InvoiceDbAccessor invoiceAccessor;

        public ApCaseRunner(ServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
        }

        public virtual string StartCase(IpaInvoice invoice)
        {
            // GetField<int> unboxes the stored value, so a header without InvoiceId throws instead
            // of yielding zero.
            var invoiceId = invoice.Header.GetField<int>("InvoiceId");
            var caseReference = this.GetCaseReference(invoice);

            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "AP case reference: " + caseReference + " for invoice " + invoiceId);

            var inputData = new InputVariableCollection()
            {
                new InputVariable()
                {
                    Id = "INVOICEID",
                    Value = invoiceId,
                }

            };
            // The case reference must already exist for this call, and the case id it returns is
            // what gets written back below.
            var caseId = serviceContext.KtaContext.CreateNewCase("66207EA0F67C489FA60A22F6A69BF15F", caseReference, inputData);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "AP Case started. Case Id = " + caseId);

            // Runs only after the case exists, so if CreateNewCase throws, the invoice gets no job
            // id.
            this.InvoiceAccessor.UpdateJobId(invoiceId, caseId);
            return caseId;
        }

        /// <summary>
        /// Replaces the generator for later StartCase calls; without it, a default one is built
        /// from the ServiceContext on first use.
        /// </summary>
        public void SetReferenceGenerator(CaseReferenceGenerator generator)
        {
            this.caseReferenceGenerator = generator;
        }

        public void SetInvoiceAccessor(InvoiceDbAccessor accessor)
        {
            this.invoiceAccessor = accessor;
        }

        private CaseReferenceGenerator ReferenceGenerator
        {
            get
            {
                return this.caseReferenceGenerator ?? (this.caseReferenceGenerator = new CaseReferenceGenerator(this.serviceContext));
            }
        }


        private InvoiceDbAccessor InvoiceAccessor
        {
            get
            {
                return this.invoiceAccessor ?? (this.invoiceAccessor = new InvoiceDbAccessor(this.serviceContext.ApaConnectionProvider));
            }
        }

        private string GetCaseReference(IpaInvoice invoice)
        {
            var format = this.ReadCaseReferenceTemplate();

            var caseReference = this.ReferenceGenerator.GenerateCaseReference(format, invoice);
            return caseReference;
        }

        private string ReadCaseReferenceTemplate()
        {
            var defaultFormat = "Invoice - [Uuid]";

            var serverVariable = this.serviceContext.KtaContext.GetServerVariable("4BEA36B4977042BAA1AE3186823A355F", "APCASEREFERENCETEMPLATE");
            // A missing variable, a null value or an empty string all keep the default template,
            // which names the Uuid entry of the generator's tag map.
            if (!string.IsNullOrEmpty(serverVariable?.Value?.ToString()))
            {
                defaultFormat = serverVariable.Value.ToString();
            }

            return defaultFormat;
        }

        private static readonly TraceSource TraceSource = new System.Diagnostics.TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
