namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the delete item types.
    /// </summary>
    public enum DeleteItemType
    {
        /// <summary>
        /// Denotes job
        /// </summary>
        Job,

        /// <summary>
        /// Denotes a business rule
        /// </summary>
        BusinessRule,

        /// <summary>
        /// Denotes a business process
        /// </summary>
        BusinessProcess,

        /// <summary>
        /// Denotes a business Form
        /// </summary>
        Form,

        /// <summary>
        /// Denotes an internal user
        /// </summary>
        InternalUser,

        /// <summary>
        /// Denotes an external user
        /// </summary>
        ExternalUser,

        /// <summary>
        /// Denotes a classification group
        /// </summary>
        ClassificationGroup,

        /// <summary>
        /// Denotes a extraction group
        /// </summary>
        ExtractionGroup,

        /// <summary>
        /// Denotes a document
        /// </summary>
        Document,

        /// <summary>
        /// Denotes an audit
        /// </summary>
        Audit,

        /// <summary>
        /// Denotes a skin
        /// </summary>
        Skin,

        /// <summary>
        /// Denotes a Empty folder
        /// </summary>
        EmptyFolders,

        /// <summary>
        /// Denotes a folder type
        /// </summary>
        FolderType,

        /// <summary>
        /// Denotes a document activity variant
        /// </summary>
        DocumentActivityVariant,

        /// <summary>
        /// Denotes a data model
        /// </summary>
        DataModel,

        /// <summary>
        /// Denotes a deployment package
        /// </summary>
        Package,

        /// <summary>
        /// Denotes a test suite
        /// </summary>
        TestSuite,

        /// <summary>
        /// Denotes a quick application
        /// </summary>
        QuickApp,
        DeleteDocumentsByBatch,
        DocumentTypes,
    }
}
