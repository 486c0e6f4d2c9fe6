using System.Collections;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Annotations
{
    [CollectionDataContract]
    public class AnnotationCollection : BaseCollection<Annotation>
    {
        #region Get XML
        /// <summary>
        /// Converts from xml data to object.
        /// </summary>
        /// <param name="xmlData">XmlData</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // Requires an "annotations" element under the node; without it SelectSingleNode
            // returns null and the Select call throws.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Create the Node iterator of the annotation tags
            XPathNodeIterator annotationsIterator = xmlData.XmlNode.SelectSingleNode("annotations").Select("annotation");

            // Loop each iteration to get all the annotation data
            while (annotationsIterator.MoveNext())
            {
                var annotation = new Annotation();
                XPathNavigator nav = annotationsIterator.Current;
                // Each annotation gets an XmlData scoped to its own node, whose Xml is set to the
                // node's inner content before conversion.
                var xmlData1 = new XmlData(nav, xmlData);

                // Get the node
                xmlData1.Xml = nav.InnerXml;

                // Convert the data from Xml
                annotation.ConvertFromXml(xmlData1);
                Add(annotation);
            }
        }
        #endregion

        #region Convert to XML

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="existingXmlData">Existing xml data to append the this object to.</param>
        /// <param name="options">For example: loop back filter.</param>
        /// <returns></returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Unlike the milestone writer, options must be non-null here.
            ArgumentValidator.ValidateForNotNull("options", options);

            // Create the Node collection for annotation
            var annotationsCollectionNode = existingXmlData.Document.CreateElement("annotations");
            // Setting empty text up front makes an empty collection still write an explicit empty
            // "annotations" element.
            annotationsCollectionNode.InnerText = string.Empty;

            foreach (var annotation in this)
            {
                annotationsCollectionNode.InnerXml += annotation.ConvertToXml(existingXmlData, options).Xml;
            }

            // The result replaces existingXmlData.Xml rather than appending to it.
            existingXmlData.Xml = annotationsCollectionNode.OuterXml;
            return existingXmlData;
        }

        #endregion

        #region Validate

        /// <summary>
        /// Validate the object
        /// </summary>
        /// <param name="errorsList">ArrayList</param>
        public void Validate(ArrayList errorsList)
        {
            for (var i = 0; i < Count; i++)
            {
                // Each annotation appends its own errors to the shared list; nothing is cleared
                // first.
                this[i].Validate(errorsList);
            }
        }

        #endregion
    }
}
