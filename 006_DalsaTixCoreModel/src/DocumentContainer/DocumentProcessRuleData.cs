namespace DalsaTix.Core.Model.DocumentContainer
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Denotes data of document process rule.
    /// </summary>
    [DataContract]
    public class DocumentProcessRuleData
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentProcessRuleData"/> class.
        /// </summary>
        public DocumentProcessRuleData()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the document process basic rule.
        /// </summary>
        /// <value>The document process basic rule.</value>
        [DataMember]
        public DocumentProcessBasicRule DocumentProcessBasicRule { get; set; }

        /// <summary>
        /// Gets or sets the document process business rule.
        /// </summary>
        /// <value>The document process business rule.</value>
        [DataMember]
        public DocumentProcessBusinessRule DocumentProcessBusinessRule { get; set; }

        #endregion Properties
    }
}
