/*
 * Carries the capture settings and context objects handed to a capture activity under a data
 * contract, and converts them to and from the core model class of the same name.
 * ConvertToCoreModel builds a new core object. Each typed member is converted through its own
 * ConvertToCoreModel, and null maps to null. Document, Folder and SessionInitResult are handed
 * over as the same object references. ConvertFromCoreModel works the other way: it creates a fresh
 * SDK object for each non-null core member and fills it, and it leaves a property untouched when
 * the core member is null. ExtensionData keeps members the serializer does not recognise, so they
 * survive a round trip.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// SessionInitResult is declared as object, so the serializer needs this known type to write
    /// and read a SessionInitResult instance stored there. Any other runtime type placed in that
    /// property would need its own KnownType entry.
    /// </summary>
    [DataContract(Name = "CaptureActivityInitializationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionInitResult))]
    public class CaptureActivityInitializationData : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureActivityInitializationData>, IExtensibleDataObject
    {

        /// <summary>
        /// No DataMember in this class sets Order, so the serializer writes these members in
        /// alphabetical order of their names, not in declaration order. This property is typed as
        /// object and copied by reference in both conversions, so the SDK and core objects share
        /// the same instance afterwards.
        /// </summary>
        [DataMember(Name = "sessionInitResult")]
        public object SessionInitResult
        {
            get;
            set;
        }

        /// <summary>
        /// Converted separately from DocumentTypes. The two collections are never merged or
        /// compared in this class.
        /// </summary>
        [DataMember(Name = "usedDocumentTypes")]
        public DocumentTypeCollection UsedDocumentTypes
        {
            get;
            set;
        }

        [DataMember(Name = "documentTypes")]
        public DocumentTypeCollection DocumentTypes
        {
            get;
            set;
        }

        [DataMember(Name = "documentType")]
        public DocumentType DocumentType
        {
            get;
            set;
        }
        [DataMember(Name = "folderTypes")]
        public FolderTypeCollection FolderTypes
        {
            get;
            set;
        }

        [DataMember(Name = "scanVrsProfiles")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "The name is correct.")]
        public Scanning.ScanVrsProfileCollection ScanVrsProfiles
        {
            get;
            set;
        }

        [DataMember(Name = "separationProfiles")]
        public Separation.SeparationProfileCollection SeparationProfiles
        {
            get;
            set;
        }
        [DataMember(Name = "capturePermissions")]
        public CapturePermissions CapturePermissions
        {
            get;
            set;
        }

        

        [DataMember(Name = "jobActivity")]
        public Activities.JobActivity JobActivity
        {
            get;
            set;
        }

        [DataMember(Name = "document")]
        public object Document
        {
            get;
            set;
        }

        [DataMember(Name = "folder")]
        public object Folder
        {
            get;
            set;
        }

        /// <summary>
        /// A plain bool copied as is. When the member is missing from serialized data it reads as
        /// false, because the serializer does not run a constructor.
        /// </summary>
        [DataMember(Name = "singleDocumentFlag")]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "Property Name is correct.")]
        public bool SingleDocumentFlag
        {
            get;
            set;
        }
        [DataMember(Name = "barcodePatchcodeProfile")]
        public global::Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile BarcodePatchcodeProfile
        {
            get;
            set;
        }


        #region ICoreModelConvertible<CaptureActivityInitializationData> Members

        /// <summary>
        /// Returns a new core object. Each typed member is converted only when non-null, otherwise
        /// the core property gets null. Collection results are cast to the core collection types
        /// that the core properties expect.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureActivityInitializationData ConvertToCoreModel()
        {
            // Document, Folder and SessionInitResult are assigned directly, so later changes to
            // those objects show through both models.
            return new DalsaTix.Core.Model.Capture.CaptureActivityInitializationData
            {
                UsedDocumentTypes = this.UsedDocumentTypes == null ? null : (DalsaTix.Core.Model.Capture.DocumentTypeCollection)this.UsedDocumentTypes.ConvertToCoreModel(),
                DocumentTypes = this.DocumentTypes == null ? null : (DalsaTix.Core.Model.Capture.DocumentTypeCollection)this.DocumentTypes.ConvertToCoreModel(),
                DocumentType = this.DocumentType == null ? null : this.DocumentType.ConvertToCoreModel(),
                FolderTypes = this.FolderTypes == null ? null : (DalsaTix.Core.Model.Capture.FolderTypeCollection)this.FolderTypes.ConvertToCoreModel(),
                ScanVrsProfiles = this.ScanVrsProfiles == null ? null : (DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileCollection)this.ScanVrsProfiles.ConvertToCoreModel(),
                SeparationProfiles = this.SeparationProfiles == null ? null : (DalsaTix.Core.Model.Capture.Separation.SeparationProfileCollection)this.SeparationProfiles.ConvertToCoreModel(),
                BarcodePatchcodeProfile = this.BarcodePatchcodeProfile == null ? null : this.BarcodePatchcodeProfile.ConvertToCoreModel(),
                CapturePermissions = this.CapturePermissions == null ? null : this.CapturePermissions.ConvertToCoreModel(),
                JobActivity = this.JobActivity == null ? null : this.JobActivity.ConvertToCoreModel(),
                Document = this.Document,
                Folder = this.Folder,

                SingleDocumentFlag = this.SingleDocumentFlag,
                SessionInitResult = this.SessionInitResult
            };
        }

        /// <summary>
        /// Fills this instance from a core object. A non-null core member replaces the SDK property
        /// with a newly created object filled from it. A null core member leaves the property as it
        /// was, so on an instance that already holds values, old and new data can mix. For example,
        /// if DocumentType is set and the core DocumentType is null, the old DocumentType stays.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureActivityInitializationData coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The rest of the body runs only for a non-null argument.
            if (coreModelObject != null)
            {
                if (coreModelObject.UsedDocumentTypes != null)
                {
                    // A new collection is created before filling, so core data is never added into
                    // a collection left from an earlier call.
                    UsedDocumentTypes = new Capture.DocumentTypeCollection();
                    UsedDocumentTypes.ConvertFromCoreModel(coreModelObject.UsedDocumentTypes);
                }

                if (coreModelObject.DocumentTypes != null)
                {
                    DocumentTypes = new Capture.DocumentTypeCollection();
                    DocumentTypes.ConvertFromCoreModel(coreModelObject.DocumentTypes);
                }

                if (coreModelObject.DocumentType != null)
                {
                    DocumentType = new Capture.DocumentType();
                    DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
                }

                if (coreModelObject.FolderTypes != null)
                {
                    FolderTypes = new Capture.FolderTypeCollection();
                    FolderTypes.ConvertFromCoreModel(coreModelObject.FolderTypes);
                }

                if (coreModelObject.ScanVrsProfiles != null)
                {
                    ScanVrsProfiles = new Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileCollection();
                    ScanVrsProfiles.ConvertFromCoreModel(coreModelObject.ScanVrsProfiles);
                }


                if (coreModelObject.SeparationProfiles != null)
                {
                    this.SeparationProfiles = new global::Agility.Sdk.Model.Capture.Separation.SeparationProfileCollection();
                    this.SeparationProfiles.ConvertFromCoreModel(coreModelObject.SeparationProfiles);
                }

                if(coreModelObject.BarcodePatchcodeProfile != null)
                {
                    this.BarcodePatchcodeProfile = new Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
                    this.BarcodePatchcodeProfile.ConvertFromCoreModel(coreModelObject.BarcodePatchcodeProfile);
                }

                if (coreModelObject.CapturePermissions != null)
                {
                    this.CapturePermissions = new Capture.CapturePermissions();
                    this.CapturePermissions.ConvertFromCoreModel(coreModelObject.CapturePermissions);
                }

                if (coreModelObject.JobActivity != null)
                {
                    JobActivity = new Sdk.Model.Activities.JobActivity();
                    JobActivity.ConvertFromCoreModel(coreModelObject.JobActivity);
                }

                // Unlike the converted members above, these three object-typed members and the
                // flag are always overwritten, even with null or false.
                this.Document = coreModelObject.Document;
                this.Folder = coreModelObject.Folder;

                this.SingleDocumentFlag = coreModelObject.SingleDocumentFlag;

                this.SessionInitResult = coreModelObject.SessionInitResult;
            }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds data members the serializer read but this contract does not declare, and writes
        /// them back when this object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion
    }
}
