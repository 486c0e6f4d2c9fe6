/*
 * Enumerates the event categories an integration site can expose, in numeric ranges: 0 to 4 for
 * list templates and the properties menu, 100 to 150 for list template types, 1100 to 1210 for
 * tracking and administrator lists, and 10001 to 10006 for TRIM RM records. As a data contract
 * with every member marked, it is serialized by member name, so renaming a member breaks existing
 * callers just as renumbering breaks stored values.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EventCategoryType
    {
        // *** Do NOT change these numeric values ***

        // List Templates
        [EnumMember]
        Libraries = 0,
        [EnumMember]
        Communications = 1,
        [EnumMember]
        Tracking = 2,
        [EnumMember]
        CustomLists = 3,

        // List Template Types
        [EnumMember]
        DocumentLibraries = 101,
        [EnumMember]
        FormLibraries = 115,
        [EnumMember]
        WikiPageLibraries = 119,
        [EnumMember]
        PictureLibraries = 109,

        [EnumMember]
        Announcements = 104,
        [EnumMember]
        Contacts = 105, 
        [EnumMember]
        DiscussionBoard = 108, 
        [EnumMember]
        Links = 103, 
        [EnumMember]
        Calendar = 106, 
        [EnumMember]
        Tasks = 107,

        [EnumMember]
        ProjectTasks = 150,

        [EnumMember]
        IssueTracking = 1100,
        /// <summary>
        /// Members are not in numeric order; Survey (102) follows IssueTracking (1100), so find
        /// members by value, not by position.
        /// </summary>
        [EnumMember]
        Survey = 102, 

        // List Administrator Tasks
        [EnumMember]
        AdministratorTasks = 1200,
        [EnumMember]
        DistributionGroups = 1210,

        [EnumMember]
        CustomList = 100,
        [EnumMember]
        CustomListInDatasheetView = 120,

        // List properties menu
        [EnumMember]
        ImportSpreadsheet = 4,

        // TRIM RM Only
        [EnumMember]
        FilePlan = 10001,
        [EnumMember]
        Folder = 10002,
        [EnumMember]
        Document = 10003,
        [EnumMember]
        DocumentAttachments = 10004,
        [EnumMember]
        IndexingConstant = 10005,
        [EnumMember]
        Repository = 10006,
    }
}
