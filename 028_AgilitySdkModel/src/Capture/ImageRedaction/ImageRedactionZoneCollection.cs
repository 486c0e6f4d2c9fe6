namespace Agility.Sdk.Model.Capture.ImageRedaction
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines an image redaction zone collection.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ImageRedactionZoneCollection")]
    public class ImageRedactionZoneCollection : BaseCollection<ImageRedactionZone, DalsaTix.Core.Model.Capture.ImageRedaction.ImageRedactionZone>
    {
    }
}
