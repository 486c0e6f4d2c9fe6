namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// XmlExpressionCollection.
    /// </summary>
    [CollectionDataContract()]
    public class XmlExpressionVariableCollection : BaseCollection<XmlExpressionVariable>
    {
        #region Public Methods

        /// <summary>
        /// Converts XML.
        /// </summary>
        /// <param name="existingXmlData">Type XmlData existing XML data.</param>
        /// <param name="options">existing options.</param>
        /// <returns>Type XmlData as a result of the conversion.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            System.Xml.XmlElement outerXml = existingXmlData.Document.CreateElement("xmlexpressionlist");
            foreach (XmlExpressionVariable xmlExpressionVariable in this)
            {
                outerXml.InnerXml += xmlExpressionVariable.ConvertToXml(existingXmlData, options).Xml;
            }

            existingXmlData.Xml = outerXml.OuterXml;
            return existingXmlData;
        }

        #endregion
    }
}
