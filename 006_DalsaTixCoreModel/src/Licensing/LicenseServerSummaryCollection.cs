/*
 * A serializable collection of LicenseServerSummary entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class LicenseServerSummaryCollection : BaseCollection<LicenseServerSummary>
    {
    }
}
