/*
 * A tag identified only by its name, with a method that renders it as an XML fragment.
 * ConvertToXml builds the elements from the supplied document, writes the fragment into that
 * XmlData's Xml property and returns the same object. TaggedItemCollection.ConvertFromXml reads
 * the same tagidentity/name shape back.
 */
#region namespaces

using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    [DataContract]
    public class TagIdentity
    {
        #region Methods

        /// <summary>
        /// Example: Name "Invoices" gives
        /// &lt;tagidentity&gt;&lt;name&gt;Invoices&lt;/name&gt;&lt;/tagidentity&gt;, with markup
        /// characters escaped by InnerText. The elements are never appended to the document; only
        /// their OuterXml is kept, and it overwrites any previous Xml value.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            XmlElement tagIdentityElement = xmlData.Document.CreateElement("tagidentity");
            XmlElement tagIdentityNameElement = xmlData.Document.CreateElement("name");
            tagIdentityNameElement.InnerText = Convert.ToString(Name, CultureInfo.InvariantCulture);
            tagIdentityElement.AppendChild(tagIdentityNameElement);
            xmlData.Xml = tagIdentityElement.OuterXml;
            return xmlData;
        }

        #endregion

        #region Properties

        [DataMember]
        public string Name { get; set; }

        #endregion
    }
}
