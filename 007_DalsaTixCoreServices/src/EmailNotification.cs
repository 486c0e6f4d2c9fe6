/*
 * Handles push notifications from Exchange Web Services and turns mail events into site actions.
 * SendNotification checks each response message's subscription id against the subscriptions
 * tracked in ExchangeHelper.ExchangeServicesInfo and passes each object-changed event to
 * AccessCreateDeleteNewMailEvent. That method loads the mail and runs the site's configured action
 * when the subject matches the site's regular expression, or always when none is set. The
 * SubscriptionStatus returned tells Exchange whether to keep sending. When nothing is tracked and
 * no rebuild is flagged, ReestablishExchangeSubscriptions subscribes every integration site
 * returned by the integration service.
 */
#define CODE_ANALYSIS

using System;
using System.Linq;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Model.Interfaces;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Factories;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using DalsaTix.Core.Integration.Exchange;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using EmailMessage = Microsoft.Exchange.WebServices.Data.EmailMessage;
    /// <summary>
    /// The endpoint implementation of the asynchronous NotificationServicePortType.
    /// It receives notifications from Exchange Web Services in Exchange 2013.
    /// </summary>


    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class EmailNotification : DefaultServiceBehavior, INotificationServicePortType
    {

        #region Notification Callback Implementation

        /// <summary>
        /// Process the notification received from Microsoft Exchange Server in 2013.
        /// </summary>
        /// <param name="request">The SendNotification request.</param>
        /// <returns>The SendNotification response.</returns>

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "subscriptionId", Justification = "porting")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "previousWatermark", Justification = "Porting")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "porting")]
        public SendNotificationResponse SendNotification(SendNotificationRequest request)
        {

            // A null request throws here, before any response object exists.
            ArgumentValidator.ValidateForNotNull("SendNotificationRequest", request);

            SendNotificationResponse sendNotificationresopnse = null;

            try
            {

               
                // The response is built once up front and every exit path returns it, with only
                // SubscriptionStatus changing from case to case.
                sendNotificationresopnse = new SendNotificationResponse();
                sendNotificationresopnse.SendNotificationResult = new SendNotificationResultType();


                ResponseMessageType[] responseMessages = request.SendNotification.ResponseMessages.Items;

              
                // A rebuild runs only when no subscriptions are tracked and the shared
                // Reestablishing flag is clear. The flag is set before the call, so later
                // notifications skip this branch while it stays set. If the rebuild still leaves
                // no entry for this subscription id, the lookup below answers unsubscribe.
                if (ExchangeHelper.ExchangeServicesInfo.Count == 0 && !ExchangeHelper.Reestablishing)
                {
                    ExchangeHelper.Reestablishing = true;
                    ReestablishExchangeSubscriptions();

                }
                // Messages are handled in order, and the early returns below end the whole
                // request, leaving any later messages unprocessed.
                foreach (ResponseMessageType response in responseMessages)
                {
                   
                    // Any response code other than NoError asks Exchange to drop the subscription
                    // straight away.
                    if (response.ResponseCode != ResponseCodeType.NoError)
                    {

                        sendNotificationresopnse.SendNotificationResult.SubscriptionStatus = SubscriptionStatusType.unsubscribe;

                        return sendNotificationresopnse;
                    }

                    // The notification carries the subscription id that is matched against the
                    // tracked entries, and the event items to process.
                    SendNotificationResponseMessageType sendNotification = response as SendNotificationResponseMessageType;
                    NotificationType notification = sendNotification.Notification;
                    string subscriptionId = notification.SubscriptionId;
                    string previousWatermark = notification.PreviousWatermark;

                    
                    // Every tracked entry with this subscription id is marked alive. The loop does
                    // not stop at the first match.
                    bool found = false;
                    foreach (ExchangeServiceInfo sesrviceinfo in ExchangeHelper.ExchangeServicesInfo)
                    {
                        if (sesrviceinfo.MainSubscriptionId == subscriptionId)
                        {
                            found = true;
                            sesrviceinfo.IsAlive = true;
                        }
                    }
                    // A subscription id that this service does not track gets an unsubscribe
                    // answer, so Exchange stops pushing for it.
                    if (!found)
                    {

                        sendNotificationresopnse.SendNotificationResult.SubscriptionStatus = SubscriptionStatusType.unsubscribe;

                        return sendNotificationresopnse;

                    }

                    // Only events deriving from BaseObjectChangedEventType are processed. Other
                    // event kinds still reach the OK status below.
                    foreach (BaseNotificationEventType evnt in notification.Items)
                    {

                        if ((evnt as BaseObjectChangedEventType != null))
                        {

                            // The event is handled once per tracked entry with a matching id. Two
                            // entries sharing one id would process the same event twice.
                            if (ExchangeHelper.ExchangeServicesInfo.Count > 0)
                            {
                                foreach (ExchangeServiceInfo sesrviceinfo in ExchangeHelper.ExchangeServicesInfo)
                                {

                                    if (sesrviceinfo.MainSubscriptionId == subscriptionId)
                                    {
                                        AccessCreateDeleteNewMailEvent(evnt as BaseObjectChangedEventType, subscriptionId);
                                    }
                                }
                            }
                        }
                        sendNotificationresopnse.SendNotificationResult.SubscriptionStatus = SubscriptionStatusType.OK;


                    }

                    // When Exchange reports more events are waiting, OK is returned at once, and
                    // any remaining response messages in this request are not looked at.
                    if (notification.MoreEvents == true)
                    {

                        sendNotificationresopnse.SendNotificationResult.SubscriptionStatus = SubscriptionStatusType.OK;

                        return sendNotificationresopnse;
                        
                    }   
                   
                }
                // This is also reached with an empty message array, which answers OK.
                sendNotificationresopnse.SendNotificationResult.SubscriptionStatus = SubscriptionStatusType.OK;
               
                return sendNotificationresopnse;


            }

            catch (Exception)
            {


                // A bare throw rethrows while keeping the original stack trace.
                throw;

            }

        }
      


        public void Subscribe()
        { }
        public void Unsubscribe()
        { }

        /// <summary>
        /// Event handler called when a new mail event occurs in the push notification subscription folder.
        /// </summary>
        /// <param name="evnt">The BaseObjectChangedEventType.</param>

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "watermark", Justification = "porting")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "bocet", Justification = "porting")]

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "subscriptionID", Justification = "porting")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "timestamp", Justification = "Porting")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID", Justification = "porting")]

        public void AccessCreateDeleteNewMailEvent(BaseObjectChangedEventType bocet, string subscriptionID)
        {

            // A null event throws before any lookup is made.
            ArgumentValidator.ValidateForNotNull("BaseObjectChangedEventType", bocet);


            string watermark = bocet.Watermark;
            DateTime timestamp = bocet.TimeStamp;


            // Only events whose item is an ItemIdType are acted on. Folder-shaped items fall
            // through with nothing done.
            if (bocet.Item is ItemIdType)
            {

                ItemIdType itemId = bocet.Item as ItemIdType;

                // An event without an item id is ignored silently.
                if (itemId == null || itemId.Id == null)
                {                       
                    return;
                }

                // The site is resolved from the subscription id. If the message cannot be loaded,
                // the event is dropped.
                EmailMessage emailMessage = ExchangeHelper.GetEmailMessage(itemId.Id, ExchangeHelper.GetSiteId(subscriptionID));

                if (emailMessage == null)
                {                      
                    return;
                }
                                    
                string siteId = ExchangeHelper.GetSiteId(subscriptionID);

                string subject = emailMessage.Subject;

                // The site's expression decides between filtered handling, when it has text, and
                // handling every mail, when it is null or blank.
                string selfSubmitRexExp = ExchangeHelper.GetRegularExpression(siteId);

                //condition check to do the process action for SSP tasks
                if (selfSubmitRexExp != null && selfSubmitRexExp.Trim().Length > 0)
                {

                    // For example, with the pattern ^SSP, the subject "SSP request" runs the
                    // action, while "Re: SSP request" and an empty subject skip the mail.
                    if (subject != null && subject.Length > 0 && Regex.IsMatch(subject, selfSubmitRexExp))
                    {

                        Int16 actionType = 0;

                        // GetActionType writes the site's action into actionType through ref. Its
                        // boolean result gates the call, so a site with no action does nothing.
                        if (ExchangeHelper.GetActionType(ref actionType, siteId))
                        {

                            ExchangeHelper.ProcessAction(emailMessage, actionType, siteId);                                
                            return;
                        }
                    }
                }
                else
                {
                    // With no expression configured, every loaded mail goes to the site's action.
                    Int16 actionType = 0;

                    if (ExchangeHelper.GetActionType(ref actionType, siteId))
                    {
                        ExchangeHelper.ProcessAction(emailMessage, actionType, siteId);                            
                    }
                }

            }
        }

        public void ReestablishExchangeSubscriptions()
        {
            try
            {
                //read all the subscriptions from the database, for creating subscriptions                
                //this will cause to recreate new subscription if, Main server had crashed, 
                //without unsubscribing.


                IntegrationAddInIdentity addIn = new IntegrationAddInIdentity();
                // The add-in identity selects which integration sites the integration service
                // returns.
                addIn.Id = "A6A972607BA711E0A307CFED4824019B";

                IntegrationSiteCollection sites = new IntegrationSiteCollection();

                // The using block disposes the channel factory once the site list has been
                // fetched, so the channel is used only inside it.
                using (CoreServiceChannelFactory<IIntegrationService> factory = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
                {
                    IIntegrationService integrationService = factory.CreateChannel();
                    // The call runs under the system session rather than a user session.
                    sites = integrationService.GetIntegrationSites(GlobalSettings.SystemSessionId, addIn);

                }

                // A null site list leaves nothing subscribed and no error raised.
                if (sites != null)
                {

                    foreach (IntegrationSite site in sites)
                    {

                        //create and instance of ExchangeProxy

                        ExchangeHelper.Subscribe(site.Identity.Id);

                    }
                }

            }
            catch (Exception error)
            {
                // Any failure, whether fetching sites or subscribing one, is converted into a
                // fault. Called from SendNotification, it then passes through that method's
                // rethrow.
                throw ExceptionHandler.ProcessExceptionAsFault(error, true);
            }
        }
        #endregion

    }
}//end of namespace
