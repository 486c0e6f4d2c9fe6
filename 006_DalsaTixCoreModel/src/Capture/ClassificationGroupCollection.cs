/*
 * Reads classification groups from an imported XML tree into this collection and writes the
 * collection back out as XML. It also has helpers that add groups while skipping ids already
 * present. ConvertFromXml walks each classificationgroup element and builds a ClassificationGroup
 * from its details, its document group list and its optional access tokens. It then appends the
 * group through AddUniqueClassificationGroup. ConvertToXml wraps each group's own XML in one
 * classificationgrouplist element. The import and AddUniqueRange both use the same id check, so
 * the first group seen for an id is the one kept.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Common.Xml;
using System.ServiceModel;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class ClassificationGroupCollection : BaseCollection<ClassificationGroup>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts the from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // converterFilter is read as ProcessImportOptions, and it decides below whether
            // category ids from the XML are kept.
            ProcessImportOptions processImportOptions = converterFilter as ProcessImportOptions;
            // Selects the classificationgroup children of the given node, and each one becomes one
            // group in document order. If there are none, the collection is left unchanged.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("classificationgroup");
            XPathNavigator tempNavigator;
            while (nodeIterator.MoveNext())
            {
                ClassificationGroup task = new ClassificationGroup();
                // Fields are read from the classificationgroupdetails child. The id, version,
                // name, status, isshared, lastmodifieddate, lastmodifieduser and description
                // elements are required: if one is missing, SelectSingleNode returns null and
                // reading Value throws.
                XPathNavigator xPathNavigator = nodeIterator.Current.SelectSingleNode("classificationgroupdetails");

                XPathNavigator node = xPathNavigator.SelectSingleNode("id");
                task.Identity.Id = node.Value;
                node = xPathNavigator.SelectSingleNode("version");
                // Parsing with the invariant culture means a version written as 2.5 reads as 2.5
                // whatever the machine's locale.
                task.Identity.Version = System.Convert.ToDouble(node.Value, CultureInfo.InvariantCulture);
                node = xPathNavigator.SelectSingleNode("name");
                task.Identity.Name = node.Value;
                node = xPathNavigator.SelectSingleNode("status");
                // Status is stored as a number and cast to the enum without checking that the
                // value is a defined member.
                task.Status = (CaptureItemStatus)System.Convert.ToInt16(node.Value, CultureInfo.InvariantCulture);
                node = xPathNavigator.SelectSingleNode("isshared");
                // isshared is stored as a number: 0 gives false and any other value, such as 1,
                // gives true.
                task.IsShared = Convert.ToBoolean(Convert.ToInt16(node.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                node = xPathNavigator.SelectSingleNode("categoryid");
                // The category id from the XML is kept only when the element exists and the import
                // options ask for categories. When the element is absent, the options are not read
                // at all.
                if ((node != null) && processImportOptions.ImportCategories)
                {
                    task.Category.Id = node.Value;
                }
                else
                {
                    // Otherwise a fixed category id is assigned, so every imported group ends up
                    // with a category.
                    task.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";//"201F370C-A516-4F76-ADDD-8EEEFF666AF7"
                }
                node = xPathNavigator.SelectSingleNode("lastmodifieddate");
                // The date is parsed with the invariant culture, like the version, so its text
                // must be readable in that culture.
                task.LastModifiedDate = System.Convert.ToDateTime(node.Value, CultureInfo.InvariantCulture);
                node = xPathNavigator.SelectSingleNode("lastmodifieduser");
                task.LastModifiedUser.Id = node.Value;
                node = xPathNavigator.SelectSingleNode("description");
                task.Description = node.Value;
                // documentgrouplist is required, though it may hold no documentgroup entries. Each
                // entry needs documentgroupid, name and version, and becomes one identity in
                // order.
                XPathNodeIterator documentIterator = nodeIterator.Current.SelectSingleNode("documentgrouplist").Select("documentgroup");
                DocumentGroupIdentityCollection documentGroupIdentityCollection = new DocumentGroupIdentityCollection();
                while (documentIterator.MoveNext())
                {
                    DocumentGroupIdentity documentGroupIdentity = new DocumentGroupIdentity();
                    node = documentIterator.Current.SelectSingleNode("documentgroupid");
                    documentGroupIdentity.Id = node.Value;
                    node = documentIterator.Current.SelectSingleNode("name");
                    documentGroupIdentity.Name = node.Value;
                    node = documentIterator.Current.SelectSingleNode("version");
                    documentGroupIdentity.Version = System.Convert.ToDouble(node.Value, CultureInfo.InvariantCulture);
                    documentGroupIdentityCollection.Add(documentGroupIdentity);
                }
                // The new collection replaces whatever DocumentGroups the fresh group held.
                task.DocumentGroups = documentGroupIdentityCollection;

                // Access tokens are optional. When present, they are parsed into the group's
                // existing ResourceAccessTokens using the same filter.
                tempNavigator = nodeIterator.Current.SelectSingleNode("resourceaccesstokens");
                if (tempNavigator != null)
                {
                    XmlConverter.ConvertFromXml(new XmlData(tempNavigator, xmlData), task.ResourceAccessTokens, converterFilter);
                }

                // Groups are appended through the duplicate check, so importing twice adds no
                // group again.
                AddUniqueClassificationGroup(task);
            }
            // The result is this collection, filled in place; the return value carries nothing.
            return null;
        }
        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            // Unlike the import, the export requires options, which are passed on to each group's
            // own conversion.
            ArgumentValidator.ValidateForNotNull("options", options);
            XmlElement node = existingXmlData.Document.CreateElement("classificationgrouplist");
            foreach (ClassificationGroup profile in this)
            {
                // Each group's XML is appended as children of the new list element in collection
                // order. With no groups, the list element stays empty.
                node.InnerXml += profile.ConvertToXml(existingXmlData, options).Xml;
            }
            // The list element's XML replaces the content of existingXmlData, and that same object
            // is returned.
            existingXmlData.Xml = node.OuterXml;
            return existingXmlData;
        }

        #endregion
        /// <summary>
        /// Adds the unique classification group.
        /// </summary>
        /// <param name="classificationGroup">The classification group.</param>
        public void AddUniqueClassificationGroup(ClassificationGroup classificationGroup)
        {
            // Duplicates are matched on Identity.Id by ordinal, case-sensitive string equality,
            // and the first group stored for an id is kept. For example, adding id A with version
            // 2 after id A with version 1 leaves version 1 in place.
            ClassificationGroup tempClassificationGroup = this.Find(tempProfile => tempProfile.Identity.Id == classificationGroup.Identity.Id);
            if (tempClassificationGroup == null)
            {
                this.Add(classificationGroup);
            }
        }

        /// <summary>
        /// Adds the unique range.
        /// </summary>
        /// <param name="classificationGroups">The classification groups.</param>
        public void AddUniqueRange(ClassificationGroupCollection classificationGroups)
        {
            // A null or empty source is ignored. Each item is checked against this collection
            // after the earlier additions, so duplicates inside the source also reduce to their
            // first occurrence.
            if (classificationGroups != null && classificationGroups.Count > 0)
            {
                foreach (ClassificationGroup classificationGroup in classificationGroups)
                {
                    AddUniqueClassificationGroup(classificationGroup);
                }
            }
        }

        /// <summary>
        /// Convert To ClassificationGroupIdentityCollection
        /// </summary>
        /// <returns></returns>
        public ClassificationGroupIdentityCollection ConvertToClassificationGroupIdentityCollection()
        {
            ClassificationGroupIdentityCollection results = new ClassificationGroupIdentityCollection();

            foreach (ClassificationGroup classificationGroup in this)
            {
                // Identities are taken in collection order, one per group, with no duplicate check
                // of their own.
                results.Add(classificationGroup.Identity);
            }
            return results;
        }
    }
}
