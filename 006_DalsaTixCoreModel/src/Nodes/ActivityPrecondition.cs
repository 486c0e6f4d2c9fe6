/*
 * Holds one condition term (brackets, an event or document-container reference, an operator
 * compared against a literal or a variable, and a logical joiner) as a data contract, and writes
 * it out as a flat "precondition" XML element. ConvertToXml builds the element on the document
 * owned by the passed XmlData, stores its markup in that object's Xml property and returns the
 * same object. Whether the document-type name appears depends on the export options. The
 * collection type exports only an empty list element, and reading from XML is not supported by
 * either type.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DocumentContainer;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Class containing an activity precondition entity.
    /// </summary>
    /// <summary>
    /// represents ActivityPreCondition
    /// </summary>
    [DataContract]
    public class ActivityPrecondition : IXmlConvertible
    {
        #region Serialized Data
        /// <summary>
        /// gets or sets position
        /// </summary>
        [DataMember]
        public int Position { get; set; }

        /// <summary>
        /// gets or sets OpenBrackets
        /// </summary>
        [DataMember]
        public string OpenBrackets { get; set; }

        /// <summary>
        /// gets or sets Events
        /// </summary>
        [DataMember]
        public EventIdentity Event { get; set; }

        /// <summary>
        /// gets or sets Operator
        /// </summary>
        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// gets or sets LiteralValue
        /// </summary>
        [DataMember]
        public string LiteralValue { get; set; }

        /// <summary>
        /// gets or sets Variable
        /// </summary>
        [DataMember]
        public VariableIdentity Variable { get; set; }

        /// <summary>
        /// gets or sets CloseBrackets
        /// </summary>
        [DataMember]
        public string CloseBrackets { get; set; }

        /// <summary>
        /// gets or sets LogOperator
        /// </summary>
        [DataMember]
        public string LogOperator { get; set; }

        /// <summary>
        /// gets or sets DocumentContainerIdentity
        /// </summary>
        [DataMember]
        public DocumentContainerIdentity DocumentContainerIdentity { get; set; }
        #endregion Serialized Data

        #region IXmlConvertible Members

        /// <summary>
        /// IXmlConvertible.
        /// </summary>
        /// <param name="xmlData"></param>
        /// <param name="converterFilter"></param>
        /// <returns></returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Import is rejected outright, so precondition terms can only be written out through
            // ConvertToXml.
            throw new NotSupportedException();
        }

        /// <summary>
        /// convert to xml
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {

            // Both arguments are checked before anything is written. A non-null options value of
            // another type still passes, and the optional name tag is then left out.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("options", options);

            // cast the options object into a ProcessExportOptions object
            var opts = options as ProcessExportOptions;

            // create the required xml elements
            XmlElement preconditionTag = existingXmlData.Document.CreateElement("precondition");

            // create the required xml elements
            XmlElement openBracketTag = existingXmlData.Document.CreateElement("openbracket");
            // Child elements are appended in a fixed order: openbracket, eventname, eventscope,
            // documenttypeid, the optional documenttypename, documenttypescope, operator,
            // literalvalue, varid, closebracket, logoperator.
            openBracketTag.InnerText = OpenBrackets;
            preconditionTag.AppendChild(openBracketTag);

            // Both event tags are created before the null check, so they are emitted whether or
            // not an event is set.
            XmlElement eventNameTag = existingXmlData.Document.CreateElement("eventname");
            XmlElement eventScopeTag = existingXmlData.Document.CreateElement("eventscope");
            if (Event != null)
            {
                eventNameTag.InnerText = Event.Name;
                // The scope is formatted with the invariant culture so the number's text does not
                // depend on the current thread culture.
                eventScopeTag.InnerText = Convert.ToString(Event.Scope, CultureInfo.InvariantCulture);
            }
            else
            {
                // With no event, eventname stays empty and eventscope reads "0", which gives the
                // output <eventname /><eventscope>0</eventscope>.
                eventScopeTag.InnerText = "0";
            }
            preconditionTag.AppendChild(eventNameTag);
            preconditionTag.AppendChild(eventScopeTag);

            // All three container tags are created up front; the id and scope are always appended,
            // but the name only conditionally.
            XmlElement documentContainerIDTag = existingXmlData.Document.CreateElement("documenttypeid");
            XmlElement documentContainerNameTag = existingXmlData.Document.CreateElement("documenttypename");
            XmlElement documentContainerScopeTag = existingXmlData.Document.CreateElement("documenttypescope");
            if (DocumentContainerIdentity != null)
            {
                documentContainerIDTag.InnerText = DocumentContainerIdentity.Id;
                documentContainerNameTag.InnerText = DocumentContainerIdentity.Name;
                documentContainerScopeTag.InnerText = Convert.ToString(DocumentContainerIdentity.Scope, CultureInfo.InvariantCulture);
            }
            else
            {
                // As with events, a missing container leaves the id empty and writes the scope as
                // "0".
                documentContainerScopeTag.InnerText = "0";
            }

            preconditionTag.AppendChild(documentContainerIDTag);
            // The name is written only when the options are a ProcessExportOptions with
            // ProcessDocument set. Other option objects, or ProcessDocument false, omit
            // documenttypename entirely rather than leaving it empty.
            if (opts != null && opts.ProcessDocument)
            {
                preconditionTag.AppendChild(documentContainerNameTag);
            }
            preconditionTag.AppendChild(documentContainerScopeTag);

            XmlElement operatorTag = existingXmlData.Document.CreateElement("operator");
            // The operator text goes through a StringBuilder because
            // XmlConverter.FormatSpecialCharacters works on a builder in place before the result
            // is assigned.
            var operatorVal = new StringBuilder(Operator);
            XmlConverter.FormatSpecialCharacters(operatorVal, true);
            operatorTag.InnerText = operatorVal.ToString();
            preconditionTag.AppendChild(operatorTag);

            // The literal value is assigned as is, without the special-character pass applied to
            // the operator.
            XmlElement literalValueTag = existingXmlData.Document.CreateElement("literalvalue");
            literalValueTag.InnerText = LiteralValue;
            preconditionTag.AppendChild(literalValueTag);

            // Only the variable's Id is exported; with no variable, varid is still appended as an
            // empty element.
            XmlElement idTag = existingXmlData.Document.CreateElement("varid");
            if (Variable != null)
            {
                idTag.InnerText = Variable.Id;
            }
            preconditionTag.AppendChild(idTag);

            XmlElement closebracketTag = existingXmlData.Document.CreateElement("closebracket");
            closebracketTag.InnerText = CloseBrackets;
            preconditionTag.AppendChild(closebracketTag);

            XmlElement logoperatorTag = existingXmlData.Document.CreateElement("logoperator");
            logoperatorTag.InnerText = LogOperator;
            preconditionTag.AppendChild(logoperatorTag);

            // The element is created on existingXmlData.Document but never attached to it. Its
            // markup reaches the caller only through the Xml string, which replaces any previous
            // value.
            existingXmlData.Xml = preconditionTag.OuterXml;
            // The caller's instance is returned rather than a new XmlData.
            return existingXmlData;
        }
        #endregion IXmlConvertible Members
    }

    /// <summary>
    /// Collection of preconditions of the form ActivityPrecondition 
    /// </summary>
    [CollectionDataContract]
    public class ActivityPreconditionCollection : BaseCollection<ActivityPrecondition>, IXmlConvertible
    {
        #region IXmlConvertible Members
        /// <summary>
        /// convert from xml
        /// </summary>
        /// <param name="xmlData"></param>
        /// <param name="converterFilter"></param>
        /// <returns></returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Reading a collection back from XML is likewise rejected.
            throw new NotSupportedException();
        }
        /// <summary>
        /// convert to xml
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // The same argument checks are applied as for a single precondition, although options
            // is not otherwise used here.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("options", options);

            // Only an empty "preconditionslist" element is produced. The contained items are not
            // converted here, so each ActivityPrecondition must be exported by its own
            // ConvertToXml.
            XmlElement preconditionslistTag = existingXmlData.Document.CreateElement("preconditionslist");
            // Any Xml already held by existingXmlData is overwritten with the empty list markup.
            existingXmlData.Xml = preconditionslistTag.OuterXml;
            return existingXmlData;
        }
        #endregion IXmlConvertible Members
    }
}
