/*
 * Bundles a report with related resources, report entities, work queue definitions and report
 * fields into one data contract. Initialize sets every member to null from both the constructor
 * and OnDeserializing, so any member absent from the payload arrives null and readers must check
 * each one before use.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ReportMerged
    {
        public ReportMerged()
        {
            Initialize();
        }

        [DataMember]
        public ResourceCollection Resources
        {
            get;
            set;
        }

        [DataMember]
        public ReportEntityCollection ReportEntities
        {
            get;
            set;
        }

        [DataMember]
        public WorkQueueDefinitions.WorkQueueDefinitionCollection WorkQueueDefinitions
        {
            get;
            set;
        }

        [DataMember]
        public ReportFieldCollection ReportFields
        {
            get;
            set;
        }

        /// <summary>
        /// Report itself may be null too, because nothing here creates a default report.
        /// </summary>
        [DataMember]
        public Report Report
        {
            get;
            set;
        }

        private void Initialize()
        {
            Resources = null;
            ReportEntities = null;
            WorkQueueDefinitions = null;
            ReportFields = null;
            Report = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
