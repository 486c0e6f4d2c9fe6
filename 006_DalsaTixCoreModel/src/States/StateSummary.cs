using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Lightweight class to show State status
    /// </summary>
    [DataContract]
    public class StateSummary
    {
        #region Constructor
        /// <summary>
        /// Both the constructor and the OnDeserializing hook call Initialize, so new and
        /// deserialized instances get the same defaults.
        /// </summary>
        public StateSummary()
        {
            Initialize();
        }
        #endregion

        #region Identity Properties
        /// <summary>
        /// Gets or sets State Identity
        /// </summary>
        [DataMember]
        public StateIdentity Identity { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets State display name
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets State Scope
        /// </summary>
        [DataMember]
        public short Scope { get; set; }

        /// <summary>
        /// Gets or sets State value for "Is initial State selected as initial state for Job Creation"
        /// </summary>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which item is defined as State origin.
        /// </summary>
        [DataMember]
        public short Origin { get; set; }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
            // DataContractSerializer creates instances without running constructors, so
            // OnDeserializing repeats this step. Identity is therefore never null after
            // deserialization, even when the payload omits it.
            Identity = new StateIdentity();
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
