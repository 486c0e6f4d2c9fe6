/*
 * Contract for checking a capture object's state: existence by id and version, name clashes,
 * versions, access, sharing, lock owner and latest version.
 */
using System;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Common.Database;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface ICaptureObjectStatus : IDatabaseService
    {
        bool Exists(string id, double version);
        bool NameExists(ProjectIdentity groupIdentity, string categoryId, GroupType groupType);
        /// <summary>
        /// Two ways to get versions and version summaries: these plain calls, and FromDatabase
        /// calls that name the database as their source.
        /// </summary>
        VersionCollection GetVersions(ResourceIdentity resourceIdentity, string id);
        VersionSummaryCollection GetVersionSummaryCollection(ResourceIdentity resourceIdentity, string id);
        /// <summary>
        /// Returns whether access is allowed. objectExists separately reports whether the object
        /// was found, so a false result can be told apart from a missing object.
        /// </summary>
        bool IsAccessAllowed(ResourceIdentity resourceIdentity, string id, out bool objectExists);
        bool IsGroupShared(string id);
        VersionCollection GetVersionsFromDatabase(ResourceIdentity resourceIdentity, string id);
        VersionSummaryCollection GetVersionSummaryCollectionFromDatabase(ResourceIdentity resourceIdentity, string id);
        /// <summary>
        /// Reads a user guid from the given column of the current reader row.
        /// </summary>
        Guid GetUserGuid(DatabaseReader reader, int column);
        double GetLatestVersion(string id);
        (ResourceIdentity resourceIdentity, TransConfModule transConfModule) GetLockedBy(string id);
    }
}
