/*
 * A runtime checklist with display text, a state string, and two lists of the same item type:
 * checklist items and review items. Each property carries both DataContract and XmlSerializer
 * attributes, so the class can go through either serializer. The XML elements are written
 * unqualified, without a namespace.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using DalsaTix.Core.Model;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Checklists.RuntimeChecklists
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "checklist", Justification = "This is valid")]
    [DataContract]
    public class Checklist
    {
        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public String DisplayText { get; set; }
        /// <summary>
        /// The explicit element name fixes the XML name to ChecklistItems, whatever the property is
        /// called.
        /// </summary>
        [DataMember]
        [XmlElement("ChecklistItems", Form = XmlSchemaForm.Unqualified)]
        public ChecklistItemCollection ChecklistItems { get; set; }
        [DataMember]
        [XmlElement("ReviewItems", Form = XmlSchemaForm.Unqualified)]
        public ChecklistItemCollection ReviewItems { get; set; }
        [DataMember]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public String State { get; set; }
    }
}
