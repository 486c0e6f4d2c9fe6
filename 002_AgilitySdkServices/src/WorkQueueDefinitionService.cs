using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Processes;
using WorkTypeOptions = Agility.Sdk.Model.Interfaces.Services.WorkTypeOptions;

namespace Agility.Sdk.Services
{
  /// <summary>
  /// An implementation of the <see cref="Sdk.Model.Interfaces.Services.IWorkQueueDefinitionService"/> interface.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class WorkQueueDefinitionService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IWorkQueueDefinitionService
  {
      /// <summary>
      /// Gets all information relevant for the Workqueue Definitions properties grid.
      /// </summary>
      /// <param name="sessionId">The session identity.</param>
      /// <param name="workQueueDefinitionIdentity">The identity of workqueue definition.</param>
      /// <returns>The workqueue definition field collection for the Workqueue Definitions grid.</returns>
      public WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          // Each public method opens its own core channel factory and disposes it before
          // returning, so no channel is reused across calls.
          WorkQueueDefinitionFieldCollection workQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = null;

          try
          {
              // sessionId is not checked here, so a null or empty session is passed on to the core
              // service to reject.
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

              //Call core service
              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();

                  var workQueueDefinitionFieldCollection = workQueueDefinitionService.GetFieldDetailsForDefinition(sessionId, coreWorkQueueDefinitionIdentity);

                  workQueueDefinitionFields.ConvertFromCoreModel(workQueueDefinitionFieldCollection);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return workQueueDefinitionFields;
      }

      /// <summary>
      /// Get a collection of the available work queue definitions
      /// </summary>
      /// <param name="sessionId">The session identity.</param>
      /// <param name="workQueueDefinitionFilter">The filter for getting the collection.</param>
      /// <returns>A collection of the available work queue definitions.</returns>
      public WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(string sessionId, WorkQueueDefinitionFilter workQueueDefinitionFilter)
      {
          // If the core call fails the empty collection is never returned, because the catch
          // always rethrows.
          WorkQueueDefinitionIdentityCollection workQueueDefinitions = new WorkQueueDefinitionIdentityCollection();
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFilter coreWorkQueueDefinitionFilter = null;

          try
          {
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionFilter", workQueueDefinitionFilter);
              //Call core service
              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  coreWorkQueueDefinitionFilter = workQueueDefinitionFilter.ConvertToCoreModel();

                  DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection qorkQueueDefinitionCollection = workQueueDefinitionService.GetWorkQueueDefinitions(sessionId, coreWorkQueueDefinitionFilter);

                  workQueueDefinitions.ConvertFromCoreModel(qorkQueueDefinitionCollection);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return workQueueDefinitions;
      }

      /// <summary>
      /// Get a particular work queue defintion.
      /// </summary>
      /// <param name="sessionId">The session identity.</param>
      /// <param name="workQueueDefinitionIdentity">The identity of workqueue definition.</param>
      /// <returns>A specific definition map.</returns>
      public WorkQueueDefinition GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          // The older entry point always fetches without maintenance access, so existing callers
          // keep that behaviour.
          var workQueueDefinition = GetWorkQueueDefinition2(sessionId, workQueueDefinitionIdentity, new WorkTypeOptions
          {
              ApplyMaintenanceAccess = false
          });

          return workQueueDefinition;
      }

      /// <summary>
      /// Get a particular work queue defintion.
      /// </summary>
      /// <param name="sessionId">The session identity.</param>
      /// <param name="workQueueDefinitionIdentity">The identity of workqueue definition.</param>
      /// <param name="workTypeOptions">Class to indicate what settings need to be used while fetching the workQueueDefinition.</param>
      /// <returns>A specific definition map.</returns>
      public WorkQueueDefinition GetWorkQueueDefinition2(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkTypeOptions workTypeOptions)
      {
          WorkQueueDefinition workQueueDefinition = new WorkQueueDefinition();
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = null;

          try
          {
              // Both arguments are checked before any channel is opened, so invalid input never
              // reaches the core service.
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);
              ArgumentValidator.ValidateForNotNull("workTypeOptions", workTypeOptions);

              // Call core service
              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  var workQueueOptions = workTypeOptions.ConvertToCoreModel();
                  coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();

                  var coreWorkQueueDefinition = workQueueDefinitionService.GetWorkQueueDefinition(sessionId, coreWorkQueueDefinitionIdentity, workQueueOptions);

                  workQueueDefinition.ConvertFromCoreModel(coreWorkQueueDefinition);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return workQueueDefinition;
      }

      /// <summary>
      /// Deletes workqueue definition from the database
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="workQueueDefinitionIdentity">workqueue definition identity to delete</param>
      public void DeleteWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = null;

          try
          {
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();

                  coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();
                  workQueueDefinitionService.DeleteWorkQueueDefinition(sessionId, coreWorkQueueDefinitionIdentity);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }
      }

