using System.Runtime.Serialization;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// What an extraction process needs to start its engine.
    /// </summary>
    [DataContract]
    public class ExtractionProcessInfo
    {
        /// <summary>ID of the scheduler process; the extraction process quits when it exits.</summary>
        [DataMember]
        public int ProcessID { get; set; }

        [DataMember]
        public string ImageCode { get; set; }

        [DataMember]
        public string XDocCode { get; set; }

        [DataMember]
        public string ProjectCode { get; set; }

        [DataMember]
        public string RecognizerCode { get; set; }

        [DataMember]
        public string KnowledgeBaseLicString { get; set; }

        [DataMember]
        public int NumberOfRecognitionProcesses { get; set; }

        [DataMember]
        public bool SupportHighAvailability { get; set; }

        [DataMember]
        public int HAMaxRetrySeconds { get; set; }

        [DataMember]
        public int HAMilliSecondsBetweenTries { get; set; }
    }
}
