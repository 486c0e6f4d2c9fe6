#pragma warning disable CA1710 // Identifiers should have correct suffix
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Attachments
{
    #region AttachmentCollection

    /// <summary>
    /// Represents Attachment Collection.
    /// </summary>
    [CollectionDataContract]
    public class AttachmentCollection : BaseCollection<Attachment>
    {

        #region public methods

        /// <summary>
        /// Converts a Xml Attachments to Attachment Collection.
        /// </summary>
        /// <param name="xmlData">Xml Attachments.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // The input must contain an "attachments" element; if SelectSingleNode finds none, the
            // Select call that follows throws a null reference.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            XPathNodeIterator iterator;
            iterator = xmlData.XmlNode.SelectSingleNode("attachments").Select("attachment");
            while (iterator.MoveNext())
            {
                Attachment attachment = new Attachment();
                XPathNavigator nav = iterator.Current;
                XmlData availableXmlData;
                // Each attachment gets its own XmlData wrapping just its node, linked to the
                // parent data, so Attachment.ConvertFromXml reads only its own children.
                availableXmlData = new XmlData(nav, xmlData);
                availableXmlData.Xml = nav.InnerXml;
                attachment.ConvertFromXml(availableXmlData);
                this.Add(attachment);
            }
        }

        /// <summary>
        /// Converts a Attachment Collection to Xml Attachments
        /// </summary>
        /// <param name="options">The options</param>
        /// <param name="existingXmlData">exising xml data</param>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // The element is created from the caller's document but never appended to it; only its
            // serialized text is handed back through Xml.
            XmlElement root = existingXmlData.Document.CreateElement("attachments");
            root.InnerText = string.Empty;
            foreach (Attachment attachment in this)
            {
                // Appending to InnerXml re-parses the whole accumulated markup on every pass, so
                // the cost grows quadratically with the number of attachments.
                root.InnerXml += attachment.ConvertToXml(existingXmlData, options).Xml;
            }
            // The caller's XmlData is changed in place and also returned, so existing and returned
            // data are the same object.
            existingXmlData.Xml = root.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Validate each Attachment, if no error raised they deemed to be valid
        /// </summary>
        /// <param name="errorsList">list that errors were added to</param>
        public void Validate(ArrayList errorsList)
        {
            // Errors are gathered into the shared list rather than thrown, so every attachment is
            // checked even after one fails.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Validate(errorsList);
            }
        }
        #endregion
    }
    #endregion
}
#pragma warning restore CA1710 // Identifiers should have correct suffix
