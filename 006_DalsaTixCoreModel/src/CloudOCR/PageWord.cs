using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{
    /// <summary>
    /// One recognised word with its page index, bounding box, confidence and text.
    /// </summary>
    [DataContract]
    public class PageWord
    {
        /// <summary>
        /// PageIndex.
        /// </summary>
        [DataMember]
        public int PageIndex { get; set; }
        /// <summary>
        /// Left.
        /// </summary>
        [DataMember]
        public int Left { get; set; }
        /// <summary>
        /// Top.
        /// </summary>
        [DataMember]
        public int Top { get; set; }
        /// <summary>
        /// Width.
        /// </summary>
        [DataMember]
        public int Width { get; set; }
        /// <summary>
        /// Height.
        /// </summary>
        [DataMember]
        public int Height { get; set; }
        /// <summary>
        /// Confidence.
        /// </summary>
        [DataMember]
        public double Confidence { get; set; }
        /// <summary>
        /// Text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }
    }
}
