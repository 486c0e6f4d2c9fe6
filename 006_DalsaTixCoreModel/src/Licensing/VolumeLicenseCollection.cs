using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// A collection of <see cref="VolumeLicense"/> objects.
    /// </summary>
    [CollectionDataContract]
    public class VolumeLicenseCollection : BaseCollection<VolumeLicense> { }
}
