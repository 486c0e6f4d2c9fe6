/*
 * A checklist template column: display text plus a boolean Status, serializable by both
 * DataContract and XmlSerializer as unqualified elements.
 */
using DalsaTix.Core.Model;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists.RuntimeChecklists
{
    [DataContract]
    public class TemplateColumn
    {
        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string DisplayText { get; set; }

        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool Status { get; set; }
    }
}
