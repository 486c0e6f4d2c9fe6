/*
 * Moves field values and system properties between the data layer's fields and table cells and
 * this service's own field models. Static helpers do the conversions: UpdateFieldValue writes a
 * value according to the field type, GetFieldValue reads one back with a default and a type
 * fallback, and the Get/Set system property helpers turn the false results of Field and TableCell
 * lookups into DocumentServicesException. The two instance methods load a folder or document
 * through DataLayerManager and run GetFieldProperties or SetFieldProperties on its fields. The set
 * path then saves the session, and both paths call Cleanup in a finally block. GetUpdatedFields
 * gathers the dirty fields of a session unless the session is a document review activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
    /// <summary>
    /// Only the two instance methods at the end use the DataLayerManager. Every other member is
    /// static and works only on the objects passed to it.
    /// </summary>
    internal class FieldManager
    {
        private static readonly Logger Logger = Logger.GetInstance();

        private DocumentServices _ds;

        internal DataLayerManager DataLayerManager { get; private set; }

        internal FieldManager(DocumentServices ds)
        {
            SetManagers(ds);
        }

        /// <summary>
        /// DataLayerManager is read from ds at the moment of the call. If ds later gets a different
        /// manager, this method must be called again to pick it up.
        /// </summary>
        internal void SetManagers(DocumentServices ds)
        {
            _ds = ds;
            DataLayerManager = ds.DataLayerManager;
        }

        /// <summary>
        /// Returns a new list, which is empty for a DocumentReviewActivity session. Otherwise each
        /// dirty field becomes a Field, with a TableField attached only when the field has a table
        /// that is not itself dirty and the TableField built from it reports at least one changed
        /// cell. For example, a clean table with 2 changed cells is attached, while 0 changed cells
        /// or a dirty table gives null.
        /// </summary>
        internal static List<Field> GetUpdatedFields(InternalSessionData sessionData, IFieldCollection fields, bool isFolder)
        {
            var updatedFieldList = new List<Field>();
            if (sessionData.ActivityType != ActivityType.DocumentReviewActivity)
            {
                TableField tableField;
                foreach (var dlField in fields)
                {
                    if (dlField.Dirty)
                    {
                        // tableField is declared outside the loop, so it must be reset here.
                        // Otherwise a TableField from an earlier field would be attached to a
                        // later field that has no table.
                        tableField = null;
                        if (dlField.Table != null && dlField.Table.Dirty == false)
                        {
                            tableField = new TableField(dlField.Table, true, true);
                            if (tableField.ChangedCells.Count == 0)
                            {
                                tableField = null;
                            }
                        }
                        updatedFieldList.Add(new Field(dlField, isFolder, true, tableField));
                    }
                }
            }
            return updatedFieldList;
        }

        /// <summary>
        /// Applies each entry in order, with no rollback. The first unknown or blank property id
        /// throws, and the values already written stay on the data-layer objects. A null
        /// fieldProperties does nothing. Properties are written either to the field itself or to
        /// the single cell that the entry's row and column address.
        /// </summary>
        internal static void SetFieldProperties(IFieldCollection dlFields, IEnumerable<FieldProperties> fieldProperties, IEnumerable<string> fieldValuesToSkip = null)
        {
            if (fieldProperties != null)
            {
                foreach (var fieldProperty in fieldProperties)
                {
                    var fieldIdentity = fieldProperty.FieldIdentity;
                    var dlField = Field.GetDataLayerFieldByIdOrName(dlFields, fieldIdentity.FieldId, true);
                    var dlFieldType = dlField.FieldType;
                    // When the identity addresses a cell, TableRow indexes Table.Rows and
                    // TableColumn indexes the cell within that row.
                    var isTableCell = fieldIdentity.IsTableCell();

                    // Checked before any property of this entry is written, so a bad cell address
                    // leaves this field unchanged.
                    if (isTableCell && dlField.Table == null)
                    {
                        var message = "FieldIdentity has filled TableRow and TableColumn, but Field has no table";

                        throw new DocumentServicesExceptionEx(
                            DSErrorCode.ParameterError, message)
                        {
                            UserMessage = message
                        };
                    }

                    foreach (var fieldIdentitySystemPropertyPair in fieldProperty.Properties)
                    {
                        // This is the id of the system property to set, not the id of the field
                        // that owns it.
                        var id = fieldIdentitySystemPropertyPair.FieldIdentity.FieldId;

                        if (!string.IsNullOrWhiteSpace(id))
                        {
                            // Skips only three listed property ids: the first only on Date fields,
                            // the second only on Numeric fields, the third on any type. The skip
                            // also needs the field's id or name to match an entry of
                            // fieldValuesToSkip under Utils.IdEquals. For example, with
                            // fieldValuesToSkip = ["Amount"], the Numeric-only id on a Numeric
                            // field named Amount is skipped, but the same id on a Date field is
                            // still set. A null skip list skips nothing.
                            if (((dlFieldType == FieldType.Date && id == "7B49061284174B879EA932DB4C281B37") ||
                                 (dlFieldType == FieldType.Numeric && id == "83F76FDE24BB497FAD36D8F5A55758D0") ||
                                 id == "0B8889DC16EA4F32AFFED1A48E49A720") &&
                                fieldValuesToSkip != null &&
                                fieldValuesToSkip.Any(
                                    delegate(string fieldId)
                                        {
                                            return Utils.IdEquals(fieldId, dlField.Id) ||
                                                   Utils.IdEquals(fieldId, dlField.Name);
                                        }))
                            {
                                //skip setting system properties for date and numeric data fields because we process them later 
                                //(in SetFieldValues), because if we set these system props here, then they'll be overridden by field's values
                                continue;
                            }

                            // The message becomes the user-facing text, while the exception's own
                            // detail is just the id.
                            var message = string.Format("Couldn't find system property with Id = '{0}'", id);
                            if (isTableCell)
                            {
                                // A false result means the cell has no such system property, which
                                // is reported as SystemFieldPropertyNotFound.
                                if (!TableCell.SetSystemPropertyValue(
                                        dlField.Table.Rows[fieldIdentity.TableRow][fieldIdentity.TableColumn], id,
                                        fieldIdentitySystemPropertyPair.Value))
                                {
                                    throw new DocumentServicesExceptionEx(
                                        DSErrorCode.SystemFieldPropertyNotFound, id)
                                    {
                                        UserMessage = message
                                    };
                                }
                            }
                            else
                            {
                                if (!Field.SetSystemPropertyValue(dlField, id,
                                        fieldIdentitySystemPropertyPair.Value))
                                {
                                    throw new DocumentServicesExceptionEx(
                                        DSErrorCode.SystemFieldPropertyNotFound, id)
                                    {
                                        UserMessage = message
                                    };
                                }
                            }
                        }
                        else
                        {
                            // A blank property id is rejected rather than skipped, so it aborts
                            // the entries that come after it, with "null" as the detail.
                            throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, "null");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The read-side twin of SetFieldProperties. It builds one FieldProperties per input entry,
        /// with the same field id, row and column, and holds one pair per requested property
        /// carrying the value read. An entry whose field lookup yields null is left out of the
        /// result rather than reported. A null input gives an empty list, and an unknown or blank
        /// property id throws.
        /// </summary>
        internal static IEnumerable<FieldProperties> GetFieldProperties(IFieldCollection dlFields, IEnumerable<FieldProperties> fieldProperties)
        {
            IList<FieldProperties> fieldPropertiesList = new List<FieldProperties>();

            if (fieldProperties != null)
            {
                foreach (var fieldProperty in fieldProperties)
                {
                    var fieldIdentity = fieldProperty.FieldIdentity;
                    var dlField = Field.GetDataLayerFieldByIdOrName(dlFields, fieldIdentity.FieldId, true);
                    if (dlField != null)
                    {
                        // Properties starts as null and is filled only after every property of
                        // this entry has been read.
                        var newFieldProperty = new FieldProperties(fieldIdentity.FieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn, null);
                        IList<FieldIdentitySystemPropertyPair> systemPropertyValues = new List<FieldIdentitySystemPropertyPair>();

                        var isTableCell = fieldIdentity.IsTableCell();
                        if (isTableCell && dlField.Table == null)
                        {
                            var message = "FieldIdentity has filled TableRow and TableColumn, but Field has no table";

                            throw new DocumentServicesExceptionEx(
                                DSErrorCode.ParameterError, message)
                            {
                                UserMessage = message
                            };
                        }
                        foreach (var fieldIdentitySystemPropertyPair in fieldProperty.Properties)
                        {
                            var fieldId = fieldIdentitySystemPropertyPair.FieldIdentity.FieldId;
                            if (!string.IsNullOrWhiteSpace(fieldId))
                            {
                                object value;
                                Type fieldDataType;
                                if (isTableCell)
                                {
                                    // Reading a cell also needs its column object, taken from
                                    // Columns at the same TableColumn index. The returned data
                                    // type is not used here.
                                    if (!TableCell.GetSystemPropertyValue(dlField.Table.Rows[fieldIdentity.TableRow][fieldIdentity.TableColumn],
                                        dlField.Table.Columns[fieldIdentity.TableColumn], fieldId, out value, out fieldDataType))
                                    {
                                        throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, fieldId);
                                    }
                                }
                                else
                                {
                                    if (!Field.GetSystemPropertyValue(dlField, fieldId, out value, out fieldDataType))
                                    {
                                        throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, fieldId);
                                    }
                                }
                                // A row and column of -1 mark the pair's identity as not being a
                                // cell. The cell coordinates stay only on the outer
                                // FieldProperties.
                                systemPropertyValues.Add(new FieldIdentitySystemPropertyPair(fieldId, -1, -1, value));
                            }
                            else
                            {
                                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, "null");
                            }
                        }

                        newFieldProperty.Properties = systemPropertyValues;

                        fieldPropertiesList.Add(newFieldProperty);
                    }
                }
            }

            return fieldPropertiesList;
        }

        /// <summary>
        /// Forwards with the field's own FieldType, so the caller cannot pass a type that differs
        /// from the field's.
        /// </summary>
        internal static void UpdateFieldValue(IField field, object value, string textValue = null)
        {
            UpdateFieldValue(field, field.FieldType, value, textValue);
        }

        /// <summary>
        /// With parseValue true, Date and Numeric parse value, or textValue when value is null,
        /// into the typed property. Text then takes textValue if it was given, else the parsed
        /// value formatted, else value.ToString(). With parseValue false, only Text is written and
        /// the typed properties keep what they held. For example, a Numeric value that parses to
        /// 2.0 with no textValue sets DoubleValue 2 and Text "2".
        /// </summary>
        internal static void UpdateFieldValue(ICellData dlField, FieldType type, object value, string textValue = null, bool parseValue = true)
        {
            // This enables us to be quicker about log creation when no information is required
            if (Logger.IsInformation())
            {
                // Only an IField has an Id. A plain table cell is logged as "CellHasNoId".
                Logger.LogInfo(new StringBuilder()
                    .Append("DocumentServices.UpdateFieldValue: fieldId=")
                    .Append((dlField is IField) ? ((IField)dlField).Id : "CellHasNoId")
                    .Append(" : type=")
                    .Append(type)
                    .Append(" : value=")
                    .Append(Utils.ToString(value))
                    .ToString());
            }

            // in case when value is not parsed, we should specify the textValue either it would be empty
#pragma warning disable 612,618
            if (!parseValue)
            {
                // Without parsing there is no typed value to fall back on, so value's string form
                // stands in as the text when no textValue was given.
                if (textValue == null && value != null)
                {
                    textValue = value as string ?? value.ToString();
                }
            }

            switch (type)
            {
                case FieldType.Date:
                    {
                        if (parseValue)
                        {
                            DateTime? v = null;
                            if (value != null)
                            {
                                v = Utils.GetDateValue(value, true);
                            }
                            else if (textValue != null)
                            {
                                v = Utils.GetDateValue(textValue, true);
                            }

                            dlField.DateValue = v;
                            // A caller's textValue wins even if it differs from the parsed date.
                            // The fallback uses a fixed invariant pattern with milliseconds. When
                            // both value and textValue are null, both DateValue and Text become
                            // null, which clears the field.
                            dlField.Text = textValue ?? (v.HasValue ? v.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : value != null ? value.ToString() : null);
                        }
                        else
                        {
                            dlField.Text = textValue;
                        }
                        break;
                    }
                case FieldType.Numeric:
                    {
                        if (parseValue)
                        {
                            double? v = null;
                            if (value != null)
                            {
                                v = Utils.GetDoubleValue(value, true);
                            }
                            else if (textValue != null)
                            {
                                v = Utils.GetDoubleValue(textValue, true);
                            }

                            // Set even when nothing parsed, so a previous number is replaced by
                            // null rather than kept.
                            dlField.DoubleValue = v;
                            // A parsed number is written with the invariant culture, as it is
                            // parsed, so 1.5 stays "1.5" under every culture.
                            dlField.Text = textValue ??
                                            (v.HasValue
                                                ? v.Value.ToString(CultureInfo.InvariantCulture)
                                                : (value != null ? value.ToString() : null));
                        }
                        else
                        {
                            dlField.Text = textValue;
                        }
                        break;
                    }
                case FieldType.String:
                case FieldType.Text:
                case FieldType.Image:
                    {
                        if (parseValue)
                        {
                            // These types have no typed property, so only the text is stored, with
                            // textValue taking priority over value.
                            dlField.Text = textValue ??
                                            (value != null ? value.ToString() : null);
                        }
                        else
                        {
                            dlField.Text = textValue;
                        }
                        break;
                    }
                // Table fields are left untouched, because their contents are not written through
                // this method.
                case FieldType.Table:
                    break;
                default:
                    {
                        if (parseValue)
                        {
                            // On this parse path textValue is ignored, and only value's ToString
                            // is stored. For example, a bool true becomes "True", which
                            // GetFieldValue later reads back as true for a CheckBox.
                            dlField.Text = value != null ? value.ToString() : null;
                        }
                        else
                        {
                            dlField.Text = textValue;
                        }
                        break;
                    }
            }
#pragma warning restore 612,618
        }

        /// <summary>
        /// Follows the same rules as the parsing path of the ICellData overload, but writes to the
        /// service model's Value instead of Text and always parses. Logging is bracketed by
        /// LogInfoBegin and LogEnd rather than being a single entry.
        /// </summary>
        internal static void UpdateFieldValue(BaseField field, FieldType type, object value, string textValue = null)
        {
            // This enables us to be quicker about log creation when no information is required
            Logger.MethodLogger l = Logger.IsInformation()
                                        ? Logger.LogInfoBegin(new StringBuilder()
                                                                .Append("DocumentServices.UpdateFieldValue: fieldId=")
                                                                .Append((field is Field) ? ((Field)field).Id : "CellHasNoId")
                                                                .Append(" : type=")
                                                                .Append(type)
                                                                .Append(" : value=")
                                                                .Append(Utils.ToString(value))
                                                                .ToString())
                                        : null;

            switch (type)
            {
                case FieldType.Date:
                    {
                        DateTime? v = null;
                        if (value != null)
                        {
                            v = Utils.GetDateValue(value, true);
                        }
                        else if (textValue != null)
                        {
                            v = Utils.GetDateValue(textValue, true);
                        }

                        field.DateValue = v;
                        field.Value = textValue ?? (v.HasValue ? v.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : value != null ? value.ToString() : null);
                        break;
                    }
                case FieldType.Numeric:
                    {
                        double? v = null;
                        if (value != null)
                        {
                            v = Utils.GetDoubleValue(value, true);
                        }
                        else if (textValue != null)
                        {
                            v = Utils.GetDoubleValue(textValue, true);
                        }

                        field.DoubleValue = v;
                        field.Value = textValue ?? (v.HasValue
                                            ? v.Value.ToString(CultureInfo.InvariantCulture)
                                            : (value != null
                                                   ? value.ToString()
                                                   : null));
                        break;
                    }
                case FieldType.String:
                case FieldType.Text:
                case FieldType.Image:
                    {
                        field.Value = textValue ?? (value != null
                                            ? value.ToString()
                                            : null);
                        break;
                    }
                case FieldType.Table:
                    break;
                default:
                    // As in the ICellData overload, textValue is ignored here, so a bool true is
                    // stored as "True".
                    field.Value = value != null ? value.ToString() : null;

                    break;
            }

            Logger.LogEnd(l);
        }

        /// <summary>
        /// Uses the field's DefaultValue as the fallback when its text is empty.
        /// </summary>
        internal static object GetFieldValue(IField dlField)
        {
            return GetFieldValue(dlField, dlField.FieldType, dlField.DefaultValue);
        }

        /// <summary>
        /// CheckBox gives a bool. Date and Numeric prefer the stored typed value, then try to
        /// convert the text or default, and return that raw string if conversion fails. Every other
        /// type returns Text as it is. So the result type varies: bool, DateTime, double, string or
        /// null, and callers must handle each of them.
        /// </summary>
        internal static object GetFieldValue(ICellData dlField, FieldType type, string defaultValue = null)
        {
            // This enables us to be quicker about log creation when no information is required
            Logger.MethodLogger l = Logger.IsInformation()
                                        ? Logger.LogInfoBegin(new StringBuilder()
                                                                .Append("DocumentServices.GetFieldValue type=")
                                                                .Append(type)
                                                                .Append(" : value=")
                                                                .Append(Utils.ToString(dlField.Text))
                                                                .Append(", ")
                                                                .Append(Utils.ToString(dlField.DateValue))
                                                                .Append(", ")
                                                                .Append(dlField.DoubleValue)
                                                                .Append(" : default=")
                                                                .Append(Utils.ToString(defaultValue))
                                                                .ToString())
                                        : null;

            var dlFieldValue = dlField.Text;
            // An empty string counts the same as null, so "" falls back to defaultValue for the
            // three typed cases.
            var isNullOrEmpty = string.IsNullOrEmpty(dlFieldValue);

            object result;
            switch (type)
            {
                case FieldType.CheckBox:
                    {
                        var value = isNullOrEmpty ? defaultValue : dlFieldValue;
                        // Only "1" or "true" in any letter case gives true. For example, empty
                        // text with default "1" gives true, while "yes" or null gives false.
                        result = "1".Equals(value) || (value != null && "true".Equals(value.ToLower()));
                        break;
                    }
                case FieldType.Date:
                    {
                        var value = isNullOrEmpty ? defaultValue : dlFieldValue;
                        var date = dlField.DateValue;
                        // A stored DateValue wins even if the text says something else. The text
                        // is converted only when no DateValue is present.
                        if (!date.HasValue && value != null)
                        {
                            try
                            {
                                date = Utils.ConvertToDateTime(value);
                            }
                            catch (FormatException)
                            {
                            }
                        }

                        // When conversion threw FormatException, the unconverted string is
                        // returned instead of a DateTime.
                        result = date.HasValue ? (object)date : value;
                        break;
                    }
                case FieldType.Numeric:
                    {
                        var value = isNullOrEmpty ? defaultValue : dlFieldValue;
                        var doubleValue = dlField.DoubleValue;

                        if (!doubleValue.HasValue && value != null)
                        {
                            try
                            {
                                doubleValue = Utils.ConvertToDouble(value);
                            }
                            catch (Exception e)
                            {
                                // Only format and overflow failures fall back to the raw string.
                                // Any other exception propagates, and the bare throw keeps its
                                // stack trace.
                                if (!(e is FormatException) && !(e is OverflowException))
                                {
                                    throw;
                                }
                            }
                        }
                        // For example, no DoubleValue with empty text and a null default gives
                        // null. A text that throws FormatException on conversion is returned as
                        // that string.
                        result = doubleValue.HasValue || value == null ? (object)doubleValue : value;
                        break;
                    }
                default:
                    // The default value is not applied here, so an empty text is returned as it
                    // is.
                    result = dlFieldValue;
                    break;
            }

            if (Logger.IsInformation())
            {
                Logger.LogInfo("retVal=" + Utils.ToString(result));
            }

            Logger.LogEnd(l);

            return result;
        }

        /// <summary>
        /// The result array lines up with the identities by index. A property that is not found
        /// gives null in its slot instead of aborting the rest, although GetSystemPropertyValue
        /// still logs an error for it. A null slot can therefore mean either a missing property or
        /// a property whose value is null.
        /// </summary>
        internal static object[] GetSystemPropertyValues(ITableCell dlCell, ITableColumn dlCol, IEnumerable<FieldIdentity> systemFieldIdentities)
        {
            var systemPropertyValues = new object[systemFieldIdentities.Count()];
            for (var i = 0; i < systemFieldIdentities.Count(); i++)
            {
                try
                {
                    systemPropertyValues[i] = GetSystemPropertyValue(dlCell, dlCol, systemFieldIdentities.ElementAt(i));
                }
                catch (DocumentServicesException)
                {
                    systemPropertyValues[i] = null;
                }
            }

            return systemPropertyValues;
        }

        /// <summary>
        /// Same index-aligned behaviour as the cell overload, but reading from the field itself.
        /// </summary>
        internal static object[] GetSystemPropertyValues(IField dlField, IEnumerable<FieldIdentity> systemFieldIdentities)
        {
            var systemPropertyValues = new object[systemFieldIdentities.Count()];
            for (var i = 0; i < systemFieldIdentities.Count(); i++)
            {
                try
                {
                    systemPropertyValues[i] = GetSystemPropertyValue(dlField, systemFieldIdentities.ElementAt(i));
                }
                catch (DocumentServicesException)
                {
                    systemPropertyValues[i] = null;
                }
            }

            return systemPropertyValues;
        }

        /// <summary>
        /// The log shows the row and column only when TableRow is above -1, which matches the -1
        /// convention used for pairs that are not cells.
        /// </summary>
        internal static object GetSystemPropertyValue(ITableCell dlCell, ITableColumn dlCol, FieldIdentity systemIdentity)
        {
            object systemPropertyValue;
            Type fieldDataType;
            if (!TableCell.GetSystemPropertyValue(dlCell, dlCol, systemIdentity.FieldId, out systemPropertyValue, out fieldDataType))
            {
                Logger.LogError("Field " + systemIdentity.FieldId + (systemIdentity.TableRow > -1 ? " [" + systemIdentity.TableRow + "," + systemIdentity.TableColumn + "]" : "") + " does not exist.");
                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, systemIdentity.FieldId);
            }
            return systemPropertyValue;
        }

        /// <summary>
        /// Uses the same log format as the cell overload, so a field identity with cell coordinates
        /// still prints them.
        /// </summary>
        internal static object GetSystemPropertyValue(IField dlField, FieldIdentity systemIdentity)
        {
            object systemPropertyValue;
            Type fieldDataType;
            if (!Field.GetSystemPropertyValue(dlField, systemIdentity.FieldId, out systemPropertyValue, out fieldDataType))
            {
                Logger.LogError("Field " + systemIdentity.FieldId + (systemIdentity.TableRow > -1 ? " [" + systemIdentity.TableRow + "," + systemIdentity.TableColumn + "]" : "") + " does not exist.");
                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, systemIdentity.FieldId);
            }
            return systemPropertyValue;
        }

        /// <summary>
        /// Writes in order and stops at the first unknown property. The pairs already applied keep
        /// their new values.
        /// </summary>
        internal static void SetSystemPropertyValues(ITableCell dlCell, IEnumerable<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs)
        {
            foreach (var pair in fieldIdentitySystemPropertyPairs)
            {
                SetSystemPropertyValue(dlCell, pair);
            }
        }

        /// <summary>
        /// Follows the same order and stop-at-first-failure rule as the cell overload.
        /// </summary>
        internal static void SetSystemPropertyValues(IField dlField, IEnumerable<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs)
        {
            foreach (var pair in fieldIdentitySystemPropertyPairs)
            {
                SetSystemPropertyValue(dlField, pair);
            }
        }

        /// <summary>
        /// Turns the false result of TableCell.SetSystemPropertyValue into a logged
        /// SystemFieldPropertyNotFound.
        /// </summary>
        internal static void SetSystemPropertyValue(ITableCell dlCell, FieldIdentitySystemPropertyPair fieldIdentitySystemPropertyPair)
        {
            if (!TableCell.SetSystemPropertyValue(dlCell, fieldIdentitySystemPropertyPair.FieldIdentity.FieldId, fieldIdentitySystemPropertyPair.Value))
            {
                Logger.LogError("Field " + fieldIdentitySystemPropertyPair.FieldIdentity.FieldId + " does not exist.");
                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, fieldIdentitySystemPropertyPair.FieldIdentity.FieldId);
            }
        }

        /// <summary>
        /// Turns the false result of Field.SetSystemPropertyValue into a logged
        /// SystemFieldPropertyNotFound.
        /// </summary>
        internal static void SetSystemPropertyValue(IField dlField, FieldIdentitySystemPropertyPair fieldIdentitySystemPropertyPair)
        {
            if (!Field.SetSystemPropertyValue(dlField, fieldIdentitySystemPropertyPair.FieldIdentity.FieldId, fieldIdentitySystemPropertyPair.Value))
            {
                Logger.LogError("Field " + fieldIdentitySystemPropertyPair.FieldIdentity.FieldId + " does not exist.");
                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, fieldIdentitySystemPropertyPair.FieldIdentity.FieldId);
            }
        }

        /// <summary>
        /// Looks the field up by id only, not by name, and wraps each data-layer alternative in a
        /// FieldAlternative. A field that is not found raises SystemFieldPropertyNotFound carrying
        /// the field id.
        /// </summary>
        internal static IList<FieldAlternative> GetDocumentFieldAlternatives(IDocument dlDoc, FieldIdentity fieldIdentity)
        {
            var dlField = Field.GetDataLayerFieldById(dlDoc.Fields, fieldIdentity.FieldId, false);
            var alternativesList = new List<FieldAlternative>();
            if (dlField != null)
            {
                alternativesList.AddRange(dlField.Alternatives.Select(dlAlternative => new FieldAlternative(dlAlternative)));
            }
            else
            {
                throw new DocumentServicesException(DSErrorCode.SystemFieldPropertyNotFound, fieldIdentity.FieldId);
            }

            return alternativesList;
        }

        /// <summary>
        /// Loads a folder without its documents under the read-folder-only lock type, or loads a
        /// document. It then reads the requested properties from that object's fields. Exceptions
        /// are logged and rethrown unchanged.
        /// </summary>
        internal IEnumerable<FieldProperties> GetFieldPropertyValues(InternalSessionData sessionData, string id, bool isFolder, IEnumerable<FieldProperties> fieldProperties)
        {
            Logger.MethodLogger l = Logger.IsDebug()
                                        ? Logger.LogDebugBegin(new StringBuilder()
                                                                 .Append("DocumentServices.GetFieldPropertyValues => batchId = ")
                                                                 .Append(sessionData.BatchId)
                                                                 .Append(" IsFolder = ")
                                                                 .Append(isFolder.ToString())
                                                                 .Append(" : Id = ")
                                                                 .Append(id)
                                                                 .Append(" fieldProperties.Count ")
                                                                 .Append(fieldProperties.Count())
                                                                 .ToString())
                                        : null;

            IFolder rootFolder = null;
            IFolder dlFolder = null;
            IDocument dlDoc = null;
            try
            {
                IFieldCollection fields;

                if (isFolder)
                {
                    // rootFolder is an out value, so it is set even on the document path. That
                    // lets the finally block hand Cleanup a folder in both cases.
                    dlFolder = DataLayerManager.GetSessionFolder(sessionData, id, out rootFolder, DataLayerManager.GetReadFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);
                    fields = dlFolder.Fields;
                }
                else
                {
                    dlDoc = DataLayerManager.GetSessionDocument(sessionData, id, out rootFolder, true);
                    fields = dlDoc.Fields;
                }

                // The result is built fully before return, so the finally block runs after the
                // values are read. As on the set path, Cleanup is called there.
                return GetFieldProperties(fields, fieldProperties);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                // For a document, dlFolder stays null and rootFolder is passed. If loading threw
                // before assignment, Cleanup may receive nulls here.
                DataLayerManager.Cleanup(sessionData.BatchId, dlFolder ?? rootFolder, dlDoc);
                Logger.LogEnd(l);
            }
        }

        /// <summary>
        /// Loads the target under the update-folder-only lock type or as a document, writes the
        /// properties, and saves the session. The save happens only if every property was written.
        /// A failure skips the save, but Cleanup still runs in the finally block.
        /// </summary>
        internal void SetFieldPropertyValues(InternalSessionData sessionData, string id, bool isFolder, IEnumerable<FieldProperties> fieldProperties)
        {
            Logger.MethodLogger l = Logger.IsDebug()
                                        ? Logger.LogDebugBegin(new StringBuilder()
                                                                 .Append("DocumentServices.SetFieldPropertyValues => batchId = ")
                                                                 .Append(sessionData.BatchId)
                                                                 .Append(" IsFolder = ")
                                                                 .Append(isFolder.ToString())
                                                                 .Append(" : Id = ")
                                                                 .Append(id)
                                                                 .Append(" fieldProperties.Count ")
                                                                 .Append(fieldProperties.Count())
                                                                 .ToString())
                                        : null;

            IFolder rootFolder = null;
            IFolder dlFolder = null;
            IDocument dlDoc = null;
            try
            {
                IFieldCollection fields;

                if (isFolder)
                {
                    dlFolder = DataLayerManager.GetSessionFolder(sessionData, id, out rootFolder, DataLayerManager.GetUpdateFolderOnlyOperationLockType(sessionData.BatchId), FolderLoadOptions.NoDocs);
                    fields = dlFolder.Fields;
                }
                else
                {
                    dlDoc = DataLayerManager.GetSessionDocument(sessionData, id, out rootFolder, false);
                    fields = dlDoc.Fields;
                }

                // No skip list is passed, so the three special ids are set like any other
                // property.
                SetFieldProperties(fields, fieldProperties);
                if (!isFolder)
                {
                    // The document id is recorded before SaveSession, so it stays queued for
                    // commit even if the save throws.
                    sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                }
                // The document is passed only when it is not a folder, and the folder argument
                // falls back to rootFolder on the document path.
                DataLayerManager.SaveSession(sessionData, dlFolder ?? rootFolder, null, isFolder ? null : dlDoc, null, false, !isFolder, false, false);
            }
            catch (Exception e)
            {
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                DataLayerManager.Cleanup(sessionData.BatchId, dlFolder ?? rootFolder, dlDoc);
                Logger.LogEnd(l);
            }
        }
    }
}
