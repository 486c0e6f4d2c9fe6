/*
 * Describes one rendition of a page: name, pixel size, resolutions, and the id and MIME type of
 * its data, serialized under short contract names. IsEmpty tells a default-built instance apart
 * from one filled by either other constructor, and its setter is private.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System.Drawing;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class Rendition
    {
        public Rendition()
        {
            this.IsEmpty = true;
        }

        public Rendition(string name, Size size, float horizontalResolution, float verticalResolution, string dataId, string mimeType)
        {
            this.Name = name;
            this.Size = size;
            this.HorizontalResolution = horizontalResolution;
            this.VerticalResolution = verticalResolution;
            this.DataId = dataId;
            this.MimeType = mimeType;
            this.IsEmpty = false;
        }

        /// <summary>
        /// DataId is taken only when data exists and has a positive Length, while MimeType is taken
        /// whenever data exists. So zero-length data keeps its MIME type, gets a null DataId, and
        /// IsEmpty is still false.
        /// </summary>
        public Rendition(IRendition rendition)
            : this(rendition.Name, rendition.Size, rendition.HorizontalResolution, rendition.VerticalResolution, (rendition.Data != null && rendition.Data.Length > 0) ? rendition.Data.Id : null, (rendition.Data != null) ? rendition.Data.MimeType : null)
        {
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "dataId")]
        public string DataId { get; set; }

        [DataMember(Name = "mimeType")]
        public string MimeType { get; set; }

        [DataMember(Name = "size")]
        public Size Size { get; set; }

        [DataMember(Name = "hres")]
        public float HorizontalResolution { get; set; }

        [DataMember(Name = "vres")]
        public float VerticalResolution { get; set; }

        [DataMember(Name = "isEmpty")]
        public bool IsEmpty { get; private set; }
    }
}
