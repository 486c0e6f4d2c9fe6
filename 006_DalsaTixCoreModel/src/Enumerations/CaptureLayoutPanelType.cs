namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureLayoutPanelType.
    /// </summary>
    [DataContract]
    public enum CaptureLayoutPanelType
    {
        /// <summary>
        /// Navigator.
        /// </summary>
        [EnumMember]
        Navigator,

        /// <summary>
        /// Fields.
        /// </summary>
        [EnumMember]
        Fields,

        /// <summary>
        /// CurrentError.
        /// </summary>
        [EnumMember]
        CurrentError,

        /// <summary>
        /// Viewer.
        /// </summary>
        [EnumMember]
        Viewer,

        /// <summary>
        /// Thumbnails.
        /// </summary>
        [EnumMember]
        Thumbnails,
    }
}
