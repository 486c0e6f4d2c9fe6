namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies Oracle object filter's value
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DASOracleObjectFilter
    {
        /// <summary>
        /// UserObjects
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        UserObjects,

        /// <summary>
        /// AllObjects
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        AllObjects,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Schema,
        [System.Runtime.Serialization.EnumMember]
        UIOwner,
    }
}
