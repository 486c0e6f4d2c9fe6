using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A rectangle of a document page that is masked out with a colour.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PageMask
    {
        [DataMember]
        public Guid MaskId { get; set; }
        [DataMember]
        public string DocId { get; set; }
        [DataMember]
        public string PageId { get; set; }
        [DataMember]
        public string ImageId { get; set; }
        [DataMember]
        public int Top { get; set; }
        [DataMember]
        public int Left { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public Color Color { get; set; }

        /// <summary>The id the document viewer knows the mask by, if any.</summary>
        [DataMember]
        public Guid? ExternalId { get; set; }
    }
}
