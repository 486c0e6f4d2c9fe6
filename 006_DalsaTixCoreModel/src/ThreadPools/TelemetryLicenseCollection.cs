/*
 * Data-contract collection of TelemetryLicense entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    [CollectionDataContract]
    public class TelemetryLicenseCollection : BaseCollection<TelemetryLicense>
    {
    }
}
