/*
 * Holds a job's id, process id, version and state, and turns them into XML text and back.
 * Serialize writes the current instance with XmlSerializer into a string. Deserialize parses such
 * a string and copies its four values onto this existing instance instead of returning a new one,
 * so callers keep their reference.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.States
{
    [DataContract]
    public class ProcessStateActionsWorkerData
    {
        [DataMember]
        public string JobId { get; set; }
        [DataMember]
        public string ProcessId { get; set; }
        [DataMember]
        public double Version { get; set; }
        [DataMember]
        public string JobState { get; set; }


        public string Serialize()
        {
            string result = string.Empty;
            // StringWriter reports UTF-16, so the XML declaration in the result names utf-16 as
            // its encoding.
            using (var writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                var serializer = new XmlSerializer(typeof(ProcessStateActionsWorkerData));
                serializer.Serialize(writer, this);
                // Convert.ToString falls back to the writer's ToString, which returns the text
                // gathered in the builder.
                result = Convert.ToString(writer, CultureInfo.InvariantCulture);
            }
            return result;
        }

        public void Deserialize(string xmlData)
        {
            // Null or empty input leaves every property as it was.
            if (!string.IsNullOrEmpty(xmlData))
            {
                using (var reader = new StringReader(xmlData))
                {
                    var textReader = new XmlTextReader(reader);
                    textReader.WhitespaceHandling = System.Xml.WhitespaceHandling.All;
                    // With DTDs prohibited, a DOCTYPE in the input throws, and the null resolver
                    // keeps external resources from being fetched.
                    textReader.DtdProcessing = DtdProcessing.Prohibit;
                    textReader.XmlResolver = null;
                    var serializer = new XmlSerializer(typeof(ProcessStateActionsWorkerData));
                    ProcessStateActionsWorkerData localData = (ProcessStateActionsWorkerData)serializer.Deserialize(textReader);
                    // Values are copied onto this instance, so the object created by the
                    // serializer is then discarded.
                    if (localData!= null)
                    {
                        this.JobId = localData.JobId;
                        this.JobState = localData.JobState;
                        this.ProcessId = localData.ProcessId;
                        this.Version = localData.Version;
                    }
                }
            }
        }
        
    }
}
