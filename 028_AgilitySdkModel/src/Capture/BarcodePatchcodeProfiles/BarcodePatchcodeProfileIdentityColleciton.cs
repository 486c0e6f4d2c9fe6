using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Collection of Barcode and Patchcode Profile Identity objects.
    /// </summary>
    [CollectionDataContract(Name = "BarcodePatchcodeProfileIdentityColleciton", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileIdentityColleciton : BaseCollection<BarcodePatchcodeProfileIdentity, DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>
    {
        /// <summary>
        /// Creates new Barcode and Patchcode Profile Identity objects.
        /// </summary>
        public BarcodePatchcodeProfileIdentityColleciton()
        {
        }
    }
}
