/*
 * Builds the exception element of a child process map, pointing at the process map used when a job
 * exceeds its expected duration. The exception code, description text and serveronly flag are
 * fixed literals; only the target process map's id, name and version vary with the arguments.
 * Nodes are created from the caller's document, which is the only argument checked for null, and
 * the element is returned unattached.
 */
using System;
using System.ComponentModel.Composition;
using System.Xml;
using DalsaTix.Core;
using Agility.Common.Validation;

namespace DalsaTix.Core.CustomProcess
{
    public class ExceptionXml
    {
        /// <summary>
        /// Gets the Exception object in XML format to be insert in child processmap
        /// </summary>
        /// <param name="xmlMainDoc">Child processmap document</param>
        /// <param name="dueOverExcpProcessId">Processmap id to be used for exception</param>
        /// <param name="dueOverExcpProcessName">Processmap name to be used for exception</param>
        /// <param name="dueOverExcpProcessVer">Process version for to be used for exception</param>
        /// <returns>Exception XML element</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId="System.Xml.XmlNode", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Ver", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Excp", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="XML", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="System.Xml.XmlDocument.CreateTextNode(System.String)", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules","SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification="Reviewed.")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, string dueOverExcpProcessId, string dueOverExcpProcessName, double dueOverExcpProcessVer)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            XmlElement xmlChildEle;
            XmlText xmlTextNode;

            XmlElement xmlExceptionEle = xmlMainDoc.CreateElement("exception");

            xmlChildEle = xmlMainDoc.CreateElement("exceptioncode");
            // The exception code is a fixed literal that depends on no argument, so every element
            // built here carries the same code.
            xmlTextNode = xmlMainDoc.CreateTextNode("EXP0005");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("processmapid");
            // The id of the process map to invoke, and its name in the next element, are copied
            // verbatim from the arguments.
            xmlTextNode = xmlMainDoc.CreateTextNode(dueOverExcpProcessId);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("processmapname");
            xmlTextNode = xmlMainDoc.CreateTextNode(dueOverExcpProcessName);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("description");
            // The description is fixed text for the duration-overrun case. The @ prefix changes
            // nothing, because the literal contains no escape sequences.
            xmlTextNode = xmlMainDoc.CreateTextNode(@"Job Duration Overrun, invoked whenever a job has exceeded its expected duration");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("version");
            // The version is written with six decimals in the invariant culture, always with a
            // period separator. For example, 2 becomes "2.000000" and 1.25 becomes "1.250000".
            xmlTextNode = xmlMainDoc.CreateTextNode(dueOverExcpProcessVer.ToString("0.000000",System.Globalization.CultureInfo.InvariantCulture));
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("serveronly");
            // serveronly is always written as "0".
            xmlTextNode = xmlMainDoc.CreateTextNode("0");
            xmlChildEle.AppendChild(xmlTextNode);

            xmlExceptionEle.AppendChild(xmlChildEle);

            // The caller must append the returned element into xmlMainDoc itself.
            return xmlExceptionEle;

        }
    }
}
