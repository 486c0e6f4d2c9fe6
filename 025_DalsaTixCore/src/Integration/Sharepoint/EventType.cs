namespace DalsaTix.Core.Integration.Sharepoint
{
    /// <summary>
    /// The SharePoint event categories: four root kinds (library, communication, tracking and
    /// list) and the kinds of list under each. Stored in IntegrationEventCategory.Type.
    /// </summary>
    public enum EventType : short
    {
        None = 0,
        SharePointLibrary = 1,
        SharePointCommunication = 2,
        SharePointTrackling = 3,
        SharePointList = 4,
        SharePointLibraryDocuments = 10,
        SharePointLibraryFolders = 11,
        SharePointLibraryDiscussions = 12,
        SharePointLibraryImages = 13,
        SharePointCommunicationAnnouncement = 20,
        SharePointCommunicationDiscussion = 21,
        SharePointCommunicationSharedLinks = 22,
        SharePointTracklingAlert = 30,
        SharePointTracklingContact = 31,
        SharePointTracklingEvent = 32,
        SharePointTracklingTask = 33,
        SharePointTracklingUser = 34,
        SharePointTracklingResource = 35,
        SharePointListAttachments = 40,
        SharePointListCalendar = 41,
        SharePointListCustomList = 42,
        SharePointListIssueTracking = 43,
        SharePointSurvey = 44
    }
}
