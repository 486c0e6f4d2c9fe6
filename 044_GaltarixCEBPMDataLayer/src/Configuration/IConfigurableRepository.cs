using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
    /// <summary>
    /// Extends repository object with configuration and cloning methods
    /// </summary>
    internal interface IConfigurableRepository : IRepository
    {
        /// <summary>
        /// Gets the last time of repository access
        /// </summary>
        DateTime LastAccessTime { get; }

        /// <summary>
        /// Sets the current session id
        /// </summary>
        /// <param name="sessionId">The session id</param>
        void SetSessionId(string sessionId);

        /// <summary>
        /// Configure the repository
        /// </summary>
        /// <param name="repositoryConfiguration">Repository configuration.</param>
        void Configure(DataLayerRepository repositoryConfiguration);

        /// <summary>
        /// Clones the whole repository instance.
        /// </summary>
        /// <param name="sessionId">New session id</param>
        /// <returns>The configurable repository instance.</returns>
        IConfigurableRepository Clone(string sessionId);
    }
}
