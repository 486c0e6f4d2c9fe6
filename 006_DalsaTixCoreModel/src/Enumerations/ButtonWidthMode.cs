namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Button Width Mode.
    /// </summary>
    [DataContract]
    public enum ButtonWidthMode
    {
        /// <summary>
        /// Fixed Size Button.
        /// </summary>
        [EnumMember]
        Fixed,

        /// <summary>
        /// Flow Button.
        /// </summary>
        [EnumMember]
        Flow,

        /// <summary>
        /// Auto Button.
        /// </summary>
        [EnumMember]
        Auto,
    }
}
