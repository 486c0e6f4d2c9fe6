using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The page direction.
    /// </summary>
    [DataContract]
    public enum PageDirection
    {
        /// <summary>
        /// The next page.
        /// </summary>
        [EnumMember]
        Next,

        /// <summary>
        /// The previous page.
        /// </summary>
        [EnumMember]
        Previous,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Down,
        [EnumMember]
        Up,
    }
}
