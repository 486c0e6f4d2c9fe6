/*
 * Holds settings for polling a watched folder. These cover subfolder traversal and depth, file and
 * trigger masks, trigger-file handling and renaming, detection mode, and content flags. It is
 * registered as the base for cloud file import settings, so that subclass round-trips through both
 * XML and data-contract serializers where this type is declared.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    [XmlInclude(typeof(CloudFileImportSourceSettings))]
    [KnownType(typeof(CloudFileImportSourceSettings))]
    public class FileSourceSettings : PassiveImportSourceSettings
    {
        public FileSourceSettings()
        {
            // Defaults the depth limit to 1 for objects created with new. Data-contract
            // deserialization does not run this constructor.
            MaximumSubfolderLevelToPoll = 1;
        }

        [DataMember]
        public string WatchedFolder { get; set; }

        [DataMember]
        public bool ProcessSubfolders { get; set; }

        [DataMember]
        public bool IncludeWatchedFolder { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        public bool SubfolderAsSeparateDocument { get; set; }

        [DataMember]
        public string TriggerMask { get; set; }

        [DataMember]
        public string FileExtensionMask { get; set; }

        [DataMember]
        public string TriggerFileExtensionRename { get; set; }

        /// <summary>
        /// Stored as a plain int with no unit conversion here.
        /// </summary>
        [DataMember]
        public int FileNotModifiedSinceTime { get; set; }

        /// <summary>
        /// The trigger-file options are short codes whose values are interpreted elsewhere.
        /// </summary>
        [DataMember]
        public short TriggerFileHandling { get; set; }

        [DataMember]
        public short TriggerFileMode { get; set; }

        [DataMember]
        public short FileDetectionMode { get; set; }

        [DataMember]
        public bool ImportTriggerFile { get; set; }

        [DataMember]
        public bool ImportXmlAsBinaryContent { get; set; }

        [DataMember]
        public bool TreatEmailBodyAsAttachment { get; set; }

        [DataMember]
        public bool KeepFolderTreeAfterImportingFiles { get; set; }

        /// <summary>
        /// Works with ProcessSubfolders above; this class does not enforce any range on it.
        /// </summary>
        [DataMember]
        public int MaximumSubfolderLevelToPoll { get; set; }
    }
}
