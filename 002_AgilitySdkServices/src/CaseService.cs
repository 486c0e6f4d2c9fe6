using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.States;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Contains methods related to cases.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public class CaseService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaseService
    {
        #region Get-type Methods

        /// <summary>
        /// Gets a list of case milestones for the case (job type:case). Note: This only adds milestones for the case, not
        /// the subjob/jobs that are associated with this case. See <see cref="GetJobMilestones"/>.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case .</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <returns>Returns a list of case milestones for the case.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public Agility.Sdk.Model.Jobs.JobMilestoneCollection GetCaseMilestones(string sessionId, CaseIdentity caseIdentity)
        {
            Agility.Sdk.Model.Jobs.JobMilestoneCollection jobMilestoneCollectionOutput = new Agility.Sdk.Model.Jobs.JobMilestoneCollection();
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                // Validate that a value is supplied for either the CaseId, CaseReference or both if the IgnoreCaseId flag is set.
                if (string.IsNullOrEmpty(caseIdentity.CaseId) && string.IsNullOrEmpty(caseIdentity.CaseReference))
                {
                    if (string.IsNullOrEmpty(caseIdentity.CaseId))
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseId", caseIdentity.CaseId);
                    }
                    else
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);
                    }
                }

                // A new channel factory is created per call and disposed by the using block. No
                // channel state is kept between requests.
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobMilestoneCollection milestones = binding.GetMilestonesUsingRef(sessionId, coreCaseIdentity);
                    jobMilestoneCollectionOutput.ConvertFromCoreModel(milestones);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including validation faults thrown above, is turned into a
                // service fault here. This is how argument errors reach the client as
                // ArgumentExceptionFaultData.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobMilestoneCollectionOutput;
        }

        /// <summary>
        /// Gets the specified case role.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <returns>Returns case role.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or case role.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or case role could not be found.</exception>
        /// <exception cref="FaultException{EntityAlreadyExistsExceptionFaultData}">Thrown if the case role contains an entity which already exists.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobRole GetCaseRole(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, RoleIdentity roleIdentity)
        {
            Agility.Sdk.Model.Roles.Role roleOutput = new Agility.Sdk.Model.Roles.Role();
            Agility.Sdk.Model.Jobs.JobRole jobCaseSpecificRoleOutput = new JobRole();
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = null;
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Roles.Role role = binding.GetCaseRole(sessionId, coreCaseIdentity, coreRoleIdentity);
                    roleOutput.ConvertFromCoreModel(role);

                    // Add role if found
                    jobCaseSpecificRoleOutput.Identity = roleOutput.Identity;
                    // A fresh RoleType is created so the converted value is not written into an
                    // instance shared with roleOutput.
                    jobCaseSpecificRoleOutput.RoleType = new RoleType();
                    // The SDK role type is cast through int to the core enum. This depends on both
                    // enums sharing numeric values.
                    jobCaseSpecificRoleOutput.RoleType.ConvertFromCoreModel((DalsaTix.Core.Model.Enumerations.RoleType)(int)roleOutput.RoleType);
                    jobCaseSpecificRoleOutput.AssociatedResources = roleOutput.AssociatedResources;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobCaseSpecificRoleOutput;
        }

        /// <summary>
        /// Gets a list of all the roles that have an instance on the specified process.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <returns>Returns a list of all the roles that have an instance on the specified process.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobRoleCollection GetCaseRoles(string sessionId, CaseIdentity caseIdentity)
        {
            // Function to get the case roles
            Agility.Sdk.Model.Roles.RoleCollection caseRole = new Agility.Sdk.Model.Roles.RoleCollection();
            Agility.Sdk.Model.Jobs.JobRoleCollection jobCaseSpecificRoleOutputs = new Agility.Sdk.Model.Jobs.JobRoleCollection();
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                // Validate that a value is supplied for either the CaseId, CaseReference or both if the IgnoreCaseId flag is set.
                if (string.IsNullOrEmpty(caseIdentity.CaseId) && string.IsNullOrEmpty(caseIdentity.CaseReference))
                {
                    if (string.IsNullOrEmpty(caseIdentity.CaseId))
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseId", caseIdentity.CaseId);
                    }
                    else
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);
                    }
                }

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Roles.RoleCollection roleCollection = null;

                    // Calling corresponding method
                    if (!string.IsNullOrEmpty(caseIdentity.CaseId))
                    {
                        roleCollection = binding.GetCaseRoles(sessionId, coreCaseIdentity);
                    }
                    else
                    {
                        roleCollection = binding.GetCaseRolesUsingRef(sessionId, coreCaseIdentity);
                    }

                    caseRole.ConvertFromCoreModel(roleCollection);
                    foreach (Agility.Sdk.Model.Roles.Role role in caseRole)
                    {
                        Agility.Sdk.Model.Jobs.JobRole jobCaseSpecificRoleOutput = new Agility.Sdk.Model.Jobs.JobRole
                        {
                            Identity = role.Identity
                        };
                        // RoleType is assigned through .Value, so this relies on the JobRole
                        // constructor having already created a RoleType instance.
                        jobCaseSpecificRoleOutput.RoleType.Value = role.RoleType;

                        jobCaseSpecificRoleOutput.AssociatedResources = role.AssociatedResources;
                        jobCaseSpecificRoleOutputs.Add(jobCaseSpecificRoleOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobCaseSpecificRoleOutputs;
        }

        /// <summary>
        /// Gets the specified case role.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <returns>Returns case role.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or case role.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or case role could not be found.</exception>
        /// <exception cref="FaultException{EntityAlreadyExistsExceptionFaultData}">Thrown if the case role contains an entity which already exists.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public Agility.Sdk.Model.Jobs.JobRole2 GetCaseRole2(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, Agility.Sdk.Model.Roles.RoleIdentity roleIdentity)
        {
            Agility.Sdk.Model.Roles.Role roleOutput = new Agility.Sdk.Model.Roles.Role();
            Agility.Sdk.Model.Jobs.JobRole2 jobCaseSpecificRoleOutput = new JobRole2();
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = null;
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Roles.Role role = binding.GetCaseRole(sessionId, coreCaseIdentity, coreRoleIdentity);
                    roleOutput.ConvertFromCoreModel(role);

                    // Add role if found
                    jobCaseSpecificRoleOutput.Identity = roleOutput.Identity;
                    jobCaseSpecificRoleOutput.RoleType = new RoleType();
                    // The role type is cast through int into the core enum. This requires matching
                    // numeric values in the SDK and core enums.
                    jobCaseSpecificRoleOutput.RoleType.ConvertFromCoreModel((DalsaTix.Core.Model.Enumerations.RoleType)(int)roleOutput.RoleType);
                    jobCaseSpecificRoleOutput.AssociatedResources = roleOutput.AssociatedResources;
                    // DynamicRoleId is the field added over GetCaseRole. Everything else is mapped
                    // the same way.
                    jobCaseSpecificRoleOutput.DynamicRoleId = roleOutput.DynamicRoleId;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobCaseSpecificRoleOutput;
        }

        /// <summary>
        /// Gets a list of all the roles that have an instance on the specified process.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <returns>Returns a list of all the roles that have an instance on the specified process.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobRole2Collection GetCaseRoles2(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            // Function to get the case roles
            Agility.Sdk.Model.Roles.RoleCollection caseRole = new Agility.Sdk.Model.Roles.RoleCollection();
            Agility.Sdk.Model.Jobs.JobRole2Collection jobCaseSpecificRoleOutputs = new Agility.Sdk.Model.Jobs.JobRole2Collection();
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                // Validate that a value is supplied for either the CaseId, CaseReference or both if the IgnoreCaseId flag is set.
                if (string.IsNullOrEmpty(caseIdentity.CaseId) && string.IsNullOrEmpty(caseIdentity.CaseReference))
                {
                    if (string.IsNullOrEmpty(caseIdentity.CaseId))
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseId", caseIdentity.CaseId);
                    }
                    else
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);
                    }
                }

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Roles.RoleCollection roleCollection = null;

                    // Calling corresponding method
                    if (!string.IsNullOrEmpty(caseIdentity.CaseId))
                    {
                        roleCollection = binding.GetCaseRoles(sessionId, coreCaseIdentity);
                    }
                    else
                    {
                        roleCollection = binding.GetCaseRolesUsingRef(sessionId, coreCaseIdentity);
                    }

                    // Process the returned cases.
                    caseRole.ConvertFromCoreModel(roleCollection);

                    foreach (Agility.Sdk.Model.Roles.Role role in caseRole)
                    {
                        Agility.Sdk.Model.Jobs.JobRole2 jobCaseSpecificRoleOutput = new Agility.Sdk.Model.Jobs.JobRole2
                        {
                            Identity = role.Identity
                        };
                        // This relies on the JobRole2 constructor creating RoleType, because only
                        // its Value is set here.
                        jobCaseSpecificRoleOutput.RoleType.Value = role.RoleType;

                        jobCaseSpecificRoleOutput.AssociatedResources = role.AssociatedResources;
                        // DynamicRoleId is what separates JobRole2 from JobRole. It is copied per
                        // role.
                        jobCaseSpecificRoleOutput.DynamicRoleId = role.DynamicRoleId;
                        jobCaseSpecificRoleOutputs.Add(jobCaseSpecificRoleOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobCaseSpecificRoleOutputs;
        }

        /// <summary>
        /// Gets a set of job properties for a given case based on supplied criteria.
        /// To obtain all the information on the case jobs use the application event log, or the job history data.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="filter">Job history retrieval options. If caution is set to false all job history records are retrieved for the case, by
        /// state number order. Irrespective of the state retrieval limit value.</param>
        /// <returns>Return case Job Properties.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if the case identity or job history filter arguments are null.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobProperties GetCaseJobProperties(string sessionId, CaseIdentity caseIdentity, JobHistoryFilter filter)
        {
            DalsaTix.Core.Model.Jobs.JobProperties coreJobProperties = null;
            DalsaTix.Core.Model.Jobs.JobHistoryFilter coreHistoryFilter = new DalsaTix.Core.Model.Jobs.JobHistoryFilter();
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;
            Agility.Sdk.Model.Jobs.JobProperties jobPropertiesOutput = new JobProperties();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    // A null filter sends a default core filter instead of null, so the core
                    // always receives a filter object.
                    if (filter != null)
                    {
                        coreHistoryFilter = filter.ConvertToCoreModel();
                    }

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreJobProperties = binding.GetCaseJobProperties(sessionId, coreCaseIdentity, coreHistoryFilter);
                    jobPropertiesOutput.ConvertFromCoreModel(coreJobProperties);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobPropertiesOutput;
        }

        /// <summary>
        /// Gets statistics for the given case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <returns>Returns case summary including statistic and state information.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if the case identity argument is null.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public CaseSummary GetCaseSummary(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseSummary coreCaseSummary = null;
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;
            Agility.Sdk.Model.CaseProcesses.CaseSummary caseSummaryOutput = new CaseSummary();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService caseService = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreCaseSummary = caseService.GetCaseSummary(sessionId, coreCaseIdentity);
                    caseSummaryOutput.ConvertFromCoreModel(coreCaseSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return caseSummaryOutput;
        }
        #endregion Get-type Methods

        #region Add-type methods

        /// <summary>
        /// Adds note data against the case specified.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="noteInfo">Note Information.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void AddCaseNote(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, Agility.Sdk.Model.Server.NoteInfo noteInfo)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;
            DalsaTix.Core.Model.Server.NoteInfo coreNoteInfo = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("noteInfo", noteInfo);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreNoteInfo = noteInfo.ConvertToCoreModel();
                    // The note is always added through the reference-based core call, whichever
                    // identity fields are set.
                    binding.AddCaseNoteUsingRef(sessionId, coreCaseIdentity, coreNoteInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This method links an existing case with another existing case using a link description.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="sourceCase">Source or Parent case for linking cases.</param>
        /// <param name="targetCase">Destination or Child/Target case for linking cases.</param>
        /// <param name="linkDescription">Link description of the linking between source and target cases.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void AddLinkedCase(string sessionId, CaseIdentity sourceCase, CaseIdentity targetCase, string linkDescription)
        {
            DalsaTix.Core.Model.CaseProcesses.LinkedCase coreLinkedCase = new DalsaTix.Core.Model.CaseProcesses.LinkedCase();
            try
            {
                ArgumentValidator.ValidateForNotNull("SourceCase", sourceCase);
                ArgumentValidator.ValidateForNotNull("TargetCase", targetCase);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    // The SDK link is built first so its converter produces the core form of both
                    // case identities together.
                    LinkedCase linkedCase = new LinkedCase
                    {
                        LinkDescription = linkDescription,
                        SourceCase = sourceCase,
                        TargetCase = targetCase,
                    };

                    coreLinkedCase = linkedCase.ConvertToCoreModel();
                    binding.AddLinkedCase(sessionId, coreLinkedCase);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a resource as a member of a case role.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <param name="resourceIdentity">Resource ID.</param>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void AddCaseRoleMember(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = null;
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // AutomaticallyPopulate is forced on for the core identity only in this
                    // method. The core is asked to fill in whichever of Id or reference is missing
                    // before adding the member.
                    coreCaseIdentity.AutomaticallyPopulate = true;
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    binding.AddCaseRoleMember(sessionId, coreCaseIdentity, coreRoleIdentity, coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds role members to a role instance in a case.
        /// The role instance is added to the process tree if it doesn't exist in a case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <param name="resourceIdentity">Resource ID.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or role instance.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or role could not be found.</exception>
        /// <exception cref="FaultException{EntityAlreadyExistsExceptionFaultData}">Thrown if the resource identity is not a member of the role instance.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void AddRoleMember(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCase = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = new DalsaTix.Core.Model.Roles.RoleIdentity();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();

            // Call the CaseService to update the case role.
            try
            {
                ArgumentValidator.ValidateForNotNull("caseReference", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    coreCase = caseIdentity.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    binding.AddRoleMemberUsingRef(sessionId, coreCase, coreRoleIdentity, coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion Add-type Methods

        #region Delete-type Methods

        /// <summary>
        /// Deletes role members from a role instance in a case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <param name="resourceIdentity">Resource ID.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or role.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or role could not be found.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void DeleteRoleMember(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentity resourceIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = new DalsaTix.Core.Model.Roles.RoleIdentity();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // Role member removal goes through the job service, not the case service.
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    // The name-based core call is used only when both a case reference and a role
                    // name are present. Every other combination falls through to the
                    // reference-and-Id call.
                    if (!string.IsNullOrEmpty(coreCaseIdentity.CaseReference) && !string.IsNullOrEmpty(coreRoleIdentity.Name))
                    {
                        #pragma warning disable 0618
                        binding.DeleteRoleMemberUsingRefRoleName(sessionId, coreCaseIdentity, coreRoleIdentity, coreResourceIdentity);
                        #pragma warning restore 0618
                    }
                    else
                    {
                        #pragma warning disable 0618
                        binding.DeleteRoleMemberUsingRef(sessionId, coreCaseIdentity, coreRoleIdentity, coreResourceIdentity);
                        #pragma warning restore 0618
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Delete-type Methods

        #region Update-type Methods

        /// <summary>
        /// Replaces the members of a role instance in a case with the given resources.
        /// The role is identified by its ID, or by its name if no ID is given.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="roleIdentity">Role ID.</param>
        /// <param name="resourceIdentityCollection">The new role members.</param>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void ReplaceRoleMembers(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resourceIdentityCollection)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Roles.RoleIdentity coreRoleIdentity = new DalsaTix.Core.Model.Roles.RoleIdentity();
            DalsaTix.Core.Model.Resources.ResourceIdentityCollection coreResourceIdentities = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentityCollection", resourceIdentityCollection);

                // Member replacement goes through the job service.
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    // The collection is converted into the pre-created core collection. A null
                    // input is already rejected above, so an empty input sends an empty member
                    // list.
                    resourceIdentityCollection.ConvertCollectionToCoreModel(coreResourceIdentities);

                    // The role Id takes precedence. The name-based replace runs only when the Id
                    // is empty and a name is present.
                    if (!string.IsNullOrEmpty(coreRoleIdentity.Id))
                    {
                        binding.ReplaceRoleMembersUsingRef(sessionId, coreCaseIdentity, coreRoleIdentity, coreResourceIdentities);
                    }
                    else if (!string.IsNullOrEmpty(coreRoleIdentity.Name))
                    {
                        binding.ReplaceRoleMembersUsingRefRoleName(sessionId, coreCaseIdentity, coreRoleIdentity, coreResourceIdentities);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Saves the case milestone new target date.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="jobMilestone">Batch milestone information.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if the case's ID are null.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case does not exist or has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered, including if the milestone is not within the valid parameters for the milestone.</exception>
        public void UpdateCaseMilestoneTargetDate(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, Agility.Sdk.Model.Jobs.JobMilestone jobMilestone)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Jobs.JobMilestone coreJobMilestone = new DalsaTix.Core.Model.Jobs.JobMilestone();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestone);

                // Milestone changes go through the job service and identify the case by reference.
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreJobMilestone = jobMilestone.ConvertToCoreModel();
                    binding.ModifyMilestoneUsingRef(sessionId, coreCaseIdentity, coreJobMilestone);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error, true);
            }
        }

        /// <summary>
        /// Updates the case milestone Actual date.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="jobMilestone">Batch milestone information.</param>
        /// <param name="resourceIdentity">ResourceIdentity information.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if the case's ID are null.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case does not exist or has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered, including if the milestone is not within the valid parameters for the milestone.</exception>
        public void UpdateCaseMilestoneActualDate(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, Agility.Sdk.Model.Jobs.JobMilestone jobMilestone, ResourceIdentity resourceIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Jobs.JobMilestone coreJobMilestone = new DalsaTix.Core.Model.Jobs.JobMilestone();
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("jobMilestone", jobMilestone);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    coreJobMilestone = jobMilestone.ConvertToCoreModel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    #pragma warning disable 0618
                    binding.ModifyMilestoneActualDateUsingRef(sessionId, coreCaseIdentity, coreJobMilestone, coreResourceIdentity);
                    #pragma warning restore 0618
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error, true);
            }
        }

        #endregion Update-type Methods

        #region Get-type variable methods
        /// <summary>
        /// Get a list of values for input variables associated with a given case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="variableIdentityCollection">Variable names values.</param>
        /// <returns>Returns values for variables.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or variable.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or variable was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public VariableValueCollection GetCaseVariablesValues(string sessionId, CaseIdentity caseIdentity, VariableIdentityCollection variableIdentityCollection)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.Variables.VariableIdentityCollection coreVariableIdentityCollection = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
            Agility.Sdk.Model.Variables.VariableValueCollection variableValueOutputs = new VariableValueCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                ArgumentValidator.ValidateForNotNull("variableIdentityCollection", variableIdentityCollection);

                // Variable values are read through the job service's reference-based call.
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    variableIdentityCollection.ConvertCollectionToCoreModel(coreVariableIdentityCollection);
                    DalsaTix.Core.Model.Variables.VariableCollection variables = new DalsaTix.Core.Model.Variables.VariableCollection();

                    // Call the corresponding method
                    #pragma warning disable 0618
                    variables = binding.GetJobVariablesValuesUsingRef(sessionId, coreCaseIdentity, coreVariableIdentityCollection);
                    #pragma warning restore 0618
                    variableValueOutputs.ConvertFromVariableCoreModel(variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return variableValueOutputs;
        }
        #endregion Get-type variable methods

        #region Get-type job history and note methods
        /// <summary>
        /// Returns a processes instance history for the specified case. This includes any comments made during state processing.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="associatedJobs">Whether to also return jobs associated to this process instance (i.e. sub jobs).</param>
        /// <returns>Returns a processes instance history.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobHistoryCollection GetCaseHistory(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, bool associatedJobs)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            Agility.Sdk.Model.Jobs.JobHistoryCollection jobHistoryCollectionOutput = new JobHistoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // History comes from the process service. associatedJobs decides whether sub-job
                // history is included.
                using (CoreServiceChannelFactory<IProcessService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // The core returns history in its own model, which is converted to the SDK
                    // collection here.
                    DalsaTix.Core.Model.Jobs.JobHistoryCollection jobHistoryOutput = binding.GetProcessHistoryUsingRef(sessionId, coreCaseIdentity, associatedJobs);
                    jobHistoryCollectionOutput.ConvertFromCoreModel(jobHistoryOutput);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error, true);
            }

            return jobHistoryCollectionOutput;
        }

        /// <summary>
        /// Gets a list of case notes for a specified Case Identity.
        /// Filtering can be passed using CaseNoteFilter object.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case Identity.</param>
        /// <param name="caseNoteFilter">Case Note Filter.</param>
        /// <returns>Returns case notes for the case.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobNoteCollection GetCaseNotes(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, CaseNoteFilter caseNoteFilter)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter coreCaseNotefilter = new DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter();
            Agility.Sdk.Model.Jobs.JobNoteCollection jobNoteCollectionOutput = new JobNoteCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // A null filter leaves the default core filter in place, so the core always
                    // gets a non-null filter.
                    if (caseNoteFilter != null)
                    {
                        coreCaseNotefilter = caseNoteFilter.ConvertToCoreModel();
                    }

                    // Call the corresponding method
                    DalsaTix.Core.Model.Jobs.JobNoteCollection jobNotes = new DalsaTix.Core.Model.Jobs.JobNoteCollection();
                    jobNotes = binding.GetJobNotesUsingRef(sessionId, coreCaseIdentity, coreCaseNotefilter);
                    jobNoteCollectionOutput.ConvertFromCoreModel(jobNotes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobNoteCollectionOutput;
        }
        #endregion

        #region Get-type linked Jobs methods
        /// <summary>
        /// Gets a list of jobs associated with a case Identity.
        /// <example>For example - A case (JOB-00105) with two subjobs
        /// (JOB-00106 and JOB-00107) associated to it, would mean the Job Summary Collection
        /// would hold summary info for JOB-00105, JOB-00106 and JOB-00107.<br/>
        /// This method returns list of all the jobs for the specified Id.
        /// </example></summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case Id.</param>
        /// <returns>Returns the list job summaries for jobs associated with Case/job identity.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument value for case/job identity are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case/job was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobInfoCollection GetJobsAssociatedWithCase(string sessionId, CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            Agility.Sdk.Model.Jobs.JobInfoCollection jobSummaryCollectionOutput = new JobInfoCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    DalsaTix.Core.Model.Jobs.JobSummaryCollection jobSummaries = new DalsaTix.Core.Model.Jobs.JobSummaryCollection();
                    jobSummaries = binding.GetJobsAssociatedWithCaseIdentity(sessionId, coreCaseIdentity);
                    jobSummaryCollectionOutput.ConvertFromCoreModel(jobSummaries);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobSummaryCollectionOutput;
        }
        #endregion Get-type linked Jobs methods

        #region Delete-type linked activities
        /// <summary>
        /// This method deletes parent an child link from cases.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="sourceCase">Source or Parent case for linking cases.</param>
        /// <param name="targetCase">Destination or Child/Target case for linking cases.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void DeleteLinkedCase(string sessionId, CaseIdentity sourceCase, CaseIdentity targetCase)
        {
            DalsaTix.Core.Model.CaseProcesses.LinkedCase coreRemoveLinkedCase = new DalsaTix.Core.Model.CaseProcesses.LinkedCase();

            try
            {
                ArgumentValidator.ValidateForNotNull("sourceCase", sourceCase);
                ArgumentValidator.ValidateForNotNull("targetCase", targetCase);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    // No description is set, so the link to delete is identified by its source and
                    // target cases.
                    LinkedCase linkedCase = new LinkedCase
                    {
                        SourceCase = sourceCase,
                        TargetCase = targetCase
                    };

                    coreRemoveLinkedCase = linkedCase.ConvertToCoreModel();
                    binding.DeleteLinkedCase(sessionId, coreRemoveLinkedCase);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region GetLinkedactivities methods
        /// <summary>
        /// Gets all the linked activities for the specified case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case identity.</param>
        /// <returns>Return linked cases collection for the searched case.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public LinkedCaseCollection GetLinkedCasesForCase(string sessionId, CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            LinkedCaseCollection linkedCases = new LinkedCaseCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.CaseProcesses.LinkedCaseCollection linkedcaseoutputs = new DalsaTix.Core.Model.CaseProcesses.LinkedCaseCollection();
                    linkedcaseoutputs = binding.GetLinkedCasesForCaseUsingRef(sessionId, coreCaseIdentity);
                    // The core collection is converted into the SDK collection created above.
                    linkedCases.ConvertFromCoreModel(linkedcaseoutputs);
                    // The result is returned from inside the using block, so the channel factory
                    // is disposed after the return value is computed.
                    return linkedCases;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Update-type linked activities
        /// <summary>
        /// This method is used to modify the link between two cases.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="sourceCase">Source or Parent case for linking cases.</param>
        /// <param name="oldTargetCase">Old Destination or Child/Target case for linking cases which are to be modified.</param>
        /// <param name="newTargetCase">New destination or Child/Target case for modified linking of cases.</param>
        /// <param name="linkDescription">Modified link description inbetween the source and target cases.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void UpdateLinkedCase(string sessionId, CaseIdentity sourceCase, CaseIdentity oldTargetCase, CaseIdentity newTargetCase, string linkDescription)
        {
            DalsaTix.Core.Model.CaseProcesses.LinkedCase linkCaseOld = new DalsaTix.Core.Model.CaseProcesses.LinkedCase();
            DalsaTix.Core.Model.CaseProcesses.LinkedCase linkCaseNew = new DalsaTix.Core.Model.CaseProcesses.LinkedCase();
            try
            {
                ArgumentValidator.ValidateForNotNull("sourceCase", sourceCase);
                ArgumentValidator.ValidateForNotNull("oldTargetCase", oldTargetCase);
                ArgumentValidator.ValidateForNotNull("newTargetCase", newTargetCase);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    // Seggregating old and new case details
                    LinkedCase oldLink = new LinkedCase(); // struct with old details
                    // The old link carries source, old target and description, so the core can
                    // locate the existing link.
                    oldLink.SourceCase = sourceCase;
                    oldLink.TargetCase = oldTargetCase;
                    oldLink.LinkDescription = linkDescription;

                    // The new link carries only the new target and the description.
                    LinkedCase newLink = new LinkedCase(); // struct with new target case
                    newLink.TargetCase = newTargetCase;
                    newLink.LinkDescription = linkDescription;

                    linkCaseOld = oldLink.ConvertToCoreModel();
                    linkCaseNew = newLink.ConvertToCoreModel();

                    binding.ModifyLinkedCase(sessionId, linkCaseOld, linkCaseNew);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Get-type States methods
        /// <summary>
        /// Gets a list of case states for the specified process.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process ID.</param>
        /// <returns>Returns the list of case states for the specified process identity.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the process or access resources the process is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the process was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public StateCollection GetCaseStates(string sessionId, ProcessIdentity processIdentity)
        {
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
            Agility.Sdk.Model.States.StateCollection stateOutput = new StateCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    DalsaTix.Core.Model.States.StateCollection states = new DalsaTix.Core.Model.States.StateCollection();
                    states = binding.GetCaseStates(sessionId, coreProcessIdentity);
                    stateOutput.ConvertFromCoreModel(states);
                    // The result is returned from inside the using block, so the factory is
                    // disposed on exit.
                    return stateOutput;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Get-type States methods

        #region Get-type Case event methods
        /// <summary>
        /// Get all the events associated with a case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case id.</param>
        /// <returns>Returns a list of job events for the case.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobEventCollection GetCaseEvents(string sessionId, CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            Agility.Sdk.Model.Jobs.JobEventCollection jobEventCollectionOutput = new JobEventCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobEventCollection jobEvents = new DalsaTix.Core.Model.Jobs.JobEventCollection();
                    jobEvents = binding.GetEventsUsingRef(sessionId, coreCaseIdentity);
                    jobEventCollectionOutput.ConvertFromCoreModel(jobEvents);
                    // Events are read through the job service rather than the case service, using
                    // the reference-based lookup.
                    return jobEventCollectionOutput;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Get-type Case event methods

        #region Job Framework Methods
        /// <summary>
        /// Determines whether the given case exists and does not match an obsolete case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case identity.</param>
        /// <returns>Returns true if the given case exists and does not match an obsolete case; otherwise, false.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public bool DoesCaseExist(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // Only the reference is checked and sent to the core. A CaseId on the identity has
                // no effect on the existence check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CaseReference", caseIdentity.CaseReference);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    return binding.CheckCaseExistsUsingRef(sessionId, coreCaseIdentity.CaseReference);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Job Framework Methods

        #region Update Methods
        /// <summary>
        /// Updates the case spend value.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">case identification data includes either the job ID for the case, or the case reference combined.
        /// with the case folder object (a business class is a description of the case's type).</param>
        /// <param name="newSpendValue">New Spend Value for the case.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to update the case.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void UpdateCaseSpend(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, double newSpendValue)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                // The spend update goes through the job service. The double value is passed
                // unchanged, with no range check at this layer.
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    #pragma warning disable 0618
                    binding.UpdateSpendUsingRef(sessionId, coreCaseIdentity, newSpendValue);
                    #pragma warning restore 0618
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Updatetype Methods

        #region State related Methods
        /// <summary>
        /// Changes the state of the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="jobState">The new state of the case.</param>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void ChangeCaseState(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, string jobState)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // The target state must be a non-empty string. Whether it is valid is left to the
                // core.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobState", jobState);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    binding.ChangeCaseStateUsingRef(sessionId, coreCaseIdentity, jobState);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Closes the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked by the user, or by another user.</exception>
        /// <exception cref="FaultException{ConstraintsExceptionFaultData}">Thrown if there are constraints that prevent the case from closing.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any of the server operation fails</exception>
        /// <exception cref="FaultException{JobNotSpecifiedExceptionFaultData}">Thrown if no job id has been specified</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void CloseCase(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // This method validates only the identity itself. Whether it has an Id or a
                    // reference is checked by the core.
                    binding.CloseCase(sessionId, coreCaseIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Puts the case on hold.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="onHoldOptions">On HoldOptions for Job</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked by the user, or by another user.</exception>
        /// <exception cref="FaultException{ConstraintsExceptionFaultData}">Thrown if there are constraints that prevent the case from closing.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any of the server operation fails</exception>
        /// <exception cref="FaultException{JobNotSpecifiedExceptionFaultData}">Thrown if no job id has been specified</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void PutCaseOnHold(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, OnHoldOptions onHoldOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                // Hold options are required. A null value is rejected before any channel is
                // opened.
                ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.OnHoldOptions coreOnHoldOptions = onHoldOptions.ConvertToCoreModel();

                    // Call the corresponding method
                    binding.PlaceCaseOnHold(sessionId, coreCaseIdentity, coreOnHoldOptions);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reactivates the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="activateAllAssociatedJobs">True if all associated jobs with case need to be reactivated.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked by the user, or by another user.</exception>
        /// <exception cref="FaultException{ConstraintsExceptionFaultData}">Thrown if there are constraints that prevent the case from closing.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any of the server operation fails</exception>
        /// <exception cref="FaultException{JobNotSpecifiedExceptionFaultData}">Thrown if no job id has been specified</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void ActivateCase(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, bool activateAllAssociatedJobs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // activateAllAssociatedJobs is passed unchanged, so the core decides how
                    // sub-jobs are handled.
                    binding.ReactivateCase(sessionId, coreCaseIdentity, activateAllAssociatedJobs);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Suspends the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="suspendAllAssociatedJobs">True if all associated jobs with case need to be suspended.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked by the user, or by another user.</exception>
        /// <exception cref="FaultException{ConstraintsExceptionFaultData}">Thrown if there are constraints that prevent the case from closing.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any of the server operation fails</exception>
        /// <exception cref="FaultException{JobNotSpecifiedExceptionFaultData}">Thrown if no job id has been specified</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void SuspendCase(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, bool suspendAllAssociatedJobs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // suspendAllAssociatedJobs is passed unchanged to the core.
                    binding.SuspendCase(sessionId, coreCaseIdentity, suspendAllAssociatedJobs);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Takes the case off hold.
        /// Note: An on hold state can be reactivated only be the user who has put it in to hold.
        /// Use Utilities service ForceReactivateCase method to force an activation.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case ID.</param>
        /// <param name="takeOffHoldAllAssociatedJobs">True if all associated jobs with case need to be taken off hold.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{EntityLockedExceptionFaultData}">Thrown if the case is locked by the user, or by another user.</exception>
        /// <exception cref="FaultException{ConstraintsExceptionFaultData}">Thrown if there are constraints that prevent the case from closing.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any of the server operation fails</exception>
        /// <exception cref="FaultException{JobNotSpecifiedExceptionFaultData}">Thrown if no job id has been specified</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        public void TakeCaseOffHold(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, bool takeOffHoldAllAssociatedJobs)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // Taking a case off hold uses the core reactivate-on-hold call, which is
                    // separate from ReactivateCase used by ActivateCase.
                    binding.ReactivateOnHoldCase(sessionId, coreCaseIdentity, takeOffHoldAllAssociatedJobs);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion State related Methods

        #region Event related Methods
        /// <summary>
        /// Create a new case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process ID.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="caseInitialization">Case Initializations an Input variables.</param>
        /// <returns>Returns a new case ID.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public string CreateCase(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseInitialization caseInitialization)
        {
            // This delegates to CreateCase2 so that both entry points share the same validation
            // and conversion.
            JobIdentity caseOutput = CreateCase2(sessionId, processIdentity, caseReference, caseInitialization);

            // CreateCase2 can return null, and that case is mapped to an empty string. Callers
            // therefore see "" rather than null when no case identity came back.
            if (caseOutput != null)
            {
                return caseOutput.Id;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Create a new case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="caseReference">Case reference.</param>
        /// <param name="caseWithDocumentsInitialization">Case and document input data.</param>
        /// <returns>Returns job with documents progress output.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobWithDocumentsProgressOutput CreateCaseWithDocumentsAndProgress(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization)
        {
            JobWithDocumentsProgressOutput jobProgress = new JobWithDocumentsProgressOutput();

            // Process parameters and send the CreateCaseWithDocumentsAndProgress request to the server
            DalsaTix.Core.Model.Processes.ProcessWithDocumentsInitialization coreProcessWithDocumentInitialization = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // Document initialization is converted only when a Documents collection is
                    // present. Without it the core receives null, even if other initialization
                    // data was supplied.
                    if (caseWithDocumentsInitialization != null && caseWithDocumentsInitialization.Documents != null)
                    {
                        coreProcessWithDocumentInitialization = caseWithDocumentsInitialization.ConvertToCoreModel();
                    }

                    // The result defaults to XML and switches to JSON only when the current WCF
                    // request came in on a JSON endpoint, so the core formats embedded data to
                    // match the caller's wire format.
                    DalsaTix.Core.Model.Enumerations.DataFormat returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    bool isJsonEndpoint = DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint();
                    if (isJsonEndpoint)
                    {
                        returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    #pragma warning disable 618
                    DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput coreJobWithDocumentsProgressOutput = null;
                    #pragma warning restore 618
                    #pragma warning disable 0618
                    // The two false flags and the null variable list ask the core for the plain
                    // progress result, with no variables returned. The version-2 method below
                    // passes true, true and a variable list for the richer output.
                    coreJobWithDocumentsProgressOutput = binding.CreateCaseWithDocumentsAndProgress(
                                                         sessionId,
                                                         coreProcessIdentity,
                                                         caseReference,
                                                         coreProcessWithDocumentInitialization,
                                                         false,
                                                         null,
                                                         false,
                                                         returnType);
                    #pragma warning restore 0618
                    if (coreJobWithDocumentsProgressOutput != null)
                    {
                        // A null core result leaves an empty progress output rather than returning
                        // null.
                        jobProgress.ConvertFromCoreModel(coreJobWithDocumentsProgressOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobProgress;
        }

        /// <summary>
        /// Create a new case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="caseReference">Case reference.</param>
        /// <param name="caseWithDocumentsInitialization">Case and document input data.</param>
        /// <param name="variablesToReturn">Variables which need to be returned.</param>
        /// <returns>Returns job with documents progress output.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        /// <exception cref="FaultException{ServerExceptionFaultData}">Thrown if any server error occurs.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "variablesToReturn can be null, Just convert the provided data")]
        public JobWithDocumentsProgressOutput2 CreateCaseWithDocumentsAndProgress2(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization, VariableIdentityCollection variablesToReturn)
        {
            JobWithDocumentsProgressOutput2 jobProgress = new JobWithDocumentsProgressOutput2();

            // Process parameters and send the CreateCaseWithDocumentsAndProgress request to the server
            DalsaTix.Core.Model.Processes.ProcessWithDocumentsInitialization coreProcessWithDocumentInitialization = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // As in CreateCaseWithDocumentsAndProgress, the initialization is passed only
                    // when Documents is non-null, and null otherwise.
                    if (caseWithDocumentsInitialization != null && caseWithDocumentsInitialization.Documents != null)
                    {
                        coreProcessWithDocumentInitialization = caseWithDocumentsInitialization.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Variables.VariableIdentityCollection returnVariables = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    if (variablesToReturn != null)
                    {
                        variablesToReturn.ConvertCollectionToCoreModel(returnVariables);
                    }

                    // This picks the data format the same way as
                    // CreateCaseWithDocumentsAndProgress: XML unless the current request arrived
                    // on a JSON endpoint.
                    DalsaTix.Core.Model.Enumerations.DataFormat returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    bool isJsonEndpoint = DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint();
                    if (isJsonEndpoint)
                    {
                        returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    DalsaTix.Core.Model.Jobs.JobWithDocumentsProgressOutput coreJobWithDocumentsProgressOutput = null;
                    // Unlike the version-1 call, this passes true for both flags and always a
                    // non-null variable collection, empty when the caller gave none. The core
                    // therefore always gets a list to fill the returned variables from.
                    coreJobWithDocumentsProgressOutput = binding.CreateCaseWithDocumentsAndProgress(
                                                         sessionId,
                                                         coreProcessIdentity,
                                                         caseReference,
                                                         coreProcessWithDocumentInitialization,
                                                         true,
                                                         returnVariables,
                                                         true,
                                                         returnType);
                    if (coreJobWithDocumentsProgressOutput != null)
                    {
                        // A null core result leaves an empty JobWithDocumentsProgressOutput2.
                        jobProgress.ConvertFromCoreModel(coreJobWithDocumentsProgressOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return jobProgress;
        }

        /// <summary>
        /// Create a new case with documents.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process ID.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="caseWithDocumentsInitialization">Case and Input variables.</param>
        /// <returns>Returns a new case ID.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobIdentity CreateCaseWithDocuments(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseWithDocumentsInitialization caseWithDocumentsInitialization)
        {
            JobIdentity caseOutput = null;

            // Process parameters and send the CreateCaseWithDocuments request to the server
            try
            {
                ArgumentValidator.ValidateForNotNull("caseProcessIdentity", processIdentity);
                DalsaTix.Core.Model.Processes.ProcessWithDocumentsInitialization coreProcessWithDocumentInitialization = null;
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    // The initialization is forwarded only when it carries a Documents collection.
                    // Otherwise the core gets null for it.
                    if (caseWithDocumentsInitialization != null && caseWithDocumentsInitialization.Documents != null)
                    {
                        coreProcessWithDocumentInitialization = caseWithDocumentsInitialization.ConvertToCoreModel();
                    }

                    // Call the corresponding method
                    #pragma warning disable 0618
                    CreateJobWithDocumentsOutputs coreCreateJobWithDocumentsOutputs = binding.CreateCaseWithDocuments(
                                                         sessionId,
                                                         coreProcessIdentity,
                                                         caseReference,
                                                         coreProcessWithDocumentInitialization);
                    #pragma warning restore 0618
                    // The result stays null when the core returns no output or output without a
                    // job identity, so callers must handle a null return.
                    if ((coreCreateJobWithDocumentsOutputs != null) && (coreCreateJobWithDocumentsOutputs.JobIdentity != null))
                    {
                        caseOutput = new JobIdentity();
                        caseOutput.ConvertFromCoreModel(coreCreateJobWithDocumentsOutputs.JobIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return caseOutput;
        }

        /// <summary>
        /// Create a new case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process ID.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="caseInitialization">Case Initializations an Input variables.</param>
        /// <returns>Returns a new case ID.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobIdentity CreateCase2(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseInitialization caseInitialization)
        {
            JobIdentity caseOutput = null;
            DalsaTix.Core.Model.Jobs.JobIdentity outputJobIdentity = null;

            // Process parameters and send the CreateNewCase request to the server
            try
            {
                ArgumentValidator.ValidateForNotNull("caseProcessIdentity", processIdentity);
                DalsaTix.Core.Model.Processes.ProcessInitialization coreProcessInitialization = null;
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    // When no initialization is given, null is sent and the core applies its own
                    // defaults for the start date and variables.
                    if (caseInitialization != null)
                    {
                        coreProcessInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization
                        {
                            StartDate = caseInitialization.StartDate
                        };

                        // A null InputVariables list is skipped, so only the start date is sent.
                        if (caseInitialization.InputVariables != null)
                        {
                            foreach (InputVariable variable in caseInitialization.InputVariables)
                            {
                                DalsaTix.Core.Model.Variables.JobVariable jobVariable = new DalsaTix.Core.Model.Variables.JobVariable
                                {
                                    Id = variable.Id,
                                    Value = variable.Value
                                };

                                coreProcessInitialization.InputVariables.Add(jobVariable);
                            }
                        }
                    }

                    outputJobIdentity = binding.CreateNewCase2(sessionId, coreProcessIdentity, caseReference, coreProcessInitialization);
                    // If the core returns no identity, this method returns null rather than an
                    // empty JobIdentity.
                    if (outputJobIdentity != null)
                    {
                        caseOutput = new JobIdentity();
                        caseOutput.ConvertFromCoreModel(outputJobIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return caseOutput;
        }

        /// <summary>
        /// Create a new case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="processIdentity">Process ID.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="caseInitialization">Case Initializations an Input variables.</param>
        /// <returns>Returns a new case ID (job Id).</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobProgressOutput CreateCaseAndProgress(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, string caseReference, CaseInitialization caseInitialization)
        {
            JobProgressOutput caseAndOutput = new JobProgressOutput();

            // Process parameters and send the CreateCaseAndProgress request to the server
            DalsaTix.Core.Model.Processes.ProcessInitialization coreProcessInitialization = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IJobService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = processIdentity.ConvertToCoreModel();

                    if (caseInitialization != null)
                    {
                        coreProcessInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization
                        {
                            StartDate = caseInitialization.StartDate
                        };

                        // A null InputVariables list is skipped, so only the start date is sent.
                        if (caseInitialization.InputVariables != null)
                        {
                            foreach (InputVariable variable in caseInitialization.InputVariables)
                            {
                                DalsaTix.Core.Model.Variables.JobVariable jobVariable = new DalsaTix.Core.Model.Variables.JobVariable
                                {
                                    Id = variable.Id,
                                    Value = variable.Value
                                };

                                coreProcessInitialization.InputVariables.Add(jobVariable);
                            }
                        }
                    }

                    // This picks the data format the same way as the other progress-creating
                    // methods: XML unless the current request arrived on a JSON endpoint.
                    DalsaTix.Core.Model.Enumerations.DataFormat returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Xml;
                    bool isJsonEndpoint = DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint();
                    if (isJsonEndpoint)
                    {
                        returnType = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // Call the corresponding method
                    DalsaTix.Core.Model.Jobs.JobProgressOutput coreJobProgressOutput = null;

                    DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput createJobAndProgressInput = new DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput();
                    createJobAndProgressInput.ProcessIdentity = coreProcessIdentity;
                    createJobAndProgressInput.ProcessInitialization = coreProcessInitialization;
                    // The core looks the process up by name only when no Id is given and a Name
                    // is. If both are set, the Id wins.
                    if (string.IsNullOrEmpty(processIdentity.Id) && !string.IsNullOrEmpty(processIdentity.Name))
                    {
                        createJobAndProgressInput.UsingName = true;
                    }

                    // Only the reference is sent as the case identity here. The new case gets its
                    // Id from the core, so no Id is supplied.
                    createJobAndProgressInput.CaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity
                    {
                        CaseReference = caseReference
                    };
                    coreJobProgressOutput = binding.CreateCaseAndProgress(
                                            sessionId,
                                            createJobAndProgressInput,
                                            returnType);
                    if (coreJobProgressOutput != null)
                    {
                        // A null core result leaves an empty JobProgressOutput.
                        caseAndOutput.ConvertFromCoreModel(coreJobProgressOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return caseAndOutput;
        }

        /// <summary>
        /// Raises an event - passing a set of changed variables. Calling this function will not update the case variables for the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case identity</param>
        /// <param name="eventName">Event name</param>
        /// <param name="eventSource">Event source</param>
        /// <param name="updatedVariables">The new values of any variables that have changed.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have access to the case or case role.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case or case role could not be found.</exception>
        /// <exception cref="FaultException{EntityAlreadyExistsExceptionFaultData}">Thrown if the case role contains an entity which already exists.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        [SuppressMessage("Microsoft.Design", "CA1030:Conseder making an event", Justification = "This should be a mathed")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void RaiseEvent(string sessionId, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, string eventName, string eventSource, InputVariableCollection updatedVariables)
        {
            try
            {
                // Only null is rejected here. An empty event name still reaches the core.
                ArgumentValidator.ValidateForNotNull("jobEvent", eventName);
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = null;
                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Variables.VariableCollection coreVariableCollectionOutput = new DalsaTix.Core.Model.Variables.VariableCollection();
                    // When no variables are supplied, an empty core collection is sent instead of
                    // null.
                    if (updatedVariables != null)
                    {
                        coreVariableCollectionOutput = updatedVariables.ConvertToVariableCoreModel();
                    }

                    // Call the corresponding method
                    binding.RaiseEvent(sessionId, coreCaseIdentity, eventName, eventSource, coreVariableCollectionOutput);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Event related Methods

        #region Other Methods
        /// <summary>
        /// Get a list of all the case processes available to the case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="category">Category ID.</param>
        /// <param name="caseIdentity">Case identity.</param>
        /// <returns>Returns a list of all the case processes available to the case.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public ProcessIdentityCollection GetProcessesForCase(string sessionId, CategoryIdentity category, CaseIdentity caseIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("category", category);
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Categories.CategoryIdentity coreCategoryIdentity = category.ConvertToCoreModel();
                    // Both the category and the case must be non-null; either one missing stops
                    // the call before the core is reached.
                    DalsaTix.Core.Model.Processes.ProcessIdentityCollection coreProcessCollectionOutput = binding.GetProcessesForCase(sessionId, coreCategoryIdentity, coreCaseIdentity);
                    ProcessIdentityCollection processOutput = new ProcessIdentityCollection();
                    processOutput.ConvertFromCoreModel(coreProcessCollectionOutput);
                    return processOutput;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the job identity of a specified case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case identity.</param>
        /// <returns>Returns the job identity of the case.</returns>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public JobIdentity GetCaseId(string sessionId, CaseIdentity caseIdentity)
        {
            DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            JobIdentity jobIdentityOutput = new JobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // The core resolves the job identity from the case identity, using the
                    // reference-based lookup.
                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = binding.GetCaseIdUsingRef(sessionId, coreCaseIdentity);
                    jobIdentityOutput.ConvertFromCoreModel(coreJobIdentity);
                    return jobIdentityOutput;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the ID of a specified case.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case reference or case job Id.</param>
        /// <returns>Returns the ID of the case with the specified reference, if there is one.</returns>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public CaseIdentity GetCaseIdentity(string sessionId, CaseIdentity caseIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    CaseIdentity caseOutput = new CaseIdentity();
                    // The core returns the full identity, so a caller holding only a reference or
                    // only an Id gets both back.
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity caseInput = binding.GetCaseIdentity(sessionId, coreCaseIdentity);
                    caseOutput.ConvertFromCoreModel(caseInput);
                    return caseOutput;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the case reference. If the new reference is found to be non-unique then a UniqueReferenceExceptionFaultData fault is thrown.
        /// </summary>
        /// <param name="sessionId">The ID of a valid session that determines the security scope of a case.</param>
        /// <param name="caseIdentity">Case identity.</param>
        /// <param name="newCaseReference">new case reference.</param>
        /// <exception cref="FaultException{UnauthorizedOperationFaultData}">Thrown if the user does not have rights to read the case or access resources the case is locked to.</exception>
        /// <exception cref="FaultException{ArgumentExceptionFaultData}">Thrown if any argument values are not valid.</exception>
        /// <exception cref="FaultException{EntityNotFoundExceptionFaultData}">Thrown if the case was not found because it does not exist, or it has been purged.</exception>
        /// <exception cref="FaultException{SessionFaultData}">Thrown if the session cannot be found or is no longer valid for authenticated users.</exception>
        /// <exception cref="FaultException{ExceptionFaultData}">Thrown if any expected or unexpected error conditions are encountered.</exception>
        public void UpdateCaseReference(string sessionId, CaseIdentity caseIdentity, string newCaseReference)
        {
            try
            {
                // The new reference must be non-empty. Its uniqueness is checked by the core,
                // which raises a fault when it is not unique.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newCaseReference", newCaseReference);
                ArgumentValidator.ValidateForNotNull("CaseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<ICaseService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
                {
                    ICaseService binding = channelFactory.CreateChannel();
                    DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity
                    {
                        AutomaticallyPopulate = false
                    };

                    coreCaseIdentity = caseIdentity.ConvertToCoreModel();

                    // Call the corresponding method
                    binding.UpdateCaseReference(sessionId, coreCaseIdentity, newCaseReference);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion Other Methods
    }
}
