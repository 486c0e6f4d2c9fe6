using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Lightweight class to show State History
    /// </summary>
    [DataContract]
    public class StateHistory
    {
        /// <summary>
        /// No field gets a default because Initialize is empty. JobId, StateIdentity and
        /// ResourceIdentity stay null and PerformedTime stays DateTime.MinValue until set or
        /// deserialized.
        /// </summary>
        private string jobId;
        private StateIdentity stateIdentity;
        private ResourceIdentity resourceIdentity;
        private DateTime performedTime;

        #region Constructor
        public StateHistory()
        {
            // The constructor and OnDeserializing both call Initialize, so any default added there
            // applies to new and deserialized instances alike.
            Initialize();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets Performed Time
        /// </summary>
        [DataMember]
        public DateTime PerformedTime
        {
            get { return performedTime; }
            set { performedTime = value; }
        }

        /// <summary>
        /// Gets or sets resource Identity.
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity
        {
            get { return resourceIdentity; }
            set { resourceIdentity = value; }
        }

        /// <summary>
        /// Gets or sets state Identity.
        /// </summary>
        [DataMember]
        public StateIdentity StateIdentity
        {
            get { return stateIdentity; }
            set { stateIdentity = value; }
        }

        /// <summary>
        /// Gets or sets JobID.
        /// </summary>
        [DataMember]
        public string JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }
        #endregion


        #region Initialize
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
        }
        #endregion
        
        #region Serialization
        /// <summary>
        /// Method is called when object instance is being deserialized.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            //Initialize members
            Initialize();
        }
        #endregion
    }
}
