namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using Cor = DalsaTix.Core.Model.Integration;

    /// <summary>
    /// The Web Services interface for defining a repository folder structure in the Repository Folder connector implementation.
    /// </summary>
    [DataContract(Name = "IntegrationRepositoryFolder", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationRepositoryFolder : IExtensibleDataObject, ICoreModelConvertible<Cor.IntegrationRepositoryFolder>
    {
        #region data
        /// <summary>
        /// Holds unknown members from newer clients so they are written back out unchanged.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        /// <summary>
        /// IntegrationRepositoryFolder Constructor.
        /// </summary>
        public IntegrationRepositoryFolder()
        {
            // Path and ParentFolderId start empty rather than null. Deserialization skips this
            // constructor, so these members arrive as null when the message omits them.
            this.Identity = new IntegrationRepositoryFolderIdentity();
            this.ParentFolderId = string.Empty;
            this.Path = string.Empty;
            // Null means no child list. ConvertToCoreModel then leaves the core child list as its
            // constructor created it.
            this.ChildFolders = null;
        }

        #region properties
        /// <summary>
        /// Gets or sets Identity.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Id", Order = 1, IsRequired = false)]
        public IntegrationRepositoryFolderIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets absolute folder path coherent with OS file system path.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Path", Order = 4, IsRequired = false)]
        public string Path { get; set; }
        /// <summary>
        /// Gets or sets parent folder id, null value for the root folder.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ParentFolderId", Order = 3, IsRequired = false)]
        public string ParentFolderId { get; set; }
        /// <summary>
        /// Gets or sets value indicating if permissions to create the folder.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CanCreateFolder", Order = 6, IsRequired = false)]
        public bool CanCreateFolder { get; set; }
        /// <summary>
        /// Gets or sets list of folders.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ChildFolders", Order = 8, IsRequired = false)]
        public IntegrationRepositoryFolderCollection ChildFolders { get; set; }
        /// <summary>
        /// Gets or sets value indicating if permissions to add new document to the folder.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CanAddDocument", Order = 7, IsRequired = false)]
        public bool CanAddDocument { get; set; }
        /// <summary>
        /// Gets or sets ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region interface methods         
        /// <summary>
        /// Convert from Sdk to Core Access Interface.
        /// </summary>
        /// <returns>Core access.</returns>
        public Cor.IntegrationRepositoryFolder ConvertToCoreModel()
        {
            Cor.IntegrationRepositoryFolder coreModelObject = new Cor.IntegrationRepositoryFolder();

            if (this.Identity != null)
            {
                // With a null Identity, the core folder keeps its default identity.
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            coreModelObject.Path = this.Path;
            coreModelObject.ParentFolderId = this.ParentFolderId;
            coreModelObject.CanAddDocument = this.CanAddDocument;
            coreModelObject.CanCreateFolder = this.CanCreateFolder;

            if (this.ChildFolders != null)
            {
                // Children are appended to the core folder's own list, which must already exist on
                // a new core object.
                foreach (var s in this.ChildFolders.ConvertToCoreModel())
                {
                    coreModelObject.ChildFolders.Add(s);
                }
            }

            return coreModelObject;
        }

        /// <summary>
        /// Convert from Core to Sdk model.
        /// </summary>
        /// <param name="coreModelObject">The Core access object to convert.</param>
        public void ConvertFromCoreModel(Cor.IntegrationRepositoryFolder coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // An existing Identity is reused and changed in place, so any other holder of that
            // reference sees the new values.
            if (this.Identity == null)
            {
                this.Identity = new IntegrationRepositoryFolderIdentity();
            }

            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Path = coreModelObject.Path;
            this.ParentFolderId = coreModelObject.ParentFolderId;
            this.CanAddDocument = coreModelObject.CanAddDocument;
            this.CanCreateFolder = coreModelObject.CanCreateFolder;

            // A null core child list keeps the current SDK ChildFolders. A non-null one replaces
            // it entirely.
            if (coreModelObject.ChildFolders != null)
            {
                this.ChildFolders = new IntegrationRepositoryFolderCollection();
                this.ChildFolders.ConvertFromCoreModel(coreModelObject.ChildFolders);
            }
        }

        #endregion
    }
}
