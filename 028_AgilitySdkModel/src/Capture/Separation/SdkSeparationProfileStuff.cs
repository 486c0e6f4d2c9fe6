using System;
using System.Collections.Generic;
using Agility.Sdk.Model.Processes;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;

namespace Agility.Sdk.Model.Capture.Separation
{
    #region Separation Profile Associations and SeparationProfileAssociationsCollection

    /// <summary>
    /// Represents the contents of associations for document classifications, 
    /// folders and processes with a particular Separation profile
    /// </summary>
    [DataContract(Name = "SeparationProfileAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfileAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Separation.SeparationProfileAssociations>
    {
        #region Constructor
        /// <summary>
        /// default constructor
        /// </summary>
        public SeparationProfileAssociations()
        {
            // Created here so ConvertFromCoreModel can fill it on code-built instances. A
            // deserialized instance without the element holds null here, and ConvertFromCoreModel
            // then fails when the core collection is non-null.
            AssociatedProcesses = new ProcessIdentityCollection();
        }
        #endregion

        #region Public Properties
        
        /// <summary>
        /// This class does not implement INotifyPropertyChanged, so replacing this collection
        /// notifies nobody.
        /// </summary>
        [DataMember(IsRequired = false, Name = "AssociatedProcesses", Order = 0)]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Holds members this contract version does not know, so they are written back on the next
        /// send.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Convert to Core Model 
        /// </summary>
        /// <returns>Null</returns>
        public DalsaTix.Core.Model.Capture.Separation.SeparationProfileAssociations ConvertToCoreModel()
        {
            return null;
        }


        /// <summary>
        /// Copy the values from the core object to this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Separation.SeparationProfileAssociations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core collection leaves the current contents untouched instead of clearing
            // them.
            if (coreModelObject.AssociatedProcesses != null)
            {
                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
        }
        #endregion
    }
    #endregion

    #region SeparationProfileSummaryandSeparationProfileSummaryCollection

    /// <summary>
    /// Object representing Separation profile.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct the Spelling", Justification = "This name should be required")]
    [DataContract(Name = "SeparationProfileSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfileSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Separation.SeparationProfileSummary>
    {
        #region Private Variables
        /// <summary>
        /// Identity and Description raise PropertyChanged. PermissionType is an auto-property and
        /// raises nothing when set.
        /// </summary>
        private SeparationProfileIdentity identity;
        private string description;
        #endregion

        #region Constructor
        /// <summary>
        /// default constructor
        /// </summary>
        public SeparationProfileSummary()
        {
            Identity = new SeparationProfileIdentity();
            // Description starts empty rather than null for code-built instances only.
            // Deserialization skips this constructor.
            Description = string.Empty;
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties
        /// <summary>
        /// Identity of the Separation profile.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public SeparationProfileIdentity Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
                OnPropertyChanged("Identity");
            }
        }
        /// <summary>
        /// Description of the Separation profile.
        /// </summary>
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Permission type
        /// </summary>
        [DataMember(Name = "PermissionType", Order = 2, IsRequired = false)]
        public short PermissionType { get; set; }

        /// <summary>
        /// Object data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the check and the call on one delegate, even if handlers change
            // on another thread.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Convert the instance of this class to core model object instance.
        /// </summary>
        /// <returns>The core model object.</returns>
        public DalsaTix.Core.Model.Capture.Separation.SeparationProfileSummary ConvertToCoreModel()
        {
            // Identity must be non-null, because the initializer calls
            // Identity.ConvertToCoreModel() without a guard. PermissionType is a plain numeric
            // cast, so any short is accepted whether or not the enum names it.
            return new DalsaTix.Core.Model.Capture.Separation.SeparationProfileSummary()
            {
                Identity = this.Identity.ConvertToCoreModel(),
                Description = this.Description,
                PermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.PermissionType
            };
        }

        /// <summary>
        /// Copy the values from the core object to this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Separation.SeparationProfileSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing Identity instance instead of assigning a new one. No Identity
            // change is raised, and handlers on that instance keep working.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Description = coreModelObject.Description;
            // Casting the enum back to short keeps only the low 16 bits. If the enum's underlying
            // type is int, a value of 70000 would come back as 4464 (70000 - 65536).
            this.PermissionType = (short)coreModelObject.PermissionType;
        }
        #endregion
    }

    /// <summary>
    /// Collection that contains the Separation profile objects
    /// </summary>
    [CollectionDataContract(Name = "SeparationProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfileSummaryCollection : BaseCollection<SeparationProfileSummary, DalsaTix.Core.Model.Capture.Separation.SeparationProfileSummary>
    {
    }

    #endregion

    #region Class DocumentSeparationSettings
    /// <summary>
    /// Contains all the settings for document separation
    /// </summary>
    [DataContract(Name = "DocumentSeparationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSeparationSettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Separation.DocumentSeparationSettings>
    {
        #region Private Variables
        /// <summary>
        /// Field order here does not matter. Wire order comes from the DataMember Order values,
        /// which start at 1 in this class.
        /// </summary>
        short documentSeparation;
        bool barcodeSeparation;
        short patchCodeType;
        short startNewDocumentWhen;
        bool patchCodeSeparation;
        bool barcodeChecksum;
        string valueStartText;
        bool valueStartTextUsesRegularExpression;
        bool useBarcodeValueForDocumentType;
        bool deletePatchCodeSeparatorSheet;
        int sheetsPerDocument;
        bool deleteBarCodeSeparatorSheet;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentSeparationSettings()
        {
            // Both collections exist on code-built instances so ConvertFromCoreModel can add to
            // them. A deserialized instance lacking either element holds null there.
            // ConvertToCoreModel skips a null collection, but ConvertFromCoreModel needs both to
            // be non-null.
            BarcodeTypes = new BarcodeTypeCollection();
            PatchcodeTypes = new BarcodeTypeCollection();
            // The default of one sheet applies to code-built instances only. A message without
            // SheetsPerDocument deserializes to 0, not 1, because constructors are skipped. No
            // range is enforced, so 0 or a negative count is stored and passed to the core model
            // unchanged.
            SheetsPerDocument = 1;     
        }
        #endregion
   
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        #region Public Properties
        /// <summary>
        /// Gets or sets the document separation.
        /// </summary>
        /// <value>The document separation.</value>
        [DataMember(Name = "DocumentSeparation", IsRequired = false, Order = 1)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public short DocumentSeparation
        {
            get
            {
                return documentSeparation;
            }
            set
            {
                documentSeparation = value;
                // Every setter in this class raises PropertyChanged on each assignment, even when
                // the value is unchanged.
                OnPropertyChanged("DocumentSeparation");
            }
        }

        /// <summary>
        /// Gets or sets the barcode types.
        /// </summary>
        /// <value>The barcode types.</value>
        [DataMember(Name = "BarcodeTypes", IsRequired = false, Order = 2)]
        public BarcodeTypeCollection BarcodeTypes
        {
            // BarcodeTypes and PatchcodeTypes are auto-properties. Replacing either collection
            // raises no PropertyChanged, unlike the scalar settings.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the patch code.
        /// </summary>
        /// <value>The type of the patch code.</value>
        [DataMember(Name = "PatchCodeType", IsRequired = false, Order = 3)]
        public short PatchCodeType
        {
            get
            {
                return patchCodeType;
            }
            set
            {
                patchCodeType = value;
                OnPropertyChanged("PatchCodeType");
            }
        }

        /// <summary>
        /// Gets or sets the start new document when.
        /// </summary>
        /// <value>The start new document when.</value>
        [DataMember(Name = "StartNewDocumentWhen", IsRequired = false, Order = 4)]
        public short StartNewDocumentWhen
        {
            get
            {
                return startNewDocumentWhen;
            }
            set
            {
                startNewDocumentWhen = value;
                OnPropertyChanged("StartNewDocumentWhen");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [barcode separation].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [barcode separation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "BarcodeSeparation", IsRequired = false, Order = 5)]
        public bool BarcodeSeparation
        {
            get
            {
                return barcodeSeparation;
            }
            set
            {
                barcodeSeparation = value;
                OnPropertyChanged("BarcodeSeparation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [patch code separation].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [patch code separation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "PatchCodeSeparation", IsRequired = false, Order = 6)]
        public bool PatchCodeSeparation
        {
            get
            {
                return patchCodeSeparation;
            }
            set
            {
                patchCodeSeparation = value;
                OnPropertyChanged("PatchCodeSeparation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [barcode checksum].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [barcode checksum]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "BarcodeChecksum", IsRequired = false, Order = 7)]
        public bool BarcodeChecksum
        {
            get
            {
                return barcodeChecksum;
            }
            set
            {
                barcodeChecksum = value;
                OnPropertyChanged("BarcodeChecksum");
            }
        }

        /// <summary>
        /// Gets or sets the value start text.
        /// </summary>
        /// <value>The value start text.</value>
        [DataMember(Name = "ValueStartText", IsRequired = false, Order = 8)]
        public string ValueStartText
        {
            get
            {
                return valueStartText;
            }
            set
            {
                valueStartText = value;
                OnPropertyChanged("ValueStartText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [value start text uses regular expression].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [value start text uses regular expression]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ValueStartTextUsesRegularExpression", IsRequired = false, Order = 9)]
        public bool ValueStartTextUsesRegularExpression
        {
            get
            {
                return valueStartTextUsesRegularExpression;
            }
            set
            {
                valueStartTextUsesRegularExpression = value;
                OnPropertyChanged("ValueStartTextUsesRegularExpression");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use barcode value for document type].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use barcode value for document type]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseBarcodeValueForDocumentType", IsRequired = false, Order = 10)]
        public bool UseBarcodeValueForDocumentType
        {
            get
            {
                return useBarcodeValueForDocumentType;
            }
            set
            {
                useBarcodeValueForDocumentType = value;
               OnPropertyChanged("UseBarcodeValueForDocumentType");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete patch code separator sheet].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delete patch code separator sheet]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DeletePatchCodeSeparatorSheet", IsRequired = false, Order = 11)]
        public bool DeletePatchCodeSeparatorSheet
        {
            get
            {
                return deletePatchCodeSeparatorSheet;
            }
            set
            {
                deletePatchCodeSeparatorSheet = value;
                OnPropertyChanged("DeletePatchCodeSeparatorSheet");
            }
        }

        /// <summary>
        /// Gets or sets the sheets per document.
        /// </summary>
        /// <value>The sheets per document.</value>
        [DataMember(Name = "SheetsPerDocument", IsRequired = false, Order = 12)]
        public int SheetsPerDocument
        {
            get
            {
                return sheetsPerDocument;
            }
            set
            {
                sheetsPerDocument = value;
                OnPropertyChanged("SheetsPerDocument");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete bar code separator sheet].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delete bar code separator sheet]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DeleteBarCodeSeparatorSheet", IsRequired = false, Order = 13)]
        public bool DeleteBarCodeSeparatorSheet
        {
            get
            {
                return deleteBarCodeSeparatorSheet;
            }
            set
            {
                deleteBarCodeSeparatorSheet = value;
                OnPropertyChanged("DeleteBarCodeSeparatorSheet");
            }
        }
        /// <summary>
        /// Gets or sets the patchcode types.
        /// </summary>
        /// <value>The barcode types.</value>
        [DataMember(Name = "PatchcodeTypes", IsRequired = false, Order = 14)]
        public BarcodeTypeCollection PatchcodeTypes
        {
            // Order 14 places this after every other member on the wire, not next to BarcodeTypes.
            // Changing it changes the element order clients expect.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert to Core Model 
        /// </summary>
        /// <returns>Core object with associated in it</returns>
        public DalsaTix.Core.Model.Capture.Separation.DocumentSeparationSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Separation.DocumentSeparationSettings result = new DalsaTix.Core.Model.Capture.Separation.DocumentSeparationSettings();

            // Short-to-enum casts do no range check. A value with no named member is carried into
            // the core model unchanged.
            result.DocumentSeparation = (DalsaTix.Core.Model.Enumerations.CaptureDocumentSeparation)this.DocumentSeparation;
            // Skipped when null, so a deserialized instance without BarcodeTypes converts to a
            // core object whose list holds nothing from here. The core object's own collection
            // must already exist for AddRange.
            if (BarcodeTypes != null)
            {
                result.BarcodeTypes.AddRange(BarcodeTypes);
            }
            result.PatchCodeType = (DalsaTix.Core.Model.Enumerations.CapturePatchCodeType)this.PatchCodeType;
            if (this.PatchcodeTypes !=null)
            {
                result.PatchcodeTypes.AddRange(this.PatchcodeTypes);
            }
            result.StartNewDocumentWhen = (DalsaTix.Core.Model.Enumerations.CaptureBarcodeSeparationCreate)this.StartNewDocumentWhen;
            result.BarcodeSeparation = this.BarcodeSeparation;
            result.PatchCodeSeparation = this.PatchCodeSeparation;
            result.BarcodeChecksum = this.BarcodeChecksum;
            result.ValueStartText = this.ValueStartText;
            result.ValueStartTextUsesRegularExpression = this.ValueStartTextUsesRegularExpression;
            result.UseBarcodeValueForDocumentType = this.UseBarcodeValueForDocumentType;
            result.DeletePatchCodeSeparatorSheet = this.DeletePatchCodeSeparatorSheet;
            result.SheetsPerDocument = this.SheetsPerDocument;
            result.DeleteBarCodeSeparatorSheet = this.DeleteBarCodeSeparatorSheet;
            return result;
        }

        /// <summary>
        /// Copy the values from the core object to this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Separation.DocumentSeparationSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each scalar setting below raises one PropertyChanged, in the order assigned.
            this.DocumentSeparation = (short)coreModelObject.DocumentSeparation;
            // A null core list leaves this instance's collection as it was rather than clearing
            // it.
            if (coreModelObject.BarcodeTypes != null)
            {
                // Requires this.BarcodeTypes to be non-null, as the constructor leaves it. A
                // deserialized instance without the element throws NullReferenceException on this
                // call.
                this.BarcodeTypes.AddRange(coreModelObject.BarcodeTypes);
            }
            this.PatchCodeType = (short)coreModelObject.PatchCodeType;
            if (coreModelObject.PatchcodeTypes != null)
            {
                // Same precondition as above for this.PatchcodeTypes.
                this.PatchcodeTypes.AddRange(coreModelObject.PatchcodeTypes);
            }
            this.StartNewDocumentWhen = (short)coreModelObject.StartNewDocumentWhen;
            this.BarcodeSeparation = coreModelObject.BarcodeSeparation;
            this.PatchCodeSeparation = coreModelObject.PatchCodeSeparation;
            this.BarcodeChecksum = coreModelObject.BarcodeChecksum;
            this.ValueStartText = coreModelObject.ValueStartText;
            this.ValueStartTextUsesRegularExpression = coreModelObject.ValueStartTextUsesRegularExpression;
            this.UseBarcodeValueForDocumentType = coreModelObject.UseBarcodeValueForDocumentType;
            this.DeletePatchCodeSeparatorSheet = coreModelObject.DeletePatchCodeSeparatorSheet;
            this.SheetsPerDocument = coreModelObject.SheetsPerDocument;
            this.DeleteBarCodeSeparatorSheet = coreModelObject.DeleteBarCodeSeparatorSheet;
        }
        #endregion

        #region Events

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the invocation on the same delegate
            // instance.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion
    }

    #endregion

    #region Class FolderSeparationSettings
    /// <summary>
    /// Contains all the settings for folder separation
    /// </summary>
    [DataContract(Name = "FolderSeparationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderSeparationSettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Separation.FolderSeparationSettings>
    {
        #region Private Variables
        /// <summary>
        /// This class mirrors DocumentSeparationSettings, with a folder name in place of a document
        /// type. It has no SheetsPerDocument, and PatchcodeTypes sits at Order 13.
        /// </summary>
        short folderSeparation;
        short patchCodeType;
        short createNewFolderWhen;
        bool barcodeSeparation;
        bool patchCodeSeparation;
        bool barcodeChecksum;
        string valueStartText;
        bool valueStartTextUsesRegularExpression;
        bool useBarcodeValueForFolderName;
        bool deletePatchCodeSeparatorSheet;
        bool deleteBarCodeSeparatorSheet;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public FolderSeparationSettings()
        {
            // There is no SheetsPerDocument default here. The scalar settings start at their
            // language defaults: 0, false and null.
            BarcodeTypes = new BarcodeTypeCollection();
            PatchcodeTypes = new BarcodeTypeCollection();
        }
        #endregion

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties
        /// <summary>
        /// Gets or sets the folder separation.
        /// </summary>
        /// <value>The folder separation.</value>
        [DataMember(Name = "FolderSeparation", IsRequired = false, Order = 1)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public short FolderSeparation
        {
            get
            {
                return folderSeparation;
            }
            set
            {
                folderSeparation = value;
                OnPropertyChanged("FolderSeparation");
            }
        }

        /// <summary>
        /// Gets or sets the barcode types.
        /// </summary>
        /// <value>The barcode types.</value>
        [DataMember(Name = "BarcodeTypes", IsRequired = false, Order = 2)]
        public BarcodeTypeCollection BarcodeTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the patch code.
        /// </summary>
        /// <value>The type of the patch code.</value>
        [DataMember(Name = "PatchCodeType", IsRequired = false, Order = 3)]
        public short PatchCodeType
        {
            get
            {
                return patchCodeType;
            }
            set
            {
                patchCodeType = value;
                OnPropertyChanged("PatchCodeType");
            }
        }

        /// <summary>
        /// Gets or sets the create new folder when.
        /// </summary>
        /// <value>The create new folder when.</value>
        [DataMember(Name = "CreateNewFolderWhen", IsRequired = false, Order = 4)]
        public short CreateNewFolderWhen
        {
            get
            {
                return createNewFolderWhen;
            }
            set
            {
                createNewFolderWhen = value;
                OnPropertyChanged("CreateNewFolderWhen");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [barcode separation].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [barcode separation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "BarcodeSeparation", IsRequired = false, Order = 5)]
        public bool BarcodeSeparation
        {
            get
            {
                return barcodeSeparation;
            }
            set
            {
                barcodeSeparation = value;
                OnPropertyChanged("BarcodeSeparation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [patch code separation].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [patch code separation]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "PatchCodeSeparation", IsRequired = false, Order = 6)]
        public bool PatchCodeSeparation
        {
            get
            {
                return patchCodeSeparation;
            }
            set
            {
                patchCodeSeparation = value;
                OnPropertyChanged("PatchCodeSeparation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [barcode checksum].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [barcode checksum]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "BarcodeChecksum", IsRequired = false, Order = 7)]
        public bool BarcodeChecksum
        {
            get
            {
                return barcodeChecksum;
            }
            set
            {
                barcodeChecksum = value;
                OnPropertyChanged("BarcodeChecksum");
            }
        }

        /// <summary>
        /// Gets or sets the value start text.
        /// </summary>
        /// <value>The value start text.</value>
        [DataMember(Name = "ValueStartText", IsRequired = false, Order = 8)]
        public string ValueStartText
        {
            get
            {
                return valueStartText;
            }
            set
            {
                valueStartText = value;
                OnPropertyChanged("ValueStartText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [value start text uses regular expression].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [value start text uses regular expression]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ValueStartTextUsesRegularExpression", IsRequired = false, Order = 9)]
        public bool ValueStartTextUsesRegularExpression
        {
            get
            {
                return valueStartTextUsesRegularExpression;
            }
            set
            {
                valueStartTextUsesRegularExpression = value;
                OnPropertyChanged("ValueStartTextUsesRegularExpression");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use barcode value for folder name].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use barcode value for folder name]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseBarcodeValueForFolderName", IsRequired = false, Order = 10)]
        public bool UseBarcodeValueForFolderName
        {
            get
            {
                return useBarcodeValueForFolderName;
            }
            set
            {
                useBarcodeValueForFolderName = value;
                OnPropertyChanged("UseBarcodeValueForFolderName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete patch code separator sheet].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delete patch code separator sheet]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DeletePatchCodeSeparatorSheet", IsRequired = false, Order = 11)]
        public bool DeletePatchCodeSeparatorSheet
        {
            get
            {
                return deletePatchCodeSeparatorSheet;
            }
            set
            {
                deletePatchCodeSeparatorSheet = value;
                OnPropertyChanged("DeletePatchCodeSeparatorSheet");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete bar code separator sheet].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delete bar code separator sheet]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "DeleteBarCodeSeparatorSheet", IsRequired = false, Order = 12)]
        public bool DeleteBarCodeSeparatorSheet
        {
            get
            {
                return deleteBarCodeSeparatorSheet;
            }
            set
            {
                deleteBarCodeSeparatorSheet = value;
                OnPropertyChanged("DeleteBarCodeSeparatorSheet");
            }
        }
        /// <summary>
        /// Gets or sets the patchcode types.
        /// </summary>
        /// <value>The barcode types.</value>
        [DataMember(Name = "PatchcodeTypes", IsRequired = false, Order = 13)]
        public BarcodeTypeCollection PatchcodeTypes
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert to Core Model 
        /// </summary>
        /// <returns>Core object with associated in it</returns>
        public DalsaTix.Core.Model.Capture.Separation.FolderSeparationSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Separation.FolderSeparationSettings result = new DalsaTix.Core.Model.Capture.Separation.FolderSeparationSettings();

            // The short is cast to CaptureFolderSeparation with no range check.
            result.FolderSeparation = (DalsaTix.Core.Model.Enumerations.CaptureFolderSeparation)this.FolderSeparation;
            // Null collections are skipped, so the new core object's lists get nothing from here.
            if (this.BarcodeTypes != null)
            {
                result.BarcodeTypes.AddRange(this.BarcodeTypes);
            }
            result.PatchCodeType = (DalsaTix.Core.Model.Enumerations.CapturePatchCodeType)this.PatchCodeType;
            if (this.PatchcodeTypes != null)
            {
                result.PatchcodeTypes.AddRange(this.PatchcodeTypes);
            }
            // Uses the same CaptureBarcodeSeparationCreate enum as StartNewDocumentWhen does in
            // DocumentSeparationSettings.
            result.CreateNewFolderWhen = (DalsaTix.Core.Model.Enumerations.CaptureBarcodeSeparationCreate)this.CreateNewFolderWhen;
            result.BarcodeSeparation = this.BarcodeSeparation;
            result.PatchCodeSeparation = this.PatchCodeSeparation;
            result.BarcodeChecksum = this.BarcodeChecksum;
            result.ValueStartText = this.ValueStartText;
            result.ValueStartTextUsesRegularExpression = this.ValueStartTextUsesRegularExpression;
            result.UseBarcodeValueForFolderName = this.UseBarcodeValueForFolderName;
            result.DeletePatchCodeSeparatorSheet = this.DeletePatchCodeSeparatorSheet;
            result.DeleteBarCodeSeparatorSheet = this.DeleteBarCodeSeparatorSheet;
            return result;
        }

        /// <summary>
        /// Copy the values from the core object to this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Separation.FolderSeparationSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each scalar setting below raises one PropertyChanged, in the order assigned.
            this.FolderSeparation = (short)coreModelObject.FolderSeparation;
            if (coreModelObject.BarcodeTypes != null)
            {
                // Requires this.BarcodeTypes to be non-null, as the constructor sets it. A
                // deserialized instance without the element throws NullReferenceException on this
                // call.
                this.BarcodeTypes.AddRange(coreModelObject.BarcodeTypes);
            }
            this.PatchCodeType = (short)coreModelObject.PatchCodeType;
            if (coreModelObject.PatchcodeTypes != null)
            {
                // Same precondition as above for this.PatchcodeTypes.
                this.PatchcodeTypes.AddRange(coreModelObject.PatchcodeTypes);
            }
            // Narrowing the enum to short keeps only the low 16 bits of the value.
            this.CreateNewFolderWhen = (short)coreModelObject.CreateNewFolderWhen;
            this.BarcodeSeparation = coreModelObject.BarcodeSeparation;
            this.PatchCodeSeparation = coreModelObject.PatchCodeSeparation;
            this.BarcodeChecksum = coreModelObject.BarcodeChecksum;
            this.ValueStartText = coreModelObject.ValueStartText;
            this.ValueStartTextUsesRegularExpression = coreModelObject.ValueStartTextUsesRegularExpression;
            this.UseBarcodeValueForFolderName = coreModelObject.UseBarcodeValueForFolderName;
            this.DeletePatchCodeSeparatorSheet = coreModelObject.DeletePatchCodeSeparatorSheet;
            this.DeleteBarCodeSeparatorSheet = coreModelObject.DeleteBarCodeSeparatorSheet;
        }
        #endregion

        #region Events

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the invocation on the same delegate
            // instance.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion
    }
    #endregion
}
