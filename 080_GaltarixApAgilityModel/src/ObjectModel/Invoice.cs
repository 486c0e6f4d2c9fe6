/*
 * Holds one invoice as a plain data object: header, amounts, tax breakdown, vendor, payment and
 * processing details, with its lines in LineItems. Every value-type property is nullable, so an
 * unset field can be told apart from zero or false. Nothing here validates or computes values.
 */
using System;
using System.Collections.Generic;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class Invoice
    {
        /// <summary>
        /// InvoiceId, BusinessUnitId and OrganizationId stay null until assigned, so an invoice
        /// object can exist before it has any database ids.
        /// </summary>
        public int? InvoiceId { get; set; }
        public int? BusinessUnitId { get; set; }
        public int? OrganizationId { get; set; }
        /// <summary>
        /// Status and state values are plain strings, not enums, so any text is accepted and
        /// comparisons depend on the exact spelling.
        /// </summary>
        public string InvoiceStatus { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        /// <summary>
        /// Amounts are double, so sums carry binary rounding; for example 0.1 + 0.2 does not
        /// compare equal to 0.3, and totals should be compared with a tolerance.
        /// </summary>
        public double? InvoiceAmount { get; set; }
        public string InvoiceType { get; set; }
        public string BillToName { get; set; }
        public string CompanyCode { get; set; }
        public string PoNumber { get; set; }
        public string PoExtension { get; set; }
        public string PorNumber { get; set; }
        public string PoType { get; set; }
        public string PorSubscriberNumber { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? DueDate { get; set; }
        public string DocumentType { get; set; }
        public string PaymentComments { get; set; }
        public string PaymentReference { get; set; }
        public string PaymentMethod { get; set; }
        public string Currency { get; set; }
        public double? PostageAmount { get; set; }
        public double? MiscellaneousAmount { get; set; }
        public double? FreightAmount { get; set; }
        public double? PstAmount { get; set; }
        public double? HstAmount { get; set; }
        /// <summary>
        /// Net amounts use five slots numbered 0 to 4, while the tax amounts and tax rates below
        /// use four slots numbered 1 to 4, so NetAmount0 has no tax pair.
        /// </summary>
        public double? NetAmount0 { get; set; }
        public double? NetAmount1 { get; set; }
        public double? NetAmount2 { get; set; }
        public double? NetAmount3 { get; set; }
        public double? NetAmount4 { get; set; }
        /// <summary>
        /// TaxAmountN and TaxRateN are separate properties. Nothing here links a rate to its
        /// amount, so keeping them consistent falls to the code that sets them.
        /// </summary>
        public double? TaxAmount1 { get; set; }
        public double? TaxAmount2 { get; set; }
        public double? TaxAmount3 { get; set; }
        public double? TaxAmount4 { get; set; }
        public double? TaxRate1 { get; set; }
        public double? TaxRate2 { get; set; }
        public double? TaxRate3 { get; set; }
        public double? TaxRate4 { get; set; }
        /// <summary>
        /// VendorId is a nullable int, while IpaVendorId and VendorSiteId are strings. The three
        /// are independent fields with no cross-check between them.
        /// </summary>
        public int? VendorId { get; set; }
        public string IpaVendorId { get; set; }
        public string VendorSiteId { get; set; }
        public string VendorCity { get; set; }
        public string VendorName1 { get; set; }
        public string VendorName2 { get; set; }
        public string VendorState { get; set; }
        public string VendorAddress1 { get; set; }
        public string VendorAddress2 { get; set; }
        public string VendorVat { get; set; }
        public string VendorVatRegNo { get; set; }
        public string VendorZip { get; set; }
        public string AlternatePayee { get; set; }
        public string AlternatePayeeAddress { get; set; }
        public string BillToVatRegNo { get; set; }
        public string ApaJobId { get; set; }
        public string IpaJobId { get; set; }
        public string ApaDocumentId { get; set; }
        public string IpaDocumentId { get; set; }
        /// <summary>
        /// Custom1 to Custom5 are untyped string slots with no fixed meaning in this class.
        /// </summary>
        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Custom3 { get; set; }
        public string Custom4 { get; set; }
        public string Custom5 { get; set; }
        public string DeliveryNote { get; set; }
        public string InvalidReason { get; set; }
        public double? Discount { get; set; }
        public DateTime? DiscountDueDate { get; set; }
        public string CurrentState { get; set; }
        public string CurrentOwner { get; set; }
        public DateTime? LastChangedTs { get; set; }
        public string AccountNumber { get; set; }
        public double? AmountWithholdingTax { get; set; }
        public DateTime? ApproveTime { get; set; }
        public string ApproverName { get; set; }
        public string BankAccount { get; set; }
        public string BankAccountCode { get; set; }
        public string Bic { get; set; }
        public string IpaBusinessUnitName { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string EmployeeId { get; set; }
        public string EmployeeIndexId { get; set; }
        public string EmployeeName { get; set; }
        public double? ExchangeRate { get; set; }
        public string Iban { get; set; }
        public double? Icms { get; set; }
        public string IpaClientName { get; set; }
        public double? IsrRetention { get; set; }
        /// <summary>
        /// LineItemsField is a single string held apart from the LineItems collection, and nothing
        /// here keeps the two in step.
        /// </summary>
        public string LineItemsField { get; set; }
        public double? LocalVatAmount { get; set; }
        public string MexicanUuid { get; set; }
        public string IpaOrganizationName { get; set; }
        public string IpaOrganizationId { get; set; }
        public string IpaVendorIndexId { get; set; }
        public string YourRef { get; set; }
        public string PasswordCn { get; set; }
        public string InvoiceCodeCn { get; set; }
        /// <summary>
        /// NotDuplicate is a bool? with three states: true, false, and null for not set.
        /// </summary>
        public bool? NotDuplicate { get; set; }
        public string CurrentOwnerId { get; set; }
        public int? Priority { get; set; }
        public string StatusTabMessage { get; set; }
        public string EcmDocumentId { get; set; }
        public string DocumentLink { get; set; }
        public string ErpPoType { get; set; }
        public DateTime? ScanDate { get; set; }
        public double? SubTotal { get; set; }
        public string Urn { get; set; }
        public string IpaInvalidReasonCode { get; set; }
        public string IpaInvalidReasonRule { get; set; }

        /// <summary>
        /// LineItems has no setter and starts as an empty list, so it is never null. Callers add or
        /// remove lines on this list rather than replacing it.
        /// </summary>
        public List<InvoiceLine> LineItems { get; } = new List<InvoiceLine>();
    }
}
