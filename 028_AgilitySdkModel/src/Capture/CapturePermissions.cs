/*
 * Carries the capture permission switches as independent boolean flags under a data contract, and
 * copies them to and from the core permission class. A flag defaults to false both on a new
 * instance and when its member is absent from serialized data. Both conversion methods are plain
 * property-by-property copies, with no validation or dependencies between flags. Several
 * properties map to core members whose names differ, so adding a flag means updating its
 * DataMember, ConvertToCoreModel and ConvertFromCoreModel together.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "CapturePermissions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CapturePermissions : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.CapturePermissions>,
                                            IExtensibleDataObject
    {
        /// <summary>
        /// Sets nothing, so the flags start at the bool default of false.
        /// </summary>
        public CapturePermissions()
        {
        }

        /// <summary>
        /// The DataMember names are the wire names and are case sensitive. Most are camel case, but
        /// some, such as PreserveOcrDataAccess and RejectPagesAccess, start with a capital letter.
        /// Renaming either the wire name or the Order alters the serialized contract.
        /// </summary>
        [DataMember(Name = "addFolderAccess", Order = 1, IsRequired = false)]
        public bool AddFolderAccess { get; set; }

        [DataMember(Name = "annotations", Order = 2, IsRequired = false)]
        public bool Annotations { get; set; }

        [DataMember(Name = "batchEditingOperationsAccess", Order = 3, IsRequired = false)]
        public bool BatchEditingOperationsAccess { get; set; }

        [DataMember(Name = "changeDocumentsAccess", Order = 4, IsRequired = false)]
        public bool ChangeDocumentsAccess { get; set; }

        [DataMember(Name = "deleteDocuments", Order = 5, IsRequired = false)]
        public bool DeleteDocuments { get; set; }


        [DataMember(Name = "deleteFolders", Order = 6, IsRequired = false)]
        public bool DeleteFolders { get; set; }
        
        [DataMember(Name = "deletePages", Order = 7, IsRequired = false)]
        public bool DeletePages { get; set; }


        [DataMember(Name = "onlineLearning", Order = 8, IsRequired = false)]
        public bool OnlineLearning { get; set; }


        [DataMember(Name = "overrideProblems", Order = 9, IsRequired = false)]
        public bool OverrideProblems { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember(Name = "PreserveOcrDataAccess", Order = 10, IsRequired = false)]
        public bool PreserveOcrDataAccess { get; set; }
        
        [DataMember(Name = "rejectDocuments", Order = 11, IsRequired = false)]
        public bool RejectDocuments { get; set; }

        [DataMember(Name = "RejectPagesAccess", Order = 12, IsRequired = false)]
        public bool RejectPagesAccess { get; set; }

        [DataMember(Name = "RotatePagesAccess", Order = 13, IsRequired = false)]
        public bool RotatePagesAccess { get; set; }

        /// <summary>
        /// The property is ScanVrsProfilesAccess, but the wire name is scanVrsProfileAccess,
        /// without the plural s.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        [DataMember(Name = "scanVrsProfileAccess", Order = 14, IsRequired = false)]
        public bool ScanVrsProfilesAccess { get; set; }

        [DataMember(Name = "separationProfileAccess", Order = 15, IsRequired = false)]
        public bool SeparationProfileAccess { get; set; }


        [DataMember(Name = "splitDocumentAccess", Order = 16, IsRequired = false)]
        public bool SplitDocumentAccess { get; set; }

        [DataMember(Name = "splitOnBackPageAccess", Order = 17, IsRequired = false)]
        public bool SplitOnBackPageAccess { get; set; }

        /// <summary>
        /// Both the wire name createDocumentAndPages and the core name CreateDocumentAndPagesAccess
        /// differ from this property's name. The conversion methods map them explicitly.
        /// </summary>
        [DataMember(Name = "createDocumentAndPages", Order = 18, IsRequired = false)]
        public bool CreateDocumentsAndPages { get; set; }

        /// <summary>
        /// Maps to the core property ModifyDocumentAccess in both conversions.
        /// </summary>
        [DataMember(Name = "modifyDocument", Order = 19, IsRequired = false)]
        public bool ModifyDocument { get; set; }

        /// <summary>
        /// Maps to the core property ConfirmFieldsAccess in both conversions.
        /// </summary>
        [DataMember(Name = "confirmFields", Order = 20, IsRequired = false)]
        public bool ConfirmFields { get; set; }

        [DataMember(Name = "mergeDocuments", Order = 21, IsRequired = false)]
        public bool MergeDocuments { get; set; }

        /// <summary>
        /// MaskAndRedactImages and WebCaptureMaskAndRedactImages are separate flags and are copied
        /// independently; neither implies the other here.
        /// </summary>
        [DataMember(Name = "MaskAndRedactImages", Order = 22, IsRequired = false)]
        public bool MaskAndRedactImages { get; set; }

        [DataMember(Name = "WebCaptureMaskAndRedactImages", Order = 23, IsRequired = false)]
        public bool WebCaptureMaskAndRedactImages { get; set; }

        #region ICoreModelConvertible<CapturePermissions> Members

        /// <summary>
        /// Builds a new core object with each copied flag taken from this instance. The initializer
        /// order does not matter, because each assignment touches a different property.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CapturePermissions ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.CapturePermissions
            {
                Annotations = Annotations,
                BatchEditingOperationsAccess = BatchEditingOperationsAccess,
                ChangeDocumentsAccess = ChangeDocumentsAccess,
                DeleteDocuments = DeleteDocuments,
                DeleteFolders = DeleteFolders,
                DeletePages = DeletePages,
                SplitOnBackPageAccess = SplitOnBackPageAccess,
                OnlineLearning = OnlineLearning,
                OverrideProblems = OverrideProblems,
                RejectDocuments = RejectDocuments,
                AddFolderAccess = AddFolderAccess, 
                SplitDocumentAccess = SplitDocumentAccess,
                SeparationProfileAccess = SeparationProfileAccess,
                ScanVrsProfilesAccess = ScanVrsProfilesAccess,
                RejectPagesAccess=RejectPagesAccess,
                RotatePagesAccess = RotatePagesAccess,
                CreateDocumentAndPagesAccess = CreateDocumentsAndPages,
                ModifyDocumentAccess = ModifyDocument,
                ConfirmFieldsAccess = ConfirmFields,
                MergeDocuments = MergeDocuments,
                MaskAndRedactImages = MaskAndRedactImages,
                WebCaptureMaskAndRedactImages = WebCaptureMaskAndRedactImages
            };
        }

        /// <summary>
        /// Overwrites each copied flag on this instance from the core object, so nothing is merged.
        /// For example, a flag that is true here becomes false when the core value is false.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CapturePermissions coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Annotations = coreModelObject.Annotations;
            BatchEditingOperationsAccess = coreModelObject.BatchEditingOperationsAccess;
            ChangeDocumentsAccess = coreModelObject.ChangeDocumentsAccess;
            DeleteDocuments = coreModelObject.DeleteDocuments;
            DeleteFolders = coreModelObject.DeleteFolders;
            DeletePages = coreModelObject.DeletePages;
            SplitOnBackPageAccess = coreModelObject.SplitOnBackPageAccess;
            OnlineLearning = coreModelObject.OnlineLearning;
            OverrideProblems = coreModelObject.OverrideProblems;
            RejectDocuments = coreModelObject.RejectDocuments;
            AddFolderAccess = coreModelObject.AddFolderAccess;
            SplitDocumentAccess = coreModelObject.SplitDocumentAccess;
            ScanVrsProfilesAccess = coreModelObject.ScanVrsProfilesAccess;
            SeparationProfileAccess = coreModelObject.SeparationProfileAccess;
            RejectPagesAccess = coreModelObject.RejectPagesAccess;
            RotatePagesAccess = coreModelObject.RotatePagesAccess;
            CreateDocumentsAndPages = coreModelObject.CreateDocumentAndPagesAccess;
            ModifyDocument = coreModelObject.ModifyDocumentAccess;
            ConfirmFields = coreModelObject.ConfirmFieldsAccess;
            MergeDocuments = coreModelObject.MergeDocuments;
            MaskAndRedactImages = coreModelObject.MaskAndRedactImages;
            WebCaptureMaskAndRedactImages = coreModelObject.WebCaptureMaskAndRedactImages;
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Stores members the serializer read but this contract does not declare, and writes them
        /// back on serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
