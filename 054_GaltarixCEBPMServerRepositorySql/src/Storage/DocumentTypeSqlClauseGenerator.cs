/*
 * Builds a parameterized SQL Server command that selects specific document types. A
 * caller-supplied query start gets one OR-joined condition per requested identity, and the
 * matching parameters are then bound. A requested version of 0 selects the highest released
 * version, and any other version must match exactly. Create builds the text first and the command
 * from it, then adds parameters; both loops name parameters by the same index, so they must visit
 * identities in the same order.
 */
using System.Data;
using System.Text;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class DocumentTypeSqlClauseGenerator
    {
        private DocumentTypeSqlClauseGenerator() { }

        public DatabaseAccessor DatabaseAccessor { get; private set; }
        public DatabaseCommand DatabaseCommand { get; private set; }

        public static DocumentTypeSqlClauseGenerator Create(string sqlQueryStart, string mainDBConnectionString,
                                                            DocumentTypeIdentityCollection documentTypeIdentities)
        {
            var sb = new StringBuilder(sqlQueryStart);
            var generator = new DocumentTypeSqlClauseGenerator();
            generator.AddClausesToStringBuilder(sb, documentTypeIdentities);
            generator.DatabaseAccessor = new DatabaseAccessor(mainDBConnectionString, DatabaseType.SqlServer);
            generator.DatabaseCommand = generator.DatabaseAccessor.GetSqlStringCommand(sb.ToString());
            generator.DatabaseCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
            generator.AddParametersToDatabaseCommand(documentTypeIdentities);

            return generator;
        }

        private string GetConditionForDocumentType(int index, bool getLatestReleased)
        {
            string element;
            if (getLatestReleased)
            {
                // The subquery refers to DT.ID, so the query start must alias the document type
                // table as DT.
                element = " DT.VERSION = (SELECT MAX([VERSION]) FROM CAPTURE_DOCUMENT_TYPE WHERE [ID] = DT.ID AND [STATUS] = @ReleasedStatus)";
            }
            else
            {
                element = string.Format(" DT.VERSION = @DocTypeVersion{0}", index);
            }

            // Each condition goes on a new line, and its AND is wrapped in parentheses so the OR
            // between conditions cannot bind into it.
            return string.Format("{0} ( DT.ID = @DocTypeId{1} AND {2} )", System.Environment.NewLine, index, element);
        }

        private void AddClausesToStringBuilder(StringBuilder builder,
                                               DocumentTypeIdentityCollection documentTypeIdentities)
        {
            builder.Append(" ( ");
            for (int i = 0; i < documentTypeIdentities.Count; i++)
            {
                bool getLatestReleased = Compare.VersionsAreEqual(documentTypeIdentities[i].Version, 0);
                string clause = GetConditionForDocumentType(i, getLatestReleased);

                builder.Append(clause);
                builder.Append(" OR ");
            }
            // Cutting three characters drops the last "OR " but keeps its leading space before the
            // closing parenthesis.
            builder.Length -= 3;
            builder.Append(" ) ");
        }

        private void AddParametersToDatabaseCommand(DocumentTypeIdentityCollection documentTypeIdentities)
        {
            for (int i = 0; i < documentTypeIdentities.Count; i++)
            {
                bool getLatestReleased = Compare.VersionsAreEqual(documentTypeIdentities[i].Version, 0);

                DatabaseAccessor.AddInParameter(DatabaseCommand, string.Format("@DocTypeId{0}", i), DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(documentTypeIdentities[i].Id));

                // Only exact versions get a decimal version parameter; latest-released conditions
                // use @ReleasedStatus instead.
                if (!getLatestReleased)
                    DatabaseAccessor.AddInParameter(DatabaseCommand, string.Format("@DocTypeVersion{0}", i),
                                                    DbType.Decimal, documentTypeIdentities[i].Version);
            }
            // Added once, even when no condition refers to it.
            DatabaseAccessor.AddInParameter(DatabaseCommand, "@ReleasedStatus", DbType.Int16, CaptureItemStatus.Released);
        }
    }
}
