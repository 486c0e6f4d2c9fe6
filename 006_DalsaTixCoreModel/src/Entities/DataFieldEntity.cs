/*
 * Describes one data field of an entity: its id, name, description, data type and value, currency
 * format and length, constraints, and sources of choices, from an entity list, a static data list
 * or its own choice items. Only ChoiceItemsSource has a default; the other reference members start
 * null. The serializer skips property initializers, so a deserialized field whose data omits
 * ChoiceItemsSource also has it null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class DataFieldEntity
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public ProcessDataType Type { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public string CurrencyFormat { get; set; }

        [DataMember]
        public int FieldLength { get; set; }

        [DataMember]
        public string WorkTypeMappedField { get; set; }

        [DataMember]
        public FieldConstraintEntity Constraints { get; set; }

        [DataMember]
        public EntityFieldCollection EntityListField { get; set; }

        [DataMember]
        public bool IsStaticDataList { get; set; }

        [DataMember]
        public string StaticListId { get; set; }

        [DataMember]
        public string StaticListCategoryId { get; set; }

        /// <summary>
        /// The kind of field, as its number.
        /// </summary>
        [DataMember]
        public short FieldType { get; set; }

        /// <summary>
        /// The choices of a choice field; a new entity starts with an empty list.
        /// </summary>
        [DataMember]
        public ChoiceDataSourceEntityCollection ChoiceItemsSource { get; set; } = new ChoiceDataSourceEntityCollection();
    }
}
