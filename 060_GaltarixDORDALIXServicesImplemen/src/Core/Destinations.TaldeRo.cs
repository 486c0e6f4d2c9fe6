// The TaldeRo platform as the device services use it: what asks the platform (sessions, forms,
// categories, scan activities, jobs, e-mail) goes through its SDK (084's clients over 028's
// contracts) to the SDK services at the configured SdkServicesLocation; the form versions and
// button IDs of scan activities are read and built here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Email;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Services.Rest.SharedLogic;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.WCF.Legacy;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using TaldeRo.Sdk;
using CategoryFilter = Agility.Sdk.Model.Categories.CategoryFilter;
using CategoryIdentity = Agility.Sdk.Model.Categories.CategoryIdentity;
using CategoryLevel = DalsaTix.Core.Model.Enumerations.CategoryLevel;

namespace Galtarix.DORDALIX.Destinations.TaldeRo
{
    /// <summary>
    /// An error condition of the TaldeRo platform, with the key of its message.
    /// </summary>
    public class TaldeRoException : DORDALIXBaseException
    {
        public TaldeRoException(string message)
            : base(message)
        {
        }

        public string ErrorKey { get; set; }
    }

    /// <summary>
    /// The TaldeRo platform destination: its shortcuts are the forms of the platform and its
    /// categories the platform's categories (IDs as GUIDs in "N" form), seen in a session of the
    /// context's user.
    /// </summary>
    public class TaldeRoDestination
    {
        public TaldeRoDestination(DordalixDestinationContext context)
        {
            Context = context;
        }

        public DordalixDestinationContext Context { get; private set; }

        private string SessionId
        {
            get { return TaldeRoServiceHelper.GetSession(Context.UserID).SessionId; }
        }

        private static CategoryIdentity LastCategory(IEnumerable<string> categoryPath)
        {
            var id = categoryPath == null ? null : categoryPath.LastOrDefault();
            return id == null ? null : new CategoryIdentity { Id = id };
        }

        public IEnumerable<Shortcut> GetShortcutsForUserOrderByName(IEnumerable<string> categoryPath)
        {
            return GetShortcutsOrderByName(true, null, categoryPath);
        }

        /// <summary>
        /// The forms of the category the path ends in (all forms without a path), only those of
        /// the given form IDs when there are any; for a user, only the forms the user may run.
        /// </summary>
        public IEnumerable<Shortcut> GetShortcutsOrderByName(bool forUser, IList<string> forms, IEnumerable<string> categoryPath)
        {
            var session = TaldeRoServiceHelper.GetSession(Context.UserID);
            var filter = new FormFilter { CategoryIdentity = LastCategory(categoryPath), ApplyRuntimeSecurity = forUser, ResourceIdentity = new ResourceIdentity { Id = forUser ? session.ResourceId : DalsaTix.Core.Model.GlobalSettings.SystemResourceId } };
            return new FormService().GetForms(session.SessionId, filter)
                .Where(f => forms == null || forms.Count == 0 || forms.Contains(f.FormIdentity.Id, StringComparer.OrdinalIgnoreCase))
                .Select(f => new Shortcut { GlobalID = new Guid(f.FormIdentity.Id), Name = f.FormIdentity.Name, DisplayName = f.FormIdentity.Name })
                .OrderBy(s => s.Name).ToList();
        }

        public IEnumerable<Category> GetCategoriesForUserOrderByName(IEnumerable<string> categoryPath)
        {
            return GetCategoriesOrderByName(true, categoryPath);
        }

        /// <summary>
        /// The categories under the one the path ends in (the top categories without a path); for
        /// a user, only those the user may see.
        /// </summary>
        public IEnumerable<Category> GetCategoriesOrderByName(bool forUser, IEnumerable<string> categoryPath)
        {
            var parent = LastCategory(categoryPath);
            return GetCategories(new CategoryFilter { CategoryLevel = (short)(parent == null ? CategoryLevel.Root : CategoryLevel.Child), ParentCategory = parent, CheckAccess = forUser }).OrderBy(c => c.DisplayName).ToList();
        }

        public IEnumerable<Category> GetCategoriesByName(IEnumerable<string> categoryNames)
        {
            return GetCategories(new CategoryFilter()).Where(c => categoryNames.Contains(c.DisplayName)).ToList();
        }

        public IEnumerable<Category> GetCategoriesById(IEnumerable<string> categoryIds)
        {
            var service = new CategoryService();
            var sessionId = SessionId;
            return categoryIds.Select(id => service.GetCategory(sessionId, new CategoryIdentity { Id = id }))
                .Select(c => ToCategory(c.Identity)).ToList();
        }

        /// <summary>
        /// The category of a path of names from the top ("Finance/Invoices"), or null when a
        /// name on the way is not there.
        /// </summary>
        public Category GetCategoryByPath(string pathToCategory)
        {
            Category category = null;
            foreach (var name in pathToCategory.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parent = category == null ? null : new[] { category.GlobalID.ToString("N") };
                category = GetCategoriesOrderByName(false, parent).FirstOrDefault(c => c.DisplayName == name);
                if (category == null)
                {
                    return null;
                }
            }

            return category;
        }

