/*
 * Holds one batch field for a connector (its name, an integer field type and a default value) as a
 * serializable data contract, and offers two overloads that turn a type from another type system
 * into an integer DocumentFieldType code. Neither overload reads or writes instance state, so any
 * instance returns the same result for the same input. Each switch casts the chosen
 * DocumentFieldType member to int, the same representation the FieldType property uses. Input
 * values that no case lists fall through to UndefinedField.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Documents;


namespace DalsaTix.Core.Model.Capture.Export
{
    using Galtarix.CEBPM.DataLayer.Api;

    #region BatchField

    /// <summary>
    /// Defines the batch fields passed to a connector.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BatchField
    {
        /// <summary>
        /// Defines the name of the batch field passed to the connector.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Defines the field type of the batch field passed to the connector.  <see cref="DalsaTix.Core.Model.Documents.DocumentFieldType"/>.
        /// </summary>
        [DataMember]
        public int FieldType { get; set; }

        /// <summary>
        /// Defines the default value of the batch field passed to the connector.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Maps a data-layer field type by value. Numeric becomes NumberField and Date becomes
        /// TimeStampField. String and LongText both become TextField, so the two can't be told
        /// apart afterwards. Binary, Unspecified and any unlisted value give UndefinedField; for
        /// example, passing LongText returns the same int as passing String.
        /// </summary>
        public int GetExportConnectorSQLType(Galtarix.CEBPM.DataLayer.Api.FieldType fromType)
        {
            switch (fromType)
            {
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Numeric:
                    return (int)DocumentFieldType.NumberField;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.String:
                    return (int)DocumentFieldType.TextField;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Date:
                    return (int)DocumentFieldType.TimeStampField;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Boolean:
                    return (int)DocumentFieldType.BooleanField;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Binary:
                    return (int)DocumentFieldType.UndefinedField; // No Binary support
                case Galtarix.CEBPM.DataLayer.Api.FieldType.Unspecified:
                    return (int)DocumentFieldType.UndefinedField;
                case Galtarix.CEBPM.DataLayer.Api.FieldType.LongText:
                    return (int)DocumentFieldType.TextField;
                default:
                    return (int)DocumentFieldType.UndefinedField;
            }
        }

        /// <summary>
        /// Maps a variable type by value. Every numeric kind (Decimal, Double, Float, Long, Short)
        /// collapses to NumberField, while the text-like kinds (Text, Variant, String, System,
        /// NullableString) give TextField.
        /// </summary>
        public int GetExportConnectorSQLType(VariableType fromType)
        {
            switch (fromType)
            {
                case VariableType.Text:
                    return (int)DocumentFieldType.TextField;
                case VariableType.Bool:
                    return (int)DocumentFieldType.BooleanField;
                case VariableType.Date:
                    return (int)DocumentFieldType.TimeStampField;
                case VariableType.Decimal:
                    return (int)DocumentFieldType.NumberField;
                case VariableType.Double:
                    return (int)DocumentFieldType.NumberField;
                case VariableType.Float:
                    return (int)DocumentFieldType.NumberField;
                case VariableType.Long:
                    return (int)DocumentFieldType.NumberField;
                case VariableType.Short:
                    return (int)DocumentFieldType.NumberField;
                case VariableType.Variant:
                    return (int)DocumentFieldType.TextField;
                case VariableType.String:
                    return (int)DocumentFieldType.TextField;
                case VariableType.System:
                    return (int)DocumentFieldType.TextField;
                // Currency is mapped to TextField, not to NumberField like the other numeric kinds
                // above.
                case VariableType.Currency:
                    return (int)DocumentFieldType.TextField;
                // NullableDate gives TextField, whereas plain Date gives TimeStampField, so the
                // two date kinds produce different codes.
                case VariableType.NullableDate:
                    return (int)DocumentFieldType.TextField;
                case VariableType.NullableString:
                    return (int)DocumentFieldType.TextField;
                // Any VariableType not listed above, including values added to the enum later,
                // yields UndefinedField.
                default:
                    return (int)DocumentFieldType.UndefinedField;
            }
        }
    }
    #endregion BatchField
}
