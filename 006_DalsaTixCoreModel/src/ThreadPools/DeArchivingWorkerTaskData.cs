/*
 * Converts a task record holding one DeArchiveJobInfo to and from an XML string using
 * XmlSerializer. Serialize writes the whole object into a string. Deserialize reads such a string
 * into a temporary instance and copies only DeArchiveJobInfo onto the current object, so no new
 * instance is needed on the receiving side.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// DeArchivingWorkerTaskData class
    /// </summary>
    /// <CodeGenInfo
    ///    GenHashCode="false"
    ///    GenEquals="false"
    ///    GenIComparable="false"
    ///    GenOperators="false"
    ///    GenCopySource="false"
    ///    GenIsEmpty="false" />
    public class DeArchivingWorkerTaskData
    {
        /// <summary>
        /// Gets or sets DeArchiveJobInfo
        /// </summary>
        [DataMember]
        public DeArchiveJobInfo DeArchiveJobInfo { get; set; }

        /// <summary>
        /// Serialize the class object to XML string
        /// </summary>
        /// <returns>Class serialized to string</returns>
        public string Serialize()
        {
            string serializeTotalList = string.Empty;
            // Invariant culture keeps the writer's output independent of the thread's culture.
            using (var stringWriter = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DeArchivingWorkerTaskData));
                serializer.Serialize(stringWriter, this);

                // Convert.ToString on the writer returns its accumulated text, which is the full
                // XML document.
                serializeTotalList = Convert.ToString(stringWriter, CultureInfo.InvariantCulture);
            }

            return serializeTotalList;
        }

        /// <summary>
        /// Deserialize the XML data
        /// </summary>
        /// <param name="xmlData">xmlData in string format</param>
        public void Deserialize(string xmlData)
        {
            // A null or empty string leaves the current DeArchiveJobInfo unchanged rather than
            // clearing it.
            if (!string.IsNullOrEmpty(xmlData))
            {
                using (StringReader sr = new StringReader(xmlData))
                {
                    XmlTextReader xmlReader = new XmlTextReader(sr);
                    // All whitespace is kept, so whitespace inside string values survives the
                    // round trip.
                    xmlReader.WhitespaceHandling = WhitespaceHandling.All;
                    // With a null resolver, external references in the XML are not fetched.
                    xmlReader.XmlResolver = null;

                    XmlSerializer deserializer = new XmlSerializer(typeof(DeArchivingWorkerTaskData));
                    DeArchivingWorkerTaskData tempObject = (DeArchivingWorkerTaskData)deserializer.Deserialize(xmlReader);
                    if (tempObject != null)
                    {
                        // Only this one property is copied. A document with no DeArchiveJobInfo
                        // element sets it to null.
                        this.DeArchiveJobInfo = tempObject.DeArchiveJobInfo;
                    }
                }
            }
        }
    }
}
