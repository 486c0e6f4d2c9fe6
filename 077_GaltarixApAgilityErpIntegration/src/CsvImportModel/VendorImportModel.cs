/*
 * Maps a forty-seven-column vendor CSV row to properties by column position. The constructor
 * assigns indexes 0 to 46 in the order of its Map calls, which matches the property declaration
 * order, so the CSV must list its columns in exactly that sequence. Most fields are text and pass
 * through unparsed. Only Active, Enabled and InterCompany are bool?, where a blank cell yields
 * null.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class VendorCsvModel
	{
		public string ErpVendorId { get; set; }
		public string ErpBusinessUnitId { get; set; }
		/// <summary>
		/// ErpTermId, at index 2, holds the term key as text. Nothing here checks it against
		/// imported payment terms.
		/// </summary>
		public string ErpTermId { get; set; }
		public string Description { get; set; }

		public string VendorName { get; set; }

		public string VendorSiteId { get; set; }
		public string VendorSiteCode { get; set; }
		public string VendorStreet1 { get; set; }
		public string VendorStreet2 { get; set; }

		public string VendorCity { get; set; }
		public string VendorZip { get; set; }
		public string VendorState { get; set; }
		public string VendorCountry { get; set; }

		public string VendorVatCode { get; set; }
		public string VendorVatRegno { get; set; }
		public string TaxNumber { get; set; }

		public string BankCode { get; set; }

		/// <summary>
		/// Bank code and account number stay strings, so leading zeros and letters survive the
		/// import.
		/// </summary>
		public string BankAccountNumber { get; set; }

		public string Email { get; set; }
		public string Url { get; set; }
		public string Telephone { get; set; }
		public string Fax { get; set; }
		public string ContactName { get; set; }
		/// <summary>
		/// Active and Enabled read indexes 23 and 24 as separate nullable flags. Each parses on its
		/// own, so a blank in one does not affect the other.
		/// </summary>
		public bool? Active { get; set; }
		public bool? Enabled { get; set; }
		public string TermDateBasis { get; set; }
		public string PoBox { get; set; }
		public string PoBoxZip { get; set; }

		/// <summary>
		/// EuMember is text, not bool, so any value in that column is kept as written.
		/// </summary>
		public string EuMember { get; set; }

		public string Currency { get; set; }
		public string TaxId1 { get; set; }
		public string TaxId2 { get; set; }
		public string TaxJurCode { get; set; }

		public string InvoiceType { get; set; }
		/// <summary>
		/// List-like fields such as PaymentMethods and CompanyCodes arrive as one raw string each,
		/// and no splitting is done here.
		/// </summary>
		public string PaymentMethods { get; set; }
		public string WithholdingTaxDetails { get; set; }
		public string CompanyCodes { get; set; }
		public string UtilityFlag { get; set; }
		public string PorSubscriberNo { get; set; }
		public string ExternalSiteId { get; set; }
		public string VendorAccountGroup { get; set; }
		public string AlternatePayee { get; set; }
		public string PermittedPayee { get; set; }

		public string SiretId { get; set; }
		public string VendorIdentifier { get; set; }
		public bool? InterCompany { get; set; }

		public string ErpBankAccountCode { get; set; }
	}

	public class VendorMap : ClassMap<VendorCsvModel>
	{
		public VendorMap()
		{
			// Post-increment gives ErpVendorId 0, VendorName 4, Active 23, InterCompany 45 and
			// ErpBankAccountCode 46. A Map call added in the middle moves every later column, so
			// new columns belong at the end unless the CSV layout changes too.
			int index = 0;
			Map(m => m.ErpVendorId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.ErpTermId).Index(index++);
			Map(m => m.Description).Index(index++);
			Map(m => m.VendorName).Index(index++);
			Map(m => m.VendorSiteId).Index(index++);
			Map(m => m.VendorSiteCode).Index(index++);
			Map(m => m.VendorStreet1).Index(index++);
			Map(m => m.VendorStreet2).Index(index++);
			Map(m => m.VendorCity).Index(index++);
			Map(m => m.VendorZip).Index(index++);
			Map(m => m.VendorState).Index(index++);
			Map(m => m.VendorCountry).Index(index++);
			Map(m => m.VendorVatCode).Index(index++);
			Map(m => m.VendorVatRegno).Index(index++);
			Map(m => m.TaxNumber).Index(index++);
			Map(m => m.BankCode).Index(index++);
			Map(m => m.BankAccountNumber).Index(index++);
			Map(m => m.Email).Index(index++);
			Map(m => m.Url).Index(index++);
			Map(m => m.Telephone).Index(index++);
			Map(m => m.Fax).Index(index++);
			Map(m => m.ContactName).Index(index++);
			Map(m => m.Active).Index(index++);
			Map(m => m.Enabled).Index(index++);
			Map(m => m.TermDateBasis).Index(index++);
			Map(m => m.PoBox).Index(index++);
			Map(m => m.PoBoxZip).Index(index++);
			Map(m => m.EuMember).Index(index++);
			Map(m => m.Currency).Index(index++);
			Map(m => m.TaxId1).Index(index++);
			Map(m => m.TaxId2).Index(index++);
			Map(m => m.TaxJurCode).Index(index++);
			Map(m => m.InvoiceType).Index(index++);
			Map(m => m.PaymentMethods).Index(index++);
			Map(m => m.WithholdingTaxDetails).Index(index++);
			Map(m => m.CompanyCodes).Index(index++);
			Map(m => m.UtilityFlag).Index(index++);
			Map(m => m.PorSubscriberNo).Index(index++);
			Map(m => m.ExternalSiteId).Index(index++);
			Map(m => m.VendorAccountGroup).Index(index++);
			Map(m => m.AlternatePayee).Index(index++);
			Map(m => m.PermittedPayee).Index(index++);
			Map(m => m.SiretId).Index(index++);
			Map(m => m.VendorIdentifier).Index(index++);
			Map(m => m.InterCompany).Index(index++);
			Map(m => m.ErpBankAccountCode).Index(index++);
		}
	}
}
