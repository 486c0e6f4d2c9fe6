/*
 * Models a variable grouping as a data contract and turns it into one XML element of child values.
 * ConvertToXml builds that element from the identity, description and category. It then stores the
 * element's markup on the XmlData it was given and returns that same object.
 */
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Groupings
{
    /// <summary>
    /// A group that variables are filed under. Written as an "entity" element, or as a
    /// "serverentity" element when the options say so, in the form GroupingCollection reads.
    /// </summary>
    [DataContract]
    public class Grouping
    {
        public Grouping()
        {
            this.Identity = new GroupingIdentity();
            this.Category = new CategoryIdentity();
        }

        [DataMember]
        public GroupingIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// The variables filed under this group.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Variables.VariableCollection Variables { get; set; }

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // Only a boxed true selects serverentity; null, false or any non-bool options gives
            // entity.
            bool serverEntity = options is bool && (bool)options;
            XmlElement entityElement = existingXmlData.Document.CreateElement(serverEntity ? "serverentity" : "entity");
            AppendElement(entityElement, "entityid", this.Identity.Id);
            AppendElement(entityElement, "entityname", this.Identity.Name);
            AppendElement(entityElement, "entitydescription", this.Description);
            // categoryid is left out when Category is null or its Id is empty, while the other
            // three children are always written.
            if (!string.IsNullOrEmpty(this.Category?.Id))
            {
                AppendElement(entityElement, "categoryid", this.Category.Id);
            }

            // Replaces any markup already in Xml; the element is created by the document but never
            // added to it.
            existingXmlData.Xml = entityElement.OuterXml;
            return existingXmlData;
        }

        private static void AppendElement(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // A null value becomes an empty element, so every child is present even when its
            // property is unset.
            element.InnerText = value ?? string.Empty;
            parent.AppendChild(element);
        }
    }
}
