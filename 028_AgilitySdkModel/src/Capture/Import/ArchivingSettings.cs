/*
 * Holds the archiving options of a capture import as a data-contract type and copies them to and
 * from the core model's ArchivingSettings. Five plain values are kept: a target folder, a
 * sub-folder and file prefix, and three flags for file, EML and XML output. ConvertToCoreModel
 * builds a fresh core object from the current values, while ConvertFromCoreModel overwrites all of
 * them from a given core object. No state is shared between the two conversions, so they can be
 * called in any order and any number of times.
 */
namespace Agility.Sdk.Model.Capture.Import
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using Model.Interfaces.CoreModelConversion;

	/// <summary>
    /// This class represents the ArchivingSettings
    /// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ArchivingSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ArchivingSettings>
	{
        #region Fields
        /// <summary>
        /// Backing fields for the public properties. The accessors read and write them with no
        /// checks, so every value is stored exactly as given, null strings included.
        /// </summary>
        bool formatAsFile;
        bool formatAsEML;
        bool formatAsXML;
        string archiveFolder;
        string subFolderAndFilePrefix;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ArchivingSettings()
        {
            // A new instance starts with false flags and empty strings instead of null.
            // Data-contract deserialization does not run this constructor, so a member missing
            // from an incoming message leaves its field at the CLR default, which is null for the
            // two strings.
            this.FormatAsFile = false;
            this.SubFolderAndFilePrefix = string.Empty;
            this.ArchiveFolder = string.Empty;
            this.FormatAsXML = false;
            this.FormatAsEML = false;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the ArchiveFolder property
        /// </summary>
        [DataMember(Name = "ArchiveFolder", Order = 1, IsRequired = false)]
        public string ArchiveFolder
        {
            get
            {
                return this.archiveFolder;
            }
            set
            {
                this.archiveFolder = value;
            }
        }

        /// <summary>
        /// Gets or sets the SubFolderAndFilePrefix property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "SubFolder", Justification = "OK")]
        [DataMember(Name = "SubFolderAndFilePrefix", Order = 2, IsRequired = false)]
        public string SubFolderAndFilePrefix
        {
            get
            {
                return this.subFolderAndFilePrefix;
            }
            set
            {
                this.subFolderAndFilePrefix = value;
            }
        }

        /// <summary>
        /// Gets or sets the FormatAsEML property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "EML", Justification = "OK")]
        [DataMember(Name = "FormatAsEML", Order = 3, IsRequired = false)]
        public bool FormatAsEML
        {
            get
            {
                return this.formatAsEML;
            }
            set
            {
                this.formatAsEML = value;
            }
        }

        /// <summary>
        /// Gets or sets the FormatAsFile property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "property name with MSG is fine")]
        [DataMember(Name = "FormatAsFile", Order = 4, IsRequired = false)]
        public bool FormatAsFile
        {
            get
            {
                return this.formatAsFile;
            }
            set
            {
                this.formatAsFile = value;
            }
        }

        /// <summary>
        /// Gets or sets the FormatAsXML property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "OK")]
        [DataMember(Name = "FormatAsXML", Order = 5, IsRequired = false)]
        public bool FormatAsXML
        {
            get
            {
                return this.formatAsXML;
            }
            set
            {
                this.formatAsXML = value;
            }
        }
        #endregion        

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps any members the serializer reads that this contract does not declare, so they are
        /// written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ArchivingSettings> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ArchivingSettings ConvertToCoreModel()
        {
            // Returns a new core object on each call and copies the five values one by one. The
            // current object is only read.
            return new DalsaTix.Core.Model.Capture.Import.ArchivingSettings()
            {
                ArchiveFolder = this.ArchiveFolder,
                FormatAsFile = this.FormatAsFile,
                FormatAsXML = this.FormatAsXML,
                FormatAsEML = this.FormatAsEML,
                SubFolderAndFilePrefix = this.SubFolderAndFilePrefix
            };
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ArchivingSettings coreModelObject)
        {
            // The argument is checked before any property changes, so a rejected call leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // All five properties are overwritten, including with null strings, so no value from
            // before the call survives.
            this.FormatAsEML = coreModelObject.FormatAsEML;
            this.FormatAsFile = coreModelObject.FormatAsFile;
            this.FormatAsXML = coreModelObject.FormatAsXML;
            this.ArchiveFolder = coreModelObject.ArchiveFolder;
            this.SubFolderAndFilePrefix = coreModelObject.SubFolderAndFilePrefix;
        }
        #endregion
    }
}
