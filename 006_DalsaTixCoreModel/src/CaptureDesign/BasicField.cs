using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CaptureDesign
{
    /// <summary>
    /// Represents a Basic Field
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class BasicField
    {
        /// <summary>
        /// Create an instance of BasicField
        /// </summary>
        public BasicField()
        {
            Initialize();
        }

        /// <summary>
        /// Field Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// Field Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Field Display Name
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }
        /// <summary>
        /// Field Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Field Type
        /// </summary>
        [DataMember]
        public CaptureFieldType FieldType { get; set; }
        /// <summary>
        /// Field Default Value
        /// </summary>
        [DataMember]
        public object DefaultValue { get; set; }
        /// <summary>
        /// Identifies where field can  be left empty.
        /// </summary>
        [DataMember]
        public bool AllowEmptyField { get; set; }
        /// <summary>
        /// For Table Type fields, identifies the columns.
        /// </summary>
        [DataMember]
        public BasicFieldCollection TableColumns { get; set; }

        private void Initialize()
        {
            // TableColumns is created here for every field, including non-table fields, where it
            // stays empty.
            TableColumns = new BasicFieldCollection();
            // AllowEmptyField starts false and DefaultValue null; Id and Name are left null.
            AllowEmptyField = false;
            DefaultValue = null;
            // A field with no type set or received is treated as Text.
            FieldType = CaptureFieldType.Text;
            Description = string.Empty;
            DisplayName = string.Empty;
        }
        /// <summary>
        /// Deserialization skips the constructor; this restores the defaults so a missing FieldType
        /// still reads as Text and TableColumns is not null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
