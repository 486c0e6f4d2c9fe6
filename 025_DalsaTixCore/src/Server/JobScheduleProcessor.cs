/*
 * Checks a job schedule before it is created or updated, and throws a UserException with a
 * specific error code at the first rule it breaks. One method runs the checks in a fixed order:
 * identity fields, then for updates the stored schedule and access to its category, then the new
 * category, the referenced process, the start and end dates, the init parameters against the
 * process's input variables and server variables, and last the recurrence, job count, lock holder
 * and calendar settings. It stops at the first failure, so the order decides which error a caller
 * sees when several rules are broken.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.Server
{
    public static class JobScheduleProcessor
    {
        /// <summary>
        /// Validates the job schedule.
        /// </summary>
        /// <param name="jobSchedule">The job schedule.</param>
        /// <param name="resource">The creator.</param>
        /// <param name="updateJobSchedule">Whether the job schedule is for create or update.</param>
        /// <exception cref="UserException"></exception>
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public static void ValidateJobSchedule(JobSchedule jobSchedule, ResourceIdentity resource, bool updateJobSchedule)
        {
            ArgumentValidator.ValidateForNotNull("jobScheduler", jobSchedule);

            // validate the job scheduler name
            if (string.IsNullOrWhiteSpace(jobSchedule.Identity.Name))
            {
                // Whitespace-only names fail here too, while the id check below only rejects null
                // or empty.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSEmptyJobSchedulerName);
            }

            // validate the job scheduler id for update
            if (updateJobSchedule && string.IsNullOrEmpty(jobSchedule.Identity.ScheduleId))
            {
                // Creates skip this check, so a new schedule may arrive with no id.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSEmptyJobSchedulerId);
            }

            // Both readers are reused by the later checks rather than created per check.
            var categoryReader = new CategoryReader();
            var serverReader = new ServerReader();

            // validate update
            if (updateJobSchedule)
            {
                // validate the job scheduler existence
                var exJobSchedule = serverReader.GetScheduleDetails(jobSchedule.Identity, true);
                // A missing stored schedule ends an update: on-event schedules get their own error
                // code, and every other type gets the general one.
                if (exJobSchedule != null)
                {
                    // validate current creator has right to update the job scheduler based on the categories
                    if (!categoryReader.HasAccess(resource, exJobSchedule.Category))
                    {
                        // Access is checked on the stored category here and on the requested
                        // category further down, so moving a schedule to another category needs
                        // access to both.
                        throw ExceptionHandler.CreateUserException(ErrorCode.CSPermissionDeniedOnUpdateJobSchedule);
                    }
                }
                else
                {
                    if (jobSchedule.Identity.ScheduleType == ScheduleType.OnEvent)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleOnEventNotExists);
                    }
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleNotExists);
                }
            }

            // validate the category existence
            if (!categoryReader.CheckCategoryIdExists(jobSchedule.Category))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSCategoryNotExist);
            }

            // validate current resource has right to access the process based on the categories
            if (!categoryReader.HasAccess(resource, jobSchedule.Category))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSPermissionDeniedToGetCategory);
            }

            // validate the process existence
            var processReferanceId = new ProcessIdentity();
            // The identity built here is also used to read the input variables below, even when
            // the id is empty and the existence check is skipped.
            processReferanceId.Id = jobSchedule.BusinessProcessId;
            processReferanceId.Name = jobSchedule.BusinessProcessName;
            // A schedule without a process id passes without any process lookup.
            if(!string.IsNullOrEmpty(jobSchedule.BusinessProcessId) && 
                !new ProcessReader().DoesProcessMapVersionExists(processReferanceId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSProcessNotExist);
            }

            // validate the start by date  
            if (jobSchedule.UseStartByDate)
            {
                // With both dates set, an end before the start is reported first; for example
                // start 10:00 and end 09:00 gives the end-date error even if 10:00 has already
                // passed. After that, the start must not be earlier than the local time now.
                if (jobSchedule.UseEndByDate && jobSchedule.StartByDate > jobSchedule.EndByDate)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidEndByDate);
                }
                else if (jobSchedule.StartByDate < DateTime.Now)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidStartByDate);
                }
            }
            else if (jobSchedule.UseEndByDate && jobSchedule.EndByDate < DateTime.Now)
            {
                // The end date is compared with the current time only when no start date is used.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidEndByDate);
            }

            // validate input parameters
            if (jobSchedule.InitParameters.Count > 0)
            {
                // Get the process input variables to validate the init parameters.
                JobVariableCollection processInputVariables = new VariableReader().GetProcessInputVariables(processReferanceId);

                // When the process reports no input variables, the init parameters are not checked
                // at all.
                if (processInputVariables != null && processInputVariables.Count > 0)
                {
                    // Each parameter must pass, in order: a known type, the type's own validation,
                    // a matching input variable found by its Id, the same type as that variable,
                    // and, when it names a server variable, a compatible type.
                    for (int index = 0; index < jobSchedule.InitParameters.Count; index++)
                    {
                        if (jobSchedule.InitParameters[index].VariableType == VariableType.Unknown)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidInitDataType);
                        }

                        VariableValidator.ValidateVariableType(jobSchedule.InitParameters[index]);

                        string initVariableName = jobSchedule.InitParameters[index].Identity.Id;
                        JobVariable processInputVariable = processInputVariables.FindJobVariable(initVariableName);

                        if (processInputVariable == null)
                        {
                            // The error names the unmatched variable id so the caller can see
                            // which parameter failed.
                            throw ExceptionHandler.CreateUserException(ErrorCode.CSUnableToSetInputParameter, null, new object[] { initVariableName });
                        }

                        if (jobSchedule.InitParameters[index].VariableType != processInputVariable.VariableType)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidInitDataType);
                        }

                        // A parameter without a variable to use, or whose variable has an empty
                        // id, skips the server variable lookup.
                        if (jobSchedule.InitParameters[index].VariableToUse != null)
                        {                           
                            VariableIdentity initVariable = jobSchedule.InitParameters[index].VariableToUse;
                            if (!string.IsNullOrEmpty(initVariable.Id))
                            {
                                try
                                {
                                    Variable serverVariable = serverReader.GetServerVariable(initVariable.Id);
                                    if (!Enums.IsCompatibleVariableType(jobSchedule.InitParameters[index].VariableType, serverVariable.VariableType))
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.CSIncompatibleInitVariableType);
                                    }
                                }
                                catch (UserException ex)
                                {
                                    // A missing server variable is reported as an unsettable input
                                    // parameter with that variable's id; the incompatible-type
                                    // error raised inside the try also lands here and is thrown
                                    // again because its code differs.
                                    if (ex.ErrorCode == ErrorCode.VariableNotFound)
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.CSUnableToSetInputParameter, null, new object[] { initVariable.Id });
                                    }
                                    else
                                    {
                                        throw ex;
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // no weekdays if monthly setting is set
            if (jobSchedule.UseWeekdays && jobSchedule.Monthly > 0)
            {
                // Weekday and monthly recurrence cannot be combined; a Monthly value of zero or
                // below leaves weekdays free.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidScheduleSetting);
            }

            // validate the schedule weekday option
            var day = jobSchedule.DaysOfWeek;
            if (jobSchedule.UseWeekdays && !Enum.IsDefined(typeof(Weekdays), 254 | day)) 
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSUnsupportedScheduleWeekday);
            }

            // validate the no of job to create
            if (jobSchedule.NoOfJobsToCreate <= 0)
            {
                // NoOfJobsToCreate must be at least one; zero and negative values are rejected.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidNoOfJobToCreate);
            }

            // validate the time span in mins
            if (jobSchedule.TimeSpanInMins < 0)
            {
                // Zero minutes is accepted; only negative spans fail.
                throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidMinsToCheckJobCount);
            }

            // validate the resource exits
            if (jobSchedule.LockedBy != null)
            {
                // The lock holder is checked only when one is set; a null LockedBy passes.
                var readResource = new ResourceReader();
                if(!readResource.CheckIfResourceExists(jobSchedule.LockedBy))
                    throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleLockedByResourceNotExists);
            }

            // -1 is the lowest accepted value; anything smaller fails.
            if (jobSchedule.NoOfOccurs < -1)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSInvalidScheduleNoOfOccurs);
            }

            // UseBusinessCalendar can only be used when UseStartByDate is true
            if ((jobSchedule.UseBusinessCalendar) && (!jobSchedule.UseStartByDate))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CSScheduleUseBusinessCalendarNotAvailable);
            }
        }
    }
}
