/*
 * Binds an imported invoice to a known vendor. MatchVendors looks up the IPA vendor id within the
 * invoice's business unit. On a hit it copies the vendor's id, name, address, VAT details and site
 * into the header, and it returns whether a vendor was found.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using Galtarix.ApAgility.DatabaseLib;
    using Galtarix.ApAgility.IpaIntegration.Ipa;
    using Galtarix.ApAgility.Model.Data;
    using Galtarix.ApAgility.Model.ObjectModel;

    public class VendorMatcher
    {
        private readonly SqlConnectionProvider connectionProvider;
        private VendorDbAccessor vendorDbAccessor;

        public VendorMatcher(SqlConnectionProvider connectionProvider)
        {
            this.connectionProvider = connectionProvider;
        }

        public void SetVendorDbAccessor(VendorDbAccessor accessor)
        {
            this.vendorDbAccessor = accessor;
        }

        public virtual bool MatchVendors(IpaInvoice ipaInvoice)
        {
            bool matched = false;

            // Find the matching vendor and bind it to the invoice
            var vendorAccessor = this.CreateVendorDbAccessor();
            InvoiceVendorData vendor = null;
            var ipaVendorId = ipaInvoice.Header.GetField<string>("VendorId");
            // BusinessUnitMatcher writes BusinessUnitId and sets it to null for invoices matched
            // only by client id, so those invoices never match a vendor here.
            int? buid = ipaInvoice.Header.GetField<int?>("BusinessUnitId");

            if (ipaVendorId != null && buid != null)
            {
                vendor = vendorAccessor.MatchIpaVendorId(ipaVendorId, buid.Value);
            }

            if (vendor != null)
            {
                // ApaVendorId and VendorName1 are the fields read by the VendorId and VendorName
                // tags of CaseReferenceGenerator.
                ipaInvoice.Header.SetField("ApaVendorId", vendor.Id);
                ipaInvoice.Header.SetField("VendorName1", vendor.Name);
                ipaInvoice.Header.SetField("VendorStreet1", vendor.Address1);
                ipaInvoice.Header.SetField("VendorStreet2", vendor.Address2);
                ipaInvoice.Header.SetField("VendorCity", vendor.City);
                ipaInvoice.Header.SetField("VendorState", vendor.State);
                ipaInvoice.Header.SetField("VendorZip", vendor.Zip);
                ipaInvoice.Header.SetField("VendorVat", vendor.Vat);
                ipaInvoice.Header.SetField("VendorVatRegNo", vendor.VatRegNo);
                ipaInvoice.Header.SetField("SiteId", vendor.SiteId);
                matched = true;
            }

            return matched;
        }

        private VendorDbAccessor CreateVendorDbAccessor()
        {
            // An injected accessor is reused; otherwise a new one is built on every call and not
            // kept.
            return this.vendorDbAccessor ?? new VendorDbAccessor(this.connectionProvider);
        }
    }
}
