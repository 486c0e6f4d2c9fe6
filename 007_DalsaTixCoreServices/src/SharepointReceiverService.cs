/*
 * Receives SharePoint remote event calls and hands each event to the core integration event
 * handler service. ProcessEvent and ProcessOneWayEvent both reach ProcessEventAction. That method
 * first finds the integration site registered for the event's list and event type, and then
 * updates the site's authentication settings. It then builds an IntegrationEvent with
 * SharePointHelper and sends it over a service channel. ProcessEvent answers Continue only after
 * the handling returns. A failure reaches SharePoint as a fault and no result is returned.
 */
namespace DalsaTix.Core.Services
{    
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Integration.Sharepoint;
    using DalsaTix.Core.Model;
    using System.ServiceModel.Activation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Core.Model.Factories;
    using Microsoft.SharePoint.Client.EventReceivers;

    #region Types

	/// <summary>
	/// Receives SharePoint remote events and forwards them to the integration event handling.
	/// </summary>    	
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [CLSCompliant(false)]
    public partial class SharepointReceiverService : DefaultServiceBehavior, IRemoteEventService
    {
        /// <summary>
        /// Sharepoint synchronous (-ing) event method: the event is handled like a one-way event and
        /// SharePoint goes on with the change.
        /// </summary>
        /// <param name="properties">SPRemoteEventProperties object</param>
        /// <returns>The result that lets SharePoint continue.</returns>
        public SPRemoteEventResult ProcessEvent(SPRemoteEventProperties properties)
        {
            // The event is handled synchronously. If handling throws, the fault propagates and the
            // Continue result below is never produced.
            this.ProcessOneWayEvent(properties);
            // Continue is returned whatever the integration handler did with the event, so
            // SharePoint goes ahead with the change.
            return new SPRemoteEventResult { Status = SPRemoteEventServiceStatus.Continue };
        }

        /// <summary>
        /// Sharepoint event method
        /// </summary>
        /// <param name="properties">SPRemoteEventProperties object</param>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "starteddd")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "ProcessOneWayEvent",
            Justification = "This is ok")][SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "This is ok")]
        public void ProcessOneWayEvent(SPRemoteEventProperties properties)
        {
            try
            {
                Logger.LogMessage("ProcessOneWayEvent() started", LogCategory.Information);
                // Every exception is converted to a fault by the catch below, including the user
                // exception raised in ProcessEventAction.
                ProcessEventAction(properties);
                Logger.LogMessage("ProcessOneWayEvent() end", LogCategory.Information);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "HandleIntegrationEvent",
            Justification = "This is ok")][SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "This is ok")]
        private void ProcessEventAction(SPRemoteEventProperties properties)
        {
            // The event is created before the try block so that the catch can read its Name. If
            // GetIntegrationEvent fails, that Name is the one a new IntegrationEvent holds.
            IntegrationEvent integrationEvent = new IntegrationEvent();
            Logger.LogMessage("integration site found started", LogCategory.Information);
            // The site lookup runs outside the try block. Its failures skip the
            // FailedToRunSharepointExecutionActionAsPartOfIntegrationSite wrapping and reach
            // ProcessOneWayEvent's fault handling directly.
            IntegrationSite site = GetIntegrationSiteFormSPEventSource(properties);
            Logger.LogMessage("integration site found", LogCategory.Information);
            try
            {
                // The site found above, with its authentication settings already updated, is
                // passed along with the raw event properties.
                integrationEvent = new SharePointHelper().GetIntegrationEvent(site, properties);
                Logger.LogMessage("integration event found", LogCategory.Information);
                using (CoreServiceChannelFactory<IIntegrationEventHandlerService> factory =
                    CoreServicesCommunicator.CreateCoreIntegrationEventHandlerServiceChannelFactory())
                {
                    Logger.LogMessage("HandleIntegrationEvent() started", LogCategory.Information);
                    factory.CreateChannel().HandleIntegrationEvent(integrationEvent);
                    Logger.LogMessage("HandleIntegrationEvent() end", LogCategory.Information);
                }
            }
            catch (Exception e)
            {
                // The log text says "site not found", but the exception caught here comes from
                // building or handling the event. It is logged at Information level.
                Logger.LogMessage("integration site not found with exception " + e.Message, LogCategory.Information);
                // The message arguments are: the list title, read from ListEventProperties when
                // present and otherwise from ItemEventProperties; then the event name; then the
                // original exception message. The original exception is kept as the inner
                // exception.
                throw ExceptionHandler.CreateUserException(
                    ErrorCode.FailedToRunSharepointExecutionActionAsPartOfIntegrationSite,
                    e,
                    new object[] { properties.ListEventProperties != null ? properties.ListEventProperties.ListTitle : properties.ItemEventProperties.ListTitle, integrationEvent.Name, e.Message });
            }
        }

        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "GetIntegrationSiteFormSPEventSource",
            Justification = "This is ok")][SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "This is ok")]
        private Model.Integration.IntegrationSite GetIntegrationSiteFormSPEventSource(SPRemoteEventProperties properties)
        {
            // The lookup key is the list id of the item event as the event source id, plus the
            // event type name as the runtime name. The "G" format turns the enum value into its
            // name.
            IntegrationEventIdentity identity = new IntegrationEventIdentity();
            identity.IntegrationEventSourceIdentity = new IntegrationEventSourceIdentity();
            // ItemEventProperties is read here without a null check, so this lookup needs an item
            // event.
            identity.IntegrationEventSourceIdentity.EventSourceId = properties.ItemEventProperties.ListId.ToString();
            identity.RuntimeName = properties.EventType.ToString("G");

            using (CoreServiceChannelFactory<IIntegrationService> factory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                Logger.LogMessage("GetIntegrationSiteFormSPEventSource() started", LogCategory.Information);
                // The lookup uses the system session id, not a caller session, because a
                // SharePoint event carries no session of its own.
                Model.Integration.IntegrationSite site = factory.CreateChannel().GetIntegrationSiteForIntegrationEvent(
                    GlobalSettings.SystemSessionId,
                    identity);
                var sharepointProxy = new SharepointProxy();
                // The site passes through UpdateIntegrationSettingsForAuthentication before it is
                // returned. The event is built from this site afterwards.
                sharepointProxy.UpdateIntegrationSettingsForAuthentication(GlobalSettings.SystemSessionId, site);

                return site;
            }
        }
    }

    #endregion Types
}
