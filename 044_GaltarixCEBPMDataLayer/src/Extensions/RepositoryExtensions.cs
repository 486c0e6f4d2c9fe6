using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Implementation;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// Queries on a repository instance.
    /// </summary>
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Determines whether the repository keeps its data in memory instead of a database.
        /// </summary>
        public static bool IsInMemory(this IRepository repository)
        {
            var implementation = repository as Repository;
            return implementation != null && implementation.InMemory;
        }

        /// <summary>
        /// Determines whether the folder belongs to a repository that keeps its data in memory.
        /// </summary>
        public static bool IsInMemory(this IFolder folder)
        {
            var contextObject = folder as IContextObject;
            return contextObject != null && contextObject.Context.Repository.IsInMemory();
        }

        /// <summary>
        /// Determines whether the document belongs to a repository that keeps its data in memory.
        /// </summary>
        public static bool IsInMemory(this IDocument document)
        {
            return document.GetRepository().IsInMemory();
        }

        /// <summary>
        /// Gets the repository the document was opened from.
        /// </summary>
        public static IRepository GetRepository(this IDocument document)
        {
            var contextObject = document as IContextObject;
            return contextObject != null ? contextObject.Context.Repository : null;
        }
    }
}
