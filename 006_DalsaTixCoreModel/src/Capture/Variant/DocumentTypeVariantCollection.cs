/*
 * Keeps document type variants keyed by id and version and converts them to and from a
 * documenttypevariantlist XML tree. Each variant element holds a documenttypevariantdetails block
 * of scalar fields plus two nested lists. The variantfieldlist maps to IgnoredFields and
 * documenttypeactivityvariantlist maps to ActivityVariants; their own collections convert these
 * through XmlConverter or their ConvertToXml. Reading and writing use the same element names and
 * invariant-culture number formats, so a value written here parses back unchanged. Writing threads
 * one shared XmlData through every nested call, overwriting its Xml each time, so the order of
 * those calls matters.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using System.Xml.XPath;
using System.Xml;

namespace DalsaTix.Core.Model.Capture.Variant
{
    [CollectionDataContract]
    public class DocumentTypeVariantCollection : BaseCollection<DocumentTypeVariant>, IXmlConvertible
    {
        /// <summary>
        /// Method to Add Variant Unique
        /// </summary>
        public void AddUnique(DocumentTypeVariant variant)
        {
            if (variant != null)
            {
                // Identity is the pair of Id and Version, with the version compared as an exact
                // double. For example, an existing variant "A" at 1.0 does not block "A" at 2.0,
                // but a second "A" at 1.0 is ignored.
                var uniqueVariant = this.Find(x => (x.VariantIdentity.Id == variant.VariantIdentity.Id && x.VariantIdentity.Version == variant.VariantIdentity.Version));
                if (uniqueVariant == null)
                    this.Add(variant);
            }
        }
        public void AddUniqueRange(DocumentTypeVariantCollection variants)
        {
            
            // Null or empty input adds nothing; because lookups see earlier additions, duplicates
            // inside the incoming collection are collapsed too.
            if (variants != null && variants.Count > 0)
            {
                foreach (DocumentTypeVariant variant in variants)
                {
                    this.AddUnique(variant);
                }
            }
        }

        #region IXmlConvertible Members

        /// <summary>
        /// Appends one variant for each documenttypevariant child of xmlData's node and leaves
        /// existing items in place. The converterFilter argument is not read here.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            XPathNodeIterator iterator = xmlData.XmlNode.Select("documenttypevariant");

            while (iterator.MoveNext())
            {
                var documentTypeVariant = new DocumentTypeVariant();
                // Every details field except validfrom is read unguarded, so a missing details
                // block or a missing required child throws a NullReferenceException.
                var details = iterator.Current.SelectSingleNode("documenttypevariantdetails");

                XPathNavigator navigator = details.SelectSingleNode("id");
                documentTypeVariant.VariantIdentity.Id = navigator.Value;
                navigator = details.SelectSingleNode("version");
                // Versions are parsed with the invariant culture to match the writer, so "1.5"
                // reads as 1.5 whatever the current locale is.
                documentTypeVariant.VariantIdentity.Version = Convert.ToDouble(navigator.Value, CultureInfo.InvariantCulture);
                navigator = details.SelectSingleNode("name");
                documentTypeVariant.VariantIdentity.Name = navigator.Value;
                navigator = details.SelectSingleNode("description");
                documentTypeVariant.Description = navigator.Value;
                navigator = details.SelectSingleNode("doctypeid");
                documentTypeVariant.DocTypeIdentity.Id = navigator.Value;
                navigator = details.SelectSingleNode("doctypeversion");
                documentTypeVariant.DocTypeIdentity.Version = Convert.ToDouble(navigator.Value, CultureInfo.InvariantCulture);
                navigator = details.SelectSingleNode("doctypename");
                documentTypeVariant.DocTypeIdentity.Name = navigator.Value;

                // validfrom is optional: a missing or whitespace-only element leaves ValidFrom
                // unset, which mirrors the writer omitting it when there is no value.
                if (details.SelectSingleNode("validfrom") != null && !string.IsNullOrWhiteSpace(details.SelectSingleNode("validfrom").Value.ToString()))
                {
                    navigator = details.SelectSingleNode("validfrom");
                    documentTypeVariant.ValidFrom = Convert.ToDateTime(navigator.Value, CultureInfo.InvariantCulture);
                }

                navigator = details.SelectSingleNode("lastmodifieddate");
                // This parses the universal-time text produced by ConvertToXmlInner; an unparsable
                // value throws FormatException.
                documentTypeVariant.LastModifiedDateTime = Convert.ToDateTime(navigator.Value, CultureInfo.InvariantCulture);
                navigator = details.SelectSingleNode("lastmodifieduser");
                documentTypeVariant.LastModifiedByUser = navigator.Value;

                // Both nested lists are optional; when a list element is absent, the variant keeps
                // its lists as they were after construction.
                XPathNavigator variantFieldListNode = iterator.Current.SelectSingleNode("variantfieldlist");
                VariantFieldCollection variantFieldCollection = new VariantFieldCollection();
                if (variantFieldListNode != null)
                {
                    // The nested node is wrapped in a new XmlData linked to the outer one, and
                    // XmlConverter fills the fresh collection in place.
                    XmlConverter.ConvertFromXml(new XmlData(variantFieldListNode, xmlData), variantFieldCollection, null);
                }
                if (variantFieldCollection != null && variantFieldCollection.Count > 0)
                {
                    documentTypeVariant.IgnoredFields.AddRange(variantFieldCollection);
                }

                XPathNavigator docTypeActivityVariantListNode = iterator.Current.SelectSingleNode("documenttypeactivityvariantlist");
                DocumentTypeActivityVariantCollection documentTypeActivityVariantCollection = new DocumentTypeActivityVariantCollection();
                if (docTypeActivityVariantListNode != null)
                {
                    XmlConverter.ConvertFromXml(new XmlData(docTypeActivityVariantListNode, xmlData), documentTypeActivityVariantCollection, null);
                }
                if (documentTypeActivityVariantCollection != null && documentTypeActivityVariantCollection.Count > 0)
                {
                    documentTypeVariant.ActivityVariants.AddRange(documentTypeActivityVariantCollection);
                }
                
                this.Add(documentTypeVariant);
            }

            // Results are delivered through the collection itself; the return value carries
            // nothing.
            return null;
        }

        /// <summary>
        /// Method to convert the DocTypeVariantCollection object to Xml
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            // Unlike the reader, writing requires non-null options, because they are passed on to
            // the nested collections' converters.
            ArgumentValidator.ValidateForNotNull("options", options);

            // An empty collection yields an empty documenttypevariantlist element.
            XmlElement rootElement = existingXmlData.Document.CreateElement("documenttypevariantlist");

            foreach (DocumentTypeVariant documentTypeVariant in this)
            {
                // Each call also sets existingXmlData.Xml to that single variant. The assignment
                // after the loop restores the full list, so it must come last.
                rootElement.InnerXml += ConvertToXmlInner(existingXmlData, options, documentTypeVariant);
            }

            existingXmlData.Xml = rootElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Converts the Variant object to an Xml
        /// </summary>
        private string ConvertToXmlInner(XmlData existingXmlData, object options, DocumentTypeVariant documentTypeVariant)
        {
            // All four elements come from the shared document but stay detached; only their outer
            // XML string is returned.
            XmlElement rootElement = existingXmlData.Document.CreateElement("documenttypevariant");
            XmlElement docTypeVariantDetails = existingXmlData.Document.CreateElement("documenttypevariantdetails");
            XmlElement varianFieldList = existingXmlData.Document.CreateElement("variantfieldlist");
            XmlElement docTypeActivityVariantList = existingXmlData.Document.CreateElement("documenttypeactivityvariantlist");

            XmlElement id = existingXmlData.Document.CreateElement("id");
            id.InnerText = documentTypeVariant.VariantIdentity.Id;
            docTypeVariantDetails.AppendChild(id);

            XmlElement version = existingXmlData.Document.CreateElement("version");
            version.InnerText = Convert.ToString(documentTypeVariant.VariantIdentity.Version, CultureInfo.InvariantCulture);
            docTypeVariantDetails.AppendChild(version);

            XmlElement name = existingXmlData.Document.CreateElement("name");
            name.InnerText = documentTypeVariant.VariantIdentity.Name;
            docTypeVariantDetails.AppendChild(name);

            XmlElement description = existingXmlData.Document.CreateElement("description");
            description.InnerText = documentTypeVariant.Description;
            docTypeVariantDetails.AppendChild(description);

            XmlElement docTypeId = existingXmlData.Document.CreateElement("doctypeid");
            docTypeId.InnerText = documentTypeVariant.DocTypeIdentity.Id;
            docTypeVariantDetails.AppendChild(docTypeId);

            XmlElement docTypeVersion = existingXmlData.Document.CreateElement("doctypeversion");
            docTypeVersion.InnerText = Convert.ToString(documentTypeVariant.DocTypeIdentity.Version, CultureInfo.InvariantCulture);
            docTypeVariantDetails.AppendChild(docTypeVersion);

            XmlElement docTypeName = existingXmlData.Document.CreateElement("doctypename");
            docTypeName.InnerText = documentTypeVariant.DocTypeIdentity.Name;
            docTypeVariantDetails.AppendChild(docTypeName);

            // validfrom is written only when ValidFrom has a value; the reader treats its absence
            // as unset.
            if (documentTypeVariant.ValidFrom.HasValue)
            {
                if (documentTypeVariant.ValidFrom.HasValue)
                {
                    XmlElement validFrom = existingXmlData.Document.CreateElement("validfrom");
                    DateTime endDate = Convert.ToDateTime(documentTypeVariant.ValidFrom, CultureInfo.InvariantCulture);
                    // ValidFrom is converted to universal time in the format without milliseconds,
                    // the same form used for lastmodifieddate.
                    validFrom.InnerText = endDate.ConvertToUniversalTime(VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
                    docTypeVariantDetails.AppendChild(validFrom);
                }
            }

            XmlElement lastModifiedDate = existingXmlData.Document.CreateElement("lastmodifieddate");
            lastModifiedDate.InnerText = documentTypeVariant.LastModifiedDateTime.ConvertToUniversalTime(VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            docTypeVariantDetails.AppendChild(lastModifiedDate);

            XmlElement lastModifiedByUser = existingXmlData.Document.CreateElement("lastmodifieduser");
            lastModifiedByUser.InnerText = documentTypeVariant.LastModifiedByUser;
            docTypeVariantDetails.AppendChild(lastModifiedByUser);

            rootElement.AppendChild(docTypeVariantDetails);

            // Each nested ConvertToXml overwrites existingXmlData.Xml, and its result is read
            // right after the call, before the next call replaces it. The nested list's own root
            // element ends up inside the wrapper element.
            varianFieldList.InnerXml += documentTypeVariant.IgnoredFields.ConvertToXml(existingXmlData, options).Xml;
            docTypeActivityVariantList.InnerXml += documentTypeVariant.ActivityVariants.ConvertToXml(existingXmlData, options).Xml;

            rootElement.AppendChild(varianFieldList);
            rootElement.AppendChild(docTypeActivityVariantList);

            // This leaves the single variant's XML in the shared XmlData; the caller's loop
            // overwrites it later.
            existingXmlData.Xml = rootElement.OuterXml;
            return existingXmlData.Xml;
        }

        #endregion
    }
}
