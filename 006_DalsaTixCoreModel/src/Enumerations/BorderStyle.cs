namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Border style enumeration.
    /// </summary>
    [DataContract]
    public enum BorderStyle
    {
        /// <summary>
        /// Card Without Border.
        /// </summary>
        [EnumMember]
        WithoutBorder,

        /// <summary>
        /// Card With Border.
        /// </summary>
        [EnumMember]
        WithBorder,

        /// <summary>
        /// Card With Rounded Corner and with out Border.
        /// </summary>
        [EnumMember]
        RoundedCornerWithoutBorder,
    }
}
