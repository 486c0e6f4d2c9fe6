using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using DalsaTix.Core.Audit;
using DalsaTix.Common.Audit;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Declares the operations that the ResourceService class implements.
    /// </summary>
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        /// <summary>
        /// Validates the user session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>
        /// Returns the  user Identity info
        /// </returns>
        public UserIdentity ValidateUserSession(string sessionId)
        {
            UserIdentity resourceInfo = null;
            try
            {
                resourceInfo = new ResourceReader().ValidateUserSession(sessionId);
                if (!resourceInfo.ValidUser)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId, null);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceInfo;
        }

        /// <summary>
        /// Removes all subordinates from the manual work allocation exclusion list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to refresh the subordinates exclusion list from database</description></item>
        /// <item><description>Current user do not have enough permission to remove all subordinates from exclusion list</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public void RemoveSubordinatesExclusionFromManualWorkAllocation(string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

            try
            {
                SessionValidator.Validate(ref sessionId);

                SubordinateCollection subordinates = GetRequiredDirectSubordinates(sessionId, resourceIdentity);
                ResourceWriter resourceWriter = new ResourceWriter();

                for (int i = 0; i < subordinates.Count; i++)
                {
                    resourceWriter.RemoveExclusionFromManualWorkAllocation(subordinates[i].Identity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the members of role.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns>Returns ResourceIdentityCollection</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to read role members from database</description></item>
        /// <item><description>Current user do not have enough permission to read the role member</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public ResourceIdentityCollection GetMembersOfRole(string sessionId, RoleIdentity roleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                resourceIdentities = new ResourceReader().GetMembersOfRole(roleIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resourceIdentities;
        }

        /// <summary>
        /// Gets the resources of type worker.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <returns>Collection of Warker Resource summary objects</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to read worker resource from database</description></item>
        /// <item><description>Current user do not have enough permission to read the worker resource</description></item>
        /// <item><description>Exceptions from DataAccess layer exception.</description></item>
        /// </list>
        /// </exception>
        public ResourceSummaryCollection GetWorkerResources(string sessionId, ResourceFilter resourceFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                resources = new ResourceReader().GetWorkerResources(resourceFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resources;
        }

        /// <summary>
        /// Return the description and id of the workers resources in a category (asset)
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <returns>Array of workers</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to read , worker resource and Category  from database</description></item>
        /// <item><description>Current user do not have enough permission to read the  to read the worker resource and Category </description></item>
        /// <item><description>Exceptions from DataAccess layer exception.</description></item>
        /// </list>
        /// </exception>
        public ResourceSummaryCollection GetWorkerResourcesInCategory(string sessionId, ResourceFilter resourceFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);
                resources = new ResourceReader().GetWorkerResourcesInCategory(resourceFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resources;
        }

        /// <summary>
        /// Gets the resources in system of type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <returns>Collection of resource summary objects.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to resources  from database</description></item>
        /// <item><description>Current user do not have enough permission to read the resource</description></item>
        /// <item><description>Exceptions from DataAccess layer exception.</description></item>
        /// </list>
        /// </exception>
        public ResourceSummaryCollection GetResourcesInSystemOfType(string sessionId, ResourceFilter resourceFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);
            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                resources = new ResourceReader().GetResourcesInSystemOfType(resourceFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resources;
        }

        /// <summary>
        /// Gets the resources by name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceFilter">The resource filter.</param>
        /// <returns>Collection of resource summary objects.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to resources  from database</description></item>
        /// <item><description>Current user do not have enough permission to read the resource</description></item>
        /// <item><description>Exceptions from DataAccess layer exception.</description></item>
        /// </list>
        /// </exception>
        public ResourceSummaryCollection GetResourceInfo(string sessionId, ResourceFilter resourceFilter)
        {
            ArgumentValidator.ValidateForNotNull("resourceFilter", resourceFilter);

            ResourceSummaryCollection resources = new ResourceSummaryCollection();
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();
                if (resourceFilter.ResourceIdentity != null)
                {
                    resourceFilter.ResourceIdentity.ResourceType = ResourceType.Group;
                }
                
                resources = reader.GetResources(resourceFilter);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return resources;
        }

        /// <summary>
        /// Returns list of resource info who are delegatees for Delegation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegatorResource">The delegator resource.</param>
        /// <returns>
        /// Returns array of resource info.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DelegateInfo RetrieveDelegationInfo(string sessionId, ResourceIdentity delegatorResource)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                return reader.RetrieveDelegationInfo(delegatorResource);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Determines whether the resource has delegators or not.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegateeResourceId">The delegatee resource id.</param>
        /// <returns>
        /// whether the delegation or not.
        /// </returns>
        /// <exception cref="System.ServiceModel.FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to read delegation infor</description></item>
        /// <item><description>Current user do not have enough permission to read delegation info</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public bool DoesResourceHaveDelegators(string sessionId, ResourceIdentity delegateeResourceId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                return reader.DoesResourceHaveDelegators(delegateeResourceId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Determines whether resource has a delegate or not.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegator">The delegator.</param>
        /// <returns>
        /// Returns the ResourceId projection for the resource id if exists otherwise null.
        /// </returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to read delegation info</description></item>
        /// <item><description>Current user do not have enough permission to read delegation info</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public bool DoesResourceHaveADelegatee(string sessionId, ResourceIdentity delegator)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                return reader.DoesResourceHaveADelegate(delegator);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Returns list of resource info who are delegatees for Delegation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>
        /// Returns array of resource info.
        /// </returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DelegateInfoCollection GetDelegations(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                return reader.GetDelegations();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Delegates to a specific person till a specific time. Then the Delegatee will have all the access of Delegator.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegator">Resource Identity of delegator</param>
        /// <param name="delegatee">Resource Identity of delegatee</param>
        /// <param name="options">The delegation options.</param>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public void DelegateFromTo(string sessionId, ResourceIdentity delegator, ResourceIdentity delegatee, DelegationOptions options)
        {
            ArgumentValidator.ValidateForNotNull("delegator", delegator);
            ArgumentValidator.ValidateForNotNull("delegatee", delegatee);
            ArgumentValidator.ValidateForNotNull("DelegationOptions", options);

            try
            {
                ResourceIdentity currentUser = new ResourceIdentity();
                currentUser = SessionValidator.Validate(ref sessionId);
                DelegateInfo delegateInfo = new DelegateInfo();
                delegateInfo.Delegatee = delegatee;
                delegateInfo.Delegator = delegator;
                delegateInfo.Overwrite = options.Overwrite;
                delegateInfo.CreatedBy = currentUser;

                if (options.EndDate != null)
                {
                    delegateInfo.EndDate = options.EndDate;
                }
                else
                {
                    delegateInfo.EndDate = null;
                }

                ResourceWriter writer = new ResourceWriter();
                writer.DelegateFromTo(delegateInfo);

                ResourceReader reader = new ResourceReader();
                delegator.Name = reader.GetResourceName(delegateInfo.Delegator);
                delegatee.Name = reader.GetResourceName(delegateInfo.Delegatee);
                currentUser.Name = reader.GetResourceName(currentUser);

                AuditExecutor.AddDelegationAuditLog(AuditEntryType.ResourceDelegated, delegator.Name, delegatee.Name, currentUser);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the users name using NTName.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegatorNTName">The delegator NT name.</param>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public void UNDelegateUsingNTName(string sessionId, ResourceIdentity delegatorNTName)
        {
            ArgumentValidator.ValidateForNotNull("delegatorNTName", delegatorNTName);
            try
            {
                ResourceIdentity currentUser = SessionValidator.Validate(ref sessionId);
                UserWriter userWriter = new UserWriter();
                userWriter.UNDelegateUsingNTName(delegatorNTName);
                AuditExecutor.AddDelegationAuditLog(AuditEntryType.ResourceUndelegated, delegatorNTName.Name, string.Empty, currentUser);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Delegates from to using NT name.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegateInfo">The delegate info.</param>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public void DelegateFromToUsingNTName(string sessionId, DelegateInfo delegateInfo)
        {
            ArgumentValidator.ValidateForNotNull("delegateInfo", delegateInfo);

            try
            {
                ResourceIdentity currentUser = SessionValidator.Validate(ref sessionId);
                UserWriter userWriter = new UserWriter();
                userWriter.DelegateFromToUsingNTName(delegateInfo);
                
                ResourceReader reader = new ResourceReader();
                delegateInfo.Delegator.Name = reader.GetResourceName(delegateInfo.Delegator);
                delegateInfo.Delegatee.Name = reader.GetResourceName(delegateInfo.Delegatee);
                currentUser.Name = reader.GetResourceName(currentUser);

                AuditExecutor.AddDelegationAuditLog(AuditEntryType.ResourceDelegated, delegateInfo.Delegator.Name, delegateInfo.Delegatee.Name, currentUser);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// UNDelegates the specified session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="delegator">The delegator resource identity.</param>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        public void UnDelegate(string sessionId, ResourceIdentity delegator)
        {
            ArgumentValidator.ValidateForNotNull("delegatorResourceIdentity", delegator);

            try
            {
                ResourceIdentity currentUser = SessionValidator.Validate(ref sessionId);
                UserWriter writer = new UserWriter();
                writer.UnDelegate(delegator);

                AuditExecutor.AddDelegationAuditLog(AuditEntryType.ResourceUndelegated, new ResourceReader().GetResourceName(delegator), string.Empty, currentUser);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This Method calculates the Future DateTime based on the specified Resource working hours
        ///  [resourceIdentity] The resource identity
        ///  [fromDate] The From date time
        ///  [days] Number of days time to be added in future
        ///  [hours] Number of hours time to be added in future
        ///  [minutes] Number of minutes time to be added in future
        ///  [seconds] Number of seconds time to be added in future
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The mintes.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>Computed future date</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetFutureDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 days, Int32 hours, Int32 minutes, Int32 seconds)
        {
            DateTime futureDate = DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetFutureDateUsingWorkingTimeForResource(resourceIdentity, fromDate, days, hours, minutes, seconds);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Future DateTime based on the specified Resource working hours
        ///  [resourceIdentity] The resource identity
        ///  [fromDate] The From date time
        ///  [days] Number of days time to be added in future
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <returns>Computed future date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetFutureDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 days)
        {
            DateTime futureDate = DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetFutureDateUsingWorkingDaysForResource(resourceIdentity, fromDate, days);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Future DateTime based on the specified Resource working hours
        ///  [resourceIdentity] The resource identity
        ///  [fromDate] The From date time
        ///  [hours] Number of hours time to be added in future.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">The hours.</param>
        /// <returns>Computed future date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetFutureDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 hours)
        {
            DateTime futureDate = DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetFutureDateUsingWorkingHoursForResource(resourceIdentity, fromDate, hours);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Future DateTime based on the specified Resource working hours
        ///  [resourceIdentity] The resource identity
        ///  [fromDate] The From date time
        ///  [minutes] Number of minutes time to be added in future.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>Computed future date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetFutureDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 minutes)
        {
            DateTime futureDate = DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetFutureDateUsingWorkingMinutesForResource(resourceIdentity, fromDate, minutes);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Future DateTime based on the specified Resource working hours
        ///  [resourceIdentity] The resource identity
        ///  [fromDate] The From date time
        ///  [seconds] Number of seconds time to be added in future.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>Computed future date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetFutureDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 seconds)
        {
            DateTime futureDate = DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetFutureDateUsingWorkingSecondsForResource(resourceIdentity, fromDate, seconds);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Past DateTime based on the specified Resource working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <param name="hours">The hours.</param>
        /// <param name="minutes">The minutes.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>Computed Past date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetPastDateUsingWorkingTimeForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 days, Int32 hours, Int32 minutes, Int32 seconds)
        {
            DateTime futureDate = System.DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetPastDateUsingWorkingTimeForResource(resourceIdentity, fromDate, days, hours, minutes, seconds);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Past DateTime based on the specified Resource working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="days">The days.</param>
        /// <returns>Computed Past date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetPastDateUsingWorkingDaysForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 days)
        {
            DateTime futureDate = System.DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetPastDateUsingWorkingDaysForResource(resourceIdentity, fromDate, days);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Past DateTime based on the specified Resource working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="hours">The hours.</param>
        /// <returns>Computed Past date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetPastDateUsingWorkingHoursForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 hours)
        {
            DateTime futureDate = System.DateTime.Now;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetPastDateUsingWorkingHoursForResource(resourceIdentity, fromDate, hours);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Past DateTime based on the specified Resource working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="minutes">The minutes.</param>
        /// <returns>Computed Past date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetPastDateUsingWorkingMinutesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 minutes)
        {
            DateTime futureDate = System.DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetPastDateUsingWorkingMinutesForResource(resourceIdentity, fromDate, minutes);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// This Method calculates the Past DateTime based on the specified Resource working hours
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="seconds">The seconds.</param>
        /// <returns>Computed Past date.</returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public DateTime GetPastDateUsingWorkingSecondsForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, Int32 seconds)
        {
            DateTime futureDate = System.DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                futureDate = reader.GetPastDateUsingWorkingSecondsForResource(resourceIdentity, fromDate, seconds);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return futureDate;
        }

        /// <summary>
        /// Gets the number of working days between two dates for the specified resource.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="fromDate">From Date</param>
        /// <param name="toDate">To Date</param>
        /// <param name="useOnLoanGroupResourceId">if set to <c>true</c> [use on loan group resource id].</param>
        /// <param name="onLoanGroupResourceIdentity">On-loan groups resource identity.</param>
        /// <returns>
        /// Number of working days.
        /// </returns>
        /// <exception cref="FaultException">Problem occurred during the execution of this method.
        /// For example FaultExceptions can be thrown when:
        /// <list type="bullet">
        /// <item><description>The session identifier is invalid or expired</description></item>
        /// <item><description>Unable to Fetch the delegatees from database</description></item>
        /// <item><description>Current user do not have enough permission to Fetch the delegatees</description></item>
        /// <item><description>Exceptions from DataAccess layer.</description></item>
        /// </list>
        /// </exception>
        public int GetWorkingDaysBetweenDatesForResource(string sessionId, ResourceIdentity resourceIdentity, DateTime fromDate, DateTime toDate, bool useOnLoanGroupResourceId, ResourceIdentity onLoanGroupResourceIdentity)
        {
            int numOfDays = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity Id", resourceIdentity.Id);

                if (useOnLoanGroupResourceId)
                {
                    ArgumentValidator.ValidateForNotNull("onLoanGroupResourceIdentity", onLoanGroupResourceIdentity);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("onLoanGroupResourceIdentity Id", onLoanGroupResourceIdentity.Id);
                }

                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                SessionValidator.Validate(ref sessionId);

                ResourceReader reader = new ResourceReader();

                numOfDays = reader.GetWorkingDaysBetweenDatesForResource(resourceIdentity, fromDate, toDate, useOnLoanGroupResourceId, onLoanGroupResourceIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return numOfDays;
        }
    }
}
