namespace Galtarix.ApAgility.Model.ObjectModel
{
    /// <summary>
    /// Payment term header; the ERP ids are strings kept beside the internal int ids.
    /// </summary>
    public class PaymentTerm
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public int? TermId { get; set; }

        /// <summary>
        /// Gets or sets businessUnitId
        /// </summary>
        public int? BusinessUnitId { get; set; }

        /// <summary>
        /// Gets or sets erpTermId
        /// </summary>
        public string ErpTermId { get; set; }

        /// <summary>
        /// Gets or sets erpBusinessUnitId
        /// </summary>
        public string ErpBusinessUnitId { get; set; }

        /// <summary>
        /// Gets or sets TermName
        /// </summary>
        public string TermName { get; set; }

        /// <summary>
        /// Gets or sets TermCode
        /// </summary>
        public string TermCode { get; set; }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        public string TermDescription { get; set; }
    }
}
