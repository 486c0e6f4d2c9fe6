namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// How much of an object kind to load with a folder.
    /// </summary>
    public enum LoadPolicy
    {
        /// <summary>Not loaded.</summary>
        None = 0,

        /// <summary>Loaded.</summary>
        Required = 1
    }

    /// <summary>
    /// How much of the documents to load with a folder.
    /// </summary>
    public enum StrictLoadPolicy
    {
        /// <summary>Only what identifies the documents.</summary>
        Minimal = 0,

        /// <summary>The whole documents.</summary>
        Full = 1
    }

    /// <summary>
    /// Which folders of the hierarchy to load with a folder.
    /// </summary>
    public enum HierarchyLoadPolicy
    {
        /// <summary>None but the folder itself.</summary>
        None = 0,

        /// <summary>The whole hierarchy.</summary>
        Full = 1
    }

    /// <summary>
    /// What to load when a folder is opened.
    /// </summary>
    public class FolderLoadOptions
    {
        /// <summary>
        /// Gets options that load only the folders of the hierarchy, without documents, fields or extensions.
        /// </summary>
        public static FolderLoadOptions LoadOnlyDummyHierarchy
        {
            get
            {
                return new FolderLoadOptions
                {
                    LoadDocuments = StrictLoadPolicy.Minimal,
                    LoadFields = LoadPolicy.None,
                    LoadFolderExtensions = LoadPolicy.None,
                    LoadHierarchyFolders = HierarchyLoadPolicy.Full,
                    LoadPlainProperties = LoadPolicy.None
                };
            }
        }

        public StrictLoadPolicy LoadDocuments { get; set; }

        public LoadPolicy LoadFields { get; set; }

        public LoadPolicy LoadFolderExtensions { get; set; }

        public HierarchyLoadPolicy LoadHierarchyFolders { get; set; }

        public LoadPolicy LoadPlainProperties { get; set; }

        /// <summary>
        /// Gets a value indicating whether the documents have to be loaded whole.
        /// </summary>
        internal bool NeedsDocuments
        {
            get { return LoadDocuments == StrictLoadPolicy.Full; }
        }
    }
}
