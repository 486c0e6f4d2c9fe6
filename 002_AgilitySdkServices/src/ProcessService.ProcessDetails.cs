using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using CoreCategories = DalsaTix.Core.Model.Categories;
using CoreEnum = DalsaTix.Core.Model.Enumerations;
using CoreMap = DalsaTix.Core.Model.Processes;
using CoreRes = DalsaTix.Core.Model.Resources;
using CoreRole = DalsaTix.Core.Model.Roles;

using SdkMap = Agility.Sdk.Model.Processes;

using SdkRes = Agility.Sdk.Model.Resources;

using System;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Services
{
  /// <summary>
  /// Provides all SDK methods related to Processes.
  /// </summary>
	public partial class ProcessService : DefaultSdkServiceBehavior, Model.Interfaces.Services.IProcessService
	{
		/// <summary>
		/// Get the latest version of the process
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="status">The status of the checked out process version</param>
		/// <returns>The latest version of the checked out process</returns>
		public double GetLatestProcessVersion(string sessionId, SdkMap.ProcessIdentity processIdentity, short status)
		{
			// Stays 0 only if the core call is skipped. Failures rethrow as faults, so 0 is never
			// returned because of an error.
			double latestProcessVersion = 0;

			CoreMap.ProcessIdentity processIdentityCore = null;

			try
			{
				// Validate the input parameter
				ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

				// service channel
				using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
				{
					// the process service channel
					var coreProcessService = factory.CreateChannel();

					// set up the params
					processIdentityCore = processIdentity.ConvertToCoreModel();

					// default status
					var statusCore = (CoreEnum.ProcessStatusType)status;

					// get the latest version of the process
					latestProcessVersion = (double)coreProcessService.GetLatestProcessVersion(sessionId, processIdentityCore, statusCore, false).LatestVersion;
				}
			}
			catch (Exception ex)
			{
				// Every exception, including validation failures, leaves as a fault produced by
				// ExceptionHandler. Callers never receive the raw exception.
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return latestProcessVersion;
		}

    /// <summary>
    /// Add an alert process.
    /// </summary>
    /// <param name="sessionId">The session identifier</param>
    /// <param name="category">The the category to which the process should be added</param>
    /// <param name="processName">The process name</param>
    /// <returns>The newly added Process identity</returns>
    public SdkMap.ProcessIdentity AddAlertProcess(string sessionId, Model.Categories.CategoryIdentity category, string processName)
    {
      // Filled from the core result only after the call succeeds. Failures rethrow as faults, so a
      // blank identity is never returned because of an error.
      SdkMap.ProcessIdentity newAlertProcessIdentity = new SdkMap.ProcessIdentity();

      CoreCategories.CategoryIdentity categoryCore = null;

      try
      {
        // Validate the input parameter
        ArgumentValidator.ValidateForNotNull("category", category);
        // An empty process name is rejected before any channel is created.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processName);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the root category params
          categoryCore = category.ConvertToCoreModel();

          // call service
          CoreMap.ProcessIdentity coreProcessIdentity = coreProcessService.AddAlertProcess(sessionId, categoryCore, processName);

          // process the result
          newAlertProcessIdentity.ConvertFromCoreModel(coreProcessIdentity);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return newAlertProcessIdentity;
    }

    /// <summary>
    /// Get all roles that have been assigned to the process.
    /// </summary>
    /// <param name="sessionId">The session identifier</param>
    /// <param name="processIdentity">The process Identity</param>
    /// <param name="roleFilter">The role filter</param>
    /// <returns>The Role roles for the process</returns>
    public Model.Roles.RoleCollection GetProcessRoles(string sessionId, SdkMap.ProcessIdentity processIdentity, Model.Roles.RoleFilter roleFilter)
    {
      Model.Roles.RoleCollection roleCollection = new Model.Roles.RoleCollection();

      CoreMap.ProcessIdentity processIdentityCore = null;
      CoreRole.RoleFilter roleFilterCore = null;

      try
      {
        // Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          processIdentityCore = processIdentity.ConvertToCoreModel();

          // A null role filter is sent to the core service as null, which leaves the filtering
          // choice to the server.
          if (null != roleFilter)
          {
            roleFilterCore = roleFilter.ConvertToCoreModel();
          }

          // call the service
          var coreRoleCollection = coreProcessService.GetProcessRoles(sessionId, processIdentityCore, roleFilterCore);

          // process the result
          roleCollection.ConvertFromCoreModel(coreRoleCollection);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return roleCollection;
    }

    /// <summary>
    ///  Get the activities for a version of a process. The level of information retrieved depends on
    /// the parameters passed in - minimum information will just contain the activity identity and  Security level
    /// more and associated data can be added if required.
    /// </summary>
    /// <param name="sessionId">The session identifier</param>
    /// <param name="processIdentity">The process Identity</param>
    /// <param name="processActivityFilter">Information about what activity information should be retrieved</param>
    /// <returns>Collection with all of the Process Activity Summary information</returns>
    public Model.Activities.ProcessActivitySummaryCollection GetActivitiesForProcess(string sessionId, SdkMap.ProcessIdentity processIdentity, SdkMap.ProcessActivityFilter processActivityFilter)
    {
      Model.Activities.ProcessActivitySummaryCollection processActivitySummaryCollection = new Model.Activities.ProcessActivitySummaryCollection();

      CoreMap.ProcessIdentity processIdentityCore = null;
      CoreMap.ProcessActivityFilter processActivityFilterCore = null;

      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          processIdentityCore = processIdentity.ConvertToCoreModel();

          // A null activity filter is sent as null, and the core service decides the default level
          // of detail.
          if (null != processActivityFilter)
          {
            processActivityFilterCore = processActivityFilter.ConvertToCoreModel();
          }

          // call the service
          var coreProcessActivitySummaryCollection = coreProcessService.GetActivitiesForProcess(sessionId, processIdentityCore, processActivityFilterCore);

          // process the result
          processActivitySummaryCollection.ConvertFromCoreModel(coreProcessActivitySummaryCollection);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processActivitySummaryCollection;
    }

    /// <summary>
    /// Get the activities for a collection of processes. The level of information retrieved depends on
    /// the parameters passed in - minimum information will just contain the Process Activity identities
    /// and associated Security level information,
    /// more and associated data can be added if required.
    /// </summary>
    /// <param name="sessionId">The sessionId used to login</param>
    /// <param name="identities">A collection of processes identities whose activity information is to be retrieved</param>
    /// <returns>A Collection of Activities for the Processes</returns>
    public Model.Processes.ProcessActivitiesCollection GetActivitiesForProcesses(string sessionId, SdkMap.ProcessIdentityCollection identities)
    {
      Model.Processes.ProcessActivitiesCollection processCollection = new Model.Processes.ProcessActivitiesCollection();

      // Created up front so the SDK identities can be copied into it before the call. A null input
      // is rejected before that copy.
      CoreMap.ProcessIdentityCollection identitiesCore = new CoreMap.ProcessIdentityCollection();

      try
      {
        // Validate the input parameter
        ArgumentValidator.ValidateForNotNull("identities", identities);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          identities.ConvertCollectionToCoreModel(identitiesCore);

          // call the service
          var coreCollection = coreProcessService.GetActivitiesForProcesses(sessionId, identitiesCore);

          // process the result
          processCollection.ConvertFromCoreModel(coreCollection);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processCollection;
    }

		/// <summary>
		///  Get skill level ratios for a Process.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="processIdentity">The process Identity.</param>
		/// <param name="ratioType">Type of the ratio.</param>
		/// <returns><see cref="SdkMap.SkillLevelProcessRatioCollection"/> Collection with all of the Process ratio information.</returns>
    public SdkMap.SkillLevelProcessRatioCollection GetProcessSkillLevelRatios(string sessionId, SdkMap.ProcessIdentity processIdentity, short ratioType)
    {
      var processSkillLevelRatios = new SdkMap.SkillLevelProcessRatioCollection();

      CoreMap.ProcessIdentity processIdentityCore = null;

      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // An empty Id is rejected here, before any channel is opened, so the core service never
        // sees a blank process Id.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          processIdentityCore = processIdentity.ConvertToCoreModel();

          // call the service
          var coreProcessSkillLevelRatios = coreProcessService.GetProcessSkillLevelRatios(sessionId, processIdentityCore, ratioType);

          // process the result
          processSkillLevelRatios.ConvertFromCoreModel(coreProcessSkillLevelRatios);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processSkillLevelRatios;
    }

		/// <summary>
		/// Updates the process skill level ratios and returns the modified date.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="skillLevelProcessRatioCollection">The skill level process ratio collection with the standards to update.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		/// <returns>The modified date of the updated standards.</returns>
    public DateTime UpdateProcessSkillLevelRatios(string sessionId, SdkMap.ProcessIdentity processIdentity, SdkMap.SkillLevelProcessRatioCollection skillLevelProcessRatioCollection, bool overwrite)
    {
      CoreMap.ProcessIdentity processIdentityCore = null;
      CoreMap.SkillLevelProcessRatioCollection standardsCollectionCore = new CoreMap.SkillLevelProcessRatioCollection();

      // This placeholder is only returned if the core call is skipped. Any exception rethrows as a
      // fault, so a successful call always replaces it with the server's modified date.
      DateTime modifiedDate = DateTime.Now;

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("SkillLevelProcessRatioCollection", skillLevelProcessRatioCollection);
        // The null checks come first, so reading processIdentity.Id here cannot throw a null
        // reference.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processIdentity.Id);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          //set up the params
          processIdentityCore = processIdentity.ConvertToCoreModel();
          // The SDK ratios are copied into the pre-created core collection, and that collection is
          // what gets sent. An empty input collection is passed through unchanged.
          skillLevelProcessRatioCollection.ConvertCollectionToCoreModel(standardsCollectionCore);

          // call the service
          modifiedDate = coreProcessService.UpdateProcessSkillLevelRatios(sessionId, processIdentityCore, standardsCollectionCore, overwrite);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return modifiedDate;
    }

    /// <summary>
    /// Get the versions for a process. The level of information retrieved depends on the parameters passed in. Minimum from this
    /// method is the process version
    /// </summary>
    /// <param name="sessionId">The session identifier</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <param name="processVersionFilter">The process version filter.</param>
    /// <returns>Minimum information is the process version, nothing else is set.</returns>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
    public SdkMap.ProcessVersionCollection GetProcessVersions(string sessionId, SdkMap.ProcessIdentity processIdentity, SdkMap.ProcessVersionFilter processVersionFilter)
    {
      SdkMap.ProcessVersionCollection processVersions = new SdkMap.ProcessVersionCollection();

      CoreMap.ProcessIdentity processIdentityCore = null;
      CoreMap.ProcessDetailCollection retCollection;
      CoreEnum.ProcessStatusType processStatus;
      CoreEnum.AccessType accessType;

      try
      {
        // Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("processVersionFilter", processVersionFilter);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          processIdentityCore = processIdentity.ConvertToCoreModel();

          // A filter is required by the validation above, so this -1 status and View access are
          // only defaults that the filter values always replace. The unchecked cast lets -1 become
          // an enum value even when no member is defined for it.
          processStatus = unchecked((CoreEnum.ProcessStatusType)(-1));
					accessType = CoreEnum.AccessType.ViewAccess;
          if (null != processVersionFilter)
          {
            processStatus = (CoreEnum.ProcessStatusType)processVersionFilter.Status;
            accessType = (CoreEnum.AccessType)processVersionFilter.AccessType;
          }

          //We handle exception if process Id is not a valid GUId
          Guid result;
          // A process Id that is not a GUID never reaches the core service. The method then
          // returns an empty collection instead of a fault.
          if (Guid.TryParse(processIdentity.Id, out result))
          {
            // ExcludeLatestVersion is read without a null check, which relies on the filter having
            // passed validation above.
            retCollection = coreProcessService.GetMapVersions(sessionId, processIdentityCore, processStatus, accessType, (processVersionFilter.ExcludeLatestVersion));

            //convert to the SDK process
            foreach (var versionResult in retCollection)
            {
              var processVersion = new SdkMap.ProcessVersion();

              // Only the version number is copied into each SDK entry. Name, dates and comments
              // from the core detail are dropped here, and GetProcessVersions2 carries them
              // instead.
              processVersion.LatestVersion = versionResult.Identity.Version;

              processVersions.Add(processVersion);
            }
          }
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processVersions;
    }

        /// <summary>
        /// Get the versions for a process. The level of information retrieved depends on the parameters passed in. Minimum from this
        /// method is the process version, name, comments, last modified date, and last modified by
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processVersionFilter">The process version filter.</param>
        /// <returns>Minimum information is the process version, name, comment, last modified date and name of the last modified user</returns>
        public Model.Processes.ProcessVersion2Collection GetProcessVersions2(string sessionId, SdkMap.ProcessIdentity processIdentity,
            SdkMap.ProcessVersionFilter processVersionFilter)
        {
            SdkMap.ProcessVersion2Collection processVersions = new SdkMap.ProcessVersion2Collection();

            CoreMap.ProcessIdentity processIdentityCore = null;
            CoreMap.ProcessDetailCollection retCollection;
            CoreEnum.ProcessStatusType processStatus;
            CoreEnum.AccessType accessType;

            try
            {
                // Validate the input parameter
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("processVersionFilter", processVersionFilter);

                // service channel
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // the process service channel
                    var coreProcessService = factory.CreateChannel();

                    // set up the params
                    processIdentityCore = processIdentity.ConvertToCoreModel();
                    // As in GetProcessVersions, the filter cannot be null past validation, so
                    // these defaults are always overwritten by the filter's Status and AccessType.
                    processStatus = unchecked((CoreEnum.ProcessStatusType)(-1));
                    accessType = CoreEnum.AccessType.ViewAccess;
                    if (null != processVersionFilter)
                    {
                        processStatus = (CoreEnum.ProcessStatusType)processVersionFilter.Status;
                        accessType = (CoreEnum.AccessType)processVersionFilter.AccessType;
                    }

                    //We handle exception if process Id is not a valid GUId
                    Guid result;
                    // A non-GUID Id skips the core call and yields an empty collection rather than
                    // a fault.
                    if (Guid.TryParse(processIdentity.Id, out result))
                    {
                        retCollection = coreProcessService.GetMapVersions(sessionId, processIdentityCore, processStatus, accessType,
                            (processVersionFilter.ExcludeLatestVersion));

                        //convert to the SDK process
                        foreach (var versionResult in retCollection)
                        {
                            // Each core detail maps to one SDK entry in the same order, carrying
                            // version, name, comments and last-modified data.
                            var processVersion = new SdkMap.ProcessVersion2
                            {
                                LatestVersion = versionResult.Identity.Version,
                                LastModifiedDate = versionResult.LastModifiedDate,
                                ProcessName = versionResult.Identity.Name,
                                LastModifiedByName = versionResult.LastModifiedBy,
                                Comments = versionResult.Comments
                            };

                            processVersions.Add(processVersion);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return processVersions;
        }

    /// <summary>
    /// Gets the assignee/deadline for the activities in a given map version.
    /// </summary>
    /// <param name="sessionId">The session id</param>
    /// <param name="processActivityIdentityCollection">The collection of process ids.</param>
    /// <returns>The assignee/deadline for the given activities in a given map version</returns>
    public Model.Activities.ActivitiesSummary GetActivitiesSummary(string sessionId, Model.Activities.ProcessActivityIdentityCollection processActivityIdentityCollection)
    {
      Model.Activities.ActivitiesSummary activitiesSummary = new Model.Activities.ActivitiesSummary();

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processActivityIdentityCollection);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          //Convert the sdk ProcessActivityIdentityCollection to core ProcessActivityIdentityCollection
          DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection processActivityIdentityCollectionCore = new DalsaTix.Core.Model.Activities.ProcessActivityIdentityCollection();
          // Elements are converted one by one in input order. An empty input collection is sent to
          // the core service as an empty collection.
          foreach (Model.Activities.ProcessActivityIdentity processId in processActivityIdentityCollection)
          {
            DalsaTix.Core.Model.Activities.ProcessActivityIdentity coreProcAct = processId.ConvertToCoreModel();
            processActivityIdentityCollectionCore.Add(coreProcAct);
          }

          // call the service
          var activitiesSummaryCore = coreProcessService.GetActivitiesSummaryInfo(sessionId, processActivityIdentityCollectionCore);

          // process the result
          activitiesSummary.ConvertFromCoreModel(activitiesSummaryCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return activitiesSummary;
    }

    /// <summary>
    /// Gets the Dependencies for process.Main Processes the process is referenced in and Sub Processes the process calls.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <returns>The Dependencies for the given process.</returns>
    public SdkMap.ProcessDependencies GetProcessDependencies(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
        SdkMap.ProcessDependencies processDependencies = new SdkMap.ProcessDependencies();

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // Only null is rejected. An empty Id still reaches the core service, unlike the methods
        // that use ValidateStringForNotNullOrEmpty.
        ArgumentValidator.ValidateForNotNull("Id", processIdentity.Id);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

            // set up the params
            CoreMap.ProcessIdentity processIdentityCore = processIdentity.ConvertToCoreModel();

            // Get the Dependencies for process
            CoreMap.ProcessDependencies coreDependencies = coreProcessService.GetMapDependencies(sessionId, processIdentityCore);

            processDependencies.ConvertFromCoreModel(coreDependencies);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processDependencies;
    }

    /// <summary>
    /// Gets the help text for a process.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <returns>The help text for a process</returns>
    /// <exception cref="FaultException">a fault with one or more errors</exception>
    public string GetProcessHelpText(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
         // Stays empty only when the core call is skipped. Errors become faults rather than an
         // empty result.
         var processHelpText = string.Empty;

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // Only null is rejected here, so an empty Id is passed on to the core service.
        ArgumentValidator.ValidateForNotNull("Id", processIdentity.Id);

        // service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          // the process service channel
          var coreProcessService = factory.CreateChannel();

          // set up the params
          CoreMap.ProcessIdentity processIdentityCore = processIdentity.ConvertToCoreModel();

          // Get the help text for the given process
          processHelpText = coreProcessService.GetMapHelpText(sessionId, processIdentityCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processHelpText;
    }

    /// <summary>
    /// Gets the Process Type.
    /// </summary>
    /// <param name="sessionId">The session identifier</param>
    /// <param name="processId">The process ID.</param>
    /// <returns>The Process Type</returns>
    public SdkMap.ProcessType GetProcessType(string sessionId, string processId)
    {
      var processType = new SdkMap.ProcessType();

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processId", processId);

        //Process Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //the process service channel
          var coreProcessService = factory.CreateChannel();

          // The core result is cast directly to the core enum. Any number it returns is accepted,
          // whether or not a member is defined for it.
          CoreEnum.ProcessType coreType = (CoreEnum.ProcessType)coreProcessService.GetMapProcessType(sessionId, processId);
          processType.ConvertFromCoreModel(coreType);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processType;
    }

    /// <summary>
    /// Gets the priority of the given process.
    /// </summary>
    /// <param name="sessionId">the session identifier.</param>
    /// <param name="processIdentity">the process identity.</param>
    /// <returns>the priority of the given process.</returns>
    public short GetProcessPriority(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
      short priority = 0;

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // Only null is rejected, so an empty Id is still sent to the core service.
        ArgumentValidator.ValidateForNotNull("Id", processIdentity.Id);

        //Process Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //the process service channel
          var coreProcessService = factory.CreateChannel();

          //Set up the params
          CoreMap.ProcessIdentity processIdentityCore = processIdentity.ConvertToCoreModel();

          // Get the priority value for the given process id.
          priority = coreProcessService.GetPriorityForMap(sessionId, processIdentityCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return priority;
    }

    /// <summary>
    /// Gets the process identity for process name.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processName">The name of the process.</param>
    /// <returns>The process identity for the given process name.</returns>
    public SdkMap.ProcessIdentity GetProcessIdentityForProcessName(string sessionId, string processName)
    {
      // The name is only checked for null. An empty name is still sent to the core service.
      SdkMap.ProcessIdentity processIdentity = new SdkMap.ProcessIdentity();

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processName", processName);

        //Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //The process service channel
          var coreProcessService = factory.CreateChannel();

          // Set up the params
          CoreMap.ProcessIdentity processIdentityCore = coreProcessService.GetProcessIdFromProcessName(sessionId, processName);

          //Process the result
          processIdentity.ConvertFromCoreModel(processIdentityCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processIdentity;
    }

    /// <summary>
    /// Gets the name of the process for the given process identity
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <returns>The name of the process.</returns>
    public string GetProcessNameForProcessIdentity(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
      // Errors rethrow as faults, so this empty default is not returned because of a failed call.
      string processName = string.Empty;

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // Only null is rejected, so an empty Id is still sent to the core service.
        ArgumentValidator.ValidateForNotNull("Id", processIdentity.Id);

        //Process Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //the process service channel
          var coreProcessService = factory.CreateChannel();

          //Set up the params
          CoreMap.ProcessIdentity processIdentityCore = processIdentity.ConvertToCoreModel();

          // Get the name
          processName = coreProcessService.GetProcessNameForIdAndVersion(sessionId, processIdentityCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processName;
    }
    /// <summary>
    /// Gets the Process Variables associated with a given variableId
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <param name="varId">varId the varId for which the association to be found</param>
    /// <param name="isProcessEvent">is process event</param>
    /// <returns>The process variable associations.</returns>
    public SdkMap.ProcessVariableAssociations GetProcessVariableAssociations(string sessionId, SdkMap.ProcessIdentity processIdentity, string varId, bool isProcessEvent)
    {
      SdkMap.ProcessVariableAssociations processVariableAssociations = new SdkMap.ProcessVariableAssociations();
      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
        // Both the process Id and the variable Id must be non-empty before the core service is
        // called.
        ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
        //Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //The process service channel
          var coreProcessService = factory.CreateChannel();

          //Set up the params
          var processIdentityCore = processIdentity.ConvertToCoreModel();

          //Call the service
          CoreMap.ProcessVariableAssociations resultCore = coreProcessService.GetProcessVariableAssociations(sessionId, processIdentityCore, varId, isProcessEvent);

          //Process the result
          processVariableAssociations.ConvertFromCoreModel(resultCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return processVariableAssociations;
    }

    /// <summary>
    /// IsProcessLocked will evaluate if the process is locked by any user.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <returns>The Resource Identity of the User that has locked the process.</returns>
    public SdkRes.ResourceIdentity IsProcessLocked(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
      // Stays null unless the core service reports a lock holder.
      SdkRes.ResourceIdentity lockedResourceIdentity = null;

      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

        //Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //The process service channel
          var coreProcessService = factory.CreateChannel();

          //Set up the params
          var processIdentityCore = processIdentity.ConvertToCoreModel();

          //Call the service
          CoreRes.ResourceIdentity resultCore = coreProcessService.IsProcessLocked(sessionId, processIdentityCore);

          // A null result from the core service means no user holds the lock. The method then
          // returns null rather than an empty identity, so callers can test for null.
          if (null != resultCore)
          {
            lockedResourceIdentity = new SdkRes.ResourceIdentity();
            //Process the result
            lockedResourceIdentity.ConvertFromCoreModel(resultCore);
          }
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }

      return lockedResourceIdentity;
    }

    /// <summary>
    /// Locks the process.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <param name="processIdentity">The process identity.</param>
    public void LockProcess(string sessionId, SdkMap.ProcessIdentity processIdentity)
    {
      // The lock is requested for the user of sessionId. A failure, such as the process already
      // being locked, comes back to the caller as a fault.
      try
      {
        //Validate the input parameter
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

        //Service channel
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          //The process service channel
          var coreProcessService = factory.CreateChannel();

          //Set up the params
          var processIdentityCore = processIdentity.ConvertToCoreModel();

          //Call the service
          coreProcessService.LockProcess(sessionId, processIdentityCore);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e, true);
      }
    }
  }
}
