using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Collection of  Barcode and Patchcode Profile objects.
    /// </summary>
    [CollectionDataContract(Name = "BarcodePatchcodeProfileCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileCollection : BaseCollection<BarcodePatchcodeProfile, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile>
    {
        /// <summary>
        /// Creates new Barcode and Patchcode Profile objects.
        /// </summary>
        public BarcodePatchcodeProfileCollection()
        {
        }
    }
}
