using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Left is 0 and is the default when unset.
    /// </summary>
    [DataContract]
    public enum TextAlignment
    {
        [EnumMember]
        Left = 0,
        [EnumMember]
        Center = 1,
        [EnumMember]
        Right = 2,
        [EnumMember] Standard = 3,

        /// <summary>
        /// Top (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Top = 4,

        /// <summary>
        /// Bottom (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Bottom = 5,
    }
}
