namespace DalsaTix.Core.Model.DocumentContainer
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.BusinessRules;

    /// <summary>
    /// Represents document process business rule.
    /// </summary>
    [DataContract]
    public class DocumentProcessBusinessRule
    {
        /// <summary>
        /// Gets or sets the business process.
        /// </summary>
        /// <value>
        /// The business process.
        /// </value>
        [DataMember]
        public BusinessRuleIdentity BusinessProcess { get; set; }
    }
}
