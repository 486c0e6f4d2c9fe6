/*
 * Runs ProjectCommonRepository against RecordingDatabase, which answers each command with a
 * DataTable picked by matching its SQL text. The tests check how ACCESS_TOKEN permissions decide a
 * project's read-only flag, who may save over it, and who may open its folder. SavedProject
 * records the token rows a real save inserts and adds tokens for further users. It then returns a
 * responder that works out each user's permissions from those tokens for each query. The matchers
 * depend on substrings of the repository's SQL, so changing that SQL needs them changed too.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// The capture projects a user sees, and whether a project is read-only for them, as the
    /// project repository works it out from the access tokens (ACCESS_TOKEN.PERMISSION_TYPE).
    /// </summary>
    public class ProjectAccessTests
    {
        [Fact]
        public void AProjectTheUserHoldsFullControlOfIsWritable()
        {
            // DBNull.Value fills the nullable columns of the project row.
            object n = DBNull.Value;
            // The project list finds a token that lists the project; the user's own token on it is full control.
            var project = RecordingDatabase.Row(new byte[16], 1.0m, "Invoices", "", (short)0, new byte[16], (short)0, DateTime.Now, new byte[16], n, n, n, n, n, n, (short)PermissionType.List);
            ProjectInfoCollection projects;
            // The list query only grants List, but the user's own permission query answers
            // FullControl. Every other command gets an empty table.
            using (new RecordingDatabase
            {
                Rows = command => command.CommandText.Contains("AS MAX_PERMISSION") ? project
                    : command.CommandText.Contains("SELECT PERMISSION_TYPE") ? RecordingDatabase.Row((short)PermissionType.FullControl) : new DataTable(),
            })
            {
                projects = new ProjectCommonRepository().GetProjectInformationCollection(new ResourceIdentity { Id = "0123456789ABCDEF0123456789ABCDEF" }, false);
            }

            // The project comes out writable, so the user's own FullControl decides, not the List
            // on the list row.
            Assert.False(projects.Cast<ProjectInfo>().Single().IsReadOnly);
        }

        [Fact]
        public void AProjectSavedWithItsDefaultTokenIsSavedOverByWhoMayWriteIt()
        {
            string member = new string('1', 32), fullControl = new string('2', 32), readOnly = new string('3', 32);
            var repository = new ProjectCommonRepository();
            string projectId;
            // The save runs on its own recording database inside SavedProject. The returned
            // responder then answers from the tokens that save produced.
            var rows = SavedProject(repository, member, fullControl, readOnly, out projectId);
            using (new RecordingDatabase { Rows = rows, Changed = Changed })
            {
                var user = new ResourceIdentity { Id = member };
                Assert.False(repository.GetProjectInformationCollection(user, false).Cast<ProjectInfo>().Single().IsReadOnly);
                Assert.False(repository.GetProjectInformation(user, new ProjectIdentity { Id = projectId, Version = 1.0 }).IsReadOnly);
                // The member who saved the project and the full-control user may both save over
                // it.
                repository.SaveProject(user, Project(projectId), CaptureItemStatus.Modeling);
                repository.SaveProject(new ResourceIdentity { Id = fullControl }, Project(projectId), CaptureItemStatus.Modeling);
                // The thrown UserException wraps another UserException, and the inner one carries
                // the error code.
                var refused = Assert.Throws<UserException>(() => repository.SaveProject(new ResourceIdentity { Id = readOnly }, Project(projectId), CaptureItemStatus.Modeling));
                Assert.Equal(ErrorCode.NoEditAccesToProject, ((UserException)refused.InnerException).ErrorCode);
            }
        }

        [Fact]
        public void AProjectSavedWithItsDefaultTokenIsListedAndOpenedReadOnlyToWhoMayNotWriteIt()
        {
            string member = new string('1', 32), fullControl = new string('2', 32), readOnly = new string('3', 32), noAccess = new string('4', 32);
            var repository = new ProjectCommonRepository();
            string projectId;
            var rows = SavedProject(repository, member, fullControl, readOnly, out projectId, noAccess);
            using (new RecordingDatabase { Rows = rows, Changed = Changed })
            {
                var project = new ProjectIdentity { Id = projectId, Version = 1.0 };
                // Read-only and no-access users still get the project in the list, flagged
                // read-only.
                Assert.True(repository.GetProjectInformationCollection(new ResourceIdentity { Id = readOnly }, false).Cast<ProjectInfo>().Single().IsReadOnly);
                Assert.True(repository.GetProjectInformationCollection(new ResourceIdentity { Id = noAccess }, false).Cast<ProjectInfo>().Single().IsReadOnly);
                Assert.True(repository.GetProjectInformation(new ResourceIdentity { Id = noAccess }, project).IsReadOnly);
                Assert.False(repository.GetProjectInformationCollection(new ResourceIdentity { Id = fullControl }, false).Cast<ProjectInfo>().Single().IsReadOnly);
                Assert.False(repository.GetProjectInformation(new ResourceIdentity { Id = fullControl }, project).IsReadOnly);
            }
        }

        /// <summary>An identity without a resource id may not open a stored project's folder.</summary>
        [Fact]
        public void AnIdentityWithoutItsIdMayNotOpenAProjectFolder()
        {
            // Only the query containing "ID = @Id" answers, with version 1.0, so the project
            // exists. Ownership is then checked against an identity with no id.
            using (new RecordingDatabase { Rows = command => command.CommandText.Contains("ID = @Id") ? RecordingDatabase.Row(1.0m) : new DataTable() })
            {
                var refused = Assert.Throws<UserException>(() => new ProjectCommonRepository().GetProjectFolderZip(new ResourceIdentity(), new ProjectIdentity { Id = new string('5', 32), Version = 1.0 }));
                Assert.Equal(ErrorCode.E_CAPTURE_OBJECT_NOT_OWNED, refused.ErrorCode);
            }
        }

        // A project version is written to CAPTURE_OBJECT and CAPTURE_PROJECT in one command.
        static readonly Func<DbCommand, int> Changed = command => command.CommandText.Contains("CAPTURE_PROJECT") ? 2 : 1;

        /// <summary>
        /// Builds a project definition whose ProjectFile is an empty gzip archive.
        /// </summary>
        static ProjectDefinition Project(string id)
        {
            var zip = new MemoryStream();
            // Disposing the GZipStream writes the gzip header and trailer into zip. ToArray still
            // works after a MemoryStream is closed.
            using (new GZipStream(zip, CompressionMode.Compress)) { }
            // SavedProject passes a null id for a new project and then reads the id the save
            // assigns.
            return new ProjectDefinition { ProjectFile = zip.ToArray(), Info = { Identity = { Id = id, Name = "Invoices" }, ProjectType = ProjectType.ClassificationGroup, Category = { Id = new string('C', 32) } } };
        }

        /// <summary>
        /// Saves a new project as the member on the recording database, with the token the save gives it, adds a
        /// full-control, a read-only and (if named) a no-access user's tokens of its access type, and gives back the rows the database then answers.
        /// </summary>
        static Func<DbCommand, DataTable> SavedProject(ProjectCommonRepository repository, string member, string fullControl, string readOnly, out string projectId, string noAccess = null)
        {
            // The group id that the responder below treats every user as a member of.
            const string Everyone = "7DF43CCDF24611D2804B00104B71BD15";
            // Parameters are found by name ignoring case, and Single throws if the command lacks
            // the parameter.
            Func<DbCommand, string, object> parameter = (command, name) => command.Parameters.Cast<DbParameter>().Single(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)).Value;
            // Turns a byte array into upper-case hex without dashes. For example, bytes 0x1A, 0x2B
            // become "1A-2B" and then "1A2B", the 32-digit form the ids here use.
            Func<object, string> hex = id => BitConverter.ToString((byte[])id).Replace("-", "");

            // ACCESS_TOKEN: the token the project is saved with, and a full-control, a read-only and a no-access user's of its access type.
            List<Tuple<short, string, short>> tokens;
            // A separate recording database used only to capture the commands the save issues.
            using (var database = new RecordingDatabase { Changed = Changed })
            {
                var saved = Project(null);
                repository.SaveProject(new ResourceIdentity { Id = member }, saved, CaptureItemStatus.Modeling);
                projectId = saved.Identity.Id;
                // Each token is kept as (access type, resource id in hex, permission type), read
                // from the INSERT's parameters.
                tokens = database.Commands.Where(c => c.CommandText.Contains("INSERT INTO ACCESS_TOKEN")).Select(c => Tuple.Create(Convert.ToInt16(parameter(c, "@AccessType")), hex(parameter(c, "@ResourceId")), Convert.ToInt16(parameter(c, "@PermissionType")))).ToList();
            }

            // Single requires the save to have inserted exactly one token. The added users' tokens
            // take its access type so that queries for that type find them.
            short accessType = tokens.Single().Item1;
            tokens.Add(Tuple.Create(accessType, fullControl, (short)PermissionType.FullControl));
            tokens.Add(Tuple.Create(accessType, readOnly, (short)PermissionType.ReadOnly));
            // When no no-access user is named, this tuple has a null id, which never equals a hex
            // string and so never matches.
            tokens.Add(Tuple.Create(accessType, noAccess, (short)PermissionType.NoAccess));
            // Every user is a member of Everyone; the highest permission of the user's and the group's tokens of the asked access type.
            Func<DbCommand, bool, bool, object> held = (command, own, group) =>
            {
                // Keeps the tokens of the asked access type that belong to the asking user (own),
                // to Everyone (group), or to either. For the read-only user asking with both, that
                // is the ReadOnly token plus any Everyone token.
                var permissions = tokens.Where(t => t.Item1 == Convert.ToInt16(parameter(command, "@AccessType")) && ((own && t.Item2 == hex(parameter(command, "@ResourceId"))) || (group && t.Item2 == Everyone))).Select(t => t.Item3).ToList();
                // With no matching token it answers DBNull, as SQL MAX over no rows gives NULL;
                // otherwise it answers the highest value.
                return permissions.Count == 0 ? (object)DBNull.Value : permissions.Max();
            };
            object n = DBNull.Value;
            // An out parameter cannot be used inside a lambda, so the id is copied to a local
            // first.
            string id = projectId;
            // The conditions are tried in order and the first substring that matches picks the
            // answer. The own-permission query gives an empty table when the user has no token of
            // its own. The group query returns only the Everyone permission. Every unmatched
            // command gets an empty table.
            return command =>
                command.CommandText.Contains("O.OBJECT_TYPE <> @CaptureFolderType") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(id), 1.0m, "Invoices", "", (short)0, new byte[16], (short)CaptureObjectType.ClassificationGroup, DateTime.Now, new byte[16], n, n, n, n, n, n, held(command, true, true))
                : command.CommandText.Contains("AS MAX_PERMISSION") ? RecordingDatabase.Row(1.0m, "Invoices", "", (short)0, new byte[16], (short)CaptureObjectType.ClassificationGroup, DateTime.Now, new byte[16], n, n, n, n, n, n, held(command, true, true))
                : command.CommandText.Contains("CAPTURE_OBJECT G1") ? RecordingDatabase.Row(1.0m, (short)CaptureItemStatus.Modeling, n, n, (short)CaptureObjectType.ClassificationGroup, "Invoices")
                : command.CommandText.Contains("SELECT DISTINCT(CO.[VERSION])") ? RecordingDatabase.Row(1.0m)
                : command.CommandText.Contains("C1.ID = @ClsGroupId") ? RecordingDatabase.Row("Invoices", (short)CaptureItemStatus.Modeling, (short)CaptureObjectType.ClassificationGroup, new byte[16], DateTime.Now, new byte[16], n, n, 1.0m, "", n, n, n, n, n, n)
                : command.CommandText.Contains("SELECT PERMISSION_TYPE") ? (held(command, true, false) is short own ? RecordingDatabase.Row(own) : new DataTable())
                : command.CommandText.Contains("SELECT MAX(PERMISSION_TYPE)") ? RecordingDatabase.Row(held(command, false, true))
                : new DataTable();
        }
    }
}
