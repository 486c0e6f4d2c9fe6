namespace DalsaTix.Core.Integration.DynamicCrm
{
    using Microsoft.Xrm.Sdk;

    /// <summary>
    /// Early-bound form of the CRM sdkmessage entity: a message (Create, Update, ...) that plug-in
    /// steps register on.
    /// </summary>
    [Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("sdkmessage")]
    public class SdkMessage : Entity
    {
        public const string EntityLogicalName = "sdkmessage";

        public SdkMessage()
            : base(EntityLogicalName)
        {
        }

        public string Name
        {
            get { return this.GetAttributeValue<string>("name"); }
            set { this["name"] = value; }
        }
    }

    /// <summary>
    /// Early-bound form of the CRM sdkmessagefilter entity: the pairing of a message with the
    /// entity (and secondary entity) it applies to.
    /// </summary>
    [Microsoft.Xrm.Sdk.Client.EntityLogicalNameAttribute("sdkmessagefilter")]
    public class SdkMessageFilter : Entity
    {
        public const string EntityLogicalName = "sdkmessagefilter";

        public SdkMessageFilter()
            : base(EntityLogicalName)
        {
        }

        public EntityReference SdkMessageId
        {
            get { return this.GetAttributeValue<EntityReference>("sdkmessageid"); }
            set { this["sdkmessageid"] = value; }
        }

        public string PrimaryObjectTypeCode
        {
            get { return this.GetAttributeValue<string>("primaryobjecttypecode"); }
            set { this["primaryobjecttypecode"] = value; }
        }

        public string SecondaryObjectTypeCode
        {
            get { return this.GetAttributeValue<string>("secondaryobjecttypecode"); }
            set { this["secondaryobjecttypecode"] = value; }
        }
    }
}
