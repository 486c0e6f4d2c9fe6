namespace Galtarix.ApAgility.Model.ObjectModel
{
    /// <summary>
    /// PO header as read from the ERP; the ERP ids are strings kept beside the internal int ids.
    /// </summary>
    public class PoHeader
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public int? PoHeaderId { get; set; }

        /// <summary>
        /// Gets or sets businessUnitId
        /// </summary>
        public int? BusinessUnitId { get; set; }

        /// <summary>
        /// Gets or sets ErpPoHeaderId
        /// </summary>
        public string ErpPoHeaderId { get; set; }

        /// <summary>
        /// Gets or sets erpBusinessUnitId
        /// </summary>
        public string ErpBusinessUnitId { get; set; }

        /// <summary>
        /// Gets or sets PoNumber
        /// </summary>
        public string PoNumber { get; set; }

        /// <summary>
        /// Gets or sets PoType
        /// </summary>
        public string PoType { get; set; }

        /// <summary>
        /// Gets or sets erpVendorId
        /// </summary>
        public string ErpVendorId { get; set; }

        /// <summary>
        /// Gets or sets VendorName1
        /// </summary>
        public string VendorName1 { get; set; }

        /// <summary>
        /// Gets or sets VendorSiteId
        /// </summary>
        public string VendorSiteId { get; set; }

        /// <summary>
        /// Gets or sets VendorSiteCode
        /// </summary>
        public string VendorSiteCode { get; set; }

        /// <summary>
        /// Gets or sets Active
        /// </summary>
        public bool? Active { get; set; }
    }
}
