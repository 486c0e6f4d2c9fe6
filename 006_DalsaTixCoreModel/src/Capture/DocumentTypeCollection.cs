/*
 * Holds document types and converts them to and from XML. ConvertFromXml selects each documenttype
 * node, parses that node's dataxml value into a DocumentType through XmlConverter and appends it
 * to this collection, so items already present stay in place. ConvertToXml puts each item's own
 * XML inside a documenttypelist element and writes the result back into the XmlData it was given.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Capture
{
   [CollectionDataContract]
   public class DocumentTypeCollection : BaseCollection<DocumentType>, IXmlConvertible
   {
      #region Public Methods

      public object ConvertFromXml(XmlData xmlData, object converterFilter)
      {
         ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

         var docTypes = xmlData.XmlNode.Select("documenttype");
         while(docTypes.MoveNext() == true)
         {
            var documentType = new DocumentType();
            documentType = (DocumentType)XmlConverter.ConvertFromXml(docTypes.Current.SelectSingleNode("dataxml").Value, typeof(DocumentType));
            this.Add(documentType);
         }

         // This collection, now holding the parsed document types, is returned.
         return this;
      }

      public XmlData ConvertToXml(XmlData existingXmlData, object options)
      {
         ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
         ArgumentValidator.ValidateForNotNull("options", options);

         // The combined outer XML replaces existingXmlData.Xml and that same instance is returned;
         // an empty collection yields an empty documenttypelist element.
         var xmlDataCollection = existingXmlData.Document.CreateElement("documenttypelist");
         foreach(var dt in this)
         {
            xmlDataCollection.InnerXml += dt.ConvertToXml(existingXmlData, options).Xml;
         }

         existingXmlData.Xml = xmlDataCollection.OuterXml;
         return existingXmlData;
      }
      #endregion Public Methods
   }
}
