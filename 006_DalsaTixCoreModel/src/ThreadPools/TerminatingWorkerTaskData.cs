/*
 * Carries a termination task item: the job, resource and server identities, the job type, the case
 * closure option and the previous job status. Initialize runs from the constructor and from the
 * OnDeserializing hook, giving non-null identities and fixed enum defaults. Serialize and
 * Deserialize move the item to and from XML text through XmlSerializer, and Deserialize copies the
 * six properties from a temporary instance onto this one.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Server = DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.ThreadPools
{
    [DataContract]
    public class TerminatingWorkerTaskData
    {
        public TerminatingWorkerTaskData()
        {
            Initialize();
        }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public Server.ServerIdentity ServerIdentity { get; set; }

        [DataMember]
        public JobType JobType { get; set; }

        [DataMember]
        public CaseCompleteActionType CaseClosureOption { get; set; }

        [DataMember]
        public JobStatus PreviousJobStatus { get; set; }

        /// <summary>
        /// XmlSerializer writes enum properties by member name, so renaming a JobType,
        /// CaseCompleteActionType or JobStatus member breaks XML produced before the rename.
        /// </summary>
        public string Serialize()
        {
            string xmlString = string.Empty;

            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter(new StringBuilder(), System.Globalization.CultureInfo.InvariantCulture))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(TerminatingWorkerTaskData));
                serializer.Serialize(stringWriter, this);
                xmlString = Convert.ToString(stringWriter, System.Globalization.CultureInfo.InvariantCulture);
            }

            return xmlString;
        }

        /// <summary>
        /// Null or empty text leaves the item as it is. For other text a parse error throws before
        /// anything is assigned, and DTDs are refused.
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

                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(TerminatingWorkerTaskData));
                    // The temporary instance comes from the constructor, so elements missing from
                    // the XML carry Initialize defaults into this object; an absent
                    // PreviousJobStatus, for example, becomes JobStatus.Active.
                    TerminatingWorkerTaskData workerTaskData = (TerminatingWorkerTaskData)serializer.Deserialize(xmlTextReader);

                    // Each property is copied by hand, so a new property must be added here too,
                    // or Deserialize leaves it at its previous value.
                    if (workerTaskData != null)
                    {
                        this.JobIdentity = workerTaskData.JobIdentity;
                        this.ResourceIdentity = workerTaskData.ResourceIdentity;
                        this.ServerIdentity = workerTaskData.ServerIdentity;
                        this.JobType = workerTaskData.JobType;
                        this.CaseClosureOption = workerTaskData.CaseClosureOption;
                        this.PreviousJobStatus = workerTaskData.PreviousJobStatus;
                    }
                }
            }
        }

        private void Initialize()
        {
            this.JobIdentity = new JobIdentity();
            this.ResourceIdentity = new ResourceIdentity();
            this.ServerIdentity = new Server.ServerIdentity();

            // These enum defaults apply whenever a payload omits the matching element.
            this.JobType = JobType.NormalJob;
            this.CaseClosureOption = CaseCompleteActionType.Leave;
            this.PreviousJobStatus = JobStatus.Active;
        }

        /// <summary>
        /// Data-contract deserialization bypasses the constructor, so this hook applies the same
        /// defaults first.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
