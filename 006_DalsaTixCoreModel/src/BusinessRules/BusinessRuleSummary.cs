using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Describes an existing business rule.
    /// </summary>
    [DataContract]
    public class BusinessRuleSummary
    {
        #region Constructor

        /// <summary>
        /// ProcessIdentity and RuleIdentity are never null after construction. LockedBy and
        /// LastModifiedBy stay null unless set, and LastModifiedDate stays DateTime.MinValue.
        /// </summary>
        public BusinessRuleSummary()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get { return processsIdentity; }
            set { processsIdentity = value; }
        }

        /// <summary>
        /// Stored as a raw short, not an enum, so values are not checked against any list of rule
        /// types.
        /// </summary>
        [DataMember]
        public short RuleType
        {
            get { return ruleType; }
            set { ruleType = value; }
        }

        [DataMember]
        public BusinessRuleIdentity RuleIdentity
        {
            get { return ruleIdentity; }
            set { ruleIdentity = value; }
        }

        /// <summary>
        /// The resource that has a lock on the business rule, if available.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// The resource that last modified the rule, if available.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// The date of the last modification.
        /// </summary>
        [DataMember]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>   The status of the business rule related to source control. </summary>
        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        #endregion

        #region Methods

        private void Initialize()
        {
            ProcessIdentity = new ProcessIdentity();
            RuleIdentity = new BusinessRuleIdentity();
        }

        #endregion

        #region Serialization

        /// <summary>
        /// This restores the two identity objects before members are read, since deserialization
        /// skips the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        private ProcessIdentity processsIdentity;
        private short ruleType;
        private BusinessRuleIdentity ruleIdentity;
    }
}
