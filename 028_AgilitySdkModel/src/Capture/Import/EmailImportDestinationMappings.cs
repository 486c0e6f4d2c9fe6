namespace Agility.Sdk.Model.Capture.Import
{
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Common.Validation;
    using Agility.Sdk.Model.Server;
	/// <summary>
	/// Defines a mapping for the email import channel between Exchange and TaldeRo Doc Types/Batch Classes.
	/// Has possible exclusion file types that will not be imported, file types that are allowed to bypass importing exclusions, minimum file size etc.
	/// </summary>
	[DataContract(Name = "EmailImportDestinationMappings", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class EmailImportDestinationMappings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.EmailImportDestinationMappings>
	{
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The bare DataMember attributes in this class use the property name as the wire name and
        /// order members alphabetically. Renaming a property therefore changes the contract.
        /// </summary>
        private short bodyMessageHeader;
        /// <summary>
        /// Gets or sets a bitmask of additional data should be exported to TaldeRo in addition to files attached to the emails in the account.
        /// </summary>
        [DataMember]
        public short BodyMessageHeader //Bit Mask
        {
            get { return this.bodyMessageHeader; }
            set
            {
                this.bodyMessageHeader = value;
                this.OnPropertyChanged("BodyMessageHeader");
            }
        }

        private bool includeMessageAsEMLFile;
        /// <summary>
        /// Gets or sets whether to include email messages as EML files - that would allow viewing the original email in email clients later.
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "property name with EML is fine")]
        public bool IncludeMessageAsEMLFile
        {
            get { return this.includeMessageAsEMLFile; }
            set
            {
                this.includeMessageAsEMLFile = value;
                this.OnPropertyChanged("IncludeMessageAsEMLFile");
            }
        }

        private bool includeMessageAsMSGFile;
        /// <summary>
        /// Gets or sets whether to include email messages as MSG files - that would allow viewing the original Exchange email later.
        /// </summary>
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "property name with MSG is fine")]
        public bool IncludeMessageAsMSGFile
        {
            get { return this.includeMessageAsMSGFile; }
            set
            {
                this.includeMessageAsMSGFile = value;
                this.OnPropertyChanged("IncludeMessageAsMSGFile");
            }
        }

        /// <summary>
        /// Gets or sets the ImportContent.
        /// </summary>
        [DataMember]
        public short ImportContent //Bit Mask
        {
            get { return this.importContent; }
            set
            {
                this.importContent = value;
                this.OnPropertyChanged("ImportContent");
            }
        }
        private short importContent;

        /// <summary>
        /// The extension list is a single string. Its format is neither parsed nor validated in
        /// this class.
        /// </summary>
        private string skipImportExtensions;
        /// <summary>
        /// Gets or sets the SkipImportExtensions.
        /// </summary>
        [DataMember]
        public string SkipImportExtensions
        {
            get { return this.skipImportExtensions; }
            set
            {
                this.skipImportExtensions = value;
                this.OnPropertyChanged("SkipImportExtensions");
            }
        }

        /// <summary>
        /// The threshold is copied unchanged in both directions. Zero and negative values are not
        /// rejected here.
        /// </summary>
        private long skipImportForSizeLessThanBytes;
        /// <summary>
        /// Gets or sets the SkipImportForSizeLessThanBytes.
        /// </summary>
        [DataMember]
        public long SkipImportForSizeLessThanBytes
        {
            get { return this.skipImportForSizeLessThanBytes; }
            set
            {
                this.skipImportForSizeLessThanBytes = value;
                this.OnPropertyChanged("SkipImportForSizeLessThanBytes");
            }
        }

        /// <summary>
        /// Gets or sets the SkipImporting files.
        /// </summary>
        [DataMember]
        public SkipFileInfoCollection SkipImportingFiles { get; set; }

        /// <summary>
        /// Gets or sets the allow import files.
        /// </summary>
        [DataMember]
        public StringCollection AllowImportFiles { get; set; }

		#region IExtensibleDataObject Members

		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible<EmailImportDestinationMappings> Members
		public DalsaTix.Core.Model.Capture.Import.EmailImportDestinationMappings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Capture.Import.EmailImportDestinationMappings coreModelObject = 
				new DalsaTix.Core.Model.Capture.Import.EmailImportDestinationMappings();
				coreModelObject.BodyMessageHeader = this.BodyMessageHeader;
				coreModelObject.IncludeMessageAsEMLFile = this.IncludeMessageAsEMLFile;
				coreModelObject.IncludeMessageAsMSGFile = this.IncludeMessageAsMSGFile;
				coreModelObject.ImportContent = this.ImportContent;
				coreModelObject.SkipImportExtensions = this.SkipImportExtensions;
				coreModelObject.SkipImportForSizeLessThanBytes = this.SkipImportForSizeLessThanBytes;
				// A null SkipImportingFiles adds nothing. Items are appended to the collection the
				// new core object exposes, so that collection must already exist.
				if(this.SkipImportingFiles != null)
				{
					foreach(DalsaTix.Core.Model.Capture.Import.SkipFileInfo item in this.SkipImportingFiles.ConvertToCoreModel())
					{
						coreModelObject.SkipImportingFiles.Add(item);
					}
				}
                // Strings are copied one by one into the core object's existing AllowImportFiles
                // collection. Nothing is deduplicated.
                if(this.AllowImportFiles != null)
                {
                    foreach (string item in this.AllowImportFiles)
                    {
                        coreModelObject.AllowImportFiles.Add(item);
                    }
                }
			return coreModelObject;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.EmailImportDestinationMappings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
			// Scalars go through the setters and raise PropertyChanged. SkipImportingFiles and
			// AllowImportFiles are auto-properties and raise nothing.
			this.BodyMessageHeader = coreModelObject.BodyMessageHeader;
			this.IncludeMessageAsEMLFile = coreModelObject.IncludeMessageAsEMLFile;
			this.IncludeMessageAsMSGFile = coreModelObject.IncludeMessageAsMSGFile;
			this.ImportContent = coreModelObject.ImportContent;
			this.SkipImportExtensions = coreModelObject.SkipImportExtensions;
			this.SkipImportForSizeLessThanBytes = coreModelObject.SkipImportForSizeLessThanBytes;
			// A null collection on the core side leaves this object's SkipImportingFiles as it
			// was.
			if(coreModelObject.SkipImportingFiles != null)
			{
				this.SkipImportingFiles = new SkipFileInfoCollection();
				this.SkipImportingFiles.ConvertFromCoreModel(coreModelObject.SkipImportingFiles);
			}

            // AllowImportFiles is always replaced, so earlier entries are dropped. The core
            // collection must be non-null or the foreach throws.
            this.AllowImportFiles = new StringCollection();
                foreach (string file in coreModelObject.AllowImportFiles)
                {
                    this.AllowImportFiles.Add(file);
                }
		}
		#endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
	}
	
}
