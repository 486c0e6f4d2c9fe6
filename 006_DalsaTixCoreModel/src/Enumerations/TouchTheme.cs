using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for Floating / Link Button location
    /// </summary>
    [DataContract]
    public enum TouchTheme
    {
        /// <summary>
        /// Triton
        /// </summary>
        [EnumMember]
        Triton,

        /// <summary>
        /// iOS
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "i", Justification = "iOS is a technology platform")]
        [EnumMember]
        iOS,

        /// <summary>
        /// Material
        /// </summary>
        [EnumMember]
        Material,
        
        /// <summary>
        /// Neptune
        /// </summary>
        [EnumMember]
        Neptune,

        /// <summary>
        /// TaldeRoWorkspace
        /// </summary>
        [EnumMember]
        TaldeRoWorkspace,
        [EnumMember]
        SilverBlue = 5
    }
}