      /// <summary>
      /// Updates workqueue definition in the database
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="workQueueDefinition">workqueue definition to update</param>
      /// <return>success or failure for concurrency check</return>
      public bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite)
      {
          // Returns the core concurrency result: false means the update was not applied, which
          // overwrite=true can override.
          var workQueueDefinitionCore = default(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition);
          DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions updateWorkQueueDefinitionOptions = default(DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions);
          var result = false;
          try
          {
              // Validation
              ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  workQueueDefinitionCore = workQueueDefinition.ConvertToCoreModel();
                  // Default core options are passed, so this version behaves like
                  // UpdateWorkQueueDefinition2 called with default options.
                  updateWorkQueueDefinitionOptions = new DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions();
                  result = workQueueDefinitionService.UpdateWorkQueueDefinition(sessionId, workQueueDefinitionCore, overwrite, updateWorkQueueDefinitionOptions);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return result;
      }

      /// <summary>
      /// Updates workqueue definition in the database
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="workQueueDefinition">workqueue definition to update</param>
      /// <return>success or failure for concurrency check</return>
      public bool UpdateWorkQueueDefinition2(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite, Agility.Sdk.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions updateOptions)
      {
          var workQueueDefinitionCore = default(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition);
          DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions updateWorkQueueDefinitionOptions = default(DalsaTix.Core.Model.WorkQueueDefinitions.UpdateWorkQueueDefinitionOptions);
          var result = false;
          try
          {
              // Validation
              ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);
              ArgumentValidator.ValidateForNotNull("updateOptions", updateOptions);

              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  workQueueDefinitionCore = workQueueDefinition.ConvertToCoreModel();
                  // Caller-supplied options are converted and take the place of the defaults used
                  // by UpdateWorkQueueDefinition.
                  updateWorkQueueDefinitionOptions = updateOptions.ConvertToCoreModel();
                  result = workQueueDefinitionService.UpdateWorkQueueDefinition(sessionId, workQueueDefinitionCore, overwrite, updateWorkQueueDefinitionOptions);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return result;
      }

      /// <summary>
      /// Adds workqueue definition to the database
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="workQueueDefinition">workqueue definition to add</param>
      public void AddWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition)
      {
          var workQueueDefinitionCore = default(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition);

          try
          {
              // Validation
              ArgumentValidator.ValidateForNotNull("workQueueDefinition", workQueueDefinition);

              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();

                  workQueueDefinitionCore = workQueueDefinition.ConvertToCoreModel();
                  // Added definitions are never marked for automatic population, whatever the
                  // client sent.
                  workQueueDefinitionCore.Identity.AutomaticallyPopulate = false;

                  // Marked as a non-import add that does not update processes; an import path must
                  // pass different flags.
                  workQueueDefinitionService.AddWorkQueueDefinition(sessionId, workQueueDefinitionCore, isImport: false, overwrite: false);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }
      }

      /// <summary>
      /// Gets the id of newly created queue definition after copying the existing workqueue definition.
      /// </summary>
      /// <param name="sessionId">session Id</param>
      /// <param name="workQueueDefinitionIdentity">WorkQueueDefinition identity to be copied.</param>
      /// <returns>Newly created WorkQueueDefinition identity.</returns>
      public WorkQueueDefinitionIdentity CopyWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          // Stays null when the core service returns no copy, so callers must handle a null
          // result.
          WorkQueueDefinitionIdentity sdkworkQueueDefinitionIdentity = default(WorkQueueDefinitionIdentity);

          try
          {
              // Validation
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();

                  DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity copiedWorkQueueDefinitionIdentity = workQueueDefinitionService.CopyWorkQueueDefinition(sessionId, coreWorkQueueDefinitionIdentity);

                  if (copiedWorkQueueDefinitionIdentity != null)
                  {
                      sdkworkQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                      sdkworkQueueDefinitionIdentity.ConvertFromCoreModel(copiedWorkQueueDefinitionIdentity);
                  }
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return sdkworkQueueDefinitionIdentity;
      }

      /// <summary>
      /// Get the collection of processes associated with the workqueue definition
      /// </summary>
      /// <param name="sessionId">session id</param>
      /// <param name="workQueueDefinitionIdentity">work queue definition identity</param>
      /// <returns>collection of process summaries</returns>
      public ProcessSummaryCollection GetWorkQueueDefinitionAssociatedProcesses(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          ProcessSummaryCollection assocMapCollection = new ProcessSummaryCollection();
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = null;

          try
          {
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

              //Call core service
              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();

                  // The core method returns map associations, which are converted into SDK process
                  // summaries.
                  var coreMapCollection = workQueueDefinitionService.GetMapAssociationsForDefinition(sessionId, coreWorkQueueDefinitionIdentity);

                  assocMapCollection.ConvertFromCoreModel(coreMapCollection);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }

          return assocMapCollection;
      }

      /// <summary>
      /// Get the work queue xml metadata
      /// </summary>
      /// <param name="sessionId">The session identity.</param>
      /// <param name="workQueueDefinitionIdentity">Identity of the work queue definition.</param>
      /// <returns>XML metadata</returns>
      public string GetWorkQueueMetadata(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
      {
          DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity coreWorkQueueDefinitionIdentity = null;
          // The initial empty value is never returned: the result comes from inside the using
          // block, and every failure rethrows.
          string xmlMetaData = string.Empty;

          try
          {
              ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

              //Call core service
              using (CoreServiceChannelFactory<IWorkQueueDefinitionService> factory = CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
              {
                  IWorkQueueDefinitionService workQueueDefinitionService = factory.CreateChannel();
                  coreWorkQueueDefinitionIdentity = workQueueDefinitionIdentity.ConvertToCoreModel();

                  // Only the Id of the converted identity is sent to the core service.
                  return workQueueDefinitionService.GetWorkQueueMetadata(sessionId, coreWorkQueueDefinitionIdentity.Id);
              }
          }
          catch (Exception exception)
          {
              // Process exception as fault and add it to propmpt message queue
              throw ExceptionHandler.ProcessExceptionAsFault(exception);
          }
      }
  }  
}
