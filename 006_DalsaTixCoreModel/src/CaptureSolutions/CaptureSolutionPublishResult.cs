/*
 * Carries the outcome of publishing: a summary of the capture solution and the process associated
 * with it, both defaulted by one Initialize shared with deserialization.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Runtime.Serialization;

    using Processes;

    [DataContract]
    public class CaptureSolutionPublishResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionPublishResult"/> class.
        /// </summary>
        public CaptureSolutionPublishResult()
        {
            this.Initialize();
        }

        [DataMember]
        public CaptureSolutionSummary CaptureSolutionSummary
        {
            get;
            set;
        }

        [DataMember]
        public ProcessWithData AssociatedProcess
        {
            get;
            set;
        }

        /// <summary>
        /// The summary starts as a fresh instance, but AssociatedProcess starts null and stays null
        /// if the payload lacks it.
        /// </summary>
        private void Initialize()
        {
            this.CaptureSolutionSummary = new CaptureSolutionSummary();
            this.AssociatedProcess = null;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
