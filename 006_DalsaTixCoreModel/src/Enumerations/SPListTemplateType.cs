namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Provides a list template type
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", @"CA1008:EnumsShouldHaveZeroValue", Justification = @"The list need not have zero")]
    public enum SPListTemplateType
    {
        /// <summary>
        ///     Value representing invalid type
        /// </summary>
        [EnumMember]
        InvalidType = -1,

        /// <summary>
        ///     Value representing a generic sp list
        /// </summary>
        [EnumMember]
        GenericList = 100,

        /// <summary>
        ///     Value representing a document library
        /// </summary>
        [EnumMember]
        DocumentLibrary = 101,

        /// <summary>
        ///     Value representing a survey
        /// </summary>
        [EnumMember]
        Survey = 102,

        /// <summary>
        ///     Value representing a links
        /// </summary>
        [EnumMember]
        Links = 103,

        /// <summary>
        ///     Value representing an announcement
        /// </summary>
        [EnumMember]
        Announcements = 104,

        /// <summary>
        ///     Value representing a contacts
        /// </summary>
        [EnumMember]
        Contacts = 105,

        /// <summary>
        ///     Value representing an events
        /// </summary>
        [EnumMember]
        Events = 106,

        /// <summary>
        ///     Value representing a tasks
        /// </summary>
        [EnumMember]
        Tasks = 107,

        /// <summary>
        ///     Value representing a discussion board
        /// </summary>
        [EnumMember]
        DiscussionBoard = 108,

        /// <summary>
        ///     Value representing a picture library
        /// </summary>
        [EnumMember]
        PictureLibrary = 109,

        /// <summary>
        ///     Value representing a data sources
        /// </summary>
        [EnumMember]
        DataSources = 110,

        /// <summary>
        ///     Value representing a web template catalog
        /// </summary>
        [EnumMember]
        WebTemplateCatalog = 111,

        /// <summary>
        ///     Value representing a user information
        /// </summary>
        [EnumMember]
        UserInformation = 112,

        /// <summary>
        ///     Value representing a web part catalog
        /// </summary>
        [EnumMember]
        WebPartCatalog = 113,

        /// <summary>
        ///     Value representing a list template catalog
        /// </summary>
        [EnumMember]
        ListTemplateCatalog = 114,

        /// <summary>
        ///     Value representing a xml form
        /// </summary>
        [EnumMember]
        XmlForm = 115,

        /// <summary>
        ///     Value representing a master page catalog
        /// </summary>
        [EnumMember]
        MasterPageCatalog = 116,

        /// <summary>
        ///     Value representing a NoCodeWorkflows
        /// </summary>
        [EnumMember]
        NoCodeWorkflows = 117,

        /// <summary>
        ///     Value representing a workflow process
        /// </summary>
        [EnumMember]
        WorkflowProcess = 118,

        /// <summary>
        ///     Value representing a webpage library
        /// </summary>
        [EnumMember]
        WebpageLibrary = 119,

        /// <summary>
        ///     Value representing a custom grid
        /// </summary>
        [EnumMember]
        CustomGrid = 120,

        /// <summary>
        ///     Value representing a data connection library
        /// </summary>
        [EnumMember]
        DataConnectionLibrary = 130,

        /// <summary>
        ///     Value representing a workflow history
        /// </summary>
        [EnumMember]
        WorkflowHistory = 140,

        /// <summary>
        ///     Value representing a gantt tasks
        /// </summary>
        [EnumMember]
        GanttTasks = 150,

        /// <summary>
        ///     Value representing a meetings
        /// </summary>
        [EnumMember]
        Meetings = 200,

        /// <summary>
        ///     Value representing an agenda
        /// </summary>
        [EnumMember]
        Agenda = 201,

        /// <summary>
        ///     Value representing a meeting user
        /// </summary>
        [EnumMember]
        MeetingUser = 202,

        /// <summary>
        ///     Value representing a decision
        /// </summary>
        [EnumMember]
        Decision = 204,

        /// <summary>
        ///     Value representing a meeting objective
        /// </summary>
        [EnumMember]
        MeetingObjective = 207,

        /// <summary>
        ///     Value representing a text box
        /// </summary>
        [EnumMember]
        TextBox = 210,

        /// <summary>
        ///     Value representing a things to bring
        /// </summary>
        [EnumMember]
        ThingsToBring = 211,

        /// <summary>
        ///     Value representing a homepage library
        /// </summary>
        [EnumMember]
        HomepageLibrary = 212,

        /// <summary>
        ///     Value representing a posts
        /// </summary>
        [EnumMember]
        Posts = 301,

        /// <summary>
        ///     Value representing a comments
        /// </summary>
        [EnumMember]
        Comments = 302,

        /// <summary>
        ///     Value representing a categories
        /// </summary>
        [EnumMember]
        Categories = 303,

        /// <summary>
        ///     Value representing an issue tracking
        /// </summary>
        [EnumMember]
        IssueTracking = 1100,

        /// <summary>
        ///     Value representing an admin tasks
        /// </summary>
        [EnumMember]
        AdminTasks = 1200
    }
}
