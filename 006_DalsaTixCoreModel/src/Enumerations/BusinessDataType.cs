namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// BusinessDataType.
    /// </summary>
    /// <remarks>
    /// The values for these enums should match the values found in Agility.Galtarix.DataAccess.Entities.BusinessDataTypeID.
    /// </remarks>
    [DataContract]
    public enum BusinessDataType
    {
        /// <summary>
        /// None.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Bool.
        /// </summary>
        [EnumMember]
        Bool = 11,

        /// <summary>
        /// Date.
        /// </summary>
        [EnumMember]
        Date = 7,

        /// <summary>
        /// Number.
        /// </summary>
        [EnumMember]
        Number = 5,

        /// <summary>
        /// String.
        /// </summary>
        [EnumMember]
        String = 8,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        StringCollection = 12,
    }
}
