/*
 * Holds the SQL Server object names and table-building scripts for the ERP integration as
 * compile-time string constants. The first group gives table names as plain strings. The second
 * gives scripts that build global temporary tables (the ## prefix) in tempdb, which any session on
 * the server can see. Most scripts check whether their table already exists, then either empty it
 * with TRUNCATE or create it, so they can be rerun. The countries and currency scripts only
 * create. Each script writes its temp-table name out in full rather than building it from the name
 * constants, so a rename must be made in both places.
 */
namespace Galtarix.ApAgility.ErpIntegration {
    public static class DatabaseConstants {

        #region [Database objects name]
        /// <summary>
        /// These are const fields, so their values are copied into each calling assembly at compile
        /// time, and a changed value only reaches an assembly once that assembly is rebuilt.
        /// </summary>
        public const string ApDbVersion = "AP_DB_VERSION";

        public const string ApprovalHierarchy = "APPROVAL_HIERARCHY";
        public const string AvailableActions = "AVAILABLE_ACTIONS";
        public const string BusinessUnits = "BUSINESS_UNITS";
        public const string ConversionRate = "CONVERSION_RATE";
        public const string CaseReferences = "CASE_REFERENCES";
        public const string Countries = "COUNTRIES";
        public const string CurrencyCodes = "CURRENCY_CODES";
        public const string ErpConnections = "ERP_CONNECTIONS";
        public const string ErpInvoice = "ERP_INVOICE";
        /// <summary>
        /// The constant name is singular but the table name it holds is plural, GL_SEGMENTS, the
        /// same name the ##GL_SEGMENTS script below uses.
        /// </summary>
        public const string GlSegment = "GL_SEGMENTS";
        public const string InvoiceHeader = "INVOICE_HEADER";
        public const string InvoiceHistory = "INVOICE_HISTORY";
        public const string InvoiceLine = "INVOICE_LINE";
        public const string PaymentTerm = "PAYMENT_TERM";
        public const string PaymentTermDetail = "PAYMENT_TERM_DETAIL";
        public const string VendorMasterData = "VENDOR_MASTER_DATA";
        public const string PoHeader = "PO_HEADER";
        public const string PoLines = "PO_LINES";

        /// <summary>
        /// Unlike the other names, this value does not follow the upper-case underscore pattern; it
        /// matches the ##BRWVendorMaster temporary table built by CreateIpaVendorMasterData.
        /// </summary>
        public const string IpaVendorMasterData = "BRWVendorMaster";

        #endregion

        #region [Create temporary table]
        /// <summary>
        /// Creates ##COUNTRIES with no existence check, so it only succeeds while the table is
        /// absent from tempdb; SQL Server raises an error if the table is already there. The
        /// primary key on COUNTRY rejects a second row with the same country, so inserting
        /// duplicates fails rather than keeping both.
        /// </summary>
        public const string CreateCountriesTempTable = @"CREATE TABLE ##COUNTRIES(
            COUNTRY nvarchar (50) NOT NULL PRIMARY KEY,
            ACTIVE bit NOT NULL
        )";

