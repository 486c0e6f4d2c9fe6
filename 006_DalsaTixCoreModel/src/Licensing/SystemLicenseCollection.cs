/*
 * A serializable collection of SystemLicense entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class SystemLicenseCollection : BaseCollection<SystemLicense>
    {
    }
}
