/*
 * Converts a list of document process rules to and from XML. ConvertFromXml visits each
 * "documentprocessrule" child of the given node, builds a rule from that rule's child elements and
 * adds it to this collection. ConvertToXml asks each rule to build its own element, wraps those
 * elements in one "documentprocessrulecollection" element, and stores that element's markup on the
 * XmlData passed in, which it then returns. Optional references (date variable, milestone, upload
 * process and due process) are set only when their element exists and is non-empty.
 */
namespace DalsaTix.Core.Model.DocumentContainer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents as collection of DocumentProcessRule that contains information pertaining to a document process rule.
    /// </summary>
    [CollectionDataContract]
    public class DocumentProcessRuleCollection : BaseCollection<DocumentProcessRule>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // The XPath is relative, so only direct children of xmlData.XmlNode named
            // "documentprocessrule" are read.
            XPathNodeIterator ruleIterator = xmlData.XmlNode.Select("documentprocessrule");
            while (ruleIterator.MoveNext())
            {
                DocumentProcessRule documentprocessrule = new DocumentProcessRule();
                XPathNavigator nameNode = ruleIterator.Current.SelectSingleNode("name");
                // The name, documenttypeid, description and restricteddocument elements are read
                // without null checks, so each rule element must contain them.
                documentprocessrule.Name = nameNode.Value;

                XPathNavigator documenttype = ruleIterator.Current.SelectSingleNode("documenttypeid");
                // Only the Id is restored here; a "documenttypename" element written when
                // ProcessDocument is set is not read back.
                documentprocessrule.DocumentType = new DocumentTypeIdentity();
                documentprocessrule.DocumentType.Id = documenttype.Value;

                XPathNavigator descriptionNode = ruleIterator.Current.SelectSingleNode("description");
                documentprocessrule.Description = descriptionNode.Value;

                XPathNavigator daterequiredVarNode = ruleIterator.Current.SelectSingleNode("daterequiredvarid");
                if (daterequiredVarNode != null && !string.IsNullOrEmpty(daterequiredVarNode.Value))
                {
                    documentprocessrule.DateRequiredVariable = new VariableIdentity();
                    documentprocessrule.DateRequiredVariable.Id = daterequiredVarNode.Value;
                }

                XPathNavigator daterequiredMileNode = ruleIterator.Current.SelectSingleNode("daterequiredmilestone");
                if (daterequiredMileNode != null && !string.IsNullOrEmpty(daterequiredMileNode.Value))
                {
                    documentprocessrule.DateRequiredMilestone = new MilestoneIdentity();
                    documentprocessrule.DateRequiredMilestone.Name = daterequiredMileNode.Value;
                }

                XPathNavigator ruleDataNode = ruleIterator.Current.SelectSingleNode("ruledata");
                if (ruleDataNode != null)
                {
                    // The element's text value is passed to XmlConverter as serialized rule data,
                    // which matches the writer path that stores the rule data as InnerText.
                    documentprocessrule.RuleData = (DocumentProcessRuleData)XmlConverter.ConvertFromXml(ruleDataNode.Value, typeof(DocumentProcessRuleData));
                }

                XPathNavigator documentuploadNode = ruleIterator.Current.SelectSingleNode("documentuploadprocessid");
                if (documentuploadNode != null && !string.IsNullOrEmpty(documentuploadNode.Value))
                {
                    // The DocumentProcessRule constructor already creates an empty
                    // ProcessIdentity, so when this element is empty the rule keeps that empty
                    // identity rather than null.
                    documentprocessrule.DocumentUploadProcess = new ProcessIdentity();
                    documentprocessrule.DocumentUploadProcess.Id = documentuploadNode.Value;
                }

                XPathNavigator restricteddocumentNode = ruleIterator.Current.SelectSingleNode("restricteddocument");
                // The text is parsed as Int16 and then as a bool, so "0" gives false and "1" gives
                // true; this mirrors the writer's Convert.ToInt16 of the flag.
                documentprocessrule.RestrictedDocument = Convert.ToBoolean(Convert.ToInt16(restricteddocumentNode.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                XPathNavigator documentdueprocessIdNode = ruleIterator.Current.SelectSingleNode("documentdueprocessid");
                if (documentdueprocessIdNode != null && !string.IsNullOrEmpty(documentdueprocessIdNode.Value))
                {
                    documentprocessrule.DocumentDueProcess = new ProcessIdentity();
                    documentprocessrule.DocumentDueProcess.Id = documentdueprocessIdNode.Value;

                    // The interval is read only when a due process id is present. "0", which the
                    // writer emits for a null interval, maps back to null; any other value is
                    // taken as seconds, so "3600" becomes Duration.ConvertFromSeconds(3600).
                    XPathNavigator documentdueprocessIntervalNode = ruleIterator.Current.SelectSingleNode("documentdueprocessinterval");
                    if (documentdueprocessIntervalNode.Value == "0")
                    {
                        documentprocessrule.DocumentDueProcessInterval = null;
                    }
                    else
                    {
                        documentprocessrule.DocumentDueProcessInterval = Duration.ConvertFromSeconds(Convert.ToInt32(documentdueprocessIntervalNode.Value, CultureInfo.InvariantCulture));
                    }
                }

                this.Add(documentprocessrule);
            }

            // The results are added to this collection itself, so the return value carries
            // nothing.
            return null;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The XMl data.</param>
        /// <param name="options">The options.</param>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Each rule's ConvertToXml casts options to ProcessExportOptions and reads
            // ProcessDocument, which decides whether type names are written and whether rule data
            // is embedded as markup or as escaped text.
            ArgumentValidator.ValidateForNotNull("options", options);
            XmlElement documentprocessrulesElement = existingXmlData.Document.CreateElement("documentprocessrulecollection");

            foreach (DocumentProcessRule documentprocessrule in this)
            {
                documentprocessrulesElement.AppendChild(documentprocessrule.ConvertToXml(existingXmlData, options));
            }

            // The wrapper element is created by existingXmlData.Document but never appended to it;
            // only its OuterXml is kept, in the Xml property.
            existingXmlData.Xml = documentprocessrulesElement.OuterXml;
            return existingXmlData;
        }

        #endregion IXmlConvertible Members
    }
}
