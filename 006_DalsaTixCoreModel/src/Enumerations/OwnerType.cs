using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Kind of item that owns a resource or setting; None, value 0, is the default when no owner is
    /// set.
    /// </summary>
    [DataContract]
    public enum OwnerType
    {
        [EnumMember]
        None,
        [EnumMember]
        Form,
        [EnumMember]
        Navigation,
        [EnumMember]
        Entity,
        [EnumMember]
        GlobalVariable,        
        [EnumMember]
        Process,
        [EnumMember]
        Category,
        [EnumMember]
        WorkType,
        [EnumMember]
        Sla,
        [EnumMember]
        Skin,
        [EnumMember]
        PageRendition,
        [EnumMember]
        ErrorCodes,
        // Members the repositories (017, 037, 054) name.
        WORKQUEUEDEFINITIONS = 13,
        [EnumMember]
        ADSAdmin,
        [EnumMember]
        Activity,
        [EnumMember]
        CaptureConstants,
        [EnumMember]
        DataViews,
        [EnumMember]
        DataWriter,
        [EnumMember]
        Device,
        [EnumMember]
        Entities,
        [EnumMember]
        EntityDefinition,
        [EnumMember]
        MailConnection = 23,
        [EnumMember]
        MessageService,
        [EnumMember]
        NavigationMenu,
        [EnumMember]
        NavigationMenus,
        [EnumMember]
        RobotSettings,
        [EnumMember]
        Server,
        [EnumMember]
        SkinSettings,
        [EnumMember]
        SpaImportRobotSettings,
        [EnumMember]
        StateService,
        [EnumMember]
        StorageDefinition,
        [EnumMember]
        Structure,
        [EnumMember]
        System,
        [EnumMember]
        SystemMessages,
        [EnumMember]
        SystemVariables,
        [EnumMember]
        TextCode,
        [EnumMember]
        Unknown,
        [EnumMember]
        UserRole,
        [EnumMember]
        WorkQueueDefinition,
        WorkQueueDefinitions = WORKQUEUEDEFINITIONS,
        [EnumMember]
        CustomMenu = 41,
        [EnumMember]
        DBLookupItem = 42,
        [EnumMember]
        FieldFormatter = 43,
        [EnumMember]
        FieldValidator = 44,
        [EnumMember]
        InlineFieldFormatter = 45,
        [EnumMember]
        InlineFieldValidator = 46,
        [EnumMember]
        ReleaseAnnotationItem = 47,
        [EnumMember]
        SessionVariable = 48,
        [EnumMember]
        Variable = 49,
        [EnumMember]
        VerificationForm = 50,
        [EnumMember]
        VerificationProcess = 51,
    }
}
