using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for MAB Layout View
    /// </summary>
    [DataContract]
    public enum ViewType
    {
        /// <summary>
        /// Carousel / Tab based layout
        /// </summary>
        [EnumMember]
        Carousel,

        /// <summary>
        /// Desktop / Single page
        /// </summary>
        [EnumMember]
        Desktop
    }
}
