/*
 * Gathers the string keys under which invoice header and line values are stored and read, so the
 * reader, converter and importer use the same names.
 */
namespace Galtarix.ApAgility.IpaIntegration.FieldMap
{
    /// <summary>
    /// Container for field name constants
    /// </summary>
    public static class FieldNames
    {
        public const string InvoiceId = "InvoiceId";
        public const string InvoiceNumber = "InvoiceNumber";
        public const string InvoiceDate = "InvoiceDate";
        public const string InvoiceType = "InvoiceType";
        public const string PoType = "PoType";
        public const string ApaDocumentId = "ApaDocumentId";
        public const string IpaDocumentId = "IpaDocumentId";
        public const string BusinessUnitId = "BusinessUnitId";
        public const string OrganizationId = "OrganizationId";

        public const string CompanyCode = "CompanyCode";
        /// <summary>
        /// The key string is "ClientID", which differs in case from the constant name; the field
        /// map's name attributes have to produce this key.
        /// </summary>
        public const string ClientId = "ClientID";
        public const string VendorId = "VendorId";
        public const string VendorName1 = "VendorName1";
        public const string VendorStreet1 = "VendorStreet1";
        public const string VendorStreet2 = "VendorStreet2";
        public const string VendorCity = "VendorCity";
        public const string VendorState = "VendorState";
        public const string VendorZip = "VendorZip";
        public const string SiteId = "SiteId";
        public const string VendorVat = "VendorVat";
        public const string VendorVatRegNo = "VendorVatRegNo";
        public const string ApaVendorId = "ApaVendorId";

        public const string LineType = "LineType";
        /// <summary>
        /// Same key string as IpaInvoiceReader.UnitOfQuantityTag, which the reader uses to default
        /// a line's quantity to 1.
        /// </summary>
        public const string UnitOfQuantity = "UoQ";
    }
}
