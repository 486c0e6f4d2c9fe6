using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Patch code types 
    /// </summary>
    [DataContract]
    public enum CapturePatchCodeType
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = -1,
        /// <summary>
        /// Patch code I
        /// </summary>
        [EnumMember]
        PatchCodeI = 0,
        /// <summary>
        /// Patch code II
        /// </summary>
        [EnumMember]
        PatchCodeII = 1,
        /// <summary>
        /// Patch code III
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "III", Justification = "Required")]
        PatchCodeIII = 2,
        /// <summary>
        /// Patch code IV
        /// </summary>
        [EnumMember]
        PatchCodeIV = 3,
        /// <summary>
        /// Patch code Vi
        /// </summary>
        [EnumMember]
        PatchCodeVI = 4,
        /// <summary>
        /// Patch Code T
        /// </summary>
        [EnumMember]
        PatchCodeT = 5,

        // The names the CPU server's patch code types go by.
        [EnumMember]
        I1 = PatchCodeI,
        [EnumMember]
        I2 = PatchCodeII,
        [EnumMember]
        I3 = PatchCodeIII,
        [EnumMember]
        I4 = PatchCodeIV,
        [EnumMember]
        T1 = PatchCodeT,
        [EnumMember]
        T2 = PatchCodeVI
    }
}
