using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Collection of Barcode and Patchcode Profile Summary objects.
    /// </summary>
    [CollectionDataContract(Name = "BarcodePatchcodeProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileSummaryCollection : BaseCollection<BarcodePatchcodeProfileSummary, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummary>
    {
        /// <summary>
        /// Creates new Barcode and Patchcode Profile Summary objects.
        /// </summary>
        public BarcodePatchcodeProfileSummaryCollection()
        {
        }
    }
}
