using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// For Future use - This corresponds to the Foip (V17) T38ModeIn which has been depreciated in V17 and depends on OCS components.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Foip", Justification = "OK")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Ok")]
    [DataContract]
    public enum FoipT38Mode
    {
        /// <summary>
        /// The server should start sending V.17 training immediately following the far-end CED tone for the V.21 preamble.
        /// </summary>
        [EnumMember]
        StartWithG711AudioMode = 10,
        /// <summary>
        /// The network induced G711 fallback option only allows the voice to fallback to one comfort noise fill as soon as a change in noise characteristics is detected
        /// </summary>
        [EnumMember]
        SendOneCngToneAsG711 = 20, 
        /// <summary>
        /// The G711 CNG fill in this mode is different from option two in that it will fall back to CNG fill after one single instance of comfort noise followed by silence. 
        /// This is in contrast to option two which inserts the CNG during the first incident of a comfort noise and stays in CNG until it detects speech. 
        /// </summary>
        [EnumMember]
        SendCngTonePlusSilenceAsG711 = 40
    }
}
