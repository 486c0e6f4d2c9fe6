/*
 * Serializable list of server summaries, carried in the Servers member of LicenseStatistics. It
 * only binds the generic base to the SDK and core summary types, and the conversions
 * LicenseStatistics calls on it come from that base.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "LicenseServerSummaryCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseServerSummaryCollection : BaseCollection<LicenseServerSummary, DalsaTix.Core.Model.Licensing.LicenseServerSummary>
    {
        #region Constructor Declaration
        public LicenseServerSummaryCollection()
        {
        }
        #endregion
    }
}
