/*
 * A serializable collection of LicenseServerInfo entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class LicenseServerInfoCollection : BaseCollection<LicenseServerInfo>
    {

    }
}
