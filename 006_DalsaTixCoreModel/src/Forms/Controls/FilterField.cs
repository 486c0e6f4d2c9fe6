/*
 * Carries one filter condition as five plain serializable values: control, name, operator, numeric
 * type and value. Nothing checks or converts between them, and the constructor and the
 * OnDeserializing hook both call the empty Initialize, so the strings start null and FieldType
 * starts at 0.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class FilterField
    {
        private string fieldControl;
        private string fieldName;
        private string fieldOperator;
        private short fieldType;
        private string fieldValue;
        /// <summary>
        /// Initializes a new instance of the FilterField class.
        /// </summary>
        public FilterField()
        {
            this.Initialize();
        }

        [DataMember]
        public string FieldControl
        {
            set { fieldControl = value; }
            get { return fieldControl; }
        }

        [DataMember]
        public string FieldName
        {
            set { fieldName = value; }
            get { return fieldName; }

        }
        [DataMember]
        public string FieldOperator
        {
            set { fieldOperator = value; }
            get { return fieldOperator; }
        }

        /// <summary>
        /// Unlike the other members, FieldType is a short, so serialized data must supply a whole
        /// number from -32768 to 32767.
        /// </summary>
        [DataMember]
        public short FieldType
        {
            set { fieldType = value; }
            get { return fieldType; }
        }

        /// <summary>
        /// The value stays a string whatever FieldType holds, because nothing here parses it.
        /// </summary>
        [DataMember]
        public string FieldValue
        {
            set { fieldValue = value; }
            get { return fieldValue; }
        }

        //Initialize
        private void Initialize()
        {
        }


        /// <summary>
        /// The deserialization hook for the FilterField class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
