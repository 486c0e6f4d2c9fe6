namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an item to generate
    /// </summary>
    [DataContract]
    public class ItemToGenerate
    {
        /// <summary>
        /// Gets or sets the AI grouping
        /// </summary>
        [DataMember]
        public AIGrouping AIGroupingType { get; set; }

        /// <summary>
        /// Gets the input prompts to use
        /// </summary>
        [DataMember]
        public StringCollection InputPrompts { get; set; }

        /// <summary>
        /// Gets or sets the gets or sets the result of the item
        /// </summary>
        [DataMember]
        public GeneratedItemStatus Status { get; set; }

        /// <summary>
        /// The item json which was generated
        /// </summary>
        [DataMember]
        public string ItemJson { get; set; }

        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the error code
        /// </summary>
        [DataMember]
        public ErrorCode? ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the provider details
        /// </summary>
        [DataMember]
        public AIProvider ProviderDetails { get; set; }
    }
}
