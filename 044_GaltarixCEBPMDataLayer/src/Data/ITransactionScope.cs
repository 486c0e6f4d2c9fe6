using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// Transaction scope
    /// Hibernate session
    /// </summary>
    internal interface ITransactionScope
    {
        /// <summary>
        /// RepositoryDao instance
        /// </summary>
        IRepositoryDao RepositoryDao { get; }

        /// <summary>
        /// RepositoryObjectDao instance
        /// </summary>
        IRepositoryObjectDao RepositoryObjectDao { get; }

        /// <summary>
        /// DocumentDao instance
        /// </summary>
        IDocumentDao DocumentDao { get; }

        /// <summary>
        /// FolderDao instance
        /// </summary>
        IFolderDao FolderDao { get; }

        /// <summary>
        /// FileDao instance
        /// </summary>
        IFileDao FileDao { get; }

        /// <summary>
        /// PageDao instance
        /// </summary>
        IPageDao PageDao { get; }

        /// <summary>
        /// Folder search dao
        /// </summary>
        ISearchDao<FolderEntity> FolderSearchDao { get; }

        /// <summary>
        /// Document search dao
        /// </summary>
        ISearchDao<DocumentEntity> DocumentSearchDao { get; }

        /// <summary>
        /// Schema
        /// </summary>
        string Schema { get; }
    }
}
