using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class FieldMetadata
    {
        private string definitionName;
        private FilterFieldCollection filterFieldCriteria;
        private string filterOperator;
        private string userChangeable;

        /// <summary>
        /// Initializes a new instance of the FieldMetadata class.
        /// </summary>
        public FieldMetadata()
        {
            this.Initialize();
        }

        [DataMember]
        public string DefinitionName
        {
            set { definitionName = value; }
            get { return definitionName; }
        }

        /// <summary>
        /// Unlike the collections in ActivityNameSettings, this one is not created by Initialize.
        /// It is null on a new instance and after deserializing a payload that omits it, so check
        /// it before enumerating.
        /// </summary>
        [DataMember]
        public FilterFieldCollection FilterFieldCriteria
        {
            set { filterFieldCriteria = value; }
            get { return filterFieldCriteria; }

        }
        /// <summary>
        /// FilterOperator and UserChangeable are free strings with no validation here.
        /// </summary>
        [DataMember]
        public string FilterOperator
        {
            set { filterOperator = value; }
            get { return filterOperator; }
        }

        [DataMember]
        public string UserChangeable
        {
            set { userChangeable = value; }
            get { return userChangeable; }
        }


        //Initialize
        private void Initialize()
        {

        }


        /// <summary>
        /// The deserialization hook for the FieldMetadata class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
