using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Common.Logging;


namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// This class represents the results of performing the user action on a job.
    /// </summary>
    [DataContract]
    public class PerformActionResults
    {
        #region Member Variables
        /// <summary>
        /// Initialized here because the constructor's Initialize sets nothing, so LiveActivities
        /// starts as an empty collection.
        /// </summary>
        private LiveActivityCollection liveActivities = new LiveActivityCollection();
        private bool archiveFinishedJobs;
        #endregion

        #region Constructors

        #region PerformActionResults()
        /// <summary>
        /// This method returns a instance of <c>PerformActionResults</c> class
        /// </summary>
        public PerformActionResults()
        {
            Initialize();
        }
        #endregion // PerformActionResults()

        #endregion //Constructors

        #region Public Properties
        /// <summary>
        /// Gets/Sets the Live Activities
        /// </summary>
        [DataMember]
        public LiveActivityCollection LiveActivities
        {
            get
            {
                return liveActivities;
            }
            set
            {
                liveActivities = value;
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether to archive finished jobs
        /// </summary>
        [DataMember]
        public bool ArchiveFinishedJobs
        {
            get
            {
                return archiveFinishedJobs;
            }
            set
            {
                archiveFinishedJobs = value;
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether the case is completed
        /// </summary>
        [DataMember]
        public bool IsCaseTerminated { get; set; }

        /// <summary>
        /// Gets/Sets a value indicating the committing error message
        /// </summary>
        [DataMember]
        public string ErrorStatusCode { get; set; }
       
        #endregion //Public Properties

        // ********************** PRIVATE / PROTECTED METHODS ********************** //
        private void Initialize()
        {
        }

        // ********************** EVENT HANDLERS ********************** //

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContract deserialization does not run constructors or field initializers, so a
            // deserialized instance has a null LiveActivities unless the stream supplies one.
            Initialize();
        }
    }
}
