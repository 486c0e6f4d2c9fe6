/*
 * Exposes create, read, update, delete and execute operations for custom services and custom
 * service groups by forwarding each call to a core custom activity type service. Every method
 * opens a fresh channel factory from CoreServicesCommunicator inside a using block, creates a
 * proxy, converts SDK model objects to their core counterparts, calls the matching proxy operation
 * and converts the core result back into SDK objects. No state is kept between calls, since each
 * call builds and disposes its own factory. Exceptions thrown inside each method's try block are
 * rethrown as the fault produced by ExceptionHandler.ProcessExceptionAsFault.
 */
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents the custom activity type service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class CustomActivityTypeService : DefaultSdkServiceBehavior, ICustomActivityTypeService
    {
        /// <summary>
        /// Gets the custom service groups.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceGroupFilter">The custom service group filter.</param>
        /// <returns>The custom service group collection.</returns>
        public CustomServiceGroupCollection GetCustomServiceGroups(string sessionId, CustomServiceGroupFilter customServiceGroupFilter)
        {
            // The collection is created before the call. What the caller gets back is always this
            // new SDK collection, filled from the core result.
            CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    // This method does no argument validation of its own. A null filter is
                    // forwarded to the core service as null rather than being replaced with an
                    // empty filter.
                    DalsaTix.Core.Model.Activities.CustomServiceGroupFilter customServiceGroupFilterCore = null;
                    if (customServiceGroupFilter != null)
                    {
                        customServiceGroupFilterCore = customServiceGroupFilter.ConvertToCoreModel();
                    }

                    var customServiceGroupsCore = proxy.GetCustomServiceGroups(sessionId: sessionId, customServiceGroupFilter: customServiceGroupFilterCore);

                    // ConvertFromCoreModel fills the collection created at the start of the
                    // method. The core result is handed over without a null check here.
                    customServiceGroups.ConvertFromCoreModel(customServiceGroupsCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
            return customServiceGroups;
        }

        /// <summary>
        /// Adds the custom service group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceGroup">The custom service group.</param>
        /// <returns>The identity of the newly created custom service group.</returns>
        public CustomServiceGroup AddCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup)
        {
            // The result object is created up front, so when the core service returns null the
            // caller gets this empty group instead of null.
            CustomServiceGroup _customServiceGroup = new CustomServiceGroup();
            // This check runs before the try block, so a null group throws the validator's
            // exception directly. In every other method of this class the checks run inside the
            // try and pass through ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    DalsaTix.Core.Model.Activities.CustomServiceGroup customServiceGroupCore = customServiceGroup.ConvertToCoreModel();

                    // The core service returns the created group. Its converted form is what the
                    // caller receives, not the object that was passed in, so values filled in by
                    // the core service appear only in the returned object.
                    DalsaTix.Core.Model.Activities.CustomServiceGroup _customServiceGroupCore = proxy.AddCustomServiceGroup(sessionId: sessionId, customServiceGroup: customServiceGroupCore);
                    if (_customServiceGroupCore != null)
                    {
                        _customServiceGroup.ConvertFromCoreModel(coreModelObject: _customServiceGroupCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }

            return _customServiceGroup;
        }

        /// <summary>
        /// Updates the custom service group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceGroup">The custom service group.</param>
        public void UpdateCustomServiceGroup(string sessionId, CustomServiceGroup customServiceGroup)
        {
            try
            {
                // Validation sits inside the try block, so a null group reaches the caller as a
                // processed fault.
                ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    DalsaTix.Core.Model.Activities.CustomServiceGroup customServiceGroupCore = customServiceGroup.ConvertToCoreModel();
                    // Nothing is returned to the caller, and the proxy call's outcome is not
                    // inspected here.
                    proxy.UpdateCustomServiceGroup(sessionId: sessionId, customServiceGroup: customServiceGroupCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }

        /// <summary>
        /// Deletes the custom service group.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceGroupIdentity">The custom service group identity.</param>
        public void DeleteCustomServiceGroup(string sessionId, CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            try
            {
                // Only the identity object itself is checked for null. Its contents are converted
                // and sent to the core service without further checks.
                ArgumentValidator.ValidateForNotNull("customServiceGroupIdentity", customServiceGroupIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    // The identity is converted only after the proxy exists, so a conversion
                    // failure still happens inside the using block and is disposed of and
                    // processed like any other error.
                    DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity customServiceGroupIdentityCore = customServiceGroupIdentity.ConvertToCoreModel();
                    proxy.DeleteCustomServiceGroup(sessionId: sessionId, customServiceGroupIdentity: customServiceGroupIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }

        /// <summary>
        /// Gets the custom services.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceFilter">The custom service filter.</param>
        /// <returns>The custom service summary collection.</returns>
        public CustomServiceSummaryCollection GetCustomServices(string sessionId, CustomServiceFilter customServiceFilter)
        {
            // The caller receives this empty collection when the core service yields null or an
            // empty sequence.
            CustomServiceSummaryCollection customServicesSummary = new CustomServiceSummaryCollection();
            // Declared outside the using block but assigned only inside it. It stays null when no
            // filter is given, and null is what the core service then receives.
            DalsaTix.Core.Model.Activities.CustomServiceFilter customServiceFilterCore = null;
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    if (customServiceFilter != null)
                    {
                        customServiceFilterCore = customServiceFilter.ConvertToCoreModel();
                    }
                    // The core result is a sequence of summaries that is mapped by hand below, not
                    // passed to a single collection-level ConvertFromCoreModel as in
                    // GetCustomServiceGroups.
                    var customServicesSummaryCore = proxy.GetCustomServices(sessionId: sessionId, customServiceFilter: customServiceFilterCore);
                    if (customServicesSummaryCore != null)
                    {
                        foreach (var customServiceSummaryCore in customServicesSummaryCore)
                        {
                            // A new summary is built for each core entry and added in enumeration
                            // order, so the output has the same count and order as the core
                            // result.
                            CustomServiceSummary customServiceSummary = new CustomServiceSummary();
                            // A summary whose core identity is null keeps whatever Identity value
                            // a new CustomServiceSummary starts with; the identity is not created
                            // or converted.
                            if (customServiceSummaryCore.Identity != null)
                            {
                                customServiceSummary.Identity = new CustomServiceIdentity();
                                customServiceSummary.Identity.ConvertFromCoreModel(customServiceSummaryCore.Identity);
                            }
                            // Description and LastModifiedDate are copied across unchanged, with
                            // no conversion.
                            customServiceSummary.Description = customServiceSummaryCore.Description;
                            customServiceSummary.LastModifiedDate = customServiceSummaryCore.LastModifiedDate;
                            // The core status is cast to short, so the SDK exposes it as a plain
                            // number. For example, a core value whose underlying number is 2
                            // appears as 2.
                            customServiceSummary.SourceControlStatus = (short)customServiceSummaryCore.SourceControlStatus;
                            // A new ResourceIdentity is assigned before converting, so
                            // LastModifiedBy is always a fresh object. LockedBy on the line after
                            // this one is converted into whatever object the summary already
                            // holds.
                            customServiceSummary.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                            customServiceSummary.LastModifiedBy.ConvertFromCoreModel(customServiceSummaryCore.LastModifiedBy);
                            customServiceSummary.LockedBy.ConvertFromCoreModel(customServiceSummaryCore.LockedBy);
                            customServicesSummary.Add(customServiceSummary);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
            return customServicesSummary;
        }

        /// <summary>
        /// Deletes the custom service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        public void DeleteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                // Unlike the other get and delete methods, this one validates nothing. A null
                // identity leaves this variable null, and null is forwarded to the core service.
                DalsaTix.Core.Model.Activities.CustomServiceIdentity customServiceIdentityCore = null;
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    if (customServiceIdentity != null)
                    {
                        customServiceIdentityCore = customServiceIdentity.ConvertToCoreModel();
                    }
                    // The core call takes positional arguments here, in the order session id then
                    // identity, matching the other calls in this class.
                    proxy.DeleteCustomService(sessionId, customServiceIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }

        /// <summary>
        /// Gets the custom service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <returns>The custom service.</returns>
        public CustomService GetCustomService(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                // Both the identity and its Id must be present. An Id that is null, empty or only
                // whitespace fails before any channel is opened.
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("customServiceIdentity.Id", customServiceIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    var customServiceIdentityCore = customServiceIdentity.ConvertToCoreModel();

                    // The core service is asked for the full custom service by its converted
                    // identity.
                    var customeServiceCore = proxy.GetCustomService(sessionId: sessionId, customServiceIdentity: customServiceIdentityCore);

                    CustomService customService = new CustomService();
                    // The core result is converted into a new SDK object with no null check in
                    // this method.
                    customService.ConvertFromCoreModel(customeServiceCore);
                    // Returning from inside the using block still disposes the factory before the
                    // value reaches the caller.
                    return customService;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }

        /// <summary>
        /// Executes the custom service.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="inputs">The inputs.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <returns>The output collection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2",
                Justification = "A Custom Service can have no inputs. So inputs are not part of validation.")]

        public CustomServiceOutputCollection ExecuteCustomService(string sessionId, CustomServiceIdentity customServiceIdentity, CustomServiceInputCollection inputs)
        {
            // Whenever the method returns normally, this holds a new collection, because every
            // path that skips the assignment below ends in a rethrown fault.
            CustomServiceOutputCollection customServiceOutputCollection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                // The identity's Id is checked for null, empty or whitespace only, while the
                // inputs are left unchecked.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("customServiceIdentity.Id", customServiceIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    var customServiceIdentityCore = customServiceIdentity.ConvertToCoreModel();
                    // A null inputs argument stays null here and is sent to the core service as
                    // null, not as an empty collection.
                    DalsaTix.Core.Model.Activities.CustomServiceInputCollection customServiceInputCollectionCore = null;

                    if (inputs != null)
                    {
                        customServiceInputCollectionCore = new DalsaTix.Core.Model.Activities.CustomServiceInputCollection();
                        // ConvertCollectionToCoreModel fills the core collection created just
                        // above, so that collection must exist before the call.
                        inputs.ConvertCollectionToCoreModel(customServiceInputCollectionCore);
                    }

                    DalsaTix.Core.Model.Activities.CustomServiceOutputCollection customeServiceOutputCollectionCore = proxy.ExecuteCustomService(sessionId: sessionId, customServiceIdentity: customServiceIdentityCore, inputs: customServiceInputCollectionCore);
                    customServiceOutputCollection = new CustomServiceOutputCollection();
                    // The core output is converted without a null check. This differs from
                    // ExecuteCustomService2, which substitutes an empty collection for a null core
                    // result.
                    customServiceOutputCollection.ConvertFromCoreModel(customeServiceOutputCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
            return customServiceOutputCollection;
        }

        /// <summary>
        /// Executes the custom service with specified ordered outputs.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceExecutionData">The custom service execution data.</param>
        /// <returns>The ordered output collection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2",
                Justification = "A Custom Service can have no inputs. So inputs are not part of validation.")]
        public CustomServiceOutputCollection ExecuteCustomService2(string sessionId, CustomServiceExecutionData customServiceExecutionData)
        {
            CustomServiceOutputCollection customServiceOutputCollection = null;
            try
            {
                // The execution data, its identity and the identity's Id are checked in that
                // order, because each later check reads a member of the object verified by the one
                // before.
                ArgumentValidator.ValidateForNotNull("customServiceEvaluationData", customServiceExecutionData);
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceExecutionData.CustomServiceIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("customServiceIdentity.Id", customServiceExecutionData.CustomServiceIdentity.Id);
            
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    // Only the identity and inputs are taken from the execution data for the core
                    // call; OrderOfOutputs is used later, on the SDK side only.
                    var customServiceIdentityCore = customServiceExecutionData.CustomServiceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Activities.CustomServiceInputCollection customServiceInputCollectionCore = null;

                    if (customServiceExecutionData.Inputs != null)
                    {
                        customServiceInputCollectionCore = new DalsaTix.Core.Model.Activities.CustomServiceInputCollection();
                        // A null Inputs property is forwarded as null, exactly as in
                        // ExecuteCustomService.
                        customServiceExecutionData.Inputs.ConvertCollectionToCoreModel(customServiceInputCollectionCore);
                    }

                    // This calls the same core ExecuteCustomService operation that
                    // ExecuteCustomService uses. The difference between the two methods lies only
                    // in how the result is handled afterwards.
                    DalsaTix.Core.Model.Activities.CustomServiceOutputCollection customeServiceOutputCollectionCore = proxy.ExecuteCustomService(sessionId: sessionId, customServiceIdentity: customServiceIdentityCore, inputs: customServiceInputCollectionCore);
                    
                    if (customeServiceOutputCollectionCore != null)
                    {
                        customServiceOutputCollection = new CustomServiceOutputCollection();
                        customServiceOutputCollection.ConvertFromCoreModel(customeServiceOutputCollectionCore);
                        // The converted outputs are reordered according to OrderOfOutputs. The
                        // reordering rule itself lives in that collection method and runs only
                        // when the core service returned outputs.
                        customServiceOutputCollection.UpdateCustomServiceOutputCollectionBasedOnSpecifiedOrder(customServiceExecutionData.OrderOfOutputs);
                    }
                    else
                    {
                        // A null core result yields an empty collection, so callers of this method
                        // always receive an object when no fault is thrown.
                        customServiceOutputCollection = new CustomServiceOutputCollection();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
            return customServiceOutputCollection;
        }

        /// <summary>
        /// Gets the custom service associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="customServiceIdentity">The custom service identity.</param>
        /// <returns>The custom service associations.</returns>
        public CustomServiceAssociations GetCustomServiceAssociations(string sessionId, CustomServiceIdentity customServiceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                // These are the same identity checks as in GetCustomService, done before the
                // channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("customServiceIdentity.Id", customServiceIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService> factory = CoreServicesCommunicator.CreateCoreCustomServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ICustomActivityTypeService proxy = factory.CreateChannel();
                    var customServiceIdentityCore = customServiceIdentity.ConvertToCoreModel();

                    // The core service returns the associations for the given custom service
                    // identity.
                    var _customServiceAssociationsCore = proxy.GetCustomServiceAssociations(sessionId: sessionId, customServiceIdentity: customServiceIdentityCore);

                    CustomServiceAssociations _customServiceAssociations = new CustomServiceAssociations();
                    // The core associations are converted into a new SDK object with no null
                    // check. That object is returned from inside the using block, which disposes
                    // the factory on the way out.
                    _customServiceAssociations.ConvertFromCoreModel(_customServiceAssociationsCore);
                    return _customServiceAssociations;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex: ex);
            }
        }
    }
}
