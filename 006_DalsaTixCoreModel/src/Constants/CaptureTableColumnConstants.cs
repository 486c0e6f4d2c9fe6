using System.Collections.Specialized;

namespace DalsaTix.Core.Model.Constants
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Capture TableColumn Constants
    /// </summary>
    public static class CaptureTableColumnConstants
    {
        /// <summary>
        /// define position.
        /// </summary>
        public const string Position = "00F2D6B00581406795FD017EA000EB83";

        /// <summary>
        /// define quantity.
        /// </summary>
        public const string Quantity = "0216C85A5FC1405F8B0CC1979C9BD2DD";

        /// <summary>
        /// define description.
        /// </summary>
        public const string Description = "9C53C9C9472246D894B4A70A3B552E13";

        /// <summary>
        /// define unit price.
        /// </summary>
        public const string UnitPrice = "6AC6E3C14F4C4D92897F632E850A6521";

        /// <summary>
        /// define total price.
        /// </summary>
        public const string TotalPrice = "26D98EE1B5934B59A7EA55512CE1AA85";
        
        /// <summary>
        /// define discount.
        /// </summary>
        public const string Discount = "E5143991CEA34F0480A8D9E374B6651C";
     
        /// <summary>
        /// define unit measure.
        /// </summary>
        public const string UnitMeasure = "F494F1C98FEF4225AF0FFCB5F88ED95A";

        /// <summary>
        /// define article code.
        /// </summary>
        public const string ArticleCode = "25253D052D8647489D2D6F8AF96A057E";
       
        /// <summary>
        /// define supplier article code.
        /// </summary>
        public const string SupplierArticleCode = "5012A53D9B5740E683A8E00F75A5311D";

        /// <summary>
        /// define order number.
        /// </summary>
        public const string OrderNumber = "96E7D1DC94684C0BBE6775C631E1332C";

        /// <summary>
        /// define delivery note number.
        /// </summary>
        public const string DeliveryNoteNumber = "9E901CD228C84C69B7B7444F1B538E34";

        /// <summary>
        /// define tax rate.
        /// </summary>
        public const string TaxRate = "A83A83D802694998BB5D34350156A6AB";

        /// <summary>
        /// define po number.
        /// </summary>
        public const string POItemNumber = "0C738C841973443D88380CFF5A0BA99A";

        /// <summary>
        /// define tax amount.
        /// </summary>
        public const string TaxAmount = "900BA360C1C6441A9BE7A31F29ADFA1D";
        
        /// <summary>
        /// define discount amount.
        /// </summary>
        public const string DiscountAmount = "DF5C6F177FEA4FBAB96936B0B52435D5";

        /// <summary>
        /// define match remark.
        /// </summary>
        public const string MatchRemark = "2E2DD2DDDD6A4C5187DFCD2AD44A39B5";

        /// <summary>
        /// Get the predefined columns.
        /// </summary>        
        /// <returns>List of column name as string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static StringCollection GetPredefinedColumns()
        {
            // A new collection is built on every call, so callers may change the returned list
            // without affecting later calls or the constants.
            return new StringCollection
            {
                ArticleCode,
                DeliveryNoteNumber,                
                Description,
                Discount,
                DiscountAmount,
                MatchRemark,
                OrderNumber,
                POItemNumber,
                Position,
                Quantity,
                SupplierArticleCode,
                TaxAmount,
                TaxRate,
                TotalPrice,                
                UnitMeasure,
                UnitPrice,
            };
        }
    }    
}
