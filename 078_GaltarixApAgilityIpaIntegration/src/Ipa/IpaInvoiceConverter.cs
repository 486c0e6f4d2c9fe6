/*
 * Adjusts an invoice read from IPA in place before it is saved. ConvertInvoice first asks the
 * business unit matcher to match the invoice and throws if it does not. Only after a match are
 * vendors matched and the IPA no-PO invoice type rewritten to the APA non-PO type. Both matchers
 * are created lazily from the service context's APA connection provider unless one was supplied
 * beforehand through its setter.
 */
using System;
using System.Diagnostics;
using Galtarix.ApAgility.IpaIntegration.FieldMap;
using Galtarix.ApAgility.Model;

namespace Galtarix.ApAgility.IpaIntegration.Ipa
{
    /// <summary>
    /// IPA invoice converter. Converts IPA invoice to APA invoice.
    /// </summary>
    public class IpaInvoiceConverter
    {
        private const string IpaNoPoInvoiceType = "NO-PO";
        private const string ApaNonPoInvoiceType = "NON-PO";

        private readonly ServiceContext serviceContext;
        /// <summary>
        /// Null until first use or until a setter supplies one; the matcher properties create
        /// defaults only while these are still null.
        /// </summary>
        private VendorMatcher vendorMatcher;
        private BusinessUnitMatcher businessUnitMatcher;

        public IpaInvoiceConverter(ServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
        }

        /// <summary>
        /// Sets vendor matcher. Used for unit testing
        /// </summary>
        /// <param name="vendorMatcher">Vendor matcher</param>
        public void SetVendorMatcher(VendorMatcher vendorMatcher)
        {
            this.vendorMatcher = vendorMatcher;
        }

        /// <summary>
        /// Sets business unit matcher. Used for unit testing
        /// </summary>
        /// <param name="matcher">Business unit matcher</param>
        public void SetBusinessUnitMatcher(BusinessUnitMatcher matcher)
        {
            businessUnitMatcher = matcher;
        }

        /// <summary>
        /// Converts IPA invoice to APA invoice
        /// </summary>
        /// <param name="ipaInvoice">IPA invoice object</param>
        public virtual void ConvertInvoice(IpaInvoice ipaInvoice)
        {
            // The invoice number is read only for the trace message below.
            var invNo = ipaInvoice.Header.GetField<string>(FieldNames.InvoiceNumber);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Convering IPA invoice to APA invoice. Invoice number: {0}", invNo));

            // The business unit match gates the rest: vendor matching and type conversion never
            // run for an unmatched invoice.
            if (MatchBusinessUnitId(ipaInvoice))
            {
                MatchVendors(ipaInvoice);
                ConvertNonPoInvoice(ipaInvoice);
            }
            else
            {
                // Throwing stops the import here, before the importer sets the document IDs or
                // saves the invoice.
                throw new Exception("IPA invoice can't be matched to AP Agility business unit or organization");
            }
        }

        private VendorMatcher VendorMatcher
        {
            get
            {
                // A matcher set through SetVendorMatcher before first use is kept; otherwise one
                // is built on demand and reused for later invoices.
                return vendorMatcher ?? (vendorMatcher = new VendorMatcher(serviceContext.ApaConnectionProvider));
            }
        }

        private BusinessUnitMatcher BusinessUnitMatcher
        {
            get
            {
                return businessUnitMatcher ??
                       (businessUnitMatcher = new BusinessUnitMatcher(serviceContext.ApaConnectionProvider));
            }
        }

        private void ConvertNonPoInvoice(IpaInvoice invoice)
        {
            var invType = invoice.Header.GetField<string>(FieldNames.InvoiceType);
            // Exact, case-sensitive comparison: "NO-PO" becomes "NON-PO" and the PoType field is
            // removed, while any other type, including null, is left untouched.
            if (invType == IpaNoPoInvoiceType)
            {
                invoice.Header.SetField(FieldNames.InvoiceType, ApaNonPoInvoiceType);
                invoice.Header.DeleteField(FieldNames.PoType);
            }
        }

        private bool MatchBusinessUnitId(IpaInvoice ipaInvoice)
        {
            var cc = ipaInvoice.Header.GetField<string>(FieldNames.CompanyCode);
            // ClientID is read here only for the trace message; the matcher receives the whole
            // invoice. It is nullable because an invoice matched by company code may have none.
            var clientId = ipaInvoice.Header.GetField<int?>(FieldNames.ClientId);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Matching business unit for CC={0}, ClientID={1}", cc, clientId));
            // Its boolean result decides whether ConvertInvoice continues or throws.
            var result = BusinessUnitMatcher.MatchBusinessUnit(ipaInvoice);
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Matching result is {0} for CC={1}, ClientID={2}", result, cc, clientId));
            return result;
        }

        private void MatchVendors(IpaInvoice ipaInvoice)
        {
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Matching vendor, IPA Vendor ID: {0}", ipaInvoice.Header.GetField<string>(FieldNames.VendorId)));
            var result = VendorMatcher.MatchVendors(ipaInvoice);
            // ApaVendorId is read after MatchVendors returns, so the trace shows whatever value
            // the header holds once matching has run.
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format("Vendor matching result: {0}. APA Vendor ID: {1}", result, ipaInvoice.Header.GetField<int?>(FieldNames.ApaVendorId)));
        }

        /// <summary>
        /// Static initialisation completes before the field is first read, so its position at the
        /// end of the class does not affect the calls above.
        /// </summary>
        private static readonly TraceSource TraceSource = new TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
