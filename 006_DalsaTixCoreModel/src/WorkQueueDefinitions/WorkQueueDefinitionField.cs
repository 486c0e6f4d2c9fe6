using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// A field of a work type. A job keeps the field's value as text in the column
    /// FIELD{Position}VALUE, so numeric queries convert it back.
    /// </summary>
    [DataContract]
    public class WorkQueueDefinitionField
    {
        [DataMember]
        public short Position { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public VariableType FieldType { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public short Scope { get; set; }

        /// <summary>
        /// The job column that holds this field.
        /// </summary>
        public string GetDBColumn()
        {
            return "FIELD" + this.Position.ToString(CultureInfo.InvariantCulture) + "VALUE";
        }

        /// <summary>
        /// The column that holds this field in the finished (archived) job data, which keeps the
        /// same column names.
        /// </summary>
        public string GetArchivedDBColumn()
        {
            return this.GetDBColumn();
        }

        /// <summary>
        /// The column converted to a number, for sums, averages and comparisons; success is false
        /// and the plain column returned when the field is not numeric.
        /// </summary>
        public string GetTypedDBColumn(bool isOracle, out bool success)
        {
            success = IsNumeric(this.FieldType);
            if (!success)
            {
                return this.GetDBColumn();
            }

            return isOracle
                ? " TO_NUMBER(" + this.GetDBColumn() + ") "
                : " { fn CONVERT(" + this.GetDBColumn() + ",SQL_DECIMAL)} ";
        }

        /// <summary>
        /// The variable's value as stored in a field: dates in the sortable invariant form,
        /// booleans as 1 or 0, numbers in invariant culture, anything else as text.
        /// </summary>
        public string GetFieldValueToSave(Variable variable)
        {
            object value = variable == null ? null : variable.Value;
            if (value == null)
            {
                return string.Empty;
            }

            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the field's value; a value that is not a number for a numeric field throws a
        /// FormatException.
        /// </summary>
        public void SetFieldValue(string value)
        {
            if (!string.IsNullOrEmpty(value) && IsNumeric(this.FieldType) && this.FieldType != VariableType.Boolean)
            {
                decimal.Parse(value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            this.Value = value;
        }

        private static bool IsNumeric(VariableType fieldType)
        {
            switch (fieldType)
            {
                case VariableType.Int:
                case VariableType.Long:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Decimal:
                case VariableType.Boolean:
                case VariableType.Number:
                case VariableType.Persona:
                    return true;
                default:
                    return false;
            }
        }
    }
}
