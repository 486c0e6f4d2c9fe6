namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains the Different layout direction types 
    /// </summary>
    [DataContract]
    public enum LayoutDirectionType
    {
        /// <summary>
        /// Horizontal is 0, so it is used when no direction is set.
        /// </summary>
        [EnumMember]
        Horizontal,
        [EnumMember]
        Vertical,
        [EnumMember]
        BottomToTop,
    }
}
