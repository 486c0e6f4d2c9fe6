/*
 * Holds the settings of an import source that watches a folder and converts them to and from the
 * core model's FileSourceSettings. Most properties keep a backing field and pass their own name to
 * OnPropertyChanged on every assignment; KeepFolderTreeAfterImportingFiles and
 * MaximumSubfolderLevelToPoll are auto-properties and report nothing. Conversion to core lets the
 * PassiveImportSourceSettings conversion handle a new core object first, then copies credentials,
 * polling and file settings onto it. Conversion from core runs the base conversion first and then
 * assigns the file settings back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreImport = DalsaTix.Core.Model.Capture.Import;

namespace Agility.Sdk.Model.Capture.Import
{
    /// <summary>
    /// These attributes let both the XML and the data-contract serializers accept the cloud file
    /// subclass wherever this type is declared.
    /// </summary>
    [XmlInclude(typeof(CloudFileImportSourceSettings))]
    [KnownType(typeof(CloudFileImportSourceSettings))]
    [DataContract(Name = "FileSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FileSourceSettings : PassiveImportSourceSettings, INotifyPropertyChanged, ICoreModelConvertible<CoreImport.ImportSourceSettings>
    {
        /// <summary>
        /// Backing fields for the notifying properties below; the conversion methods reach them
        /// through the properties, except at one place where a field is read directly.
        /// </summary>
        private string watchedFolder;
        private bool processSubfolders;
        private bool includeWatchedFolder;
        private string triggerMask;
        private string fileExtensionMask;
        private string triggerFileExtensionRename;
        private int fileNotModifiedSinceTime;
        /// <summary>
        /// These three modes are plain short codes with no range check here; conversion copies them
        /// to and from the core object as they are.
        /// </summary>
        private short triggerFileHandling;
        private short triggerFileMode;
        private short fileDetectionMode;
        private bool importTriggerFile;
        private bool subFolderAsSeparateDocument;
        private bool importXmlAsBinaryContent;

        private bool treatEmailBodyAsAttachment;
        /// <summary>
        /// Initializes a new instance of the FileSourceSettings class
        /// </summary>
        public FileSourceSettings()
        {
            // DataContractSerializer does not run constructors, so this default of 1 applies to
            // objects built in code or by serializers that do call the constructor; otherwise a
            // payload without this member leaves it at 0.
            this.MaximumSubfolderLevelToPoll = 1;
        }

        /// <summary>
        /// Gets or sets the Watched Directory
        /// </summary>
        [DataMember]
        public string WatchedFolder
        {
            get
            {
                return this.watchedFolder;
            }

            // There is no equality check, so assigning the current value again still raises a
            // notification; the same holds for every setter below that calls OnPropertyChanged.
            set
            {
                this.watchedFolder = value;
                // The name is a string literal, so renaming the property without changing this
                // text leaves listeners waiting on the old name.
                this.OnPropertyChanged("WatchedFolder");
            }
        }

        /// <summary>
        /// Gets or sets whether to Process Subfolders
        /// </summary>
        [DataMember]
        public bool ProcessSubfolders
        {
            get
            {
                return this.processSubfolders;
            }

            set
            {
                this.processSubfolders = value;
                this.OnPropertyChanged("ProcessSubfolders");
            }
        }

        /// <summary>
        /// Gets or sets whether to Include Watched Folder
        /// </summary>
        [DataMember]
        public bool IncludeWatchedFolder
        {
            get
            {
                return this.includeWatchedFolder;
            }

            set
            {
                this.includeWatchedFolder = value;
                this.OnPropertyChanged("IncludeWatchedFolder");
            }
        }

        /// <summary>
        /// Gets or sets the Trigger Mask for Import Files
        /// </summary>
        [DataMember]
        public string TriggerMask
        {
            get
            {
                return this.triggerMask;
            }

            set
            {
                this.triggerMask = value;
                this.OnPropertyChanged("TriggerMask");
            }
        }

        /// <summary>
        /// Gets or sets the File Extension Mask
        /// </summary>
        [DataMember]
        public string FileExtensionMask
        {
            get
            {
                return this.fileExtensionMask;
            }

            set
            {
                this.fileExtensionMask = value;
                this.OnPropertyChanged("FileExtensionMask");
            }
        }

        /// <summary>
        /// Gets or sets the Trigger File Extension Rename
        /// </summary>
        [DataMember]
        public string TriggerFileExtensionRename
        {
            get
            {
                return this.triggerFileExtensionRename;
            }

            set
            {
                this.triggerFileExtensionRename = value;
                this.OnPropertyChanged("TriggerFileExtensionRename");
            }
        }

        /// <summary>
        /// Gets or sets the File Not Modified Since Time
        /// </summary>
        [DataMember]
        public int FileNotModifiedSinceTime
        {
            get
            {
                return this.fileNotModifiedSinceTime;
            }

            set
            {
                this.fileNotModifiedSinceTime = value;
                this.OnPropertyChanged("FileNotModifiedSinceTime");
            }
        }

        /// <summary>
        /// Gets or sets the trigger File Handling
        /// </summary>
        [DataMember]
        public short TriggerFileHandling
        {
            get
            {
                return this.triggerFileHandling;
            }

            set
            {
                this.triggerFileHandling = value;
                this.OnPropertyChanged("TriggerFileHandling");
            }
        }

        /// <summary>
        /// Gets or sets the File Handling Mode
        /// </summary>
        [DataMember]
        public short TriggerFileMode
        {
            get
            {
                return this.triggerFileMode;
            }

            set
            {
                this.triggerFileMode = value;
                this.OnPropertyChanged("TriggerFileMode");
            }
        }

        /// <summary>
        /// Gets or sets the file detection mode
        /// </summary>
        [DataMember]
        public short FileDetectionMode
        {
            get
            {
                return this.fileDetectionMode;
            }

            set
            {
                this.fileDetectionMode = value;
                this.OnPropertyChanged("FileDetectionMode");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to Import Trigger File
        /// </summary>
        [DataMember]
        public bool ImportTriggerFile
        {
            get
            {
                return this.importTriggerFile;
            }

            set
            {
                this.importTriggerFile = value;
                this.OnPropertyChanged("ImportTriggerFile");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to consider subfolder as separate document to import or part
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember]
        public bool SubfolderAsSeparateDocument
        {
            get
            {
                return this.subFolderAsSeparateDocument;
            }

            set
            {
                this.subFolderAsSeparateDocument = value;
                this.OnPropertyChanged("SubfolderAsSeparateDocument");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to Import Xml Files As Binary Content
        /// </summary>
        [DataMember]
        public bool ImportXmlAsBinaryContent
        {
            get
            {
                return this.importXmlAsBinaryContent;
            }

            set
            {
                this.importXmlAsBinaryContent = value;
                this.OnPropertyChanged("ImportXmlAsBinaryContent");
            }
        }

        /// <summary>
        /// Unlike the members above, this has no summary, but it is serialized and notifies in the
        /// same way.
        /// </summary>
        [DataMember]
        public bool TreatEmailBodyAsAttachment
        {
            get
            {
                return this.treatEmailBodyAsAttachment;
            }

            set
            {
                this.treatEmailBodyAsAttachment = value;
                this.OnPropertyChanged("TreatEmailBodyAsAttachment");
            }
        }

        /// <summary>
        /// This auto-property and the one below raise no change notification, so bound listeners
        /// are not told when they are set, including during ConvertFromCoreModel.
        /// </summary>
        [DataMember]
        public bool KeepFolderTreeAfterImportingFiles { get; set; }

        /// <summary>
        /// The constructor sets this to 1; conversion in both directions copies it straight
        /// through, including 0 or negative values.
        /// </summary>
        [DataMember]
        public int MaximumSubfolderLevelToPoll { get; set; }

        /// <summary>
        /// The new core object goes to the overload below, which is chosen over any inherited
        /// overload because it is declared in this class and accepts the argument.
        /// </summary>
        public override CoreImport.ImportSourceSettings ConvertToCoreModel()
        {
            CoreImport.FileSourceSettings coreFormatterObject = new CoreImport.FileSourceSettings();
            coreFormatterObject = (CoreImport.FileSourceSettings)this.ConvertToCoreModel(coreFormatterObject);

            return coreFormatterObject;
        }

        public CoreImport.ImportSourceSettings ConvertToCoreModel(CoreImport.ImportSourceSettings coreModelImportSourceObject)
        {
            // The base conversion receives the new object first, and its result is cast back; a
            // result that is not a core FileSourceSettings would throw here.
            CoreImport.FileSourceSettings coreObject = (CoreImport.FileSourceSettings)base.ConvertToCoreModel(coreModelImportSourceObject);

            // The credential and polling members are declared on a base class but are copied here
            // as well, so the core object carries them even if the base conversion does not.
            coreObject.UserName = this.UserName;
            coreObject.Password = this.Password;
            coreObject.PollCycleInSeconds = this.PollCycleInSeconds;
            coreObject.UserNameSecret = this.UserNameSecret;
            coreObject.PasswordSecret = this.PasswordSecret;
            // The enum is converted through its integer value, so the SDK and core
            // CredentialStorageType must keep matching numbers; for example, SDK value 2 becomes
            // whichever core member is numbered 2.
            coreObject.CredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)(int)this.CredentialStorageType;
            coreObject.PasswordChanged = this.PasswordChanged;
            coreObject.FileExtensionMask = this.FileExtensionMask;
            coreObject.TriggerMask = this.TriggerMask;
            coreObject.FileDetectionMode = this.FileDetectionMode;
            coreObject.FileNotModifiedSinceTime = this.FileNotModifiedSinceTime;
            coreObject.TriggerFileExtensionRename = this.TriggerFileExtensionRename;
            coreObject.ImportTriggerFile = this.ImportTriggerFile;
            coreObject.IncludeWatchedFolder = this.IncludeWatchedFolder;
            coreObject.ProcessSubfolders = this.ProcessSubfolders;
            coreObject.SubfolderAsSeparateDocument = this.SubfolderAsSeparateDocument;
            coreObject.TriggerFileHandling = this.TriggerFileHandling;
            coreObject.TriggerFileMode = this.TriggerFileMode;
            coreObject.WatchedFolder = this.WatchedFolder;
            // This reads the backing field rather than the property; both hold the same value,
            // since the property getter returns the field directly.
            coreObject.ImportXmlAsBinaryContent = this.importXmlAsBinaryContent;
            coreObject.TreatEmailBodyAsAttachment = this.TreatEmailBodyAsAttachment;
            coreObject.KeepFolderTreeAfterImportingFiles = this.KeepFolderTreeAfterImportingFiles;
            coreObject.MaximumSubfolderLevelToPoll = this.MaximumSubfolderLevelToPoll;
            // NormalizeImages is inherited and is copied last, after all file-specific values.
            coreObject.NormalizeImages = this.NormalizeImages;

            return coreObject;
        }

        /// <summary>
        /// The reverse of the copy above: it fills this object from a core FileSourceSettings and
        /// raises a notification for each notifying property it assigns.
        /// </summary>
        public override void ConvertFromCoreModel(CoreImport.ImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The cast is done before the base conversion runs, so a core object of another
            // settings type throws InvalidCastException before anything on this object changes.
            CoreImport.FileSourceSettings coreObject = (CoreImport.FileSourceSettings)coreModelObject;
            // Convert
            base.ConvertFromCoreModel(coreModelObject);
            // The base conversion has already run on the same core object; credentials, poll cycle
            // and credential storage type are not assigned here, so after this method they hold
            // whatever the base conversion left.
            this.FileExtensionMask = coreObject.FileExtensionMask;
            this.TriggerMask = coreObject.TriggerMask;
            this.FileDetectionMode = coreObject.FileDetectionMode;
            this.FileNotModifiedSinceTime = coreObject.FileNotModifiedSinceTime;
            this.TriggerFileExtensionRename = coreObject.TriggerFileExtensionRename;
            this.ImportTriggerFile = coreObject.ImportTriggerFile;
            this.IncludeWatchedFolder = coreObject.IncludeWatchedFolder;
            this.ProcessSubfolders = coreObject.ProcessSubfolders;
            this.SubfolderAsSeparateDocument = coreObject.SubfolderAsSeparateDocument;
            this.TriggerFileHandling = coreObject.TriggerFileHandling;
            this.TriggerFileMode = coreObject.TriggerFileMode;
            this.WatchedFolder = coreObject.WatchedFolder;
            this.TriggerFileExtensionRename = coreObject.TriggerFileExtensionRename;
            this.TriggerMask = coreObject.TriggerMask;
            this.ImportXmlAsBinaryContent = coreObject.ImportXmlAsBinaryContent;
            this.TreatEmailBodyAsAttachment = coreObject.TreatEmailBodyAsAttachment;
            // These two assignments go through auto-properties, so unlike the lines above they
            // raise no notification.
            this.KeepFolderTreeAfterImportingFiles = coreObject.KeepFolderTreeAfterImportingFiles;
            this.MaximumSubfolderLevelToPoll = coreObject.MaximumSubfolderLevelToPoll;
            // NormalizeImages is restored last, which matches the order of the copy to core.
            this.NormalizeImages = coreObject.NormalizeImages;

        }

    }
}
