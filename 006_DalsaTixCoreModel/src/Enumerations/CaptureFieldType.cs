namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Capture field type.
    /// </summary>
    [DataContract]
    public enum CaptureFieldType
    {
        /// <summary>
        /// Text field.
        /// </summary>
        [EnumMember]
        Text = 0,

        /// <summary>
        /// Boolean field.
        /// </summary>
        [EnumMember]
        Boolean = 1,

        /// <summary>
        /// Choice field.
        /// </summary>
        [EnumMember]
        Choice = 2,

        /// <summary>
        /// Table field.
        /// </summary>
        [EnumMember]
        Table = 3,

        /// <summary>
        /// Date field.
        /// </summary>
        [EnumMember]
        Date = 4,

        /// <summary>
        /// Number field.
        /// </summary>
        [EnumMember]
        Number = 5,
        // Members the repositories (017, 037, 054) name.
        Key = 6,
    }
}
