namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the document chunking type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentChunkingType
    {
        /// <summary>
        /// Chunking type is Section
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Section,

        /// <summary>
        /// Chunking type is Page
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Page,

        /// <summary>
        /// Chunking type is Fixed Size
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FixedSize,
    }
}
