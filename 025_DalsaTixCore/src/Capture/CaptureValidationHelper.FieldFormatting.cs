/*
 * Runs the formatting and single-field checks of capture validation for document or folder fields
 * and table cells, and writes the results back onto the runtime field data.
 * GetFieldFormattersForFields gathers the distinct formatter ids that need to run and fetches them
 * with one server read. FormatFieldAndPopulateValues then checks each field for required-but-empty
 * values and for choice-list membership, runs its formatter with business rule inputs resolved
 * from system, document or table fields, and records the outcome. PopulateDateAndDoubleValues
 * derives the typed date or number value. The other helpers reset per-field validation state and
 * split table-column ids.
 */
namespace DalsaTix.Core.Capture {
	using DalsaTix.Core.Model.Enumerations;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	using DalsaTix.Common;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Capture.Extensions;
	using DalsaTix.Core.Model.BusinessRules;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Formatting;
	using DalsaTix.Core.Model.Capture.Validation;
	using DalsaTix.Core.Model.Capture.Variant;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Lookups;
	using DalsaTix.Core.Server;
	using DalsaTix.Integration.Common;
	using DalsaTix.Integration.Model;

	/// <summary>
	/// This class will do the formatting and single field validation of a document.
	/// </summary>
	public partial class CaptureValidationHelper {
		/// <summary>
		/// It identifies all the field formatters associated with the fields in the runtime.
		/// </summary>
		/// <param name="fieldsToBeValidated">The fields for validation.</param>
		/// <returns>Collection of FieldFormatters.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
		private FieldFormatterCollection GetFieldFormattersForFields(IEnumerable<RuntimeFieldData> fieldsToBeValidated) {
			// Holds each formatter id once. The FirstOrDefault checks below make this a linear
			// de-duplication, so a formatter shared by many fields or cells is requested only
			// once.
			FormatterIdentityCollection identifiedFieldFormatters = new FormatterIdentityCollection();
			// Walks the helper's own pending-field list. The parameter is only handed on to the
			// should-run check, which decides per field or cell whether the formatter applies.
			foreach (RuntimeFieldData tempRuntimeField in this.fieldsToBeProcessedForValidation) {
				if (tempRuntimeField.FieldType != FieldType.Table) {
					CaptureField field = this.GetCaptureField(new RuntimeField(tempRuntimeField.Id), null);
					if (field.Formatter != null && !string.IsNullOrEmpty(field.Formatter.Id) && identifiedFieldFormatters.FirstOrDefault(x => x.Id == field.Formatter.Id) == null && this.CheckIfFormattingOrSingleFieldRuleShouldRun(FieldValidationType.Formatter, tempRuntimeField, field.FormatterInputs, fieldsToBeValidated)) {
						identifiedFieldFormatters.Add(new FormatterIdentity() { Id = field.Formatter.Id });
					}
				}
				else {
					// When any cells of the table changed, only those are examined. Otherwise
					// every cell of every row is flattened into one sequence, so an untouched
					// table is checked in full.
					IEnumerable<RuntimeTableCell> cells = tempRuntimeField.Table.ChangedCells.Count > 0 ? tempRuntimeField.Table.ChangedCells : tempRuntimeField.Table.Rows.SelectMany(row => row.Cells, (row, cell) => cell);
					foreach (RuntimeTableCell runtimeTableCell in cells) {
						CaptureField field = this.GetCaptureField(new RuntimeField(tempRuntimeField.Id, runtimeTableCell.Row, runtimeTableCell.Column), null);
						// Each cell is checked as its own field through the cell's runtime data,
						// because a column can carry its own formatter and inputs.
						if (field.Formatter != null && !string.IsNullOrEmpty(field.Formatter.Id) && identifiedFieldFormatters.FirstOrDefault(x => x.Id == field.Formatter.Id) == null && this.CheckIfFormattingOrSingleFieldRuleShouldRun(FieldValidationType.Formatter, this.GetRuntimeFieldDataForCell(tempRuntimeField.Id, runtimeTableCell), field.FormatterInputs, fieldsToBeValidated)) {
							identifiedFieldFormatters.Add(new FormatterIdentity() { Id = field.Formatter.Id });
						}
					}
				}
			}

			var fieldFormatters = new FieldFormatterCollection();
			// The server is only read when at least one formatter was identified. Otherwise an
			// empty collection is returned, never null.
			if (identifiedFieldFormatters.Count > 0) {
				fieldFormatters = new ServerReader().GetFieldFormatters(identifiedFieldFormatters);
			}

			return fieldFormatters;
		}

