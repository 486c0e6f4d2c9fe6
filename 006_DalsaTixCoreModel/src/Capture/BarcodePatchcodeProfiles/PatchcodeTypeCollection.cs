using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// This represents the PatchcodeTypeCollection
    /// </summary>
    [CollectionDataContract]
    public class PatchcodeTypeCollection : List<short>
    {
    }
}
