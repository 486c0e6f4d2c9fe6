namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    #region IWorkQueueDefinitionRepository

    /// <summary>
    /// This Interface declares method to access Work QueueDefinition Repository
    /// </summary>
    public interface IWorkQueueDefinitionRepository
    {
        #region JobVariable

        /// <summary>
        /// Gets the job work queue definition fields.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="fieldCount">The field count.</param>
        /// <param name="includeIsNullCheck">if set to true to include the null check</param>
        /// <returns>The Definition fields collection</returns>
        WorkQueueDefinitionSummaryCollection GetJobWorkQueueDefinitionFields(JobIdentity jobIdentity, int fieldCount, bool includeIsNullCheck);

        /// <summary>
        /// Gets the job work queue definition.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>The Definition identity</returns>
        WorkQueueDefinitionIdentity GetJobWorkQueueDefinition(JobIdentity jobIdentity);
        #endregion JobVariable

        #region WorkQueueDefinition

        /// <summary>
        /// Adds the work queue definitions.
        /// </summary>
        /// <param name="workQueueDefinitions">The work queue definitions.</param>
        /// <param name="overwrite">if set to true if data to be overwritten.</param>
        void AddWorkQueueDefinitions(WorkQueueDefinitionCollection workQueueDefinitions, bool overwrite);

        /// <summary>
        /// Adds the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="isImport">if set to true This is an import.</param>
        /// <param name="overwrite">Whether to overwrite</param>
        /// <param name="rollbackLog">The rollback log.</param>
        /// <returns>The <see cref="ProcessImportItemValidationData"/>.</returns>
        ProcessImportItemValidationData AddWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool isImport, bool overwrite, ref RollbackLog rollbackLog);

        /// <summary>
        /// Gets the field details for work queue definition.
        /// </summary>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="isWorkqueueDefinitionExists">if set to <c>true</c> Work Queue Definition Exists.</param>
        /// <returns>
        /// <see cref="WorkQueueDefinitionFieldCollection"/>
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Workqueue", Justification = "This is required as agreed with Arch team")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is required as agreed with Arch team")]
        WorkQueueDefinitionFieldCollection GetFieldDetailsForWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinition, ref bool isWorkqueueDefinitionExists);

        /// <summary>
        /// gets the work queue definition id.
        /// </summary>
        /// <param name="workQueueName">The work queue definition identity.</param>
        void GetWorkQueueDefinitionId(WorkQueueDefinitionIdentity workQueueName);

        /// <summary>
        /// Gets the category id for work queue definition id.
        /// </summary>
        /// <param name="workQueueDefinitionId">The work queue definition id.</param>
        /// <returns>
        /// The category id
        /// </returns>
        CategoryIdentity GetCategoryForWorkQueueDefinitionId(string workQueueDefinitionId);

        /// <summary>
        /// Updates the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <param name="overwrite">if set to true [overwrite].</param>
        /// <param name="isImport">if set to true if this is an import.</param>
        /// <param name="currentWorkQueueDefinition">The current work queue definition.</param>
        /// <param name="getRollbackLogData">if set to true [get rollback log data].</param>
        /// <returns>
        /// whether operation was success.
        /// </returns>
        bool UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition, bool overwrite, bool isImport, WorkQueueDefinition currentWorkQueueDefinition, bool getRollbackLogData);

        /// <summary>
        /// Gets the category id for WQDefinition id.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>
        /// The category id
        /// </returns>
        CategoryIdentity GetCategoryIdForWQDefinitionId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the definition id and update id for job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>The definition summary.</returns>
        WorkQueueDefinitionSummary GetDefinitionIdAndUpdateIdForJob(JobIdentity jobIdentity);

        /// <summary>
        /// gets the definition id for job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>The Workqueue Definition Identity</returns>
        WorkQueueDefinitionIdentity GetDefinitionIdForJob(JobIdentity jobIdentity);

        /// <summary>
        /// Gets the Definition associated with the Process.
        /// </summary>
        /// <param name="processIdentity">The Process' Identity.</param>
        /// <returns>The Workqueue Definition</returns>
        WorkQueueDefinitionIdentity GetDefinitionNameForMap(ProcessIdentity processIdentity);

        /// <summary>
        /// gets the field details for association.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>field details are returned.</returns>
        WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the field details for association.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>field details are returned.</returns>
        WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// Gets the associated category for workQueueDefinition.
        /// </summary>
        /// <param name="workQueueIdentity">
        /// The work queue identity.
        /// </param>
        /// <returns>
        /// The category associated.
        /// </returns>
        CategoryIdentity GetAssociatedCategoryForWorkQueueDefinitionIdentity(WorkQueueDefinitionIdentity workQueueIdentity);

        /// <summary>
        /// gets field / column names for a particular workqueue.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>field / column names are returned for the workqueue</returns>
        WorkQueueDefinitionFieldCollection GetFieldNamesForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the last update date time for workQueueDefinition.
        /// DateTime.MinValue is returned if no valid DefinitionId is passed.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>the datetime.</returns>
        DateTime GetLastUpdateDateTimeForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the processes associated with the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <returns>the associated processes.</returns>
        ProcessSummaryCollection GetMapAssociationsForDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the position and type of a field in the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="workQueueDefinitionField">The work queue definition field.</param>
        /// <returns>the field with its position and type.</returns>
        WorkQueueDefinitionField GetPositionAndTypeForFieldInDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, WorkQueueDefinitionField workQueueDefinitionField);

        /// <summary>
        /// gets the scope of the fields in the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinition">The work queue definition.</param>
        /// <returns>the fields with their scope.</returns>
        WorkQueueDefinitionFieldCollection GetScopeForFieldInDefinition(WorkQueueDefinition workQueueDefinition);

        /// <summary>
        /// Gets the work queue definitions.
        /// </summary>
        /// <param name="workQueueDefinitionFilter"><see cref="WorkQueueDefinitionFilter" /></param>
        /// <returns>
        ///     <see cref="WorkQueueDefinitionIdentityCollection" />
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(WorkQueueDefinitionFilter workQueueDefinitionFilter);

        /// <summary>
        /// Gets the work queue definitions for resource.
        /// </summary>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>
        ///     <see cref="WorkQueueDefinitionIdentityCollection" />
        /// </returns>
        WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsForResource(CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the work queue definitions Identity collection.
        /// </summary>
        /// <param name="workQueueDefinitionFilter"><see cref="WorkQueueDefinitionFilter" /></param>
        /// <returns>
        ///     <see cref="WorkQueueDefinitionIdentityCollection" />
        /// </returns>
        WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitionsInCategory(WorkQueueDefinitionFilter workQueueDefinitionFilter);

        /// <summary>
        /// Deletes the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="ignoreAssociatedProcess">if set to true if an associated process is present while deleting work queue definition.</param>
        /// <param name="associatedProcess">The associated process.</param>
        void DeleteWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, bool ignoreAssociatedProcess, ProcessIdentity associatedProcess);

        #endregion WorkQueueDefinition

        #region WorkQueueDefinitionVariable

        /// <summary>
        /// Adds the work queue definition variables to job.
        /// </summary>
        /// <param name="jobIdentity">The job identity</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="variableCollection">The variable collection whose values need to be added to the job's workqueue.</param>
        /// <param name="updateJobIdentity">The updated Job Identity</param>
        /// <param name="jobUpgradeMode">true if this is a job upgrade</param>
        void AddWorkQueueDefinitionVariablesToJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, VariableCollection variableCollection, JobIdentity updateJobIdentity, bool jobUpgradeMode);

        /// <summary>
        /// updates the work queue definition variable for job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="variable">The variable.</param>
        void UpdateWorkQueueDefinitionVariableForJob(JobIdentity jobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, Variable variable);

        /// <summary>
        /// updates the workqueue variables for job.
        /// </summary>
        /// <param name="singleOwnerId">Whether the variables collection only contains variables for a single Owner (Workitem) Id.</param>
        /// <param name="updateJobIdentity">The updated Job Identity</param>
        /// <param name="workQueueDefinitionIdentity">The definition identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="variableCollection">The variable collection</param>
        void UpdateWorkQueueDefinitionVariablesForJob(bool singleOwnerId, JobIdentity updateJobIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, JobIdentity jobIdentity, VariableCollection variableCollection);
        #endregion WorkQueueDefinitionVariable

        #region WorkQueue

        /// <summary>
        /// Adds the metadata to job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="workQueueDefinitionSummary">The work queue definition summary.</param>
        /// <param name="metadataCollection">The metadata collection.</param>
        void AddMetadataToJob(JobIdentity jobIdentity, WorkQueueDefinitionSummary workQueueDefinitionSummary, WorkQueueMetadataCollection metadataCollection);

        /// <summary>
        /// gets the work queue definition.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity"><see cref="WorkQueueDefinitionIdentity"/></param>
        /// <returns><see cref="WorkQueueDefinition"/></returns>
        WorkQueueDefinition GetWorkQueueDefinition(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

        /// <summary>
        /// gets the work queue definition xml.
        /// </summary>
        /// <param name="workQueueDefinitionId">The work queue definition id.</param>
        /// <returns>xml string</returns>
        string GetWorkQueueMetadata(string workQueueDefinitionId);

        /// <summary>
        /// gets the work queue metadata for workQueueDefinitionName.
        /// </summary>
        /// <param name="workQueueDefinitionName">The work queue definition name.</param>
        /// <returns>XML string</returns>
        string GetWorkQueueMetadataForName(string workQueueDefinitionName);

        /// <summary>
        /// Gets the name for the wqdefinition Id.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">The work queue identity.</param>
        /// <returns>
        /// the work queue definition identity.
        /// </returns>
        WorkQueueDefinitionIdentity GetWorkQueueDefinitionNameForId(WorkQueueDefinitionIdentity workQueueDefinitionIdentity);
        #endregion WorkQueue

        #region ArchiveVariable

        /// <summary>
        /// gets the metadata collection of the finished job.
        /// </summary>
        /// <param name="jobIdentity">The JobIdentity</param>
        /// <param name="fieldCount">The no. of columns</param>
        /// <returns> The WorkQueueDefinitionSummaryCollection.</returns>
        WorkQueueDefinitionSummaryCollection GetFinishedJobMetadata(JobIdentity jobIdentity, int fieldCount);

        /// <summary>
        /// Adds the finished meta data collection to live job.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="workQueueDefinitionSummaryCollection">The metadata collection.</param>
        void AddFinishedMetadataCollectionToLiveJob(JobIdentity jobIdentity, WorkQueueDefinitionSummaryCollection workQueueDefinitionSummaryCollection);
        #endregion ArchiveVariable

        /// <summary>
        /// gets the work queue definition Collection.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>Work queue definition collection</returns>
        WorkQueueDefinitionCollection GetWorkQueueDefinitionCollection(ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the work queue definitions.
        /// </summary>
        /// <param name="workQueueDefinitionIds">If not null, only work queue definition with id in the collection are returned</param>
        /// <returns>The Work queue definition collection</returns>
        WorkQueueDefinitionCollection GetWorkQueueDefinitions(StringCollection workQueueDefinitionIds);

        /// <summary>
        /// Gets the work queue definition identities for the categories
        /// </summary>
        /// <param name="packageArtifactFilter">The restriction to be applied</param>
        /// <returns>The Work queue definition identity collection</returns>
        WorkQueueDefinitionIdentityCollection GetWorkTypeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
        
        /// <summary>
        /// Returns the Workqueue variable scope based on the variablecollection passed
        /// </summary>
        /// <param name="variableCollection">Variablecollection.</param>
        /// <param name="workQueueDefinitionFieldCollection">WorkQueueDefinitionFieldCollection</param>
        /// <param name="updateJobIdentity">Job Identity</param>        
        /// <returns>WorkQueueDefinitionFieldCollection</returns>
        WorkQueueDefinitionFieldCollection GetWorkQueueDefinitionFieldValuesBasedOnScope(VariableCollection variableCollection, WorkQueueDefinitionFieldCollection workQueueDefinitionFieldCollection, JobIdentity updateJobIdentity);

        /// <summary>
        /// Gets a unique name for the given Work Queue Definition.  The name
        /// will bit unique in the given Category.
        /// </summary>
        /// <param name="workQueueDefinitionIdentity">
        /// The identity of the Work Queue Definition to evaluate.
        /// </param>
        /// <param name="category">
        /// The category whose Work Queue definitions we are checking against.
        /// </param>
        /// <param name="copyNumber">
        /// The copy number used to determine if we should start at 1 and work up
        /// to the desired copy number.
        /// </param>
        /// <returns>
        /// A string object representing the unique name given the inputs.
        /// </returns>
        string GetUniqueWorkQueueDefinitionName(WorkQueueDefinitionIdentity workQueueDefinitionIdentity, CategoryIdentity category, short copyNumber);
    }
    #endregion IWorkQueueDefinitionRepository

}
