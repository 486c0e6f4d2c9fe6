namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the display image formats
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DisplayImageFormat
    {
        /// <summary>
        /// Image extension is png
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Png,

        /// <summary>
        /// Image extension is jpg
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Jpg
    }
}
