/*
 * Forwards process, skin, activity and role operations from the SDK process service to core
 * services over channels created per call. Every public method follows the same path: validate
 * arguments, open a channel factory from CoreServicesCommunicator inside a using block, create a
 * channel, turn SDK arguments into core model objects by conversion or by building them field by
 * field, call the matching core operation, and either return its primitive result or convert its
 * core result into a fresh SDK collection. Most methods use the core process service. The activity
 * updates use the core activity service, and UpdateActivityResources first asks the core server
 * service for a server id. No state is kept between calls. Any exception raised inside a method,
 * validation included, goes to ExceptionHandler.ProcessExceptionAsFault, and the method throws
 * what that returns.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Services
{
    public partial class ProcessService : DefaultSdkServiceBehavior, IProcessService
    {
        #region IProcessSERVICE Members

        /// <summary>
        /// To release a business process 
        /// </summary>
        /// <param name="sessionId">SessionId of the current logged in user</param>
        /// <param name="processIdentity">identity of the process</param>
        public void ReleaseProcess(string sessionId, ProcessIdentity processIdentity)
        {
            // The whole body is inside the try. Failures from validation, factory creation,
            // conversion and the remote call therefore all reach the same fault translation in the
            // catch below.
            try
            {
                // The identity is checked for null before its Id is read on the next line.
                // Swapping these two checks would turn a clean validation failure into a null
                // dereference.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                // The factory is disposed when the using block ends, also when the core call
                // throws. Disposal therefore happens before the catch translates the exception.
                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    // The core service takes its own ProcessIdentity type, so the SDK identity is
                    // converted rather than passed on.
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    processService.ReleaseBusinessProcess(sessionId, processId);
                }
            }
            catch (Exception ex)
            {
                // The handler's return value is thrown, not ex itself. Callers see whatever
                // ExceptionHandler.ProcessExceptionAsFault builds from ex, with true as its second
                // argument. Every method in this file ends with this same catch.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// This function will get whether the Process uses dynamic service standards.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <returns>Returns whether the Process uses dynamic service standards</returns>
        public bool DoesProcessUseDynamicServiceStandards(string sessionId, ProcessIdentity processIdentity)
        {
            // The false start value only satisfies definite assignment. On success the core result
            // overwrites it, and on failure the method throws, so a failed call never returns
            // false by default.
            bool processUseSkin = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    // The core operation is named DoesMapUseDynamicServiceStandards and receives
                    // the converted process identity. Its result is held in the local and returned
                    // after the factory has been disposed.
                    processUseSkin = processService.DoesMapUseDynamicServiceStandards(sessionId, processId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processUseSkin;
        }

        /// <summary>
        /// This function will get the Process Access Permission.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="processIdentity">Process Identity</param>
        /// <param name="accessType">Access Type</param>
        /// <returns>Returns Process Access Permission</returns>
        public short GetProcessAccessPermission(string sessionId, ProcessIdentity processIdentity, Int16 accessType)
        {
            // As with the flag above, a failed call never returns 0, because every failure leaves
            // through the throw in the catch. A returned 0 can only come from the core service.
            short accessRight = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    // accessType is passed through unchanged. This method neither checks its range
                    // nor interprets the short that comes back.
                    accessRight = processService.GetProcessAccessPermission(sessionId, processId, accessType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return accessRight;
        }

        /// <summary>
        /// This function will retrieve the list of process skin variables.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="skin">Skin identity</param>
        /// <returns>Returns the list of process skin variables.</returns>
        public SkinVariableCollection GetProcessTemplateSkinVariables(string sessionId, SkinIdentity skin)
        {
            // The result collection is created before the try and filled in place by
            // ConvertFromCoreModel. On success the caller receives this SDK instance, never the
            // core collection.
            SkinVariableCollection skinVariableCollection = new SkinVariableCollection();

            try
            {
                // Only a null skin is rejected here. Unlike the process methods, the skin's Id is
                // not checked before it goes to the core.
                ArgumentValidator.ValidateForNotNull("skin", skin);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Skins.SkinIdentity skinIdentity = skin.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Variables.SkinVariableCollection output = processService.GetProcessTemplateSkinVariables(sessionId, skinIdentity);
                    // Conversion copies the core output into the SDK collection created above, so
                    // the core collection does not leave this method.
                    skinVariableCollection.ConvertFromCoreModel(output);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return skinVariableCollection;
        }

        /// <summary>
        /// This function will retrieve latest Version.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="processTemplate">Process template</param>
        /// <returns>Returns latest Version.</returns>
        public double GetLatestProcessTemplateVersion(string sessionId, ProcessIdentity processTemplate)
        {
            // The zero start value is never returned for a failure, since failures throw from the
            // catch. A returned 0 is the value the core reported.
            double latestVersion = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processTemplateId", processTemplate.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    // The SDK identity is not converted here. Instead, a core ProcessTemplate is
                    // built with only Id and Name copied, and its other fields keep their defaults
                    // for the version lookup.
                    global::DalsaTix.Core.Model.Processes.ProcessTemplate processTemp = new global::DalsaTix.Core.Model.Processes.ProcessTemplate
                        {
                            Id = processTemplate.Id,
                            Name = processTemplate.Name
                        };
                    // GetProcessTemplateVersion receives the partly filled template, and its
                    // double result is returned unchanged.
                    latestVersion = processService.GetProcessTemplateVersion(sessionId, processTemp);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return latestVersion;
        }

        /// <summary>
        /// This function will retrieve the list of skin versions.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="skinSummary">skinSummary</param>
        /// <returns>Returns the list of skin versions</returns>
        public SkinIdentityCollection GetSkinVersions(string sessionId, SkinSummary skinSummary)
        {
            // As in the skin variable lookup, this empty SDK collection is filled in place from
            // the core output and is the instance returned on success.
            SkinIdentityCollection skinCol = new SkinIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("skinSummary", skinSummary);
                // The summary must be non-null with a non-empty Id. Its other fields are converted
                // without checks.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("skinId", skinSummary.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();

                    global::DalsaTix.Core.Model.Skins.SkinSummary summary = skinSummary.ConvertToCoreModel();
                    // The core call works on the converted summary and answers with a core
                    // SkinIdentityCollection, which the next step turns into SDK identities.
                    global::DalsaTix.Core.Model.Skins.SkinIdentityCollection output = processService.GetSkinVersions(sessionId, summary);

                    skinCol.ConvertFromCoreModel(output);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return skinCol;
        }

        /// <summary>
        /// Same validation and flow as GetSkinVersions, but it calls the core GetSkinVersions2 and
        /// returns SkinSummary2 items in a SkinSummary2Collection instead of bare identities.
        /// </summary>
        public SkinSummary2Collection GetSkinVersions2(string sessionId, SkinSummary skinSummary)
        {
            var skinCol = new SkinSummary2Collection();
            try
            {
                ArgumentValidator.ValidateForNotNull("skinSummary", skinSummary);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("skinId", skinSummary.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();

                    global::DalsaTix.Core.Model.Skins.SkinSummary summary = skinSummary.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Skins.SkinSummary2Collection output = processService.GetSkinVersions2(sessionId, summary);

                    // The core SkinSummary2Collection is copied into the SDK collection created at
                    // the top of the method.
                    skinCol.ConvertFromCoreModel(output);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return skinCol;
        }

        /// <summary>
        /// Lists skins that match a filter. Only a null filter is rejected. The filter is converted
        /// to the core SkinFilter, and the core result is converted into the returned SDK
        /// collection.
        /// </summary>
        public SkinSummary2Collection GetSkins(string sessionId, SkinFilter skinFilter)
        {
            var skinCol = new SkinSummary2Collection();
            try
            {
                ArgumentValidator.ValidateForNotNull("skinFilter", skinFilter);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();

                    global::DalsaTix.Core.Model.Skins.SkinFilter coreSkinFilter = skinFilter.ConvertToCoreModel();
                    // The same core SkinSummary2Collection type as in GetSkinVersions2 is returned
                    // here, so both methods hand back the same SDK collection type.
                    global::DalsaTix.Core.Model.Skins.SkinSummary2Collection output = processService.GetSkins(sessionId, coreSkinFilter);

                    skinCol.ConvertFromCoreModel(output);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return skinCol;
        }

        /// <summary>
        /// Returns the core export of one skin as a string. The start value is replaced by the core
        /// result on success and is never returned after a failure, because failures leave through
        /// the throw.
        /// </summary>
        public string ExportSkin(string sessionId, SkinIdentity skinToExport)
        {
            string contents = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("skinToExport", skinToExport);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Skins.SkinIdentity skin = skinToExport.ConvertToCoreModel();
                    // The core operation is ExportProcessSkin. The string it returns is handed
                    // back as is, without parsing or checks here.
                    contents = processService.ExportProcessSkin(sessionId, skin);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return contents;
        }

        /// <summary>
        /// This function will delete the process skins.
        /// </summary>
        /// <param name="sessionId">session Id of current logged in user</param>
        /// <param name="processTemplate">Process Template</param>
        public void DeleteSkins(string sessionId, ProcessTemplate processTemplate)
        {
            try
            {
                // The argument is a full ProcessTemplate rather than an identity. It is converted
                // as a whole, so every field the conversion copies reaches the core DeleteSkins
                // call.
                ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processTemplateId", processTemplate.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessTemplate procTemplate = processTemplate.ConvertToCoreModel();
                    processService.DeleteSkins(sessionId, procTemplate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the process priority
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Identity </param>
        /// <param name="priority">New priority for the given process</param>
        public void UpdateProcessPriority(string sessionId, ProcessIdentity processIdentity, Int16 priority)
        {
            try
            {
                // The null check comes before the Id check on the next line, so reading Id cannot
                // fail with a null reference.
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    // priority is an Int16 forwarded as given. This method applies no range check
                    // to it.
                    processService.UpdatePriorityForProcess(sessionId, processId, priority);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the process expected duration
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Identity </param>
        /// <param name="duration">New duration for the given process</param>
        public void UpdateProcessExpectedDuration(string sessionId, ProcessIdentity processIdentity, Duration duration)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
                // The duration is checked after the identity checks. If both are missing, the
                // identity check is the one that fails first.
                ArgumentValidator.ValidateForNotNull("duration", duration);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    // Both the identity and the duration are converted to core types before the
                    // core UpdateExpectedDurationForProcess call.
                    global::DalsaTix.Core.Model.Targets.Duration dur = duration.ConvertToCoreModel();
                    processService.UpdateExpectedDurationForProcess(sessionId, processId, dur);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the process Budget
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Identity </param>
        /// <param name="budget">New Budget for the given process</param>
        public void UpdateProcessBudget(string sessionId, ProcessIdentity processIdentity, Budget budget)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
                // The budget must be present. Its contents are converted without further checks.
                ArgumentValidator.ValidateForNotNull("budget", budget);

                // The same factory, channel and converted types as in the methods above are
                // declared with var here. The flow does not change.
                using (var newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = newHierarchyChannelFactory.CreateChannel();
                    var processId = processIdentity.ConvertToCoreModel();
                    var budgetToBeUpdated = budget.ConvertToCoreModel();
                    // The core operation takes the converted identity and budget in that order,
                    // after the session id.
                    processService.UpdateBudgetForProcess(sessionId, processId, budgetToBeUpdated);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the process expected cost
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processIdentity">Process Identity </param>
        /// <param name="expectedCost">New expected cost for the given process</param>
        public void UpdateProcessExpectedCost(string sessionId, ProcessIdentity processIdentity, double expectedCost)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                using (var newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = newHierarchyChannelFactory.CreateChannel();
                    var processId = processIdentity.ConvertToCoreModel();
                    // expectedCost is a plain double passed on without conversion or checks.
                    // Negative or non-finite values are not filtered here.
                    processService.UpdateExpectedCostForProcess(sessionId, processId, expectedCost);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the activity target due date
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="processActivityIdentity">Process activity Identity </param>
        /// <param name="duration"> New target duration for the given process</param>
        public void UpdateActivityExpectedDueDate(string sessionId, ProcessActivityIdentity processActivityIdentity, Duration duration)
        {
            try
            {
                // The process identity must be present with a non-empty Id, the activity name must
                // be non-empty and the duration must be present. NodeId is copied below as it is.
                ArgumentValidator.ValidateForNotNull("ProcessActivityIdentity", processActivityIdentity);
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processActivityIdentity.ProcessIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Process Id", processActivityIdentity.ProcessIdentity.Id);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Name", processActivityIdentity.ActivityName);
                ArgumentValidator.ValidateForNotNull("Duration", duration);

                // Activity-level updates go through the core activity service rather than the
                // process service, so this block creates an activity service channel factory.
                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IActivityService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IActivityService activityService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processActivityIdentity.ProcessIdentity.ConvertToCoreModel();
                    // The core activity call needs a NodeIdentity. It is built here field by field
                    // from the activity identity's NodeId and ActivityName, not through a
                    // conversion method.
                    global::DalsaTix.Core.Model.Nodes.NodeIdentity nodeIdentity = new global::DalsaTix.Core.Model.Nodes.NodeIdentity();
                    nodeIdentity.Id = processActivityIdentity.NodeId;
                    nodeIdentity.Name = processActivityIdentity.ActivityName;

                    global::DalsaTix.Core.Model.Targets.Duration dur = duration.ConvertToCoreModel();
                    // The converted duration is the target that UpdateTargetDueDateForActivity
                    // receives for the node inside the converted process.
                    activityService.UpdateTargetDueDateForActivity(sessionId, processId, nodeIdentity, dur);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the activity priority
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="activityIdentity">Activity Identity </param>
        /// <param name="priority">New priority for the given activity</param>
        public void UpdateActivityPriority(string sessionId, ProcessActivityIdentity activityIdentity, Int16 priority)
        {
            try
            {
                // Only the activity identity and its process identity are null-checked. The
                // process Id, node id and activity name are forwarded as they are.
                ArgumentValidator.ValidateForNotNull("activityIdentity", activityIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", activityIdentity.ProcessIdentity);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IActivityService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IActivityService activityService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = activityIdentity.ProcessIdentity.ConvertToCoreModel();
                    // The node identity is built the same way as in the due-date update, with both
                    // NodeId and ActivityName copied.
                    global::DalsaTix.Core.Model.Nodes.NodeIdentity nodeIdentity = new global::DalsaTix.Core.Model.Nodes.NodeIdentity();
                    nodeIdentity.Id = activityIdentity.NodeId;
                    nodeIdentity.Name = activityIdentity.ActivityName;
                    // The Int16 priority is passed to the core without a range check.
                    activityService.UpdatePriorityForActivity(sessionId, processId, nodeIdentity, priority);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the activity target duration
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="activityIdentity">Process activity Identity </param>
        /// <param name="duration"> New expected duration for the given activity</param>
        public void UpdateActivityExpectedDuration(string sessionId, ProcessActivityIdentity activityIdentity, Duration duration)
        {
            try
            {
                // The activity identity and the duration are validated. The fields inside the
                // identity go through unchecked.
                ArgumentValidator.ValidateForNotNull("activityIdentity", activityIdentity);
                ArgumentValidator.ValidateForNotNull("duration", duration);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IActivityService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IActivityService activityService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = activityIdentity.ProcessIdentity.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Nodes.NodeIdentity nodeIdentity = new global::DalsaTix.Core.Model.Nodes.NodeIdentity();
                    nodeIdentity.Id = activityIdentity.NodeId;
                    nodeIdentity.Name = activityIdentity.ActivityName;
                    global::DalsaTix.Core.Model.Targets.Duration dur = duration.ConvertToCoreModel();
                    // The core operation used is UpdateTargetDurationForActivity, so the expected
                    // duration given to this method is stored through the target-duration call.
                    activityService.UpdateTargetDurationForActivity(sessionId, processId, nodeIdentity, dur);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the activity resources for all activities in a Process.
        /// </summary>
        /// <param name="sessionId">to get the setting  of the particular user</param>
        /// <param name="businessProcess">process data</param>
        public void UpdateProcessActivityResources(string sessionId, Process businessProcess)
        {
            try
            {
                // Only the process object itself is null-checked before the whole process is
                // converted.
                ArgumentValidator.ValidateForNotNull("businessProcess", businessProcess);

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    // The entire process is converted and sent in one core call, which covers the
                    // resources of all its activities in one request rather than node by node.
                    global::DalsaTix.Core.Model.Processes.Process businessProcessToBeUpdate = businessProcess.ConvertToCoreModel();
                    processService.UpdateActivityResourcesForProcess(sessionId, businessProcessToBeUpdate);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the activity resources. This can update the activity resources collection for normal,
        /// dynamic service, and bundling cases.
        /// </summary>
        /// <param name="sessionId">to get the setting  of the particular user</param>
        /// <param name="processActivityIdentity">activity id</param>
        /// <param name="activityResources">activity data</param>
        public void UpdateActivityResources(string sessionId, ProcessActivityIdentity processActivityIdentity, ActivityResources activityResources)
        {
            try
            {
                // The activity identity, its process identity and the resources must be non-null.
                // NodeId and the process Id are not checked.
                ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", processActivityIdentity.ProcessIdentity);
                ArgumentValidator.ValidateForNotNull("activityResources", activityResources);

                // serverId starts empty but is overwritten by the server call below before it is
                // used. If that call fails, the method leaves through the catch, so the start
                // value never reaches the core.
                string serverId = String.Empty;
                ProcessIdentity processIdentity = processActivityIdentity.ProcessIdentity;
                // An SDK NodeIdentity is built with only Id set from NodeId. ActivityName is not
                // carried into the node identity for this update, and the node identity is
                // converted to the core type further down.
                NodeIdentity nodeIdentity =
                    new NodeIdentity
                    {
                        Id = processActivityIdentity.NodeId
                    };

                // The server id comes from a separate server service channel. That factory is
                // disposed before the process factory is opened, so the two are never open at the
                // same time.
                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IServerService> newServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    serverId = newServiceChannelFactory.CreateChannel().GetServerId(sessionId);
                }

                using (CoreServiceChannelFactory<global::DalsaTix.Core.Model.Interfaces.Services.IProcessService> newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    global::DalsaTix.Core.Model.Interfaces.Services.IProcessService processService = newHierarchyChannelFactory.CreateChannel();
                    global::DalsaTix.Core.Model.Processes.ProcessIdentity processId = processIdentity.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Resources.ActivityResources activityData = activityResources.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Nodes.NodeIdentity nodeId = nodeIdentity.ConvertToCoreModel();
                    // The argument order differs from the other core calls: node first, then
                    // resources, then the process identity, and last the server id obtained above.
                    processService.UpdateActivityResourcesForNode(sessionId, nodeId, activityData, processId, serverId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the roles of the process that matches with the given identity
        /// </summary>
        /// <param name="sessionId">session id for the logged-in user</param>
        /// <param name="processIdentity">process identity</param>
        /// <param name="roles">roles to be updated for the process id</param>
        public void AddProcessRoles(string sessionId, ProcessIdentity processIdentity, RoleCollection roles)
        {
            try
            {
                // Null checks cover the identity and the collection only. An empty collection
                // passes and is sent as an empty core collection, and the identity's Id is not
                // checked here.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("roles", roles);

                using (var newHierarchyChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var processService = newHierarchyChannelFactory.CreateChannel();
                    var processId = processIdentity.ConvertToCoreModel();
                    // The core expects its own RoleCollection. Each SDK role is converted one at a
                    // time and added in the order of the input.
                    global::DalsaTix.Core.Model.Roles.RoleCollection roleCol = new global::DalsaTix.Core.Model.Roles.RoleCollection();
                    foreach (Role role in roles)
                    {
                        roleCol.Add(role.ConvertToCoreModel());
                    }

                    // The core UpdateRoles call receives the converted roles, and its final
                    // argument is always an empty string. This method exposes no parameter for
                    // that argument.
                    processService.UpdateRoles(sessionId, processId, roleCol, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // As elsewhere, any failure in the loop or in the core call is translated through
                // the handler before it is thrown.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion IPROCESS MEMBERS
    }
}
