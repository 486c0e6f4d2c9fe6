using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// A column read from a Dynamics AX entity, and the variable its value goes to.
    /// </summary>
    [DataContract]
    public class DaxColumn
    {
        [DataMember]
        public string ColumnName { get; set; }

        [DataMember]
        public object ColumnValueVariable { get; set; }
    }

    [CollectionDataContract]
    public class DaxColumnCollection : BaseCollection<DaxColumn>
    {
    }

    /// <summary>
    /// A field set on a Dynamics AX entity: the attribute, its value or the variable that holds it,
    /// and the fields of a complex attribute.
    /// </summary>
    [DataContract]
    public class DaxField
    {
        public DaxField()
        {
            this.ChildDaxFields = new DaxFieldCollection();
        }

        [DataMember]
        public string AttributeName { get; set; }

        [DataMember]
        public object AttributeValue { get; set; }

        [DataMember]
        public string FieldType { get; set; }

        [DataMember]
        public string VariableName { get; set; }

        [DataMember]
        public DaxFieldCollection ChildDaxFields { get; set; }
    }

    [CollectionDataContract]
    public class DaxFieldCollection : BaseCollection<DaxField>
    {
    }

    /// <summary>
    /// A name and value read back from a Dynamics AX entity.
    /// </summary>
    [DataContract]
    public class DaxFieldValue
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [CollectionDataContract]
    public class DaxFieldValueCollection : BaseCollection<DaxFieldValue>
    {
    }
}
