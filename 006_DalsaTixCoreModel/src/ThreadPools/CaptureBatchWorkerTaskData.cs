/*
 * Holds a single short activity value for a capture batch background task and converts it to XML
 * text and back with XmlSerializer. A new instance starts at 6 through Initialize. Serialize
 * writes the whole object to an invariant-culture string. Deserialize parses such a string into a
 * temporary instance and copies its value onto this one, so callers keep their own object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Agility.Common.Validation;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// CaptureBatchWorkerTaskData is serialized and passed to the applications that schedule capture batch background tasks, 
    /// and it contains information that system needs for proper processing.
    /// </summary>
    [DataContract()]
    public class CaptureBatchWorkerTaskData
    {        
        /// <summary>
        /// XmlSerializer also builds objects through the constructor, so XML without an
        /// ActivityType element yields 6.
        /// </summary>
        private short activityType;

        #region Constructor
        
        public CaptureBatchWorkerTaskData()
        {
            this.Initialize();
        }
        #endregion

        #region Properties

        [DataMember()]
        public short ActivityType
        {
            get { return this.activityType; }
            set { this.activityType = value; }
        }       
        #endregion

        #region Public Methods
        public string Serialize()
        {
            var serializedData = string.Empty;

            using(StringWriter sw = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CaptureBatchWorkerTaskData));
                serializer.Serialize(sw, this);
                // Convert.ToString on the writer returns the XML text collected in its
                // StringBuilder.
                serializedData = Convert.ToString(sw, CultureInfo.InvariantCulture);                
            }

            return serializedData;
        }

        public void Deserialize(string xmlData)
        {
            // A null or empty string leaves the current value as it is instead of throwing.
            if(!string.IsNullOrEmpty(xmlData))
            {                
                using(StringReader sr = new StringReader(xmlData))
                {
                    // With no resolver set, the reader does not fetch external resources that the
                    // XML refers to.
                    XmlTextReader reader = new XmlTextReader(sr) { WhitespaceHandling = WhitespaceHandling.All, XmlResolver = null };                    
                    XmlSerializer serializer = new XmlSerializer(typeof(CaptureBatchWorkerTaskData));
                    CaptureBatchWorkerTaskData captureBatchTaskData = (CaptureBatchWorkerTaskData)serializer.Deserialize(reader);
                    if(captureBatchTaskData != null)
                    {
                        this.ActivityType = captureBatchTaskData.ActivityType;
                    }
                }
            }
        }
        #endregion
        #region Private Methods
        private void Initialize()
        {
            this.activityType = 6;
        }

        /// <summary>
        /// This hook runs only under a DataContract-based serializer, which skips constructors, and
        /// restores the default 6 there.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