        private IEnumerable<Category> GetCategories(CategoryFilter filter)
        {
            return new CategoryService().GetCategories(SessionId, filter).Select(c => ToCategory(c.Identity));
        }

        private static Category ToCategory(CategoryIdentity identity)
        {
            return new Category { GlobalID = new Guid(identity.Id), DisplayName = identity.Name };
        }
    }

    /// <summary>
    /// The scan activities of TaldeRo processes that wait for the user at a device. The form
    /// version of a scan-activity button is "embedded process count:node ID:activity name" (the
    /// name may hold ':'); its button ID is the job ID.
    /// </summary>
    public class TaldeRoScanActivityDestination
    {
        public TaldeRoScanActivityDestination(DordalixDestinationContext context)
        {
            Context = context;
        }

        public DordalixDestinationContext Context { get; private set; }

        /// <summary>
        /// The scan activities of the user's work queue that are meant for devices, at most as
        /// many as the setting shows, by name; none on a device that takes no part in them.
        /// </summary>
        public IEnumerable<Shortcut> GetShortcutsForUserOrderByName(ClientDevice device)
        {
            if (!IsValidManufacturer(device))
            {
                return new List<Shortcut>();
            }

            var filter = new JobActivityFilter
            {
                MaxActivitiesCount = SettingsManager.Instance.DordalixSystem.ScanActivityShortcutsToDisplay,
                UseCombinedWorkQueue = true,
                MFPFilterCriteria = 1,
            };
            var sessionId = TaldeRoServiceHelper.GetSession(Context.UserID).SessionId;
            return new ActivityService().GetWorkQueue(sessionId, filter).JobActivitySummaryCollection
                .Select(a => new Shortcut { GlobalID = new Guid(a.JobId), Name = a.NodeName, DisplayName = a.NodeName })
                .OrderBy(s => s.Name).ToList();
        }

