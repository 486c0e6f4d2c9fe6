namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Database Column types.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DatabaseColumnType
    {
        /// <summary>
        /// The database column is a Guid
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        GuidCol = 0,

        /// <summary>
        /// The database column is a text
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StringTextCol = 1,

        /// <summary>
        /// The database column is a short
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ShortCol = 2,

        /// <summary>
        /// The database column is a long
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        LongCol = 3,

        /// <summary>
        /// The database column is a float
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FloatCol = 4,

        /// <summary>
        /// The database column is a double
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DoubleCol = 5,

        /// <summary>
        /// The database column is a datetime
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DateCol = 7,

        /// <summary>
        /// The database column is a text
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        StringCol = 8,

        /// <summary>
        /// The database column is a boolean
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BoolCol = 11,

        /// <summary>
        /// The database column is a byte
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ByteCol = 17
    }
}
