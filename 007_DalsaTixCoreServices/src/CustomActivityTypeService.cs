namespace DalsaTix.Core.Services
{
	using System;
	using System.Linq;
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using DalsaTix.Common.CustomAttributes;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Audit;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.CustomActivityType;
	using DalsaTix.Core.Users;
	using DalsaTix.Core.Audit;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Enumerations;
	using Agility.Common.Validation;
	using DalsaTix.Core.Model.BusinessRules;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Forms;
	using DalsaTix.Core.Processes;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Synchronous;
	using DalsaTix.Core.Categories;
	using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.SourceControl;

    /// <summary>
    /// Web Service contract implementation for operations on Custom Activity Type Endpoints
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
	public class CustomActivityTypeService : DefaultServiceBehavior, ICustomActivityTypeService
    {
        #region *public methods*

        #region Custom Service group Management methods

        /// <summary>
        /// Method to Get the Custom Service Groups
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="customServiceGroupFilter">Specifies the filter to fetch the Custom Service Group</param>
        /// <returns>A collection of Custom Service Group</returns>
        public CustomServiceGroupCollection GetCustomServiceGroups(string sessionId, CustomServiceGroupFilter customServiceGroupFilter)
        {
            CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // call CustomActivityTypeReader to get the custom service groups
                CustomActivityTypeReader customActivityTypeExecutor = new CustomActivityTypeReader();
                customServiceGroups = customActivityTypeExecutor.GetCustomServiceGroups(customServiceGroupFilter, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return customServiceGroups;
        }

        /// <summary>
        /// Method to create a Custom Service Group
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="customServiceGroup">Specifies the Custom Service Group details to create a new Custom Service Group</param>
        /// <returns>An Object of Custom Service Group which was created</returns>
        public CustomServiceGroup AddCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup)
        {
            CustomServiceGroup createdCustomServiceGroup = null;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomService | AclType.CustomServiceVersion, PermissionType.Modify);

                // call CustomActivityTypeWriter to create a Custom Service Group
                RetryHandler.ExecuteAction(() =>
                {                    
                    CustomActivityTypeWriter customActivityTypeExecutor = new CustomActivityTypeWriter();
                    createdCustomServiceGroup = customActivityTypeExecutor.AddCustomServiceGroup(customServiceGroup, resourceIdentity);                   
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
               
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return createdCustomServiceGroup;
        }

        /// <summary>
        /// Method to update a Custom Service Group
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="customServiceGroup">Specifies the Custom Service Group details to update a Custom Service Group</param>
        public void UpdateCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomService | AclType.CustomServiceVersion, PermissionType.Modify);

                // call CustomActivityTypeWriter to update the Custom Service Group
                RetryHandler.ExecuteAction(() =>
                {
                    CustomActivityTypeWriter customActivityTypeExecutor = new CustomActivityTypeWriter();
                    customActivityTypeExecutor.UpdateCustomServiceGroup(customServiceGroup, resourceIdentity);                  
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Method to Delete a Custom Service Group
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="customServiceGroupIdentity">Specifies the identity to delete a Custom Service Group</param>
        public void DeleteCustomServiceGroup(string sessionId, CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            try
            {
                // call SessionValidator to validate User session
                SessionValidator.Validate(ref sessionId, false, AclType.CustomService | AclType.CustomServiceVersion, PermissionType.Modify);               

                // call CustomActivityTypeWriter to delete the Custom Service Group
                CustomActivityTypeWriter customActivityExecutor = new CustomActivityTypeWriter();
                customActivityExecutor.DeleteCustomServiceGroup(customServiceGroupIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        #endregion


        #region Custom Service Management methods

        /// <summary>
        /// Gets the list of custom services based on the Filters specified
        /// </summary>
        /// <param name="sessionId">SessionIdentifier</param>
        /// <param name="customServiceFilter">Specifies the filter to fetch Custom Services</param>
        /// <returns>A collection of CustomServiceSummaries</returns>
        public CustomServiceSummaryCollection GetCustomServices(string sessionId, CustomServiceFilter customServiceFilter)
        {
            ArgumentValidator.ValidateForNotNull("customServiceFilter", customServiceFilter);

            CustomServiceSummaryCollection customServiceSummaries = new CustomServiceSummaryCollection();

            try
            {
                // call SessionValidator to validate User session
                customServiceFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomService | AclType.CustomServiceVersion, PermissionType.Read);

                CategoryAccessor categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(customServiceFilter.Category, customServiceFilter.ResourceIdentity);

                CustomActivityTypeReader customActivityReader = new CustomActivityTypeReader();
                customServiceSummaries = customActivityReader.GetCustomServices(customServiceFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return customServiceSummaries;
        }      

        /// <summary>
        /// Deletes a custom Service
        /// </summary>
        /// <param name="sessionId">session Identifier</param>
        /// <param name="customServiceIdentity">Specifies the identity of Custom Service to delete</param>
        public void DeleteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            ResourceIdentity resourceIdentity = null;            
            try
            {
                // call SessionValidator to validate User session
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomServiceDelete, PermissionType.Modify);

                CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();
                //To Check whether CAT is using in Process and forms before deleteing.
                CustomServiceIdentityCollection customServiceIdentityCollection = customActivityTypeReader.GetCustomServiceVersions(customServiceIdentity);

                //Check only for the first version of CAT. 
                //If there are other versions no need to check the dependency
                bool isServiceUsed = false;
                if (customServiceIdentityCollection != null && !customServiceIdentityCollection.Any(b => b.Version > customServiceIdentity.Version))
                {
                    //Check weather service is already checked out, if check out then it can not be deleted
                    checkIfCustomServiceIsCheckedOut(customServiceIdentity);

                    //check if CAT is used in Define Service (Model process) step
                    isServiceUsed = IsCustomServiceUsedInProcess(sessionId, customServiceIdentity);
                }

                //check if CAT is used in Define Service step of forms
                if (!isServiceUsed)
                {
                    isServiceUsed = IsCustomServiceUsedInforms(sessionId, customServiceIdentity);
                }

                // call CustomActivityTypeWriter to delete the custom service
                if (!isServiceUsed)
                {
                    CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
                    customActivityTypeWriter.DeleteCustomService(customServiceIdentity, resourceIdentity, false);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceDeletionValidation, null);
                }
                //// add audit log
                AuditExecutor.AddCustomServiceAuditLog(AuditEntryType.CustomActivityTypeDelete, customServiceIdentity, resourceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Method to check if the ProcessReferences has passed custom service
        /// </summary>
        /// <param name="sessionId">Specifies session Identifier</param>
        /// <param name="customServiceIdentity">Specifies the identity of Custom Service</param>
        public bool IsCustomServiceUsedInProcess(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            bool isCustomServiceUsed = false;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomServiceVersion, PermissionType.Read);                
                ProcessReader processReader = new ProcessReader();
                isCustomServiceUsed = processReader.IsReferenceUsedInProcess(customServiceIdentity.Id, (short)ProcessReferenceType.CustomService);
                if (!isCustomServiceUsed)
                {
                    isCustomServiceUsed = processReader.IsReferenceUsedInProcess(customServiceIdentity.Id, (short) ProcessReferenceType.Action);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return isCustomServiceUsed;
        }

        /// <summary>
        /// Method to check if the Form References has passed custom service
        /// Defined Service  is a FormReferenceTypes CustomServiceId, that is the reason (short)FormReferenceType.CustomService is used here.
        /// </summary>
        /// <param name="sessionId">Specifies session Identifier</param>
        /// <param name="customServiceIdentity">Specifies the identity of Custom Service</param>
        public bool IsCustomServiceUsedInforms(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            bool isServiceUsed = false;
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomServiceVersion, PermissionType.Read);                
                FormReader formreader = new FormReader();
                isServiceUsed = formreader.IsReferenceUsedInForms(customServiceIdentity.Id, (short)FormReferenceType.CustomService);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return isServiceUsed;
        }

        /// <summary>
        /// Gets the Custom Service information
        /// </summary>
        /// <param name="sessionId">Specifies session Identifier</param>
        /// <param name="customServiceIdentity">Specifies Identity of the Custom Service</param>
        /// <returns> Specifies a CustomService</returns>
        public CustomService GetCustomService(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                // call SessionValidator to validate User session
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

                // call CustomActivityTypeReader to get Custom Service details
                CustomActivityTypeReader customActivityTypeExecutor = new CustomActivityTypeReader();
                return customActivityTypeExecutor.GetCustomService(customServiceIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Executes Custom Service
        /// </summary>
        /// <param name="sessionId">Specifies session Identifier</param>
        /// <param name="customServiceIdentity">Specifies the identity of the Custom Service to execute</param>
        /// <param name="inputs">the inputs (name and typed value) to the <see cref="CustomService"/>
        /// All inputs must be supplied and in the correct order</param>
        /// <returns>Custom Service outputs as a CustomServiceOutputCollection</returns>
        public CustomServiceOutputCollection ExecuteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity,
          CustomServiceInputCollection inputs)
        {
            CustomServiceOutputCollection outputs = new CustomServiceOutputCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("customServiceIdentity.Id", customServiceIdentity.Id);

                CustomService customService = GetCustomService(sessionId, customServiceIdentity);
                VariableIdentityCollection outputVariables = new VariableIdentityCollection();
                if (customService.Data.Outputs != null && customService.Data.Outputs.Count > 0)
                {
                    foreach (ParameterDetails output in customService.Data.Outputs)
                    {
                        VariableIdentity outputVariable = new VariableIdentity();
                        outputVariable.Id = output.Name;
                        outputVariable.OwnerId = customService.Identity.Id;
                        outputVariables.Add(outputVariable);
                    }
                }
                ProcessInitialization init = SetupInitVariables(customService.Identity.Name, inputs);

                // call JobService to create job
                using (CoreServiceChannelFactory<IJobService> channelFactoryJobService = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobServiceClient = channelFactoryJobService.CreateChannel();
                    CreateJobSyncInput createJobSyncInput = new CreateJobSyncInput(
                        new ProcessIdentity()
                        {
                            Id = customService.Identity.Id,
                            Version = 0
                        }, string.Empty, init, outputVariables, false, null, false, null);
                    using (createJobSyncInput)
                    {

                        SyncJob syncJob = jobServiceClient.CreateJobSync(GlobalSettings.SystemSessionId, createJobSyncInput, DataFormat.DataContract);

                        if (outputVariables.Count > 0)
                        {
                            foreach (VariableIdentity outputVariable in outputVariables)
                            {
                                VariableValue returnedVariable = syncJob.ReturnedVariables.Find(x => x.VarId == outputVariable.Id);
                                CustomServiceOutput output = new CustomServiceOutput();
                                output.Name = outputVariable.Id;
                                output.Value = (object)returnedVariable?.Value ?? string.Empty;
                                output.Type = VariableConverter.GetSimpleVariableTypeFromVariableType(VariableConverter.GetTypeOfValue(output.Value));
                                outputs.Add(output);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
            return outputs;
        }

        /// <summary>
        /// Method to check if the Custom service has been checked out, 
        /// </summary>
        /// <param name="customServiceIdentity">Identity of CAT to check</param>
        private void checkIfCustomServiceIsCheckedOut(CustomServiceIdentity customServiceIdentity)
        {
            if (GlobalSettings.isSourceControlEnabled)
            {
                // call SourceControlReader to get source control item information
                SourceControlReader sourceControlReader = new SourceControlReader();
                var sourceControlItemIdentity = new SourceControlItemIdentity();
                sourceControlItemIdentity.Id = customServiceIdentity.Id;
                var sourceControlItemType = SourceControlItemType.CustomService;
                sourceControlReader.ValidateIfItemCheckedoutForUnlockOrDelete(sourceControlItemIdentity, sourceControlItemType, false);
            }
        }

        /// <summary>
        /// To setup init variables for execution.
        /// </summary>
        /// <param name="customServiceName">The custom service to setup init variables for.</param>
        /// <param name="inputs">the inputs (name and typed value) to the <see cref="CustomService"/>
        /// All inputs must be supplied and in the correct order</param>
        /// <returns>The init.</returns>
        private ProcessInitialization SetupInitVariables(string customServiceName, CustomServiceInputCollection inputs)
        {
            ProcessInitialization init = new ProcessInitialization();
            if (inputs != null)
            {
                foreach (CustomServiceInput input in inputs)
                {
                    JobVariable variable = new JobVariable(input.Name);
                    variable.VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(input.Type);
                    switch (variable.VariableType)
                    {
                        case VariableType.Password:
                        case VariableType.EncryptedString:
                        case VariableType.HttpHeaders:
                        case VariableType.EncryptedHttpHeaders:
                            {
                                variable.Value = input.Value;
                                break;
                            }
                        default:
                            {
                                variable.Value = VariableConverter.ConvertVariableValue(input.Value, variable.VariableType, customServiceName, input.Name);
                                break;
                            }
                    }
                    init.InputVariables.Add(variable);
                }
            }
            return init;
        }

        /// <summary>
        /// Gets custom service associations (reference type and info) by custom service's identity.
        /// </summary>
        /// <param name="sessionId">Current session id.</param>
        /// <param name="customServiceIdentity">Identity of custom service for search references.</param>
        /// <returns>Associations of custom service.</returns>
        public CustomServiceAssociations GetCustomServiceAssociations(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.CustomService, PermissionType.Access);
                CustomServiceAssociations customServiceAssociations = new CustomServiceAssociations();
                FormReader formReader = new FormReader();
                ProcessReader processReader = new ProcessReader();
                FormReference formReference = new FormReference();
                formReference.ReferenceId = customServiceIdentity.Id;
                formReference.ReferenceType = FormReferenceType.CustomService;
                customServiceAssociations.AssociatedForms = formReader.GetFormsUsingFormReference(formReference);
                customServiceAssociations = processReader.GetCustomServiceAssociations(customServiceIdentity, customServiceAssociations);
                return customServiceAssociations;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        #endregion

        #endregion
    }
}
