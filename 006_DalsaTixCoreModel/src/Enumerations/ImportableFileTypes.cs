using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// This enum is created to support same enum version of DocWorkbench so that enum can be diretly used in Lua Script
    /// </summary>
    public enum ImportableFileTypes
    {
        /// <summary>
        /// Has no DataContract attribute, although members carry EnumMember. Member names and order
        /// must follow the other enum this mirrors for script use.
        /// </summary>
        [EnumMember]
        Bmp,
        [EnumMember]
        Gif,
        [EnumMember]
        Jpeg,
        [EnumMember]
        Pdf,
        [EnumMember]
        Png,
        [EnumMember]
        Tiff
    }
}
