/*
 * Plain serializable record carrying a variable id, a field name, a variable type, a value and an
 * operator, with a collection type so that groups of these records serialize as a list under the
 * data contract serializer.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class DataListFieldMapping
    {
        #region private memebers
        private string variableId;
        private string fieldName;
        private VariableType variableType;
        /// <summary>
        /// Typed as object so any value fits; a non-primitive runtime type must be resolvable by
        /// the data contract serializer.
        /// </summary>
        private object variableValue;
        private OperatorType operatorType;
        #endregion

        #region public properties
        [DataMember]
        public string VariableId { get => variableId; set => variableId = value; }
        [DataMember]
        public object Value { get => variableValue; set => variableValue = value; }
        [DataMember]
        public VariableType FieldType { get => variableType; set => variableType = value; }
        [DataMember]
        public string FieldName { get => fieldName; set => fieldName = value; }
        [DataMember]
        public OperatorType OperatorType { get => operatorType; set => operatorType = value; }

        #endregion
    }

    /// <summary>
    /// Collection of DataListFieldMapping objects
    /// </summary>
    [CollectionDataContract]
    public class DataListFieldMappingCollection : BaseCollection<DataListFieldMapping>
    { }
}
