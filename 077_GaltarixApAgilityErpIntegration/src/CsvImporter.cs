/*
 * Loads CSV exports from each configured ERP connection's input folder into database tables.
 * ImportFromErp walks the connections, stores the connection id and its business-unit map in
 * shared fields, then calls ImportRecords once per file in a fixed order. ImportRecords parses a
 * file with CsvHelper and hands the models to a Create*DataTable method. That method pairs a
 * Get*FromCsvModel converter with a column set to build a DataTable, which is passed to an
 * accessor's Merge with a temp-table script and key columns. Row counts are summed across
 * connections and written as one job status row.
 */
using Galtarix.ApAgility.ErpIntegration.CsvImportModel;
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;
using CsvHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Galtarix.ApAgility.ErpIntegration
{
    /// <summary>
    /// Holds per-run state: the accessor fields stay null until ImportFromErp assigns them, so
    /// ImportRecords and the converters only work once that method has started a run.
    /// </summary>
    public class CsvImporter
    {
        /// <summary>
        /// Source of the two connection providers: ApaConnectionProvider backs most accessors,
        /// IpaConnectionProvider backs the IPA client accessor and the IPA import accessor.
        /// </summary>
        private readonly ServiceContext context;
        /// <summary>
        /// Merge target for every table except BRWVendorMaster; it also reads the IPA import
        /// setting, loads the business-unit map per connection and writes the job status.
        /// </summary>
        private ErpImportDbAccessor erpImportDbAccessor;
        /// <summary>
        /// Same accessor type but built on the IPA connection provider; ImportRecords uses it only
        /// when the table name is BRWVendorMaster.
        /// </summary>
        private ErpImportDbAccessor ipaErpConnectionDbAccessor;
        /// <summary>
        /// Read by GetPoLinesFromCsvModel for the stored PO header ids of the current connection
        /// and by GetPoHeaderIdByErpPoHeaderId for single lookups.
        /// </summary>
        private PoHeaderDbAccessor poAccessor;
        /// <summary>
        /// Maps an ERP business unit id to an IPA client id, the first step of both partition
        /// lookups.
        /// </summary>
        private BusinessUnitDbAccessor buAccessor;
        /// <summary>
        /// Supplies the stored term codes of the current connection to the vendor and term detail
        /// converters.
        /// </summary>
        private PaymentTermDbAccessor paymentTermAccessor;
        /// <summary>
        /// Turns an IPA client id into its vendor partition or its PO partition, the second step of
        /// the partition lookups.
        /// </summary>
        private IpaClientDbAccessor ipaClientAccessor;

        /// <summary>
        /// Set from each connection before its files are read; the converters that query stored
        /// terms or PO headers filter by it.
        /// </summary>
        private int CurrentErpConnectionId;
        /// <summary>
        /// Map from the ERP business unit id as written in the CSV to the internal
        /// BUSINESS_UNIT_ID, loaded per connection. Every converter except the IPA vendor one drops
        /// rows whose unit is not a key here, so rows for an unconfigured unit disappear without an
        /// error.
        /// </summary>
        private IDictionary<string, int> CurrentBusinessUnits;
        /// <summary>
        /// Each file name is combined with the connection's InputPath; when the file is not there,
        /// that import returns 0 rows and nothing is merged.
        /// </summary>
        private static readonly string PoHeaderFileName = "po_headers.csv";
        private static readonly string ErpInvoiceFileName = "erp_invoices.csv";
        private static readonly string GlSegmentsFileName = "gl_segments.csv";
        private static readonly string PaymentTermFileName = "payment_terms.csv";
        private static readonly string PaymentTermDetailFileName = "payment_term_details.csv";
        private static readonly string VendorFileName = "vendors.csv";
        private static readonly string PoLinesFileName = "po_lines.csv";

        #region DataColumns

        /// <summary>
        /// Column layout of the ERP_INVOICE data table. The order has to match the object arrays
        /// built by GetErpInvoicesFromCsvModel, because DataRowCollection.Add assigns values by
        /// position. The getter builds new DataColumn objects on each call; a DataColumn can belong
        /// to only one DataTable, so the chunked import, which creates one table per chunk, needs
        /// fresh columns every time.
        /// </summary>
        private static DataColumn[] ErpInvoiceDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_INVOICE_ID", typeof(string)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                    new DataColumn("INVOICE_NUMBER", typeof(string)),
                    new DataColumn("INVOICE_DATE", typeof(DateTime)),
                    new DataColumn("INVOICE_TYPE", typeof(string)),
                    new DataColumn("INVOICE_AMOUNT", typeof(decimal)),
                    new DataColumn("PO_NUMBER", typeof(string)),
                    new DataColumn("PAYMENT_DATE", typeof(DateTime)),
                    new DataColumn("CANCELLED_DATE", typeof(DateTime)),
                    new DataColumn("INVOICE_STATUS", typeof(string)),
                    new DataColumn("ERP_VENDOR_ID", typeof(string)),
                    new DataColumn("VENDOR_NAME1", typeof(string)),
                    new DataColumn("VENDOR_SITE_ID", typeof(string)),
                    new DataColumn("VENDOR_SITE_CODE", typeof(string)),
                };
            }
        }

        /// <summary>
        /// Columns of the PAYMENT_TERM table, in the order GetPaymentTermsFromCsvModel fills its
        /// arrays; like every column getter here, it returns new instances per call.
        /// </summary>
        private static DataColumn[] PaymentTermDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_TERM_ID", typeof(string)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                    new DataColumn("TERM_NAME", typeof(string)),
                    new DataColumn("TERM_CODE", typeof(string)),
                    new DataColumn("TERM_DESCRIPTION", typeof(string)),
                };
            }
        }

        /// <summary>
        /// Columns of PAYMENT_TERM_DETAIL; these rows are tied to the internal TERM_ID instead of a
        /// business unit, and the merge keys are TERM_ID with SEQUENCE_NUM.
        /// </summary>
        private static DataColumn[] PaymentTermDetailDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("TERM_ID", typeof(int)),
                    new DataColumn("SEQUENCE_NUM", typeof(int)),
                    new DataColumn("DUE_PERCENT", typeof(int)),
                    new DataColumn("DUE_AMOUNT", typeof(decimal)),
                    new DataColumn("DUE_DAYS", typeof(int)),
                    new DataColumn("DUE_DAY_OF_MONTH", typeof(int)),
                    new DataColumn("DUE_MONTHS_FORWARD", typeof(int)),
                    new DataColumn("DISCOUNT_PERCENT_1", typeof(int)),
                    new DataColumn("DISCOUNT_DAYS_1", typeof(int)),
                    new DataColumn("DISCOUNT_DAY_OF_MONTH_1", typeof(int)),
                    new DataColumn("DISCOUNT_MONTH_FORWARD_1", typeof(int)),
                    new DataColumn("DISCOUNT_PERCENT_2", typeof(int)),
                    new DataColumn("DISCOUNT_DAYS_2", typeof(int)),
                    new DataColumn("DISCOUNT_DAY_OF_MONTH_2", typeof(int)),
                    new DataColumn("DISCOUNT_MONTH_FORWARD_2", typeof(int)),
                    new DataColumn("DISCOUNT_PERCENT_3", typeof(int)),
                    new DataColumn("DISCOUNT_DAYS_3", typeof(int)),
                    new DataColumn("DISCOUNT_DAY_OF_MONTH_3", typeof(int)),
                    new DataColumn("DISCOUNT_MONTH_FORWARD_3", typeof(int)),
                };
            }
        }

        /// <summary>
        /// PO header columns; ACTIVE is typed bool to line up with the bit column of the temp
        /// table.
        /// </summary>
        private static DataColumn[] PoHeaderDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_PO_HEADER_ID", typeof(string)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                    new DataColumn("PO_NUMBER", typeof(string)),
                    new DataColumn("PO_TYPE", typeof(string)),
                    new DataColumn("ERP_VENDOR_ID", typeof(string)),
                    new DataColumn("VENDOR_NAME1", typeof(string)),
                    new DataColumn("VENDOR_SITE_ID", typeof(string)),
                    new DataColumn("VENDOR_SITE_CODE", typeof(string)),
                    new DataColumn("PO_STATUS", typeof(string)),
                    new DataColumn("ACTIVE", typeof(bool))
                };
            }
        }

        /// <summary>
        /// Vendor columns in the order of the arrays from GetVendorsFromCsvModel; TERM_ID and
        /// IPA_VENDOR_PARTITION hold values resolved during conversion, not CSV fields.
        /// </summary>
        private static DataColumn[] VendorDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("ERP_VENDOR_ID", typeof(string)),
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                    new DataColumn("TERM_ID", typeof(int)),
                    new DataColumn("IPA_VENDOR_PARTITION", typeof(int)),
                    new DataColumn("DESCRIPTION", typeof(string)),
                    new DataColumn("VENDOR_NAME", typeof(string)),
                    new DataColumn("VENDOR_SITE_ID", typeof(string)),
                    new DataColumn("VENDOR_SITE_CODE", typeof(string)),
                    new DataColumn("VENDOR_STREET1", typeof(string)),
                    new DataColumn("VENDOR_STREET2", typeof(string)),
                    new DataColumn("VENDOR_CITY", typeof(string)),
                    new DataColumn("VENDOR_ZIP", typeof(string)),
                    new DataColumn("VENDOR_STATE", typeof(string)),
                    new DataColumn("VENDOR_COUNTRY", typeof(string)),
                    new DataColumn("VENDOR_VAT_CODE", typeof(string)),
                    new DataColumn("VENDOR_VAT_REGNO", typeof(string)),
                    new DataColumn("TAX_NUMBER", typeof(string)),
                    new DataColumn("BANK_CODE", typeof(string)),
                    new DataColumn("BANK_ACCOUNT_NUMBER", typeof(string)),
                    new DataColumn("EMAIL", typeof(string)),
                    new DataColumn("URL", typeof(string)),
                    new DataColumn("TELEPHONE", typeof(string)),
                    new DataColumn("FAX", typeof(string)),
                    new DataColumn("CONTACT_NAME", typeof(string)),
                    new DataColumn("ACTIVE", typeof(bool)),
                    new DataColumn("ENABLED", typeof(bool)),
                    new DataColumn("TERM_DATE_BASIS", typeof(string)),
                    new DataColumn("POBox", typeof(string)),
                    new DataColumn("POBoxZip", typeof(string)),
                    new DataColumn("EUMember", typeof(string)),
                    new DataColumn("Currency", typeof(string)),
                    new DataColumn("TaxID1", typeof(string)),
                    new DataColumn("TaxID2", typeof(string)),
                    new DataColumn("TaxJurCode", typeof(string)),
                    new DataColumn("InvoiceType", typeof(string)),
                    new DataColumn("PaymentMethods", typeof(string)),
                    new DataColumn("WithholdingTaxDetails", typeof(string)),
                    new DataColumn("CompanyCodes", typeof(string)),
                    new DataColumn("UtilityFlag", typeof(string)),
                    new DataColumn("PORSubscriberNo", typeof(string)),
                    new DataColumn("ExternalSiteID", typeof(string)),
                    new DataColumn("VendorAccountGroup", typeof(string)),
                    new DataColumn("AlternatePayee", typeof(string)),
                    new DataColumn("PermittedPayee", typeof(string)),
                    new DataColumn("SiretID", typeof(string)),
                    new DataColumn("VendorIdentifier", typeof(string)),
                    new DataColumn("InterCompany", typeof(bool)),
                };
            }
        }

        /// <summary>
        /// GL segment columns; BUSINESS_UNIT_ID comes first and ERP_BUSINESS_UNIT_ID last, the same
        /// order the converter uses for its arrays.
        /// </summary>
        private static DataColumn[] GlSegmentsDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_SEGMENT_ID", typeof(string)),
                    new DataColumn("GL_SEGMENT_NUMBER", typeof(int)),
                    new DataColumn("GL_SEGMENT_VALUE", typeof(string)),
                    new DataColumn("GL_SEGMENT_DESCRIPTION", typeof(string)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                };
            }
        }

        /// <summary>
        /// PO line columns; PO_HEADER_ID, BUSINESS_UNIT_ID and IPA_PO_PARTITION are filled from
        /// lookups during conversion, the rest from the CSV model.
        /// </summary>
        private static DataColumn[] PoLinesDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("ERP_PO_LINE_ID", typeof(string)),
                    new DataColumn("PO_HEADER_ID", typeof(int)),
                    new DataColumn("ERP_PO_HEADER_ID", typeof(string)),
                    new DataColumn("PO_NUMBER", typeof(string)),
                    new DataColumn("BUSINESS_UNIT_ID", typeof(int)),
                    new DataColumn("ERP_BUSINESS_UNIT_ID", typeof(string)),
                    new DataColumn("IPA_PO_PARTITION", typeof(int)),
                    new DataColumn("LINE_NUMBER", typeof(int)),
                    new DataColumn("MATERIAL_NO", typeof(string)),
                    new DataColumn("MATERIAL_GROUP", typeof(string)),
                    new DataColumn("DESCRIPTION", typeof(string)),
                    new DataColumn("PO_QUANTITY", typeof(string)),
                    new DataColumn("UNIT_PRICE", typeof(decimal)),
                    new DataColumn("PO_TOTAL", typeof(decimal)),
                    new DataColumn("TAX_CODE", typeof(string)),
                    new DataColumn("TAX_JUR_CODE", typeof(string)),
                    new DataColumn("UOM", typeof(string)),
                    new DataColumn("PRICE_UNIT", typeof(decimal)),
                    new DataColumn("PUOM", typeof(string)),
                    new DataColumn("TOTAL_QUANTITY_DELIVERED", typeof(decimal)),
                    new DataColumn("TOTAL_VALUE_DELIVERED", typeof(decimal)),
                    new DataColumn("TOTAL_QUANTITY_INVOICED", typeof(decimal)),
                    new DataColumn("TOTAL_VALUE_INVOICED", typeof(decimal)),
                    new DataColumn("ITEM_CATEGORY", typeof(string)),
                    new DataColumn("PLANT", typeof(string)),
                    new DataColumn("CHARGE_CODE", typeof(string)),
                    new DataColumn("CHARGE_CODE_ID", typeof(string)),
                    new DataColumn("ERP_PO_TYPE", typeof(string)),
                    new DataColumn("ERS", typeof(string)),
                };
            }
        }

        /// <summary>
        /// Columns of the IPA vendor master table, filled by GetIpaVendorsFromCsvModel; IndexID and
        /// BankDetails hold strings composed from several CSV fields.
        /// </summary>
        private static DataColumn[] IpaVendorDataColumns
        {
            get
            {
                return new[] {
                    new DataColumn("IndexID", typeof(string)),
                    new DataColumn("PartitionID", typeof(int)),
                    new DataColumn("ID", typeof(string)),
                    new DataColumn("SiteID", typeof(string)),
                    new DataColumn("Name", typeof(string)),
                    new DataColumn("Address1", typeof(string)),
                    new DataColumn("Address2", typeof(string)),
                    new DataColumn("City", typeof(string)),
                    new DataColumn("Zip", typeof(string)),
                    new DataColumn("State", typeof(string)),
                    new DataColumn("Country", typeof(string)),
                    new DataColumn("POBox", typeof(string)),
                    new DataColumn("POBoxZip", typeof(string)),
                    new DataColumn("EUMember", typeof(string)),
                    new DataColumn("Currency", typeof(string)),
                    new DataColumn("TaxID1", typeof(string)),
                    new DataColumn("TaxID2", typeof(string)),
                    new DataColumn("VATRegNo", typeof(string)),
                    new DataColumn("TaxJurCode", typeof(string)),
                    new DataColumn("TelNo", typeof(string)),
                    new DataColumn("InvoiceType", typeof(string)),
                    new DataColumn("PaymentMethods", typeof(string)),
                    new DataColumn("BankDetails", typeof(string)),
                    new DataColumn("WithholdingTaxDetails", typeof(string)),
                    new DataColumn("CompanyCodes", typeof(string)),
                    new DataColumn("UtilityFlag", typeof(string)),
                    new DataColumn("PORSubscriberNo", typeof(string)),
                    new DataColumn("ExternalVendorID", typeof(string)),
                    new DataColumn("ExternalSiteID", typeof(string)),
                    new DataColumn("VendorAccountGroup", typeof(string)),
                    new DataColumn("AlternatePayee", typeof(string)),
                    new DataColumn("PermittedPayee", typeof(string)),
                    new DataColumn("SiretID", typeof(string)),
                    new DataColumn("VendorIdentifier", typeof(string)),
                    new DataColumn("InterCompany", typeof(bool))
                };
            }
        }
        #endregion DataColumns    

        /// <summary>
        /// Only stores the context; no accessor is created and no database work happens until
        /// ImportFromErp runs.
        /// </summary>
        public CsvImporter(ServiceContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Runs one import job over every ERP connection the accessor returns and records a single
        /// status row under jobId. A failure inside one connection is caught, marked in the status,
        /// and the loop goes on with the next connection. An exception while loading the connection
        /// list or writing the status leaves the method with no status row.
        /// </summary>
        public void ImportFromErp(string jobId)
        {
            // The accessors are created on each run and kept in fields, which is what
            // ImportRecords and the converters read.
            erpImportDbAccessor = new ErpImportDbAccessor(context.ApaConnectionProvider);
            poAccessor = new PoHeaderDbAccessor(context.ApaConnectionProvider);
            buAccessor = new BusinessUnitDbAccessor(context.ApaConnectionProvider);
            paymentTermAccessor = new PaymentTermDbAccessor(context.ApaConnectionProvider);
            ipaClientAccessor = new IpaClientDbAccessor(context.IpaConnectionProvider);
            var erpConnectionDbAccessor = new ErpConnectionDbAccessor(context.ApaConnectionProvider);
            // Connections are loaded once and handled in the order the accessor returns them.
            var erpConnections = erpConnectionDbAccessor.GetAllErpConnections();

            ipaErpConnectionDbAccessor = new ErpImportDbAccessor(context.IpaConnectionProvider);

            // Totals per table, summed over all connections. When an import throws, its addition
            // never happens, while the tables already merged for that connection keep their
            // counts.
            int erpInvoiceRowsAffected = 0;
            int paymentTermRowsAffected = 0;
            int paymentTermDetailRowsAffected = 0;
            int vendorRowsAffected = 0;
            int poLineRowsAffected = 0;
            int poHeaderRowsAffected = 0;
            int glSegmentsRowsAffected = 0;
            int ipaVendorRowsAffected = 0;

            // Collects one message per failed connection; it is appended after the elapsed time in
            // the status text.
            string importInfo = string.Empty;
            bool isImportSucceeded = true;

            // Read once for the whole run; when true, the vendor file of every connection is
            // parsed a second time for BRWVendorMaster.
            bool importIpaVendor = erpImportDbAccessor.GetImportCsvDataToIpaProperty();

            // The timing covers all connections together, failures included.
            var importStopWatch = new Stopwatch();
            importStopWatch.Start();

            foreach (var erpConnection in erpConnections)
            {
                // The try covers all work for one connection, including the Value access on
                // ErpConnectionId, which throws InvalidOperationException for a connection without
                // an id; that case is reported like any other failure.
                try
                {
                    // Every file name below is resolved under this folder.
                    string importPath = erpConnection.InputPath;
                    Trace.TraceInformation(string.Format("Import from ERP connection with ERP_CONNECTION_ID={0} started",
                        erpConnection.ErpConnectionId));

                    // Both fields must be set before the first ImportRecords call of this
                    // connection, because the converters read them while building rows.
                    CurrentErpConnectionId = erpConnection.ErpConnectionId.Value;
                    CurrentBusinessUnits = erpImportDbAccessor.GetBusinessUnitsByErpConnectionId(erpConnection.ErpConnectionId.Value);

                    // The order of the calls below matters: payment terms come before their
                    // details and vendors, whose converters look terms up in stored data, and PO
                    // headers come before PO lines, whose converter reads stored header ids. Each
                    // call passes a script that empties the global temp table if it exists or
                    // creates it otherwise, and the key columns for the merge; for invoices these
                    // are ERP_INVOICE_ID with BUSINESS_UNIT_ID.
                    erpInvoiceRowsAffected += ImportRecords<ErpInvoiceCsvModel, ErpInvoiceMap>(
                        importPath,
                        ErpInvoiceFileName,
                        CreateErpInvoicesDataTable,                       
                        "ERP_INVOICE",
                        @"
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
            )",
                    new[] { "ERP_INVOICE_ID", "BUSINESS_UNIT_ID" });

                    // Payment terms are keyed by ERP_TERM_ID and BUSINESS_UNIT_ID and have to be
                    // merged before the detail and vendor imports below read them back.
                    paymentTermRowsAffected += ImportRecords<PaymentTermCsvModel, PaymentTermMap>(
                        importPath,
                        PaymentTermFileName,
                        CreatePaymentTermsDataTable,
                        "PAYMENT_TERM",
                        @"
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
                )",
                        new[] { "ERP_TERM_ID", "BUSINESS_UNIT_ID" });

                    // Details carry the internal TERM_ID found among terms already in the
                    // database, which is why the key pair is TERM_ID with SEQUENCE_NUM.
                    paymentTermDetailRowsAffected += ImportRecords<PaymentTermDetailCsvModel, PaymentTermDetailMap>(
                        importPath,
                        PaymentTermDetailFileName,
                        CreatePaymentTermDetailsDataTable,
                        "PAYMENT_TERM_DETAIL",
                        @"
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
                )",
                        new[] { "TERM_ID", "SEQUENCE_NUM" });

                    // GL segments depend on no other file in this sequence; only the business-unit
                    // map filters them.
                    glSegmentsRowsAffected += ImportRecords<GlSegmentCsvModel, GlSegmentCodeMap>(
                        importPath,
                        GlSegmentsFileName,
                        CreateGlSegmentsDataTable,
                        "GL_SEGMENTS",
                        @"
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
            )",
                    new[] { "ERP_SEGMENT_ID", "BUSINESS_UNIT_ID" });

                    // PO headers must be in the database before PO lines are converted, since the
                    // line converter drops every line whose header it cannot find.
                    poHeaderRowsAffected += ImportRecords<PoHeaderCsvModel, PoHeaderMap>(
                        importPath,
                        PoHeaderFileName,
                        CreatePoHeadersDataTable,
                        "PO_HEADER",
                        @"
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
            )",
                    new[] { "ERP_PO_HEADER_ID", "BUSINESS_UNIT_ID" });

                    // Vendors are resolved against the payment terms merged above; a vendor whose
                    // term is not found is still kept, with a null TERM_ID.
                    vendorRowsAffected += ImportRecords<VendorCsvModel, VendorMap>(
                        importPath,
                        VendorFileName,
                        CreateVendorsDataTable,
                        "VENDOR_MASTER_DATA",
                        @"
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
            )",
                        new[] { "ERP_VENDOR_ID", "BUSINESS_UNIT_ID" });

                    // PO lines use ERP_PO_LINE_ID with IPA_PO_PARTITION as key instead of the
                    // business unit.
                    poLineRowsAffected += ImportRecords<PoLineCsvModel, PoLineMap>(
                        importPath,
                        PoLinesFileName,
                        CreatePoLinesDataTable,
                        "PO_LINES",
                        @"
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
                PO_QUANTITY numeric(18, 2) NULL,
                UNIT_PRICE numeric(18, 2) NULL,
                PO_TOTAL numeric(18, 2) NULL,
                TAX_CODE nvarchar(5) NULL,
                TAX_JUR_CODE nvarchar(50) NULL,
                UOM nvarchar(10) NULL,
                PRICE_UNIT numeric(18,0) NULL,
                PUOM nvarchar(50) NULL,
                TOTAL_QUANTITY_DELIVERED numeric(18, 2) NULL,
                TOTAL_VALUE_DELIVERED numeric(18, 2) NULL,
                TOTAL_QUANTITY_INVOICED numeric(18, 2) NULL,
                TOTAL_VALUE_INVOICED numeric(18, 2) NULL,
                ITEM_CATEGORY nvarchar(50) NULL,
                PLANT nvarchar(50) NULL,
                CHARGE_CODE nvarchar(50) NULL,
                CHARGE_CODE_ID nvarchar(50) NULL,
                ERP_PO_TYPE nvarchar(50) NULL,
                ERS nvarchar(50) NULL
            )",
                    new[] { "ERP_PO_LINE_ID", "IPA_PO_PARTITION" });

                    // Import to IPA ERP DB BRWVendorMaster Table
                    if (importIpaVendor)
                    {
                        // Same vendor file and map as above, but built with
                        // CreateIpaVendorsDataTable and merged through the IPA accessor, which
                        // ImportRecords picks because of the BRWVendorMaster table name. IndexID
                        // is the only key column.
                        ipaVendorRowsAffected += ImportRecords<VendorCsvModel, VendorMap>(
                      importPath,
                      VendorFileName,
                      CreateIpaVendorsDataTable,
                      "BRWVendorMaster",
                      @"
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
            )",
                      new[] { "IndexID" });
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception's message text is kept; the stack trace is not stored in
                    // the status.
                    isImportSucceeded = false;
                    importInfo += string.Format("Import from ERP connection with ERP_CONNECTION_ID={0} failed. Exception message:\n{1}\n",
                        erpConnection.ErpConnectionId, ex.Message);
                }
            }
            importStopWatch.Stop();
            // The elapsed TimeSpan is written in its default format, for example 00:02:15.3000000
            // for two minutes and 15.3 seconds.
            var ts = importStopWatch.Elapsed;

            // One status row for the whole job: success stays true only when no connection threw,
            // and the text starts with the import time followed by any failure messages.
            erpImportDbAccessor.InsertErpImportJobStatus(jobId, isImportSucceeded,
                string.Format("Import Time: {0} ", ts) + importInfo,
                erpInvoiceRowsAffected, paymentTermRowsAffected, paymentTermDetailRowsAffected,
                poHeaderRowsAffected, poLineRowsAffected, vendorRowsAffected,
                glSegmentsRowsAffected, ipaVendorRowsAffected);
        }

        /// <summary>
        /// Reads up to chunk records into the given list and returns whether the reader may still
        /// have more. It returns false only when Read reports the end, so a chunk that ends exactly
        /// at the end of the file returns true and the next call adds nothing. With chunk 100000
        /// and 250000 data rows, three calls add 100000, 100000 and 50000 records, and only the
        /// third returns false.
        /// </summary>
        private static bool GetRecords<T>(CsvReader csvReader, List<T> records, int chunk = 100000)
        {
            int count = 0;
            var read = true;
            while (read && count < chunk)
            {
                if (csvReader.Read())
                {
                    var record = csvReader.GetRecord<T>();
                    records.Add(record);
                    count++;
                }
                else
                {
                    read = false;
                }
            }

            return read;
        }

        /// <summary>
        /// Returns CsvHelper's lazy sequence; records are parsed while it is enumerated, so the
        /// reader and file have to stay open until the converter has gone through it.
        /// </summary>
        private static IEnumerable<T> GetAllRecords<T>(CsvReader csvReader)
        {
            return csvReader.GetRecords<T>();
        }

        /// <summary>
        /// Imports one CSV file into one table and returns the rows affected as reported by Merge.
        /// T is the CSV model and TMap the CsvHelper class map registered for it. A file that does
        /// not exist yields 0 and only the trace line.
        /// </summary>
        internal int ImportRecords<T, TMap>(
           string importPath,
           string fileName,
           Func<IEnumerable<T>, DataTable> dataTableCreationFunc,
           string tableName,
           string createTempTableStatement,
           string[] mergeColumns)
        {
            int rowsAffected = 0;
            var csvFilePath = Path.Combine(importPath, fileName);
            // Picks the accessor by table name: BRWVendorMaster goes to the IPA connection, every
            // other table to the APA one. This local hides the field of the same name for the rest
            // of the method.
            ErpImportDbAccessor erpImportDbAccessor = tableName == "BRWVendorMaster" ? ipaErpConnectionDbAccessor : this.erpImportDbAccessor;
            if (File.Exists(csvFilePath))
            {
                using (TextReader fileReader = File.OpenText(csvFilePath))
                using (var csv = new CsvReader(fileReader))
                {
                    // The first line is taken as the header; invariant culture keeps number and
                    // date parsing independent of the machine's regional settings, so decimals are
                    // read with a point.
                    csv.Configuration.HasHeaderRecord = true;
                    csv.Configuration.CultureInfo = CultureInfo.InvariantCulture;
                    csv.Configuration.RegisterClassMap(typeof(TMap));
                    // The maps bind by column position, so the header's names are not checked.
                    csv.Configuration.HeaderValidated = null;

                    // Length in bytes, compared against the limit below to choose between one pass
                    // and chunks.
                    long fileSize = new FileInfo(csvFilePath).Length;

                    // Files under 100,000,000 bytes are merged in one pass; larger ones in chunks
                    // of 100,000 records with one Merge call per chunk, so a large file reports
                    // the sum of several Merge results.
                    int maxFileSizeAtOnce = 100000000;

                    if (fileSize < maxFileSizeAtOnce)
                    {
                        // Nothing is parsed yet; parsing happens inside dataTableCreationFunc
                        // while the file is still open.
                        var csvModels = GetAllRecords<T>(csv);
                        // One table for the whole file in this path, disposed right after the
                        // merge.
                        using (var dataTable = dataTableCreationFunc(csvModels))
                        {
                            rowsAffected += erpImportDbAccessor.Merge(dataTable, tableName, createTempTableStatement, mergeColumns);
                        }
                    }
                    else
                    {
                        // Same value as the default chunk size of GetRecords.
                        int chunk = 100000;

                        var read = true;
                        while (read)
                        {
                            // A new list each round, presized to the chunk so adding does not
                            // regrow it.
                            var records = new List<T>(chunk);
                            read = GetRecords(csv, records, chunk);
                            // Stops when the previous chunk ended exactly at the end of the file,
                            // so no empty table is merged.
                            if (records.Count == 0) break;

                            // A new table per chunk, which is why the column getters must build
                            // new columns on every call.
                            using (var dataTable = dataTableCreationFunc(records))
                            {
                                rowsAffected += erpImportDbAccessor.Merge(dataTable, tableName,
                                    createTempTableStatement, mergeColumns);
                            }

                            // to not hold allocated memory within the list in any case.
                            records.Clear();
                            // Setting Capacity to 0 drops the list's backing array, not just its
                            // items.
                            records.Capacity = 0;
                            // Forces a collection of the generation the list object is in after
                            // each chunk, so the freed arrays can be reclaimed before the next
                            // chunk is read.
                            GC.Collect(GC.GetGeneration(records), GCCollectionMode.Forced);
                        }
                    }
                }
            }
            // Logged for every call, also when the file was missing and the count is 0.
            Trace.TraceInformation(string.Format("Import to {0} done. Number of rows affected: {1}", tableName, rowsAffected));
            return rowsAffected;
        }

        /// <summary>
        /// Each public Create method pairs a model type with its converter and column set for
        /// CreateDataTable; a change to either side of a pair must keep the converter's array order
        /// and the column order aligned.
        /// </summary>
        public DataTable CreateErpInvoicesDataTable(IEnumerable<ErpInvoiceCsvModel> csvErpInvoices)
        {
            return CreateDataTable(csvErpInvoices, GetErpInvoicesFromCsvModel, ErpInvoiceDataColumns);
        }

        public DataTable CreatePaymentTermsDataTable(IEnumerable<PaymentTermCsvModel> csvPaymentTerms)
        {
            return CreateDataTable(csvPaymentTerms, GetPaymentTermsFromCsvModel, PaymentTermDataColumns);
        }

        /// <summary>
        /// The detail converter reads stored terms, so this table is only complete when payment
        /// terms of the same connection were merged first.
        /// </summary>
        public DataTable CreatePaymentTermDetailsDataTable(IEnumerable<PaymentTermDetailCsvModel> csvPaymentTermDetails)
        {
            return CreateDataTable(csvPaymentTermDetails, GetPaymentTermDetailsFromCsvModel, PaymentTermDetailDataColumns);
        }

        public DataTable CreatePoHeadersDataTable(IEnumerable<PoHeaderCsvModel> csvPoHeaders)
        {
            return CreateDataTable(csvPoHeaders, GetPoHeadersFromCsvModel, PoHeaderDataColumns);
        }

        /// <summary>
        /// Builds rows for the APA vendor table; the same parsed input type also feeds
        /// CreateIpaVendorsDataTable.
        /// </summary>
        public DataTable CreateVendorsDataTable(IEnumerable<VendorCsvModel> csvVendors)
        {
            return CreateDataTable(csvVendors, GetVendorsFromCsvModel, VendorDataColumns);
        }

        public DataTable CreateGlSegmentsDataTable(IEnumerable<GlSegmentCsvModel> csvGlSegments)
        {
            return CreateDataTable(csvGlSegments, GetGlSegmentsFromCsvModel, GlSegmentsDataColumns);
        }

        /// <summary>
        /// Depends on PO headers already stored for the current connection.
        /// </summary>
        public DataTable CreatePoLinesDataTable(IEnumerable<PoLineCsvModel> csvPoLines)
        {
            return CreateDataTable(csvPoLines, GetPoLinesFromCsvModel, PoLinesDataColumns);
        }
        //IPA ERP
        public DataTable CreateIpaVendorsDataTable(IEnumerable<VendorCsvModel> csvVendors)
        {
            // Builds BRWVendorMaster rows; only vendors with Active set to true end up in the
            // table.
            return CreateDataTable(csvVendors, GetIpaVendorsFromCsvModel, IpaVendorDataColumns);
        }

        /// <summary>
        /// Runs the converter once, then creates a DataTable with the given columns and adds each
        /// object array as a row by position. An empty input gives a table with its columns and no
        /// rows. A value that cannot be stored in its column's type makes Rows.Add throw, which
        /// ends the import of the whole connection.
        /// </summary>
        private DataTable CreateDataTable<T1>(IEnumerable<T1> csvData,
            Func<IEnumerable<T1>, IEnumerable<object[]>> conversionFunc,
            DataColumn[] dataColumns)
        {
            // The converter returns a complete list, so all rows of a file or chunk exist as
            // arrays before the table is filled.
            var rowsToAdd = conversionFunc(csvData);

            var dataTable = new DataTable();
            // AddRange takes the fresh columns from the getter; the same DataColumn instances
            // cannot be added to a second table.
            dataTable.Columns.AddRange(dataColumns);

            foreach (var dataRows in rowsToAdd)
            {
                dataTable.Rows.Add(dataRows);
            }

            return dataTable;
        }

        /// <summary>
        /// Keeps only invoices whose ERP business unit is known for the current connection and puts
        /// the internal unit id first, followed by the CSV fields in the column order of
        /// ErpInvoiceDataColumns.
        /// </summary>
        private IEnumerable<object[]> GetErpInvoicesFromCsvModel(IEnumerable<ErpInvoiceCsvModel> csvErpInvoices)
        {
            var result = new List<object[]>();
            foreach (var csvErpInvoice in csvErpInvoices)
            {
                int erpBusinessUnitId;
                // Example: with BU01 mapped to 12, a row for BU01 starts with 12 and keeps BU01 as
                // its third value; a row for BU99, absent from the map, is dropped.
                if (CurrentBusinessUnits.TryGetValue(csvErpInvoice.ErpBusinessUnitId, out erpBusinessUnitId))
                {
                    result.Add(new object[] {
                        erpBusinessUnitId,
                        csvErpInvoice.ErpInvoiceId,
                        csvErpInvoice.ErpBusinessUnitId,
                        csvErpInvoice.InvoiceNumber,
                        csvErpInvoice.InvoiceDate,
                        csvErpInvoice.InvoiceType,
                        csvErpInvoice.InvoiceAmount,
                        csvErpInvoice.PoNumber,                       
                        csvErpInvoice.PaymentDate,
                        csvErpInvoice.CancelledDate,
                        csvErpInvoice.InvoiceStatus,
                        csvErpInvoice.ErpVendorId,
                        csvErpInvoice.VendorName1,
                        csvErpInvoice.VendorSiteId,
                        csvErpInvoice.VendorSiteCode,
                    });
                }
            }

            return result;
        }

        private IEnumerable<object[]> GetPaymentTermDetailsFromCsvModel(IEnumerable<PaymentTermDetailCsvModel> csvPaymentTermDetails)
        {
            var result = new List<object[]>();
            // Details are matched to terms by term code and business unit through the terms already
            // stored for this connection, so the payment term merge has to run first. Details with
            // an unknown code or unit are dropped.
            var termCodes = paymentTermAccessor.GetTermCodesByErpConnectionId(CurrentErpConnectionId);
            foreach (var csvPaymentTermDetail in csvPaymentTermDetails)
            {
                int termId, businessUnitId;
                // Both lookups must succeed: the unit first yields the internal id, which then
                // forms the term key together with TermCode. With BU01 mapped to 12 and a stored
                // key of NET30 and 12 holding term 5, the row gets TERM_ID 5.
                if (CurrentBusinessUnits.TryGetValue(csvPaymentTermDetail.ErpBusinessUnitId, out businessUnitId)
                    && termCodes.TryGetValue(Tuple.Create(csvPaymentTermDetail.TermCode, businessUnitId), out termId))
                {
                    result.Add(new object[] {
                        termId,
                        csvPaymentTermDetail.SequenceNum,
                        csvPaymentTermDetail.DuePercent,
                        csvPaymentTermDetail.DueAmount,
                        csvPaymentTermDetail.DueDays,
                        csvPaymentTermDetail.DueDayOfMonth,
                        csvPaymentTermDetail.DueMonthsForward,
                        csvPaymentTermDetail.DiscountPercent,
                        csvPaymentTermDetail.DiscountDays,
                        csvPaymentTermDetail.DiscountDayOfMonth,
                        csvPaymentTermDetail.DiscountMonthForward,
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps terms of known business units only. The TERM_CODE value is ErpTermId, the same
        /// value that fills ERP_TERM_ID.
        /// </summary>
        private IEnumerable<object[]> GetPaymentTermsFromCsvModel(IEnumerable<PaymentTermCsvModel> csvPaymentTerms)
        {
            var result = new List<object[]>();
            foreach (var csvPaymentTerm in csvPaymentTerms)
            {
                int erpBusinessUnitId;
                if (CurrentBusinessUnits.TryGetValue(csvPaymentTerm.ErpBusinessUnitId, out erpBusinessUnitId))
                {
                    result.Add(new object[] {
                        erpBusinessUnitId,
                        csvPaymentTerm.ErpTermId,
                        csvPaymentTerm.ErpBusinessUnitId,
                        csvPaymentTerm.TermName,
                        csvPaymentTerm.ErpTermId,
                        csvPaymentTerm.TermDescription,
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps headers of known business units; ACTIVE is passed through from the CSV model as
        /// read.
        /// </summary>
        private IEnumerable<object[]> GetPoHeadersFromCsvModel(IEnumerable<PoHeaderCsvModel> csvPoHeaders)
        {
            var result = new List<object[]>();
            foreach (var csvPoHeader in csvPoHeaders)
            {
                int erpBusinessUnitId;
                if (CurrentBusinessUnits.TryGetValue(csvPoHeader.ErpBusinessUnitId, out erpBusinessUnitId))
                {
                    result.Add(new object[] {
                        erpBusinessUnitId,
                        csvPoHeader.ErpPoHeaderId,
                        csvPoHeader.ErpBusinessUnitId,
                        csvPoHeader.PoNumber,
                        csvPoHeader.PoType,
                        csvPoHeader.ErpVendorId,
                        csvPoHeader.VendorName1,
                        csvPoHeader.VendorSiteId,
                        csvPoHeader.VendorSiteCode,
                        csvPoHeader.PoStatus,
                        csvPoHeader.Active,
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Builds APA vendor rows. A vendor needs a known business unit and a non-null vendor
        /// partition, while its term is optional. Term codes are read once per call and partitions
        /// are cached per ERP unit within the call, so with a chunked file both are fetched again
        /// for each chunk.
        /// </summary>
        private IEnumerable<object[]> GetVendorsFromCsvModel(IEnumerable<VendorCsvModel> csvVendors)
        {
            var vendorPartitions = new Dictionary<string, int?>();
            var result = new List<object[]>();
            var termCodes = paymentTermAccessor.GetTermCodesByErpConnectionId(CurrentErpConnectionId);
            foreach (var csvVendor in csvVendors)
            {
                int erpBusinessUnitId;
                if (CurrentBusinessUnits.TryGetValue(csvVendor.ErpBusinessUnitId, out erpBusinessUnitId))
                {
                    // The partition comes from the ERP unit's IPA client; a unit without a client
                    // gives null and the vendor is dropped.
                    var vendorPartition = GetVendorPartitionByErpBusinessUnitId(csvVendor.ErpBusinessUnitId, vendorPartitions);
                    if (vendorPartition != null)
                    {
                        // TERM_ID is looked up by ErpTermId together with the internal unit id and
                        // is null without a match; a null InterCompany becomes false, which fits
                        // the NOT NULL bit column of the temp table.
                        result.Add(new object[] {
                            csvVendor.ErpVendorId,
                            erpBusinessUnitId,
                            csvVendor.ErpBusinessUnitId,
                            termCodes.TryGetValue(Tuple.Create(csvVendor.ErpTermId, erpBusinessUnitId), out var termId) ? termId : (int?)null,
                            vendorPartition,
                            csvVendor.Description,
                            csvVendor.VendorName,
                            csvVendor.VendorSiteId,
                            csvVendor.VendorSiteCode,
                            csvVendor.VendorStreet1,
                            csvVendor.VendorStreet2,
                            csvVendor.VendorCity,
                            csvVendor.VendorZip,
                            csvVendor.VendorState,
                            csvVendor.VendorCountry,
                            csvVendor.VendorVatCode,
                            csvVendor.VendorVatRegno,
                            csvVendor.TaxNumber,
                            csvVendor.BankCode,
                            csvVendor.BankAccountNumber,
                            csvVendor.Email,
                            csvVendor.Url,
                            csvVendor.Telephone,
                            csvVendor.Fax,
                            csvVendor.ContactName,
                            csvVendor.Active,
                            csvVendor.Enabled,
                            csvVendor.TermDateBasis,
                            csvVendor.PoBox,
                            csvVendor.PoBoxZip,
                            csvVendor.EuMember,
                            csvVendor.Currency,
                            csvVendor.TaxId1,
                            csvVendor.TaxId2,
                            csvVendor.TaxJurCode,
                            csvVendor.InvoiceType,
                            csvVendor.PaymentMethods,
                            csvVendor.WithholdingTaxDetails,
                            csvVendor.CompanyCodes,
                            csvVendor.UtilityFlag,
                            csvVendor.PorSubscriberNo,
                            csvVendor.ExternalSiteId,
                            csvVendor.VendorAccountGroup,
                            csvVendor.AlternatePayee,
                            csvVendor.PermittedPayee,
                            csvVendor.SiretId,
                            csvVendor.VendorIdentifier,
                            csvVendor.InterCompany.HasValue ? csvVendor.InterCompany.Value : false
                        });
                    }
                }
            }

            return result;
        }  


        /// <summary>
        /// Keeps segments of known business units and fills GL_SEGMENT_NUMBER, value and
        /// description straight from the CSV model.
        /// </summary>
        private IEnumerable<object[]> GetGlSegmentsFromCsvModel(IEnumerable<GlSegmentCsvModel> csvGlSegments)
        {
            var result = new List<object[]>();           
            foreach(var csvGlSegment in csvGlSegments)
            {
                int erpBusinessUnitId;
                if (CurrentBusinessUnits.TryGetValue(csvGlSegment.ErpBusinessUnitId, out erpBusinessUnitId))
                {                    
                    result.Add(new object[] {
                            erpBusinessUnitId,
                            csvGlSegment.ErpSegmentId,
                            csvGlSegment.Number,                           
                            csvGlSegment.Value,
                            csvGlSegment.Description,
                            csvGlSegment.ErpBusinessUnitId,
                        });
                }
            }
            return result;
        }


        /// <summary>
        /// Builds PO line rows. A line needs a known unit, a header stored for the current
        /// connection under its ErpPoHeaderId, and a non-null PO partition; otherwise it is
        /// dropped. The stored headers are loaded once per call, so headers merged earlier in the
        /// same run are included.
        /// </summary>
        private IEnumerable<object[]> GetPoLinesFromCsvModel(IEnumerable<PoLineCsvModel> csvPoLines)
        {
            var result = new List<object[]>();
            var poPartitions = new Dictionary<string, int?>();
            IDictionary<string, int> poHeaders = poAccessor.GetPoHeadersByErpConnectionId(CurrentErpConnectionId);

            foreach (var csvPoLine in csvPoLines)
            {
                int erpBusinessUnitId, poHeaderId;
                // Example: a line for header H77 is kept only when the map holds H77, say with id
                // 4031, which then fills PO_HEADER_ID.
                if (CurrentBusinessUnits.TryGetValue(csvPoLine.ErpBusinessUnitId, out erpBusinessUnitId)
                    && poHeaders.TryGetValue(csvPoLine.ErpPoHeaderId, out poHeaderId))
                {
                    // Cached per ERP unit for the rest of this call, so each unit queries the
                    // database at most once per chunk when it has a client.
                    var poPartition = GetPoPartitionByErpBusinessUnitId(csvPoLine.ErpBusinessUnitId, poPartitions);
                    if (poPartition != null)
                    {
                        result.Add(new object[] {
                            csvPoLine.ErpPoLineId,
                            poHeaderId,
                            csvPoLine.ErpPoHeaderId,
                            csvPoLine.PoNumber,
                            erpBusinessUnitId,
                            csvPoLine.ErpBusinessUnitId,
                            poPartition,
                            csvPoLine.LineNumber,
                            csvPoLine.MaterialNumber,
                            csvPoLine.MaterialGroup,
                            csvPoLine.Description,
                            csvPoLine.PoQuantity,
                            csvPoLine.UnitPrice,
                            csvPoLine.PoTotal,
                            csvPoLine.TaxCode,
                            csvPoLine.TaxJurCode,
                            csvPoLine.UnitOfMeasure,
                            csvPoLine.PriceUnit,
                            csvPoLine.Puom,
                            csvPoLine.TotalQuantityDelivered,
                            csvPoLine.TotalValueDelivered,
                            csvPoLine.TotalQuantityInvoiced,
                            csvPoLine.TotalValueInvoiced,
                            csvPoLine.ItemCategory,
                            csvPoLine.Plant,
                            csvPoLine.ChargeCode,
                            csvPoLine.ChargeCodeId,
                            csvPoLine.ErpPoType,
                            csvPoLine.Ers
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds BRWVendorMaster rows from the same vendor CSV. Unlike the APA converter it does
        /// not check CurrentBusinessUnits; rows pass when Active equals true, which excludes false
        /// and null, and when the vendor partition is not null.
        /// </summary>
        private IEnumerable<object[]> GetIpaVendorsFromCsvModel(IEnumerable<VendorCsvModel> csvVendors)
        {
            var result = new List<object[]>();
            var vendorPartitions = new Dictionary<string, int?>();
            foreach (var csvVendor in from item in csvVendors where item.Active == true select item)
            {
                var vendorPartition = GetVendorPartitionByErpBusinessUnitId(csvVendor.ErpBusinessUnitId, vendorPartitions);
                if (vendorPartition != null)
                {                   
                    // Example: partition 7, vendor V100 and site S1 give 7-V100~S1. Including the
                    // partition keeps the same ERP vendor and site apart across partitions, since
                    // IndexID is the only merge key.
                    var IndexID = string.Format("{0}-{1}~{2}", vendorPartition, csvVendor.ErpVendorId, csvVendor.VendorSiteId);//partition-ERPVendorID~ERPSiteID
                    // Null parts become empty text in string.Format, so an account number 123 with
                    // no codes gives 123,, as the bank details.
                    var BankDetails = string.Format("{0},{1},{2}", csvVendor.BankAccountNumber, csvVendor.BankCode, csvVendor.ErpBankAccountCode);
                    // CompanyCodes is filled with the ERP business unit id and ExternalVendorID
                    // with the ERP vendor id, so the vendor id appears twice in each row.
                    result.Add(new object[] {
                            IndexID,
                            vendorPartition,
                            csvVendor.ErpVendorId,
                            csvVendor.VendorSiteId,
                            csvVendor.VendorName,
                            csvVendor.VendorStreet1,
                            csvVendor.VendorStreet2,
                            csvVendor.VendorCity,
                            csvVendor.VendorZip,
                            csvVendor.VendorState,
                            csvVendor.VendorCountry,
                            csvVendor.PoBox,
                            csvVendor.PoBoxZip,
                            csvVendor.EuMember,
                            csvVendor.Currency,
                            csvVendor.TaxId1,
                            csvVendor.TaxId2,
                            csvVendor.VendorVatRegno,
                            csvVendor.TaxJurCode,
                            csvVendor.Telephone,
                            csvVendor.InvoiceType,
                            csvVendor.PaymentMethods,
                            BankDetails,   
                            csvVendor.WithholdingTaxDetails,
                            csvVendor.ErpBusinessUnitId,
                            csvVendor.UtilityFlag,
                            csvVendor.PorSubscriberNo,
                            csvVendor.ErpVendorId,
                            csvVendor.ExternalSiteId,
                            csvVendor.VendorAccountGroup,
                            csvVendor.AlternatePayee,
                            csvVendor.PermittedPayee,
                            csvVendor.SiretId,
                            csvVendor.VendorIdentifier,
                            csvVendor.InterCompany.HasValue ? csvVendor.InterCompany.Value : false
                    });

                }
            }
            return result;
        }

        /// <summary>
        /// Returns the stored PO header id for an ERP header id, asking the accessor once per id
        /// and caching the answer in the caller's dictionary, null answers included, so a missing
        /// header is not queried again. The TryGetValue check comes first because Add throws on a
        /// key that is already present.
        /// </summary>
        public int? GetPoHeaderIdByErpPoHeaderId(string erpPoHeaderId, Dictionary<string, int?> poHeaders)
        {
            int? poHeaderId;
            if (poHeaders.TryGetValue(erpPoHeaderId, out poHeaderId))
            {
                return poHeaderId;
            }

            poHeaderId = poAccessor.GetPoHeaderIdByErpPoHeaderId(erpPoHeaderId);

            poHeaders.Add(erpPoHeaderId, poHeaderId);

            return poHeaderId;
        }

        /// <summary>
        /// Resolves the vendor partition of an ERP unit through its IPA client and caches it in the
        /// caller's dictionary. Only units that have a client are cached; a unit without one
        /// returns null and is queried again on its next row. A client whose partition lookup gives
        /// null is cached as null.
        /// </summary>
        private int? GetVendorPartitionByErpBusinessUnitId(string erpBusinessUnitId, IDictionary<string, int?> vendorPartitions)
        {
            int? vendorPartition;
            if (vendorPartitions.TryGetValue(erpBusinessUnitId, out vendorPartition))
            {
                return vendorPartition;
            }

            var ipaClientId = buAccessor.GetIpaClientIdByErpBusinessUnitId(erpBusinessUnitId);
            vendorPartition = null;
            if (ipaClientId != null)
            {
                vendorPartition = ipaClientAccessor.GetIpaClientVendorPartitionByClientId(ipaClientId.Value);
                vendorPartitions.Add(erpBusinessUnitId, vendorPartition);
            }
            return vendorPartition;
        }

        /// <summary>
        /// Same two-step lookup as the vendor partition but for the client's PO partition, with the
        /// same caching rule: units without a client are not cached.
        /// </summary>
        private int? GetPoPartitionByErpBusinessUnitId(string erpBusinessUnitId, IDictionary<string, int?> poPartitions)
        {
            int? poPartition;
            if (poPartitions.TryGetValue(erpBusinessUnitId, out poPartition))
            {
                return poPartition;
            }

            var ipaClientId = buAccessor.GetIpaClientIdByErpBusinessUnitId(erpBusinessUnitId);
            poPartition = null;
            if (ipaClientId != null)
            {
                poPartition = ipaClientAccessor.GetIpaClientPoPartitionByClientId(ipaClientId.Value);
                poPartitions.Add(erpBusinessUnitId, poPartition);
            }
            return poPartition;
        }
    }
}
