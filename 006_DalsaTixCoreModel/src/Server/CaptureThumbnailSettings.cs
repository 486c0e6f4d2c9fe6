/*
 * Holds the maximum thumbnail height and width, which default to 88 and 68.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class CaptureThumbnailSettings
    {
        public CaptureThumbnailSettings()
        {
            Initialize();
        }

        [DataMember]
        public short ThumbnailMaxHeight { get; set; }

        [DataMember]
        public short ThumbnailMaxWidth { get; set; }

        /// <summary>
        /// There is no OnDeserializing hook here, so a deserialized instance that lacks either
        /// member keeps zero instead of these values.
        /// </summary>
        private void Initialize()
        {
            ThumbnailMaxHeight = 88;
            ThumbnailMaxWidth = 68;
        }
    }
}
