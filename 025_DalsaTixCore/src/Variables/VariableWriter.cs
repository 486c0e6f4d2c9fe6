namespace DalsaTix.Core.Variables
{
    #region Assembly References

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.DynamicResources;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.WorkQueueDefinitions;
    using AF = DalsaTix.Core.Model.Factories;
    using CommonModel = DalsaTix.Core.Model;

    #endregion Assembly References

    /// <summary>
    /// This class is used to write variable data.
    /// </summary>
    public class VariableWriter
    {
        #region Methods

        /// <summary>
        /// This method adds variables for a process job.
        /// </summary>
        /// <param name="jobIdentity">This is the job identity to which the variables belong.</param>
        /// <param name="variables">These are the variables to add.</param>
        /// <param name="useVariableOwnerId">This flag specifies that the variable ownerId should be set to the job variable ownerId value.</param>
        /// <param name="ignoreDuplicates">This flag indicates whether to ignore duplicate variables or not.</param>
        /// <param name="checkForTypeClashes">This flag indicates whether to check for variable type clashes or not.</param>
        /// <param name="upgradeJob">This flag indicates whether the variables are being added when upgrading a job.</param>
        /// <returns>A collection of variable names that were added.</returns>
        public VariableSummaryCollection AddJobVariables(JobIdentity jobIdentity, VariableCollection variables, bool useVariableOwnerId, bool ignoreDuplicates, bool checkForTypeClashes, bool upgradeJob)
        {
            // The scope is completed only when the repository call returns without throwing.
            // Leaving the using block without Complete rolls the writes back.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Add the job variables.
                var variableSummaryCollection = RepositoryFactory.CreateVariableRepository().AddJobVariables(jobIdentity, variables, useVariableOwnerId, ignoreDuplicates, checkForTypeClashes, upgradeJob);
                //Commit the transaction if all was successful.
                transactionScope.Complete();

                return variableSummaryCollection;
            }
        }

        /// <summary>
        /// This method updates a job's variable list by modifying existing variables, removing missing ones and adding new ones.
        /// </summary>
        /// <param name="job">This is the job to update the variables for.</param>
        /// <param name="variables">These are the updated variables.</param>
        /// <param name="actualVariables">These are the variables that were actually updated.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public void UpdateJobVariables(Job job, VariableCollection variables, ResourceIdentity loggedOnResource,
                                        Core.Model.Variables.VariableCollection actualVariables = null,
                                        Core.Model.Variables.VariableCollection updatedDataObjectMappedVariables = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(job), job);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // A null or empty collection skips both the variable and queue updates. The
                // previous-resource step below can still run.
                if (variables != null && variables.Count > 0)
                {
                    Core.Model.Variables.VariableFilter variableFilter = new Core.Model.Variables.VariableFilter();
                    if (!string.IsNullOrEmpty(job.VariableOwnerId))
                    {
                        variableFilter.VariableIdentity = new Core.Model.Variables.VariableIdentity();
                        variableFilter.VariableIdentity.OwnerId = job.VariableOwnerId;
                        // Version 0 is set together with the owner id. When the owner id is empty,
                        // the filter has no variable identity, and it falls back to the server,
                        // process and case.
                        variableFilter.VariableIdentity.Version = 0;
                    }
                    variableFilter.ServerId = Core.Model.GlobalSettings.ServerId;
                    variableFilter.ProcessIdentity = job.ProcessIdentity;
                    variableFilter.AssociatedCase = job.AssociatedCaseJob;

                    // This is captured before the case branch below can fill in VariableOwnerId,
                    // so it reflects the owner id as the job arrived.
                    bool isJobVariable = !string.IsNullOrEmpty(job.VariableOwnerId);

                    RepositoryFactory.CreateVariableRepository().UpdateVariables(variableFilter, variables, loggedOnResource, actualVariables, updatedDataObjectMappedVariables);

                    //currently for scripting we save to the dbo.queuevariables table that contains the queue variables
                    //found on a job variable update we want to save the queue variables on the queue
                    if (!string.IsNullOrEmpty(job.WorkQueueDefinitionId))
                    { 
                        JobIdentity actualJob = new JobIdentity();
                        actualJob.Id = job.VariableOwnerId;
                        // For a job inside a case, queue variables are keyed to the case id for
                        // case-level processes, and to the job's own id otherwise. Outside a case,
                        // the key is the variable owner id.
                        if (!string.IsNullOrEmpty(job.AssociatedCaseJob?.CaseId))
                        {
                            //For Case Level, The queue variables should be stored against case or it should have the same jobid
                            if(job.ProcessType == ProcessType.Case)
                            {
                                actualJob.Id = job.AssociatedCaseJob.CaseId; 
                            }
                            else
                            {
                                actualJob.Id = job.Id;
                            }
                            // This writes the job id into the caller's Job object, and that change
                            // is visible after the method returns. It happens after isJobVariable
                            // was computed, so the queue update below still receives false. It
                            // also makes the VariableOwnerId test further down succeed, which then
                            // runs the previous-resource update.
                            if (string.IsNullOrEmpty(job.VariableOwnerId) && string.Compare(job.AssociatedCaseJob.CaseId, job.Id, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                job.VariableOwnerId = job.Id; 
                            }
                        }
                        Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                        workQueueDefinitionIdentity.Id = job.WorkQueueDefinitionId;
                        JobIdentity variableOwnerJobIdentity = new JobIdentity();
                        variableOwnerJobIdentity.Id = job.VariableOwnerId;

                        WorkQueueDefinitionWriter workQueueDefinitionWriter = new WorkQueueDefinitionWriter();
                        workQueueDefinitionWriter.UpdateWorkQueueDefinitionVariablesForJob(isJobVariable,
                            actualJob,
                            workQueueDefinitionIdentity,
                            variableOwnerJobIdentity,
                            variables);
                    }
                }

                // The previous-resource variables are refreshed only when the job's resource is
                // not this one fixed id and the job has a variable owner. This runs even when no
                // variables were passed, but inside the same transaction.
                if (job.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10" &&
                    !string.IsNullOrEmpty(job.VariableOwnerId))
                {
                    UpdateValueOfSystemVariablePreviousResource(job);
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method updates the value field in the queue variables table against queue ID passed to it.
        /// This method updates for only the variables passed to it. 
        /// </summary>
        /// <param name="variable"> variable with new value set.</param>
        /// <param name="workQueueDefinitionIdentity"> queue Identity</param>
        public void UpdateSimpleVarValue(Core.Model.Variables.Variable variable,
                                         Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(workQueueDefinitionIdentity), workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variable), variable);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Update the variables value.
                RepositoryFactory.CreateVariableRepository().UpdateSimpleVarValue(variable, workQueueDefinitionIdentity.Id);
                //Commit the transaction if all was successful.
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method updates a checklist variable's value based on it's checked items and tasks.
        /// </summary>
        /// <param name="checklistVariable">This is the checklist variables to update.</param>
        public void UpdateChecklistVariableValue(VariableSummary checklistVariable)
        {
            ArgumentValidator.ValidateForNotNull(nameof(checklistVariable), checklistVariable);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Update the checklist variable value.
                RepositoryFactory.CreateChecklistRepository().UpdateChecklistVariableValue(checklistVariable);
                //Commit the transaction if all was successful.
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method saves data groupings to the DB.
        /// </summary>
        /// <param name="processIdentity">This is the process to which the grouping belongs.</param>
        /// <param name="groupingCollection">These are the groupings to save.</param>
        /// <returns>A collection of duplicate objects are returned.</returns>
        public ProcessImportDuplicateItemCollection AddServerDataGroupings(ProcessIdentity processIdentity, GroupingCollection groupingCollection)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(groupingCollection), groupingCollection);

            // This starting instance is replaced by the repository's result once the call
            // succeeds.
            ProcessImportDuplicateItemCollection duplicateDataGroupingCollection = new ProcessImportDuplicateItemCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Save the grouping list.
                duplicateDataGroupingCollection = RepositoryFactory.CreateVariableRepository().AddDataGroupings(processIdentity, groupingCollection);
                //Commit the transaction if all was successful.
                transactionScope.Complete();
            }

            return duplicateDataGroupingCollection;
        }

        /// <summary>
        /// This method adds server variables.
        /// </summary>
        /// <param name="processIdentity">This is the process to which the variables belong.</param>
        /// <param name="variableCollection">This is the variable collection to add.</param>
        /// <param name="isImport">This flag indicates the if variables are added for import purpose or not.</param>
        /// <param name="overwrite">This flag indicates if the variables need to be updated to added in edit mode</param>
        /// <param name="spaPackageImportResult">Purely to update the global variable xml after import in .network folder</param>
        /// <returns>A collection of variables that were added </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Based on the Overwrite flag we update the Server Variable value during spapackage import")]
        public VariableSummaryCollection AddServerVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport, bool overwrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variableCollection), variableCollection);
            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();
            VariableSummaryCollection variSummaryCollToReturn = new VariableSummaryCollection();
            //convert variables object to variable summary
            foreach (Variable variable in variableCollection)
            {
                // Each variable is converted to a summary before the transaction opens, so a
                // failing conversion throws before anything is written.
                Core.Model.Variables.VariableSummary variableSummary = variable.ConvertVariableToVariableSummary(variable);
                variableSummaryCollection.Add(variableSummary);
            }
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Save the variables.
                var server = RepositoryFactory.CreateVariableRepository();
                // The repository's result is copied into a new collection, so the method returns
                // an empty collection rather than null when nothing is added.
                variSummaryCollToReturn.AddRange(server.AddServerSimpleVariables(processIdentity, variableSummaryCollection, isImport, overwrite, spaPackageImportResult));
                //Commit the transaction if all was successful.
                transactionScope.Complete();
            }
            return variSummaryCollToReturn;
        }

        /// <summary>
        /// This method adds server variables.
        /// </summary>
        /// <param name="processIdentity">This is the process to which the variables belong.</param>
        /// <param name="variableCollection">This is the variable collection xml expression to add.</param>
        /// <param name="isImport">This flag indicates if variables are added for import purpose or not.</param>
        /// <returns>A collection of variables that were added.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public VariableSummaryCollection AddServerXmlExpressionVariables(ProcessIdentity processIdentity, VariableCollection variableCollection, bool isImport, bool overwrite = false, SpaPackageImportResult spaPackageImportResult = null)
        {
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variableCollection), variableCollection);

            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                //Save the variable list
                variableSummaryCollection = RepositoryFactory.CreateVariableRepository().AddServerXmlExpressionVariables(processIdentity, variableCollection, isImport, overwrite, spaPackageImportResult);

                //Commit the transaction if all was successful.
                transactionScope.Complete();
            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// This method adds variable value to an existing variable value.
        /// </summary>
        /// <param name="variableIdentity">This is the variable identity which has a value to which we should add.</param>
        /// <param name="variableValueToAdd">This is the variable value that should be added.</param>
        /// <param name="ownerId">This is the variable owner id.</param>
        public void AddToNumericVarValue(Core.Model.Variables.VariableIdentity variableIdentity, object variableValueToAdd, string ownerId)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableIdentity), variableIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variableValueToAdd), variableValueToAdd);

            Core.Model.Variables.Variable variableToAdd = new Core.Model.Variables.Variable();
            variableToAdd.Value = variableValueToAdd;
            VariableValidator variableValidator = new VariableValidator();
            // A string increment is let through here even when it does not look numeric. Whether
            // it is usable is only settled by the conversion against the target type below.
            if (!variableValidator.IsNumeric(variableToAdd) &&
                variableToAdd.TypeOfValue != Core.Model.Enumerations.VariableType.String)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.VariableValueNotNumeric, null, variableIdentity.Id);
            }

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                // add passed value to existing variable value
                CommonModel.Interfaces.Repository.IVariableRepository variableRepository = AF.RepositoryFactory.CreateVariableRepository();
                CommonModel.Interfaces.Repository.IWorkQueueDefinitionRepository wqdRepository = AF.RepositoryFactory.CreateWorkQueueDefinitionRepository();
                CommonModel.Variables.VariableFilter variableFilter = new CommonModel.Variables.VariableFilter { VariableIdentity = variableIdentity };
                CommonModel.Variables.VariableCollection coll = new CommonModel.Variables.VariableCollection();
                var targetVariableValueToAdd = new CommonModel.Variables.Variable { Identity = variableIdentity };
                coll.Add(targetVariableValueToAdd);
                // Reads the current stored value into coll[0]. The Found flag on that element
                // tells whether the variable exists, and the else branch turns a missing variable
                // into a user error.
                variableRepository.GetValuesForVariables(coll, variableFilter, false, true, false, true, false, DataFormat.NotSet, null, null, false, null, null, null, true);
                targetVariableValueToAdd = coll[0];
                if (targetVariableValueToAdd.Found)
                {
                    // If the stored value is not numeric, nothing is written and no error is
                    // raised. The scope still completes.
                    if (variableValidator.IsNumeric(targetVariableValueToAdd))
                    {
                        var targetOldValue = targetVariableValueToAdd.Value;
                        // The increment is converted to the stored variable's type before adding.
                        // Without this, a string increment would be concatenated by the dynamic
                        // addition rather than summed.
                        object variableValue = VariableConverter.ConvertVariableValue(variableToAdd.Value, targetVariableValueToAdd.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false);
                        // The converted increment is added to the stored value under checked
                        // arithmetic, so an integral sum past the target type's range throws
                        // OverflowException and the transaction rolls back instead of wrapping.
                        // Both operands already have the target variable's type and both are
                        // dynamic, so dispatch picks that type's addition. For an integer variable holding 5
                        // with "3" passed in, "3" is converted to 3 and 8 is stored.
                        targetVariableValueToAdd.Value = checked(((dynamic)variableValue) + (dynamic)targetOldValue);
                        var variableOwnerJobIdentity = new JobIdentity { Id = ownerId };

                        WorkQueueDefinitionIdentity workQueueDefinitionIdentity = null;
                        //Get the WQD for the variable owner if WQD is not present in Job Identity
                        workQueueDefinitionIdentity = wqdRepository.GetJobWorkQueueDefinition(variableOwnerJobIdentity);
                        if (workQueueDefinitionIdentity == null)
                        {
                            workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                        }
                        variableRepository.UpdateSimpleVarValue(targetVariableValueToAdd, workQueueDefinitionIdentity.Id);
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SetValueVariableNotFound, null, variableIdentity.Id);
                }
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method deletes skin variables.
        /// </summary>
        /// <param name="skinVarCollection">This is the skin variable collection to be deleted.</param>
        /// <param name="processIdentity">This is the process to which the skin variables are tied to.</param>
        public void DeleteSkinVariables(SkinVariableCollection skinVarCollection, ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(skinVarCollection), skinVarCollection);
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().DeleteSkinVariables(skinVarCollection, processIdentity);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method adds a session variable.
        /// </summary>
        /// <param name="sessionVariable">This is the session variable to add.</param>
        /// <param name="isImport">This flag indicates whether the variable is added for import purpose or not.</param>
        public void AddSessionVariable(SessionVariable sessionVariable, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull(nameof(sessionVariable), sessionVariable);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().AddSessionVariable(sessionVariable, isImport);
                // The forms' last-modified date is bumped inside the same transaction. If the
                // variable write fails, the bump is rolled back too.
                new ServerWriter().UpdateFormsInternalLastModifiedDate();
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method updates a session variable.
        /// </summary>
        /// <param name="sessionVariable">This is the session variable to update.</param>
        /// <param name="isImport">This flag indicates whether the variable is added for import purpose or not.</param>
        public void UpdateSessionVariable(SessionVariable sessionVariable, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull(nameof(sessionVariable), sessionVariable);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().UpdateSessionVariable(sessionVariable, isImport);
                new ServerWriter().UpdateFormsInternalLastModifiedDate();
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method deletes a global variable.
        /// </summary>
        /// <param name="sessionVariableIdentity">This is the global variable to delete.</param>
        public void DeleteSessionVariable(SessionVariableIdentity sessionVariableIdentity)
        {
            ArgumentValidator.ValidateForNotNull(nameof(sessionVariableIdentity), sessionVariableIdentity);

            // The in-use checks run before the transaction opens, so a variable that is still
            // referenced fails before any write. The order is forms, then form templates, then
            // navigation menus, and the first non-empty group throws with the referencing names
            // joined by ", ".
            CheckIfGlobalVariableInUse(sessionVariableIdentity);
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().DeleteSessionVariable(sessionVariableIdentity);
                new ServerWriter().UpdateFormsInternalLastModifiedDate();
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method updates a variable.
        /// </summary>
        /// <param name="variableFilter">This is used to take the variable which is to be updated</param>
        /// <param name="variable">This is used to update the variable</param>
        public void UpdateVariable(VariableFilter variableFilter, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableFilter), variableFilter);
            ArgumentValidator.ValidateForNotNull(nameof(variable), variable);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().UpdateVariable(variableFilter, variable);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method updates a list of variables.
        /// </summary>
        /// <param name="variableFilter">This is used to take the variables which has to be updated</param>
        /// <param name="variables">This is used to update the variables</param>
        public void UpdateVariables(VariableFilter variableFilter, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableFilter), variableFilter);
            ArgumentValidator.ValidateForNotNull(nameof(variables), variables);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                CommonModel.Interfaces.Repository.IVariableRepository variableRepository = CommonModel.Factories.RepositoryFactory.CreateVariableRepository();
                // All updates share one transaction. If one fails, none of them is committed.
                foreach (Variable variable in variables)
                {
                    variableRepository.UpdateVariable(variableFilter, variable);
                }
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method populates the job variables & score variables for a job.
        /// </summary>
        /// <param name="job">This is the job to update the variables for.</param>
        /// <param name="processIdentity">This is the process to which the job belongs.</param>
        /// <param name="variables">This is the variable collection to update.</param>
        public void GetJobScoreVariables(Job job, ProcessIdentity processIdentity, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull(nameof(job), job);
            ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variables), variables);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                CaseIdentity associatedCaseIdentity = job.AssociatedCaseJob;
                if (associatedCaseIdentity == null)
                {
                    associatedCaseIdentity = new CaseIdentity();
                }
                // When the job has a case identity with no case id, this writes the job id into
                // the job's own AssociatedCaseJob object. A missing case identity is replaced by a
                // local one, so the job is not changed in that case.
                if (string.IsNullOrEmpty(associatedCaseIdentity.CaseId))
                {
                    associatedCaseIdentity.CaseId = job.Id;
                }
                var varIdentityCollection = new VariableIdentityCollection {
                                                new VariableIdentity {
                                                    OwnerId = job.Id
                                                }
                                            };
                // Case variables, stored at version 0, are fetched only for a case-process job
                // whose case id differs from its own id. A standalone job reads only its own
                // variables.
                if (associatedCaseIdentity.CaseId != job.Id && job.ProcessType == ProcessType.Case)
                {
                    varIdentityCollection.Add(new VariableIdentity {
                        OwnerId = associatedCaseIdentity.CaseId,
                        Version = 0
                    });
                }
                VariableCollection fullList = RepositoryFactory.CreateVariableRepository().GetVariables(varIdentityCollection, processIdentity, null, false);

                // The result is appended in a fixed order: the job's own variables first, then the
                // case's, whatever order the repository returned. Items are added to the caller's
                // collection, which is never cleared.
                variables.AddRange(fullList.Where(i => i.Identity.OwnerId == job.Id));
                if (associatedCaseIdentity.CaseId != job.Id && job.ProcessType == ProcessType.Case)
                {
                    variables.AddRange(fullList.Where(i => i.Identity.OwnerId == associatedCaseIdentity.CaseId));
                }
                var entityVarProcessor = new EntityVariableProcessor();
                // Entity fields are merged only after both groups have been added, so the merge
                // sees the full list.
                entityVarProcessor.MergeEntityFieldsIfRequired(variables);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// This method returns variables from the variable table for given variable
        /// identities.
        /// </summary>
        /// <param name="variableFilter">This is used to take the variables which has to be fetched</param>        
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        public VariableSearchResultCollection GetValuesForVariables(VariableFilter variableFilter, VariableCollection variables,
            bool getComplexVariables, bool abortOnError, bool getXmlVariablePathValue, bool getCaptureInstanceId, bool getJsonExpressionVariableValue, ResourceIdentity loggedOnResource, ProcessIdentity processIdentity = null, bool retrieveDataObjectJsonValue = true)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variableFilter), variableFilter);
            ArgumentValidator.ValidateForNotNull(nameof(variables), variables);

            // The variable stays null only if the repository call throws, and in that case nothing
            // is returned.
            VariableSearchResultCollection variablesSearchResult = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                variablesSearchResult = RepositoryFactory.CreateVariableRepository().GetValuesForVariables(variables,
                    variableFilter, getComplexVariables, abortOnError, getXmlVariablePathValue, getCaptureInstanceId, getJsonExpressionVariableValue, DataFormat.NotSet, loggedOnResource, null, false, null, processIdentity, null, retrieveDataObjectJsonValue);

                transactionScope.Complete();
            }

            return variablesSearchResult;
        }

        /// <summary>
        /// This method Updates the variables for a queue/work queue after merging the variable to be updated with the existing variable
        /// </summary>
        /// <param name="variableFilter">This is used to take the variables which has to be updated</param>
        /// <param name="variables">This is used to update the variables</param>
        /// <param name="workQueueDefinitionIdentity">This is the identity of the work queue for which the variables belonging to are to be updated</param>
        public void UpdateVariables(VariableFilter variableFilter, VariableCollection variables, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, ResourceIdentity loggedOnResource)
        {
            // The filter is not checked for null here, unlike in the two-argument overload, and it
            // is passed through as given.
            ArgumentValidator.ValidateForNotNull(nameof(workQueueDefinitionIdentity), workQueueDefinitionIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(variables), variables);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().UpdateVariables(variableFilter, variables, workQueueDefinitionIdentity, loggedOnResource);
                transactionScope.Complete();
            }
        }
        #endregion Methods

        #region Private Methods
        /// <summary>
        /// Each value is written in its own scope, which opens while the caller's transaction is
        /// active.
        /// </summary>
        private void SetValueOfSystemVariablePreviousResource(JobIdentity jobIdentity, VariableIdentity variableIdentity, string previousResourceVarValue)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateVariableRepository().SetValueOfSystemVariablePreviousResource(jobIdentity, variableIdentity, previousResourceVarValue);

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Records who last handled the job, written against the job's variable owner id.
        /// </summary>
        private void UpdateValueOfSystemVariablePreviousResource(Job job)
        {
            VariableReader variableReader = new VariableReader();
            VariableCollection variableCollection = variableReader.GetPreviousResourceSettings(job.ProcessIdentity);

            JobIdentity jobIdentity = new JobIdentity();
            jobIdentity.Id = job.VariableOwnerId;

            // A null or empty settings collection leaves every previous-resource variable
            // unchanged.
            if (variableCollection != null && variableCollection.Count > 0)
            {
                DynamicResourceHelper dynamicResourceHelper = new DynamicResourceHelper();
                ResourceReader resourceReader = new ResourceReader();
                foreach (Variable variable in variableCollection)
                {
                    // Only these three identifiers are written. Any other setting the reader
                    // returns is ignored.
                    switch (variable.Identity.Id)
                    {
                        case "AWF_RES_PREVIOUS_ACT":

                            string variableValue = string.Empty;
                            // The value starts empty and is built only from the job's resource.
                            variableValue = dynamicResourceHelper.AddResource(job.ResourceIdentity, variableValue);
                            SetValueOfSystemVariablePreviousResource(jobIdentity, variable.Identity, variableValue);
                            break;

                        case "SPP_PREV_RES_EMAIL":

                            var resourceEmail = resourceReader.GetResourceEmailAddress(job.ResourceIdentity);
                            SetValueOfSystemVariablePreviousResource(jobIdentity, variable.Identity, resourceEmail);
                            break;

                        case "SPP_PREV_RES_SUP_EMAIL":

                            var resourceIdentity = resourceReader.GetResourceIdOfSupervisor(job.ResourceIdentity.Id);
                            // When the resource has no supervisor id, the supervisor e-mail
                            // variable keeps its old value.
                            if (!string.IsNullOrEmpty(resourceIdentity.Id))
                            {
                                ResourceIdentity resourceIdentityOfSupervisor = new ResourceIdentity { Id = resourceIdentity.Id };
                                var supervisorEmail = resourceReader.GetResourceEmailAddress(resourceIdentityOfSupervisor);
                                SetValueOfSystemVariablePreviousResource(jobIdentity, variable.Identity, supervisorEmail);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Throws a user error naming the forms, templates or menus that still reference the global
        /// variable. It returns normally only when none do.
        /// </summary>
        private void CheckIfGlobalVariableInUse(SessionVariableIdentity variableIdentity)
        {
            var formReference = new FormReference { ReferenceId = variableIdentity.Id, ReferenceType = FormReferenceType.SessionVariable };
            FormIdentityCollection formReferenceColl = new FormReader().GetFormsUsingFormReference(formReference);
            if (formReferenceColl.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DeleteVariableFailedAsInUseInForms, null, "Forms", string.Join(", ", formReferenceColl.Select(x => x.Name)));
            }

            FormTemplateIdentityCollection formTemplateIdentityCollection = new FormReader().GetFormTemplatesUsingFormReference(formReference);
            if (formTemplateIdentityCollection.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DeleteVariableFailedAsInUseInForms, null, "Form Templates", string.Join(", ", formTemplateIdentityCollection.Select(x => x.Name)));
            }

            var navigationMenuCollection = new ServerReader().GetNavigationMenus2();
            // Menus are matched by the variable's name rather than its id, by walking each menu's
            // tree nodes.
            var navigationMenuCollectionBasedOnVariables = navigationMenuCollection.Where(x => x.IsGlobalVariableInUse(variableIdentity.Name, x.NavigationData.treenode));
            if (navigationMenuCollectionBasedOnVariables.Count() > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DeleteVariableFailedAsInUseInForms, null, "NavigationMenus", string.Join(", ", navigationMenuCollectionBasedOnVariables.Select(x => x.Identity.Name)));
            }
        }

        #endregion Private Methods
    }
}
