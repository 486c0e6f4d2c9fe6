/*
 * A single checklist entry with a name, display text, comments and a collection of template
 * columns. Each member is marked for both DataContract and XmlSerializer, with unqualified XML
 * elements.
 */
using System;
using DalsaTix.Core.Model;
using System.Xml.Serialization;
using System.Xml.Schema;
using DalsaTix.Core.Model.Checklists.RuntimeChecklists;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists.RuntimeChecklists
{
    [DataContract]
    public class ChecklistItem
    {
        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public String Name { get; set; }

        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public String DisplayText { get; set; }

        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public String Comments { get; set; }

        /// <summary>
        /// The XML element name is fixed to TemplateColumns.
        /// </summary>
        [DataMember]
        [XmlElement("TemplateColumns", Form = XmlSchemaForm.Unqualified)]
        public TemplateColumnCollection TemplateColumns { get; set; }
    }
}
