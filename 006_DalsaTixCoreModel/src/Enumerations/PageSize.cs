using System.Runtime.Serialization;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The page size.
    /// </summary>
    [DataContract]
    public enum PageSize
    {
        /// <summary>
        /// The disabled.
        /// </summary>
        [EnumMember]
        [Description("Disabled")]
        Disabled,

        /// <summary>
        /// Letter (8.5" x 11")
        /// </summary>
        [EnumMember]
        [Description("Letter (8.5\" x 11\")")]
        Inches85X11,

        /// <summary>
        /// Legal (8.5" x 14")
        /// </summary>
        [EnumMember]
        [Description("Legal (8.5\" x 14\")")]
        Inches85X14,

        /// <summary>
        /// A3 (297mm x 420mm)
        /// </summary>
        [EnumMember]
        [Description("A3 (297mm x 420mm)")]
        MM297X420,

        /// <summary>
        /// A4 (210mm x 297mm)
        /// </summary>
        [EnumMember]
        [Description("A4 (210mm x 297mm)")]
        MM210X297,

        /// <summary>
        /// A5 (148mm x 210mm)
        /// </summary>
        [EnumMember]
        [Description("A5 (148mm x 210mm)")]
        MM148X210
    }
}
