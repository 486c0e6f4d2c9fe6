namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel.Activation;
    using System.Collections.ObjectModel;

    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Checklists;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Users;
    using DalsaTix.Core.Variables;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Service class for Checklist.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ChecklistService : DefaultServiceBehavior, IChecklistService
    {
        #region Checklist Items

        /// <summary>
        /// Get a System.Collections.Generic.List[T] where T = ChecklistItem that matches the
        /// search criteria specified via the parameter.
        /// </summary>
        /// <param name="sessionId">System.String.  The DalsaTix session ID of the
        /// currently-authenticated user.</param>
        /// <param name="checklistItemFilter">ChecklistItemFilter.</param>
        /// <returns>ChecklistItemCollection.</returns>
        public ChecklistItemCollection GetChecklistItems(string sessionId, ChecklistItemFilter checklistItemFilter)
        {
            ChecklistItemCollection returnValue = new ChecklistItemCollection();
            try
            {
                // validate the inputs.
                ArgumentValidator.ValidateForNotNull("checklistItemFilter", checklistItemFilter);

                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId);

                // Check To Make Sure Supplied Category in associated ChecklistItemFilter Can Be Viewed By User (Prevents Combining Use Of GetUserCategories Then GetChecklistItems To Get Items In Categories User Didn't Have Access To Based On ACls)
                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(checklistItemFilter.CategoryIdentity, userIdentity);

                // do the work.
                ChecklistReader reader = new ChecklistReader();

                returnValue = reader.GetChecklistItems(checklistItemFilter, userIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistIdentity">Identity of the checklist.</param>
        /// <returns></returns>
        public ChecklistItem GetChecklistItem(string sessionId, ChecklistItemIdentity checklistIdentity)
        {
            ChecklistItem returnValue = new ChecklistItem();
            try
            {
                // validate the session.
                ResourceIdentity userIdentity = SessionValidator.Validate(ref sessionId);

                // get the checklist item
                ChecklistReader reader = new ChecklistReader();
                returnValue = reader.GetChecklistItem(checklistIdentity);

                // Check To Make Sure The Category Of The Checklist Item Can Be Viewed By User
                if (returnValue != null)
                {
                    CategoryAccessor categoryAccessor = new CategoryAccessor();
                    categoryAccessor.CheckCategoryAccess(returnValue.Category, userIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
            return returnValue;
        }

        #endregion

        #region Checklist Templates

        /// <summary>
        /// Get a System.Collections.Generic.List[T] where T = ChecklistTemplate that matches the
        /// search criteria specified via the parameter.
        /// </summary>
        /// <param name="sessionId">System.String.  The DalsaTix session ID of the
        /// currently-authenticated user.</param>
        /// <param name="checklistTemplateFilter">ChecklistTemplateFilter.</param>
        /// <returns>List.</returns>
        public ChecklistTemplateCollection GetChecklistTemplates(string sessionId, ChecklistTemplateFilter checklistTemplateFilter)
        {
            ChecklistTemplateCollection returnValue = new ChecklistTemplateCollection();

            // validate the input.
            ArgumentValidator.ValidateForNotNull("checklistTemplateFilter", checklistTemplateFilter);

            try
            {
                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId);

                //// Check To Make Sure Supplied Category in associated ChecklistTemplateFilter Can Be Viewed By User (Prevents Combining Use Of GetUserCategories Then GetChecklistTemplates To Get Items In Categories User Didn't Have Access To Based On ACls)
                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(checklistTemplateFilter.CategoryIdentity, userIdentity);

                // get the checklist templates.
                ChecklistReader reader = new ChecklistReader();
                returnValue = reader.GetChecklistTemplates(checklistTemplateFilter, userIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateIdentity">Identity of the checklist template.</param>
        /// <returns></returns>
        public ChecklistTemplate GetChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ChecklistTemplate returnValue = new ChecklistTemplate();
            try
            {
                // validate the session.
                ResourceIdentity userIdentity = SessionValidator.Validate(ref sessionId);

                ChecklistReader reader = new ChecklistReader();
                returnValue = reader.GetChecklistTemplate(checklistTemplateIdentity);

                // Check To Make Sure The Category Of The Checklist Template Can Be Viewed By User
                if (returnValue != null)
                {
                    CategoryAccessor categoryAccessor = new CategoryAccessor();
                    categoryAccessor.CheckCategoryAccess(returnValue.Category, userIdentity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return returnValue;
        }

        /// <summary>
        /// Creates a copy of a checklist template.
        /// </summary>
        /// <param name="sessionId">System.String. The DalsaTix
        /// session ID of the currently-authenticated user.</param>
        /// <param name="checklistTemplateIdentity">checklistTemplateIdentity.</param>
        /// <returns>ChecklistTemplateIdentity.</returns>
        public ChecklistTemplateIdentity CopyChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            try
            {
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Write);

                ChecklistReader reader = new ChecklistReader();
                ChecklistTemplate checklistCopy = reader.GetChecklistTemplate(checklistTemplateIdentity);
                checklistCopy.Identity.AutomaticallyPopulate = false;
                checklistCopy.Identity.Id = null;
                checklistCopy.Identity.Name = reader.GetUniqueChecklistTemplateName(checklistTemplateIdentity, checklistCopy.Category, (short)1);

                ChecklistWriter writer = new ChecklistWriter();
                ChecklistTemplate newChecklist = new ChecklistTemplate();
                writer.AddChecklistTemplate(checklistCopy, userIdentity, false, false, ref newChecklist);
                return checklistCopy.Identity;
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion

        #region Checklist Upgrade

        /// <summary>
        /// Gets all checklist variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        public VariableSummaryCollection GetAllChecklistVariables(string sessionId)
        {
            VariableSummaryCollection returnValue = new VariableSummaryCollection();
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId);

                ChecklistReader reader = new ChecklistReader();
                returnValue = reader.GetAllChecklistVariables();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return returnValue;
        }
        #endregion

        #region Add Update Delete

        /// <summary>
        /// Adds checklist items.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItemCollection">Collection of ChecklistItems to be added.</param>
        public void AddChecklistItems(string sessionId, ChecklistItemCollection checklistItemCollection)
        {
            try
            {
                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId);

                ChecklistWriter writer = new ChecklistWriter();
                writer.AddChecklistItems(checklistItemCollection, userIdentity, true, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Adds the checklist templates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplateCollection">Collection of ChecklistTemplates to be added.</param>
        public void AddChecklistTemplates(string sessionId, ChecklistTemplateCollection checklistTemplateCollection)
        {
            try
            {
                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Write);

                ChecklistWriter writer = new ChecklistWriter();
                writer.AddChecklistTemplates(checklistTemplateCollection, userIdentity, true, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Adds checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">
        /// The checklist item.
        /// </param>
        public void AddChecklistItem(string sessionId, ChecklistItem checklistItem)
        {
            try
            {
                // validate the input.
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);

                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId);

                // Validate Checklist Item Name
                ValidateChecklistItem(checklistItem);

                // Check To Make Sure Supplied Category in ChecklistItem Can Be Viewed By User
                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(checklistItem.Category, userIdentity);

                ChecklistItem newChecklistItem = new ChecklistItem();
                ChecklistWriter writer = new ChecklistWriter();

                writer.AddChecklistItem(checklistItem, userIdentity, false, false, ref newChecklistItem);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Adds checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        public void AddChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate)
        {
            try
            {
                // validate the input.
                ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);

                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Write);

                ChecklistWriter writer = new ChecklistWriter();
                ChecklistTemplate newChecklistTemplate = new ChecklistTemplate();
                writer.AddChecklistTemplate(checklistTemplate, userIdentity, false, false, ref newChecklistTemplate);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates checklist template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        /// <param name="overwrite">Overwrites the checklist template.</param>
        public void UpdateChecklistTemplate(string sessionId, ChecklistTemplate checklistTemplate, bool overwrite)
        {
            try
            {
                // validate the input.
                ArgumentValidator.ValidateForNotNull("checklistTemplate", checklistTemplate);

                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Write);

                ChecklistWriter writer = new ChecklistWriter();

                writer.UpdateChecklistTemplate(checklistTemplate, userIdentity, overwrite, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist item.</param>
        /// <param name="overwrite">Overwrites the checklist item.</param>
        public void UpdateChecklistItem(string sessionId, ChecklistItem checklistItem, bool overwrite)
        {
            try
            {
                // validate the input.
                ArgumentValidator.ValidateForNotNull("checklistItem", checklistItem);

                // validate the session.
                ResourceIdentity userIdentity = new ResourceIdentity();
                userIdentity = SessionValidator.Validate(ref sessionId);

                // Validate Checklist Item Name
                ValidateChecklistItem(checklistItem);

                ChecklistWriter writer = new ChecklistWriter();

                writer.UpdateChecklistItem(checklistItem, userIdentity, overwrite, false);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes checklist item.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist item.</param>
        public void DeleteChecklistItem(string sessionId, ChecklistItemIdentity checklistItem)
        {
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId);

                ChecklistWriter writer = new ChecklistWriter();
                writer.DeleteChecklistItem(checklistItem);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Deletes checklist template, all accociated checklist items and all associated incomplete checklists
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistItem">The checklist template identity.</param>
        public void DeleteChecklistTemplate(string sessionId, ChecklistTemplateIdentity checklistItem)
        {
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Write);

                ChecklistWriter writer = new ChecklistWriter();
                writer.DeleteChecklistTemplate(checklistItem);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates checklist variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistVariables">VariableCollection - The checklist variables.</param>
        public void UpdateChecklistVariables(string sessionId, VariableSummaryCollection checklistVariables)
        {
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId);

                ChecklistWriter checklistWriter = new ChecklistWriter();
                checklistWriter.UpdateChecklistVariables(checklistVariables);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Determines whether a given checklist template is in use or not
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="checklistTemplate">The checklist template.</param>
        /// <returns>true if in use, otherwise false</returns>
        public bool IsChecklistTemplateInUse(string sessionId, ChecklistTemplateIdentity checklistTemplate)
        {
            bool isInUse = false;

            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId, false, AclType.Checklist, PermissionType.Read);

                ChecklistReader checklistReader = new ChecklistReader();

                // See whether the checklist template is in use or not.
                isInUse = checklistReader.IsChecklistTemplateInUse(checklistTemplate);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return isInUse;
        }

        /// <summary>
        /// Upgrades all Checklists once Sessions and Accounts have been populated.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public void UpgradeChecklists(string sessionId)
        {
            VariableSummaryCollection variableCollection = new VariableSummaryCollection();
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId);

                // Regenerate Checklist Temp Tables
                ChecklistReader checklistReader = new ChecklistReader();
                ChecklistWriter checklistWriter = new ChecklistWriter();
                ActivityWriter activityWriter = new ActivityWriter();
                checklistReader.GenerateChecklistsTempTable();

                // Update Original Checklist Tables With Guids
                checklistWriter.UpdateChecklistTablesWithGuids();

                // Get All Assigned Variables (Associated With A Checklist And It's Then Current Checklist State)
                variableCollection = GetAllChecklistVariables(sessionId);

                // Push Any New Variables In Dictionary (Ignore Obsolete Dependents (1 Missing But Not Passed To This Service))
                checklistWriter.UpdateChecklistVariables(variableCollection);

                // Fix DotNet Activity Variables
                activityWriter.UpdateDotNetActivityForReadyForReviewNodes();

                // Removed Checklists Columns
                checklistReader.DropChecklistColumns();

                // Drop Checklists Temp Tables
                checklistReader.DropChecklistTempTables();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Marks the checklist variables of a job as reviewed. This API is kept for backward compatability.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="jobIdentity"></param>
        /// <param name="checklistVariables"></param>
        public void ReviewChecklistVariables(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables)
        {
            try
            {
                // validate the inputs
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("checklistVariables", checklistVariables);

                // validate the session
                SessionValidator.Validate(ref sessionId);

                if (checklistVariables != null && checklistVariables.Count > 0)
                {
                    UpdateChecklistVariablesState(sessionId, jobIdentity, checklistVariables);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Updates the checklist variables.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="jobIdentity"></param>
        /// <param name="checklistVariables"></param>
        public void UpdateChecklistVariablesState(string sessionId, JobIdentity jobIdentity, VariableIdentityCollection checklistVariables)
        {
            try
            {
                // validate the inputs
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("checklistVariables", checklistVariables);

                if (checklistVariables.Count > 0)
                {
                    // get the variables from job
                    VariableCollection variables = new VariableCollection();
                    variables.PopulateVariables(checklistVariables);

                    // Create the Job substitution context
                    JobReader jobReader = new JobReader();
                    // NOTE: Checklist variables does not support sub-jobs. Any sub-job returns the original variable
                    JobSummary summary = jobReader.GetProcessDetails(jobIdentity, false);

                    // get the values for the variables
                    VariableFilter filter =  new VariableFilter();
                    filter.VariableIdentity = new VariableIdentity();
                    filter.VariableIdentity.OwnerId = jobIdentity.Id;
                    filter.VariableIdentity.Version= 0.0;
                    filter.JobIdentity = jobIdentity;

                    if (!string.IsNullOrEmpty(summary.AssociatedCaseId))
                    {
                        filter.AssociatedCase = new CaseIdentity();
                        filter.AssociatedCase.CaseId = summary.AssociatedCaseId;
                    }
                    if (!string.IsNullOrEmpty(summary.ProcessId))
                    {
                        filter.ProcessIdentity = new ProcessIdentity();
                        filter.ProcessIdentity.Id = summary.ProcessId;
                        filter.ProcessIdentity.Version = summary.ProcessVersion;
                    }

                    //ParentJobId and SubJobId is not assigned to the filter because checklist variables does not support sub jobs
                    filter.ServerId = GlobalSettings.ServerId;

                    // A job is assumed as if it were main job with console name.
                    // The values are read into the given collection, as the variable service's
                    // GetVariablesValue does, for the session's resource.
                    ResourceIdentity loggedOnResource = SessionValidator.Validate(ref sessionId);
                    new VariableReader().GetValuesForVariables(filter, variables, false, false, false, false, false, loggedOnResource);
                    VariableCollection outputVariables = variables;

                    if (outputVariables != null)
                    {
                        // update the variable state 
                        foreach (Variable variable in outputVariables)
                        {
                            if (variable.Value != null)
                            {
                                ChecklistVariableHelper helper = new ChecklistVariableHelper(variable.Value.ToString());
                                helper.SetState(ChecklistVariableHelper.ChecklistState.Reviewed.ToString());
                                variable.Value = helper.GetVariableAsXml();
                            }
                        }

                        // save variables to the database
                        new JobWriter().UpdateVariables(filter, outputVariables, loggedOnResource);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the checklist item identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="checklistIdentity">The checklist identity.</param>
        /// <returns></returns>
        public ChecklistItemIdentity GetChecklistItemIdentity(string sessionId, ChecklistItemIdentity checklistIdentity)
        {
            try
            {
                // validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the checklist item identity
                ChecklistReader checklistReader = new ChecklistReader();
                checklistIdentity = checklistReader.GetChecklistItemIdentity(checklistIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }

            return checklistIdentity;
        }

        /// <summary>
        /// Retrieves the identity of the template version for the specified template name, or the
        /// most recent version if the version is not specified.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="checklistTemplateIdentity">The identity of the template for which to retrieve the latest version.</param>
        /// <returns>The identity of the most recent version of the specified template.</returns>
        public ChecklistTemplateIdentity GetChecklistTemplateIdentity(string sessionId, ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("checklistTemplateIdentity", checklistTemplateIdentity);
                SessionValidator.Validate(ref sessionId);

                ChecklistReader checklistReader = new ChecklistReader();

                return checklistReader.GetChecklistTemplateIdentity(checklistTemplateIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception);
            }
        }

        /// <summary>
        /// Validates the ChecklistItem
        /// </summary>
        /// <param name="checklistItem"></param>
        private void ValidateChecklistItem(ChecklistItem checklistItem)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^([\\w\\s]+)$");
            string disallowedCharacters = @"\?/:*+'""<>|%#&";
            string firstCharacter = string.IsNullOrEmpty(checklistItem.Identity.Name) ? string.Empty : checklistItem.Identity.Name.Substring(0, 1);

            //Name
            if (string.IsNullOrEmpty(checklistItem.Identity.Name) || string.IsNullOrWhiteSpace(checklistItem.Identity.Name))
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.ChecklistNameNonEmpty));
            }

            // Name- Additional Checks
            if (checklistItem.Identity.Name.IndexOfAny(disallowedCharacters.ToCharArray()) >= 0)
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.ChecklistNameContainsInvalidCharacters));
            }

            if (!regex.IsMatch(checklistItem.Identity.Name) || ValidationHelper.ValidateInt32(firstCharacter))
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.ChecklistNameFormat));
            }

            //Display Text
            if (string.IsNullOrEmpty(checklistItem.DisplayText) || string.IsNullOrWhiteSpace(checklistItem.DisplayText))
            {
                throw new UserException(ErrorStrings.GetErrorString(ErrorCode.ChecklistDisplayTextNonEmpty));
            }
        }

        #endregion
    }
}
