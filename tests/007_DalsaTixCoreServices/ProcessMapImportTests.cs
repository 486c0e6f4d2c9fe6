/*
 * Reads a process export for the names of the maps it holds, through
 * ProcessService.GetMapContents. The caller's session is validated by a stubbed user repository,
 * and a recording database answers only the database version query.
 */
using System;
using System.Data;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>007's reading of a process export, which 025's ProcessReader validates against mapschema.xsd beside the library.</summary>
    [Collection("Repositories")]
    public sealed class ProcessMapImportTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30486";

        public ProcessMapImportTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
        }

        /// <summary>
        /// Clears the stubbed repositories, so the next test in the collection starts with none
        /// registered.
        /// </summary>
        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void AProcessExportIsReadForTheMapsItHolds()
        {
            // Laid out as 025's ProcessesImporterExporter.ConvertToXml writes an export: the root's database version and
            // parent map, the process's processmap (procdata, variables, nodes) and the export's other sections.
            const string export = "<processmaps xmlns:dt=\"urn:schemas-microsoft-com:datatypes\" dbversion=\"8.1.0.0\" parentprocessmapversion=\"1.000000\" parentprocessmapid=\"5A5B5C5D5E5F60616263646566676886\">" +
                "<processmap><procdata><mapid>5A5B5C5D5E5F60616263646566676886</mapid><mapname>Flow</mapname><mapauthor>Ann</mapauthor><serverid>S</serverid></procdata>" +
                "<variableslist><variable><varid dt:dt=\"string\">APPROVED</varid></variable></variableslist><roleslist /><nodeslist><node><nodeid>1</nodeid><nodetype>0</nodetype></node></nodeslist></processmap>" +
                "<serverVariables /><categories><category><categoryid>0</categoryid></category></categories></processmaps>";

            // Declared outside the using block, so the assertion runs after the recording database
            // is disposed.
            string[] maps;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.0") : new DataTable() })
            {
                // One export string goes in and one name comes out: Flow, the mapname in the
                // export's procdata.
                maps = new ProcessService().GetMapContents(Session, new[] { export });
            }

            Assert.Equal(new[] { "Flow" }, maps);
        }
    }
}
