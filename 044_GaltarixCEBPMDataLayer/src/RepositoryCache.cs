/*
 * Keeps two name-keyed maps, one of loaded configurations and one of live repository instances.
 * ConfigureRepository loads a configuration, builds a repository and stores both.
 * OpenConfiguredRepository first trims the cache, then finds the shared instance or rebuilds it
 * from the stored configuration, and returns a clone bound to the caller's session. CleanCache
 * runs only when the instance count exceeds CoreCacheSize, and then disposes entries idle longer
 * than KeepAliveTimeout; Sync guards both settings and the lookup, create and clone sequence.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Configuration;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer
{
  /// <summary>
  /// Provides cache of data layer repositories
  /// </summary>
  public static class RepositoryCache
  {
    #region members

    private static readonly Logger Log = Logger.GetAssemblyLogger<Logger>();
    private static readonly object Sync = new object();
    /// <summary>
    /// Outlives evicted instances, so a repository removed by CleanCache can be rebuilt by name on
    /// the next open.
    /// </summary>
    private static readonly ConcurrentDictionary<string, DataLayerRepository> Configurations = new ConcurrentDictionary<string, DataLayerRepository>();
    /// <summary>
    /// Besides configured names, this can hold entries under random GUID keys (instances displaced
    /// by reconfiguration); those count toward CoreCacheSize and leave only through CleanCache.
    /// </summary>
    private static readonly ConcurrentDictionary<string, IConfigurableRepository> Repositories = new ConcurrentDictionary<string, IConfigurableRepository>();

    private static int _coreRepositoriesCount = 10;
    private static TimeSpan _keepAliveTimeout = TimeSpan.FromMinutes(15);

    #endregion

    #region api

    public static int CoreCacheSize
    {
      get
      {
        lock (Sync)
        {
          return _coreRepositoriesCount;
        }
      }
      set
      {
        // Zero is accepted; with zero, every open scans for expired entries as soon as any
        // repository is cached.
        if (value < 0)
        {
          throw new ArgumentException(Resources.CoreCacheSizeShouldBePositive, "value");
        }

        Log.LogInfo("New value for CoreCacheSize: {0}", value);
        lock (Sync)
        {
          _coreRepositoriesCount = value;
        }
      }
    }

    public static TimeSpan KeepAliveTimeout
    {
      get
      {
        lock (Sync)
        {
          return _keepAliveTimeout;
        }
      }
      set
      {
        // Zero is accepted; then every cached repository counts as expired once its last access is
        // in the past.
        if (value.CompareTo(TimeSpan.Zero) < 0)
        {
          throw new ArgumentException(Resources.KeepAliveTimeoutShouldBePositive, "value");
        }

        Log.LogInfo("New value for KeepAliveTimeout: {0}", value);
        lock (Sync)
        {
          _keepAliveTimeout = value;
        }
      }
    }

    public static bool IsRepositoryConfigured(string repositoryName)
    {
      using (var methodScope = Log.StartNewActivity("Checking whether repository: {0} configured or not", repositoryName))
      {
        if (String.IsNullOrEmpty(repositoryName))
        {
          throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "repositoryName");
        }

        // Only the configuration map is checked, so a name stays configured even after its
        // instance has been evicted.
        var result = Configurations.ContainsKey(repositoryName);
        return result;
      }
    }

    public static void ConfigureRepository(string repositoryName, string repositoryConfigFile, string repositoryId)
    {
      using (var methodScope = Log.StartNewActivity("Configuring repository with name: {0} from {1}, {2}", repositoryName, repositoryConfigFile, repositoryId))
      {
        if (String.IsNullOrEmpty(repositoryName))
        {
          throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "repositoryName");
        }

        // The configuration is loaded and the repository built before the cache is touched, so a
        // failure here leaves existing entries unchanged.
        var repoConfig = RepositoryFactory.GetRepositoryConfiguration(repositoryConfigFile, repositoryId);
        // This shared instance is created with an empty session id; sessions get their own clones
        // later.
        var initializedRepository = RepositoryFactory.CreateRepository(repoConfig, String.Empty);
        Repositories.AddOrUpdate(
          repositoryName,
          _ =>
            {
              Log.LogInfo("Add newly created repository to the cache.");
              return initializedRepository;
            },
          (_, previousRepository) =>
            {
              Log.LogInfo("Repository with specified name exists in the cache. Replace it with newly created one.");
              // The behavior is a little bit safe -- repository guaranteed to be still in Repositories until its expiration
              Repositories[Guid.NewGuid().ToString()] = previousRepository;
              return initializedRepository;
            });
        // Replacing the configuration makes any later rebuild after eviction use the new settings.
        Configurations[repositoryName] = repoConfig;
      }
    }

    /// <summary>
    /// Opens repository based on previous configuration.
    /// </summary>
    /// <param name="repositoryName">Name of the repository from a configuration.</param>
    /// <param name="sessionId">The user identifier as a session.</param>
    /// <returns>Instance of the component for processing requests.</returns>
    /// <exception cref="DataLayerException">Something went wrong.</exception>
    /// <exception cref="RepositoryConfigurationException">The repository is not configured.</exception>
    /// <exception cref="DatabaseAccessException">The connection to the data base failed.</exception>
    public static IRepository OpenConfiguredRepository(string repositoryName, string sessionId)
    {
      if (String.IsNullOrEmpty(sessionId))
      {
        throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "sessionId");
      }

      using (var methodScope = Log.StartNewActivity("Opening repository with name: {0}", repositoryName))
      {
        if (String.IsNullOrEmpty(repositoryName))
        {
          throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "repositoryName");
        }

        // Cleaning runs before the lookup, so an expired instance for this very name can be
        // disposed here and then rebuilt from Configurations below.
        CleanCache();
        lock (Sync)
        {
          IConfigurableRepository getSharedRepository;
          if (!Repositories.TryGetValue(repositoryName, out getSharedRepository))
          {
            Log.LogInfo("Repository is not found in the cache. Trying to find cached configuration...");
            DataLayerRepository repoConfig;
            if (!Configurations.TryGetValue(repositoryName, out repoConfig))
            {
              throw new RepositoryConfigurationException(String.Format(CultureInfo.InvariantCulture, Resources.RepositoryIsNotConfigured, repositoryName));
            }

            // Monitor locks are re-entrant, so taking Sync again on the same thread does not
            // block.
            lock (Sync)
            {
              Log.LogInfo("We have repository configuration, trying to create a new one...");
              // Unlike ConfigureRepository, the rebuilt shared instance is created with the
              // caller's session id.
              getSharedRepository = Repositories.GetOrAdd(repositoryName, _ => RepositoryFactory.CreateRepository(repoConfig, sessionId));
            }
          }

          // The cached instance stays shared; each caller receives its own clone for sessionId.
          var repository = getSharedRepository.Clone(sessionId);
          return repository;
        }
      }
    }

    #endregion

    private static void CleanCache()
    {
      var currentCount = Repositories.Count;
      // With the default of 10, an eleventh cached entry triggers a scan. Only expired entries are
      // removed, so the count can remain above the limit.
      if (currentCount > CoreCacheSize)
      {
        using (var methodScope = Log.StartNewActivity("Cleaning repository cache. Current open repositories count: {0}", currentCount))
        {
          var expiredRepositories = new List<string>();
          foreach (var repository in Repositories)
          {
            // Example: with the 15-minute default, a repository last accessed 16 minutes ago is
            // collected and one accessed 14 minutes ago is kept.
            if (DateTime.Now - repository.Value.LastAccessTime > KeepAliveTimeout)
            {
              expiredRepositories.Add(repository.Key);
            }
          }

          Log.LogInfo("Found {0} expired repositories.", expiredRepositories.Count);
          foreach (var key in expiredRepositories)
          {
            IConfigurableRepository expiredRepository;
            lock (Sync)
            {
              // If another caller already removed this key, TryRemove fails and the instance is
              // not disposed twice.
              if (Repositories.TryRemove(key, out expiredRepository))
              {
                expiredRepository.Dispose();
              }
            }
          }
        }
      }
    }
  }
}
