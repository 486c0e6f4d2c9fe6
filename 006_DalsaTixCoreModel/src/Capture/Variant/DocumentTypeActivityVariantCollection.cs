/*
 * Holds the activity variants of document types and converts them to and from XML. ConvertFromXml
 * reads each documenttypeactivityvariant element into a new item and hands its variantfieldlist to
 * VariantFieldCollection through XmlConverter. ConvertToXml builds one element per item via
 * ConvertToXmlInner, which passes the ignored fields to VariantFieldCollection.ConvertToXml. Every
 * step shares one XmlData, using its Document to create elements and overwriting its Xml property
 * with each result, so each Xml value must be read before the next call replaces it. AddUnique and
 * AddUniqueRange keep items distinct by activity variant name.
 */
namespace DalsaTix.Core.Model.Capture.Variant
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;

    /// <summary>
    /// Defines a collection of DocumentTypeActivityVariant structures
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeActivityVariantCollection : BaseCollection<DocumentTypeActivityVariant>, IXmlConvertible
    {
        /// <summary>
        /// Adds the item only when no existing item has the same ActivityVariantIdentity.Name; the
        /// comparison is ordinal and case-sensitive and the first item with a name is kept, so
        /// adding A, B, A leaves two items.
        /// </summary>
        public void AddUnique(DocumentTypeActivityVariant documentTypeActivityVariant)
        {
            DocumentTypeActivityVariant existing = Find(x => x.ActivityVariantIdentity.Name == documentTypeActivityVariant.ActivityVariantIdentity.Name);
            if (existing == null)
            {
                Add(documentTypeActivityVariant);
            }
        }

        /// <summary>
        /// A null or empty argument is ignored; because each AddUnique sees the items added before
        /// it, duplicate names inside the argument also collapse to their first occurrence.
        /// </summary>
        public void AddUniqueRange(DocumentTypeActivityVariantCollection documentTypeActivityVariantCollection)
        {
            if (documentTypeActivityVariantCollection != null && documentTypeActivityVariantCollection.Count > 0)
            {
                foreach (DocumentTypeActivityVariant item in documentTypeActivityVariantCollection)
                {
                    AddUnique(item);
                }
            }
        }
        /// <summary>
        /// Converts from the XmlNodeData as defined by the passed XML to set the properties of the current DocumentTypeActivityVariantCollection
        /// </summary>
        /// <param name="xmlData">This contains the xml as supplied</param>
        /// <param name="converterFilter">This optional value is not used</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Items are appended with Add, not AddUnique, and the collection is not cleared first,
            // so reading the same XML twice doubles the items.
            XPathNodeIterator iterator = xmlData.XmlNode.Select("documenttypeactivityvariant");

            while (iterator.MoveNext())
            {
                DocumentTypeActivityVariant documentTypeActivityVariant = new DocumentTypeActivityVariant();

                // Extract information from Xml
                XPathNavigator detailsNav = iterator.Current.SelectSingleNode("documenttypeactivityvariantdetails");

                // The details element and each of its five children must exist, since their
                // navigators are dereferenced without a null check.
                XPathNavigator doctypevariantidNav = detailsNav.SelectSingleNode("doctypevariantid");
                documentTypeActivityVariant.DocumentVariantIdentity.Id = doctypevariantidNav.Value;

                XPathNavigator doctypevariantversionNav = detailsNav.SelectSingleNode("doctypevariantversion");
                // Invariant culture makes the text 2.5 parse as 2.5 on any machine;
                // ConvertToXmlInner writes the version with the same culture, so values
                // round-trip.
                documentTypeActivityVariant.DocumentVariantIdentity.Version = Convert.ToDouble(doctypevariantversionNav.Value, CultureInfo.InvariantCulture);

                XPathNavigator doctypevariantnameNav = detailsNav.SelectSingleNode("doctypevariantname");
                documentTypeActivityVariant.DocumentVariantIdentity.Name = doctypevariantnameNav.Value;

                XPathNavigator idNav = detailsNav.SelectSingleNode("id");
                documentTypeActivityVariant.ActivityVariantIdentity.Id = idNav.Value;

                XPathNavigator nameNav = detailsNav.SelectSingleNode("name");
                documentTypeActivityVariant.ActivityVariantIdentity.Name = nameNav.Value;


                // Unlike the details, the variantfieldlist child is optional; when it is absent no
                // variant fields are read.
                XPathNavigator idxPageNumberNav = iterator.Current.SelectSingleNode("variantfieldlist");

                VariantFieldCollection variantFieldCollection = new VariantFieldCollection();
                if (idxPageNumberNav != null)
                {
                    XmlData variantFieldXmlData = new XmlData(idxPageNumberNav, xmlData);
                    XmlConverter.ConvertFromXml(variantFieldXmlData, variantFieldCollection, null);
                }

                // Only a non-empty list is copied into IgnoredFields; otherwise the field list
                // stays as the new item created it.
                if (variantFieldCollection != null && variantFieldCollection.Count > 0)
                {
                    documentTypeActivityVariant.IgnoredFields.AddRange(variantFieldCollection);
                }

                Add(documentTypeActivityVariant);
            }

            // The method fills this instance, so it returns null whatever was read.
            return null;
        }

        /// <summary>
        /// Converts the instance into XmlData
        /// </summary>
        /// <param name="existingXmlData">This contains the xml as supplied</param>
        /// <param name="options">The conversion options, passed on to each item</param>
        /// <returns>The converted XmlData object</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Validate the parameters to make sure they are not null
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            // Unlike ConvertFromXml, a null options argument is rejected here, and options is
            // forwarded down to each item's ignored fields.
            ArgumentValidator.ValidateForNotNull("options", options);
            // This element only gathers the item XML; its InnerXml is what is stored, so the
            // caller gets a sequence of documenttypeactivityvariant elements without this wrapper,
            // and an empty collection yields no elements.
            System.Xml.XmlElement documentTypeActivityVariantCollectionRoot = existingXmlData.Document.CreateElement("documenttypeactivityvariantlist");
            // append each document type activity variant in the list to create Xml for a document type activity variant collection
            foreach (DocumentTypeActivityVariant documentTypeActivityVariant in this)
            {
                // Items are written in collection order, and each append reparses the accumulated
                // inner XML.
                documentTypeActivityVariantCollectionRoot.InnerXml += ConvertToXmlInner(existingXmlData, options, documentTypeActivityVariant);
            }

            existingXmlData.Xml = documentTypeActivityVariantCollectionRoot.InnerXml;

            return existingXmlData;
        }

        #region Private methods

        /// <summary>
        /// Converts the given instance into XmlData
        /// </summary>
        /// <param name="documentTypeActivityVariant">The given instance of DocumentTypeActivityVariant</param>
        /// <returns>The converted XmlData</returns>
        private string ConvertToXmlInner(XmlData existingXmlData, object options, DocumentTypeActivityVariant documentTypeActivityVariant)
        {
            // Produces one documenttypeactivityvariant element holding a details element and a
            // variantfieldlist, the layout ConvertFromXml reads back by element name.
            System.Xml.XmlElement documentTypeActivityVariantRoot = existingXmlData.Document.CreateElement("documenttypeactivityvariant");
            System.Xml.XmlElement documentTypeActivityVariantDetails = existingXmlData.Document.CreateElement("documenttypeactivityvariantdetails");
            System.Xml.XmlElement variantFieldRoot = existingXmlData.Document.CreateElement("variantfieldlist");

            System.Xml.XmlElement doctypevariantid = existingXmlData.Document.CreateElement("doctypevariantid");
            doctypevariantid.InnerText = documentTypeActivityVariant.DocumentVariantIdentity.Id;
            documentTypeActivityVariantDetails.AppendChild(doctypevariantid);

            System.Xml.XmlElement doctypevariantversion = existingXmlData.Document.CreateElement("doctypevariantversion");
            doctypevariantversion.InnerText = Convert.ToString(documentTypeActivityVariant.DocumentVariantIdentity.Version, CultureInfo.InvariantCulture);
            documentTypeActivityVariantDetails.AppendChild(doctypevariantversion);

            System.Xml.XmlElement doctypevariantname = existingXmlData.Document.CreateElement("doctypevariantname");
            doctypevariantname.InnerText = documentTypeActivityVariant.DocumentVariantIdentity.Name;
            documentTypeActivityVariantDetails.AppendChild(doctypevariantname);

            System.Xml.XmlElement idVariant = existingXmlData.Document.CreateElement("id");
            idVariant.InnerText = documentTypeActivityVariant.ActivityVariantIdentity.Id;
            documentTypeActivityVariantDetails.AppendChild(idVariant);

            System.Xml.XmlElement nameVariant = existingXmlData.Document.CreateElement("name");
            nameVariant.InnerText = documentTypeActivityVariant.ActivityVariantIdentity.Name;
            documentTypeActivityVariantDetails.AppendChild(nameVariant);

            documentTypeActivityVariantRoot.AppendChild(documentTypeActivityVariantDetails);

            // VariantFieldCollection.ConvertToXml returns its variantfield elements without a
            // wrapper and overwrites existingXmlData.Xml, so its Xml is read at once and wrapped
            // in variantfieldlist here.
            variantFieldRoot.InnerXml += documentTypeActivityVariant.IgnoredFields.ConvertToXml(existingXmlData, options).Xml;
            documentTypeActivityVariantRoot.AppendChild(variantFieldRoot);
            // The shared Xml is set to this item's full element and returned, replacing the nested
            // result.
            existingXmlData.Xml = documentTypeActivityVariantRoot.OuterXml;

            return existingXmlData.Xml;
        }

        #endregion
    }
}