		/// <summary>
		/// This method check given field value matches with the any of the choice item value when all values must match is enabled.
		/// </summary>
		/// <param name="captureField">capture field</param>
		/// <param name="fieldValue">field value</param>
		/// <returns>true\false based on given field value</returns>
		private bool CheckFieldValueMatchesChoiceItems(CaptureField captureField, string fieldValue) {
			// Defaults to a match, so any field that is not a key-value list, has choice
			// validation off, or has no items to compare against passes this check.
			bool fieldValueMatchFound = true;

			if (captureField.FieldType == CaptureFieldType.KeyValueList) {
				SimpleField keyValueListField = captureField as SimpleField;
				if (keyValueListField != null && keyValueListField.ValidateValueAgainstChoiceValues == true) {
					// A lookup with an id takes precedence, and inline choice items are only
					// consulted when no lookup is set. A lookup that returns no items leaves the
					// result true.
					if (keyValueListField.Lookup != null && !string.IsNullOrEmpty(keyValueListField.Lookup.Id)) {
						ServerReader serverReader = new ServerReader();
						Lookup lookup = serverReader.GetLookup(keyValueListField.Lookup);
						if (lookup != null && lookup.Items != null && lookup.Items.Count > 0) {
							// Comparison is ordinal on the invariant string of each ValueMember.
							// For example, a member of 1.5 becomes "1.5", so a field value of
							// "1.50" or " 1.5" does not match.
							fieldValueMatchFound = lookup.Items.Any(choiceItem => string.Equals(Convert.ToString(choiceItem.ValueMember, CultureInfo.InvariantCulture), fieldValue, StringComparison.Ordinal));
						}
					}
					else if (keyValueListField.ChoiceItemsSource != null && keyValueListField.ChoiceItemsSource.Count > 0) {
						fieldValueMatchFound = keyValueListField.ChoiceItemsSource.Any(choiceItem => string.Equals(Convert.ToString(choiceItem.ValueMember, CultureInfo.InvariantCulture), fieldValue, StringComparison.Ordinal));
					}
				}
			}
			return fieldValueMatchFound;
		}

