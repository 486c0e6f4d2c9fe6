/*
 * Pairs a standard job field with a value of any type and an optional metadata field name.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobFieldValue
    {
        /// <summary>
        /// Leaves MetaDataFieldName null, whereas the other constructor defaults it to an empty
        /// string.
        /// </summary>
        public JobFieldValue()
        { 
        }

        public JobFieldValue(JobStandardField fieldType, object fieldValue, string metaDataFieldName = "")
        {
            this.FieldType = fieldType;
            this.FieldValue = fieldValue;
            this.MetaDataFieldName = metaDataFieldName;
        }

        [DataMember]
        public JobStandardField FieldType { get; set; }

        [DataMember]
        public string MetaDataFieldName { get; set; }

        [DataMember]
        public object FieldValue { get; set; }
    }
}
