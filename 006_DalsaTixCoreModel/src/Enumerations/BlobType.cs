namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Blob Type.
    /// </summary>
    [DataContract]
    public enum BlobType
    {
        /// <summary>
        /// TrainingSet.
        /// </summary>
        [EnumMember]
        TrainingSet,

        /// <summary>
        /// ProjectFolder.
        /// </summary>
        [EnumMember]
        ProjectFolder,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ProjectFile,
        [EnumMember]
        Trainingsets,
        [EnumMember]
        Project,
    }
}
