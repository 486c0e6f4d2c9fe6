using System;
using System.Configuration;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Configuration;
using Galtarix.CEBPM.DataLayer.Diagnostics;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.DataLayer.Properties;
using Galtarix.CEBPM.DataLayer.Retry;
using NHibernate;

namespace Galtarix.CEBPM.DataLayer
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Static entry point that reads a repository section from configuration, instantiates the
    /// named repository type and binds it to a session identifier.
    /// </summary>
    public static class RepositoryFactory
    {
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Scope = "member", Target = "Galtarix.CEBPM.DataLayer.RepositoryFactory.#.cctor()", Justification = "Need for logging initialization.")]
        static RepositoryFactory()
        {
            // The static constructor runs once per AppDomain before the first member access, so
            // assembly information is logged and NHibernate logging is wired before any repository
            // is opened.
            Log.LogAssemblyInformation();

            // enable NHibernate logging
            LoggerProvider.SetLoggersFactory(new NHibernateLoggerFactory());
        }

        /// <summary>
        /// Opens a repository based on a configuration file.
        /// </summary>
        /// <param name="repositoryConfigFile">Optional path to the configuration file containing the repository configuration.</param>
        /// <param name="repositoryId">Optional repository identifier.
        /// The identifier is specified in the repositoryId attribute of the repository configuration section.
        /// If null or empty only the first occurrence will be considered.</param>
        /// <param name="sessionId">A session identifier.</param> 
        /// <returns> an instance of the repository initialized as requested in the configuration file </returns>
        /// <exception cref="RepositoryConfigurationException">Configuration errors.</exception>
        public static IRepository OpenRepository(string repositoryConfigFile, string repositoryId, string sessionId)
        {
            // Only the session identifier is mandatory; a null or empty config file path or
            // repository id selects defaults further down.
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "sessionId");
            }

            return OpenRepositoryInternal(repositoryConfigFile, repositoryId, sessionId);
        }

        /// <summary>
        /// Opens a repository configuration instance based on a configuration file.
        /// </summary>
        /// <param name="repositoryConfigFile">Optional path to the configuration file containing the repository configuration.</param>
        /// <param name="repositoryId">Optional repository identifier.
        /// The identifier is specified in the repositoryId attribute of the repository configuration section.
        /// If null or empty only the first occurrence will be considered.</param>
        /// <returns> an instance of the repository configuration section</returns>
        /// <exception cref="RepositoryConfigurationException">Configuration error.</exception>
        internal static DataLayerRepository GetRepositoryConfiguration(string repositoryConfigFile, string repositoryId)
        {
            // This is logged before the file is opened, so a failed configuration load still
            // leaves a trace of which file and id were asked for.
            Log.LogInfo("Open Repository from configuration file: {0}, repositoryId: {1}", repositoryConfigFile, repositoryId);

            var configuration = GetConfiguration(repositoryConfigFile);

            // read the repository configuration section
            var dataLayerConfig = configuration.GetSection("DataLayer") as DataLayerConfiguration;
            // A missing section or an empty collection are treated alike, which also guarantees
            // the First() call below cannot throw on an empty sequence.
            if (dataLayerConfig == null || dataLayerConfig.RepositoryCollection.Count == 0)
            {
                throw new RepositoryConfigurationException(Resources.InvalidRepositoryConfiguration);
            }

            // An empty id takes the first repository in file order, and a given id is compared
            // ordinally and case-sensitively. With duplicate ids, the first match wins.
            var repositoryConfig = string.IsNullOrEmpty(repositoryId)
                    ? dataLayerConfig.RepositoryCollection.First()
                    : dataLayerConfig.RepositoryCollection.FirstOrDefault(repo => string.Equals(repo.Id, repositoryId));

            if (repositoryConfig == null)
            {
                // Only reachable with a non-empty id, because the First() branch either returns an
                // element or has already been ruled out above.
                throw new RepositoryConfigurationException(string.Format(CultureInfo.InvariantCulture, Resources.MissingRepositoryConfigurationSection, repositoryId));
            }

            return repositoryConfig;
        }

        internal static IConfigurableRepository CreateRepository(DataLayerRepository repositoryConfig, string sessionId)
        {
            IConfigurableRepository repository = null;

            // If transient exception occurs while instantiation is being executed - retry that operation, 
            // otherwise throw appropriate exception.

            try
            {
                // Instantiation and Configure run as one retried unit, so a transient fault raised
                // inside Configure re-creates the repository from scratch on the next attempt.
                RetryHandler.Default.RetryPolicy.ExecuteAction(() =>
                {
                    // The previous attempt's repository is disposed before it is replaced.
                    var previousRepository = repository as IDisposable;
                    if (previousRepository != null)
                    {
                        previousRepository.Dispose();
                    }

                    repository = null;
                    // Type.GetType returns null for an unresolvable name rather than throwing, so
                    // a bad type name falls through to the null check after the retry block.
                    Type repositoryType = Type.GetType(repositoryConfig.RepositoryType);
                    if (repositoryType != null)
                    {
                        // Because of the "as" cast, a type that does not implement
                        // IConfigurableRepository also leaves the repository null.
                        repository = Activator.CreateInstance(repositoryType) as IConfigurableRepository;
                    }

                    if (repository != null)
                    {
                        repository.Configure(repositoryConfig);
                    }

                    return repository;
                });
            }
            catch (Exception e)
            {
                // If repository has not been instantiated exception occurred during instantiation
                // then the repository type is invalid, otherwise repository configuration is invalid.
                if (repository == null)
                {
                    // A null repository here means the failure came from Type.GetType or the
                    // constructor, so the error reports the type and drops the inner exception. A
                    // later failure in Configure keeps the exception as the inner cause.
                    throw new RepositoryConfigurationException(Resources.InvalidRepositoryType);
                }

                throw new RepositoryConfigurationException(Resources.InvalidRepositoryConfiguration, e);
            }

            // Covers the non-throwing path where the type could not be resolved or cast.
            if (repository == null)
            {
                throw new RepositoryConfigurationException(Resources.InvalidRepositoryType);
            }

            // The session id is applied after the retry block, so it is set exactly once on the
            // instance that finally succeeded.
            repository.SetSessionId(sessionId);

            return repository;
        }

        private static IRepository OpenRepositoryInternal(string repositoryConfigFile, string repositoryId, string sessionId)
        {
            var repositoryConfig = GetRepositoryConfiguration(repositoryConfigFile, repositoryId);

            return CreateRepository(repositoryConfig, sessionId);
        }

        private static System.Configuration.Configuration GetConfiguration(string repositoryConfigFile)
        {
            // With no path given, the running executable's own configuration file is used.
            if (string.IsNullOrEmpty(repositoryConfigFile))
            {
                // get the default configuration
                return System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }

            // A mapped file is opened as machine-level configuration, so the file is read on its
            // own without the application's own configuration layered over it.
            var fileMap = new ConfigurationFileMap(repositoryConfigFile);
            return System.Configuration.ConfigurationManager.OpenMappedMachineConfiguration(fileMap);
        }

        /// <summary>
        /// This static initializer runs before the static constructor body, so Log is already set
        /// when LogAssemblyInformation is called.
        /// </summary>
        static private readonly Logger Log = Logger.GetAssemblyLogger<Logger>();
    }
}
