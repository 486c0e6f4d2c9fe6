/*
 * Reads process exceptions from exception child elements of an XmlData node into this collection,
 * and writes the collection back as an exceptions element whose markup replaces the XmlData's Xml
 * text. Both directions use the same child names: exceptioncode, processmapid, processmapname,
 * description, version and serveronly. The three process fields are carried through a
 * ProcessIdentity. Only entries with a process id are read, so an exception written without a
 * Process gets an empty processmapid and is dropped when read back.
 */
namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System;
    using System.Globalization;
    using System.Xml;
    using System.Xml.XPath;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;

    #endregion

    /// <summary>
    /// Defines a class container.
    /// </summary>
    [CollectionDataContract]
    public class ProcessExceptionCollection : BaseCollection<ProcessException>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from xmldata.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        /// <returns>The object.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // The relative path selects only direct exception children, so the node passed in must
            // be their parent, such as the exceptions element this class writes.
            XPathNodeIterator nodeIterator = xmlData.XmlNode.Select("exception");
            while (nodeIterator.MoveNext())
            {
                // processmapid is read first because it decides whether the entry is kept; if that
                // child is missing, SelectSingleNode returns null and reading Value throws.
                XPathNavigator exceptionProcessMapNode = nodeIterator.Current.SelectSingleNode("processmapid");
                // Entries with an empty process id are skipped entirely rather than added with
                // defaults.
                if (!String.IsNullOrEmpty(exceptionProcessMapNode.Value))
                {
                    ProcessException newException = new ProcessException();
                    XPathNavigator exceptionCodeNode = nodeIterator.Current.SelectSingleNode("exceptioncode");
                    newException.Code = exceptionCodeNode.Value;

                    XPathNavigator descriptionNode = nodeIterator.Current.SelectSingleNode("description");
                    newException.Description = descriptionNode.Value;

                    newException.Process = new ProcessIdentity();
                    newException.Process.Id = exceptionProcessMapNode.Value;

                    XPathNavigator exceptionProcessNameNode = nodeIterator.Current.SelectSingleNode("processmapname");
                    newException.Process.Name = exceptionProcessNameNode.Value;

                    XPathNavigator exceptionProcessVersionNode = nodeIterator.Current.SelectSingleNode("version");
                    // ValueAsDouble parses the text as an XML number, so 1.500000 reads back as
                    // 1.5, and non-numeric text throws a FormatException.
                    newException.Process.Version = exceptionProcessVersionNode.ValueAsDouble;

                    XPathNavigator serverOnlyNode = nodeIterator.Current.SelectSingleNode("serveronly");
                    // serveronly must parse as a 16-bit integer: empty text throws a
                    // FormatException, and values beyond the short range throw an
                    // OverflowException.
                    newException.ServerOnly = Convert.ToInt16(serverOnlyNode.Value, CultureInfo.InvariantCulture);

                    this.Add(newException);
                }
            }

            // Results are added to this instance, and the return value is always null.
            return null;
        }

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Xml repsresentation of the object.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // The root is created from the caller's document but never inserted into it; only its
            // markup is handed back through the Xml property.
            XmlElement root = existingXmlData.Document.CreateElement("exceptions");
            foreach (ProcessException exceptionItem in this)
            {
                XmlElement exceptionNode = existingXmlData.Document.CreateElement("exception");

                XmlElement exceptionCode = existingXmlData.Document.CreateElement("exceptioncode");
                exceptionCode.InnerText = exceptionItem.Code;
                exceptionNode.AppendChild(exceptionCode);

                XmlElement processId = existingXmlData.Document.CreateElement("processmapid");
                // With no Process, processmapid and processmapname stay empty and version falls
                // back to zero.
                if (exceptionItem.Process != null)
                {
                    processId.InnerText = exceptionItem.Process.Id;
                }

                exceptionNode.AppendChild(processId);

                XmlElement processName = existingXmlData.Document.CreateElement("processmapname");
                if (exceptionItem.Process != null)
                {
                    processName.InnerText = exceptionItem.Process.Name;
                }

                exceptionNode.AppendChild(processName);

                XmlElement description = existingXmlData.Document.CreateElement("description");
                description.InnerText = exceptionItem.Description;
                exceptionNode.AppendChild(description);

                XmlElement version = existingXmlData.Document.CreateElement("version");
                // Versions use six fixed decimals in the invariant culture, so 2.5 becomes
                // 2.500000 and the missing-process default becomes 0.000000. The dot separator is
                // kept whatever the current culture, so ValueAsDouble can parse it on read.
                version.InnerText = (0).ToString("0.000000", CultureInfo.InvariantCulture);
                if (exceptionItem.Process != null)
                {
                    version.InnerText = exceptionItem.Process.Version.ToString("0.000000", CultureInfo.InvariantCulture);
                }

                exceptionNode.AppendChild(version);

                XmlElement serveronly = existingXmlData.Document.CreateElement("serveronly");
                serveronly.InnerText = exceptionItem.ServerOnly.ToString(CultureInfo.InvariantCulture);
                exceptionNode.AppendChild(serveronly);
                root.AppendChild(exceptionNode);
            }

            // Overwrites whatever Xml the passed object held and returns that same object rather
            // than a new one.
            existingXmlData.Xml = root.OuterXml;

            return existingXmlData;
        }
        #endregion
    }
}
