/*
 * Validates one stored invoice against a fixed sequence of field, reference-data, payment-term,
 * duplicate and mandatory-field rules, and returns the resulting error messages. ValidateInvoice
 * loads the invoice, runs the checks in order and collects integer error codes, plus a per-code
 * dictionary of message parameters for the codes that carry details. Later checks read the codes
 * already collected to skip rules whose inputs are missing or invalid. On the way it may compute
 * missing due and discount due dates from the vendor's payment terms and write them back to the
 * invoice. It then records the codes as a validation history entry and reads the stored messages
 * back to build the newline-joined result.
 */
using Galtarix.ApAgility.Model;
using Galtarix.ApAgility.Model.Data;
using Galtarix.ApAgility.Model.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.ApAgility.Workflow
{
    /// <summary>
    /// Each instance holds its own set of database accessors, and every accessor is built from the
    /// same connection provider. Validation state lives only in locals of ValidateInvoice, so a
    /// call leaves no state on the instance apart from its writes to the database.
    /// </summary>
    public class InvoiceValidation
    {
        /// <summary>
        /// Codes passed to InsertValidationResult to identify each failed rule. ValidateInvoice
        /// also tests whether some of them, such as the invoice date, vendor and amount codes, are
        /// already in its list before it runs the due date and duplicate checks.
        /// </summary>
        private static readonly int BusinessUnitErrorCode = 1;
        private static readonly int InvoiceNumberErrorCode = 2;
        private static readonly int InvoiceDateEmptyErrorCode = 3;
        private static readonly int InvoiceDateInvalidErrorCode = 4;
        private static readonly int InvoiceAmountErrorCode = 5;
        private static readonly int VendorIdErrorCode = 10;
        private static readonly int InvalidReasonSpecifiedErrorCode = 11;
        private static readonly int PoNumberEmptyErrorCode = 12;
        private static readonly int PoNumberInvalidErrorCode = 13;
        private static readonly int InvoiceCurrencyErrorCode = 14;
        private static readonly int DueDateErrorCode = 15;
        private static readonly int PossibleDuplicatesErrorCode = 16;
        private static readonly int MandatoryFieldsEmptyErrorCode = 17;
        private static readonly int VendorIsNotActiveErrorCode = 18;
        private static readonly int BusinessUnitIsNotActiveErrorCode = 19;

        /// <summary>
        /// These accessors are assigned only by the ServiceContext constructor and are used by the
        /// validation methods below.
        /// </summary>
        private readonly VendorDbAccessor vendorDbAccessor;
        private readonly BusinessUnitDbAccessor businessUnitDbAccessor;
        private readonly ValidationHistoryDbAccessor validationHistoryDbAccessor;
        private readonly PoHeaderDbAccessor poHeaderDbAccessor;
        private readonly InvoiceValidationOptionDbAccessor invoiceValidationOptionDbAccessor;
        private readonly PaymentTermDbAccessor paymentTermDbAccessor;
        private readonly CurrencyCodeDbAccessor currencyCodeDbAccessor;
        private readonly InvoiceDbAccessor invoiceDbAccessor;
        private readonly OrganizationFieldDbAccessor organizationFieldDbAccessor;

        /// <summary>
        /// Compared with == against InvoiceType, so the match is ordinal and case-sensitive; only
        /// an exact "PO" turns on the PO number checks.
        /// </summary>
        private static readonly string PoInvoiceType = "PO";
        /// <summary>
        /// Keys of the parameter dictionaries stored with an error code; each dictionary maps one
        /// or more of these keys to the offending value as a string.
        /// </summary>
        private static readonly string InvoiceDateParameter = "@InvoiceDate";
        private static readonly string InvalidReasonRuleParameter = "@InvalidReasonRule";
        private static readonly string PoNumberParameter = "@PoNumber";
        private static readonly string CurrencyParameter = "@Currency";
        private static readonly string TermIdParameter = "@TermId";
        private static readonly string DueDaysParameter = "@DueDays";
        private static readonly string DueDayOfMonthParameter = "@DueDayOfMonth";
        private static readonly string DueMonthsForwardParameter = "@DueMonthsForward";
        private static readonly string PossibleDuplicatesNumbersParameter = "@PossibleDuplicatesNumbers";
        private static readonly string MandatoryFieldsParameter = "@MandatoryFields";
        private static readonly string VendorIdParameter = "@VendorId";
        private static readonly string BusinessUnitIdParameter = "@BusinessUnitId";

        /// <summary>
        /// Creates an instance with every accessor field left null; only the ServiceContext
        /// constructor prepares the instance for the methods that query the database.
        /// </summary>
        public InvoiceValidation()
        {
        }

        /// <summary>
        /// Builds every accessor from context.ApaConnectionProvider, so all queries and updates
        /// made during a validation go through that one provider.
        /// </summary>
        public InvoiceValidation(ServiceContext context)
        {
            vendorDbAccessor = new VendorDbAccessor(context.ApaConnectionProvider);
            businessUnitDbAccessor = new BusinessUnitDbAccessor(context.ApaConnectionProvider);
            validationHistoryDbAccessor = new ValidationHistoryDbAccessor(context.ApaConnectionProvider);
            poHeaderDbAccessor = new PoHeaderDbAccessor(context.ApaConnectionProvider);
            invoiceValidationOptionDbAccessor = new InvoiceValidationOptionDbAccessor(context.ApaConnectionProvider);
            paymentTermDbAccessor = new PaymentTermDbAccessor(context.ApaConnectionProvider);
            currencyCodeDbAccessor = new CurrencyCodeDbAccessor(context.ApaConnectionProvider);
            invoiceDbAccessor = new InvoiceDbAccessor(context.ApaConnectionProvider);
            organizationFieldDbAccessor = new OrganizationFieldDbAccessor(context.ApaConnectionProvider);
        }

        /// <summary>
        /// Exposes the stored options so a caller can adjust them and pass them back to
        /// ValidateInvoice.
        /// </summary>
        public InvoiceValidationOptions GetInvoiceValidationOptions()
        {
            return invoiceValidationOptionDbAccessor.GetInvoiceValidationOptions();
        }

        /// <summary>
        /// Validate an invoice, store the validation result and return the error messages
        /// </summary>
        /// <param name="invoiceId"></param>
        /// <param name="validationType"></param>
        /// <param name="validationOptions">Options to change the validation rules</param>
        /// <returns></returns>
        public string ValidateInvoice(int invoiceId, string validationType = "Process", InvoiceValidationOptions validationOptions = null)
        {
            // The loaded invoice is changed in memory later in this method when due dates are
            // computed, and those values are also written back through UpdateDueDate and
            // UpdateDiscountDueDate.
            Invoice invoiceData = invoiceDbAccessor.ReadInvoice(invoiceId);
            // errorCodes keeps the order in which rules fail; errorWithParameters holds details
            // only for the codes that need them. Each code is added to the dictionary at most
            // once, because the branches that add DueDateErrorCode exclude each other and
            // Dictionary.Add throws on a repeated key.
            IList<int> errorCodes = new List<int>();
            IDictionary<int, Dictionary<string, string>> errorWithParameters = new Dictionary<int, Dictionary<string, string>>();

            // With no options, InvoiceValidationOptions.Default is used; in this method the
            // options only reach the duplicate search.
            if (validationOptions == null)
                validationOptions = InvoiceValidationOptions.Default;

            //  Business Unit is not empty
            if (!CheckBusinessUnitNotEmpty(invoiceData.BusinessUnitId))
            {
                // A missing business unit records only the empty-unit code; the active check is
                // skipped because it needs BusinessUnitId.Value.
                errorCodes.Add(BusinessUnitErrorCode);
            }
            else
            {
                // The active check runs only for a present unit, so an invoice gets either the
                // empty code or the inactive code for its business unit, never both.
                if (!CheckBusinessUnitIsActive(invoiceData.BusinessUnitId.Value))
                {
                    errorCodes.Add(BusinessUnitIsNotActiveErrorCode);
                    errorWithParameters.Add(BusinessUnitIsNotActiveErrorCode, new Dictionary<string, string> { { BusinessUnitIdParameter, invoiceData.BusinessUnitId.ToString() } });
                }
            }

            //  Vendor code is not empty
            if (!CheckVendorNotEmpty(invoiceData.VendorId))
            {
                // Recording VendorIdErrorCode also suppresses the due date computation and the
                // duplicate search further down, since both need VendorId.Value.
                errorCodes.Add(VendorIdErrorCode);
            }
            else
            {
                // An inactive vendor is reported, but unlike a missing vendor it does not block
                // the due date and duplicate checks.
                if (!CheckVendorIsActive(invoiceData.VendorId.Value))
                {
                    errorCodes.Add(VendorIsNotActiveErrorCode);
                    errorWithParameters.Add(VendorIsNotActiveErrorCode, new Dictionary<string, string> { { VendorIdParameter, invoiceData.VendorId.ToString() } });
                }
            }

            //  Invoice number is not empty 
            if (!CheckNumberNotEmpty(invoiceData.InvoiceNumber))
            {
                // An empty string counts as missing, like null; a whitespace-only number passes.
                errorCodes.Add(InvoiceNumberErrorCode);
            }

            //  Invoice date is not empty
            if (!CheckInvoiceDateNotEmpty(invoiceData.InvoiceDate))
            {
                // The future-date test is in the else branch, so a missing date gives only code 3
                // and never code 4.
                errorCodes.Add(InvoiceDateEmptyErrorCode);
            }
            //  Invoice date is not future: Invoice.InvoiceDate<=GETDATE()
            else if (!CheckInvoiceDateNotFuture(invoiceData.InvoiceDate))
            {
                // A date later than the local DateTime.Now fails; the parameter is the date
                // formatted with the current culture by DateTime.ToString().
                errorCodes.Add(InvoiceDateInvalidErrorCode);
                errorWithParameters.Add(InvoiceDateInvalidErrorCode, new Dictionary<string, string> { { InvoiceDateParameter, invoiceData.InvoiceDate.ToString() } });
            }

            //  Invoice Amount is not empty
            if (!CheckAmountNotEmpty(invoiceData.InvoiceAmount))
            {
                // Only a null amount fails; zero and negative amounts pass.
                errorCodes.Add(InvoiceAmountErrorCode);
            }

            //  Invalid reason should be empty
            if (!CheckInvalidReasonEmpty(invoiceData.IpaInvalidReasonRule))
            {
                // Any non-empty reason rule fails the invoice, including whitespace; the reason
                // text is stored as the message parameter.
                errorCodes.Add(InvalidReasonSpecifiedErrorCode);
                errorWithParameters.Add(InvalidReasonSpecifiedErrorCode, new Dictionary<string, string> { { InvalidReasonRuleParameter, invoiceData.IpaInvalidReasonRule ?? string.Empty } });
            }

            // Invoices of any other type, including a null type, skip both PO checks.
            if (invoiceData.InvoiceType == PoInvoiceType)
            {
                //  PO Number is not empty
                if (!CheckPoNumberNotEmpty(invoiceData.PoNumber))
                {
                    // An existence lookup is done only for a non-empty PO number, so an empty
                    // number gives code 12 alone and never also code 13.
                    errorCodes.Add(PoNumberEmptyErrorCode);
                }
                else if (!CheckPoHeaderExists(invoiceData.PoNumber))
                {
                    // The PO is treated as unknown when the accessor returns null for its header
                    // id.
                    errorCodes.Add(PoNumberInvalidErrorCode);
                    errorWithParameters.Add(PoNumberInvalidErrorCode, new Dictionary<string, string> { { PoNumberParameter, invoiceData.PoNumber ?? string.Empty } });
                }
            }
            // Runs for every invoice; a null or empty currency fails without a database query, and
            // the parameter then becomes an empty string.
            if (!CheckCurrency(invoiceData.Currency))
            {
                errorCodes.Add(InvoiceCurrencyErrorCode);
                errorWithParameters.Add(InvoiceCurrencyErrorCode, new Dictionary<string, string> { { CurrencyParameter, invoiceData.Currency ?? string.Empty } });
            }

            // Due dates are computed only when the invoice date is present and not in the future
            // and the vendor is present, because the code below uses InvoiceDate.Value and
            // VendorId.Value.
            if (!errorCodes.Contains(InvoiceDateEmptyErrorCode) && !errorCodes.Contains(InvoiceDateInvalidErrorCode) && !errorCodes.Contains(VendorIdErrorCode))
            {
                // When both dates are already set, no payment term is read and neither date is
                // changed.
                if (!invoiceData.DueDate.HasValue || !invoiceData.DiscountDueDate.HasValue)
                {
                    // The payment term comes from the vendor, not from the invoice.
                    var termId = vendorDbAccessor.GetPaymentTermIdByVendorId(invoiceData.VendorId.Value);

                    if (!termId.HasValue)
                    {
                        // A vendor without a payment term is reported as a due date error even
                        // when only the discount due date was missing; all four parameters are
                        // then empty strings.
                        errorCodes.Add(DueDateErrorCode);
                        errorWithParameters.Add(DueDateErrorCode, new Dictionary<string, string> { { TermIdParameter, string.Empty }, { DueDaysParameter, string.Empty }, { DueDayOfMonthParameter, string.Empty }, { DueMonthsForwardParameter, string.Empty } });
                    }
                    else
                    {
                        // The same list of term details is searched twice, once for the due date
                        // and once for the discount due date.
                        var paymentTermDetails = paymentTermDbAccessor.GetPaymentTermDetailsByTermId(termId.Value);
                        // Tracks the last detail tried, so that a failure can report its values in
                        // the message parameters.
                        PaymentTermDetail paymentTermDetail = null;

                        if (!invoiceData.DueDate.HasValue)
                        {
                            //  Find first paymentTermDetail that allows to calculate DueDate
                            foreach (var paymentTermDetailCur in paymentTermDetails)
                            {
                                // Set before computing, so after a loop with no result it refers
                                // to the last detail in the list; with an empty list it stays
                                // null.
                                paymentTermDetail = paymentTermDetailCur;

                                // Details are tried in the order the accessor returns them, and
                                // the first one that yields a date wins. For example, a first
                                // detail with only DueDayOfMonth set yields null, so a second
                                // detail with DueDays 30 gives invoice date plus 30 days.
                                invoiceData.DueDate = DetermineDueDate(invoiceData.InvoiceDate.Value, paymentTermDetailCur);

                                if (invoiceData.DueDate.HasValue)
                                    break;
                            }

                            // The due date is still missing when the list is empty or no detail
                            // produced a date; the parameters then show the last detail tried, or
                            // empty strings when there was none.
                            if (!invoiceData.DueDate.HasValue)
                            {
                                //  Unable to determine the due date for the invoice
                                errorCodes.Add(DueDateErrorCode);
                                errorWithParameters.Add(DueDateErrorCode, new Dictionary<string, string>
                            {
                                {TermIdParameter, paymentTermDetail == null ? string.Empty : paymentTermDetail.TermDetailId.ToString()},
                                {DueDaysParameter, paymentTermDetail == null ? string.Empty : paymentTermDetail.DueDays.ToString()},
                                {DueDayOfMonthParameter, paymentTermDetail == null ? string.Empty : paymentTermDetail.DueDayOfMonth.ToString()},
                                {DueMonthsForwardParameter, paymentTermDetail == null ? string.Empty : paymentTermDetail.DueMonthsForward.ToString()}
                            });
                            }
                            else
                            {
                                // The computed date is written back at once, whatever the result
                                // of the other checks; invoiceData keeps it in memory too.
                                invoiceDbAccessor.UpdateDueDate(invoiceData.DueDate.Value, invoiceId);
                            }
                        }

                        // Runs even if the due date computation above failed, because the discount
                        // date only needs the invoice date and a term detail.
                        if (!invoiceData.DiscountDueDate.HasValue)
                        {
                            //  Find first paymentTermDetail that allows to calculate DiscountDueDate
                            foreach (var paymentTermDetailCur in paymentTermDetails)
                            {
                                // Writing into invoiceData means the DISCOUNT_DUE_DATE
                                // mandatory-field check below sees the computed value, so this
                                // must run before GetNotSpecifiedMandatoryFields.
                                invoiceData.DiscountDueDate =
                                    DetermineDiscountDueDate(invoiceData.InvoiceDate.Value, paymentTermDetailCur);

                                if (invoiceData.DiscountDueDate.HasValue)
                                    break;
                            }

                            // A discount due date that cannot be determined is not an error; the
                            // invoice is then simply left without one.
                            if (invoiceData.DiscountDueDate.HasValue)
                            {
                                invoiceDbAccessor.UpdateDiscountDueDate(invoiceData.DiscountDueDate.Value, invoiceId);
                            }
                        }
                    }
                }
            }

            // NotDuplicate set to true skips the search; null and false both let it run.
            if (invoiceData.NotDuplicate != true)
            {
                //  Possible Duplicates
                if (!errorCodes.Contains(InvoiceNumberErrorCode) && !errorCodes.Contains(VendorIdErrorCode) &&
                    !errorCodes.Contains(InvoiceDateEmptyErrorCode) && !errorCodes.Contains(InvoiceDateInvalidErrorCode)
                    && !errorCodes.Contains(InvoiceAmountErrorCode))
                {
                    // The returned strings are joined with ", " into a single message parameter;
                    // an empty result adds no error.
                    var possibleDuplicates = GetPossibleInvoiceDuplicates(invoiceData, validationOptions).ToArray();
                    if (possibleDuplicates.Length > 0)
                    {
                        errorCodes.Add(PossibleDuplicatesErrorCode);
                        errorWithParameters.Add(PossibleDuplicatesErrorCode, new Dictionary<string, string>
                    {
                        { PossibleDuplicatesNumbersParameter, string.Join(", ", possibleDuplicates) }
                    });
                    }
                }
            }

            //  check for mandatory fields - only if organization id or business unit id have been specified
            if (invoiceData.OrganizationId != null || invoiceData.BusinessUnitId != null)
            {
                // Reads the invoice after the due date updates, so computed dates count as
                // specified.
                var notSpecifiedMandatoryFields = GetNotSpecifiedMandatoryFields(invoiceData);

                if (notSpecifiedMandatoryFields.Count > 0)
                {
                    errorCodes.Add(MandatoryFieldsEmptyErrorCode);
                    // Field names are reported as the configured InvoiceFieldName strings, in the
                    // order the mandatory fields are returned.
                    errorWithParameters.Add(MandatoryFieldsEmptyErrorCode, new Dictionary<string, string> { { MandatoryFieldsParameter, string.Join(", ", notSpecifiedMandatoryFields) } });
                }
            }

            //  Logging validation results
            int validationHistoryId = validationHistoryDbAccessor.InsertValidationResult(invoiceId, validationType, errorCodes, errorWithParameters);

            // Messages come from the stored history entry, not from the local codes, so the text
            // is whatever the store holds for each recorded error.
            IList<int> errors = validationHistoryDbAccessor.GetValidationErrors(validationHistoryId);
            var errorStrings = new List<string>();

            foreach (int errorId in errors)
            {
                // Errors whose stored message is null or empty are left out of the result;
                // GetErrorMessage is queried a second time to fetch the text that is added.
                if (!string.IsNullOrEmpty(validationHistoryDbAccessor.GetErrorMessage(errorId)))
                {
                    errorStrings.Add(validationHistoryDbAccessor.GetErrorMessage(errorId));
                }
            }

            // The result depends on the local code list: with no codes it is an empty string
            // whatever the history returned, otherwise the messages are joined with "\n".
            if (errorCodes.Count != 0)
                return string.Join("\n", new List<string>(errorStrings).ToArray());
            else
                return string.Empty;
        }

        private bool CheckVendorIsActive(int vendorId)
        {
            // Delegates to the vendor accessor; called only with a present vendor id.
            return vendorDbAccessor.CheckVendorIsActive(vendorId);
        }

        private bool CheckBusinessUnitIsActive(int businessUnitId)
        {
            return businessUnitDbAccessor.CheckBusinessUnitIsActive(businessUnitId);
        }

        private bool CheckBusinessUnitNotEmpty(int? businessUnitId)
        {
            // Only presence matters here; whether the unit exists is left to
            // CheckBusinessUnitIsActive.
            return businessUnitId != null;
        }

        private bool CheckVendorNotEmpty(int? vendorId)
        {
            return vendorId != null;
        }

        private bool CheckNumberNotEmpty(string invoiceNumber)
        {
            // Null and "" fail; whitespace-only text passes.
            return !string.IsNullOrEmpty(invoiceNumber);
        }

        private bool CheckInvoiceDateNotEmpty(DateTime? invoiceDate)
        {
            return invoiceDate.HasValue;
        }

        private bool CheckInvoiceDateNotFuture(DateTime? invoiceDate)
        {
            // A lifted nullable comparison, so a null date would return false; ValidateInvoice
            // calls it only after the date has been found present.
            return invoiceDate <= DateTime.Now;
        }

        private bool CheckAmountNotEmpty(double? invoiceAmount)
        {
            return invoiceAmount.HasValue;
        }

        private bool CheckInvalidReasonEmpty(string invalidReason)
        {
            // Inverse sense to the other string checks: true means no reason is set.
            return string.IsNullOrEmpty(invalidReason);
        }

        private bool CheckPoNumberNotEmpty(string poNumber)
        {
            return !string.IsNullOrEmpty(poNumber);
        }

        private bool CheckPoHeaderExists(string poNumber)
        {
            // Existence means the lookup of a header id by PO number returns a non-null value.
            return poHeaderDbAccessor.GetPoHeaderIdByPoNumber(poNumber) != null;
        }

        private bool CheckCurrency(string currency)
        {
            // Starts as false, so a null or empty code fails without touching the database.
            bool checkOk = false;
            if (!string.IsNullOrEmpty(currency))
            {
                checkOk = currencyCodeDbAccessor.CheckCurrencyCodeExists(currency);
            }
            return checkOk;
        }

        /// <summary>
        /// Returns null instead of throwing when the detail cannot produce a date, which lets the
        /// caller try the next detail.
        /// </summary>
        private DateTime? DetermineDueDate(DateTime invoiceDate, PaymentTermDetail paymentTermDetail)
        {
            DateTime? dueDate = null;

            try
            {
                // DueDays takes precedence; the day-of-month rule is read only when DueDays is
                // null. For example, DueDays 30 on an invoice dated the 1st gives the date 30 days
                // later, which can fall in the next month.
                if (paymentTermDetail.DueDays != null)
                {
                    //  Due days
                    dueDate = invoiceDate.AddDays(paymentTermDetail.DueDays.Value);
                }
                else if (paymentTermDetail.DueDayOfMonth != null)
                {
                    //  Due day of month
                    if (paymentTermDetail.DueMonthsForward != null)
                    {
                        // AddMonths gives the target year and month; its day is discarded.
                        // DueMonthsForward 1 with DueDayOfMonth 10 on an invoice dated the 25th
                        // gives the 10th of the next month, while DueMonthsForward 0 gives the
                        // 10th of the same month, which is before the invoice date.
                        var monthsForward = invoiceDate.AddMonths(paymentTermDetail.DueMonthsForward.Value);

                        // A day that does not exist in the target month, such as 31 in a 30-day
                        // month, makes the constructor throw ArgumentOutOfRangeException. When
                        // DueDayOfMonth is set but DueMonthsForward is null, no date is built and
                        // null is returned.
                        dueDate = new DateTime(monthsForward.Year, monthsForward.Month,
                            paymentTermDetail.DueDayOfMonth.Value);
                    }
                }
            }
            catch
            {
                // Every exception, including overflow in AddDays or AddMonths, is turned into "no
                // date", so the caller moves on to the next detail.
                dueDate = null;
            }

            return dueDate;
        }

        /// <summary>
        /// Uses the same precedence as DetermineDueDate but reads only the first discount tier:
        /// DiscountDays1 first, then DiscountDayOfMonth1 with DiscountMonthForward1.
        /// </summary>
        private DateTime? DetermineDiscountDueDate(DateTime invoiceDate, PaymentTermDetail paymentTermDetail)
        {
            DateTime? discountDueDate = null;

            try
            {
                if (paymentTermDetail.DiscountDays1 != null)
                {
                    discountDueDate = invoiceDate.AddDays(paymentTermDetail.DiscountDays1.Value);
                }
                else if (paymentTermDetail.DiscountDayOfMonth1 != null)
                {
                    if (paymentTermDetail.DiscountMonthForward1 != null)
                    {
                        // As for the due date, only the year and month of this result are used,
                        // and an impossible day makes the constructor throw into the catch below.
                        var monthsForward = invoiceDate.AddMonths(paymentTermDetail.DiscountMonthForward1.Value);

                        discountDueDate = new DateTime(monthsForward.Year, monthsForward.Month,
                            paymentTermDetail.DiscountDayOfMonth1.Value);
                    }
                }
            }
            catch
            {
                // Any failure yields null, and the caller then tries the next payment term detail.
                discountDueDate = null;
            }

            return discountDueDate;
        }

        /// <summary>
        /// Requires InvoiceId, VendorId, InvoiceAmount and InvoiceDate to have values;
        /// ValidateInvoice calls it only after their rules passed. The double amount is converted
        /// to decimal for the lookup, and the options are passed on unchanged.
        /// </summary>
        private IList<string> GetPossibleInvoiceDuplicates(Invoice invoice, InvoiceValidationOptions options)
        {
            return
                invoiceDbAccessor.GetPossibleDuplicates(invoice.InvoiceId.Value, invoice.VendorId.Value,
                    invoice.InvoiceNumber, (decimal)invoice.InvoiceAmount.Value, invoice.InvoiceDate.Value, options);
        }

        /// <summary>
        /// The organization id from the invoice wins; the business unit is only consulted when it
        /// is null, and the unit must map to an organization, because .Value is applied to the
        /// result.
        /// </summary>
        private IList<string> GetNotSpecifiedMandatoryFields(Invoice invoice)
        {
            // using organization Id if specified; otherwise, obtain organization Id by business unit Id.

            var organizationId = invoice.OrganizationId ??
                                 businessUnitDbAccessor.GetOrganizationIdByBusinessUnitId(
                                     invoice.BusinessUnitId.Value);

            // The configured mandatory fields for the organization drive the check; a field that
            // appears twice in this list is reported twice.
            IList<OrganizationField> mandatoryOrganizationFields = organizationFieldDbAccessor
                .GetMandatoryOrganizationFields(organizationId
                    .Value);

            var notSpecifiedMandatoryFields = new List<string>();

            foreach (OrganizationField field in mandatoryOrganizationFields)
            {
                // Matching is exact and case-sensitive, so a configured name must use the same
                // spelling and case as a case label, for example "SiteID" or "Vendor_CITY"; names
                // with no case are ignored and never reported.
                switch (field.InvoiceFieldName)
                {
                    case "ACCOUNT_NUMBER":
                        {
                            // Each case pairs a configured field name with one invoice property,
                            // and the configured name, not the property name, is what gets
                            // reported.
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.AccountNumber,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "ALTERNATE_PAYEE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.AlternatePayee,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "ALTERNATE_PAYEE_ADDRESS":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.AlternatePayeeAddress,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // The configured names do not always follow the property names, for example
                    // AMT_MISCELLANEOUS maps to MiscellaneousAmount and AMT_POSTAGE further down
                    // maps to FreightAmount.
                    case "AMT_MISCELLANEOUS":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.MiscellaneousAmount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "AMOUNT_WITHHOLDING_TAX":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.AmountWithholdingTax,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "APPROVE_TIME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.ApproveTime,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "APPROVER_NAME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.ApproverName,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "BANK_ACCOUNT":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.BankAccount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "BANK_ACCOUNT_CODE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.BankAccountCode,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "BIC":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Bic,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "BILL_TO_NAME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.BillToName,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "BILL_TO_VAT_REG_NO":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.BillToVatRegNo,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "COMPANY_CODE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.CompanyCode,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "CUSTOM1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Custom1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "CUSTOM2":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Custom2,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "CUSTOM3":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Custom3,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "CUSTOM4":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Custom4,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "CUSTOM5":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Custom5,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "DELIVERY_DATE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.DeliveryDate,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "DELIVERY_NOTE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.DeliveryNote,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "DISCOUNT":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Discount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // Checked against invoiceData after the discount due date computation in
                    // ValidateInvoice, so a date computed there counts as specified.
                    case "DISCOUNT_DUE_DATE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.DiscountDueDate,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "EMPLOYEE_ID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.EmployeeId,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "EMPLOYEE_INDEX_ID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.EmployeeIndexId,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "EMPLOYEE_NAME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.EmployeeName,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "EXCHANGE_RATE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.ExchangeRate,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // The label AMT_POSTAGE is checked against FreightAmount.
                    case "AMT_POSTAGE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.FreightAmount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "AMT_HST":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.HstAmount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "IBAN":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Iban,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "ICMS":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Icms,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "IPA_CLIENT_NAME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.IpaClientName,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "ISR_RETENTION":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.IsrRetention,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // A non-string value counts as specified whenever it is not null, so an empty
                    // LineItems collection passes this check.
                    case "LINE_ITEMS":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.LineItems,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "LOCAL_VAT_AMOUNT":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.LocalVatAmount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "MEXICAN_UUID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.MexicanUuid,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "NET_AMOUNT0":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.NetAmount0,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "NET_AMOUNT1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.NetAmount1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "NET_AMOUNT2":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.NetAmount2,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "NET_AMOUNT3":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.NetAmount3,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "NET_AMOUNT4":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.NetAmount4,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // ORGANIZATION_NAME reads IpaOrganizationName, and VENDOR_INDEX_ID further
                    // down reads IpaVendorIndexId.
                    case "ORGANIZATION_NAME":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.IpaOrganizationName,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "ORGANIZATION_ID":
                        {
                            // When OrganizationId is null, the organization was found through the
                            // business unit, so this field can be reported missing even though
                            // mandatory fields were found for the invoice.
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.OrganizationId,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "PAYMENT_REFERENCE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PaymentReference,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // The label keeps the spelling PO_EXTENTION while the property is PoExtension,
                    // so the configuration must use this exact label.
                    case "PO_EXTENTION":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PoExtension,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "PO_NUMBER":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PoNumber,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "POR_NUMBER":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PorNumber,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "POR_SUBSCRIBER_NO":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PorSubscriberNumber,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "PO_TYPE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PoType,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "AMT_PST":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PstAmount,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // The label SiteID is matched with this exact casing and is checked against
                    // VendorSiteId.
                    case "SiteID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorSiteId,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXAMOUNT1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxAmount1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXAMOUNT2":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxAmount2,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXAMOUNT3":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxAmount3,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXAMOUNT4":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxAmount4,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXRATE1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxRate1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXRATE2":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxRate2,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXRATE3":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxRate3,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "TAXRATE4":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.TaxRate4,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_CITY":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorCity,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "VENDOR_INDEX_ID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.IpaVendorIndexId,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_NAME1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorName1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_State":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorState,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    // The labels Vendor_Street1 and Vendor_Street2 map to VendorAddress1 and
                    // VendorAddress2.
                    case "Vendor_Street1":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorAddress1,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_Street2":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorAddress2,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_VAT":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorVat,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_VAT_RegNo":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorVatRegNo,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "Vendor_ZIP":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.VendorZip,
                                notSpecifiedMandatoryFields);
                            break;
                        }

                    case "YOUR_REF":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.YourRef,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "PASSWORDCN":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.PasswordCn,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "INVOICECODECN":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.InvoiceCodeCn,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "ECM_DOCUMENT_ID":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.EcmDocumentId,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "DOCUMENT_LINK":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.DocumentLink,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "ERP_PO_TYPE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.ErpPoType,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "SCAN_DATE":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.ScanDate,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "SUB_TOTAL":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.SubTotal,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                    case "URN":
                        {
                            CheckMandatoryFieldSpecified(field.InvoiceFieldName, invoice.Urn,
                                notSpecifiedMandatoryFields);
                            break;
                        }
                }
            }

            // The list is empty when every mandatory field has a value or when no configured name
            // matched a case label.
            return notSpecifiedMandatoryFields;
        }

        /// <summary>
        /// Values arrive boxed as object, so a nullable with no value becomes null and counts as
        /// missing, while any value present, such as an amount of 0, counts as specified.
        /// </summary>
        private void CheckMandatoryFieldSpecified(string fieldName, object fieldValue,
            List<string> notSpecifiedMandatoryFields)
        {
            if (fieldValue == null)
                notSpecifiedMandatoryFields.Add(fieldName);
            else if ((fieldValue as string) != null && String.IsNullOrEmpty(fieldValue as string))
                notSpecifiedMandatoryFields.Add(fieldName);
        }
    }
}