        /// <summary>
        /// Whether the device takes part in scan activities: its vendor is one of the allowed
        /// devices of the settings, or its model starts with one.
        /// </summary>
        public static bool IsValidManufacturer(ClientDevice device)
        {
            return device != null && SettingsManager.Instance.DordalixSystem.ScanActivityAllowedDevices.Split(',').Any(allowed =>
                string.Equals(device.DeviceVendor, allowed, StringComparison.OrdinalIgnoreCase) ||
                (device.DeviceModel != null && device.DeviceModel.StartsWith(allowed, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The ID of a scan-activity button on a device: the ID of its job activity
        /// ("job-embedded process count-node"), as one job can wait at several activities.
        /// </summary>
        public static string BuildGlobalIdString(ClientButton button)
        {
            return JobActivityHelper.BuildJobActivityId(new JobActivityIdentity
            {
                JobId = button.ButtonID,
                EmbeddedProcessCount = (short)GetEmbeddedProcessCountFromFormVersion(button.FormVersion),
                NodeId = short.Parse(GetNodeIdFromFormVersion(button.FormVersion), CultureInfo.InvariantCulture),
            });
        }

        private static string[] FormVersionParts(string formVersion)
        {
            var parts = formVersion.Split(new[] { ':' }, 3);
            if (parts.Length != 3)
            {
                throw new TaldeRoException("Not the form version of a scan activity: " + formVersion) { ErrorKey = "CsfScanSettingError" };
            }

            return parts;
        }

        public static string GetActivityNameFromFormVersion(string formVersion)
        {
            return FormVersionParts(formVersion)[2];
        }

        public static string GetNodeIdFromFormVersion(string formVersion)
        {
            return FormVersionParts(formVersion)[1];
        }

        public static int GetEmbeddedProcessCountFromFormVersion(string formVersion)
        {
            return int.Parse(FormVersionParts(formVersion)[0], CultureInfo.InvariantCulture);
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.WCF.Administrative
{
    /// <summary>
    /// The calls of the device services to the TaldeRo platform, through its SDK: the answers are
    /// the platform's.
    /// </summary>
    public static class TaldeRoServiceHelper
    {
        /// <summary>
        /// The forms of the platform in a session (all of them, as the system resource sees them).
        /// </summary>
        public static IEnumerable<FormSummary2> GetAllForms(string sessionId)
        {
            return new FormService().GetForms(sessionId, new FormFilter { ResourceIdentity = new ResourceIdentity { Id = DalsaTix.Core.Model.GlobalSettings.SystemResourceId } });
        }

        /// <summary>
        /// A session of the platform for a user (a user of the platform, not of Windows).
        /// </summary>
        public static Session GetSession(string userId)
        {
            return new UserService().GetSession(new UserIdentity2 { UserId = userId });
        }

        /// <summary>
        /// Takes the scan activity of a job (the button ID) for the session's user.
        /// </summary>
        public static JobActivity TakeActivity(string sessionId, string buttonId, string activityName, string nodeId, int embeddedProcessCount)
        {
            return new ActivityService().TakeActivity(sessionId, new JobActivityIdentity
            {
                JobId = buttonId,
                ActivityName = activityName,
                NodeId = short.Parse(nodeId, CultureInfo.InvariantCulture),
                EmbeddedProcessCount = (short)embeddedProcessCount,
            });
        }

        private static object VariableValue(string variableId, ProcessIdentity process, string sessionId)
        {
            var variable = new ProcessService().GetProcessVariables(sessionId, process).FirstOrDefault(v => v.Identity != null && v.Identity.Id == variableId);
            return variable == null ? null : variable.Value;
        }

        /// <summary>
        /// The folder type of a folder variable of the process, or null.
        /// </summary>
        public static string GetFolderTypeID(string variableId, ProcessIdentity process, string sessionId)
        {
            var value = VariableValue(variableId, process, sessionId) as FolderVariableValue;
            return value == null ? null : value.FolderType;
        }

        /// <summary>
        /// The document type of a document variable of the process, or null.
        /// </summary>
        public static string GetDocumentTypeID(string variableId, ProcessIdentity process, string sessionId)
        {
            var value = VariableValue(variableId, process, sessionId) as DocumentVariableValue;
            return value == null ? null : value.DocumentType;
        }

        /// <summary>
        /// A scan activity must give the scan a place: a folder or document to add it to, or the
        /// type of a new one. Without any, the activity taken is given back to the platform and
        /// the scan is refused. The activity is the button's job at "embedded process count:node".
        /// </summary>
        public static void CheckErrorConditions(string targetFolderId, string targetDocumentId, string targetFolderTypeId, string targetDocumentTypeId,
            string sessionId, string buttonId, string embeddedNodeId)
        {
            if (new[] { targetFolderId, targetDocumentId, targetFolderTypeId, targetDocumentTypeId }.All(string.IsNullOrEmpty))
            {
                var countAndNode = embeddedNodeId.Split(':');
                new ActivityService().CancelActivity(sessionId, new JobActivityIdentity
                {
                    JobId = buttonId,
                    EmbeddedProcessCount = short.Parse(countAndNode[0], CultureInfo.InvariantCulture),
                    NodeId = short.Parse(countAndNode[1], CultureInfo.InvariantCulture),
                });
                throw new TaldeRoException(ScanErrors.CsfScanSettingError) { ErrorKey = "CsfScanSettingError" };
            }
        }

        /// <summary>
        /// The event the device reports after the scan: the ID of the job activity
        /// ("job-embedded process count-node"), by which the job is found again.
        /// </summary>
        public static string GetEventName(string sessionId, string buttonId, short embeddedProcessCount, short nodeId)
        {
            return JobActivityHelper.BuildJobActivityId(new JobActivityIdentity { JobId = buttonId, EmbeddedProcessCount = embeddedProcessCount, NodeId = nodeId });
        }
    }
}

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// The scan job service on the TaldeRo platform: a scan that a device gives up ends the job of
    /// its scan activity on the platform, and the user is told by e-mail.
    /// </summary>
    public class TaldeRoScanJobService : ScanJobService
    {
        /// <summary>
        /// Adds a page whose image is already stored (the ID of the stored image; the page keeps
        /// no size).
        /// </summary>
        public ScanPageResponse ScanPage(ScanPageRequest request, PageCollection pageCollection, string storedImageId, long storedImageSize)
        {
            return ScanPage(request, pageCollection, storedImageId, string.Empty);
        }

        /// <summary>
        /// Terminates the job of the scan activity the index fields come from (its after-scan
        /// event names the job activity); other scans have no job to end.
        /// </summary>
        public static void TerminateJob(IEnumerable<JavaIndexField> indexFields)
        {
            var afterScanEvent = indexFields == null ? null : indexFields.FirstOrDefault(f => f.Name == "AfterScanEvent");
            if (afterScanEvent != null)
            {
                var activity = JobActivityHelper.GetJobActivityIdentity(afterScanEvent.Value);
                new JobService().TerminateJob(TaldeRoServiceHelper.GetSession(DordalixSession.CurrentUserId).SessionId, new JobIdentity { Id = activity.JobId });
            }
        }

        /// <summary>
        /// Tells the user by e-mail (the address the platform has for the user) that the scan was
        /// given up, and why.
        /// </summary>
        public static void SendEmailNotification(string userId, string reason, IEnumerable<JavaIndexField> indexFields)
        {
            var session = TaldeRoServiceHelper.GetSession(userId);
            var address = new ResourceService().GetResourceEmailAddress(session.SessionId, new ResourceIdentity { Id = session.ResourceId });
            var email = new EmailInfo
            {
                Subject = ScanErrors.CsfScanFailure,
                Body = ScanErrors.CsfReason + ": " + reason + "\r\n" + ScanErrors.CsfFailure,
            };
            email.ToField.Add(new Recipient { EmailTarget = address });
            new ServerService().SendEmail(session.SessionId, email, null);
        }
    }
}
