/*
 * Describes one field as a report shows it, adding to ReportField an aggregate function code, a
 * position, group-by and order-by flags, and a sort code, all serialized as data members. The int
 * Function and the short SortBy hold the numeric values of the nested Functions and SortByType
 * enums. Initialize resets all five members to zero or false, both on construction and before
 * deserialization.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class DisplayField : ReportField
    {
        /// <summary>
        /// Holds a Functions value as a plain int, so conversion is needed in each direction. With
        /// default enum numbering NONE is 0, SUM 1, AVG 2, MIN 3, MAX 4 and COUNT 5, and the setter
        /// accepts any int.
        /// </summary>
        private int _Function;
        private int _FieldPosition;
        private bool _OrderBy;
        private bool _GroupBy;
        /// <summary>
        /// Holds a SortByType value as a short: 0 is None and 1 is Ascending.
        /// </summary>
        private short _SortBy;
        
        public DisplayField()
        {
            this.Initialize();
        }
        
        [DataMember()]
        public short SortBy
        {
            get
            {
                return this._SortBy;
            }
            set
            {
                this._SortBy = value;
            }
        }
        
        [DataMember()]
        public bool GroupBy
        {
            get
            {
                return this._GroupBy;
            }
            set
            {
                this._GroupBy = value;
            }
        }
        
        [DataMember()]
        public bool OrderBy
        {
            get
            {
                return this._OrderBy;
            }
            set
            {
                this._OrderBy = value;
            }
        }
        
        [DataMember()]
        public int FieldPosition
        {
            get
            {
                return this._FieldPosition;
            }
            set
            {
                this._FieldPosition = value;
            }
        }
        
        [DataMember()]
        public int Function
        {
            get
            {
                return this._Function;
            }
            set
            {
                this._Function = value;
            }
        }
        
        /// <summary>
        /// Zero here means Functions.NONE and SortByType.None. A fresh or deserialized field
        /// therefore starts with no aggregate, no grouping, no ordering and no sort until its
        /// members say otherwise.
        /// </summary>
        private void Initialize()
        {
            this.Function = 0;
            this.FieldPosition = 0;
            this.OrderBy = false;
            this.GroupBy = false;
            this.SortBy = 0;
        }
        
        /// <summary>
        /// Because the data contract serializer skips the constructor, these defaults are reapplied
        /// here, so members absent from the payload still get them.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// The aggregate a report applies to the field (Function).
        /// </summary>
        public enum Functions
        {
            NONE,
            SUM,
            AVG,
            MIN,
            MAX,
            COUNT
        }

        /// <summary>
        /// How a report sorts by the field (SortBy).
        /// </summary>
        public enum SortByType
        {
            None,
            Ascending
        }
    }
    
    [CollectionDataContract()]
    public class DisplayFieldCollection : BaseCollection<DisplayField>
    {
        
        public DisplayFieldCollection() : 
                base()
        {
        }
    }
}
