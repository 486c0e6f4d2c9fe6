/*
 * Carries the validation outcome for one table cell: its row, its column id and name, the
 * formatted value, an error message and whether the cell passed.
 */
namespace DalsaTix.Core.Model.Capture.Validation
{
    using System.Runtime.Serialization;

    [DataContract]
    public class TableCellValidationResult
    {
        public TableCellValidationResult()
        {
            this.Initialize();
        }

        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public string ColumnId { get; set; }

        [DataMember]
        public string ColumnName { get; set; }

        [DataMember]
        public string FormattedValue { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs Initialize before members are read, because the serializer skips the constructor.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
