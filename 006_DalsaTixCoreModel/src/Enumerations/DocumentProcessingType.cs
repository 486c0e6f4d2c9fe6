namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various document processing types
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentProcessingType
    {
        /// <summary>
        /// document enumeration of type none.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None,

        /// <summary>
        /// document enumeration of type deleteblankpages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DeleteBlankPages,

        /// <summary>
        /// document enumeration of type Full.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Full,
        [System.Runtime.Serialization.EnumMember]
        Scanning,
    }
}
