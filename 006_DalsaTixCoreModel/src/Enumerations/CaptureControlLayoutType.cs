namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureControlLayoutType.
    /// </summary>
    [DataContract]
    public enum CaptureControlLayoutType
    {
        /// <summary>
        /// Layout1.
        /// </summary>
        [EnumMember]
        Layout1,

        /// <summary>
        /// Layout2.
        /// </summary>
        [EnumMember]
        Layout2,

        /// <summary>
        /// Layout3.
        /// </summary>
        [EnumMember]
        Layout3,

        /// <summary>
        /// Layout4.
        /// </summary>
        [EnumMember]
        Layout4,

        /// <summary>
        /// Layout5.
        /// </summary>
        [EnumMember]
        Layout5,

        /// <summary>
        /// Layout6.
        /// </summary>
        [EnumMember]
        Layout6,

        /// <summary>
        /// Layout7.
        /// </summary>
        [EnumMember]
        Layout7,

        /// <summary>
        /// Layout8.
        /// </summary>
        [EnumMember]
        Layout8,

        /// <summary>
        /// Layout9.
        /// </summary>
        [EnumMember]
        Layout9,

        /// <summary>
        /// Layout10.
        /// </summary>
        [EnumMember]
        Layout10,

        /// <summary>
        /// Layout11.
        /// </summary>
        [EnumMember]
        Layout11,

        /// <summary>
        /// Layout12.
        /// </summary>
        [EnumMember]
        Layout12,

        /// <summary>
        /// Layout13.
        /// </summary>
        [EnumMember]
        Layout13,
    }
}
