namespace DalsaTix.Core.Model.Document
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// BlockContent
    /// </summary>
    [DataContract]
    public class BlockContentInfo
    {
        /// <summary>
        /// Gets or sets the PreviousBlockContentElement
        /// </summary>
        [DataMember]
        public XElement PreviousBlockContentElement { get; set; }

        /// <summary>
        /// Gets or sets the ThisBlockContentElement
        /// </summary>
        [DataMember]
        public XElement ThisBlockContentElement { get; set; }

        /// <summary>
        /// Gets or sets the NextBlockContentElement
        /// </summary>
        [DataMember]
        public XElement NextBlockContentElement { get; set; }
    }
}
