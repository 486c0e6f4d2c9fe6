/*
 * Carries an archiving task item: the job identity, the IsCase flag, the job status, the
 * ArchiveFinishedJob flag and the pre-archiving status. The data-contract attributes serve one
 * serializer, while Serialize and Deserialize use XmlSerializer to turn the item into XML text and
 * back. Deserialize parses into a temporary instance and copies the five properties onto this one.
 */
using DalsaTix.Core.Model.Jobs;
using System;
using System.Runtime.Serialization;
using Server = DalsaTix.Core.Model.Server;
using System.Text;

namespace DalsaTix.Core.Model.ThreadPools
{
    [DataContract]
    public class ArchivingWorkerTaskData
    {
        private JobIdentity jobId;
        private bool isCase;
        private Int16 jobStatus;
        private bool archiveFinishedJob;
        private Int16 preArchivingJobStatus;

        public ArchivingWorkerTaskData()
        {
            Initialize();
        }

        [DataMember]
        public JobIdentity JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }
        
        [DataMember]
        public Boolean IsCase
        {
            get { return isCase; }
            set { isCase = value; }
        }

        [DataMember]
        public Int16 JobStatus
        {
            get { return jobStatus; }
            set { jobStatus = value; }
        }

        [DataMember]
        public Boolean ArchiveFinishedJob
        {
            get { return archiveFinishedJob; }
            set { archiveFinishedJob = value; }
        }
        
        [DataMember]
        public Int16 PreArchivingJobStatus
        {
            get { return preArchivingJobStatus; }
            set { preArchivingJobStatus = value; }
        }

        /// <summary>
        /// XmlSerializer writes each public read/write property, so passing the result to
        /// Deserialize restores the same five values.
        /// </summary>
        public string Serialize()
        {
            string xmlString = string.Empty;

            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(new StringBuilder(), System.Globalization.CultureInfo.InvariantCulture))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ArchivingWorkerTaskData));
                serializer.Serialize(stringWriter, this);
                xmlString = Convert.ToString(stringWriter, System.Globalization.CultureInfo.InvariantCulture);
            }

            return xmlString;
        }

        /// <summary>
        /// Null or empty input is ignored. Otherwise a parse error throws before any property
        /// changes, DTDs are refused and no external resource is resolved.
        /// </summary>
        public void Deserialize(string xmlData)
        {
            if (!string.IsNullOrEmpty(xmlData))
            {
                using (System.IO.StringReader stringReader = new System.IO.StringReader(xmlData))
                {
                    System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(stringReader);
                    xmlTextReader.WhitespaceHandling = System.Xml.WhitespaceHandling.All;
                    xmlTextReader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    xmlTextReader.XmlResolver = null;

                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ArchivingWorkerTaskData));

                    ArchivingWorkerTaskData workerTaskData = (ArchivingWorkerTaskData)serializer.Deserialize(xmlTextReader);

                    // The copy list is written out by hand, so a property added to the class must
                    // also be added here or Deserialize leaves it untouched.
                    if (workerTaskData != null)
                    {
                        this.JobId = workerTaskData.JobId;
                        this.IsCase = workerTaskData.IsCase;
                        this.JobStatus = workerTaskData.JobStatus;
                        this.ArchiveFinishedJob = workerTaskData.ArchiveFinishedJob;
                        this.PreArchivingJobStatus = workerTaskData.PreArchivingJobStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Runs from the constructor, which XmlSerializer also uses, and from the data-contract
        /// hook. archiveFinishedJob defaults to true, so a payload without that element yields
        /// true, not false.
        /// </summary>
        private void Initialize()
        {
            jobId = new JobIdentity();
            isCase = false;
            jobStatus = 0;
            archiveFinishedJob = true;
        }

        /// <summary>
        /// Data-contract deserialization skips the constructor, so the defaults are applied here
        /// before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
