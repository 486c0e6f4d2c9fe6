using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Data details required to execute business rules
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class BusinessRuleDataDetails
    {
        /// <summary>
        /// Construct an instance of the BusinessRuleDataDetails class
        /// </summary>
        public BusinessRuleDataDetails()
        {
            Initialize();
        }

        /// <summary>
        /// Data that is passed into the business rule
        /// </summary>
        [DataMember]
        public BusinessDataVariableCollection BusinessData { get; set; }

        /// <summary>
        /// Metadata about the Process node that the business rule is using
        /// </summary>
        [DataMember]
        public ProcessSummary ProcessSummary { get; set; }
        
        /// <summary>
        /// Both members start as new, empty objects, so ProcessSummary can be read and business
        /// data added without null checks.
        /// </summary>
        private void Initialize()
        {
            ProcessSummary = new ProcessSummary();
            BusinessData = new BusinessDataVariableCollection();
        }

        /// <summary>
        /// Applies the same defaults on deserialization, where the constructor is bypassed; an
        /// omitted member keeps its empty object.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
