// Stand-in for the TaldeRo platform (its server and SDK are not here): TaldeRo destinations, scan
// activities, sessions, forms and the TaldeRo scan job calls fail with TaldeRoException.
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;

namespace Galtarix.DORDALIX.Destinations.TaldeRo
{
    public class TaldeRoException : System.Exception
    {
        public TaldeRoException()
        {
        }

        public TaldeRoException(string message)
            : base(message)
        {
        }

        public int ErrorCode { get; set; }
        public string ErrorKey { get; set; }

        /// <summary>
        /// The error of every call that needs the TaldeRo platform, which is not here.
        /// </summary>
        internal static TaldeRoException Unavailable()
        {
            return new TaldeRoException("The TaldeRo platform is not available.") { ErrorKey = "TaldeRoUnavailable" };
        }
    }

    /// <summary>
    /// Stand-in for the TaldeRo platform destination (its categories and shortcuts live on a
    /// TaldeRo server reached through its SDK, which is not here): every lookup fails with
    /// TaldeRoException.
    /// </summary>
    public class TaldeRoDestination
    {
        public TaldeRoDestination(DordalixDestinationContext context)
        {
            Context = context;
        }

        public DordalixDestinationContext Context { get; private set; }

        public IEnumerable<Shortcut> GetShortcutsForUserOrderByName(IEnumerable<string> categoryPath)
        {
            throw TaldeRoException.Unavailable();
        }

        public IEnumerable<Shortcut> GetShortcutsOrderByName(bool forUser, IList<string> forms, IEnumerable<string> categoryPath)
        {
            throw TaldeRoException.Unavailable();
        }

        public IEnumerable<Category> GetCategoriesForUserOrderByName(IEnumerable<string> categoryPath)
        {
            throw TaldeRoException.Unavailable();
        }

        public IEnumerable<Category> GetCategoriesOrderByName(bool forUser, IEnumerable<string> categoryPath)
        {
            throw TaldeRoException.Unavailable();
        }

        public IEnumerable<Category> GetCategoriesByName(IEnumerable<string> categoryNames)
        {
            throw TaldeRoException.Unavailable();
        }

        public IEnumerable<Category> GetCategoriesById(IEnumerable<string> categoryIds)
        {
            throw TaldeRoException.Unavailable();
        }

        public Category GetCategoryByPath(string pathToCategory)
        {
            throw TaldeRoException.Unavailable();
        }
    }

    /// <summary>
    /// Stand-in for the TaldeRo scan-activity destination (scan activities of TaldeRo processes):
    /// without the TaldeRo platform no device takes part and every lookup fails with
    /// TaldeRoException.
    /// </summary>
    public class TaldeRoScanActivityDestination
    {
        public TaldeRoScanActivityDestination(DordalixDestinationContext context)
        {
            Context = context;
        }

        public DordalixDestinationContext Context { get; private set; }

        public IEnumerable<Shortcut> GetShortcutsForUserOrderByName(ClientDevice device)
        {
            throw TaldeRoException.Unavailable();
        }

        public static bool IsValidManufacturer(ClientDevice device)
        {
            return false;
        }

        public static bool IsValidManufacturer(Device device)
        {
            return false;
        }

        public static string BuildGlobalIdString(ClientButton button)
        {
            throw TaldeRoException.Unavailable();
        }

        public static string GetActivityNameFromFormVersion(string formVersion)
        {
            throw TaldeRoException.Unavailable();
        }

        public static string GetNodeIdFromFormVersion(string formVersion)
        {
            throw TaldeRoException.Unavailable();
        }

        public static int GetEmbeddedProcessCountFromFormVersion(string formVersion)
        {
            throw TaldeRoException.Unavailable();
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.WCF.Administrative
{
    using System.Collections.Generic;
    using Galtarix.DORDALIX.Destinations.TaldeRo;

    /// <summary>
    /// Stand-in for the calls to the TaldeRo platform (sessions, forms, scan activities): there is
    /// no TaldeRo server here, so every call fails with TaldeRoException. The result types carry
    /// only the members the callers read.
    /// </summary>
    public static class TaldeRoServiceHelper
    {
        public class Session
        {
            public string SessionId { get; set; }
        }

        public class Identity
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        public class Form
        {
            public Identity FormIdentity { get; set; }
        }

        public class VariableType
        {
            public int Value { get; set; }
        }

        public class Variable
        {
            public string Id { get; set; }
            public object Value { get; set; }
            public VariableType VariableType { get; set; }
        }

        public class Variables
        {
            public List<Variable> InputVariables { get; set; }
            public List<Variable> OutputVariables { get; set; }
        }

        public class ActivityIdentity
        {
            public int EmbeddedProcessCount { get; set; }
            public string NodeId { get; set; }
        }

        public class Activity
        {
            public Variables InputOutputVariables { get; set; }
            public Identity Process { get; set; }
            public ActivityIdentity Identity { get; set; }
        }

        public static IEnumerable<Form> GetAllForms(string sessionId)
        {
            throw TaldeRoException.Unavailable();
        }

        public static Session GetSession(string userId)
        {
            throw TaldeRoException.Unavailable();
        }

        public static Activity TakeActivity(string sessionId, string buttonId, string activityName, string nodeId, int embeddedProcessCount)
        {
            throw TaldeRoException.Unavailable();
        }

        public static string GetFolderTypeID(string variableId, Identity process, string sessionId)
        {
            throw TaldeRoException.Unavailable();
        }

        public static string GetDocumentTypeID(string variableId, Identity process, string sessionId)
        {
            throw TaldeRoException.Unavailable();
        }

        public static void CheckErrorConditions(string targetFolderId, string targetDocumentId, string targetFolderTypeId, string targetDocumentTypeId,
            string sessionId, string buttonId, string embeddedNodeId)
        {
            throw TaldeRoException.Unavailable();
        }

        public static string GetEventName(string sessionId, string buttonId, int embeddedProcessCount, string nodeId)
        {
            throw TaldeRoException.Unavailable();
        }
    }
}

namespace Galtarix.DORDALIX.Services.Implementation
{
    using System.Collections.Generic;
    using Galtarix.DORDALIX.DataModel.Common.Document;
    using Galtarix.DORDALIX.DataModel.WCF.Legacy;
    using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
    using Galtarix.DORDALIX.Destinations.TaldeRo;

    /// <summary>
    /// Stand-in for the scan job service of the TaldeRo platform (pages kept in the TaldeRo data
    /// store, jobs ended on the TaldeRo server): without the platform its own calls fail with
    /// TaldeRoException; the rest is the scan job service.
    /// </summary>
    public class TaldeRoScanJobService : ScanJobService
    {
        public ScanPageResponse ScanPage(ScanPageRequest request, PageCollection pageCollection, string storedImageId, long storedImageSize)
        {
            throw TaldeRoException.Unavailable();
        }

        public static void TerminateJob(IEnumerable<JavaIndexField> indexFields)
        {
            throw TaldeRoException.Unavailable();
        }

        public static void SendEmailNotification(string userId, string reason, IEnumerable<JavaIndexField> indexFields)
        {
            throw TaldeRoException.Unavailable();
        }
    }
}
