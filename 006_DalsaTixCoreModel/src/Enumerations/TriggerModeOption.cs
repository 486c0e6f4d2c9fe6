using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Trigger mode option selected in Real-Time (Local File System) node
    /// </summary>
    [DataContract]
    public enum TriggerModeOption
    {
        /// <summary>
        /// Trigger when all files in the same directory with same base name as the trigger file
        /// </summary>
        [EnumMember]
        FilesInTheSameDirectoryWithTheSameBaseName,

        /// <summary>
        /// Trigger when all files in the same directory as the trigger file
        /// </summary>
        [EnumMember]
        AllFilesInTheSameDirectory,

        /// <summary>
        /// Trigger when all files in the subsidiary folder with the same base name as the trigger file 
        /// </summary>
        [EnumMember]
        AllFilesInTheSubfolderWithTheSameBaseName
    }
}
