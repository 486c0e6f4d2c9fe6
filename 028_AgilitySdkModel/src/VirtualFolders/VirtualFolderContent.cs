/*
 * Describes one entry in a virtual folder listing and converts it to and from the core content
 * type. Each entry pairs folder identifiers with a document's reference, name and description plus
 * a collection of field values. The flat FolderId and ParentFolderId strings map onto the Id of
 * the core object's nested Subfolder and ParentFolder members. Field values are converted only
 * when there is at least one, so an empty list leaves the target collection untouched.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.VirtualFolders
{
    [DataContract(Name = "VirtualFolderContent", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VirtualFolderContent : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.VirtualFolderContent>
    {
        #region Constructors
        public VirtualFolderContent()
        {
            // This is a constructor-only default; the data contract serializer doesn't run
            // constructors, so a deserialized instance without a Fields element keeps Fields null,
            // which is why ConvertToCoreModel checks for null.
            Fields = new VirtualFolderFieldValueCollection();
        }
        #endregion
        
        #region Properties

        [DataMember(Name = "FolderId", Order = 0, IsRequired = false)]
        public string FolderId { get; set; }

        [DataMember(Name = "FolderName", Order = 1, IsRequired = false)]
        public string FolderName { get; set; }

        [DataMember(Name = "ParentFolderId", Order = 2, IsRequired = false)]
        public string ParentFolderId { get; set; }

        [DataMember(Name = "DocumentReference", Order = 3, IsRequired = false)]
        public string DocumentReference { get; set; }

        [DataMember(Name = "DocumentName", Order = 4, IsRequired = false)]
        public string DocumentName { get; set; }

        [DataMember(Name = "DocumentDescription", Order = 5, IsRequired = false)]
        public string DocumentDescription { get; set; }

        [DataMember(Name = "Fields", Order = 6, IsRequired = false)]
        public VirtualFolderFieldValueCollection Fields { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.VirtualFolders.VirtualFolderContent ConvertToCoreModel()
        {
            // Subfolder and ParentFolder use nested initializers without new, so FolderId is set
            // on the instances the freshly built core object already holds rather than on new
            // ones; a null member there would throw.
            var contentData = new DalsaTix.Core.Model.VirtualFolders.VirtualFolderContent
                                  {
                                      Subfolder = { FolderId = FolderId },
                                      DocumentDescription = DocumentDescription,
                                      DocumentName = DocumentName,
                                      DocumentReference = DocumentReference,
                                      FolderName = FolderName,
                                      ParentFolder = { FolderId = ParentFolderId }
                                  };

            if (Fields != null && Fields.Count > 0)
            {
                // The core object's own Fields collection is passed as the target, so the
                // converted values land in it instead of replacing it.
                Fields.ConvertCollectionToCoreModel(contentData.Fields);
            }

            return contentData;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.VirtualFolderContent coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Subfolder and ParentFolder are read without a null check, so the core object must
            // have both set.
            FolderId = coreModelObject.Subfolder.FolderId;
            DocumentDescription = coreModelObject.DocumentDescription;
            DocumentName = coreModelObject.DocumentName;
            DocumentReference = coreModelObject.DocumentReference;
            FolderName = coreModelObject.FolderName;
            ParentFolderId = coreModelObject.ParentFolder.FolderId;

            if (coreModelObject.Fields != null && coreModelObject.Fields.Count > 0)
            {
                Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }
        }
        #endregion
    }
}
