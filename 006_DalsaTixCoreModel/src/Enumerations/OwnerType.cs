/*
 * Data-contract owner kinds, with None to ErrorCodes numbered implicitly from 0 to 11. Later
 * members either alias an earlier name or take a new number up to VerificationProcess at 51.
 * Aliases share one integer, for example Entity, Entities, EntityDefinition and StorageDefinition
 * are all 3. A stored number therefore cannot tell these names apart, and converting it back to a
 * name may return any of them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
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
        [EnumMember]
        WORKQUEUEDEFINITIONS = WorkType,
        /// <summary>
        /// Pinned to 14, leaving 12 and 13 without a member, so Activity through DataWriter take 15
        /// to 18 implicitly.
        /// </summary>
        [EnumMember]
        ADSAdmin = 14,
        [EnumMember]
        Activity,
        [EnumMember]
        CaptureConstants,
        [EnumMember]
        DataViews,
        [EnumMember]
        DataWriter,
        /// <summary>
        /// Device, Entities and EntityDefinition reuse 1 and 3, and a member without an initializer
        /// takes the previous value plus one, so the next new member, MailConnection, is pinned to
        /// 23.
        /// </summary>
        [EnumMember]
        Device = Form,
        [EnumMember]
        Entities = Entity,
        [EnumMember]
        EntityDefinition = Entity,
        [EnumMember]
        MailConnection = 23,
        [EnumMember]
        MessageService,
        [EnumMember]
        NavigationMenu = Navigation,
        [EnumMember]
        NavigationMenus = Navigation,
        [EnumMember]
        RobotSettings = 27,
        /// <summary>
        /// Server follows RobotSettings (27) and so is 28, and Unknown below aliases it, so both
        /// names share 28.
        /// </summary>
        [EnumMember]
        Server,
        [EnumMember]
        SkinSettings,
        [EnumMember]
        SpaImportRobotSettings,
        [EnumMember]
        StateService,
        [EnumMember]
        StorageDefinition = Entity,
        [EnumMember]
        Structure = 33,
        [EnumMember]
        System,
        [EnumMember]
        SystemMessages,
        [EnumMember]
        SystemVariables,
        [EnumMember]
        TextCode,
        [EnumMember]
        Unknown = Server,
        [EnumMember]
        UserRole = 39,
        [EnumMember]
        WorkQueueDefinition = WorkType,
        /// <summary>
        /// WorkQueueDefinitions aliases the alias WORKQUEUEDEFINITIONS, so it resolves to
        /// WorkType's 7, as WorkQueueDefinition does.
        /// </summary>
        [EnumMember]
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
        /// <summary>
        /// VerificationProcess, at 51, is the highest value, and 40 has no member because
        /// WorkQueueDefinitions takes no number of its own.
        /// </summary>
        [EnumMember]
        VerificationProcess = 51,
    }
}
