using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class ActivityNameSettings
    {
        private ProcessIdentity processIdentity;
        private NodeSummaryCollection activities;
        private bool allowNoFiltering;

        /// <summary>
        /// Initializes a new instance of the ActivityNameSettings class.
        /// </summary>
        public ActivityNameSettings()
        {
            this.Initialize();
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            set { processIdentity = value; }
            get { return processIdentity; }
        }

        [DataMember]
        public NodeSummaryCollection Activities
        {
            set { this.activities = value; }
            get { return activities; }
        }

        [DataMember]
        public bool AllowNoFiltering
        {
            set { allowNoFiltering = value; }
            get { return allowNoFiltering; }
        }


        //Initialize
        private void Initialize()
        {
            // Both references start non-null, so callers can read ProcessIdentity and add to
            // Activities without null checks. AllowNoFiltering keeps its default of false.
            this.ProcessIdentity = new ProcessIdentity();
            this.Activities = new NodeSummaryCollection();
        }


        /// <summary>
        /// The deserialization hook for the ActivityNameSettings class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because DataContractSerializer does not run the constructor. Members missing
            // from the payload keep these empty defaults instead of being null.
            this.Initialize();
        }


    }
}
