/*
 * Carries the job id and online-learning folder settings that UpdateSession writes into an
 * existing SessionData of the same batch.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    [DataContract]
    public class SessionUpdateData
    {
        [DataMember]
        public String BatchId { get; set; }

        [DataMember]
        public String JobId { get; set; }

        [DataMember]
        public IDictionary<String, String> DocTypeOnlineLearningFolderIdMap { get; set; }

        [DataMember]
        public String ClassificationOnlineLearningFolderId { get; set; }

        public SessionUpdateData(String batchId)
        {
            BatchId = batchId;
        }

        /// <summary>
        /// Mutates and returns the given instance, and null values here overwrite the session's
        /// current ones. The batch ids must match by ordinal string equality, where two nulls
        /// match. A mismatch or a null session throws ArgumentException.
        /// </summary>
        public SessionData UpdateSession(SessionData sessionData)
        {
            if (sessionData != null && sessionData.BatchId == BatchId)
            {
                sessionData.JobId = JobId;

                sessionData.DocTypeOnlineLearningFolderIdMap = DocTypeOnlineLearningFolderIdMap;
                sessionData.ClassificationOnlineLearningFolderId = ClassificationOnlineLearningFolderId;
            }
            else
            {
                throw new ArgumentException("Invalid argument");
            }

            return sessionData;
        }
    }
}
