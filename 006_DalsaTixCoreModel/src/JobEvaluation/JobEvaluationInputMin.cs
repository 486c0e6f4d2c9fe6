/*
 * Holds a reduced set of job evaluation inputs: a job identity, a resource identity, the retry
 * count, the last activity, the new-job flag, the rule setting and activity data. Serialize
 * produces the same Base64-in-XML worker-task envelope as JobEvaluationInput.Serialize, so
 * JobEvaluationInput.Deserialize accepts its output and, by runtime dispatch on the payload type,
 * rebuilds a full input from it.
 */
using Polenter.Serialization;
using System;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace DalsaTix.Core.Model.JobEvaluation
{
    [DataContract]
    public class JobEvaluationInputMin
    {
        #region Member Definitions.

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        [DataMember]
        public int RetryCount { get; set; }

        [DataMember]
        public JobActivityIdentity LastExecutedActivity { get; set; }

        [DataMember]
        public bool NewJob { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public short UseAdvancedWorkflowRules { get; set; }


        [DataMember]
        public ActivityEvaluationData ActivityEvaluationData { get; set; }

        #endregion Member Definitions.

        /// <summary>
        /// The payload read back by JobEvaluationInput.Deserialize goes to the reduced
        /// SetEvaluationData overload, which needs JobIdentity and ResourceIdentity to be non-null
        /// to succeed.
        /// </summary>
        public string Serialize()
        {
            string TaskData = string.Empty;
            string messageBase64String = string.Empty;

            // Serialize this object into a base64 string.
            SharpSerializer serializer = new SharpSerializer(true);
            using (MemoryStream messageStream = new MemoryStream())
            {
                messageStream.Seek(0, SeekOrigin.Begin);
                serializer.Serialize(this, messageStream);
                messageBase64String = Convert.ToBase64String(messageStream.ToArray());
            }

            JobEvaluationWorkerTask workerTask = new JobEvaluationWorkerTask(messageBase64String);

            //Finally Serialize to XML the WorkerTask 
            using (StringWriter writer = new StringWriter(new StringBuilder(), global::System.Globalization.CultureInfo.InvariantCulture))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(JobEvaluationWorkerTask));
                xmlSerializer.Serialize(writer, workerTask);
                TaskData = writer.ToString();
            }

            return TaskData;
        }
    }
}
