/*
 * Serializable record that links one field of an entity instance to a variable, with an optional
 * child field, the field's display name, a type code and its value as a DataFieldEntity.
 * InstanceFieldCollection searches these records by VarId, FieldId, ChildFieldId and InstanceId
 * and builds variable keys from them. It also uses ParentFieldProcessed to skip fields that were
 * already handled.
 */
using System;

namespace DalsaTix.Core.Model.Entities
{
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class InstanceField
    {
        public InstanceField()
        {
            this.InstanceId = string.Empty;
            this.VarId = string.Empty;
            // InstanceFieldCollection.SetValuesInvariableCollection later casts this default type
            // code of 8 to VariableType as is.
            this.VarType = 8;
            this.FieldName = string.Empty;
            this.FieldId = string.Empty;
            this.ChildFieldId = string.Empty;
            // Starting false keeps a new field visible to FindParentField and
            // GetFieldIdsAsCollection.
            this.ParentFieldProcessed = false;
            this.Value = new DataFieldEntity();
        }

        /// <summary>
        /// Value is taken as given; the parameterless constructor starts it as an entity field
        /// with no value.
        /// </summary>
        public InstanceField(string instanceID, string fieldID, string varID, Int16 type, string childFieldID, DataFieldEntity value, bool parentFieldProcessed, string fieldName)
        {
            // No argument is checked, so unlike the parameterless form any string here may end up
            // null.
            this.InstanceId = instanceID;
            this.VarType = type;
            this.Value = value;
            this.FieldId = fieldID;
            this.VarId = varID;
            this.ChildFieldId = childFieldID;
            this.ParentFieldProcessed = parentFieldProcessed;
            this.FieldName = fieldName;
        }

        [System.Runtime.Serialization.DataMember]
        public string InstanceId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string VarId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string FieldId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Int16 VarType { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DataFieldEntity Value { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string ChildFieldId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string FieldName { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool ParentFieldProcessed { get; set; }
    }
}
