using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// ReportingTagCollection Class.
    /// This class represents a collection of ReportingTag
    /// </summary>
    [CollectionDataContract]
    public class ReportingTagCollection : BaseCollection<ReportingTag>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>The converted object.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Always returns null: this collection does not parse itself from XML, and callers
            // must not rely on this method to rebuild it.
            return null;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>The converted XML.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The parameter is reported under the name "xmlData", not "existingXmlData". A null
            // argument fails here, before any Document access.
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            // Nodes are created from the existing document but never attached to it. Only the
            // OuterXml string is kept.
            XmlElement reportingTagsNode = existingXmlData.Document.CreateElement("reportingtags");

            foreach (ReportingTag tempReportingTag in this)
            {
                XmlElement reportingTagNode = existingXmlData.Document.CreateElement("reportingtag");

                XmlElement reportingTagIdNode = existingXmlData.Document.CreateElement("id");
                // The invariant culture keeps the Id text independent of the server's locale.
                reportingTagIdNode.InnerText = Convert.ToString(tempReportingTag.Id, CultureInfo.InvariantCulture);
                reportingTagNode.AppendChild(reportingTagIdNode);

                XmlElement reportingTagNameNode = existingXmlData.Document.CreateElement("name");
                // A null Name produces an empty name element rather than an exception.
                reportingTagNameNode.InnerText = Convert.ToString(tempReportingTag.Name, CultureInfo.InvariantCulture);
                reportingTagNode.AppendChild(reportingTagNameNode);

                reportingTagsNode.AppendChild(reportingTagNode);
            }

            // This overwrites any XML the caller already held. An empty collection yields just the
            // empty reportingtags element.
            existingXmlData.Xml = reportingTagsNode.OuterXml;
            // The same XmlData instance is returned after being changed in place, not a new one.
            return existingXmlData;
        }

        #endregion IXmlConvertible Members

        #region Public Methods

        /// <summary>
        /// Adds the unique reporting tag.
        /// This method will check if the reporting tag already exists in the collection before adding to avoid duplicates.
        /// </summary>
        /// <param name="reportingTag">The reporting tag.</param>
        public void AddUniqueReportingTag(ReportingTag reportingTag)
        {
            // Uniqueness is by Name using ordinal, case-sensitive string comparison, so "Tag" and
            // "tag" both get added. The Id is ignored.
            if (this.Find(tempReportingTag => tempReportingTag.Name == reportingTag.Name) is null)
            {
                // The base Add is called, which bypasses any Add that this class might define
                // later.
                base.Add(reportingTag);
            }
        }

        /// <summary>
        /// Adds the unique range of reporting tags.
        /// This method will check if the reporting tags already exists in the collection before adding to avoid duplicates.
        /// </summary>
        /// <param name="reportingTags">The reporting tags.</param>
        public void AddUniqueRange(ReportingTagCollection reportingTags)
        {
            // A null or empty source collection is ignored.
            if (reportingTags is not null && reportingTags.Count > 0)
            {
                foreach (ReportingTag tempReportingTag in reportingTags)
                {
                    // This also removes duplicates within the incoming collection, keeping the
                    // first tag for each name.
                    this.AddUniqueReportingTag(tempReportingTag);
                }
            }
        }

        #endregion Public Methods
    }
}
