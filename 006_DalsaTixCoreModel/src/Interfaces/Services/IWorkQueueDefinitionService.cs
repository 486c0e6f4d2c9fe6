using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the service interface for work queue definitions.
    /// </summary>
    [ServiceContract]
    public interface IWorkQueueDefinitionService
    {
        /// <summary>
        /// Adds the work queue definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="isImport">if set to true import variables and process maps when creating.</param>
        /// <param name="overwrite">if the workqueue definition already exists then overwrite the work queue.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool isImport, bool overwrite);

        /// <summary>
        /// Copies the work queue definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">workQueueDefinitionIdentity</param>
        /// <returns>Returns Newly copied work queue identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity CopyWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Deletes the work queue definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work Queue Definition Identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the work queue definition Identity collection.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionFilter">work Queue Definition Filter</param>
        /// <returns>Collection of Work queue defintion identities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(string sessionId, WorkQueueDefinitionFilter workQueueDefinitionFilter);

        /// <summary>
        /// Gets the field names for a particular definition Id.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <returns>Returnc WorkQueueDefinitionFieldCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the Fields for a particular workqueue definition name.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <returns>Returns WorkQueueDefinitionFieldCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the work queue definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <param name="workTypeOptions">work Type Options</param>
        /// <returns>Returns WorkQueueDefinition</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinition GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkTypeOptions workTypeOptions);

        /// <summary>
        /// Gets the work queue metadata.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionId">work Queue Definition Id</param>
        /// <returns>Returns the work queue metadata</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetWorkQueueMetadata(string sessionId, string workQueueDefinitionId);

        /// <summary>
        /// Gets the work queue meta data for name.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionName">The work queue definition name.</param>
        /// <returns>Returns the work queue metadata</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetWorkQueueMetadataForName(string sessionId, string workQueueDefinitionName);

        /// <summary>
        /// Gets the work queue definition name for identifier.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work Queue definition Identity</param>
        /// <returns>Returns WorkQueueDefinitionIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetWorkQueueDefinitionNameForId(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Retrieves Definiiton Id and UpdateId for a job
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="jobIdentity">job identity</param>
        /// <returns>Returns WorkQueueDefinitionSummary</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionSummary GetDefinitionIdAndUpdateIdForJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the listname for Job v1
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="jobIdentity">job identity</param>
        /// <returns>Returns WorkQueueDefinitionIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetDefinitionIdForJob(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Gets the work queue definition identifier.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueName">The work queue name.</param>
        /// <returns>Returns WorkQueueDefinitionIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetWorkQueueDefinitionId(string sessionId, WorkQueueDefinitionIdentity workQueueName);

        /// <summary>
        /// Gets the definition name for map.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>Returns WorkQueueDefinitionIdentity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentity GetDefinitionNameForMap(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the field names for a particular definition Id.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <returns>Returns WorkQueueDefinitionFieldCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionFieldCollection GetFieldNamesForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the date when a workQueueDefinition was last updated.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <returns>Returns the last update date and time of the workqueue definition.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetLastUpdateDateTimeForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the map associations for definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <returns>Returns ProcessSummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessSummaryCollection GetMapAssociationsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the Scopes for work queue definition fields.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinition">work queue definition</param>
        /// <returns>Returns WorkQueueDefinitionFieldCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionFieldCollection GetScopeForFieldInDefinition(string sessionId, WorkQueueDefinition workQueueDefinition);

        /// <summary>
        /// Gets the work queue definitions a resource is allocated to in a particular category.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="categoryIdentity">category Identity</param>
        /// <param name="resourceIdentity">resource Identity</param>
        /// <returns>Returns workqueueDefinition ids</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsForResource(string sessionId, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Updates the work queue definition.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="overwrite">overwrite if checked out by another</param>
        /// <param name="updateOptions">The update options.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite, UpdateWorkQueueDefinitionOptions updateOptions);

        /// <summary>
        /// Add the work queue definition variables to a job.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="jobIdentity">job Identity</param>
        /// <param name="workQueueDefinitionIdentity">workQueueDefinition Identity</param>
        /// <param name="variableCollection">variable collection</param>
        /// <param name="updateJobIdentity">Update job identity, if this is different</param>
        /// <param name="deleteDataFirst">if true data will be deleted before adding the variables</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWorkQueueDefinitionVariablesToJob(string sessionId, JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, VariableCollection variableCollection, JobIdentity updateJobIdentity, bool deleteDataFirst);

        /// <summary>
        /// Updates the work queue definition variable of a job.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="jobIdentity">job Identity</param>
        /// <param name="workQueueDefinitionIdentity">work queue definition Identity</param>
        /// <param name="variable">variable</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkQueueDefinitionVariableForJob(string sessionId, JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, Variable variable);

        /// <summary>
        /// Updates the work queue definition variables job.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="singleOwnerId">single owner id</param>
        /// <param name="updateJobIdentity">update job identity</param>
        /// <param name="workQueueDefinitionIdentity">workqueue definition identity</param>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="variableCollection">variable collection</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWorkQueueDefinitionVariablesForJob(string sessionId, bool singleOwnerId, JobIdentity updateJobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity jobIdentity, VariableCollection variableCollection);

        /// <summary>
        /// Gets the work queue definition collection.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="workQueueDefinitionIdentity">work Queue Definition Identity</param>
        /// <returns>Returns WorkQueueDefinitionCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkQueueDefinitionCollection GetWorkQueueDefinitionCollection(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the work patterns a work queue defintion's WorkSchedule is using
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="resourceIdentity">resource identity, if specified filter by resource</param>
        /// <returns>Returns WorkPatternCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkPatternCollection GetWorkPatternsForResource(string sessionId, ResourceIdentity resourceIdentity);
    }
}
