using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Configuration;
using Galtarix.CEBPM.DataLayer.Implementation;

namespace Galtarix.CEBPM.DataLayer.Extensions.InMemory
{
    /// <summary>
    /// Use this class to create repository based on datalayer in memory.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Create repository based on datalayer in memory.
        /// Use this method only for unit tests!!!
        /// </summary>
        /// <returns>Repository to work with in memory datalayer.</returns>
        public static IRepository CreateRepository()
        {
            // InMemory is set so the factory builds the repository without a real data store;
            // RepositoryType names the Repository implementation by full type name.
            var config = new DataLayerRepository
            {
                Id = "InMemory",
                InMemory = true,
                RepositoryType = typeof(Repository).FullName
            };
            // The second argument is passed as the literal "no"; its meaning is defined by
            // RepositoryFactory.
            return RepositoryFactory.CreateRepository(config, "no");
        }
    }
}
