namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A later version of <see cref="Agility.Sdk.Model.Capture.RuntimeDocument"/> in the service contracts, with its members.
    /// </summary>
    [DataContract(Name = "RuntimeDocument2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeDocument2 : Agility.Sdk.Model.Capture.RuntimeDocument
    {
        /// <summary>
        /// Gets or sets the whether the full-text OCR of the pages is returned.
        /// </summary>
        [DataMember(Name = "ReturnFullTextOcr", Order = 1, IsRequired = false)]
        public bool ReturnFullTextOcr { get; set; }
    }
}
