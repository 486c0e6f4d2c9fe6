using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Xml.Schema;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Carried by both the data contract serializer and XmlSerializer; the XmlElement names are
    /// lower-case and unqualified, so renaming a property changes only the data contract shape, not
    /// the XML.
    /// </summary>
    [DataContract]
    public class Criterion
    {
        /// <summary>
        /// Gets or sets the start parenthesis.
        /// </summary>
        [XmlElement(ElementName = "startparenthesis", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string StartParenthesis
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the variable display name.
        /// </summary>
        [XmlElement(ElementName = "variabledisplayname", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string VariableDisplayName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the comparison value.
        /// </summary>
        [XmlElement(ElementName = "value", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Value
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the end parenthesis.
        /// </summary>
        [XmlElement(ElementName = "endparenthesis", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string EndParenthesis
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the criterion operator.
        /// </summary>
        /// <value>The criterion operator.</value>
        [XmlElement(ElementName = "operator", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public string Operator
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is literal.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is literal; otherwise, <c>false</c>.
        /// </value>
        [XmlElement(ElementName = "isliteral", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public bool IsLiteral
        {
            // A plain bool, so an instance that is never set or a missing element reads as false.
            get;
            set;
        }
    }

    /// <summary>
    /// Used to manage <see cref="Criterion"/> objects.
    /// </summary>
    [CollectionDataContract]
    public class CriterionCollection : BaseCollection<Criterion> 
    { 
    }
}
