namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    ///  The details for a generative AI provider
    /// </summary>
    [DataContract]
    public class AIProviderIdentity
    {
        /// <summary>
        ///  Gets or sets the Id	
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
