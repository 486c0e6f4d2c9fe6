/*
 * Passes process-related SDK requests through to the core process service and maps the results
 * back to SDK types. The requests cover performance statistics, role membership, events,
 * templates, case-definition queries, status updates, skin and process locks, usage checks,
 * quality counts and reverts. Each method checks its required arguments, opens a channel factory
 * in a using block, converts SDK model objects to core ones, calls one core operation and converts
 * any non-null result back. Methods that return a collection or object create it before the try
 * and fill it only from a non-null core result. Each call builds and disposes its own factory, and
 * every exception goes through ExceptionHandler.ProcessExceptionAsFault before being thrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Skins;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Milestones;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.States;
using ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType;

namespace Agility.Sdk.Services
{
  public partial class ProcessService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IProcessService
  {
    #region Public Methods

    /// <summary>
    /// This API allows fetching statistics for specific process
    /// </summary>
    public ProcessPerformanceStats GetProcessPerformanceStats(string sessionId, ProcessPerformanceStatsFilter processPerformanceStatsFilter)
    {
      // The result exists before the call, so if the core returns null the caller gets this
      // default-filled instance rather than null.
      ProcessPerformanceStats processPerformanceStatsSdk = new ProcessPerformanceStats();
      try
      {
        // Only the filter itself is checked here; the check runs inside the try, so a failure is
        // turned into a fault by the catch like any other error.
        ArgumentValidator.ValidateForNotNull("processPerformanceStatsFilter", processPerformanceStatsFilter);        

        // The factory is disposed when the using block ends, whether the core call returns or
        // throws; the channel taken from it is used only inside the block.
        using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          // One core PerformanceDetails object carries the process-level filter and, through
          // NodeStatistics, the per-node filters; the same variable later receives the core's
          // answer.
          DalsaTix.Core.Model.Processes.PerformanceDetails performanceStatsCoreFilter = new DalsaTix.Core.Model.Processes.PerformanceDetails();

          // Main scorecard filters
          performanceStatsCoreFilter.ProcessId = processPerformanceStatsFilter.Process.Id;
          // The version values are cast explicitly to decimal for the core filter; no range check
          // is made on them here.
          performanceStatsCoreFilter.Version = (decimal)processPerformanceStatsFilter.Process.Version;
          performanceStatsCoreFilter.MinVersion = (decimal)processPerformanceStatsFilter.MinVersion;
          performanceStatsCoreFilter.MaxVersion = (decimal)processPerformanceStatsFilter.MaxVersion;

          // LastNumberJobs is copied even when the flag beside it is false; this method does not
          // choose between the two, it forwards both.
          performanceStatsCoreFilter.IsCurrentVersion = processPerformanceStatsFilter.UseCurrentVersion;
          performanceStatsCoreFilter.IsUseLastNumberOfJobs = processPerformanceStatsFilter.UseLastNumberOfJobs;
          performanceStatsCoreFilter.LastNumberJobs = processPerformanceStatsFilter.LastNumberOfJobs;         

          // A timeframe is used only when both dates are supplied. For example, FromDate set and
          // ToDate null takes the else branch: IsUseTimeframe becomes false and both dates are set
          // to the current local time.
          if (processPerformanceStatsFilter.FromDate != null && processPerformanceStatsFilter.ToDate != null)
          {
            performanceStatsCoreFilter.IsUseTimeframe = true;
            // The casts unwrap the nullable dates, which the condition above has just shown to be
            // non-null.
            performanceStatsCoreFilter.FromDate = (DateTime)processPerformanceStatsFilter.FromDate;
            performanceStatsCoreFilter.ToDate = (DateTime)processPerformanceStatsFilter.ToDate;
          }
          else
          {
            // The core filter still gets concrete dates here; each is read by its own DateTime.Now
            // call, so the two values can differ slightly.
            performanceStatsCoreFilter.IsUseTimeframe = false;
            performanceStatsCoreFilter.FromDate = System.DateTime.Now;
            performanceStatsCoreFilter.ToDate = System.DateTime.Now;
          }

          // Node scorecard filters
          DalsaTix.Core.Model.Processes.PerformanceDetailsCollection nodeStatisticsCollection = new DalsaTix.Core.Model.Processes.PerformanceDetailsCollection();
          // With no node list the collection stays empty but is still attached below, so the core
          // always receives a non-null NodeStatistics.
          if (processPerformanceStatsFilter.Nodes != null)
          {
            foreach (NodeIdentity nodeIdentity in processPerformanceStatsFilter.Nodes)
            {
              // Each node gets its own filter with the same process, version, job-count and
              // timeframe settings as the main filter plus that node's Id; a node listed twice
              // produces two entries.
              DalsaTix.Core.Model.Processes.PerformanceDetails nodeStatisticsFilter = new DalsaTix.Core.Model.Processes.PerformanceDetails();
              nodeStatisticsFilter.ProcessId = processPerformanceStatsFilter.Process.Id;
              nodeStatisticsFilter.Version = (decimal)processPerformanceStatsFilter.Process.Version;
              nodeStatisticsFilter.IsCurrentVersion = processPerformanceStatsFilter.UseCurrentVersion;
              nodeStatisticsFilter.MinVersion = (decimal)processPerformanceStatsFilter.MinVersion;
              nodeStatisticsFilter.MaxVersion = (decimal)processPerformanceStatsFilter.MaxVersion;

              nodeStatisticsFilter.NodeId = nodeIdentity.Id;

              nodeStatisticsFilter.IsUseLastNumberOfJobs = processPerformanceStatsFilter.UseLastNumberOfJobs;
              nodeStatisticsFilter.LastNumberJobs = processPerformanceStatsFilter.LastNumberOfJobs;

              // The same both-or-neither date rule is evaluated again for each node; the fallback
              // reads the clock again, so fallback times can differ from node to node.
              if (processPerformanceStatsFilter.FromDate != null && processPerformanceStatsFilter.ToDate != null)
              {
                nodeStatisticsFilter.IsUseTimeframe = true;
                nodeStatisticsFilter.FromDate = (DateTime)processPerformanceStatsFilter.FromDate;
                nodeStatisticsFilter.ToDate = (DateTime)processPerformanceStatsFilter.ToDate;
              }
              else
              {
                nodeStatisticsFilter.IsUseTimeframe = false;
                nodeStatisticsFilter.FromDate = System.DateTime.Now;
                nodeStatisticsFilter.ToDate = System.DateTime.Now;
              }

              // Entries are added in the order of the input Nodes list.
              nodeStatisticsCollection.Add(nodeStatisticsFilter);

            }
          }

          // The node collection is attached before the core call; the call's return value then
          // replaces the filter variable, so after it the variable holds results, not the request.
          performanceStatsCoreFilter.NodeStatistics = nodeStatisticsCollection;

          // Call core service
          performanceStatsCoreFilter = processServiceChannel.GetProcessPerformanceStats(sessionId, performanceStatsCoreFilter);

          // Map core to sdk
          if (performanceStatsCoreFilter != null)
          {
            // Process-level figures are copied one to one; the core's InCost and InDuration fields
            // map to the SDK's WithinCost and WithinDuration properties.
            processPerformanceStatsSdk.AverageCost = performanceStatsCoreFilter.AverageCost;
            // Average Duration in Seconds
            processPerformanceStatsSdk.AverageDurationInSeconds = performanceStatsCoreFilter.AverageDuration;
            processPerformanceStatsSdk.JobsInRange = performanceStatsCoreFilter.JobsInRange;
            processPerformanceStatsSdk.NumberOfJobsWithinCost = performanceStatsCoreFilter.NumberOfJobsInCost;
            processPerformanceStatsSdk.NumberOfJobsWithinDuration = performanceStatsCoreFilter.NumberOfJobsInDuration;
            processPerformanceStatsSdk.PercentageWithinCost = performanceStatsCoreFilter.PercentageInCost;
            processPerformanceStatsSdk.PercentageWithinDuration = performanceStatsCoreFilter.PercentageInDuration;

            // Maping of Node in Process
            if (performanceStatsCoreFilter.NodeStatistics != null)
            {
              // The SDK NodeStatistics is replaced with a fresh collection only when the core
              // returned one; otherwise it keeps whatever the new ProcessPerformanceStats started
              // with.
              processPerformanceStatsSdk.NodeStatistics = new NodePerformanceStatsCollection();
              foreach (DalsaTix.Core.Model.Processes.PerformanceDetails nodeStatCoreFilter in performanceStatsCoreFilter.NodeStatistics)
              {
                // Each returned node entry becomes one SDK entry, in the core's order; NodeId
                // comes from the returned entry, not from the request.
                NodePerformanceStats nodeStatSdk = new NodePerformanceStats();
                nodeStatSdk.PercentageOfOccurrencesInJobs = nodeStatCoreFilter.PercentOccurrences;
                nodeStatSdk.PercentageWithinDuration = nodeStatCoreFilter.PercentageInDuration;
                nodeStatSdk.AverageDurationInSeconds = nodeStatCoreFilter.AverageDuration;
                nodeStatSdk.AveragePendingTimeInSeconds = nodeStatCoreFilter.AveragePendingTime;
                nodeStatSdk.NumberOfOccurrences = nodeStatCoreFilter.NumberOfNodeOccurrences;
                nodeStatSdk.NodeId = nodeStatCoreFilter.NodeId;
                nodeStatSdk.NumberWithinDuration = nodeStatCoreFilter.NumberOfNodesInDuration;                

                processPerformanceStatsSdk.NodeStatistics.Add(nodeStatSdk);
              }              
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Every failure, including validator errors and channel faults, is passed through
        // ProcessExceptionAsFault, and its return value is what the caller sees thrown.
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      // Reached only after a successful call, since every failure path throws.
      return processPerformanceStatsSdk;

    }

    /// <summary>
    /// Replaces the resource members of one role within one process; all three inputs are converted
    /// to core form and forwarded in a single call, and nothing is returned.
    /// </summary>
    public void ReplaceProcessRoleMembers(string sessionId, ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
        // All three inputs must be non-null; an empty resources collection passes this check and
        // is forwarded as an empty core collection.
        ArgumentValidator.ValidateForNotNull("resources", resources);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {          
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();

          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = roleIdentity.ConvertToCoreModel();
          // ConvertCollectionToCoreModel fills the collection passed to it, so the empty core
          // collection must be created first.
          DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreResources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
          resources.ConvertCollectionToCoreModel(coreResources);

          processServiceChannel.ReplaceProcessRoleMembers(sessionId, coreProcessIdentity, coreRoleIdentity, coreResources);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Returns information on process events
    /// </summary>
    /// <param name="sessionId"></param>
    /// <param name="processIdentity"></param>
    public ProcessEventCollection GetProcessEvents(string sessionId, ProcessIdentity processIdentity)
    {
      // Returned unchanged, and so empty, when the core returns null; on success the caller never
      // gets null.
      ProcessEventCollection processEventsCollection = new ProcessEventCollection();
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Processes.ProcessEventCollection coreProcessEventsCollection = processServiceChannel.GetProcessEvents(sessionId, coreProcessIdentity);

          if (coreProcessEventsCollection != null)
          {
            // The SDK collection is filled in place from the core events, and only when the core
            // returned a collection.
            processEventsCollection.ConvertFromCoreModel(coreProcessEventsCollection);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return processEventsCollection;
    }

    /// <summary>
    /// Get Process Templates
    /// </summary>
    public ProcessIdentityCollection GetProcessTemplates(string sessionId, ProcessTemplateFilter filter)
    {
      // Built up from the templates below; stays empty when the core returns no collection.
      ProcessIdentityCollection processIdentityCollection = new ProcessIdentityCollection();
      try
      {
        ArgumentValidator.ValidateForNotNull("ProcessTemplateFilter", filter);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          // The SDK filter is converted as a whole to the core filter type before the core query
          // runs.
          DalsaTix.Core.Model.Processes.ProcessTemplateFilter coreFilter = filter.ConvertToCoreModel();
          DalsaTix.Core.Model.Processes.ProcessTemplateCollection processCollection = processServiceChannel.GetProcessTemplates(sessionId, coreFilter);

          if (processCollection != null)
          {
            
            // Only Id, Name and, when available, Version are taken from each template; everything
            // else on the core template is dropped.
            foreach (DalsaTix.Core.Model.Processes.ProcessTemplate processTemplate in processCollection)
            {
              ProcessIdentity processIdentity = new ProcessIdentity();
              processIdentity.Id = processTemplate.Id;
              processIdentity.Name = processTemplate.Name;
              // Version comes from the template's summary identity, so both the summary and its
              // identity must be present; otherwise Version keeps the value the new
              // ProcessIdentity starts with.
              if (processTemplate.ProcessSummary != null && processTemplate.ProcessSummary.Identity != null)
              {
                processIdentity.Version = processTemplate.ProcessSummary.Identity.Version;
              }
              processIdentityCollection.Add(processIdentity);
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return processIdentityCollection;
    }

    /// <summary>
    /// Treats the given process identity as a case definition and returns the processes the core
    /// associates with it, or an empty collection when the core returns null.
    /// </summary>
    public ProcessIdentityCollection GetCaseDefinitionAssociatedProcesses(string sessionId, ProcessIdentity processIdentity)
    {
      ProcessIdentityCollection associatedProcesses = new ProcessIdentityCollection();
      try
      {        
        ArgumentValidator.ValidateForNotNull("caseIdentity", processIdentity);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity caseIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Processes.ProcessIdentityCollection processes = processServiceChannel.GetProcessesAssociatedWithCaseDefinition(sessionId, caseIdentity);

          if (processes != null)
          {
            associatedProcesses.ConvertFromCoreModel(processes);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return associatedProcesses;
    }

    /// <summary>
    /// Asks the core whether the case definition can be copied; the value returned is always the
    /// core's answer, because any failure throws instead of returning the false set here.
    /// </summary>
    public bool CanCaseDefinitionBeCopied(string sessionId, ProcessIdentity processIdentity)
    {
      bool canBeCopied = false;
      try
      {        
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity caseIdentity = processIdentity.ConvertToCoreModel();
          canBeCopied = processServiceChannel.ValidateCaseDefinitionCanBeCopied(sessionId, caseIdentity);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return canBeCopied;
    }

    /// <summary>
    /// Returns the event associations of a case process, converted from the core collection; the
    /// result is empty when the core returns null.
    /// </summary>
    public EventAssociationCollection GetCaseProcessEventAssociations(string sessionId, ProcessIdentity processIdentity)
    {
      EventAssociationCollection eventAssociationCollection = new EventAssociationCollection();
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity caseIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Events.EventAssociationCollection eventAssociations = processServiceChannel.GetCaseEventAssociations(sessionId, caseIdentity);

          if (eventAssociations != null)
          {
            eventAssociationCollection.ConvertFromCoreModel(eventAssociations);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return eventAssociationCollection;
    }

    /// <summary>
    /// Returns the milestone associations of a case process the same way; the result is empty when
    /// the core returns null.
    /// </summary>
    public MilestoneAssociationCollection GetCaseProcessMilestoneAssociations(string sessionId, ProcessIdentity processIdentity)
    {
      MilestoneAssociationCollection milestoneAssociationCollection = new MilestoneAssociationCollection();
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity caseIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Milestones.MilestoneAssociationCollection milestoneAssociations = processServiceChannel.GetCaseMilestoneAssociations(sessionId, caseIdentity);

          if (milestoneAssociations != null)
          {
            milestoneAssociationCollection.ConvertFromCoreModel(milestoneAssociations);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return milestoneAssociationCollection;
    }

    /// <summary>
    /// Sets the RAG status of one process; both the identity and the status must be non-null before
    /// anything is converted.
    /// </summary>
    public void UpdateRagForProcess(string sessionId, ProcessIdentity processIdentity, RagStatus ragStatus)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("ragStatus", ragStatus);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity processProcessIdentity = processIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Processes.RagStatus processRagStatus = ragStatus.ConvertToCoreModel();

          // The core operation takes Id and Version as separate values, so they are read from the
          // converted core identity instead of passing the identity object.
          processServiceChannel.UpdateRagForProcess(sessionId, processProcessIdentity.Id, processProcessIdentity.Version, processRagStatus);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }
    #endregion

    #region Skins

    /// <summary>
    /// Returns the core's lock status string for a skin unchanged.
    /// </summary>
    public string IsSkinLocked(string sessionId, SkinIdentity skinIdentity)
    {
      string skinLockStatus = string.Empty;
      try
      {        
        ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
        // Both the skin and its Id must be present, since the Id is the only value passed on.
        ArgumentValidator.ValidateForNotNull("skinIdentity Id", skinIdentity.Id);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Skins.SkinIdentity coreSkinIdentity = skinIdentity.ConvertToCoreModel();
          // The core lock operations take a Skin rather than a SkinIdentity, so a new Skin is
          // built carrying only the Id; its other fields keep their defaults.
          DalsaTix.Core.Model.Skins.Skin coreSkin = new DalsaTix.Core.Model.Skins.Skin();
          coreSkin.SkinId = coreSkinIdentity.Id;
          skinLockStatus = processServiceChannel.IsSkinLocked(sessionId, coreSkin);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return skinLockStatus;
    }

    /// <summary>
    /// Locks a skin, sending the core the same Id-only Skin object as the status query.
    /// </summary>
    public void LockSkin(string sessionId, SkinIdentity skinIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
        ArgumentValidator.ValidateForNotNull("skinIdentity Id", skinIdentity.Id);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Skins.SkinIdentity coreSkinIdentity = skinIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Skins.Skin coreSkin = new DalsaTix.Core.Model.Skins.Skin();
          coreSkin.SkinId = coreSkinIdentity.Id;

          processServiceChannel.LockSkin(sessionId, coreSkin);

        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Unlocks a skin, with force choosing which core operation is used.
    /// </summary>
    public void UnlockSkin(string sessionId, SkinIdentity skinIdentity, bool force)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
        
        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Skins.SkinIdentity coreSkinIdentity = skinIdentity.ConvertToCoreModel();
          DalsaTix.Core.Model.Skins.Skin coreSkin = new DalsaTix.Core.Model.Skins.Skin();
          coreSkin.SkinId = coreSkinIdentity.Id;

          // The force flag is not forwarded; it only selects between two separate core operations,
          // UnlockSkinForce and UnlockSkin.
          if (force)
          {
            processServiceChannel.UnlockSkinForce(sessionId, coreSkin);
          }
          else
          {            
            processServiceChannel.UnlockSkin(sessionId, coreSkin);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    #endregion


    #region Process
    /// <summary>
    /// Releases a process lock either forcibly or on behalf of a given lock holder.
    /// </summary>
    public void UnlockProcess(string sessionId, ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo, bool force)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("processIdentity Id", processIdentity.Id);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();
          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

          if (force)
          {
            // The forced path needs no lock holder, so lockResourceInfo may be null when force is
            // true.
            processServiceChannel.UnlockProcessForce(sessionId, coreProcessIdentity);
          }
          else
          {
            // These checks run only on the non-forced path, so a null holder causes a fault only
            // when force is false; they sit inside the try, so the catch converts that failure
            // too.
            ArgumentValidator.ValidateForNotNull("lockResourceInfo", lockResourceInfo);
            ArgumentValidator.ValidateForNotNull("lockResourceInfo Id", lockResourceInfo.Id);
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = lockResourceInfo.ConvertToCoreModel();

            processServiceChannel.UnlockProcess(sessionId, coreProcessIdentity, coreResourceIdentity);
          }
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }
    #endregion

    #region Usage and maintenance
    /// <summary>
    /// Asks whether a variable is used by skins, sending the core the variable's converted Id
    /// together with the process identity.
    /// </summary>
    public bool IsSkinVariableInUse(string sessionId, VariableIdentity variable, ProcessIdentity processIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("processIdentity Id", processIdentity.Id);

        ArgumentValidator.ValidateForNotNull("variable", variable);
        ArgumentValidator.ValidateForNotNull("variable Id", variable.Id);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
            CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          var processServiceChannel = processServiceChannelFactory.CreateChannel();
          var coreProcessIdentity = processIdentity.ConvertToCoreModel();

          var coreVariable = variable.ConvertToCoreModel();

          // Returning from inside the using still disposes the factory, and the catch still covers
          // the core call.
          return
              processServiceChannel.DoesSkinVariableInUse(
                  sessionId,
                  coreVariable.Id, coreProcessIdentity);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Asks whether a variable is in use by processes associated with the given process.
    /// </summary>
    public bool IsVariableInUse(string sessionId, ProcessIdentity processIdentity, short processType, VariableIdentity variableIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("processIdentity Id", processIdentity.Id);

        ArgumentValidator.ValidateForNotNull("variable", variableIdentity);
        ArgumentValidator.ValidateForNotNull("variable Id", variableIdentity.Id);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
            CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          var processServiceChannel = processServiceChannelFactory.CreateChannel();

          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

          DalsaTix.Core.Model.Variables.VariableIdentity coreVariableIdentity = variableIdentity.ConvertToCoreModel();

          // The short is cast directly to ProcessType; C# enum casts do not check that the value
          // is a defined member, so any short value reaches the core.
          ProcessType coreProcessType = (ProcessType)processType;

          return processServiceChannel.IsVariableInUseAssocProcesses(sessionId, coreProcessIdentity, coreProcessType, coreVariableIdentity);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Asks whether a state is in use by processes associated with the given process.
    /// </summary>
    public bool IsStateInUseAssociatedProcesses(string sessionId, ProcessIdentity processIdentity, short processType, StateIdentity stateIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("processIdentity Id", processIdentity.Id);

        ArgumentValidator.ValidateForNotNull("stateIdentity", stateIdentity);
        // Here the state is checked by Name rather than by Id, so Name is the field that must be
        // present.
        ArgumentValidator.ValidateForNotNull("stateIdentity Name", stateIdentity.Name);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory =
            CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          var processServiceChannel = processServiceChannelFactory.CreateChannel();

          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

          DalsaTix.Core.Model.States.StateIdentity coreStateIdentity = stateIdentity.ConvertToCoreModel();

          // The same unchecked short-to-enum cast as in IsVariableInUse.
          ProcessType coreProcessType = (ProcessType)processType;

          return processServiceChannel.IsStateInUseAssocProcesses(sessionId, coreProcessIdentity, coreProcessType, coreStateIdentity);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Only the session is sent; there are no further arguments to validate.
    /// </summary>
    public void ResetQualityCounts(string sessionId)
    {
      try
      {
        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          IProcessService processServiceChannel = processServiceChannelFactory.CreateChannel();

          processServiceChannel.ResetQualityCounts(sessionId);
        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }
    }

    /// <summary>
    /// Reverts a process using the given options and returns the resulting version.
    /// </summary>
    public ProcessVersion2 RevertProcess(string sessionId, ProcessIdentity processIdentity, RevertProcessOptions revertProcessOptions)
    {
      // Stays at its defaults if the core returns no version.
      ProcessVersion2 processVersion = new ProcessVersion2();
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        ArgumentValidator.ValidateForNotNull("revertProcessOptions", revertProcessOptions);

        using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
        {
          var processServiceChannel = processServiceChannelFactory.CreateChannel();

          DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

          DalsaTix.Core.Model.Processes.RevertProcessOptions coreRevertProcessOptions = revertProcessOptions.ConvertToCoreModel();

          // The revert call also needs the process itself, so GetProcess on this service is called
          // with the SDK identity and its result is converted to the core model.
          DalsaTix.Core.Model.Processes.Process process = this.GetProcess(sessionId, processIdentity).ConvertToCoreModel();

          DalsaTix.Core.Model.Processes.ProcessVersion coreProcessVersion = processServiceChannel.RevertProcess(sessionId, coreProcessIdentity, coreRevertProcessOptions, process);

          // The version is converted only when the core returned one; otherwise the default
          // ProcessVersion2 created above is returned.
          if(coreProcessVersion != null)
          {
            processVersion.ConvertFromCoreModel(coreProcessVersion);
          }

        }
      }
      catch (Exception ex)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
      }

      return processVersion;
    }
    #endregion
  }
}
