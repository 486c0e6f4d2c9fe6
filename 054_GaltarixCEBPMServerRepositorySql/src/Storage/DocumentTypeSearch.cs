/*
 * Resolves document type identities from CAPTURE_DOCUMENT_TYPE, either by id or by a name linked
 * to a classification group, and lists released document types that match a filter. Both identity
 * lookups first check for a case that returns a built-in default identity without querying.
 * Otherwise they run a query whose first row becomes the result, and an empty result raises
 * TCS_OBJECTNOTFOUND as a user exception. Each query opens its own DatabaseAccessor on the main
 * connection string, applies the configured command timeout and binds every value as a parameter;
 * database errors are rethrown as TCS_DATABASE_UPDATEFAILURE system exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;
using System.Text;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;

using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class DocumentTypeSearch : BaseRepository
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// A null id throws on the Equals call; the comparison is ordinal and case-sensitive, so
        /// only this exact text of the default id skips the database and returns the default
        /// identity.
        /// </summary>
        public DocumentTypeIdentity GetDocumentTypeIdentity(string id)
        {
            if (id.Equals("298D0A0CFE2342A4BB66E240E9E2967D"))
            {
                return GetDefaultDocumentTypeIdentity();
            }

            return FindById(id);
        }

        /// <summary>
        /// The default identity is returned only for a group that isn't shared and a null or empty
        /// name; otherwise the group's version is classified by
        /// Converter.GetTypeOfRequestedVersion, and that kind decides how
        /// FindByClassificationGroupAndName picks the version.
        /// </summary>
        public DocumentTypeIdentity GetDocumentTypeIdentity(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            if (ShouldDefaultDocumentTypeIdentityBeReturned(classificationGroupIdentity, documentClassName))
            {
                return GetDefaultDocumentTypeIdentity();
            }

            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(classificationGroupIdentity.Version);

            return FindByClassificationGroupAndName(classificationGroupIdentity, documentClassName, requestedVersion);
        }

        /// <summary>
        /// Returns one summary per document type at its highest released version, optionally
        /// narrowed to types whose category the resource can access, directly or through a group it
        /// belongs to, and to an exact name. No match gives an empty collection; the filter itself
        /// must not be null, since the log line reads its members.
        /// </summary>
        internal Collection<CaptureObjectSummary> FilterBy(GeneralFilter filter)
        {
            Log.LogInfo("Search document types by: Category: {0}, Resource: {1}, Status: {2}, Name: {3}",
                filter.Category == null ? "<none>" : filter.Category.Id,
                filter.Resource == null ? "<none>" : filter.Resource.Id,
                filter.UseStatus ? filter.Status.ToString() : "<none>",
                string.IsNullOrEmpty(filter.Name) ? "<none>" : filter.Name);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // DISTINCT is needed because the left joins can produce one row per category
                // access entry; without it a type reachable through several entries would appear
                // more than once.
                StringBuilder commandText = new StringBuilder(
                @"SELECT DISTINCT
                                      DT.ID
                                    , DT.VERSION
                                    , DT.NAME
                                FROM
                                    CAPTURE_DOCUMENT_TYPE DT ");
                commandText.Append(
                @"   LEFT JOIN
                                    CAPTURE_OBJECT DG
                                    ON 
                                            DG.ID = DT.DOCUMENT_GROUP_ID
                                        AND DG.VERSION = DT.VERSION ");
                // The correlated subquery keeps only the row whose version is the highest released
                // version of that id, so types with no released version are left out entirely.
                commandText.Append(
                @"   LEFT JOIN
                                    CATEGORY_ACCESS
                                ON DG.CATEGORY_ID = CATEGORY_ACCESS.CATEGORY_ID
                                WHERE 
                                        DT.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE DT2 WHERE DT.ID = DT2.ID AND STATUS = @ReleasedStatus) ");

                // The same predicate guards the SQL text here and the parameter below; both must
                // change together or the command ends up with a placeholder that has no value.
                if (IsFilteredByResource(filter))
                {
                    // Access counts when the access row names the resource itself or any group
                    // that lists the resource as a member.
                    commandText.Append(
                    @" AND (
                                        CATEGORY_ACCESS.RESOURCE_ID = @ResourceID
                                        OR CATEGORY_ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)
                                    ) ");
                }

                if (IsFilteredByName(filter))
                {
                    commandText.Append(
                    @" AND DT.NAME = @Name");
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;

                // The released status is bound on every call because the version subquery above
                // always uses it.
                databaseAccessor.AddInParameter(dbCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);

                if (IsFilteredByResource(filter))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(filter.Resource.Id));
                }

                if (IsFilteredByName(filter))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@Name", System.Data.DbType.String, filter.Name);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    Collection<CaptureObjectSummary> summaries = new Collection<CaptureObjectSummary>();

                    while (reader.Read())
                    {
                        // Columns are read by position, in the SELECT order ID, VERSION, NAME.
                        CaptureObjectSummary summary = new CaptureObjectSummary(
                            id: BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            version: reader.GetColumnDoubleValue(1, 3),
                            name: Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));

                        summaries.Add(summary);
                    }

                    return summaries;
                }
            }

            catch (DbException dbEx)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }
        }

        /// <summary>
        /// Picks the highest released version: rows are sorted by VERSION descending and only the
        /// first is read, so released versions 1.000 and 3.000 yield 3.000.
        /// </summary>
        private DocumentTypeIdentity FindById(string id)
        {
            DocumentTypeIdentity docTypeIdentity;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder commandText = new StringBuilder();
                commandText.AppendLine("SELECT ID, VERSION, NAME");
                commandText.AppendLine("FROM CAPTURE_DOCUMENT_TYPE");
                commandText.AppendLine("WHERE ID = @DocTypeId AND STATUS = @ReleasedStatus");
                commandText.AppendLine("ORDER BY VERSION DESC");

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(dbCommand, "@DocTypeId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(id));
                dbAccessor.AddInParameter(dbCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        docTypeIdentity = new DocumentTypeIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            Version = Convert.ToDouble(reader.GetColumnValue(1)),
                            Name = (string)reader.GetColumnValue(2)
                        };
                    }

                    else
                    {
                        Log.LogError("Find document type by id: The document type with the id {0} does not exist.", id);
                        // This user exception is not a DbException, so it passes the catch below
                        // unchanged.
                        throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TCS_OBJECTNOTFOUND);
                    }
                }
            }

            catch (DbException dbEx)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }

            // Reached only after a row was found, since the not-found branch throws.
            Log.LogInfo("Properties of the document type with the id {0}: Name={1}, Version={2}.", id, docTypeIdentity.Name, docTypeIdentity.Version);

            return docTypeIdentity;
        }

        private DocumentTypeIdentity FindByClassificationGroupAndName(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName, RequestedVersion requestedVersion)
        {
            DocumentTypeIdentity docTypeIdentity;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                StringBuilder commandText = new StringBuilder();

                commandText.AppendLine("DECLARE @ActualVersion [decimal](8, 3); ");

                // For a RequestedVersion other than these three, @ActualVersion stays NULL; the
                // equality tests then match nothing and the lookup ends in the not-found error.
                // The MAX subqueries likewise give NULL when no capture object has the id.
                if (requestedVersion == RequestedVersion.Specific)
                    commandText.AppendLine("SET @ActualVersion =  @ClsGroupVersion; ");

                else if (requestedVersion == RequestedVersion.AbsoluteLatest)
                    commandText.AppendLine("SET @ActualVersion =  (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT D2 WHERE D2.[ID] = @ClsGroupId); ");

                else if (requestedVersion == RequestedVersion.LatestReleased)
                    commandText.AppendLine("SET @ActualVersion =  (SELECT MAX([VERSION]) FROM CAPTURE_OBJECT D2 WHERE D2.STATUS = @ReleasedStatus AND D2.[ID] = @ClsGroupId); ");

                // LEFT JOIN keeps types with no member row, so the second branch of the OR can
                // still match a document group addressed directly by its id.
                commandText.AppendLine(
                    @"SELECT 
                                  DT.ID
                                , DT.VERSION
                                , DT.NAME
                        FROM  CAPTURE_DOCUMENT_TYPE dt 
                        LEFT JOIN  CAPTURE_CLASSIFICATION_GROUP_MEMBERS cgm
                            ON
                                    dt.DOCUMENT_GROUP_ID = cgm.DOCUMENT_GROUP_ID 
                                AND dt.VERSION = cgm.DOCUMENT_GROUP_VERSION ");
                commandText.Append(
                    @" WHERE 
                                    dt.NAME = @DocClassName ");
                commandText.AppendLine(
                    @" AND ( ");
                commandText.AppendLine("       ( cgm.CLASSIFICATION_GROUP_ID = @ClsGroupId AND cgm.CLASSIFICATION_GROUP_VERSION = @ActualVersion )");
                commandText.AppendLine("       OR ");
                commandText.AppendLine("       ( dt.DOCUMENT_GROUP_ID = @ClsGroupId AND dt.VERSION = @ActualVersion )");
                commandText.AppendLine("     )");

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                dbCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                dbAccessor.AddInParameter(dbCommand, "@DocClassName", System.Data.DbType.String, documentClassName);
                dbAccessor.AddInParameter(dbCommand, "@ClsGroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(classificationGroupIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@ClsGroupVersion", System.Data.DbType.Decimal, classificationGroupIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@ReleasedStatus", System.Data.DbType.Int16, CaptureItemStatus.Released);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // The query has no ORDER BY, so when several rows match, the one read is
                    // whichever the server returns first.
                    if (reader.Read())
                    {
                        docTypeIdentity = new DocumentTypeIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            Version = Convert.ToDouble(reader.GetColumnValue(1)),
                            Name = (string)reader.GetColumnValue(2)
                        };
                    }

                    else
                    {
                        Log.LogError("Find document type by classification group and document type name: The document name {1} is not linked to the classification group {0}.", Converter.PrettyPrintInfo(classificationGroupIdentity), documentClassName);
                        throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.TCS_OBJECTNOTFOUND);
                    }
                }
            }

            catch (DbException dbEx)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(
                    ErrorCode.TCS_DATABASE_UPDATEFAILURE,
                    dbEx);
            }

            Log.LogInfo("The classification group {0} links the document type name {1} to the type id {2} (v{3}).", Converter.PrettyPrintInfo(classificationGroupIdentity), documentClassName, docTypeIdentity.Id, docTypeIdentity.Version);
            return docTypeIdentity;
        }

        /// <summary>
        /// Id is fixed and Name is set, but Version is not assigned here; nothing is read from the
        /// database.
        /// </summary>
        private static DocumentTypeIdentity GetDefaultDocumentTypeIdentity()
        {
            return new DocumentTypeIdentity
            {
                Id = "298D0A0CFE2342A4BB66E240E9E2967D",
                Name = "Default Document Type",
            };
        }

        /// <summary>
        /// IsGroupShared runs first on every call; the name test decides the result only when the
        /// group is not shared.
        /// </summary>
        private static bool ShouldDefaultDocumentTypeIdentityBeReturned(ClassificationGroupIdentity classificationGroupIdentity, string documentClassName)
        {
            if (new CaptureObjectStatus().IsGroupShared(classificationGroupIdentity.Id) || !IsRootDocumentTypeName(documentClassName))
            {
                return false;
            }

            Log.LogInfo("The classification group {0} is not shared and the document type name is empty. The default document type is returned.", Converter.PrettyPrintInfo(classificationGroupIdentity));

            return true;
        }

        private static bool IsRootDocumentTypeName(string documentClassName)
        {
            return string.IsNullOrEmpty(documentClassName);
        }

        private static bool IsFilteredByName(GeneralFilter filter)
        {
            return !string.IsNullOrEmpty(filter.Name);
        }

        /// <summary>
        /// A resource whose Id is null or empty adds no access condition, so all released types are
        /// considered.
        /// </summary>
        private static bool IsFilteredByResource(GeneralFilter filter)
        {
            return filter.Resource != null && !string.IsNullOrEmpty(filter.Resource.Id);
        }
    }
}
