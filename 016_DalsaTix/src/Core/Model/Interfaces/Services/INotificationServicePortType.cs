/*
 * Exchange's notification arrives as a SendNotificationRequest. Its body element holds
 * ResponseMessages, whose items each carry a NotificationType. That type lists events in Items,
 * with a parallel ItemsElementName array recording which element each event came in. The handler
 * answers with a SendNotificationResponse whose SubscriptionStatus either continues or ends the
 * subscription. All XML mapping is done by XmlSerializer, so element names, namespaces and enum
 * texts must match what Exchange sends exactly.
 */
using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    // The push notification contract of Exchange Web Services (NotificationService.wsdl): Exchange
    // posts SendNotification to the subscriber's endpoint, and the reply tells it whether the
    // subscription goes on. Only the parts of the messages and types schemas that the notification
    // carries are here.

    /// <summary>
    /// The endpoint contract a push subscription's callback address serves.
    /// </summary>
    [ServiceContract(Namespace = ExchangeNamespaces.Messages, ConfigurationName = "NotificationServicePortType")]
    public interface INotificationServicePortType
    {
        /// <summary>
        /// XmlSerializerFormat makes the Xml attributes below take effect for both messages, and
        /// SupportFaults lets faults use the same serializer.
        /// </summary>
        [OperationContract(Action = ExchangeNamespaces.Messages + "/SendNotification", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        SendNotificationResponse SendNotification(SendNotificationRequest request);
    }

    /// <summary>The schema namespaces of Exchange Web Services.</summary>
    public static class ExchangeNamespaces
    {
        /// <summary>
        /// Message wrappers and response messages live in this namespace, while the notification
        /// and its events use Types. An element under the wrong namespace does not match and is
        /// left null.
        /// </summary>
        public const string Messages = "http://schemas.microsoft.com/exchange/services/2006/messages";

        public const string Types = "http://schemas.microsoft.com/exchange/services/2006/types";
    }

    /// <summary>
    /// Because the message is not wrapped, the body holds the SendNotification element directly,
    /// and this field's name supplies that element's name.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class SendNotificationRequest
    {
        /// <summary>
        /// The field is named SendNotification so that it reads that element, even though its type
        /// is named SendNotificationResponseType.
        /// </summary>
        [MessageBodyMember(Namespace = ExchangeNamespaces.Messages, Order = 0)]
        public SendNotificationResponseType SendNotification;
    }

    [MessageContract(IsWrapped = false)]
    public class SendNotificationResponse
    {
        /// <summary>
        /// The reply's body element is SendNotificationResult, which carries only the subscription
        /// status.
        /// </summary>
        [MessageBodyMember(Namespace = ExchangeNamespaces.Messages, Order = 0)]
        public SendNotificationResultType SendNotificationResult;
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public class SendNotificationResponseType
    {
        public ArrayOfResponseMessagesType ResponseMessages { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public class ArrayOfResponseMessagesType
    {
        /// <summary>
        /// Only SendNotificationResponseMessage elements are read into this array, each as
        /// SendNotificationResponseMessageType.
        /// </summary>
        [XmlElement("SendNotificationResponseMessage", typeof(SendNotificationResponseMessageType))]
        public ResponseMessageType[] Items { get; set; }
    }

    /// <summary>
    /// XmlInclude tells the serializer about the derived message type, which it cannot otherwise
    /// discover.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SendNotificationResponseMessageType))]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public class ResponseMessageType
    {
        public string MessageText { get; set; }

        public ResponseCodeType ResponseCode { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public class SendNotificationResponseMessageType : ResponseMessageType
    {
        public NotificationType Notification { get; set; }
    }


    /// <summary>The response codes a notification carries (the schema's list is longer).</summary>
    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public enum ResponseCodeType
    {
        /// <summary>
        /// The element text must match a member name exactly, and a code not listed here makes
        /// deserialization throw.
        /// </summary>
        NoError,
        ErrorInternalServerError,
        ErrorInternalServerTransientError,
        ErrorSubscriptionNotFound,
        ErrorSubscriptionAccessDenied,
        ErrorInvalidSubscription,
        ErrorExpiredSubscription,
        ErrorAccessDenied,
        ErrorMailboxMoveInProgress,
        ErrorServerBusy,
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class NotificationType
    {
        public string SubscriptionId { get; set; }

        public string PreviousWatermark { get; set; }

        public bool MoreEvents { get; set; }

        /// <summary>
        /// Several element names share one type, so the serializer records each element's name in
        /// ItemsElementName at the same index. For example, a NewMailEvent followed by a
        /// StatusEvent gives Items [BaseObjectChangedEventType, BaseNotificationEventType] and
        /// ItemsElementName [NewMailEvent, StatusEvent].
        /// </summary>
        [XmlElement("CopiedEvent", typeof(MovedCopiedEventType))]
        [XmlElement("CreatedEvent", typeof(BaseObjectChangedEventType))]
        [XmlElement("DeletedEvent", typeof(BaseObjectChangedEventType))]
        [XmlElement("ModifiedEvent", typeof(ModifiedEventType))]
        [XmlElement("MovedEvent", typeof(MovedCopiedEventType))]
        [XmlElement("NewMailEvent", typeof(BaseObjectChangedEventType))]
        [XmlElement("StatusEvent", typeof(BaseNotificationEventType))]
        [XmlElement("FreeBusyChangedEvent", typeof(BaseObjectChangedEventType))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public BaseNotificationEventType[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps this array out of the XML; its members must have the same names as the
        /// element names listed on Items.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public NotificationEventKind[] ItemsElementName { get; set; }
    }

    /// <summary>Which event element each notification item came in.</summary>
    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types, IncludeInSchema = false)]
    public enum NotificationEventKind
    {
        CopiedEvent,
        CreatedEvent,
        DeletedEvent,
        ModifiedEvent,
        MovedEvent,
        NewMailEvent,
        StatusEvent,
        FreeBusyChangedEvent,
    }

    [Serializable]
    [XmlInclude(typeof(BaseObjectChangedEventType))]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class BaseNotificationEventType
    {
        /// <summary>
        /// A StatusEvent carries only this watermark.
        /// </summary>
        public string Watermark { get; set; }
    }

    [Serializable]
    [XmlInclude(typeof(ModifiedEventType))]
    [XmlInclude(typeof(MovedCopiedEventType))]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class BaseObjectChangedEventType : BaseNotificationEventType
    {
        public DateTime TimeStamp { get; set; }

        /// <summary>The changed item's ItemIdType or folder's FolderIdType.</summary>
        [XmlElement("FolderId", typeof(FolderIdType))]
        [XmlElement("ItemId", typeof(ItemIdType))]
        public object Item { get; set; }

        public FolderIdType ParentFolderId { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class ModifiedEventType : BaseObjectChangedEventType
    {
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class MovedCopiedEventType : BaseObjectChangedEventType
    {
    }

    [Serializable]
    [XmlInclude(typeof(ItemIdType))]
    [XmlInclude(typeof(FolderIdType))]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public abstract class BaseItemIdType
    {
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class ItemIdType : BaseItemIdType
    {
        [XmlAttribute]
        public string Id { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public class FolderIdType : BaseItemIdType
    {
        [XmlAttribute]
        public string Id { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Messages)]
    public class SendNotificationResultType
    {
        public SubscriptionStatusType SubscriptionStatus { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = ExchangeNamespaces.Types)]
    public enum SubscriptionStatusType
    {
        OK,
        /// <summary>
        /// XmlEnum writes this member as "Unsubscribe". OK is value 0, so a result whose status is
        /// never set tells Exchange to go on.
        /// </summary>
        [XmlEnum("Unsubscribe")]
        unsubscribe,
    }
}
