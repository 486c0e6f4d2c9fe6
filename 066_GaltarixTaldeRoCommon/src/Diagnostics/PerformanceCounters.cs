using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;

namespace Galtarix.TaldeRo.Common.Diagnostics
{
  /// <summary>
  /// Represents the performance counters of the core worker and the export service.
  /// </summary>
  public static class PerformanceCounters
  {
    #region Constants

    /// <summary>
    /// Constant for the performance logging application setting
    /// </summary>
    private const string PerformanceLoggingAppSetting = "PerformanceLoggingEnabled";

    /// <summary>
    /// Constant for the hypen
    /// </summary>
    private const string Hyphen = "-";

    /// <summary>
    /// Constant for open parenthesis
    /// </summary>
    private const string OpenParenthesis = "(";

    /// <summary>
    /// Constant for close parenthesis
    /// </summary>
    private const string CloseParenthesis = ")";

    /// <summary>
    /// Constant to indicate the name of the Log
    /// </summary>
    private const string KTALoggerName = "KTALog";

    /// <summary>
    /// Constant to indicate the name of the space
    /// </summary>
    private const string Space = " ";

    #endregion Constants

    /// <summary>
    /// Specifies which performance counters to install.
    /// </summary>
    [Flags]
    public enum PerformanceCounterInstallTypes
    {
      /// <summary>
      /// Install no performance counters.
      /// </summary>
      None = 0x0,

      /// <summary>
      /// Install core worker performance counters.
      /// </summary>
      CoreWorker = 0x1,

      /// <summary>
      /// Install export service performance counters.
      /// </summary>
      ExportService = 0x2,

      // Names the installer uses: the same flags, and the capture and mobility service counters.
      Core = CoreWorker,
      Export = ExportService,
      Both = CoreWorker | ExportService,
      CaptureAndMobilityService = 0x4
    }

    /// <summary>
    /// Get the KTA Log is configured. 
    /// </summary>
    private static bool IsKTALogConfigured
    {
      get
      {
        // Both checks are needed: a missing listener named by the constant makes the indexer
        // return null, and logging then counts as disabled even when the setting is true.
        return Trace.Listeners != null && Trace.Listeners[KTALoggerName] != null;
      }
    }

    /// <summary>Retrieves a particular string resource.</summary>
    /// <param name="resourceName">Name of the resource.</param>
    /// <returns>The string value of the resource.</returns>
    public static string GetPerformanceString(EnumStrings.PerformanceCounterString resourceName)
    {
      // Looks the enum member up by its name, so renaming a member without renaming its resource
      // key makes this return null, and a null category or counter name then fails at creation.
      return PerformanceCounterResources.ResourceManager.GetString(resourceName.ToString(), CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Installs the performance counters. NOTE - Won't update counters if they are already installed.
    /// Please uninstall first.
    /// </summary>
    /// <param name="counterInstallType">The performance counter type being installed.</param>
    /// <param name="isMultitenant">Is this for the multitenant version.</param>
    /// <param name="isIntegrationServer">Is this for the IntegrationServer version.</param>
    public static void InstallPerformanceCounters(PerformanceCounterInstallTypes counterInstallType, bool isMultitenant, bool isIntegrationServer)
    {
      // Flags are tested separately, so CoreWorker | ExportService installs both groups; None
      // installs nothing.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.CoreWorker))
      {
        InstallCoreWorkerCounters(isMultitenant);
      }

      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.ExportService))
      {
        if (isMultitenant)
        {
          // Multitenant export installs only the locked activities counter in a MultiInstance
          // category and never creates the child export process category.
          InstallExportServiceCountersForOpmt();
        }
        else if (isIntegrationServer)
        {
          // Integration Server gets the export counters without the locked activities counter, in
          // a SingleInstance category, plus the child export process category.
          InstallExportServiceCountersForIntegrationServer();
        }
        else
        {
          // The standard install puts both the locked activities counter and the export counters
          // into one SingleInstance category.
          InstallExportServiceCounters();
        }
      }
    }

