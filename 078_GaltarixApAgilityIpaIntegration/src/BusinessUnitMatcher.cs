/*
 * Assigns an imported invoice to a business unit and organization. MatchBusinessUnit first looks
 * up the invoice's company code, and a hit with an active organization writes BusinessUnitId and
 * OrganizationId into the header. When no company code is given or no unit matches, it falls back
 * to the organization configured for the IPA client id and clears BusinessUnitId. The return value
 * tells the caller whether an organization was resolved, which decides whether the invoice is
 * imported. The database accessor is created lazily from the connection provider unless one is
 * injected.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System.Diagnostics;
    using Galtarix.ApAgility.DatabaseLib;
    using Galtarix.ApAgility.IpaIntegration.Ipa;
    using Galtarix.ApAgility.Model.Data;
    using Galtarix.ApAgility.Model.ObjectModel;

    public class BusinessUnitMatcher
    {
        private readonly SqlConnectionProvider connectionProvider;
        private BusinessUnitDbAccessor buAccessor;

        public BusinessUnitMatcher(SqlConnectionProvider connectionProvider)
        {
            this.connectionProvider = connectionProvider;
        }

        public virtual bool MatchBusinessUnit(Ipa.IpaInvoice ipaInvoice)
        {
            // Set as soon as any unit matches, even one with an inactive organization, so an
            // inactive match skips the client-id fallback and the method returns false.
            var matched = false;
            var invoiceNumber = ipaInvoice.Header.GetField<string>("InvoiceNumber");
            var ccode = ipaInvoice.Header.GetField<string>("CompanyCode");
            TraceSource.TraceEvent(TraceEventType.Verbose, 0, "Matching business unit for invoice " + invoiceNumber + ", CC=" + ccode);
            int? orgId = null;

            if (ccode != null)
            {
                BusinessUnitIdWithStatus buAndOrgId = this.BusinessUnitAccessor.GetBusinessUnitAndOrgIdFromCompanyCode(ccode);
                if (buAndOrgId != null)
                {
                    matched = true;
                    // Only the organization's active flag gates the match; BusinessUnitIsActive is
                    // logged but never checked.
                    if (buAndOrgId.OrganizationIsActive)
                    {
                        ipaInvoice.Header.SetField("BusinessUnitId", buAndOrgId.BusinessUnitId);
                        ipaInvoice.Header.SetField("OrganizationId", buAndOrgId.OrganizationId);

                        orgId = buAndOrgId.OrganizationId;
                        TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Invoice with number {invoiceNumber}, CC={ccode} is matched to the unit {buAndOrgId.BusinessUnitId}, IsActive={buAndOrgId.BusinessUnitIsActive}");
                    }
                    else
                    {
                        TraceSource.TraceEvent(
                            TraceEventType.Warning,
                            0,
                            $"Invoice with number {invoiceNumber}, CC={ccode} isn't imported because " +
                            $"the matched organization {buAndOrgId.OrganizationId} is not active");
                    }
                }
                else
                {
                    TraceSource.TraceEvent(TraceEventType.Information, 0, $"Business unit isn't matched for invoice with number {invoiceNumber}, CC={ccode}");
                }
            }
            else
            {
                TraceSource.TraceEvent(TraceEventType.Information, 0, $"Company Code isn't specified for IPA invoice with number {invoiceNumber}");
            }

            // Assing the invoice to the organisation for unmatched invoices
            if (!matched)
            {
                // GetField<int> throws if ClientID is missing, so every invoice that falls back
                // here must carry it.
                int clineId = ipaInvoice.Header.GetField<int>("ClientID");
                orgId = ResolveOrgId(invoiceNumber, clineId);

                // Written even when orgId stays null, so an unresolved invoice ends with both ids
                // null in the header.
                ipaInvoice.Header.SetField("BusinessUnitId", null);
                ipaInvoice.Header.SetField("OrganizationId", orgId);
            }

            // Example: a company code found with an inactive organization gives matched true and
            // orgId null, so the result is false; no company code but an active client
            // organization 7 gives OrganizationId 7 and BusinessUnitId null, so the result is
            // true.
            return orgId.HasValue;
        }

        public void SetBusinessUnitAccessor(BusinessUnitDbAccessor accessor)
        {
            this.buAccessor = accessor;
        }

        private BusinessUnitDbAccessor BusinessUnitAccessor
        {
            get
            {
                return this.buAccessor ?? (this.buAccessor = new BusinessUnitDbAccessor(this.connectionProvider));
            }
        }

        /// <summary>
        /// Returns the client's organization id only when that organization exists and is active;
        /// an inactive or missing organization yields null, which the caller treats as not
        /// importable.
        /// </summary>
        private int? ResolveOrgId(string invoiceNumber, int clineId)
        {
            int? resolvedOrgId = null;
            var orgIdWithStatus = this.BusinessUnitAccessor.GetOrganizationIdForIpaClient(clineId);
            if (orgIdWithStatus != null)
            {
                if (orgIdWithStatus.IsActive)
                {
                    resolvedOrgId = orgIdWithStatus.OrganizationId;
                    TraceSource.TraceEvent(TraceEventType.Verbose, 0, $"Invoice with number {invoiceNumber}, Client ID={clineId} was matched to organization {orgIdWithStatus.OrganizationId}");
                }
                else
                {
                    TraceSource.TraceEvent(
                        TraceEventType.Verbose,
                        0,
                        $"Invoice with number {invoiceNumber}, Client ID={clineId} was matched to the inactive organization {orgIdWithStatus.OrganizationId}. " +
                        "It won't be imported");
                }
            }
            else
            {
                TraceSource.TraceEvent(
                    TraceEventType.Warning,
                    0,
                    $"Organization for invoice number {invoiceNumber}, , Client ID={clineId} wasn't found. The invoice won't be imported");
            }

            return resolvedOrgId;
        }

        private static readonly TraceSource TraceSource = new System.Diagnostics.TraceSource("Galtarix.ApAgility.IpaIntegration");
    }
}
