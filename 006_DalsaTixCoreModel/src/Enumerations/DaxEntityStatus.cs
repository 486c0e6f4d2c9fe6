namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// WebDAV entity status
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DaxEntityStatus
    {
        /// <summary>
        /// Denotes request type is creating item
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Create,

        /// <summary>
        /// Denotes request type is deleting item
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Delete,

        /// <summary>
        /// Denotes request type is compiling item
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Compiled
    }
}