        /// <summary>
        /// Follows the same create-only pattern as the countries script, so the table must not
        /// already exist. CODE is three characters long, which fits the three-letter ISO 4217
        /// currency codes. The primary key allows each code only once.
        /// </summary>
        public const string CreateCurrencyCodesTempTable = @"CREATE TABLE ##CURRENCY_CODES(
            CODE nvarchar(3) NOT NULL PRIMARY KEY,
            ACTIVE bit NOT NULL,
            DESCRIPTION nvarchar (max) NOT NULL
        )";

        /// <summary>
        /// If ##PAYMENT_TERM already exists it is only emptied and its columns are left as they
        /// were. An edit to the column list here therefore takes effect only after the table has
        /// been dropped, for example when the last session using it ends. ERP_TERM_ID and
        /// ERP_BUSINESS_UNIT_ID are required, while TERM_CODE and TERM_DESCRIPTION may be null.
        /// </summary>
        public const string CreatePaymentTermTempTable = @"
            IF 
                OBJECT_ID('tempdb..##PAYMENT_TERM') IS NOT NULL
                TRUNCATE TABLE ##PAYMENT_TERM
            ELSE
                CREATE TABLE ##PAYMENT_TERM(
                    BUSINESS_UNIT_ID int NOT NULL,
                    ERP_TERM_ID nvarchar (50) NOT NULL,
                    ERP_BUSINESS_UNIT_ID nvarchar (50) NOT NULL,
                    TERM_NAME nvarchar (50) NOT NULL,
                    TERM_CODE nvarchar (50) NULL,
                    TERM_DESCRIPTION nvarchar (300) NULL
                )";

        /// <summary>
        /// Each row is one step of a term, keyed in practice by TERM_ID and SEQUENCE_NUM. The table
        /// has no primary key, so the pair is not enforced as unique. The share due is either a
        /// whole-number percent or a two-decimal amount. Three numbered discount groups, 1 to 3,
        /// each repeat the percent, days, day-of-month and months-forward columns. Every column
        /// except TERM_ID and SEQUENCE_NUM may be null.
        /// </summary>
        public const string CreatePaymentTermDetailTempTable = @"
            IF 
                OBJECT_ID('tempdb..##PAYMENT_TERM_DETAIL') IS NOT NULL
                TRUNCATE TABLE ##PAYMENT_TERM_DETAIL
            ELSE                
                CREATE TABLE ##PAYMENT_TERM_DETAIL(
                    TERM_ID int NOT NULL,
                    SEQUENCE_NUM int NOT NULL,
                    DUE_PERCENT int NULL,
                    DUE_AMOUNT numeric (18, 2) NULL,
                    DUE_DAYS int NULL,
                    DUE_DAY_OF_MONTH int NULL,
                    DUE_MONTHS_FORWARD int NULL,
                    DISCOUNT_PERCENT_1 int NULL,
                    DISCOUNT_DAYS_1 int NULL,
                    DISCOUNT_DAY_OF_MONTH_1 int NULL,
                    DISCOUNT_MONTH_FORWARD_1 int NULL,
                    DISCOUNT_PERCENT_2 int NULL,
                    DISCOUNT_DAYS_2 int NULL,
                    DISCOUNT_DAY_OF_MONTH_2 int NULL,
                    DISCOUNT_MONTH_FORWARD_2 int NULL,
                    DISCOUNT_PERCENT_3 int NULL,
                    DISCOUNT_DAYS_3 int NULL,
                    DISCOUNT_DAY_OF_MONTH_3 int NULL,
                    DISCOUNT_MONTH_FORWARD_3 int NULL
                )";

        /// <summary>
        /// Every column here allows null, including BUSINESS_UNIT_ID and GL_SEGMENT_NUMBER, so the
        /// table enforces no key and no required value. Any uniqueness of a segment value must be
        /// checked by the code that loads the rows. LAST_CHANGED_TS uses datetime, which is precise
        /// to about 3.33 milliseconds.
        /// </summary>
        public const string CreateGlSegmentsTempTable = @"
            IF 
                OBJECT_ID('tempdb..##GL_SEGMENTS') IS NOT NULL
                TRUNCATE TABLE ##GL_SEGMENTS
            ELSE                
                CREATE TABLE ##GL_SEGMENTS(
                BUSINESS_UNIT_ID int NULL,
                GL_SEGMENT_NUMBER int NULL,
                GL_SEGMENT_VALUE nvarchar(50) NULL,
                GL_SEGMENT_DESCRIPTION nvarchar(250) NULL,
                ERP_SEGMENT_ID nvarchar(50) NULL,
                ERP_BUSINESS_UNIT_ID nvarchar(50) NULL,
                LAST_CHANGED_TS datetime NULL            
            )";

        /// <summary>
        /// Has no primary key, so two rows with the same ERP_INVOICE_ID are both accepted.
        /// INVOICE_AMOUNT is numeric(18,2) and keeps two decimal places. The three date columns use
        /// the date type and hold no time of day.
        /// </summary>
        public const string CreateErpInvoiceTempTable = @"
            IF 
                OBJECT_ID('tempdb..##ERP_INVOICE') IS NOT NULL
                TRUNCATE TABLE ##ERP_INVOICE
            ELSE                
                CREATE TABLE ##ERP_INVOICE(
                BUSINESS_UNIT_ID int NOT NULL,
                ERP_INVOICE_ID nvarchar (50) NOT NULL,
                ERP_BUSINESS_UNIT_ID nvarchar (50) NOT NULL,
                INVOICE_NUMBER nvarchar (50) NULL,
                INVOICE_DATE date NULL,
                INVOICE_TYPE nvarchar (50) NULL,
                INVOICE_AMOUNT numeric (18, 2) NULL,
                PO_NUMBER nvarchar (50) NULL,
                PAYMENT_DATE date NULL,
                CANCELLED_DATE date NULL,
                INVOICE_STATUS nvarchar (50) NULL,
                ERP_VENDOR_ID nvarchar (50) NULL,
                VENDOR_NAME1 nvarchar (50) NULL,
                VENDOR_SITE_ID nvarchar (50) NULL,
                VENDOR_SITE_CODE nvarchar (50) NULL
            )";

        /// <summary>
        /// Eight columns are NOT NULL: both street lines, city, zip, country, tax number, bank code
        /// and bank account number. A row must carry a non-null value for each of them, such as an
        /// empty string where the ERP has none, or the insert fails. IPA_VENDOR_PARTITION,
        /// ERP_VENDOR_ID and ERP_BUSINESS_UNIT_ID are required as well. An insert that leaves out
        /// InterCompany gets 0 from its default.
        /// </summary>
        public const string CreateVendorMasterDataTempTable = @"
            IF 
                OBJECT_ID('tempdb..##VENDOR_MASTER_DATA') IS NOT NULL
                TRUNCATE TABLE ##VENDOR_MASTER_DATA
            ELSE                
                CREATE TABLE ##VENDOR_MASTER_DATA(
                ERP_VENDOR_ID nvarchar (50) NOT NULL,
                BUSINESS_UNIT_ID int NULL,            
                ERP_BUSINESS_UNIT_ID nvarchar(50) NOT NULL,
                TERM_ID int NULL,
                IPA_VENDOR_PARTITION int NOT NULL,
                DESCRIPTION nvarchar(max) NULL,
                VENDOR_NAME nvarchar(100) NULL,
                VENDOR_SITE_ID nvarchar(50) NULL,
                VENDOR_SITE_CODE nvarchar(50) NULL,
                VENDOR_STREET1 nvarchar(100) NOT NULL,
                VENDOR_STREET2 nvarchar(100) NOT NULL,
                VENDOR_CITY nvarchar(50) NOT NULL,
                VENDOR_ZIP nvarchar(50) NOT NULL,
                VENDOR_STATE nvarchar(50) NULL,
                VENDOR_COUNTRY nvarchar(50) NOT NULL,
                VENDOR_VAT_CODE nvarchar(50) NULL,
                VENDOR_VAT_REGNO nvarchar(50) NULL,
                TAX_NUMBER nvarchar(50) NOT NULL,
                BANK_CODE nvarchar(50) NOT NULL,
                BANK_ACCOUNT_NUMBER nvarchar(50) NOT NULL,
                EMAIL nvarchar(250) NULL,
                URL nvarchar(250) NULL,
                TELEPHONE nvarchar(50) NULL,
                FAX nvarchar(50) NULL,
                CONTACT_NAME nvarchar(50) NULL,
                ACTIVE bit NULL,
                ENABLED bit NULL,            
                TERM_DATE_BASIS nvarchar(50) NULL,            
                POBox nvarchar(50) NULL,
	            POBoxZip nvarchar(50) NULL,
	            EUMember nvarchar(50) NULL,
	            Currency nvarchar(50) NULL,
	            TaxID1 nvarchar(50) NULL,
	            TaxID2 nvarchar(50) NULL,
	            TaxJurCode nvarchar(50) NULL,
	            InvoiceType nvarchar(50) NULL,
	            PaymentMethods nvarchar(50) NULL,
	            WithholdingTaxDetails nvarchar(50) NULL,
	            CompanyCodes nvarchar(50) NULL,
	            UtilityFlag nvarchar(50) NULL,
	            PORSubscriberNo nvarchar(50) NULL,
	            ExternalSiteID nvarchar(50) NULL,
	            VendorAccountGroup nvarchar(50) NULL,
	            AlternatePayee nvarchar(50) NULL,
	            PermittedPayee nvarchar(50) NULL,
	            SiretID nvarchar(50) NULL,
	            VendorIdentifier nvarchar(50) NULL,
	            InterCompany bit NOT NULL DEFAULT ((0))
            )";

        /// <summary>
        /// BUSINESS_UNIT_ID, ERP_PO_HEADER_ID and ERP_BUSINESS_UNIT_ID are required. VENDOR_NAME1
        /// allows 100 characters here but only 50 in ##ERP_INVOICE, so a name that fits this table
        /// may be too long for the invoice table.
        /// </summary>
        public const string CreatePoHeaderTempTable = @"
            IF 
                OBJECT_ID('tempdb..##PO_HEADER') IS NOT NULL
                TRUNCATE TABLE ##PO_HEADER
            ELSE                
                CREATE TABLE ##PO_HEADER(
                BUSINESS_UNIT_ID int NOT NULL,
                ERP_PO_HEADER_ID nvarchar (50) NOT NULL,
                ERP_BUSINESS_UNIT_ID nvarchar(50) NOT NULL,
                PO_NUMBER nvarchar(50) NULL,
                PO_TYPE nvarchar(50) NULL,
                ERP_VENDOR_ID nvarchar(50) NULL,
                VENDOR_NAME1 nvarchar(100) NULL,
                VENDOR_SITE_ID nvarchar(50) NULL,
                VENDOR_SITE_CODE nvarchar(50) NULL,
                PO_STATUS nvarchar(50) NULL,
                ACTIVE bit
            )";

        /// <summary>
        /// The amount and quantity columns here are numeric(18,2) and keep two decimal places. SQL
        /// Server rounds a value with more decimals when storing it, so 12.505 is stored as 12.51.
        /// </summary>
        public const string CreatePoLinesTempTable = @"
            IF 
                OBJECT_ID('tempdb..##PO_LINES') IS NOT NULL
                TRUNCATE TABLE ##PO_LINES
            ELSE                
                CREATE TABLE ##PO_LINES(
                ERP_PO_LINE_ID nvarchar(50) NOT NULL,
                PO_HEADER_ID int NULL,
                ERP_PO_HEADER_ID nvarchar(50) NOT NULL,
                PO_NUMBER nvarchar(50) NULL,
                BUSINESS_UNIT_ID int NULL,
                ERP_BUSINESS_UNIT_ID nvarchar(50) NOT NULL,
                IPA_PO_PARTITION INT NOT NULL, 
                LINE_NUMBER int NULL,
                MATERIAL_NO nvarchar(50) NULL,
                MATERIAL_GROUP nvarchar(50) NULL,
                DESCRIPTION nvarchar(100) NULL,
                PO_QUANTITY numeric(18,2) NULL,
                UNIT_PRICE numeric(18,2) NULL,
                PO_TOTAL numeric(18,2) NULL,
                TAX_CODE nvarchar(5) NULL,
                TAX_JUR_CODE nvarchar(50) NULL,
                UOM nvarchar(10) NULL,
                PRICE_UNIT numeric(18,2) NULL,
                PUOM nvarchar(50) NULL,
                TOTAL_QUANTITY_DELIVERED numeric(18,2) NULL,
                TOTAL_VALUE_DELIVERED numeric(18,2) NULL,
                TOTAL_QUANTITY_INVOICED numeric(18,2) NULL,
                TOTAL_VALUE_INVOICED numeric(18,2) NULL,
                ITEM_CATEGORY nvarchar(50) NULL,
                PLANT nvarchar(50) NULL,
                CHARGE_CODE nvarchar(50) NULL,
                CHARGE_CODE_ID nvarchar(50) NULL,
                ERP_PO_TYPE nvarchar(50) NULL,
                ERS nvarchar(50) NULL
            )";

        /// <summary>
        /// Builds the table named by IpaVendorMasterData with the same empty-if-present,
        /// create-if-absent pattern. IndexID, PartitionID and ID are required, and InterCompany
        /// defaults to 0; every other column allows null. In ##VENDOR_MASTER_DATA, by contrast, the
        /// address and bank columns are required. Zip allows 15 characters and Country 10, shorter
        /// than the 50 allowed for VENDOR_ZIP and VENDOR_COUNTRY, so copied values longer than that
        /// do not fit.
        /// </summary>
        public const string CreateIpaVendorMasterData = @"
            IF 
                OBJECT_ID('tempdb..##BRWVendorMaster') IS NOT NULL
                TRUNCATE TABLE ##BRWVendorMaster
            ELSE                
                CREATE TABLE ##BRWVendorMaster(
	            IndexID nvarchar(100) NOT NULL,
	            PartitionID int NOT NULL,
	            ID nvarchar(50) NOT NULL,
	            SiteID nvarchar(50) NULL,
	            Name nvarchar(100) NULL,
	            Address1 nvarchar(200) NULL,
	            Address2 nvarchar(200) NULL,
	            City nvarchar(50) NULL,
	            Zip nvarchar(15) NULL,
	            State nvarchar(50) NULL,
	            Country nvarchar(10) NULL,
	            POBox nvarchar(50) NULL,
	            POBoxZip nvarchar(50) NULL,
	            EUMember nvarchar(50) NULL,
	            Currency nvarchar(50) NULL,
	            TaxID1 nvarchar(50) NULL,
	            TaxID2 nvarchar(50) NULL,
	            VATRegNo nvarchar(50) NULL,
	            TaxJurCode nvarchar(50) NULL,
	            TelNo nvarchar(50) NULL,
	            InvoiceType nvarchar(50) NULL,
	            PaymentMethods nvarchar(50) NULL,
	            BankDetails nvarchar(50) NULL,
	            WithholdingTaxDetails nvarchar(50) NULL,
	            CompanyCodes nvarchar(50) NULL,
	            UtilityFlag nvarchar(50) NULL,
	            PORSubscriberNo nvarchar(50) NULL,
	            ExternalVendorID nvarchar(50) NULL,
	            ExternalSiteID nvarchar(50) NULL,
	            VendorAccountGroup nvarchar(50) NULL,
	            AlternatePayee nvarchar(50) NULL,
	            PermittedPayee nvarchar(50) NULL,
	            SiretID nvarchar(50) NULL,
	            VendorIdentifier nvarchar(50) NULL,
	            InterCompany bit NOT NULL DEFAULT ((0))
            )";
        #endregion
    }
}
