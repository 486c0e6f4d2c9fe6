namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enum defines the Document Source for <see cref="DalsaTix.Core.Model.Structures.Document" /> source.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentLocation
    {
        /// <summary>
        /// Indicating no document location specified.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = -1,

        /// <summary>
        /// Indicates that document is at network location accessible in different environments.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FilePath = 0,

        /// <summary>
        /// Indicates location of the file in <see cref="DocumentRepository"/>.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DocumentRepository = 1,
        [System.Runtime.Serialization.EnumMember]
        File = 2,
    }
}
