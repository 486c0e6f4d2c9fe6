using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    #region Patchcode

    #region Public Classes

    /// <summary>
    /// PatchcodeCollection Class
    /// This class represents Patchcodes as a collection
    /// </summary>
    [CollectionDataContract]
    public class PatchcodeCollection : BaseCollection<Patchcode>
    {
    }

    #endregion Public Classes

    #endregion Patchcode
}
