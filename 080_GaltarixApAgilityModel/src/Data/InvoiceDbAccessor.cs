/*
 * Reads and updates invoice data in the INVOICE_HEADER and INVOICE_LINE tables, and looks for
 * invoices that may duplicate a given one in INVOICE_HEADER and ERP_INVOICE. Each method builds a
 * parameterized SQL statement, gets a SqlExecutor from the base class and either runs a non-query
 * or maps reader columns by position into Invoice, InvoiceLine or InvoiceWorkflowData objects.
 * ReadInvoice reads the header first and fetches lines only when a header row was found, all
 * inside one SqlConnectionScope. The duplicate search builds two queries from the same validation
 * flags, runs the header query and then the ERP query, and merges the invoice numbers both return.
 * The class declares no fields of its own and goes through the connection provider handed to the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Model.ObjectModel;

namespace Galtarix.ApAgility.Model.Data
{
    /// <summary>
    /// Data access for invoices, built on DatabaseAccessBase, whose CreateExecutor, AddParameter
    /// and typed Get*Column helpers every method here relies on; the public methods are virtual, so
    /// a subclass can override any single query.
    /// </summary>
    public class InvoiceDbAccessor : DatabaseAccessBase
    {
        /// <summary>
        /// The provider goes to the base class, which exposes it as ConnectionProvider; ReadInvoice
        /// uses that property to open its connection scope.
        /// </summary>
        public InvoiceDbAccessor(SqlConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        /// <summary>
        /// Returns the nullable BUSINESS_UNIT_ID of one header row, turning the scalar object from
        /// ReadOneHeaderColumn into an int? through RecordReaderHelper.
        /// </summary>
        public virtual int? GetBusinessUnitId(int invoiceId)
        {
            return RecordReaderHelper.GetInt32Value(ReadOneHeaderColumn("BUSINESS_UNIT_ID", invoiceId));
        }

        /// <summary>
        /// Same single-column read as GetBusinessUnitId, but the scalar is turned into a string by
        /// RecordReaderHelper.GetStringValue.
        /// </summary>
        public virtual string ReadApaDocumentId(int invoiceId)
        {
            return RecordReaderHelper.GetStringValue(ReadOneHeaderColumn("APA_DOCUMENT_ID", invoiceId));
        }

        /// <summary>
        /// Reads APA_JOB_ID through the same single-column path; UpdateJobId below writes this
        /// column.
        /// </summary>
        public virtual string ReadApaJobId(int invoiceId)
        {
            return RecordReaderHelper.GetStringValue(ReadOneHeaderColumn("APA_JOB_ID", invoiceId));
        }

        /// <summary>
        /// Returns the header and its line items as one Invoice, or null when no header row matches
        /// the ID.
        /// </summary>
        public virtual Galtarix.ApAgility.Model.ObjectModel.Invoice ReadInvoice(int invoiceId)
        {
            // Both the header read and the line read run inside this one scope opened on
            // ConnectionProvider, and the scope is disposed when the method returns.
            using (new SqlConnectionScope(ConnectionProvider))
            {
                Galtarix.ApAgility.Model.ObjectModel.Invoice invoice = ReadHeader(invoiceId);
                // Lines are read only when a header row was found, so an unknown ID costs one
                // query and yields null rather than an Invoice with no header data.
                if (invoice != null)
                    ReadLines(invoiceId, invoice.LineItems);

                return invoice;
            }
        }

        /// <summary>
        /// Raises the invoice's PRIORITY by 10 and stamps LAST_CHANGED_TS; the int returned is
        /// whatever the executor's ExecuteNonQuery reports for the update.
        /// </summary>
        public virtual int IncreasePriority(int invoiceId)
        {
            // The CASE treats a NULL priority as 0 before adding, e.g. NULL becomes 10 and 30
            // becomes 40; without it, NULL + 10 would stay NULL.
            string statement = @"
                UPDATE INVOICE_HEADER SET
                    PRIORITY = CASE WHEN PRIORITY IS NULL THEN 10 ELSE PRIORITY + 10 END,
                    LAST_CHANGED_TS = CURRENT_TIMESTAMP
                WHERE INVOICE_ID = @InvoiceId";

            return CreateExecutor().ExecuteNonQuery(statement, command => {
                AddParameter(command, "InvoiceId", invoiceId);
                });
        }

        /// <summary>
        /// Writes a new APA_JOB_ID for one invoice; unlike IncreasePriority, this statement does
        /// not touch LAST_CHANGED_TS.
        /// </summary>
        public virtual int UpdateJobId(int invoiceId, string jobId)
        {
            string statement = @"
                UPDATE INVOICE_HEADER SET
                    APA_JOB_ID = @jobId 
                WHERE INVOICE_ID = @invoiceId";

            return CreateExecutor().ExecuteNonQuery(statement, command =>
            {
                AddParameter(command, "jobId", jobId);
                // The ID is sent as a decimal value rather than an int.
                AddParameter(command, "invoiceId", (decimal)invoiceId);
            });
        }

        /// <summary>
        /// Sets both the display name and the ID of the invoice's current owner and stamps
        /// LAST_CHANGED_TS in the same UPDATE.
        /// </summary>
        public virtual int ChangeInvoiceOwner(int invoiceId, string resourceId, string resourceName)
        {
            // Parameters: ResourceName, ResourceId, InvoiceId
            string statement = @"
                UPDATE INVOICE_HEADER SET
                    CURRENT_OWNER = @ResourceName,
                    CURRENT_OWNER_ID = @ResourceId,
                    LAST_CHANGED_TS = CURRENT_TIMESTAMP
                WHERE INVOICE_ID = @InvoiceId
            ";

            return CreateExecutor().ExecuteNonQuery(statement, command => {
                AddParameter(command, "ResourceName", resourceName);
                AddParameter(command, "ResourceId", resourceId);
                AddParameter(command, "invoiceId", (decimal)invoiceId);
                });
        }

        /// <summary>
        /// Reads the subset of header columns held by InvoiceWorkflowData; returns null when no row
        /// matches the ID.
        /// </summary>
        public virtual InvoiceWorkflowData ReadWorkflowData(int invoiceId)
        {
            string statement = @"
                SELECT  INVOICE_NUMBER,
                        INVOICE_DATE,
                        VENDOR_NAME1,
                        BUSINESS_UNIT_ID,
                        ORGANIZATION_ID,
                        APA_DOCUMENT_ID,
                        APA_JOB_ID,
                        CURRENT_STATE,
                        CURRENT_OWNER,
                        CURRENT_OWNER_ID,
                        INVOICE_STATUS,
                        INVOICE_AMOUNT,
                        DUE_DATE,
                        DISCOUNT_DUE_DATE
                FROM INVOICE_HEADER
                WHERE INVOICE_ID = @InvoiceId
                ";

            SqlExecutor executor = CreateExecutor();
            // Stays null unless the reader callback runs, which is how a missing invoice turns
            // into a null result.
            InvoiceWorkflowData result = null;
            executor.ExecuteReader(statement,
                command => { AddParameter(command, "InvoiceId", invoiceId); },
                reader =>
                {
                    // The reader indices follow the SELECT list above one to one, so adding or
                    // reordering a column there means renumbering here; Id is filled from the
                    // argument, not from the row.
                    result = new InvoiceWorkflowData
                    {
                        Id = invoiceId,
                        InvoiceNumber = GetStringColumn(reader, 0),
                        InvoiceDate = GetDateColumn(reader, 1),
                        VendorName = GetStringColumn(reader, 2),
                        BusinessUnitId = GetInt32Column(reader, 3),
                        OrganizationId = GetInt32Column(reader, 4),
                        DocumentId = GetStringColumn(reader, 5),
                        JobId = GetStringColumn(reader, 6),
                        CurrentState = GetStringColumn(reader, 7),
                        CurrentOwnerName = GetStringColumn(reader, 8),
                        CurrentOwnerId = GetStringColumn(reader, 9),
                        InvoiceStatus = GetStringColumn(reader, 10),
                        Amount = GetDoubleColumn(reader, 11),
                        DueDate = GetDateColumn(reader, 12),
                        DiscountDueDate = GetDateColumn(reader, 13)
                    };
                });

            return result;
        }

        /// <summary>
        /// Overwrites DUE_DATE for one invoice; like UpdateJobId, it leaves LAST_CHANGED_TS
        /// unchanged.
        /// </summary>
        public virtual int UpdateDueDate(DateTime dueDate, int invoiceId)
        {
            string statement = @"UPDATE 
                INVOICE_HEADER 
                SET DUE_DATE = @dueDate 
                WHERE INVOICE_ID = @invoiceId;";

            return CreateExecutor().ExecuteNonQuery(statement, command =>
            {
                // Here the parameter names carry the leading @ that the placeholders in the
                // statement use.
                AddParameter(command, "@dueDate", dueDate);
                AddParameter(command, "@invoiceId", (decimal)invoiceId);
            });
        }

        /// <summary>
        /// Same shape as UpdateDueDate, writing DISCOUNT_DUE_DATE instead.
        /// </summary>
        public virtual int UpdateDiscountDueDate(DateTime discountDueDate, int invoiceId)
        {
            string statement = @"UPDATE 
                INVOICE_HEADER 
                SET DISCOUNT_DUE_DATE = @discountDueDate 
                WHERE INVOICE_ID = @invoiceId;";

            return CreateExecutor().ExecuteNonQuery(statement, command =>
            {
                AddParameter(command, "@discountDueDate", discountDueDate);
                AddParameter(command, "@invoiceId", (decimal)invoiceId);
            });
        }

        /// <summary>
        /// Returns the invoice numbers of other records that match this invoice on every field
        /// switched on in options, looking first in INVOICE_HEADER and then in ERP_INVOICE; the
        /// list is empty when no check is switched on.
        /// </summary>
        public virtual IList<string> GetPossibleDuplicates(int invoiceId, int invoiceVendorId, string invoiceNumber, decimal invoiceAmount, DateTime invoiceDate, InvoiceValidationOptions options)
        {
            List<SqlParameter> headerParameters;
            // The header query text and its parameter list are built together, so each placeholder
            // in the text has exactly one matching entry in headerParameters.
            var query = BuildGetPossibleDuplicatesFromInvoiceHeadersQuery(invoiceId, invoiceVendorId, invoiceNumber, invoiceAmount, invoiceDate, options, out headerParameters);

            var executor = CreateExecutor();
            List<string> possibleDuplicatesNumbers = new List<string>();

            // With all four flags off there is nothing to compare, so both queries are skipped;
            // this also keeps the ERP builder from being used without a condition, since without
            // the vendor flag it ends its text with WHERE and needs a condition to follow.
            if (!(options.ValidateAmount || options.ValidateDate || options.ValidateNumber || options.ValidateVendor))
            {
                return possibleDuplicatesNumbers;
            }

            // The SqlParameter objects only carry name and value; each pair is copied into the
            // real command through AddParameter.
            executor.ExecuteReader(query,
                command => headerParameters.ForEach(parameter => AddParameter(command, parameter.ParameterName, parameter.Value)),
                reader =>
                {
                    string invoice_number = GetStringColumn(reader, 0);
                    // Null or empty invoice numbers are skipped, and header matches are added
                    // without a duplicate check, so two header rows sharing a number both appear.
                    if (!string.IsNullOrEmpty(invoice_number))
                    {
                        possibleDuplicatesNumbers.Add(invoice_number);
                    }
                });

            List<SqlParameter> erpInvoicesParameters;
            // The ERP query gets its own parameter list from the same inputs and flags.
            string query2 = BuildGetPossibleDuplicatesFromErpInvoicesQuery(invoiceId, invoiceVendorId, invoiceNumber, invoiceAmount, invoiceDate, options, out erpInvoicesParameters);

            executor.ExecuteReader(query2,
                command => erpInvoicesParameters.ForEach(parameter => AddParameter(command, parameter.ParameterName, parameter.Value)),
                reader =>
                {
                    string invoice_number = GetStringColumn(reader, 0);
                    // ERP numbers already in the list are not added again: header rows A1, A1 and
                    // ERP rows A1, B2 give A1, A1, B2.
                    if (!string.IsNullOrEmpty(invoice_number) && !possibleDuplicatesNumbers.Contains(invoice_number))
                    {
                        possibleDuplicatesNumbers.Add(invoice_number);
                    }
                });

            return possibleDuplicatesNumbers;
        }

        /// <summary>
        /// Builds a SELECT of INVOICE_NUMBER over INVOICE_HEADER that always excludes the invoice
        /// being checked and adds one AND condition per enabled flag, filling parameters in step.
        /// </summary>
        internal string BuildGetPossibleDuplicatesFromInvoiceHeadersQuery(int invoiceId, int invoiceVendorId, string invoiceNumber, decimal invoiceAmount, DateTime invoiceDate, InvoiceValidationOptions options, out List<SqlParameter> parameters)
        {
            var query = new StringBuilder();
            parameters = new List<SqlParameter>();

            // The invoice's own ID is always the first condition, so each optional filter below
            // can simply start with AND.
            query.Append("SELECT INVOICE_NUMBER FROM INVOICE_HEADER WHERE INVOICE_ID != @invoiceId ");
            parameters.Add(new SqlParameter()
            {
                ParameterName = "@invoiceId",
                Value = invoiceId,
            });

            // For example, with only vendor and number enabled the text becomes the base SELECT
            // followed by AND APA_VENDOR_ID = @invoiceVendorId AND INVOICE_NUMBER =
            // @invoiceNumber, with three parameters.
            if (options.ValidateVendor)
            {
                query.Append(" AND APA_VENDOR_ID = @invoiceVendorId");
                parameters.Add(new SqlParameter()
                {
                    ParameterName = "@invoiceVendorId",
                    Value = invoiceVendorId,
                });
            }

            if (options.ValidateNumber)
            {
                query.Append(" AND INVOICE_NUMBER = @invoiceNumber");
                parameters.Add(new SqlParameter()
                {
                    ParameterName = "@invoiceNumber",
                    Value = invoiceNumber,
                });
            }

            if (options.ValidateDate)
            {
                query.Append(" AND INVOICE_DATE = @invoiceDate");
                parameters.Add(new SqlParameter()
                {
                    ParameterName = "@invoiceDate",
                    Value = invoiceDate,
                });
            }

            // Amount is compared for exact equality with the decimal passed in.
            if (options.ValidateAmount)
            {
                query.Append(" AND INVOICE_AMOUNT = @invoiceAmount");
                parameters.Add(new SqlParameter()
                {
                    ParameterName = "@invoiceAmount",
                    Value = invoiceAmount,
                });
            }
            // The caller receives the text here and the parameter list through the out argument;
            // both must be used together.
            return query.ToString();
        }

        /// <summary>
        /// Builds the ERP_INVOICE counterpart of the header query; it has no condition on the
        /// invoice ID and needs at least one flag set, which GetPossibleDuplicates checks before
        /// calling it.
        /// </summary>
        internal string BuildGetPossibleDuplicatesFromErpInvoicesQuery(int invoiceId, int invoiceVendorId, string invoiceNumber, decimal invoiceAmount, DateTime invoiceDate, InvoiceValidationOptions options, out List<SqlParameter> parameters)
        {
            var query = new StringBuilder();
            parameters = new List<SqlParameter>();
            // Tracks whether a condition has been written after WHERE, so the next one is prefixed
            // with AND and the first one is not.
            bool whereAppended = false;

            if (options.ValidateVendor)
            {
                // ERP rows hold an ERP vendor ID, so the vendor check joins VENDOR_MASTER_DATA to
                // compare against the application's VENDOR_ID; this branch writes its own WHERE
                // with the first condition.
                query.Append(@"
                    SELECT 
                        INVOICE_NUMBER 
                    FROM 
                        ERP_INVOICE ei 
                    JOIN 
                        VENDOR_MASTER_DATA vmd ON ei.ERP_VENDOR_ID = vmd.ERP_VENDOR_ID 
                    WHERE vmd.VENDOR_ID = @invoiceVendorId");
                parameters.Add(new SqlParameter
                {
                    ParameterName = "@invoiceVendorId",
                    Value = invoiceVendorId,
                });

                whereAppended = true;
            }
            else
            {
                // Without the vendor check the text ends in WHERE, and the next enabled flag
                // supplies the first condition.
                query.Append("SELECT INVOICE_NUMBER FROM ERP_INVOICE WHERE ");
            }

            if (options.ValidateNumber)
            {
                // For example, with vendor off and number and amount on, the result is WHERE
                // INVOICE_NUMBER = @invoiceNumber AND INVOICE_AMOUNT = @invoiceAmount.
                if (whereAppended)
                    query.Append(" AND ");

                query.Append("INVOICE_NUMBER = @invoiceNumber");
                parameters.Add(new SqlParameter
                {
                    ParameterName = "@invoiceNumber",
                    Value = invoiceNumber,
                });

                whereAppended = true;
            }

            if (options.ValidateDate)
            {
                if (whereAppended)
                    query.Append(" AND ");

                query.Append("INVOICE_DATE = @invoiceDate");
                parameters.Add(new SqlParameter
                {
                    ParameterName = "@invoiceDate",
                    Value = invoiceDate,
                });

                whereAppended = true;
            }

            // The amount condition is the last one written, so whereAppended is not updated after
            // it.
            if (options.ValidateAmount)
            {
                if (whereAppended)
                    query.Append(" AND ");

                query.Append("INVOICE_AMOUNT = @invoiceAmount");
                parameters.Add(new SqlParameter
                {
                    ParameterName = "@invoiceAmount",
                    Value = invoiceAmount,
                });
            }

            return query.ToString();
        }

        /// <summary>
        /// Maps one INVOICE_HEADER row into a new Invoice, or returns null when the ID matches no
        /// row; line items are left to ReadLines.
        /// </summary>
        private Galtarix.ApAgility.Model.ObjectModel.Invoice ReadHeader(int invoiceId)
        {
            Galtarix.ApAgility.Model.ObjectModel.Invoice result = null;
            // There are 109 columns, indexed 0 to 108 below; the order here fixes every index used
            // in the reader callback.
            string statement = @"
                SELECT
                    INVOICE_ID,
                    BUSINESS_UNIT_ID,
                    ORGANIZATION_ID,
	                INVOICE_STATUS,
	                INVOICE_NUMBER,
	                INVOICE_DATE,
	                INVOICE_TYPE,
	                INVOICE_AMOUNT,
	                BILL_TO_NAME,
	                COMPANY_CODE,
	                PO_NUMBER,
	                PO_EXTENTION,
	                POR_NUMBER,
	                PO_TYPE,
	                POR_SUBSCRIBER_NO,
	                CREATED_DATE,
	                DUE_DATE,
	                DOCUMENT_TYPE,
	                PAYMENT_COMMENTS,
	                PAYMENT_REFERENCE,
	                CURRENCY,
	                AMT_POSTAGE,
	                AMT_MISCELLANEOUS,
	                AMT_FREIGHT,
	                AMT_PST,
	                AMT_HST,
	                NET_AMOUNT0,
	                NET_AMOUNT1,
	                NET_AMOUNT2,
	                NET_AMOUNT3,
	                NET_AMOUNT4,
	                TAXAMOUNT1,
	                TAXAMOUNT2,
	                TAXAMOUNT3,
	                TAXAMOUNT4,
	                TAXRATE1,
	                TAXRATE2,
	                TAXRATE3,
	                TAXRATE4,
	                SiteID,
                    APA_VENDOR_ID,
	                Vendor_ID,
	                Vendor_CITY,
	                Vendor_NAME1,
	                Vendor_NAME2,
	                Vendor_State,
	                Vendor_Street1,
	                Vendor_Street2,
	                Vendor_VAT,
	                Vendor_VAT_RegNo,
	                Vendor_ZIP,
	                APA_JOB_ID,
	                IPA_JOB_ID,
	                APA_DOCUMENT_ID,
	                IPA_DOCUMENT_ID,
	                ALTERNATE_PAYEE,
	                ALTERNATE_PAYEE_ADDRESS,
	                BILL_TO_VAT_REG_NO,
	                CUSTOM1,
	                CUSTOM2,
	                CUSTOM3,
	                CUSTOM4,
	                CUSTOM5,
	                DELIVERY_NOTE,
	                INVALID_REASON,
                    DISCOUNT,
                    DISCOUNT_DUE_DATE,
                    CURRENT_STATE,
                    CURRENT_OWNER,
                    LAST_CHANGED_TS,
                    ACCOUNT_NUMBER,
                    AMOUNT_WITHHOLDING_TAX,
                    APPROVE_TIME,
                    APPROVER_NAME,
                    BANK_ACCOUNT,
                    BANK_ACCOUNT_CODE,
                    BIC,
                    IPA_BUSINESS_UNIT_NAME,
                    DELIVERY_DATE,
                    IPA_EMPLOYEE_ID,
                    IPA_EMPLOYEE_INDEX_ID,
                    IPA_EMPLOYEE_NAME,
                    EXCHANGE_RATE,
                    IBAN,
                    ICMS,
                    IPA_CLIENT_NAME,
                    ISR_RETENTION,
                    LINE_ITEMS,
                    LOCAL_VAT_AMOUNT,
                    MEXICAN_UUID,
                    IPA_ORGANIZATION_NAME,
                    IPA_ORGANIZATION_ID,
                    IPA_VENDOR_INDEX_ID,
                    YOUR_REF,
                    PASSWORD_CN,
                    INVOICE_CODE_CN,
                    NOT_DUPLICATE,
                    CURRENT_OWNER_ID,
                    PRIORITY,
	                STATUS_TAB_MESSAGE,
	                ECM_DOCUMENT_ID,
	                DOCUMENT_LINK,
	                ERP_PO_TYPE,
	                SCAN_DATE,
	                SUB_TOTAL,
	                URN,
                    IPA_INVALID_REASON_CODE,
                    IPA_INVALID_REASON_RULE,
                    PAYMENT_METHOD
                FROM INVOICE_HEADER
                WHERE INVOICE_ID = @InvoiceId;
";
            CreateExecutor().ExecuteReader(statement,
                command => { AddParameter(command, "InvoiceId", invoiceId); },
                reader =>
                {
                    // The Invoice is created only when a row is read, so the null initial value of
                    // result signals that nothing was found.
                    result = new Galtarix.ApAgility.Model.ObjectModel.Invoice();
                    
                    // INVOICE_ID uses .Value on the nullable column read, so a NULL in this column
                    // would throw instead of producing an Invoice.
                    result.InvoiceId = GetInt32Column(reader, 0).Value;
                    result.BusinessUnitId = GetInt32Column(reader, 1);
                    result.OrganizationId = GetInt32Column(reader, 2);
                    result.InvoiceStatus = GetStringColumn(reader, 3);
                    result.InvoiceNumber = GetStringColumn(reader, 4);
                    result.InvoiceDate = GetDateColumn(reader, 5);
                    result.InvoiceType = GetStringColumn(reader, 6);
                    result.InvoiceAmount = GetDoubleColumn(reader, 7);
                    result.BillToName = GetStringColumn(reader, 8);
                    result.CompanyCode = GetStringColumn(reader, 9);
                    result.PoNumber = GetStringColumn(reader, 10);
                    result.PoExtension = GetStringColumn(reader, 11);
                    result.PorNumber = GetStringColumn(reader, 12);
                    result.PoType = GetStringColumn(reader, 13);
                    result.PorSubscriberNumber = GetStringColumn(reader, 14);
                    result.CreatedDate = GetDateColumn(reader, 15);
                    result.DueDate = GetDateColumn(reader, 16);
                    result.DocumentType = GetStringColumn(reader, 17);
                    result.PaymentComments = GetStringColumn(reader, 18);
                    result.PaymentReference = GetStringColumn(reader, 19);
                    result.Currency = GetStringColumn(reader, 20);
                    result.PostageAmount = GetDoubleColumn(reader, 21);
                    result.MiscellaneousAmount = GetDoubleColumn(reader, 22);
                    result.FreightAmount = GetDoubleColumn(reader, 23);
                    result.PstAmount = GetDoubleColumn(reader, 24);
                    result.HstAmount = GetDoubleColumn(reader, 25);
                    result.NetAmount0 = GetDoubleColumn(reader, 26);
                    result.NetAmount1 = GetDoubleColumn(reader, 27);
                    result.NetAmount2 = GetDoubleColumn(reader, 28);
                    result.NetAmount3 = GetDoubleColumn(reader, 29);
                    result.NetAmount4 = GetDoubleColumn(reader, 30);
                    result.TaxAmount1 = GetDoubleColumn(reader, 31);
                    result.TaxAmount2 = GetDoubleColumn(reader, 32);
                    result.TaxAmount3 = GetDoubleColumn(reader, 33);
                    result.TaxAmount4 = GetDoubleColumn(reader, 34);
                    result.TaxRate1 = GetDoubleColumn(reader, 35);
                    result.TaxRate2 = GetDoubleColumn(reader, 36);
                    result.TaxRate3 = GetDoubleColumn(reader, 37);
                    result.TaxRate4 = GetDoubleColumn(reader, 38);
                    // The mapping is by position, not by name: SiteID goes to VendorSiteId,
                    // APA_VENDOR_ID at index 40 to the int VendorId, and Vendor_ID at index 41 to
                    // the string IpaVendorId.
                    result.VendorSiteId = GetStringColumn(reader, 39);
                    result.VendorId = GetInt32Column(reader, 40);
                    result.IpaVendorId  = GetStringColumn(reader, 41);
                    result.VendorCity = GetStringColumn(reader, 42);
                    result.VendorName1 = GetStringColumn(reader, 43);
                    result.VendorName2 = GetStringColumn(reader, 44);
                    result.VendorState = GetStringColumn(reader, 45);
                    result.VendorAddress1 = GetStringColumn(reader, 46);
                    result.VendorAddress2 = GetStringColumn(reader, 47);
                    result.VendorVat = GetStringColumn(reader, 48);
                    result.VendorVatRegNo = GetStringColumn(reader, 49);
                    result.VendorZip = GetStringColumn(reader, 50);
                    result.ApaJobId = GetStringColumn(reader, 51);
                    result.IpaJobId = GetStringColumn(reader, 52);
                    result.ApaDocumentId = GetStringColumn(reader, 53);
                    result.IpaDocumentId = GetStringColumn(reader, 54);
                    result.AlternatePayee = GetStringColumn(reader, 55);
                    result.AlternatePayeeAddress = GetStringColumn(reader, 56);
                    result.BillToVatRegNo = GetStringColumn(reader, 57);
                    result.Custom1 = GetStringColumn(reader, 58);
                    result.Custom2 = GetStringColumn(reader, 59);
                    result.Custom3 = GetStringColumn(reader, 60);
                    result.Custom4 = GetStringColumn(reader, 61);
                    result.Custom5 = GetStringColumn(reader, 62);
                    result.DeliveryNote = GetStringColumn(reader, 63);
                    result.InvalidReason = GetStringColumn(reader, 64);
                    result.Discount = GetDoubleColumn(reader, 65);
                    result.DiscountDueDate = GetDateColumn(reader, 66);
                    result.CurrentState = GetStringColumn(reader, 67);
                    result.CurrentOwner = GetStringColumn(reader, 68);
                    result.LastChangedTs = GetDateColumn(reader, 69);
                    result.AccountNumber = GetStringColumn(reader, 70);
                    result.AmountWithholdingTax = GetDoubleColumn(reader, 71);
                    result.ApproveTime = GetDateColumn(reader, 72);
                    result.ApproverName = GetStringColumn(reader, 73);
                    result.BankAccount = GetStringColumn(reader, 74);
                    result.BankAccountCode = GetStringColumn(reader, 75);
                    result.Bic = GetStringColumn(reader, 76);
                    result.IpaBusinessUnitName = GetStringColumn(reader, 77);
                    result.DeliveryDate = GetDateColumn(reader, 78);
                    result.EmployeeId = GetStringColumn(reader, 79);
                    result.EmployeeIndexId = GetStringColumn(reader, 80);
                    result.EmployeeName = GetStringColumn(reader, 81);
                    result.ExchangeRate = GetDoubleColumn(reader, 82);
                    result.Iban = GetStringColumn(reader, 83);
                    result.Icms = GetDoubleColumn(reader, 84);
                    result.IpaClientName = GetStringColumn(reader, 85);
                    result.IsrRetention = GetDoubleColumn(reader, 86);
                    // LineItemsField holds the text of the LINE_ITEMS column and is separate from
                    // the LineItems list that ReadLines fills.
                    result.LineItemsField = GetStringColumn(reader, 87);
                    result.LocalVatAmount = GetDoubleColumn(reader, 88);
                    result.MexicanUuid = GetStringColumn(reader, 89);
                    result.IpaOrganizationName = GetStringColumn(reader, 90);
                    result.IpaOrganizationId = GetStringColumn(reader, 91);
                    result.IpaVendorIndexId = GetStringColumn(reader, 92);
                    result.YourRef = GetStringColumn(reader, 93);
                    result.PasswordCn = GetStringColumn(reader, 94);
                    result.InvoiceCodeCn = GetStringColumn(reader, 95);
                    // NOT_DUPLICATE is the only column read with GetBoolColumn.
                    result.NotDuplicate = GetBoolColumn(reader, 96);
                    result.CurrentOwnerId = GetStringColumn(reader, 97);
                    result.Priority = GetInt32Column(reader, 98);
                    result.StatusTabMessage = GetStringColumn(reader, 99);
                    result.EcmDocumentId = GetStringColumn(reader, 100);
                    result.DocumentLink = GetStringColumn(reader, 101);
                    result.ErpPoType = GetStringColumn(reader, 102);
                    result.ScanDate = GetDateColumn(reader, 103);
                    result.SubTotal = GetDoubleColumn(reader, 104);
                    result.Urn = GetStringColumn(reader, 105);
                    result.IpaInvalidReasonCode = GetStringColumn(reader, 106);
                    result.IpaInvalidReasonRule = GetStringColumn(reader, 107);
                    result.PaymentMethod = GetStringColumn(reader, 108);
                });

            // Null here makes ReadInvoice skip the line read and return null.
            return result;
        }

        /// <summary>
        /// Appends one InvoiceLine per INVOICE_LINE row of the invoice to the list passed in, which
        /// the caller must supply; the list is not cleared first.
        /// </summary>
        private void ReadLines(int invoiceId, IList<Galtarix.ApAgility.Model.ObjectModel.InvoiceLine> lines)
        {
            // There is no ORDER BY, so lines arrive in whatever order the server returns them; the
            // 50 columns here map to indices 0 to 49 below.
            string statement = @"
                SELECT
                    LINE_ID,
	                LINE_NUMBER,
	                LINE_TYPE,
	                PO_NUMBER,
	                MATERIAL_NUMBER,
	                DESCRIPTION,
	                QTY,
	                UNIT_OF_QTY,
	                UNIT_OF_M,
	                UNIT_PRICE,
	                DISCOUNT,
	                TOTAl,
	                CATEGORY,                    
	                TAX_RATE,
	                TAX_AMOUNT,
                    ORIGINAL_LINE_NUMBER,
	                CHARGE_CODE,
	                CHARGE_CODE_ID,
	                COMPANY_CODE,
	                ERP_PO_TYPE,
	                MATERIAL_GROUP,
	                PLANT,
	                PO_LINE_NUMBER,
	                PUOM,
	                QTY_PUOM,
	                TAXABLE_AMOUNT,
	                TAX_CODE,
	                ACTIVITY,
	                BUSINESS_AREA,	
	                COST_CENTER,
	                DB_CR_INDICATOR,
	                INTERNAL_ORDER,
	                NETWORK,
	                PROFIT_CENTER,
	                SALES_ORDER,
	                SALES_ORDER_ITEM,
	                TAX_JUR_CODE,
	                WBS_ELEM,
                    GL_ACCOUNT,
                    CONDITION_COUNT,
                    CONDITION_STEP_NO,
                    CONDITION_TYPE,
                    FREIGHT_VENDOR,
                    GR_DOC_ITEM,
                    GR_DOC_NO,
                    GR_DOC_YEAR,
                    IPA_LINE_TYPE,
                    SHEET_ITEM,
                    SHEET_NO,
                    IPA_BUSINESS_UNIT
                FROM INVOICE_LINE
                WHERE INVOICE_ID=@InvoiceId
                ";

            CreateExecutor().ExecuteReader(statement,
                command => { AddParameter(command, "InvoiceId", invoiceId); },
                reader =>
                {
                    // LINE_ID and LINE_NUMBER use .Value and so must not be NULL; the other
                    // columns map to nullable or string properties, and UNIT_OF_QTY is read as a
                    // double into UoQ.
                    Galtarix.ApAgility.Model.ObjectModel.InvoiceLine line = new Galtarix.ApAgility.Model.ObjectModel.InvoiceLine
                    {
                        LineId = GetInt32Column(reader, 0).Value,
                        LineNumber = GetInt32Column(reader, 1).Value,
                        LineType = GetStringColumn(reader, 2),
                        PoNumber = GetStringColumn(reader, 3),
                        MaterialNumber = GetStringColumn(reader, 4),
                        Description = GetStringColumn(reader, 5),
                        Quantity = GetDoubleColumn(reader, 6),
                        UoQ = GetDoubleColumn(reader, 7),
                        UoM = GetStringColumn(reader, 8),
                        UnitPrice = GetDoubleColumn(reader, 9),
                        Discount = GetDoubleColumn(reader, 10),

                        TotalPrice = GetDoubleColumn(reader, 11),
                        Category = GetStringColumn(reader, 12),
                        TaxRate = GetDoubleColumn(reader, 13),
                        TaxAmount = GetDoubleColumn(reader, 14),
                        OriginalLineNumber = GetDoubleColumn(reader, 15),

                        ChargeCode = GetStringColumn(reader, 16),
                        ChargeCodeId = GetStringColumn(reader, 17),
                        CompanyCode = GetStringColumn(reader, 18),
                        ErpPoType = GetStringColumn(reader, 19),
                        MaterialGroup = GetStringColumn(reader, 20),
                        Plant = GetStringColumn(reader, 21),
                        PoLineNumber = GetStringColumn(reader, 22),
                        Puom = GetStringColumn(reader, 23),
                        QtyPuom = GetDoubleColumn(reader, 24),
                        TaxableAmount = GetDoubleColumn(reader, 25),
                        TaxCode = GetStringColumn(reader, 26),
                        Activity = GetStringColumn(reader, 27),
                        BusinessArea = GetStringColumn(reader, 28),
                        CostCenter = GetStringColumn(reader, 29),
                        DbCrIndicator = GetStringColumn(reader, 30),
                        InternalOrder = GetStringColumn(reader, 31),
                        Network = GetStringColumn(reader, 32),
                        ProfitCenter = GetStringColumn(reader, 33),
                        SalesOrder = GetStringColumn(reader, 34),
                        SalesOrderItem = GetStringColumn(reader, 35),
                        TaxJurCode = GetStringColumn(reader, 36),
                        WbsElem = GetStringColumn(reader, 37),
                        GlAccount = GetStringColumn(reader, 38),
                        ConditionCount = GetStringColumn(reader, 39),
                        ConditionStepNo = GetStringColumn(reader, 40),
                        ConditionType = GetStringColumn(reader, 41),
                        FreightVendor = GetStringColumn(reader, 42),
                        GrDocItem = GetStringColumn(reader, 43),
                        GrDocNo = GetStringColumn(reader, 44),
                        GrDocYear = GetStringColumn(reader, 45),
                        IpaLineType = GetStringColumn(reader, 46),
                        SheetItem = GetStringColumn(reader, 47),
                        SheetNo = GetStringColumn(reader, 48),
                        IpaBusinessUnit = GetStringColumn(reader, 49)
                    };

                    // Each row is added to the caller's list, which ReadInvoice passes as
                    // invoice.LineItems.
                    lines.Add(line);
                });
        }

        /// <summary>
        /// Returns the raw scalar of one INVOICE_HEADER column for one invoice, leaving conversion
        /// to the caller; the column name is written into the statement text because a column name
        /// cannot be a SQL parameter, and the callers in this class pass literal names.
        /// </summary>
        private object ReadOneHeaderColumn(string columnName, int invoiceId)
        {
            // For example, ReadApaJobId(42) runs SELECT APA_JOB_ID FROM INVOICE_HEADER WHERE
            // INVOICE_ID=@InvoiceId with @InvoiceId set to 42.
            string statement = string.Format("SELECT {0} FROM INVOICE_HEADER WHERE INVOICE_ID=@InvoiceId", columnName);
            return CreateExecutor().ExecuteScalar(statement,
                command => { AddParameter(command, "InvoiceId", invoiceId); });
        }
    }
}
