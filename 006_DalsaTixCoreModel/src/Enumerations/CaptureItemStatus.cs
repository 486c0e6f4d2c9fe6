namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureItemStatus.
    /// </summary>
    [DataContract]
    public enum CaptureItemStatus
    {
        /// <summary>
        /// Saved.
        /// </summary>
        [EnumMember]
        Saved,

        /// <summary>
        /// Released.
        /// </summary>
        [EnumMember]
        Released,
        Active,
        CheckedIn,
        Editing,
        Experimental,
    }
}
