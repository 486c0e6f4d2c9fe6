/*
 * Maps the rows of a database reader onto server model objects: field validators, import
 * connections, document type custom zooms, web services and work allocation rules, and builds an
 * import source from its own row. Each reader method takes a command the caller has already
 * prepared, runs it through the given accessor, and reads columns by position, so the command's
 * select list must match the column order read here. Binary id columns are turned into strings
 * with BinaryConverter, and XML columns become typed objects through XmlConverter. Most methods
 * return how many rows they read. A separate lookup resolves an import connection id from its name
 * on its own connection.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;

namespace DalsaTix.Repository.SqlCommon
{
    #region ServerCommonRepository Class

    /// <summary>
    /// This class implements the IServerRepository interface.
    /// The methods included within this class provide functionality which is required
    /// for both SQL Server and Oracle databases.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region SqlCommon ServerRepository Operations

        #region Core Visibilty

        /// <summary>
        /// Executes the input global field validator database reader.
        /// </summary>
        /// <param name="currentGlobalFieldValidator">Global Field Validator.</param>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Returns number of rows affected.</returns>
        private int ExecuteFieldValidatorDataReaderForUpdate(GlobalFieldValidator currentGlobalFieldValidator, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Counts the rows read so the caller can tell whether anything matched, for example 0
            // when the command returned no row.
            int rowscount = 0;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Every row writes into the same validator object, so with several rows the last
                // row's values win while the count still includes all of them.
                while(dbReader.Read())
                {
                    // Expected columns: 0 name, 1 definition XML, 2 category id bytes, 3 last
                    // modified date, 4 modifying resource id bytes, 5 validator type code.
                    currentGlobalFieldValidator.Identity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // The definition is kept as text until column 5 is read, because the type to
                    // deserialize into depends on that code.
                    String validatorDefinition = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    currentGlobalFieldValidator.Category = new CategoryIdentity();
                    // Column 2 must hold non-null binary data; a DBNull value fails the byte[]
                    // cast.
                    currentGlobalFieldValidator.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(2));
                    currentGlobalFieldValidator.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    currentGlobalFieldValidator.LastModifiedUser = new ResourceIdentity();
                    currentGlobalFieldValidator.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                    // This placeholder validator only carries the type code for the switch below
                    // and is replaced for the three handled types.
                    currentGlobalFieldValidator.Validator = new FieldValidator();
                    // The stored number goes through Int16 before the enum cast; a code with no
                    // matching enum member still casts without error and falls through the switch.
                    currentGlobalFieldValidator.Validator.FieldValidatorType = (FieldValidatorType)Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    // For a type not listed here, the placeholder with only its type stays and the
                    // definition XML from column 1 is not used.
                    switch(currentGlobalFieldValidator.Validator.FieldValidatorType)
                    {
                        case FieldValidatorType.Date:
                            currentGlobalFieldValidator.Validator = (DateValidator)XmlConverter.ConvertFromXml(validatorDefinition, typeof(DateValidator));
                            break;
                        case FieldValidatorType.Standard:
                            currentGlobalFieldValidator.Validator = (StandardValidator)XmlConverter.ConvertFromXml(validatorDefinition, typeof(StandardValidator));
                            break;
                        case FieldValidatorType.RegularExpression:
                            currentGlobalFieldValidator.Validator = (RegularExpressionValidator)XmlConverter.ConvertFromXml(validatorDefinition, typeof(RegularExpressionValidator));
                            break;
                    }
                    rowscount++;
                }
            }
            return rowscount;
        }

        /// <summary>
        /// Executes the input import connection database reader.
        /// </summary>
        /// <param name="currentImportConnection">Import Connection.</param>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Returns number of rows affected.</returns>
        private int ExecuteImportConnectionDataReaderForUpdate(ImportConnection currentImportConnection, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Number of rows read, 0 when the command matched nothing.
            int rowsCount = 0;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // All rows write into the same connection object, so the last row's values remain.
                while(dbReader.Read())
                {
                    currentImportConnection.Identity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    currentImportConnection.Active = Convert.ToBoolean(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // Column 2 holds the settings as XML, which is deserialized into
                    // ImportConnectionSettings on the next line.
                    String importConnectionSettings = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    currentImportConnection.Settings = (ImportConnectionSettings)XmlConverter.ConvertFromXml(importConnectionSettings, typeof(ImportConnectionSettings));
                    currentImportConnection.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    currentImportConnection.LastModifiedResource = new ResourceIdentity();
                    // Column 4 must be non-null binary for the byte[] cast to succeed.
                    currentImportConnection.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
                    rowsCount++;
                }
            }
            return rowsCount;
        }

        /// <summary>
        /// Executes the input import source database reader.
        /// </summary>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Import source.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private ImportSource ExecuteImportSourceDataReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Stays null when the reader returns no row, so callers must handle a null result.
            ImportSource currentImportSource = null;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Each row builds a new import source, and only the last one is returned.
                while(dbReader.Read())
                {
                    // Column mapping is done by PopulateImportSourceDetails, which receives the
                    // reader positioned on the current row, the global security key and a false
                    // flag.
                    currentImportSource = PopulateImportSourceDetails(dbReader, GlobalSettings.SecurityKey, false);
                }
            }
            return currentImportSource;
        }

        /// <summary>
        /// Executes the input document type custom zoom database reader.
        /// </summary>
        /// <param name="currentDocumentTypeCustomZoom">Document type custome zoom.</param>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Returns number of rows affected.</returns>
        private int ExecutDocumentTypeCustomZoomDataReaderForUpdate(DocumentTypeCustomZoom currentDocumentTypeCustomZoom, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Number of rows read, 0 when nothing matched.
            int rowsCount = 0;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while(dbReader.Read())
                {
                    // Only column 0 is read. Its XML replaces the whole CustomZoomFields
                    // collection rather than merging into it.
                    String customZoomFields = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    currentDocumentTypeCustomZoom.CustomZoomFields = (FieldCustomZoomCollection)XmlConverter.ConvertFromXml(customZoomFields, typeof(FieldCustomZoomCollection));
                    rowsCount++;
                }
            }
            return rowsCount;
        }

        /// <summary>
        /// Executes the input web service database reader.
        /// </summary>
        /// <param name="currentWebService">Web Service.</param>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Returns number of rows affected.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "webServiceSettingsEntity", Justification = "False positive.")]
        private int ExecuteWebServiceDataReaderForUpdate(WebService currentWebService, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Can only end as 0 or 1, because at most one row is read.
            int rowsCount = 0;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Reads a single row, and any further rows are ignored; with no row the web
                // service object is left untouched.
                if(dbReader.Read())
                {
                    // Expected columns: 0 name, 1 category id bytes, 2 URL, 3 proxy DLL name
                    // (nullable), 4 settings XML (nullable), 5 last modified date, 6 modifying
                    // resource id bytes.
                    currentWebService.WebServiceIdentity.Name = Convert.ToString(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                    currentWebService.CategoryIdentity = new CategoryIdentity();
                    currentWebService.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(1));
                    // The Uri constructor throws UriFormatException when the stored text is not a
                    // valid absolute URI.
                    currentWebService.Url = new Uri(Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    // For a DBNull proxy name the object's existing ProxyDllName is kept, not
                    // cleared.
                    if(!dbReader.IsDBNull(3))
                    {
                        currentWebService.ProxyDllName = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                    }
                    // Settings are only read when present; otherwise WebServiceSettings and
                    // WebServiceSettingsEntity keep whatever values they had.
                    if(!dbReader.IsDBNull(4))
                    {
                        currentWebService.WebServiceSettings = Convert.ToString(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        currentWebService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                        // The trimmed settings text is stored as the raw string and also parsed
                        // into a fresh entity, so both forms hold the same data.
                        XmlData settingsData = new XmlData(currentWebService.WebServiceSettings);
                        currentWebService.WebServiceSettingsEntity.ConvertFromXml(settingsData, null);
                    }
                    currentWebService.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                    currentWebService.LastModifiedResource = new ResourceIdentity();
                    currentWebService.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));
                    rowsCount++;
                }
            }
            return rowsCount;
        }
        #endregion

        #region Work Allocation

        /// <summary>
        /// Executes the input work allocation rule database reader.
        /// </summary>
        /// <param name="currentWorkAllocationRule">Work Allocation Rule.</param>
        /// <param name="databaseAccessor">DatabaseAccessor.</param>
        /// <param name="databaseCommand">Database command.</param>
        /// <returns>Returns number of rows affected.</returns>
        private int ExecuteWorkAllocationRuleDataReaderForUpdate(WorkAllocationRuleEntity currentWorkAllocationRule, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // 1 when the rule row was found and copied, 0 otherwise.
            int rowsCount = 0;
            using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // as the caller expects a single row to be returned
                if(dbReader.Read())
                {
                    // Expected columns: 0 category id bytes, 1 name, 2 description (nullable), 3
                    // rule data XML, 4 last modified date, 5 modifying resource id bytes.
                    currentWorkAllocationRule.CategoryID = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    currentWorkAllocationRule.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    if(!dbReader.IsDBNull(2))
                    {
                        // A DBNull description leaves the rule's existing Description unchanged.
                        currentWorkAllocationRule.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                    }
                    // The XML is trimmed before deserialization into
                    // WorkAllocationRuleDataCollection, and the result replaces the rule's data.
                    currentWorkAllocationRule.RuleData = (WorkAllocationRuleDataCollection)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim(), typeof(WorkAllocationRuleDataCollection));
                    currentWorkAllocationRule.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    // Column 5 must be non-null binary for the byte[] cast.
                    currentWorkAllocationRule.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
                    rowsCount++;
                }
            }
            return rowsCount;
        }
        #endregion

        /// <summary>
        /// Returns the id of import Connection with given import connection name.
        /// </summary>
        /// <param name="importConnectionName">Import Connection Name.</param>
        /// <returns>Returns the id of import Connection with given import connection name.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1902:AvoidIncompatibleStringComparison", Justification = "BinaryConverter.ConvertByteToString uses invariant culture.")]
        private String GetImportConnectionIdByName(String importConnectionName)
        {
            // The method either overwrites this value from the matching row or throws, so callers
            // never receive the initial empty value from a missing row.
            String importConnectionID = String.Empty;

            try
            {
                // Opens its own accessor on the main connection string, independent of any
                // accessor or command the caller holds.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                String importConnectionByNameQuery = @"SELECT ID FROM IMPORT_CONNECTION WHERE NAME = @Name";
                DatabaseCommand cmd = databaseAccessor.GetSqlStringCommand(importConnectionByNameQuery);
                // The name is bound as a parameter, so its text is never spliced into the SQL.
                databaseAccessor.AddInParameter(cmd, "@Name", System.Data.DbType.String, importConnectionName);
                using(DatabaseReader dbReader = databaseAccessor.ExecuteReader(cmd))
                {
                    // Only the first row is used; if several connections share the name, which id
                    // comes back depends on the order the database returns them in.
                    if(dbReader.Read())
                    {
                        importConnectionID = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                    }
                    else
                    {
                        // A missing name becomes a user exception with the generic server error
                        // code. It is not a DbException, so it passes through the catch below
                        // unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.GenericServerError, null);
                    }
                }
            }
            catch(System.Data.Common.DbException ex)
            {
                // Database driver failures are rethrown as a system exception with the common
                // database error code, passing the original exception along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CommonDatabaseError, ex);
            }

            // Holds the id of the matching connection, converted from its binary form to a string.
            return importConnectionID;
        }
        #endregion
    }
    #endregion
}
