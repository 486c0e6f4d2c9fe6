using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: ReportingEscalationSettings

    /// <summary>
    /// Defines capture reporting errors escalation settings.
    /// </summary>
    [DataContract]
    public class ReportingEscalationSettings
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingEscalationSettings"/> class.
        /// </summary>
        public ReportingEscalationSettings()
        {
            // Without this call both thresholds would start at zero and the escalation process
            // would be null.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the maximum single increase.
        /// </summary>
        [DataMember]
        public int MaxSingleIncrease { get; set; }

        /// <summary>
        /// Gets or sets the number of consecutive increases.
        /// </summary>
        [DataMember]
        public short ConsecutiveIncreases { get; set; }

        /// <summary>
        /// Gets or sets the identity of the process that is executed when an error is escalated.
        /// </summary>
        [DataMember]
        public ProcessIdentity EscalationProcess { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // Defaults are 50000 for a single increase and 3 consecutive increases. They apply to
            // new instances and to messages that omit these members.
            this.MaxSingleIncrease = 50000;
            // ConsecutiveIncreases is a short, so valid values stop at 32767.
            this.ConsecutiveIncreases = 3;
            // A non-null default lets callers read the escalation process identity without a null
            // check.
            this.EscalationProcess = new ProcessIdentity();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. This hook keeps 50000 and 3, not 0, for
            // members absent from the message.
            this.Initialize();
        }
        #endregion
    }

    #endregion
}
