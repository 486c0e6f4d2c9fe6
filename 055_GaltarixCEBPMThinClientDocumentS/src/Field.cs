using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A folder or document field as sent to and from the client.
    /// </summary>
    [Serializable, DataContract]
    public class Field : BaseField
    {
        /// <summary>
        /// Read-only field properties beyond the ones every cell has.
        /// </summary>
        private static readonly Dictionary<string, Func<IField, object>> FieldGetters = new Dictionary<string, Func<IField, object>>
        {
            { SystemField.TypeIdGUID, f => Convert.ToInt16(f.FieldType) },
            { SystemField.NameGUID, f => f.Name },
            { SystemField.ConfidenceGUID, f => f.Confidence },
            { SystemField.StringTagGUID, f => f.StringTag },
            { SystemField.TagGUID, f => f.Tag }
        };

        private static readonly Dictionary<string, Action<IField, object>> FieldSetters = new Dictionary<string, Action<IField, object>>
        {
            { SystemField.StringTagGUID, (f, v) => f.StringTag = Convert.ToString(v) },
            { SystemField.TagGUID, (f, v) => f.Tag = Convert.ToInt32(v) }
        };

        /// <summary>
        /// A field of no table has an empty table (no rows, no changed cells), which the statistics
        /// (ActivityStatisticsManager.MapField) read for every field.
        /// </summary>
        public Field()
        {
            Alternatives = new List<FieldAlternative>();
            Table = new TableField();
        }

        /// <summary>
        /// Copies a stored field. A table field gets the given table, or its whole table when none
        /// is given, any other field an empty table; with <paramref name="resetDirty"/> the stored
        /// field is no longer reported as changed.
        /// </summary>
        public Field(IField dlField, bool isFolder = false, bool resetDirty = false, TableField tableField = null)
            : base(dlField.Text, dlField.DateValue, dlField.DoubleValue, dlField.PageIndex, dlField.ErrorDescription, dlField.Valid, dlField.ForcedValid,
                   dlField.ExtractionConfident, dlField.Height, dlField.Width, dlField.Left, dlField.Top, dlField.Verified)
        {
            Id = dlField.Id;
            Name = dlField.Name;
            Type = dlField.FieldType;
            Confidence = dlField.Confidence;
            Inherited = dlField.Inherited;
            ValidatedText = dlField.ValidatedText;
            this.isFolder = isFolder;
            isReadOnly = dlField.IsReadOnly;
            ValidValue = dlField.Valid || dlField.ForcedValid;
            Alternatives = dlField.Alternatives.Select(a => new FieldAlternative(a)).ToList();
            Table = dlField.FieldType == FieldType.Table && dlField.Table != null ? tableField ?? new TableField(dlField.Table, resetDirty) : new TableField();

            if (resetDirty)
            {
                dlField.Dirty = false;
            }
        }

        [DataMember(Name = "id", Order = 1)]
        public string Id { get; set; }

        [DataMember(Name = "name", Order = 2)]
        public string Name { get; set; }

        [DataMember(Name = "type", Order = 3)]
        public FieldType Type { get; set; }

        [DataMember(Name = "confidence", Order = 4)]
        public double Confidence { get; set; }

        [DataMember(Name = "inherited", Order = 5)]
        public bool Inherited { get; set; }

        [DataMember(Name = "validatedText", Order = 6)]
        public string ValidatedText { get; set; }

        [DataMember(Name = "isFolder", Order = 7)]
        public bool isFolder { get; set; }

        [DataMember(Name = "readOnly", Order = 8)]
        public bool isReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the value is accepted, valid or forced valid.
        /// </summary>
        [DataMember(Name = "validValue", Order = 9)]
        public bool ValidValue { get; set; }

        [DataMember(Name = "table", Order = 10)]
        public TableField Table { get; set; }

        [DataMember(Name = "alternatives", Order = 11)]
        public List<FieldAlternative> Alternatives { get; set; }

        /// <summary>
        /// Finds a stored field by id; with <paramref name="throwExceptionIfNotFound"/> a missing
        /// field is an error, otherwise null.
        /// </summary>
        public static IField GetDataLayerFieldById(IEnumerable<IField> fields, string fieldId, bool throwExceptionIfNotFound = false)
        {
            var field = fields.FirstOrDefault(f => f.Id == fieldId);
            if (field == null && throwExceptionIfNotFound)
            {
                throw new DocumentServicesException(DSErrorCode.INVALID_FIELD, fieldId);
            }

            return field;
        }

        /// <summary>
        /// Finds a stored field by id, or by name when no field has that id.
        /// </summary>
        public static IField GetDataLayerFieldByIdOrName(IEnumerable<IField> fields, string fieldIdOrName, bool throwExceptionIfNotFound = false)
        {
            var list = fields.ToList();
            var field = GetDataLayerFieldById(list, fieldIdOrName) ?? list.FirstOrDefault(f => f.Name == fieldIdOrName);
            if (field == null && throwExceptionIfNotFound)
            {
                throw new DocumentServicesException(DSErrorCode.INVALID_FIELD, fieldIdOrName);
            }

            return field;
        }

        public static bool GetSystemPropertyValue(IField dlField, string systemFieldId, out object value, out Type type)
        {
            return BaseField.GetSystemPropertyValue(dlField, systemFieldId, out value, out type)
                   || Utils.GetPropertyValueFromDict(FieldGetters, dlField, systemFieldId, out value, out type);
        }

        public static bool SetSystemPropertyValue(IField dlField, string systemFieldId, object value)
        {
            return BaseField.SetSystemPropertyValue(dlField, systemFieldId, value)
                   || Utils.SetPropertyValueFromDict(FieldSetters, dlField, systemFieldId, value);
        }
    }
}
