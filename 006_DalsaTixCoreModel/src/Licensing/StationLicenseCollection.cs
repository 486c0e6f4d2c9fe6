/*
 * A serializable collection of StationLicense entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class StationLicenseCollection : BaseCollection<StationLicense>
    { 
    }
}
