////begin using
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common;

////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Decision table settings sent over WCF. This type has no OnDeserializing hook. When it is
    /// deserialized the constructor does not run, so any collection missing from the payload stays
    /// null.
    /// </summary>
    [DataContract]
    public class DecisionTableData
    {
        #region Constructor

        public DecisionTableData()
        {
            Initialize();
        }

        #endregion Constructor

        #region Properties

        [DataMember]
        public HitPolicyType HitPolicyType { get; set; }
        
        /// <summary>
        /// Identifies the variables that will be shown on the Output tab on the
        /// Decision Table screen.
        /// </summary>
        [DataMember]
        public VariableIdentityCollection ShowOnTableVariables { get; set; }

        /// <summary>
        /// Gets or sets the collect policy operator.
        /// </summary>
        /// <value>The collect policy operator.</value>
        [DataMember]
        public CollectPolicyOperator CollectPolicyOperator { get; set; }

        [DataMember]
        public ErrorCodeVariableCollection ErrorCodeVariableCollection { get; set; }

        [DataMember]
        public DigitalAssistantRuleDataConfigurationCollection DigitalAssistantRuleDataConfigurationCollection { get; set; }

        #endregion Properties

        #region Methods

        private void Initialize()
        {
            // A newly constructed instance always has these three collections empty and non-null.
            this.ShowOnTableVariables = new VariableIdentityCollection();
            this.ErrorCodeVariableCollection = new ErrorCodeVariableCollection();
            this.DigitalAssistantRuleDataConfigurationCollection = new DigitalAssistantRuleDataConfigurationCollection();
        }

        #endregion Methods
    }
}
