/*
 * Wraps a remote business event service behind plain method calls. They cover event, alert and
 * target definitions, a business rule usage check, and import and export of events, alerts and
 * targets. Every public method takes the same path: assert an unrestricted permission set, get a
 * channel factory from SdkServicesCommunicator built with the stored binding, open a channel, pass
 * the arguments through unchanged, and return whatever the service returns. The factory is
 * disposed at the end of each call and the assert is reverted in a finally block, so neither lasts
 * beyond one call. The only state shared between calls is the binding chosen when the instance is
 * built.
 */
using Agility.Sdk.Model;
using System.ServiceModel.Channels;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    /// <summary>
    /// Sdk for Business Event Service
    /// </summary>
    public class BusinessEventService
    {
        /// <summary>
        /// The binding given to CreateSdkBusinessEventServiceChannelFactory on every call. Only the
        /// second constructor sets it and nothing changes it later. An instance built with the
        /// parameterless constructor therefore passes null on every call it makes.
        /// </summary>
        Binding binding;

        /// <summary>
        /// Constructor for callers that give no binding. The field keeps its default of null, and
        /// each method later passes that null to the factory method.
        /// </summary>
        public BusinessEventService()
        {
            // Called before any method can run, so whatever protocol setting it applies is in
            // place before the first channel is opened.
            DalsaTix.Common.Utilities.WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Constructor that fixes the binding for the life of the instance. Every method builds its
        /// channel factory from this value.
        /// </summary>
        public BusinessEventService(Binding binding)
        {
            // Called first, as in the other constructor, so both ways of building the instance
            // apply the same protocol setting before any channel exists.
            WcfUtilities.SetSecurityProtocol();
            // Stored as given, with no null check. Passing null here gives the same result as
            // using the parameterless constructor.
            this.binding = binding;
        }

        /// <summary>
        /// Add EventDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity AddEventDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.EventDefinition eventDefinition)
        {
            // The assert sits inside the try, so the RevertAssert in the finally covers everything
            // after it. If the remote call throws, nothing here catches the exception. It reaches
            // the caller after the factory is disposed and the assert is reverted.
            try
            {
                // Asserting the unrestricted set stops code access security stack walks at this
                // frame. Callers without the permissions needed to open a channel can therefore
                // still call the method. The SecuritySafeCritical attribute is what lets
                // transparent callers reach code that asserts.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                // A new factory is created for this call and disposed when the block ends, whether
                // the remote call returns or throws. Nothing is cached between calls.
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the identity the service gives the new definition. The value is
                    // captured before Dispose runs on the factory and before the finally block
                    // runs.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().AddEventDefinition(sessionId, eventDefinition);
                }
            }
            finally
            {
                // Runs after the using block has disposed the factory, so the factory is disposed
                // while the assert is still active.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Update EventDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void UpdateEventDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.EventDefinition eventDefinition,
            bool overwrite)
        {
            // Same steps as the add method. The overwrite flag is passed through unchanged, and
            // only the service decides what it does.
            try
            {
                // An assert holds only for the frame that made it, so each method makes its own
                // rather than relying on another one.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns nothing. The caller learns of success only from the absence of an
                    // exception from the channel.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().UpdateEventDefinition(sessionId, eventDefinition, overwrite);
                    // Leaving the using block here still disposes the factory, and the finally
                    // block runs after that.
                    return;
                }
            }
            finally
            {
                // Reverts on every exit path, including an exception from the update call.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete EventDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void DeleteEventDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity eventDefinitionIdentity)
        {
            // Same pattern as the other methods: one factory, one channel and one remote call per
            // invocation.
            try
            {
                // The assert is made again here because the assert made in any other method ended
                // when that method returned.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Removes one definition by its identity. DeleteEventDefinitions below takes a
                    // category identity instead.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().DeleteEventDefinition(sessionId, eventDefinitionIdentity);
                    return;
                }
            }
            finally
            {
                // Reverts after the factory is disposed, matching the order used in every other
                // method.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete Multiple EventDefinitions
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void DeleteEventDefinitions(
            string sessionId,
            Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // Same try, assert and revert shape as the single-item delete. Only the argument type
            // and the remote operation differ.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Takes a category identity, not a list of definitions. The service decides
                    // which definitions fall under that category and are removed.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().DeleteEventDefinitions(sessionId, categoryIdentity);
                    return;
                }
            }
            finally
            {
                // Reached whether or not the remote delete succeeds.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get EventDefinitions
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.EventDefinitionSummaryCollection GetEventDefinitions(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.EventDefinitionFilter eventDefinitionFilter)
        {
            // Read-only query that still goes through the full assert and factory steps, so each
            // query pays for a new factory.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the summary collection the service builds from the filter. This
                    // wrapper does not inspect or change it.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetEventDefinitions(sessionId, eventDefinitionFilter);
                }
            }
            finally
            {
                // Reverts after the result has been captured and the factory disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get EventDefinition data
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.EventDefinition GetEventDefinition(string sessionId, Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity eventDefinitionIdentity)
        {
            // Fetches one full definition, unlike GetEventDefinitions, which returns summaries.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The identity is sent as given. What happens when no such definition exists
                    // depends on the service, since nothing here checks the result.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetEventDefinition(sessionId, eventDefinitionIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Does EventDefinition Exists
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public bool DoesEventDefinitionExists(string sessionId, Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity eventDefinitionIdentity)
        {
            // An existence check that a caller can make before GetEventDefinition or
            // UpdateEventDefinition. The two are separate remote calls, each on its own channel.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The boolean comes straight from the service. There is no local cache, so
                    // every check opens a new factory and channel.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().DoesEventDefinitionExists(sessionId,
                                                                                                           eventDefinitionIdentity);
                }
            }
            finally
            {
                // The finally block runs after the boolean has been read from the channel.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Add AlertDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity AddAlertDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinition alertDefinition)
        {
            // First of the alert methods, which repeat the event steps for alert definitions.
            try
            {
                // Same unrestricted assert as the event methods, scoped to this frame.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the identity the service gives the new alert definition. That
                    // identity is the one GetAlertDefinition, DeleteAlertDefinition and
                    // DoesAlertDefinitionExists accept.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().AddAlertDefinition(sessionId, alertDefinition);
                }
            }
            finally
            {
                // Reverts once the identity has been captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Update AlertDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void UpdateAlertDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinition alertDefinition,
            bool overwrite)
        {
            // Update for alerts with the same overwrite pass-through as the event update.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns no value. Failures show up only as exceptions from the channel.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().UpdateAlertDefinition(sessionId, alertDefinition, overwrite);
                    // Leaving here still disposes the factory before the finally block runs.
                    return;
                }
            }
            finally
            {
                // Reverts on both normal and exceptional exit.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete AlertDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void DeleteAlertDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Single-alert delete. Unlike events and targets, this class has no alert delete by
            // category.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The identity is passed through unchanged to the remote delete.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().DeleteAlertDefinition(sessionId, alertDefinitionIdentity);
                    return;
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get AlertDefinitions
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinitionSummaryCollection GetAlertDefinitions(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinitionFilter alertDefinitionFilter)
        {
            // Query that returns summaries matching the filter, in the same shape as the event and
            // target queries.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The collection returned is exactly what the service sent back.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetAlertDefinitions(sessionId, alertDefinitionFilter);
                }
            }
            finally
            {
                // Reverts after the query result is captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get AlertDefinition data
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.AlertDefinition GetAlertDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Fetches one full alert definition by identity.
            try
            {
                // The blank line after the assert has no effect. The steps are the same as in
                // every other method.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the full AlertDefinition type, the same type that AddAlertDefinition
                    // and UpdateAlertDefinition take.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetAlertDefinition(sessionId, alertDefinitionIdentity);
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Does AlertDefinition Exists
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public bool DoesAlertDefinitionExists(string sessionId, Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Existence check for alerts, following the same pattern as the event check.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Each call opens a new factory and channel, so checking many identities means
                    // one round trip per identity.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().DoesAlertDefinitionExists(sessionId,
                                                                                                           alertDefinitionIdentity);
                }
            }
            finally
            {
                // Reverts on both normal and exceptional exit.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Add TargetDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity AddTargetDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinition targetDefinition)
        {
            // First of the target methods, which mirror the event methods and include a delete by
            // category.
            try
            {
                // Asserted for this frame only, and reverted in the finally below.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the identity the service gives the new target definition.
                    // GetTargetValue and ExportBusinessTarget take that identity.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().AddTargetDefinition(sessionId, targetDefinition);
                }
            }
            finally
            {
                // Reverts once the identity has been captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Update TargetDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void UpdateTargetDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinition targetDefinition,
            bool overwrite)
        {
            // Update for targets, with the overwrite flag passed through unchanged.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns no value. An exception from the channel is the only sign that the
                    // update failed.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().UpdateTargetDefinition(sessionId, targetDefinition, overwrite);
                    // The factory is still disposed on this early exit from the using block.
                    return;
                }
            }
            finally
            {
                // Runs on every exit path.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete TargetDefinition
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void DeleteTargetDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // Single-target delete by identity.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Passes the identity through without checking it.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().DeleteTargetDefinition(sessionId, targetDefinitionIdentity);
                    return;
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Delete Multiple TargetDefinitions
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void DeleteTargetDefinitions(
            string sessionId,
            Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity)
        {
            // Delete by category for targets, matching DeleteEventDefinitions.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The service decides which target definitions belong to the category and are
                    // removed.
                    sdkBusinessEventServiceChannelFactory.CreateChannel().DeleteTargetDefinitions(sessionId, categoryIdentity);
                    return;
                }
            }
            finally
            {
                // Reached whether the delete succeeds or throws.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get TargetDefinitions
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinitionSummaryCollection GetTargetDefinitions(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinitionFilter targetDefinitionFilter)
        {
            // Query for target summaries that match the filter.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The summary collection is returned as the service sent it.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetTargetDefinitions(sessionId, targetDefinitionFilter);
                }
            }
            finally
            {
                // Reverts after the result is captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get TargetDefinition data
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.TargetDefinition GetTargetDefinition(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // Fetches one full target definition.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the same TargetDefinition type that the add and update methods take.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetTargetDefinition(sessionId, targetDefinitionIdentity);
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Does TargetDefinition Exists
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public bool DoesTargetDefinitionExists(string sessionId, Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity)
        {
            // Existence check for targets, one remote round trip per call.
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The boolean is returned directly, with no local caching.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().DoesTargetDefinitionExists(sessionId,
                        targetDefinitionIdentity);
                }
            }
            finally
            {
                // Reverts after the boolean is read.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Get Target Value
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public object GetTargetValue(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity,
            short userFrequency)
        {
            // Evaluates a target rather than reading its definition. It is the only method here
            // that returns a plain object.
            try
            {
                // Same assert as the definition methods. The assert does not differ for an
                // evaluation call.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // userFrequency is a short passed through unchanged. Because the result is
                    // typed object, callers must cast it to whatever type the service sends back.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().GetTargetValue(sessionId, targetDefinitionIdentity,
                                                                                                 userFrequency);
                }
            }
            finally
            {
                // Reverts after the value has been captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Is Business Rule in Use
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public bool IsBusinessRuleInUse(
            string sessionId,
            Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
        {
            // The only method here keyed by a business rule identity rather than an event, alert
            // or target identity.
            try
            {
                // Asserted for this frame only, like every other method.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns the service's answer as given. Nothing here checks for the rule
                    // locally.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().IsBusinessRuleInUse(sessionId, businessRuleIdentity);
                }
            }
            finally
            {
                // Reverts after the answer is captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports the Events
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ImportErrorsInfo ImportBusinessEvents(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.ExportedEventCollection eventsToImport,
            bool overwrite)
        {
            // First of the import methods. Each one takes an exported collection and an overwrite
            // flag and returns ImportErrorsInfo.
            try
            {
                // The assert covers the whole import, however long the remote call takes, because
                // RevertAssert runs only after the call returns or throws.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Import results come back as an ImportErrorsInfo value. Exceptions raised by
                    // the channel itself still reach the caller unhandled.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ImportBusinessEvents(sessionId, eventsToImport, overwrite);
                }
            }
            finally
            {
                // Reverts after the import result is captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports the Alerts
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ImportErrorsInfo ImportBusinessAlerts(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.ExportedAlertCollection alertsToImport,
            bool overwrite)
        {
            // Alert import with the same signature shape as the event import.
            try
            {
                // Asserted again for this frame.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // ExportedAlertCollection is also the return type of ExportBusinessAlerts, so
                    // that method's output fits this parameter.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ImportBusinessAlerts(sessionId, alertsToImport, overwrite);
                }
            }
            finally
            {
                // Reverts on every exit path.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Imports the Targets
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.Processes.ImportErrorsInfo ImportBusinessTargets(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.ExportedTargetCollection targetsToImport,
            bool overwrite)
        {
            // Target import, the last of the three import methods.
            try
            {
                // Same unrestricted assert, reverted in the finally below.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // The overwrite flag and the collection are sent unchanged, and the service
                    // reports the results in ImportErrorsInfo.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ImportBusinessTargets(sessionId, targetsToImport, overwrite);
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Exports the Targets
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.ExportedTarget ExportBusinessTarget(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.TargetDefinitionIdentity targetToExport)
        {

            // Exports one target per call. Exporting several targets means one call, factory and
            // channel for each.
            try
            {
                // Asserted for this frame only.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns a single ExportedTarget. ImportBusinessTargets takes an
                    // ExportedTargetCollection, so callers gather exports into that collection
                    // type before importing.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ExportBusinessTarget(sessionId, targetToExport);
                }
            }
            finally
            {
                // Reverts after the exported target is captured.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Exports the Events
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.ExportedEvent ExportBusinessEvent(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.EventDefinitionIdentity eventToExport)
        {

            // Exports one event per call, in the same shape as the target export.
            try
            {
                // Same assert, reverted in the finally below.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Returns a single ExportedEvent. ImportBusinessEvents expects an
                    // ExportedEventCollection.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ExportBusinessEvent(sessionId, eventToExport);
                }
            }
            finally
            {
                // Reverts after the factory is disposed.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Exports the Alerts
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public Agility.Sdk.Model.BusinessEvents.ExportedAlertCollection ExportBusinessAlerts(
            string sessionId,
            Agility.Sdk.Model.BusinessEvents.AlertDefinitionIdentityCollection alertsToExport,
            Agility.Sdk.Model.BusinessEvents.AlertExportOptions alertExportOptions)
        {

            // The only export that takes a collection of identities and an options value, so
            // several alerts come back from one remote call.
            try
            {
                // Asserted once for the whole batch export.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (
                    SdkServiceChannelFactory<IBusinessEventService> sdkBusinessEventServiceChannelFactory =
                        SdkServicesCommunicator.CreateSdkBusinessEventServiceChannelFactory(binding))
                {
                    // Both arguments are sent unchanged. The options value is interpreted only by
                    // the service, and the result can go straight to ImportBusinessAlerts.
                    return sdkBusinessEventServiceChannelFactory.CreateChannel().ExportBusinessAlerts(sessionId, 
                                                                                                     alertsToExport, 
                                                                                                     alertExportOptions);
                }
            }
            finally
            {
                // Reverts once the exported collection has been captured and the factory disposed,
                // the same last step as in every method here.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
    }
}
