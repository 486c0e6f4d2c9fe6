/*
 * Maps a twenty-six-column purchase order line CSV row to properties by position. Indexes run 0 to
 * 25 in Map call order, so the map, not the property declaration order, fixes which column feeds
 * which field. Quantities and money values are double?, the line number is int?, and the rest are
 * text.
 */
using CsvHelper.Configuration;

namespace Galtarix.ApAgility.ErpIntegration.CsvImportModel
{
	public class PoLineCsvModel
	{
		public string ErpPoLineId { get; set; }
		public string ErpBusinessUnitId { get; set; }
		public string ErpPoHeaderId { get; set; }
		public string PoNumber { get; set; }
		public int? LineNumber { get; set; }
		public string MaterialNumber { get; set; }
		public string MaterialGroup { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// Quantity, unit price and total are each read from their own column (indexes 8, 9 and
		/// 10). Nothing here derives PoTotal from quantity times price.
		/// </summary>
		public double? PoQuantity { get; set; }
		public double? UnitPrice { get; set; }
		public double? PoTotal { get; set; }
		public string TaxCode { get; set; }
		public string TaxJurCode { get; set; }
		public string UnitOfMeasure { get; set; }
		public double? PriceUnit { get; set; }
		public string Puom { get; set; }
		/// <summary>
		/// Delivered and invoiced totals sit at indexes 16 to 19 and are read as given, with blank
		/// cells left null.
		/// </summary>
		public double? TotalQuantityDelivered { get; set; }
		public double? TotalValueDelivered { get; set; }
		public double? TotalQuantityInvoiced { get; set; }
		public double? TotalValueInvoiced { get; set; }
		public string ItemCategory { get; set; }
		public string Plant { get; set; }
		public string ChargeCode { get; set; }
		public string ChargeCodeId { get; set; }
		public string ErpPoType { get; set; }
		public string Ers { get; set; }
	}

	public class PoLineMap : ClassMap<PoLineCsvModel>
	{
		public PoLineMap()
		{
			// Post-increment gives ErpPoLineId 0, LineNumber 4 and Ers 25. Inserting a Map call
			// shifts every later column by one.
			int index = 0;
			Map(m => m.ErpPoLineId).Index(index++);
			Map(m => m.ErpBusinessUnitId).Index(index++);
			Map(m => m.ErpPoHeaderId).Index(index++);
			Map(m => m.PoNumber).Index(index++);
			Map(m => m.LineNumber).Index(index++);
			Map(m => m.MaterialNumber).Index(index++);
			Map(m => m.MaterialGroup).Index(index++);
			Map(m => m.Description).Index(index++);
			Map(m => m.PoQuantity).Index(index++);
			Map(m => m.UnitPrice).Index(index++);
			Map(m => m.PoTotal).Index(index++);
			Map(m => m.TaxCode).Index(index++);
			Map(m => m.TaxJurCode).Index(index++);
			Map(m => m.UnitOfMeasure).Index(index++);
			Map(m => m.PriceUnit).Index(index++);
			Map(m => m.Puom).Index(index++);
			Map(m => m.TotalQuantityDelivered).Index(index++);
			Map(m => m.TotalValueDelivered).Index(index++);
			Map(m => m.TotalQuantityInvoiced).Index(index++);
			Map(m => m.TotalValueInvoiced).Index(index++);
			Map(m => m.ItemCategory).Index(index++);
			Map(m => m.Plant).Index(index++);
			Map(m => m.ChargeCode).Index(index++);
			Map(m => m.ChargeCodeId).Index(index++);
			Map(m => m.ErpPoType).Index(index++);
			Map(m => m.Ers).Index(index++);
		}
	}
}
