/*
 * Data contract grouping the activity summaries of a process with the identity of that parent
 * process.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Activities;

    [DataContract]
    public class ProcessActivities
    {
        #region Constructors

        public ProcessActivities()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public ProcessIdentity ParentProcessIdentity { get; set; }

        [DataMember]
        public ProcessActivitySummaryCollection ActivitySummaryCollection { get; set; }

        #endregion Public properties

        #region Private methods

        /// <summary>
        /// Sets nothing, so both properties stay null on a new instance until assigned, and on a
        /// deserialized one unless the payload supplies them.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion Private methods

        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