    /// <summary>
    /// Installs the performance counters for the Azure Worker Role. NOTE - Won't update counters if they are already installed.
    /// Please uninstall first.
    /// </summary>
    /// <param name="counterInstallType">The performance counter type being installed.</param>
    public static void InstallPerformanceCountersForAzureWorkerRole(PerformanceCounterInstallTypes counterInstallType)
    {
      // The Worker Role always installs the core worker counters with multitenant help text and
      // MultiInstance locked activities; an ExportService flag is ignored here.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.CoreWorker))
      {
        InstallCoreWorkerCounters(true);
      }
    }

    /// <summary>
    /// Installs the performance counters for the Azure Web Role. NOTE - Won't update counters if they are already installed.
    /// Please uninstall first.
    /// </summary>
    /// <param name="counterInstallType">The performance counter type being installed.</param>
    public static void InstallPerformanceCountersForAzureWebRole(PerformanceCounterInstallTypes counterInstallType)
    {
      // Web Role is only writing KTA Asynchronous Operations\Locked Activities - KTA.Workfow
      InstallCoreWorkerLockedActivitiesCounter(true);

      // The Web Role creates the export category with the locked activities counter alone; because
      // creation is skipped when the category already exists, a category created here keeps that
      // single counter even when a fuller install runs later.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.ExportService))
      {
        // Check to see if category exists if not than create it.
        if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService)))
        {
          // Create the collection object and initialize it.
          var countersKta = new CounterCreationDataCollection();

          // Install only the necessary counters, the rest are installed/uninstalled by the Azure Worker Role
          InstallExportServiceLockedAutoActivitiesCounter(countersKta);

          // Create the KTA Export Service category.
          PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService),
            GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceDescription),
            PerformanceCounterCategoryType.MultiInstance,
            countersKta);
        }
      }
    }

    /// <summary>Uninstalls the performance counters.</summary>
    /// <param name="counterInstallType">The performance counter type being uninstalled.</param>
    public static void UninstallPerformanceCounters(PerformanceCounterInstallTypes counterInstallType)
    {
      // Each category is deleted only if present, so uninstalling again, or uninstalling a group
      // that was never installed, is harmless.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.CoreWorker))
      {
        UninstallCoreWorkerCounters();
      }

      // Deletes both the export category and the child export category, matching what the standard
      // and Integration Server installs create.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.ExportService))
      {
        UninstallExportServiceCounters();
      }
    }

    /// <summary> Uninstalls performance counters from previous versions that don't exist in the
    /// current release.</summary>
    /// <param name="counterInstallType">The performance counter type being uninstalled.</param>
    public static void UninstallPerformanceCountersBefore81(PerformanceCounterInstallTypes counterInstallType)
    {
      // Removes categories that use the old resource names, which are separate categories from the
      // current ones and stay behind unless deleted here.
      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.CoreWorker))
      {
        UninstallCoreWorkerCountersBefore81();
      }

      if (counterInstallType.HasFlag(PerformanceCounterInstallTypes.ExportService))
      {
        UninstallExportServiceCountersBefore81();
      }
    }

    /// <summary>
    /// Create a performance counter using the category and counter names.
    /// </summary>
    /// <param name="categoryName">Name of the category.</param>
    /// <param name="counterName">Name of the counter.</param>
    /// <param name="counterInstance">The name of the counter instance to be created.</param>
    /// <returns>A performance counter.</returns>
    public static PerformanceCounter CreateCounter(EnumStrings.PerformanceCounterString categoryName, EnumStrings.PerformanceCounterString counterName, string counterInstance = null)
    {
      // A null instance name is meant for SingleInstance categories; a MultiInstance category
      // needs a name here, such as one from GetTenantSpecificPerformanceCounterInstance.
      return new PerformanceCounter(GetPerformanceString(categoryName), GetPerformanceString(counterName), counterInstance);
    }

    /// <summary>Determines if KTA performance loggin is enabled.</summary>
    /// <returns>true if KTA performance logging is enabled, otherwise false.</returns>
    public static bool IsLoggingEnabled()
    {
      try
      {
        var appSettingValue = ConfigurationManager.AppSettings[PerformanceLoggingAppSetting];
        if (appSettingValue == null)
        {
          return false;
        }

        // bool.TryParse accepts only "true" or "false" in any case, with surrounding spaces; any
        // other value counts as logging disabled.
        bool isEnabled;
        return bool.TryParse(appSettingValue, out isEnabled) && isEnabled && IsKTALogConfigured;
      }
      catch (ConfigurationErrorsException)
      {
        // A config file that cannot be read counts as logging disabled instead of stopping the
        // caller.
        return false;
      }
    }

    /// <summary>
    /// Generate a performance counter instance for the all-tenants performance counter instance.
    /// </summary>
    /// <param name="deploymentType">deployment type -> SAAS or Enterprise.</param>
    /// <param name="isMultitenant">Is Multitenant System.</param>
    /// <returns>The counter instance for the  All-tenant instance.</returns>
    public static string GetAllTenantPerformanceCounterInstance(string deploymentType, bool isMultitenant)
    {
      if (isMultitenant)
      {
        // Returns the same text as the tenant-specific method gives for an empty tenant code with
        // the hyphen prefix, so both routes name the same all-tenant instance.
        return Space + Hyphen + Space + GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantAllTenantsInstance) + OpenParenthesis + deploymentType + CloseParenthesis;
      }
      else
      {
        // An empty string suits single-tenant callers appending this to another name, leaving that
        // name unchanged.
        return string.Empty;
      }
    }

    /// <summary>
    /// Generate a performance counter instance using the organization code.
    /// </summary>
    /// <param name="tenantCode">The organization code of the tenant.</param>
    /// <param name="deploymentType">deployment type -> SAAS or Enterprise.</param>
    /// <param name="isMultitenant">Is Multitenant System.</param>
    /// <param name="returnHyphen">Return hypen for counter instance till hypen is needed.</param>
    /// <returns>The counter instance for the tenant.</returns>
    public static string GetTenantSpecificPerformanceCounterInstance(string tenantCode, string deploymentType, bool isMultitenant, bool returnHyphen = true)
    {
      // A null or empty tenant code on multitenant falls back to the all-tenant instance, which
      // always carries the " - " prefix even when returnHyphen is false.
      if (isMultitenant && String.IsNullOrEmpty(tenantCode))
      {
        return Space + Hyphen + Space + GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantAllTenantsInstance) + OpenParenthesis + deploymentType + CloseParenthesis;
      }
      else
      {
        if (isMultitenant)
        {
          if (returnHyphen)
          {
            // With tenant "ABC" and deployment "SAAS" this gives " - ABC(SAAS)"; without the
            // prefix below it gives "ABC(SAAS)".
            return Space + Hyphen + Space + tenantCode + OpenParenthesis + deploymentType + CloseParenthesis;
          }
          else
          {
            return tenantCode + OpenParenthesis + deploymentType + CloseParenthesis;
          }
        }
        else
        {
          // Single tenant always returns empty, ignoring the tenant code and deployment type.
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Installs the core worker counters.
    /// </summary>
    /// <param name="isMultiTenant">Specifies whether the counter needs to be installed for the multitenant installation.</param>
    private static void InstallCoreWorkerCounters(bool isMultiTenant)
    {
      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreads)))
      {
        // Create the collection object and initialize it. 
        var countersCoreWorkerThreads = new CounterCreationDataCollection();

        // Create each counter for TA Core Worker Service Category
        var counterThreadPoolActiveThreads = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterThreadPoolActiveThreads),
          CounterHelp = isMultiTenant ? GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantCounterThreadPoolActiveThreadsDescription) : GetPerformanceString(EnumStrings.PerformanceCounterString.CounterThreadPoolActiveThreadsDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        // Add the new perf counter to the collection.
        countersCoreWorkerThreads.Add(counterThreadPoolActiveThreads);

        // Create each counter for TA Core Worker Service Category
        var counterThreadPoolQueueItems = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterThreadPoolQueueItems),
          CounterHelp = isMultiTenant ? GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantCounterThreadPoolQueueItemsDescription) : GetPerformanceString(EnumStrings.PerformanceCounterString.CounterThreadPoolQueueItemsDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        // Add the new perf counter to the collection.
        countersCoreWorkerThreads.Add(counterThreadPoolQueueItems);

        // Create the KTA Core Worker Process category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreads),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreadsDescription),
          PerformanceCounterCategoryType.MultiInstance,
          countersCoreWorkerThreads);
      }

      // Shared with the Azure Web Role install, which creates only this category; whichever
      // install runs first fixes its category type and help text for the other.
      InstallCoreWorkerLockedActivitiesCounter(isMultiTenant);

      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(
        EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasks)))
      {
        // Create the collection object and initialize it. 
        var countersCoreWorkerSystemTasks = new CounterCreationDataCollection();

        // Create each counter for TA Core Worker Service Category
        var counterTakenSystemTasks = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTakenSystemTasks),
          CounterHelp = isMultiTenant ? GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantCounterTakenSystemTasksDescription) : GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTakenSystemTasksDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        // Add the new perf counter to the collection.
        countersCoreWorkerSystemTasks.Add(counterTakenSystemTasks);

        // Create the KTA Core Worker System Tasks category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasks),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasksDescription),
          PerformanceCounterCategoryType.MultiInstance,
          countersCoreWorkerSystemTasks);
      }

      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(
        EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasks)))
      {
        // Create the collection object and initialize it. 
        var countersCoreWorkerWorkerTasks = new CounterCreationDataCollection();

        // Create each counter for TA Core Worker Worker Category
        var counterTakenWorkerTasks = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTakenWorkerTasks),
          CounterHelp = isMultiTenant ? GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantCounterTakenWorkerTasksDescription) : GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTakenWorkerTasksDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        // Add the new perf counter to the collection.
        countersCoreWorkerWorkerTasks.Add(counterTakenWorkerTasks);

        // Create the KTA Core Worker Worker Tasks category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasks),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasksDescription),
          PerformanceCounterCategoryType.MultiInstance,
          countersCoreWorkerWorkerTasks);
      }
    }

    /// <summary>
    /// Installs the Locked Activities Performance Counter.
    /// </summary>
    /// <param name="isMultiTenant">Indicates whether the deployment is multitenant or single tenant.</param>
    private static void InstallCoreWorkerLockedActivitiesCounter(bool isMultiTenant)
    {
      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(
        EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivities)))
      {
        // Create the collection object and initialize it. 
        var countersCoreWorkerLockedActivities = new CounterCreationDataCollection();

        // Create each counter for TA Core Worker Worker Category
        var counterLockedActivities = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedAutoActivities),
          CounterHelp = isMultiTenant ? GetPerformanceString(EnumStrings.PerformanceCounterString.MultitenantCounterLockedAutoActivitiesDescription) : GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedAutoActivitiesDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        // Add the new perf counter to the collection.
        countersCoreWorkerLockedActivities.Add(counterLockedActivities);

        // The category type is fixed when the category is created: multitenant gets MultiInstance
        // so each tenant can own an instance, single tenant gets SingleInstance, so code writing
        // this counter must pass an instance name only in the multitenant case. Because an
        // existing category is never recreated, switching between the two setups needs an
        // uninstall first.
        if (isMultiTenant)
        {
          // Create the KTA Core Worker Worker Tasks category.
          PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivities),
            GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivitiesDescription),
            PerformanceCounterCategoryType.MultiInstance,
            countersCoreWorkerLockedActivities);
        }
        else
        {
          // Create the KTA Core Worker Worker Tasks category.
          PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivities),
            GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivitiesDescription),
            PerformanceCounterCategoryType.SingleInstance,
            countersCoreWorkerLockedActivities);
        }
      }
    }

    /// <summary>
    /// Installs the Export Service counters for Integration Server.
    /// </summary>
    private static void InstallExportServiceCountersForIntegrationServer()
    {
      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService)))
      {
        // Create the collection object and initialize it.
        var countersKta = new CounterCreationDataCollection();

        // Install the counters.
        InstallExportServiceCounters(countersKta);

        // Create the KTA Export Service category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService),
                                          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceDescription),
                                          PerformanceCounterCategoryType.SingleInstance,
                                          countersKta);
      }

      // Runs even when the export category already existed, so a second install still creates a
      // missing child export category.
      InstallKTAChildExportProcessCategoryCounters();
    }

    /// <summary>
    /// Installs the Export Service counters for OPMT.
    /// </summary>
    private static void InstallExportServiceCountersForOpmt()
    {
      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService)))
      {
        // Create the collection object and initialize it.
        var countersKta = new CounterCreationDataCollection();

        // Install only the necessary counters, the rest are installed/uninstalled by the CS.BE
        InstallExportServiceLockedAutoActivitiesCounter(countersKta);

        // Create the KTA Export Service category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceDescription),
          PerformanceCounterCategoryType.MultiInstance,
          countersKta);
      }
    }

    /// <summary>
    /// Installs the Export Service counters.
    /// </summary>
    private static void InstallExportServiceCounters()
    {
      // Check to see if category exists if not than create it.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService)))
      {
        // Create the collection object and initialize it.
        var countersKta = new CounterCreationDataCollection();

        // Install only the necessary counters, the rest are installed/uninstalled by the CS.BE
        InstallExportServiceLockedAutoActivitiesCounter(countersKta);

        // Install the counters.
        InstallExportServiceCounters(countersKta);

        // Create the KTA Export Service category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceDescription),
          PerformanceCounterCategoryType.SingleInstance,
          countersKta);
      }

      // Runs outside the existence check, like the Integration Server path, so the child export
      // category is created independently of the export category.
      InstallKTAChildExportProcessCategoryCounters();
    }

    /// <summary>
    /// Installs the counters for the KTAChildExportProcess.exe performance counter category.
    /// </summary>
    private static void InstallKTAChildExportProcessCategoryCounters()
    {
      // This category is always MultiInstance, whatever the deployment, so each child export
      // process can write its own instance.
      if (!PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcess)))
      {
        // Create the collection object and initialize it.
        var countersKtaWorker = new CounterCreationDataCollection();

        // Create each performance counter and add it to the collection.
        var counterExportedActivitiesPerMinute = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedActivitiesPerMinute),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedActivitiesPerMinuteDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterExportedActivitiesPerMinute);

        var counterExportedPagesPerMinute = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedPagesPerMinute),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedPagesPerMinuteDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterExportedPagesPerMinute);

        var counterTotalExportedActivities = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalExportedActivities),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalExportedActivitiesDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterTotalExportedActivities);

        var counterTotalFailedExportActivities = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalFailedExportActivities),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalFailedExportActivitiesDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterTotalFailedExportActivities);

        var counterCpuUtilization = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterCpuUtilization),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterCpuUtilizationDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterCpuUtilization);

        var counterSuccessfulExportActivities = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterSuccessfulExportActivities),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterSuccessfulExportActivitiesDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterSuccessfulExportActivities);

        var counterTotalExportedDocuments = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalExportedDocuments),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterTotalExportedDocumentsDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterTotalExportedDocuments);

        var counterFailedExportedDocuments = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterFailedExportedDocuments),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterFailedExportedDocumentsDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterFailedExportedDocuments);

        var counterExportedDocumentsPerMinute = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedDocumentsPerMinute),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterExportedDocumentsPerMinuteDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterExportedDocumentsPerMinute);

        var counterProcessRuntimeInHours = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterProcessRuntimeInHours),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterProcessRuntimeInHoursDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterProcessRuntimeInHours);

        var counterSuccessfulExportDocuments = new CounterCreationData
        {
          CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterSuccessfulExportDocuments),
          CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterSuccessfulExportDocumentsDescription),
          CounterType = PerformanceCounterType.NumberOfItems32
        };

        countersKtaWorker.Add(counterSuccessfulExportDocuments);

        // Create the KTA Child Export Process category.
        PerformanceCounterCategory.Create(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcess),
          GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcessDescription),
          PerformanceCounterCategoryType.MultiInstance,
          countersKtaWorker);
      }
    }

    /// <summary>
    /// Install the Export Service counters.
    /// </summary>
    /// <param name="countersKta">The counter collection.</param>
    private static void InstallExportServiceCounters(CounterCreationDataCollection countersKta)
    {
      // Only adds definitions to the caller's collection; nothing is registered until the caller
      // creates the category, and a counter name added twice to one collection would make that
      // creation fail.
      var counterActiveChildExportProcessCount = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterActiveChildExportProcessCount),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterActiveChildExportProcessCountDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      countersKta.Add(counterActiveChildExportProcessCount);

      var counterChildExportProcessCount = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterChildExportProcessCount),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterChildExportProcessCountDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      countersKta.Add(counterChildExportProcessCount);

      // The same resource name is used in the child export category; that is allowed because
      // counter names only need to be unique within one category.
      var counterProcessRuntimeInHours = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterProcessRuntimeInHours),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterProcessRuntimeInHoursDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      countersKta.Add(counterProcessRuntimeInHours);

      var counterLockedActivitiesPerMinute = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedActivitiesPerMinute),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedActivitiesPerMinuteDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      countersKta.Add(counterLockedActivitiesPerMinute);

      var counterChildExportProcessRestartCount = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterChildExportProcessRestartCount),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterChildExportProcessRestartCountDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      countersKta.Add(counterChildExportProcessRestartCount);
    }

    /// <summary>
    /// Installs the Locked Activities Performance Counter.
    /// </summary>
    /// <param name="countersKta">The ExportService category's CounterCollection</param>
    private static void InstallExportServiceLockedAutoActivitiesCounter(CounterCreationDataCollection countersKta)
    {
      // Create each performance counter and add it to the collection.
      var counterExportServiceLockedAutoActivities = new CounterCreationData
      {
        CounterName = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedAutoActivities),
        CounterHelp = GetPerformanceString(EnumStrings.PerformanceCounterString.CounterLockedAutoActivitiesDescription),
        CounterType = PerformanceCounterType.NumberOfItems32
      };

      // Both export category layouts that carry this counter use the resource strings of the core
      // worker locked activities counter, so the two categories show the same counter name and
      // help.
      countersKta.Add(counterExportServiceLockedAutoActivities);
    }

    /// <summary>Uninstalls core worker counters.</summary>
    private static void UninstallCoreWorkerCounters()
    {
      // Remove Performance monitoring for ThreadPool
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreads)))
      {
        // Deleting a category removes all of its counters and instances, including those from any
        // install path.
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreads));
      }

      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivities)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivities));
      }

      // Remove Performance monitoring for System Tasks
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasks)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasks));
      }

      // Remove Performance monitoring for Worker Tasks
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasks)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasks));
      }
    }

    /// <summary>Uninstalls the Export Service performance counters.</summary>
    private static void UninstallExportServiceCounters()
    {
      // Remove the Export Service performance monitoring
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService)))
      {
        // Deletes the whole export category, including counters that other install paths added to
        // it.
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportService));
      }

      // Remove the Child Export Process performance monitoring
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcess)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcess));
      }
    }

    /// <summary>
    /// Uninstalls core worker counters that where installed by versions of TaldeRo
    /// earlier than TaldeRo version 8.0.1.
    /// </summary>
    private static void UninstallCoreWorkerCountersBefore81()
    {
      // Remove Performance monitoring for ThreadPool
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreadsOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerThreadsOld));
      }

      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivitiesOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerLockedActivitiesOld));
      }

      // Remove Performance monitoring for System Tasks
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasksOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerSystemTasksOld));
      }

      // Remove Performance monitoring for Worker Tasks
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasksOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryCoreWorkerWorkerTasksOld));
      }
    }

    /// <summary>
    /// Uninstalls Export Service counters that where installed by versions of TaldeRo
    /// earlier than TaldeRo version 8.0.1.
    /// </summary>
    private static void UninstallExportServiceCountersBefore81()
    {
      // Remove the Export Service performance monitoring
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryExportServiceOld));
      }

      // Remove the Child Export Process performance monitoring
      if (PerformanceCounterCategory.Exists(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcessOld)))
      {
        PerformanceCounterCategory.Delete(GetPerformanceString(EnumStrings.PerformanceCounterString.CategoryChildExportProcessOld));
      }
    }
  }
}