		/// <summary>
		/// Formats the specified field and populates its date and double values from the formatting result.
		/// </summary>
		/// <param name="runtimeField">The runtime field.</param>
		/// <param name="captureField">The capture field.</param>
		/// <param name="fieldFormatter">The field formatter, retrieved from the server when not given.</param>
		/// <returns>The formatting result.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "too many overloaded methods would be needed")]
		private FormattingResult FormatFieldAndPopulateValues(RuntimeFieldData runtimeField, CaptureField captureField, FieldFormatter fieldFormatter = null) {
			FormattingResult formattingResult = new FormattingResult();
			string runtimeFieldValue = Convert.ToString(runtimeField.Value, CultureInfo.InvariantCulture);
			// This and isOptionalFieldWithEmptyValue are the same expression. Both mark an
			// optional field with no text, which skips the choice check, formatting and
			// typed-value population.
			bool isValueEmpty = captureField.IsOptional && string.IsNullOrEmpty(runtimeFieldValue);
			bool shouldFormat = captureField.Formatter != null && !string.IsNullOrWhiteSpace(captureField.Formatter.Id);
			// A required empty field is only rejected here when it has no formatter and is not
			// always valid. When a formatter is assigned, the empty value is passed on to the
			// formatter instead.
			bool doesRequiredFieldHaveEmptyValue = !captureField.IsOptional && !captureField.AlwaysValid && string.IsNullOrEmpty(runtimeFieldValue) && !shouldFormat;
			bool isOptionalFieldWithEmptyValue = captureField.IsOptional && string.IsNullOrEmpty(runtimeFieldValue);
			if (doesRequiredFieldHaveEmptyValue) {
				formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.FormatterFieldCannotBeEmpty);
				formattingResult.IsValid = false;
			}
			else if (!isOptionalFieldWithEmptyValue && !this.CheckFieldValueMatchesChoiceItems(captureField, runtimeFieldValue)) {
				formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.FieldValueisnotBelongstoChoiceValues);
				formattingResult.IsValid = false;
			}
			else if (runtimeFieldValue != null && captureField != null && shouldFormat && !isValueEmpty) {
				ServerReader serverReader = new ServerReader();
				// A formatter supplied by the caller, such as one from the batch fetched by
				// GetFieldFormattersForFields, avoids a server read per field.
				fieldFormatter = fieldFormatter == null ? serverReader.GetFieldFormatter(captureField.Formatter) : fieldFormatter;
				if (fieldFormatter != null && fieldFormatter.Identity != null && !string.IsNullOrWhiteSpace(fieldFormatter.Identity.Id)) {
					BusinessRuleInputCollection businessRuleInputs = null;
					if (fieldFormatter.FormatterType == FieldFormatterType.BusinessRule) {
						businessRuleInputs = new BusinessRuleInputCollection();
						// Each formatter input mapping names a source in its Value. It is resolved
						// in order: document or folder system field, inline literal, document
						// field id, then a dotted table-column id.
						foreach (BusinessRuleFormatterInput formatterMapping in captureField.FormatterInputs) {
							BusinessRuleInput businessRuleInput = new BusinessRuleInput() { Name = formatterMapping.BusinessRuleInputName, Type = SimpleVariableType.String };
							RuntimeField documentOrFolderSystemField = this.documentOrFolderSystemFields.GetValue<string, RuntimeField>((string)formatterMapping.Value);
							if (documentOrFolderSystemField != null) {
								businessRuleInput.Value = documentOrFolderSystemField.Value;
								// A system-field match is added immediately, so the remaining
								// branches only run for non-system sources.
								businessRuleInputs.Add(businessRuleInput);
							}
							else {
								if (formatterMapping.IsInline) {
									businessRuleInput.Value = formatterMapping.Value;
								}
								else {
									RuntimeFieldData documentField = this.allFields.FirstOrDefault(f => f.Id == (string)formatterMapping.Value);
									if (documentField == null) {
										string fieldId = (string)formatterMapping.Value;
										if (!string.IsNullOrEmpty(fieldId)) {
											bool callSubTableLogic = fieldId.Contains(".");
											if (callSubTableLogic) {
												// For an id such as "Items.Amount", the column id is
												// the text after the last dot ("Amount") and the
												// table id is the text before the first dot
												// ("Items").
												string columnId = fieldId.Substring(fieldId.LastIndexOf(".", StringComparison.CurrentCultureIgnoreCase) + 1);
												string tableId = fieldId.Split('.').First();
												TableField tableField = (from fg in this.documentType.FieldGroups from f in fg.Fields where f.FieldType == CaptureFieldType.Table && ((Model.Capture.TableField)f).Identity.Id == tableId select f as TableField).FirstOrDefault();
												// Remains -1 when the table or the column is not
												// found, and the input is then added with no value
												// set.
												int columnIndex = -1; // no table OR col not found
												if (tableField != null) {
													foreach (CaptureField column in tableField.FieldColumns) {
														if (column.Identity.Id == columnId) {
															columnIndex = tableField.FieldColumns.IndexOf(column);
															break;
														}
													}
												}

												if (columnIndex != -1) {
													// Reads the cell of that column in the same row as
													// the field being formatted, so a formatter on a
													// table cell sees sibling values from its own row.
													RuntimeTableCell firstOrDefault = (from row in this.allFields.FirstOrDefault(x => x.FieldType == FieldType.Table && x.Id == tableId).Table.Rows from c in row.Cells where c.Column == columnIndex && c.Row == runtimeField.TableRow select c).FirstOrDefault();
													if (firstOrDefault != null) {
														businessRuleInput.Value = firstOrDefault.Value;
													}
												}
											}
										}
										else {
											// An empty source id yields an explicit null input
											// rather than a skipped one.
											businessRuleInput.Value = null;
										}
									}
									else {
										businessRuleInput.Value = documentField.Value;
									}
								}

								businessRuleInputs.Add(businessRuleInput);
							}
						}
					}

					// The processor's result replaces the blank result, including its validity,
					// formatted text and formatted value.
					formattingResult = new CaptureDocumentProcessor(this.getDocumentOrFolderTypesFromCache).TestFieldFormatter(runtimeFieldValue, fieldFormatter, businessRuleInputs);
				}
				else {
					formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.FormatterTypeWasNotFound);
					formattingResult.IsValid = false;
				}
			}

			// Typed values are cleared first, so an empty optional field, or one whose formatting
			// failed, keeps no number or date from an earlier run.
			runtimeField.DoubleValue = 0;
			runtimeField.DateValue = null;
			if (!isValueEmpty) {
				this.PopulateDateAndDoubleValues(captureField, formattingResult, runtimeField);
			}

			formattingResult.RuntimeFieldIdentity = new RuntimeFieldIdentity(runtimeField.Id, runtimeField.TableRow, runtimeField.TableColumn);
			// The formatting outcome is recorded twice: on the field's validation data and in the
			// formatter result list. Both calls use the same validity and message.
			var validationResult = new ValidationResult { IsValid = formattingResult.IsValid, ErrorMessage = formattingResult.ErrorMessage };
			this.UpdateRuntimeFieldValidationData(false, validationResult, runtimeField, FieldValidationType.Formatter);
			this.AddOrUpdateFormattingOrSingleFieldRuleResults(runtimeField, FieldValidationType.Formatter, validationResult, false);
			return formattingResult;
		}

		/// <summary>
		/// Populates the date and double values for the specified field based on the value in the formatting result.
		/// </summary>
		/// <param name="captureField">The capture field.</param>
		/// <param name="formattingResult">The formatting result.</param>
		/// <param name="runtimeField">The runtime field.</param>
		private void PopulateDateAndDoubleValues(CaptureField captureField, FormattingResult formattingResult, RuntimeFieldData runtimeField) {
			if (captureField != null && captureField.Formatter != null && !string.IsNullOrWhiteSpace(captureField.Formatter.Id)) {
				// On a failed formatting result the field keeps its raw value and no typed value
				// is set.
				if (!formattingResult.IsValid) {
					return;
				}

				// A successful formatter overwrites the stored value with its formatted text
				// before the typed value is derived.
				runtimeField.Value = formattingResult.FormattedText;
				object formattedValue = formattingResult.FormattedValue;
				double tempDouble;

				if (captureField.FieldType == CaptureFieldType.Date) {
					if (formattedValue is DateTime) {
						DateTime? formattedDate = formattedValue as DateTime?;
						DateTime minDate = new DateTime(1753, 1, 1);
						// Dates earlier than the code's minimum date are rejected, and DateValue
						// stays null.
						if (formattedDate.Value < minDate) {
							// not Valid DateTime
							formattingResult.IsValid = false;
							formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidDateTimeValue);
							return;
						}

						runtimeField.DateValue = Convert.ToDateTime(formattedValue, CultureInfo.InvariantCulture);
					}
				}
				else if (double.TryParse(Convert.ToString(formattedValue, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tempDouble)) {
					runtimeField.DoubleValue = tempDouble;
				}
			}
			else {
				string fieldValue = Convert.ToString(runtimeField.Value, CultureInfo.InvariantCulture);
				formattingResult.FormattedText = fieldValue;

				if (captureField.FieldType == CaptureFieldType.Date) {
					DateTime tempDate;
					bool isValidDate = true;
					// The current culture is tried first and the invariant culture second. A value
					// is invalid only when both fail, which includes empty text.
					if (!DateTime.TryParse(fieldValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out tempDate) && !DateTime.TryParse(fieldValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate)) {
						// not Valid DateTime
						isValidDate = false;
						formattingResult.IsValid = false;
						formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.DateTimeFieldValuecannotbeempty);
					}

					if (isValidDate) {
						DateTime minDate = new DateTime(1753, 1, 1);
						if (tempDate < minDate) {
							// not Valid DateTime
							formattingResult.IsValid = false;
							formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidDateTimeValue);
							return;
						}

						runtimeField.DateValue = tempDate;
						formattingResult.FormattedValue = tempDate;
						formattingResult.FormattedText = fieldValue;
					}
				}
				else {
					// No formatters are assigned to this field so no formatting will be done. The field type may be a KeyValue list, which isn't an actual field type for Capture Field
					double keyValueDouble;
					// This parse uses the current culture. Any field type with numeric text gets a
					// DoubleValue, including key-value and boolean fields, where "1" yields 1.
					if (fieldValue != null && double.TryParse(fieldValue, out keyValueDouble)) {
						runtimeField.DoubleValue = keyValueDouble;
						formattingResult.FormattedValue = keyValueDouble;
					}
					else if (captureField.FieldType == CaptureFieldType.Number) {
						formattingResult.IsValid = false;
						formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.NumberFieldValueCannotBeEmptyorModified);
					}

					if (captureField.FieldType == CaptureFieldType.Boolean) {
						bool keyValueBoolean;
						// Boolean text is accepted as "true" or "false" in any case, or as "1" and
						// "0". Anything else, including empty text, marks the field invalid.
						if (bool.TryParse(fieldValue, out keyValueBoolean)) {
							formattingResult.FormattedValue = keyValueBoolean;
						}
						else {
							if (fieldValue == "1") {
								formattingResult.FormattedValue = true;
							}
							else {
								if (fieldValue == "0") {
									formattingResult.FormattedValue = false;
								}
								else {
									formattingResult.IsValid = false;
									formattingResult.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.BooleanFieldValueCannotBeEmptyorModified);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the capture fields for document's (dt/ft) all fields.
		/// </summary>
		/// <returns>Capture Fields.</returns>
		private IEnumerable<CaptureField> GetCaptureFieldsForDocFolTypes() {
			// The field groups of the folder type or of the document type are flattened into one
			// sequence, chosen by isFolder. Table fields appear as single entries, and their
			// columns are not expanded.
			return (this.isFolder ? this.folderType.FieldGroups : this.documentType.FieldGroups).SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => captureField);
		}

		/// <summary>
		/// Initializes the field validation data for the fields in the runtime.
		/// </summary>
		private void InitializeFieldValidationData() {
			// Gives every pending field, and each cell of a table field, fresh validation data.
			// Stale results are dropped, and MakeFieldValid is preset from the variant's ignore
			// rules.
			foreach (RuntimeFieldData runtimeField in this.fieldsToBeProcessedForValidation) {
				runtimeField.RuntimeFieldValidationData = new RuntimeFieldValidationData { MakeFieldValid = this.CheckIfFieldIsIgnoredByVariant(runtimeField, (IList<VariantField>)null) };
				if (runtimeField.FieldType == FieldType.Table) {
					foreach (RuntimeTableCell runtimeTableCell in runtimeField.Table.Rows.SelectMany(row => row.Cells, (row, cell) => cell)) {
						runtimeTableCell.RuntimeFieldValidationData = new RuntimeFieldValidationData { MakeFieldValid = this.CheckIfFieldIsIgnoredByVariant(runtimeField, runtimeTableCell) };
					}
				}
			}
		}

		/// <summary>
		/// Recognises ids of the form Table.Column_Property. For example, "Invoice.Amount_Prop"
		/// returns true with fieldId "Invoice" and columnId "Amount" when IsTableColumnSumProperty
		/// accepts "Prop". Otherwise it returns false, with fieldId set to the full id and columnId
		/// empty.
		/// </summary>
		private bool CheckIfFieldIsTableColumnSumSystemProperty(RuntimeField runtimeField, out string fieldId, out string columnId) {
			bool isTableColumnSumSystemProperty = false;
			fieldId = runtimeField.Id;
			columnId = string.Empty;

			// Table.Column_Property
			string temptFieldId = fieldId = runtimeField.Id;
			if (temptFieldId.Contains('.') && temptFieldId.Contains('_')) {
				// Only the text before the first underscore and the text between the first two
				// underscores are used. Any further underscore segments are ignored.
				string[] fieldAndCompnent = temptFieldId.Split('_');
				string fieldPart = fieldAndCompnent[0];
				string partValue = fieldAndCompnent[1];

				if (this.IsTableColumnSumProperty(partValue)) {
					string[] tableFieldAndTableColumn = fieldPart.Split('.');
					fieldId = tableFieldAndTableColumn[0];
					columnId = tableFieldAndTableColumn[1];
					isTableColumnSumSystemProperty = true;
				}
			}

			return isTableColumnSumSystemProperty;
		}
	}
}
