// Stands in for the remote event receiver contract of the SharePoint client object model
// (Microsoft.SharePoint.Client.EventReceivers in Microsoft.SharePoint.Client.dll, packages
// Microsoft.SharePointOnline.CSOM / SharePoint client components), which no registry serves here.
// It holds the service contract and the data contracts that SharePoint posts to a remote event
// receiver; the wire names are those of the SharePoint remote app schema.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Microsoft.SharePoint.Client.EventReceivers
{
    [ServiceContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public interface IRemoteEventService
    {
        /// <summary>Handles a synchronous (-ing) event; the result may cancel it.</summary>
        [OperationContract]
        SPRemoteEventResult ProcessEvent(SPRemoteEventProperties properties);

        /// <summary>Handles an asynchronous (-ed) event.</summary>
        [OperationContract(IsOneWay = true)]
        void ProcessOneWayEvent(SPRemoteEventProperties properties);
    }

    /// <summary>
    /// Only these names can be read from a posted message, because the DataContract serializer
    /// rejects an event type that is not a member, and the real enum has more members than this
    /// stub.
    /// </summary>
    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public enum SPRemoteEventType
    {
        [EnumMember] None = 0,
        [EnumMember] ItemAdding = 1,
        [EnumMember] ItemUpdating = 2,
        [EnumMember] ItemDeleting = 3,
        [EnumMember] ItemCheckingIn = 4,
        [EnumMember] ItemCheckingOut = 5,
        [EnumMember] ItemUncheckingOut = 6,
        [EnumMember] ItemAttachmentAdding = 7,
        [EnumMember] ItemAttachmentDeleting = 8,
        [EnumMember] ItemFileMoving = 9,
        [EnumMember] FieldAdding = 101,
        [EnumMember] FieldUpdating = 102,
        [EnumMember] FieldDeleting = 103,
        [EnumMember] ListAdding = 104,
        [EnumMember] ListDeleting = 105,
        [EnumMember] ItemAdded = 10001,
        [EnumMember] ItemUpdated = 10002,
        [EnumMember] ItemDeleted = 10003,
        [EnumMember] ItemCheckedIn = 10004,
        [EnumMember] ItemCheckedOut = 10005,
        [EnumMember] ItemUncheckedOut = 10006,
        [EnumMember] ItemAttachmentAdded = 10007,
        [EnumMember] ItemAttachmentDeleted = 10008,
        [EnumMember] ItemFileMoved = 10009,
        [EnumMember] FieldAdded = 10101,
        [EnumMember] FieldUpdated = 10102,
        [EnumMember] FieldDeleted = 10103,
        [EnumMember] ListAdded = 10104,
        [EnumMember] ListDeleted = 10105,
        [EnumMember] AppInstalled = 32,
        [EnumMember] AppUpgraded = 33,
        [EnumMember] AppUninstalling = 34,
    }

    /// <summary>
    /// Members that the real class carries, such as ContextToken and CorrelationId, are not in this
    /// stub, so they are dropped when a posted message is read.
    /// </summary>
    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public class SPRemoteEventProperties
    {
        [DataMember]
        public SPRemoteEventType EventType { get; set; }




        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public SPRemoteItemEventProperties ItemEventProperties { get; set; }

        [DataMember]
        public SPRemoteListEventProperties ListEventProperties { get; set; }
    }

    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public class SPRemoteItemEventProperties
    {
        [DataMember]
        public Guid ListId { get; set; }

        [DataMember]
        public string ListTitle { get; set; }

        [DataMember]
        public int ListItemId { get; set; }

        [DataMember]
        public string WebUrl { get; set; }



        [DataMember]
        public Dictionary<string, object> BeforeProperties { get; set; }

        [DataMember]
        public Dictionary<string, object> AfterProperties { get; set; }



        [DataMember]
        public int CurrentUserId { get; set; }
    }

    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public class SPRemoteListEventProperties
    {
        [DataMember]
        public Guid ListId { get; set; }

        [DataMember]
        public string ListTitle { get; set; }

        [DataMember]
        public string WebUrl { get; set; }

        [DataMember]
        public string FieldName { get; set; }


        [DataMember]
        public int TemplateId { get; set; }
    }

    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public enum SPRemoteEventServiceStatus
    {
        [EnumMember] Continue = 0,
        [EnumMember] CancelNoError = 1,
        [EnumMember] CancelWithError = 2,
        [EnumMember] CancelWithRedirectUrl = 3,
    }

    [DataContract(Namespace = "http://schemas.microsoft.com/sharepoint/remoteapp/")]
    public class SPRemoteEventResult
    {
        [DataMember]
        public SPRemoteEventServiceStatus Status { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string RedirectUrl { get; set; }
    }
}
