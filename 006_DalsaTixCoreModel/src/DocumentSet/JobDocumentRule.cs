using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.DocumentSet
{
    /// <summary>
    /// JobDocumentRule, the rule applied to a document instance
    /// </summary>
    [DataContract]
    public class JobDocumentRule
    {
        /// <summary>
        /// RuleName
        /// </summary>  
        [DataMember]
        public string RuleName { get; set; }

        /// <summary>
        /// Comment
        /// </summary>  
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Status
        /// </summary>  
        [DataMember]
        public DalsaTix.Core.Model.Enumerations.JobDocumentRuleStatus Status { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public JobDocumentRule()
        {
        }

    }
}
