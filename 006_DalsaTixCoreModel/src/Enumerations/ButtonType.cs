namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Button Type.
    /// </summary>
    [DataContract]
    public enum ButtonType
    {
        /// <summary>
        /// Default Button.
        /// </summary>
        [EnumMember]
        Default,

        /// <summary>
        /// Primary Button.
        /// </summary>
        [EnumMember]
        Primary,

        /// <summary>
        /// Success Button.
        /// </summary>
        [EnumMember]
        Success,

        /// <summary>
        /// Alert Button.
        /// </summary>
        [EnumMember]
        Alert,

        /// <summary>
        /// Default Dark Button.
        /// </summary>
        [EnumMember]
        DefaultDark,
        [EnumMember]
        ButtonAction,
        [EnumMember]
        LookAndFeel,
        [EnumMember]
        Standard,
        [EnumMember]
        Submit,
        [EnumMember]
        Toolbar,
    }
}
