/*
 * Builds a fixed thread pool description as a detached "threadpools" element holding one
 * "threadpool" child with six text fields, created in the caller's XmlDocument. No input other
 * than the document affects the result, so every call returns an equal but separate tree that the
 * caller still has to append.
 */
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;

    /// <summary>
    /// ThreadPool Xml Construction Class.
    /// </summary>
    public class ThreadPoolXml
    {
        /// <summary>
        /// Create summary xml node for thread pool.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document object.</param>
        /// <returns>Thread pool xml node.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Threadpool", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Xml.XmlDocument.CreateTextNode(System.String)", Justification = "Ported as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);

            // The inner threadpool element is attached to the outer one before its fields exist;
            // since both are references, the fields appended later still end up under threadpools.
            XmlElement xmlThreadPool = xmlMainDoc.CreateElement("threadpools");
            XmlElement xmlThreadPoolDetails = xmlMainDoc.CreateElement("threadpool");
            xmlThreadPool.AppendChild(xmlThreadPoolDetails);
            XmlElement poolIDTagElement = xmlMainDoc.CreateElement("poolid");
            // Convert.ToString of the integer 0 gives "0" in any culture, so the pool id text is
            // the same as the literal "0" used for max and min.
            XmlText poolIDTagTextNode = xmlMainDoc.CreateTextNode(Convert.ToString(0, CultureInfo.CurrentCulture));
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            // poolIDTagElement and poolIDTagTextNode are reused for every field; each earlier
            // element is already a child of xmlThreadPoolDetails, so reassigning them drops
            // nothing.
            poolIDTagElement = xmlMainDoc.CreateElement("name");
            poolIDTagTextNode = xmlMainDoc.CreateTextNode("Default Thread Pool");
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            // The values from here on are literal text, and the fields stay in the order poolid,
            // name, size, max, min, urgency, which is the order they are appended.
            poolIDTagElement = xmlMainDoc.CreateElement("size");
            poolIDTagTextNode = xmlMainDoc.CreateTextNode("16");
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            poolIDTagElement = xmlMainDoc.CreateElement("max");
            poolIDTagTextNode = xmlMainDoc.CreateTextNode("0");
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            poolIDTagElement = xmlMainDoc.CreateElement("min");
            poolIDTagTextNode = xmlMainDoc.CreateTextNode("0");
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            poolIDTagElement = xmlMainDoc.CreateElement("urgency");
            poolIDTagTextNode = xmlMainDoc.CreateTextNode("1");
            poolIDTagElement.AppendChild(poolIDTagTextNode);
            xmlThreadPoolDetails.AppendChild(poolIDTagElement);
            return xmlThreadPool;
        }
    }
}
