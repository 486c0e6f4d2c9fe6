namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the various document types
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentType
    {
        /// <summary>
        /// Document type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Document,

        /// <summary>
        /// Html type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Html,

        /// <summary>
        /// Pdf type
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Pdf,

        // Names the document generation callers use for the Word and PDF outputs.
        [System.Runtime.Serialization.EnumMember]
        Word = Document,
        [System.Runtime.Serialization.EnumMember]
        PDF = Pdf,
    }
}
