/*
 * Describes an OCR page: resolution, size and recognized words.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CloudOCR
{
    [DataContract]
    public class Page
    {
        [DataMember]
        public int HorizontalDPI { get; set; }

        [DataMember]
        public int VerticalDPI { get; set; }

        [DataMember]
        public PageSize Size { get; set; }

        /// <summary>
        /// The property initializer runs only on construction, so a deserialized Page whose payload
        /// omits the words has a null WordCollection.
        /// </summary>
        [DataMember]
        public PageWordCollection WordCollection { get; set; } = new PageWordCollection();
    }
}
