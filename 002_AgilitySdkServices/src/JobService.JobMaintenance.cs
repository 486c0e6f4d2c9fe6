#define CODE_ANALYSIS
#pragma warning disable SA1636 // File header copyright text should match
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1570
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using AutoMapper;
using Newtonsoft.Json;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Integration.Common;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Services
{
    using Core = DalsaTix.Core;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class JobService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IJobService
    {
        #region Miscellaneous

        /// <summary>
        /// Returns roles and the role members for which the calling user has the Manage Roles right Under a specified job.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <returns>A RoleCollection for the specified job.</returns>
        public Sdk.Model.Roles.RoleCollection GetJobRoles(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            // An empty collection is returned, not null, when the core returns no roles.
            var roleCollection = new Sdk.Model.Roles.RoleCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                // The factory is disposed when the using block ends, including on early return or
                // exception, so each call opens and releases its own channel.
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // The third argument is passed as null, so no extra filter is applied by this
                    // layer.
                    var coreObj = service.GetRoles(sessionId, coreJobIdentity, null);
                    if (coreObj != null)
                    {
                        // The core result is converted into the pre-created collection only when
                        // it is not null.
                        roleCollection.ConvertFromCoreModel(coreObj);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including validation failures raised above, is converted into a
                // fault before it leaves the service, so clients only ever receive faults.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return roleCollection;
        }

        /// <summary>
        /// Adds the specified user, group or role as a member of the specified role.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="roleIdentity">A Role object or RoleIdentity representing the role identity. If label is also provided it will be ignored.</param>
        /// <param name="resourceIdentity">A Resource object or ResourceIdentity representing the resource identity. If label is also provided it will be ignored.</param>
        public void AddRoleMember(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, Sdk.Model.Roles.RoleIdentity roleIdentity, Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                // Both the identity and its id must be present, because the core call relies on
                // the job id.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("RoleIdentity", roleIdentity);
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    var coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    var coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    service.AddRoleMember(sessionId, coreJobIdentity, coreRoleIdentity, coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the specified value to the current value of a numeric variable associated with a process object.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="variableIdentity">A Variable object or VariableIdentity representing the variable identity. If label is also provided it will be ignored.</param>
        /// <param name="variableValueToAdd">Numeric value (positive or negative) to add to the current value of the specified variable. Must be integer or decimal. Currently only available for job variables.</param>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public void AddToNumericVarValue(string sessionId, Sdk.Model.Variables.VariableIdentity2 variableIdentity, object variableValueToAdd)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
                // The value is an object and only a null check is done here. Checking whether it
                // is numeric is left to the core service.
                ArgumentValidator.ValidateForNotNull("variableValueToAdd", variableValueToAdd);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreVariableIdentity = variableIdentity.ConvertToCoreModel();

                    // The owner id sent to the core is taken from the converted variable identity,
                    // so the variable identity alone decides which object the variable belongs to.
                    service.AddToNumericVarValue(sessionId, coreVariableIdentity, variableValueToAdd, coreVariableIdentity.OwnerId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a note from a job or case.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="dateNoteEntered">Use the DateNoteEntered property from the JobNote object.</param>      
        public void DeleteJobNote(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, DateTime dateNoteEntered)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("dateNoteEntered", dateNoteEntered);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();

                    service.DeleteNote(sessionId, coreJobIdentity, dateNoteEntered);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes the specified user, group or role role member of the specified role.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="roleIdentity">A Role object or RoleIdentity representing the role identity. If label is also provided it will be ignored.</param>
        /// <param name="resourceIdentity">A Resource object or ResourceIdentity representing the resource identity. If label is also provided it will be ignored.</param>
        public void DeleteRoleMember(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, Sdk.Model.Roles.RoleIdentity roleIdentity, Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("RoleIdentity", roleIdentity);
                // Unlike AddRoleMember, removal requires explicit ids for the role and the
                // resource, not only non-null identities.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", roleIdentity.Id);
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", resourceIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    var coreRoleIdentity = roleIdentity.ConvertToCoreModel();
                    var coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    service.DeleteRoleMember(sessionId, coreJobIdentity, coreRoleIdentity, coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the target date for a job milestone.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="milestoneIdentity">A milestone object or MilestoneIdentity representing the milestone identity. If label is also provided it will be ignored.</param>
        /// <param name="newTargetDate">The target date of the milestone.</param>
        public void UpdateJobMilestoneTargetDate(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, Sdk.Model.Milestones.MilestoneIdentity milestoneIdentity, DateTime newTargetDate)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("MilestoneIdentity", milestoneIdentity);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    var coreMilestoneIdentity = milestoneIdentity.ConvertToCoreModel();

                    // Only the target date, job id and milestone name are set on this new
                    // milestone object. The milestone is identified by name within the job, and
                    // its other fields are left at their defaults.
                    Core.Model.Jobs.JobMilestone jobMilestone = new Core.Model.Jobs.JobMilestone();
                    jobMilestone.TargetFinishTime = newTargetDate;
                    jobMilestone.JobId = coreJobIdentity.Id;
                    // The name comes from the converted identity, so whatever the conversion
                    // places in Name is what the core uses to find the milestone.
                    jobMilestone.Name = coreMilestoneIdentity.Name;

                    service.ModifyMilestone(sessionId, jobMilestone);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the actual date for a job milestone.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="milestoneIdentity">A milestone object or MilestoneIdentity representing the milestone identity. If label is also provided it will be ignored.</param>
        /// <param name="newActualDate">The actual date of the milestone.</param>
        public void UpdateJobMilestoneActualDate(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, Sdk.Model.Milestones.MilestoneIdentity milestoneIdentity, DateTime newActualDate)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("MilestoneIdentity", milestoneIdentity);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    var coreMilestoneIdentity = milestoneIdentity.ConvertToCoreModel();

                    // As with the target date update, the milestone is matched by job id and name,
                    // and only ActualDate carries a new value.
                    Core.Model.Jobs.JobMilestone jobMilestone = new Core.Model.Jobs.JobMilestone();
                    jobMilestone.ActualDate = newActualDate;
                    jobMilestone.JobId = coreJobIdentity.Id;
                    jobMilestone.Name = coreMilestoneIdentity.Name;

                    service.ModifyMilestoneActualDate(sessionId, jobMilestone, null);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the state of a job.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="jobState">The new state of the job.</param>
        public void UpdateJobState(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, string jobState)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();

                    // The job state string is passed through unchecked, so an invalid state is
                    // reported by the core service rather than here.
                    service.ChangeJobState(sessionId, coreJobIdentity, jobState, false, 0);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes completed jobs that are older than the specified date.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="options">An object of type PurgeJobsOptions that specifies what to purge and other settings.</param>
        public void PurgeJobs(string sessionId, Sdk.Model.Jobs.PurgeJobsOptions options)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("options", options);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    // Each bound is sent as a flag plus a date. When a bound is not given, the
                    // flag is false and the date is only a DateTime.Now placeholder, which the
                    // core is expected to ignore because of the false flag.
                    bool isOlderThanSetFromDate = false;
                    DateTime oldestFromDate = DateTime.Now;
                    if (options.FromDate != null)
                    {
                        isOlderThanSetFromDate = true;
                        // The value is converted with the invariant culture, so a string date is
                        // parsed the same way whatever the server culture is.
                        oldestFromDate = Convert.ToDateTime(options.FromDate, CultureInfo.InvariantCulture);
                    }

                    bool isOlderThanSetToDate = false;
                    DateTime oldestToDate = DateTime.Now;
                    if (options.ToDate != null)
                    {
                        isOlderThanSetToDate = true;
                        oldestToDate = Convert.ToDateTime(options.ToDate, CultureInfo.InvariantCulture);
                    }

                    service.PurgeJobs(
                        sessionId,
                        isOlderThanSetFromDate,
                        oldestFromDate,
                        isOlderThanSetToDate,
                        oldestToDate,
                        options.PurgeLiveData,
                        options.PurgeFinishedData);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes completed jobs with the specified ids.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIds">A collection of the ids of the jobs to purge.</param>
        public void PurgeJobsByID(string sessionId, Sdk.Model.Server.StringCollection jobIds)
        {
            try
            {
                // Only the collection itself is checked; individual ids are passed on unvalidated.
                ArgumentValidator.ValidateForNotNull("jobIds", jobIds);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    // The SDK collection is copied item by item into a core StringCollection,
                    // keeping the order and any duplicates. An empty input gives an empty
                    // collection, and that empty collection is still sent to the core.
                    Core.Model.StringCollection stringCollection = new Core.Model.StringCollection();
                    foreach (string jobId in jobIds)
                    {
                        stringCollection.Add(jobId);
                    }

                    service.PurgeJobsByID(sessionId, stringCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the name of the current language of the job.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <returns>The name of the language.</returns>
        public string GetJobLanguage(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();
                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // Only the id of the converted identity is sent, so any other fields of the
                    // job identity have no effect here.
                    return service.GetJobLanguage(sessionId, coreJobIdentity.Id);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets the process source for a job.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobId">The job id to retrieve process source for.</param>
        /// <returns>The process source.</returns>
        public string GetJobSource(string sessionId, string jobId)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    // The channel is created and used in one expression, and the factory is
                    // disposed after the value is returned.
                    return coreServiceChannelFactory.CreateChannel().GetJobSource(sessionId, jobId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets the name of the current language of the job. The language must exist and be available for the process.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="languageName">The name of the language.</param>
        public void UpdateJobLanguage(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, string languageName)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
                // The language name must be non-empty here; whether it exists for the process is
                // checked by the core.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("languageName", languageName);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    service.SetJobLanguage(sessionId, coreJobIdentity.Id, languageName);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the process source for an existing job XOML.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobId">The id of the job to update.</param>
        /// <param name="jobSource">The job source.</param>
        public void UpdateJobSource(string sessionId, string jobId, string jobSource)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobId);
                // The job source must not be null but may be empty, because only a null check is
                // applied.
                ArgumentValidator.ValidateForNotNull("jobSource", jobSource);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    coreServiceChannelFactory.CreateChannel().UpdateJobSource(sessionId, jobId, jobSource);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates an existing job with new customer data.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="customerData">An XML formatted string containing the customer data to set as the job’s customer data.</param>
        /// <param name="variables">List of variables to update. If null no calculated variables will be updated. </param>
        public void UpdateJobCustomerData(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, string customerData, Sdk.Model.Variables.OutputVariableCollection variables)
        {
            try
            {
                // Customer data is validated before the job identity, so when both are missing the
                // caller sees the customer data error.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("customerData", customerData);
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // An empty variable collection, not null, is always sent. A null variables
                    // argument therefore reaches the core as "no variables to update".
                    Core.Model.Variables.VariableCollection coreVariableCollection = new Core.Model.Variables.VariableCollection();
                    if (variables != null)
                    {
                        variables.ConvertCollectionToCoreModel(coreVariableCollection);
                    }

                    service.UpdateCustomerData(sessionId, coreJobIdentity.Id, customerData, coreVariableCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the job to all the Checking route maps it is not already part of.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <param name="resourceIdentity">A Resource object or ResourceIdentity representing the resource identity.</param>
        /// <returns>True if the job matched 1 or more check route maps. </returns>
        public bool PerformChecking(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, Sdk.Model.Resources.ResourceIdentity resourceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // Checking and sampling go through the process service, not the job service.
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IProcessService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IProcessService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    var coreResourceIdentity = resourceIdentity.ConvertToCoreModel();

                    return service.PerformChecking(sessionId, coreJobIdentity, coreResourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds the job to all the Sampling route maps it is not already part of. The job is based on the Process of which the job is an instance.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        /// <returns>True if the job matched 1 or more sample route maps. </returns>
        public bool PerformSampling(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IProcessService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IProcessService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();

                    return service.PerformSampling(sessionId, coreJobIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Recovers a job set to purge.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentity">A Job object or JobIdentity representing the job identity.</param>
        public void RecoverJob(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();

                    service.RecoverJob(sessionId, coreJobIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Recovers multiple jobs set to purge.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="jobIdentityCollection">A collection of job identities.</param>
        public void RecoverJobs(string sessionId, Sdk.Model.Jobs.JobIdentityCollection jobIdentityCollection)
        {
            try
            {
                // Only the collection is checked for null; individual identities inside it are not
                // validated here.
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    var coreJobIdentities = new Core.Model.Jobs.JobIdentityCollection();
                    // The SDK identities are converted into a new core collection, which is then
                    // sent to the core in a single call.
                    jobIdentityCollection.ConvertCollectionToCoreModel(coreJobIdentities);
                    service.RecoverJobs(sessionId, coreJobIdentities);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Create a new job within a case, return the job ID.
        /// </summary>
        /// <param name="sessionId">Specifies the Agility sessionId. Obtain a sessionId by calling Logon.</param>
        /// <param name="caseProcessIdentity">The type of case.</param>
        /// <param name="caseJobIdentity">The name of the case.</param>
        /// <param name="jobInitialization">The job initialization data.</param>
        /// <returns>The identity of the created job.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public Sdk.Model.Jobs.JobIdentity CreateJobInCase(string sessionId, Sdk.Model.Processes.ProcessIdentity caseProcessIdentity, Sdk.Model.CaseProcesses.CaseIdentity caseJobIdentity, Sdk.Model.Jobs.JobInitialization jobInitialization)
        {
            // The result is created before the try block, but if any step throws, a fault is
            // raised instead and this empty identity is never returned.
            Sdk.Model.Jobs.JobIdentity result = new Sdk.Model.Jobs.JobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("caseProcessIdentity", caseProcessIdentity);
                ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);

                // convert to core model
                Core.Model.Processes.ProcessInitialization coreProcessInit = null;
                using (CoreServiceChannelFactory<Core.Model.Interfaces.Services.IJobService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    Core.Model.Interfaces.Services.IJobService service = coreServiceChannelFactory.CreateChannel();

                    Core.Model.Processes.ProcessIdentity coreCaseProcessIdentity = caseProcessIdentity.ConvertToCoreModel();
                    Core.Model.CaseProcesses.CaseIdentity coreCaseIdentity = caseJobIdentity.ConvertToCoreModel();
                    // When no initialization data is supplied, coreProcessInit stays null and is
                    // passed to the core as null, not as an empty initialization.
                    if (jobInitialization != null)
                    {
                        coreProcessInit = new Core.Model.Processes.ProcessInitialization();
                        coreProcessInit.StartDate = jobInitialization.StartDate;

                        // Only the Id and Value of each input variable are copied, so any other
                        // properties on the SDK variables are dropped. A null InputVariables
                        // collection leaves the core list empty.
                        if (jobInitialization.InputVariables != null)
                        {
                            foreach (var vars in jobInitialization.InputVariables)
                            {
                                Core.Model.Variables.JobVariable inputValue = new Core.Model.Variables.JobVariable();
                                inputValue.Id = vars.Id;
                                inputValue.Value = vars.Value;
                                coreProcessInit.InputVariables.Add(inputValue);
                            }
                        }
                    }

                    // Both identities are marked not to populate automatically before any of the
                    // create calls below, so every branch receives them in the same state.
                    coreCaseIdentity.AutomaticallyPopulate = false;
                    coreCaseProcessIdentity.AutomaticallyPopulate = false;

                    // The data format follows the endpoint the request came in on. JSON endpoints
                    // get JSON-encoded data, and all others default to XML-encoded data.
                    var dataFormat = DataFormat.XmlEncoded;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.JsonEncoded;
                    }

                    Core.Model.Jobs.JobIdentity command = null;
                    // The branches are tried in order: a case id wins over a case reference, and a
                    // process id wins over a process name. When several fields are filled in, only
                    // the first matching pair is used. For example, with CaseId, CaseReference and
                    // process Id all set, CreateJobInCase is called and the reference is not used.
                    if (!string.IsNullOrEmpty(coreCaseIdentity.CaseId) && !string.IsNullOrEmpty(coreCaseProcessIdentity.Id))
                    {
                        command = service.CreateJobInCase(sessionId, coreCaseProcessIdentity, coreCaseIdentity, coreProcessInit, dataFormat);
                    }
                    else if (!string.IsNullOrEmpty(coreCaseIdentity.CaseReference) && !string.IsNullOrEmpty(coreCaseProcessIdentity.Id))
                    {
                        command = service.CreateJobInCaseUsingRef(sessionId, coreCaseProcessIdentity, coreCaseIdentity, coreProcessInit, dataFormat);
                    }
                    else if (!string.IsNullOrEmpty(coreCaseIdentity.CaseId) && !string.IsNullOrEmpty(coreCaseProcessIdentity.Name))
                    {
                        command = service.CreateJobInCaseUsingMapName(sessionId, coreCaseProcessIdentity, coreCaseIdentity, coreProcessInit, dataFormat);
                    }
                    else if (!string.IsNullOrEmpty(coreCaseIdentity.CaseReference) && !string.IsNullOrEmpty(coreCaseProcessIdentity.Name))
                    {
                        command = service.CreateJobInCaseUsingRefMapName(sessionId, coreCaseProcessIdentity, coreCaseIdentity, coreProcessInit, dataFormat);
                    }

                    // A null command means either no identifying pair was complete or the core
                    // call returned null. In the first case at least one of these four fields is
                    // empty. The checks then raise a validation error naming the first empty
                    // field, and that error is wrapped as a fault below. The order of the checks
                    // decides which field name the caller sees.
                    if (command == null)
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("Case Reference", coreCaseIdentity.CaseReference);
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("Case Job Id", coreCaseIdentity.CaseId);
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", coreCaseProcessIdentity.Id);
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Name", coreCaseProcessIdentity.Name);
                    }

                    // This is reached with a null command only when all four fields passed
                    // validation, so the conversion must cope with a null core identity.
                    result.ConvertFromCoreModel(command);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return result;
        }
        #endregion
    }
}
