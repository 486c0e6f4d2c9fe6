namespace DalsaTix.Core.Model.DocumentContainer
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents document process basic rule.
    /// </summary>
    [DataContract]
    public class DocumentProcessBasicRule
    {
        /// <summary>
        /// Gets or sets the representing basic Rule state.
        /// </summary>
        /// <value>Indicating the state of document process Rule.</value>
        [DataMember]
        public DocumentProcessRuleState State { get; set; }

        /// <summary>
        /// Gets or sets the no of documents required.
        /// </summary>
        /// <value>Indicating if number of documents required.</value>
        [DataMember]
        public int NoOfDocumentsRequired { get; set; }
    }
}
