/*
 * Builds case references from a tagged template and makes them unique among existing cases. The
 * constructor maps each tag name to a function that pulls a value from the invoice header, today's
 * date or the database. TaggedStringFormator substitutes these values into the template. The
 * result then gets a numeric suffix until no case with that reference exists. Database access is
 * lazy, so the OrganizationCode and Uuid tags touch the database only when evaluated.
 */
namespace Galtarix.ApAgility.IpaIntegration
{
    using System;
    using System.Collections.Generic;
    using Galtarix.ApAgility.IpaIntegration.Ipa;
    using Galtarix.ApAgility.Model;
    using Galtarix.ApAgility.Model.Data;

    public class CaseReferenceGenerator
    {
        private ServiceContext serviceContext;
        private Dictionary<string, Func<IpaInvoice, object>> mapTagNamesToProperties;
        private BusinessUnitDbAccessor businessUnitAccessor;
        private CaseReferenceUuidReader uuidReader;

        public CaseReferenceGenerator(ServiceContext serviceContext)
        {
            this.serviceContext = serviceContext;
            // Several tag names differ from the header fields they read: BusinessUnitCode reads
            // CompanyCode, VendorId reads ApaVendorId, VendorName reads VendorName1, and
            // VendorCode reads the IPA VendorId. VendorMatcher writes ApaVendorId and VendorName1.
            this.mapTagNamesToProperties = new Dictionary<string, Func<IpaInvoice, object>>()
                	{
                		{ "InvoiceId", i => i.Header.GetField<int>("InvoiceId") },
                		{ "InvoiceNumber", i => i.Header.GetField<string>("InvoiceNumber") },
                		{ "InvoiceDate", i =>
                            {
                                var invoceDate = i.Header.GetField<DateTime?>("InvoiceDate");
                                // "d" is the current culture's short date pattern, so the
                                // reference text depends on the server culture; a missing date
                                // yields null.
                                return invoceDate == null ? null : invoceDate.Value.ToString("d");
                            }
                        },
                		{ "Date", i => DateTime.Now.ToString("d") },
                		{ "BusinessUnitId", i => i.Header.GetField<int?>("BusinessUnitId") },
                		{ "BusinessUnitCode", i => i.Header.GetField<string>("CompanyCode") },
                		{ "OrganizationId", i => i.Header.GetField<int?>("OrganizationId") },
                		{ "OrganizationCode", this.OrganizationCode },
                		{ "VendorId", i => i.Header.GetField<int?>("ApaVendorId") },
                		{ "VendorName", i => i.Header.GetField<string>("VendorName1") },
                		{ "VendorCode", i => i.Header.GetField<string>("VendorId") },
                		{ "Uuid", this.Uuid },
                	};
        }

        public string GenerateCaseReference(string format, IpaInvoice invoice)
        {
            var caseReference = this.GenerateCaseReferenceFromTemplate(format, invoice);
            caseReference = this.CreateUniqueCaseReference(caseReference);
            return caseReference;
        }

        public void SetBusinessUnitAccessor(BusinessUnitDbAccessor accessor)
        {
            this.businessUnitAccessor = accessor;
        }

        public void SetUuidReader(CaseReferenceUuidReader reader)
        {
            this.uuidReader = reader;
        }

        private BusinessUnitDbAccessor BusinessUnitAccessor
        {
            get
            {
                return this.businessUnitAccessor ?? (this.businessUnitAccessor = new BusinessUnitDbAccessor(this.serviceContext.ApaConnectionProvider));
            }
        }

        private CaseReferenceUuidReader UuidReader
        {
            get
            {
                return this.uuidReader
                       ?? ( this.uuidReader = new CaseReferenceUuidReader(this.serviceContext.ApaConnectionProvider));
            }
        }

        private string GenerateCaseReferenceFromTemplate(string format, IpaInvoice invoice)
        {
            var formator = new TaggedStringFormator<IpaInvoice>(this.mapTagNamesToProperties);
            return formator.Format(format, invoice);
        }

        private string CreateUniqueCaseReference(string caseReference)
        {
            var checkCaseReference = caseReference;
            var index = 1;
            while (this.CaseExists(checkCaseReference))
            {
                // Suffixes always extend the original text: if "Invoice - 42" and "Invoice - 42-1"
                // both exist, the result is "Invoice - 42-2", not "Invoice - 42-1-1".
                checkCaseReference = string.Format("{0}-{1}", caseReference, index++);
            }

            return checkCaseReference;
        }

        private bool CaseExists(string caseReference)
        {
            return this.serviceContext.KtaContext.DoesCaseExist(caseReference);
        }

        private string OrganizationCode(IpaInvoice invoice)
        {
            // GetField<int> throws when OrganizationId is null, which is the value
            // BusinessUnitMatcher leaves for unresolved invoices.
            return this.BusinessUnitAccessor.GetOrganizationErpId(invoice.Header.GetField<int>("OrganizationId"));
        }

        private object Uuid(IpaInvoice invoice)
        {
            // Each call runs the stored procedure again and returns the number it yields.
            return this.UuidReader.ReadCaseUuid();
        }
    }
}
