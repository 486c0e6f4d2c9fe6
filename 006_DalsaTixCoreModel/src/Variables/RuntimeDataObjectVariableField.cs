/*
 * Serializable data contract holding one data object variable's id, type code, current value,
 * replacement value and an update flag. It has a constructor that fills the first four and a
 * parameterless one that resets every member to a default.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class RuntimeDataObjectVariableField
    {
        /// <summary>
        /// Update is not assigned here, so it keeps the C# default of false.
        /// </summary>
        public RuntimeDataObjectVariableField(string variableId, short variableType, object variableValue, string newValueForUpdate)
        {
            NewValueForUpdate = newValueForUpdate;
            VariableId = variableId;
            VariableType = variableType;
            VariableValue = variableValue;
        }

        public RuntimeDataObjectVariableField()
        {
            NewValueForUpdate = null;
            VariableId = null;
            // The parameterless constructor defaults the type code to 8, while the other
            // constructor takes it from the caller.
            VariableType = 8;
            VariableValue = null;
            Update = false;
        }

        [DataMember]
        public string NewValueForUpdate { get; set; }

        [DataMember]
        public string VariableId { get; set; }

        [DataMember]
        public short VariableType { get; set; }

        [DataMember]
        public object VariableValue { get; set; }

        [DataMember]
        public bool Update { get; set; }
    }
}
