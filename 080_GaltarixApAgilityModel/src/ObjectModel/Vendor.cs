/*
 * Holds one vendor master record as a plain data object: ERP and internal ids, business unit,
 * address, tax, bank and contact details, and status flags.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class Vendor
    {
        public int? VendorId { get; set; }

        public string ErpVendorId { get; set; }

        public int? BusinessUnitId { get; set; }

        public string ErpBusinessUnitId { get; set; }

        /// <summary>
        /// TermId is a nullable int and stays null until a term id is assigned.
        /// </summary>
        public int? TermId { get; set; }

        public string VendorName1 { get; set; }

        public string VendorName2 { get; set; }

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

        public string BankAccountNumber { get; set; }

        public string Email { get; set; }

        public string Url { get; set; }

        public string Telephone { get; set; }

        public string Fax { get; set; }

        public string ContactName { get; set; }

        /// <summary>
        /// Active and Enabled are separate bool? flags, each with three states, and nothing here
        /// combines them.
        /// </summary>
        public bool? Active { get; set; }

        public bool? Enabled { get; set; }

        public string TermDateBasis { get; set; }

        /// <summary>
        /// LastChangedTs is a DateTime? that stays null until set, and this class does not update
        /// it when other properties change.
        /// </summary>
        public DateTime? LastChangedTs { get; set; }
    }
}
