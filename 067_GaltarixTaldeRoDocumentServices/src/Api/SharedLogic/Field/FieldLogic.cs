/*
 * Converts field values between the data layer's form (text plus an optional typed date or double)
 * and the objects that business rules and clients use, and writes such values back. GetFieldValue
 * reads the typed value first and falls back to parsing text. The UpdateFieldValue overloads write
 * both forms, using TA_DATE_FORMAT for dates and the invariant culture for numbers through
 * GetDateValue and GetDoubleValue. Field lookups match on id or name and throw
 * DocumentServicesException on a miss unless told not to. Validation results are saved to and read
 * from an extension container under two fixed keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field
{
	internal static class FieldLogic
	{
		/// <summary>
		/// Used both to format and to parse with ParseExact, so text written here parses back; text
		/// without the three-digit milliseconds part fails GetDateValue and yields null.
		/// </summary>
		internal const string TA_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
		/// <summary>
		/// FalseValue and TrueValue are the stored boolean texts; BooleanValueMap maps every
		/// accepted spelling onto one of them.
		/// </summary>
		internal const string FalseValue = "0";
		internal const string TrueValue = "1";

		/// <summary>
		/// GetFieldValue - get a strongly typed field object for the business rule.
		/// </summary>
		/// <param name="dlField">An <see cref="IField"/> item in the DataLayer</param>
		/// <returns>The object value for the business rule.</returns>
		internal static object GetFieldValue(IField dlField)
		{
			// Uses the field's own type and default value, so callers need not look them up.
			return FieldLogic.GetFieldValue(dlField, dlField.FieldType, dlField.DefaultValue);
		}

		/// <summary>
		/// GetFieldValue - get a strongly typed field object for the business rule.
		/// </summary>
		/// <param name="dlField">An <see cref="IField"/> item in the DataLayer</param>
		/// <param name="type">The <see cref="FieldType"/> of the field</param>
		/// <param name="defaultValue">The default value for the field.</param>
		/// <returns>The object value for the business rule.</returns>
		internal static object GetFieldValue(ICellData dlField, FieldType type, string defaultValue = null)
		{
			var textValue = dlField.Text;
			// Empty means null or "", and only Boolean, Date and Numeric fall back to defaultValue
			// on it; other types return the raw text even when empty.
			var isEmpty = string.IsNullOrEmpty(textValue);
		    string objTextValue;
		    object retVal;

            switch(type)
		    {
		        case FieldType.Boolean:
                    objTextValue = isEmpty ? defaultValue : textValue;
                    // True only for "1" or any casing of "true"; "ON" gives false here even though
                    // BooleanValueMap maps it to "1". Null text with a null default gives false.
                    retVal = objTextValue == TrueValue || (objTextValue != null && objTextValue.ToLower() == "true");
		            break;
		        case FieldType.Date:
                    objTextValue = isEmpty ? defaultValue : textValue;
                    var tmpDate = dlField.DateValue;
                    // The stored typed date wins; text is parsed only when none is stored. A
                    // FormatException is swallowed so unparseable text falls through as a string,
                    // while other exceptions propagate.
                    if (!tmpDate.HasValue && objTextValue != null) try{tmpDate = Utils.ConvertToDateTime(objTextValue);} catch (FormatException) {}
                    // The result is a DateTime, the unparsed text, or null when both the typed
                    // value and the text are missing.
                    retVal = tmpDate.HasValue ? (object) tmpDate : objTextValue;
		            break;
		        case FieldType.Numeric:
                    objTextValue = isEmpty ? defaultValue : textValue;
                    var tmpDouble = dlField.DoubleValue;
                    if (!tmpDouble.HasValue && objTextValue != null)
                        try { tmpDouble = Utils.ConvertToDouble(objTextValue); }
                        catch (Exception ex) { if ((ex as FormatException) == null && (ex as OverflowException) == null) throw; }
                    // Returns the double when one is known; with no text it returns the empty
                    // double?, which boxes to null. Otherwise it returns the text, so "abc" comes
                    // back as the string "abc".
                    retVal = tmpDouble.HasValue || objTextValue == null ? (object) tmpDouble : objTextValue;
		            break;
		        default:
		            retVal = textValue;
		            break;
		    }
            LogTool.LogInfo("retVal={0}", Utils.ToString(retVal));
            return retVal;
		}

        /// <summary>
        /// For Date and Numeric both the text and the typed value come from GetFieldTextValue,
        /// where a non-empty textValue overrides the text but the typed value is still parsed from
        /// value first. A null value and null textValue leave Text null.
        /// </summary>
        internal static void UpdateFieldValue(ICellData dlField, FieldType type, object value, string textValue = null)
        {
            switch(type)
            {
                case FieldType.Date:
                    dlField.Text = GetFieldTextValue(value, textValue, out DateTime? dateValue);
                    dlField.DateValue = dateValue;
                    break;
                case FieldType.Numeric:
                    dlField.Text = GetFieldTextValue(value, textValue, out double? doubleValue);
                    dlField.DoubleValue = doubleValue;
                    break;
                // only update the string as string versions for these
                case FieldType.String:
                case FieldType.Text:
                    // A non-empty textValue wins over value; when both are null, Text becomes
                    // null.
                    dlField.Text = string.IsNullOrEmpty(textValue) ? value?.ToString() : textValue;
		            break;
                // Array - n/a
                case FieldType.Array:
                    break;
                default:
                    dlField.Text = value?.ToString();
                    break;
            }
        }
        /// <summary>
        /// Same rules as the ICellData overload, but the text goes into BaseField.Value instead of
        /// Text.
        /// </summary>
        internal static void UpdateFieldValue(BaseField field, FieldType type, object value, string textValue = null)
        {
            switch (type)
            {
                case FieldType.Date:
                    field.Value = GetFieldTextValue(value, textValue, out DateTime? dateValue);
                    field.DateValue = dateValue;
                    break;
                case FieldType.Numeric:
                    field.Value = GetFieldTextValue(value, textValue, out double? doubleValue);
                    field.DoubleValue = doubleValue;
                    break;
                // only update the string as string versions for these
                case FieldType.String:
                case FieldType.Text:
                    field.Value = string.IsNullOrEmpty(textValue) ? value?.ToString() : textValue;
                    break;
                // Array - n/a
                case FieldType.Array:
                    break;
                default:
                    field.Value = value?.ToString();
                    break;
            }
        }
        internal static void UpdateFieldValue(IField field, object value, string textValue = null)
        {
            // Takes the type from the field itself and passes the field on as ICellData.
            UpdateFieldValue(field, field.FieldType, value, textValue);
        }

        /// <summary>
        /// Takes the object value and optional typed values separately. With none of the three
        /// given, the field is cleared; otherwise the text is derived per type and a non-null
        /// objValue decides the final text.
        /// </summary>
        internal static void UpdateFieldValue(ICellData field, FieldType type, object objValue, DateTime? dateValue, double? doubleValue, bool setExtractionConfident = false)
        {
            var value = objValue;

            // Clearing returns before the ExtractionConfident step, so an all-null update leaves
            // that flag unchanged.
            if (value == null && !dateValue.HasValue && !doubleValue.HasValue)
            {
                field.Text = null;
                field.DateValue = null;
                field.DoubleValue = null;
                return;
            }

            // Once the Validation Status or the text value is changed the ExtractionConfident flag
            // should be set to true in order to make the Validation UI controls visible.
            if (setExtractionConfident)
                field.ExtractionConfident = true;

            switch(type)
            {
                case FieldType.Date:
                    // Need to set the typed date value first as it will also update the string value, which may not be
                    // in this format (otherwise it will assume it to be ok and just copy in the same format), and then
                    // we get a conversion error when it is used in the Default screen.
                    // Set the typed (DateTime?) value first
                    if (dateValue.HasValue)
                    {
                        field.DateValue = dateValue;
                        // This text is only kept when value is null; the block below replaces it
                        // otherwise.
                        field.Text = dateValue.Value.ToString(TA_DATE_FORMAT, CultureInfo.InvariantCulture);
                    }
                    else if (value != null)
                    {
                        var dtValue = GetDateValue(value);
                        // GetDateValue returns null on parse failure, so a string not in
                        // TA_DATE_FORMAT clears DateValue while the text below still keeps that
                        // string.
                        field.DateValue = dtValue;
                    }

                    if(value != null)
                        field.Text = value is DateTime dt ? dt.ToString(TA_DATE_FORMAT, CultureInfo.InvariantCulture) : value.ToString();
		            break;
                case FieldType.Numeric:
                    // Need to set the typed double? value first as it will also update the string value, which may not be
                    // in this format (otherwise it will assume it to be ok and just copy in the same format), and then
                    // we get a conversion error when it is used in the Default screen.
                    // Set the typed (double?) value first
                    if (doubleValue.HasValue)
                    {
                        field.DoubleValue = doubleValue;
                        // Uses the invariant culture, like the parse in GetDoubleValue;
                        // the text is replaced below when value is not null.
                        field.Text = doubleValue.Value.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (value != null)
                    {
                        // GetDoubleValue returns null when parsing fails, so the typed value is
                        // cleared while the text below keeps the given string.
                        var dValue = GetDoubleValue(value);
                        field.DoubleValue = dValue;
                    }
                    // Set the string value last
                    if (value != null)
                        field.Text = value is double d ? d.ToString(CultureInfo.InvariantCulture) : value.ToString();
                    break;
                case FieldType.Boolean:
                    if (value != null)
                    {
                        // Trimmed and upper-cased before lookup, so " on " becomes "ON" and is
                        // stored as "1". An unmapped value such as "yes" is stored as the
                        // original, untrimmed text.
                        var strVal = value.ToString().Trim().ToUpper();
                        field.Text = !BooleanValueMap.TryGetValue(strVal, out var mappedValue) ? value.ToString() : mappedValue;
                    }
                    // A null value leaves the boolean text unchanged.
                    break;
                // Array - n/a
                case FieldType.Array:
                    break;
                // only update the string as string versions for these
                case FieldType.String:
                case FieldType.Text:
                default:
                    // Also covers any type not listed above. A null value reaches here only when a
                    // typed value was passed, and then Text becomes an empty string, not null.
                    field.Text = (value == null ? string.Empty : value.ToString());
                    break;
            }
        }

		internal static void UpdateFieldValue(IField field, object value, bool setExtractionConfident)
		{
		    // No typed values are passed, so value alone drives the result and a null value clears
		    // the field.
		    UpdateFieldValue(field, field.FieldType, value, default(DateTime?), default(double?), setExtractionConfident);
		    if (field.Table != null)
		    {
		        // The value reaches the table only as a jagged object array; anything else arrives
		        // as null.
		        UpdateTableValue(field.Table, value as object[][]);
		    }
		}

        /// <summary>
        /// Keys are upper case because lookups upper-case the input first; the dictionary itself
        /// uses the default case-sensitive comparer.
        /// </summary>
        internal static readonly Dictionary<string, string> BooleanValueMap = new Dictionary<string, string>
        {
            {"0", "0" }, {"1", "1" }, {"OFF", "0" }, {"ON", "1" },{"FALSE", "0" }, {"TRUE", "1" }
        };

        internal static void UpdateFieldValue(IField field, FieldIdentityValuePair property, bool setExtractionConfident, ActivityType activity = ActivityType.NoActivity)
        {
            if (field == null)
            {
                // A null field throws with the field id of the property that was being applied.
                throw new DocumentServicesException(DSErrorCode.DsError_UpdateFields_InvalidFieldName, Utils.MsgCode.INVALID_FIELD_NAME.ToString(), null, property.FieldIdentity.FieldId);
            }

            // Read-only fields are skipped without error.
            if (!field.IsReadOnly)
            {
                // Manual-verification-only fields are left untouched during a verification
                // activity; in any other activity they are updated and then marked Verified.
                bool verification = field.UseInVerification && field.VerificationMode == FieldVerificationMode.ManualVerificationOnly;

                if (activity == ActivityType.VerificationActivity)
                {
                    if (!verification)
                    {
                        UpdateFieldValue(field, property.Value, setExtractionConfident);
                    }
                }
                else
                {
                    UpdateFieldValue(field, property.Value, setExtractionConfident);
                    if (verification)
                    {
                        field.Verified = true;
                    }
                }
            }
        }

        internal static void FindAndUpdateFieldValue(IFieldCollection fields, FieldIdentityValuePair property, bool setExtractionConfident, ActivityType activity)
        {
            // Matches on Id or Name; the lookup throws by default when nothing matches.
            IField field = FieldLogic.GetDataLayerFieldByIdOrName(fields, property.FieldIdentity.FieldId);
            if (field == null)
            {
                throw new DocumentServicesException(DSErrorCode.DsError_UpdateFields_InvalidFieldName, Utils.MsgCode.INVALID_FIELD_NAME.ToString(), null, property.FieldIdentity.FieldId);
            }

            UpdateFieldValue(field, property, setExtractionConfident, activity);
        }

        /// <summary>
        /// PlaceHolder method.
        /// </summary>
		internal static void UpdateTableValue(ITable table, object[][] value)
		{
			// Nothing to be done here
			// updated table values are applied to row level directely
		}

        /// <summary>
        /// Matches on Name as well as Id, since it defers to GetDataLayerFieldByIdOrName.
        /// </summary>
        internal static IField GetDataLayerFieldById(IEnumerable<IField> dlFields, string id, bool throwException = true)
        {
            return GetDataLayerFieldByIdOrName(dlFields, id, throwException);
        }

	    internal static IField GetDataLayerFieldByIdOrName(IEnumerable<IField> dlFields, string idOrName, bool throwException = true)
	    {
	        return GetDataLayerField(idOrName, _ =>
	        {
	            // Returns the first field, in enumeration order, whose Id or Name matches; a null
	            // collection yields null, which then throws when throwException is set.
	            return dlFields?.FirstOrDefault(
	                f => Utils.IdEquals(f.Id, idOrName) || Utils.IdEquals(f.Name, idOrName)
	            );
	        }, throwException);
	    }

	    /// <summary>
	    /// Runs the retriever and turns a null result into DocumentServicesException unless
	    /// throwException is false.
	    /// </summary>
	    private static IField GetDataLayerField(string fieldId, Func<string, IField> fieldRetriever, bool throwException = true)
	    {
	        IField field = fieldRetriever(fieldId);
	        if (throwException && field == null)
	        {
	            throw new DocumentServicesException(DSErrorCode.DsError_UpdateFields_InvalidFieldName, fieldId, null, null);
	        }

	        return field;
	    }

        internal static void SaveFieldValidationData(IExtendedData extensionContainer, FieldValidationData fieldValidationData)
        {
            var validationResults = fieldValidationData.ValidationResults;
            var textValidationResults = fieldValidationData.TextValidationResults;
            if (validationResults != null)
            {
                // A non-null stream is rewound to position 0 before it is handed to the container;
                // a null stream is passed through as is.
                validationResults.Seek(0, SeekOrigin.Begin);
            }

            extensionContainer.SetBinaryExtension("KTA_FIELD_VALIDATION_RESULTS", validationResults);
            // A null text is saved as the marker text, which GetValidationResults turns back into
            // null.
            extensionContainer.SetTextExtension("KTA_FIELD_TEXT_VALIDATION_RESULTS", (textValidationResults == null ? "NO_TEXT_VALIDATION_RESULTS" : textValidationResults));
        }

        /// <summary>
        /// Combines the stored results with one item per requested field identity.
        /// </summary>
        internal static FieldValidationData GetFieldValidationData(IExtendedData extensionContainer, IFieldCollection fields, IEnumerable<FieldIdentity> fieldIdentities)
        {
            ValidationResults validationResults = FieldLogic.GetValidationResults(extensionContainer);
            return new FieldValidationData
            {
                TextValidationResults = validationResults.TextResults,
                ValidationResults = validationResults.BinaryResults,
                FieldValidationDataItems = GetFieldValidationDataItems(fields, fieldIdentities)
            };
        }

        internal static ValidationResults GetValidationResults(IExtendedData extensionContainer)
        {
            string textValidationResult = extensionContainer.GetTextExtension("KTA_FIELD_TEXT_VALIDATION_RESULTS");
            // Any stored text equal to the marker reads back as null.
            if (textValidationResult == "NO_TEXT_VALIDATION_RESULTS")
            {
                textValidationResult = null;
            }

            Stream binaryValidationResult = extensionContainer.GetBinaryExtension("KTA_FIELD_VALIDATION_RESULTS");
            return new ValidationResults
            {
                TextResults = textValidationResult,
                BinaryResults = binaryValidationResult
            };
        }

        /// <summary>
        /// Builds one item per identity in input order. An unknown id throws through
        /// GetDataLayerFieldById before the item is added.
        /// </summary>
        internal static IList<FieldValidationDataItem> GetFieldValidationDataItems(IFieldCollection fields, IEnumerable<FieldIdentity> fieldIdentities)
        {
            List<FieldValidationDataItem> fieldValidationDataItems = new List<FieldValidationDataItem>();
            foreach (FieldIdentity fieldIdentity in fieldIdentities)
            {
                FieldValidationDataItem fieldValidationDataItem = new FieldValidationDataItem();
                IField dataLayerFieldById = FieldLogic.GetDataLayerFieldById(fields, fieldIdentity.FieldId);
                fieldValidationDataItem.FieldIdentity = fieldIdentity;
                // For a table cell, validity, error and values come from the cell at TableRow and
                // TableColumn, and the value is typed by the column's type instead of the field's.
                if (fieldIdentity.IsTableCell())
                {
                    ITable table = dataLayerFieldById.Table;
                    ITableCell tableCell = table.Rows[(int)fieldIdentity.TableRow][(int)fieldIdentity.TableColumn];
                    fieldValidationDataItem.IsValid = tableCell.Valid;
                    fieldValidationDataItem.ErrorDescription = tableCell.ErrorDescription;
                    FieldType columnType = table.Columns[(int)fieldIdentity.TableColumn].ColumnType;
                    switch (columnType)
                    {
                        case FieldType.Date:
                            fieldValidationDataItem.FieldValue = tableCell.DateValue;
                            break;
                        case FieldType.Numeric:
                            fieldValidationDataItem.FieldValue = tableCell.DoubleValue;
                            break;
                        default:
                            fieldValidationDataItem.FieldValue = tableCell.Text;
                            break;
                    }

                    // The text value is always the raw text, whatever the type.
                    fieldValidationDataItem.FieldTextValue = tableCell.Text;
                }
                else
                {
                    fieldValidationDataItem.IsValid = dataLayerFieldById.Valid;
                    fieldValidationDataItem.ErrorDescription = dataLayerFieldById.ErrorDescription;
                    switch (dataLayerFieldById.FieldType)
                    {
                        case FieldType.Date:
                            fieldValidationDataItem.FieldValue = dataLayerFieldById.DateValue;
                            break;
                        case FieldType.Numeric:
                            fieldValidationDataItem.FieldValue = dataLayerFieldById.DoubleValue;
                            break;
                        default:
                            fieldValidationDataItem.FieldValue = dataLayerFieldById.Text;
                            break;
                    }

                    fieldValidationDataItem.FieldTextValue = dataLayerFieldById.Text;
                }

                fieldValidationDataItems.Add(fieldValidationDataItem);
            }
            return fieldValidationDataItems;
        }

        /// <summary>
        /// Applies a changed client field to a data-layer field or table cell. Verification is
        /// implied by a verification activity or by the CorrectionsMade and ForceVerification
        /// actions; after such an update a dirty field has its typed value cleared.
        /// </summary>
        internal static void UpdateFieldInMemory(FieldIdentity fieldIdentity, IField dlField, BaseField changedField, UpdateFieldAction fieldAction, ActivityType activityType)
		{
			// A column index of 0 or more marks a table cell; anything negative means a plain
			// field.
			var isTableField = fieldIdentity.TableColumn >= 0;
			bool markVerified = activityType == ActivityType.VerificationActivity ||
				fieldAction == UpdateFieldAction.CorrectionsMade || fieldAction == UpdateFieldAction.ForceVerification;

			//FIPs dont know Tables, so we need to handle the DataLayer Table manually
			if (isTableField)
			{
				var dlColumn = dlField.Table.Columns[(int)fieldIdentity.TableColumn];
				changedField.UpdateDataLayer(dlField.Table.Rows[fieldIdentity.TableRow][fieldIdentity.TableColumn], dlColumn.ColumnType, false);

				// set PageIndex of Row
				TableRow clientRow = null;
				var dlRow = dlField.Table.Rows[fieldIdentity.TableRow];
				// The row's page is filled from the changed field only when the row has none (-1)
				// and the field has one; a new TableRow wraps the row and writes it back.
				if (dlRow.StartPage == -1 && changedField.PageIndex != -1)
				{
					clientRow = new TableRow(dlRow, fieldIdentity.TableRow, false, false) { PageIndex = changedField.PageIndex };
					clientRow.UpdateDataLayer(dlRow, dlField.Table.Columns);
				}

				if (markVerified && dlField.Dirty)
				{
					changedField.ClearTypedValue(dlField, dlColumn.ColumnType);
				}
			}
			else
			{
				// skip fields that need manual verification
				bool verification = dlField.UseInVerification && dlField.VerificationMode == FieldVerificationMode.ManualVerificationOnly;
				// When verification is implied, manual-verification-only fields are left
				// untouched.
				if (markVerified && verification) return; // nothing to do
				changedField.UpdateDataLayer(dlField, dlField.FieldType, false);
				if (markVerified && dlField.Dirty)
				{
					changedField.ClearTypedValue(dlField, dlField.FieldType);
				}
				if (verification)
				{
					dlField.Verified = true;
				}
			}
		}

		/// <summary>
		/// A boxed DateTime is returned directly; anything else is parsed exactly from its ToString
		/// in TA_DATE_FORMAT. A failed parse, including one on a null value, returns null;
		/// throwError only adds a log entry and never rethrows.
		/// </summary>
		internal static DateTime? GetDateValue(object value, bool throwError = false)
        {
            var dateValue = value as DateTime?;
            if (!dateValue.HasValue)
            {
                try
                {
                    dateValue = DateTime.ParseExact(value.ToString(), TA_DATE_FORMAT, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    if (throwError)
                        Logger.GetInstance().LogError($"Utils.GetDateValue ERROR: Could not convert {value} to the format: {TA_DATE_FORMAT} : {ex.Message}", ex);
                }
            }
            return dateValue;
        }

        /// <summary>
        /// A boxed double is returned directly; other values are parsed from their ToString, so a
        /// boxed int 3 gives 3.0. Any parse failure, including one on a null value, returns null.
        /// </summary>
        internal static double? GetDoubleValue(object value, bool throwError = false)
        {
            var doubleValue = value as double?;
            if (!doubleValue.HasValue)
            {
                try
                {
                    // use invariant culture to ensure the string is parsed using '.' as decimal separator on all machines, as it will serialize to XML
                    doubleValue = double.Parse(value.ToString(), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }
            return doubleValue;
        }

        /// <summary>
        /// The typed date comes from value, or from textValue when value is null. A non-empty
        /// textValue is returned as the text; otherwise the date in TA_DATE_FORMAT, or value's own
        /// text when parsing failed, so "garbage" stays "garbage" with a null date.
        /// </summary>
        private static string GetFieldTextValue(object value, string textValue, out DateTime? dateValue)
	    {
	        dateValue = null;
	        // Set the typed (DateTime?) value first
	        if (value != null)
	        {
	            dateValue = GetDateValue(value, true);
	        }
	        else if (textValue != null)
	        {
	            dateValue = GetDateValue(textValue, true);
	        }

	        // Set the string value last
	        string retFieldTextValue;
	        if (string.IsNullOrEmpty(textValue))
	        {
	            retFieldTextValue = dateValue?.ToString(TA_DATE_FORMAT, CultureInfo.InvariantCulture) ?? value?.ToString();
	        }
	        else
	        {
	            retFieldTextValue = textValue;
	        }
	        return retFieldTextValue;
	    }

	    /// <summary>
	    /// Same order as the date overload: for example an int 2 with no textValue gives the double
	    /// 2.0 and the text "2".
	    /// </summary>
	    private static string GetFieldTextValue(object value, string textValue, out double? doubleValue)
        {
            doubleValue = null;
            // Set the typed (double?) value first
            if (value != null)
            {
                doubleValue = GetDoubleValue(value, true);
            }
            else if (textValue != null)
            {
                doubleValue = GetDoubleValue(textValue, true);
            }

            // Set the string value last
            if (string.IsNullOrEmpty(textValue))
            {
                // Uses the invariant culture for the text, as parsing does, so the decimal
                // separator is the same for both.
                return !doubleValue.HasValue ? value?.ToString() : doubleValue.Value.ToString(CultureInfo.InvariantCulture);
            }
            return textValue;
        }
	}
}
