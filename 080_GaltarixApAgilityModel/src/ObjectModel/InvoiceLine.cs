/*
 * Holds one invoice line as a plain data object: quantity, price and tax, purchase order and goods
 * receipt references, and account assignment fields. Instances are collected in Invoice.LineItems.
 */
namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class InvoiceLine
    {
        public int? LineId { get; set; }
        /// <summary>
        /// LineNumber is a plain int, unlike the nullable LineId, so an unset line number reads as
        /// 0 rather than null.
        /// </summary>
        public int LineNumber { get; set; }
        public string LineType { get; set; }
        public string PoNumber { get; set; }
        public string MaterialNumber { get; set; }
        /// <summary>
        /// Quantity and UoQ are numbers and UoM is a string. QtyPuom and Puom below form a similar
        /// number-and-unit pair.
        /// </summary>
        public double? Quantity { get; set; }
        public double? UoQ { get; set; }
        public string UoM { get; set; }
        public double? UnitPrice { get; set; }
        public double? Discount { get; set; }
        public string Category { get; set; }
        public string GlAccount { get; set; }
        public string Description { get; set; }
        public double? TotalPrice { get; set; }
        public double? TaxRate { get; set; }
        public double? TaxAmount { get; set; }
        /// <summary>
        /// OriginalLineNumber is a double? while PoLineNumber is a string and LineNumber an int, so
        /// line references use three different types in this class.
        /// </summary>
        public double? OriginalLineNumber { get; set; }
        public string ChargeCode { get; set; }
        public string ChargeCodeId { get; set; }
        public string CompanyCode { get; set; }
        public string ConditionCount { get; set; }
        public string ConditionStepNo { get; set; }
        public string ConditionType { get; set; }
        public string ErpPoType { get; set; }
        public string FreightVendor { get; set; }
        public string GrDocItem { get; set; }
        public string GrDocNo { get; set; }
        /// <summary>
        /// GrDocNo, GrDocItem and GrDocYear are all strings, so the year is neither parsed nor
        /// range-checked here.
        /// </summary>
        public string GrDocYear { get; set; }
        public string IpaLineType { get; set; }
        public string SheetItem { get; set; }
        public string SheetNo { get; set; }
        public string MaterialGroup { get; set; }
        public string Plant { get; set; }
        public string PoLineNumber { get; set; }
        public string Puom { get; set; }
        public double? QtyPuom { get; set; }
        public double? TaxableAmount { get; set; }
        public string TaxCode { get; set; }
        public string IpaBusinessUnit { get; set; }
        public string Activity { get; set; }
        public string BusinessArea { get; set; }
        public string CostCenter { get; set; }
        public string DbCrIndicator { get; set; }
        public string InternalOrder { get; set; }
        public string Network { get; set; }
        public string ProfitCenter { get; set; }
        public string SalesOrder { get; set; }
        public string SalesOrderItem { get; set; }
        public string TaxJurCode { get; set; }
        public string WbsElem { get; set; }
    }
}
