/*
 * Stores export connector definitions in EXPORT_CONNECTOR and their per-process, per-document-type
 * assignments in EXPORT_CONNECTOR_MAPPING, where each assignment row carries an order and a setup
 * XML. The credentials in that XML, the ReleaseSetupDataAdapter UserName and Password elements,
 * are encrypted with GlobalSettings.SecurityKey when SaveExportConnectorMappings writes them.
 * DecryptUserNameAndPassword decrypts them again on the read paths that go through it.
 * EncryptExportConnectorMappings re-keys every stored mapping by reading with the old key and
 * rewriting each row under the new key. Each public method opens its own DatabaseAccessor on
 * MainDBConnectionString, and model ids held as strings are passed through BinaryConverter for the
 * binary id columns. A DbException is translated into a coded system exception, or into a user
 * exception for duplicates and for rules such as "connector in use".
 */
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Capture Main DB Repository
    /// </summary>
    public class ExportConnectorCommonRepository : BaseRepository, IExportConnectorRepository
    {
        /// <summary>
        /// XPath of the user name element inside a mapping's setup XML. Because SelectSingleNode is
        /// called on the XmlDocument itself, the path matches only when ReleaseSetupDataAdapter is
        /// the root element; any other root makes every credential step in this class a no-op.
        /// </summary>
        private const string UserNamePath = "ReleaseSetupDataAdapter/UserName";
        /// <summary>
        /// XPath of the password element, resolved the same way as UserNamePath. The password is
        /// always encrypted, decrypted or cleared together with the user name in the methods below.
        /// </summary>
        private const string PasswordPath = "ReleaseSetupDataAdapter/Password";

        /// <summary>
        /// Adds the Export Connector.
        /// </summary>
        /// <param name="exportConnector">The Export Connector.</param>
        /// <exception cref="SqlException"/>
        public void AddExportConnector(ExportConnector exportConnector)
        {
            // This check runs outside the try block, so a null argument surfaces as the
            // validator's own exception rather than as a translated database error.
            ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);
            try
            {
                // Each call builds a fresh accessor on the main database connection string with
                // SQL Server rules. No connection or command is shared between the public methods
                // of this class.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // Sixteen columns, each bound below by a parameter of the same name. The
                // placeholder and parameter names must match exactly, including the RELASE_VERSION
                // spelling used by the table.
                string strSql = @"INSERT INTO EXPORT_CONNECTOR (CONNECTOR_ID,CONNECTOR_NAME,CONNECTOR_DISPLAY_NAME,SETUP_PROG_ID,SETUP_MODULE,SETUP_VERSION,RELEASE_PROG_ID,RELEASE_MODULE,RELASE_VERSION,SCRIPT_ID,REMAIN_LOADED,SUPPORTS_MULTIPLE_INSTANCES,SUPPORTS_ORIGINAL_FILE_NAME,SUPPORTS_NON_IMAGE_FILES,LAST_MODIFIED_DATE,CUSTOM_DATA_SUBSTITUTION) 
                             VALUES(@CONNECTOR_ID,@CONNECTOR_NAME,@CONNECTOR_DISPLAY_NAME,@SETUP_PROG_ID,@SETUP_MODULE,@SETUP_VERSION,@RELEASE_PROG_ID,@RELEASE_MODULE,@RELASE_VERSION,@SCRIPT_ID,@REMAIN_LOADED,@SUPPORTS_MULTIPLE_INSTANCES,@SUPPORTS_ORIGINAL_FILE_NAME,@SUPPORTS_NON_IMAGE_FILES,@LAST_MODIFIED_DATE,@CUSTOM_DATA_SUBSTITUTION)";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                // An empty or null Id is replaced by a newly generated GUID and written back into
                // the caller's object before the insert runs. The caller can therefore read the id
                // after the call, and the object keeps it even if the insert fails.
                if (string.IsNullOrEmpty(exportConnector.Identity.Id))
                {
                    exportConnector.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // Ids live as strings in the model but are stored as binary. Every id column in
                // this class goes through BinaryConverter in this direction on writes and through
                // ConvertByteToString on reads.
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnector.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_NAME", DbType.String, exportConnector.Identity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_DISPLAY_NAME", DbType.String, exportConnector.DisplayName);
                databaseAccessor.AddInParameter(dbCommand, "@SETUP_PROG_ID", DbType.String, exportConnector.SetupProgId);
                databaseAccessor.AddInParameter(dbCommand, "@SETUP_MODULE", DbType.String, exportConnector.SetupModule);
                databaseAccessor.AddInParameter(dbCommand, "@SETUP_VERSION", DbType.String, exportConnector.SetupVersion);
                databaseAccessor.AddInParameter(dbCommand, "@RELEASE_PROG_ID", DbType.String, exportConnector.ReleaseProgId);
                databaseAccessor.AddInParameter(dbCommand, "@RELEASE_MODULE", DbType.String, exportConnector.ReleaseModule);
                databaseAccessor.AddInParameter(dbCommand, "@RELASE_VERSION", DbType.String, exportConnector.ReleaseVersion);
                databaseAccessor.AddInParameter(dbCommand, "@SCRIPT_ID", DbType.String, exportConnector.ScriptId);
                databaseAccessor.AddInParameter(dbCommand, "@REMAIN_LOADED", DbType.Boolean, exportConnector.RemainLoaded);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_MULTIPLE_INSTANCES", DbType.Boolean, exportConnector.SupportsMultipleInstances);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_ORIGINAL_FILE_NAME", DbType.Boolean, exportConnector.SupportsOriginalFileName);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_NON_IMAGE_FILES", DbType.Boolean, exportConnector.SupportsNonImageFiles);
                // The modification stamp comes from the local clock at call time; no date from the
                // passed object is used.
                databaseAccessor.AddInParameter(dbCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, DateTime.Now);
                // CustomDataSubstitution is serialized to an XML string here. GetExportConnector
                // turns that string back into the object with XmlConverter.ConvertFromXml.
                databaseAccessor.AddInParameter(dbCommand, "@CUSTOM_DATA_SUBSTITUTION", DbType.String, XmlConverter.ConvertToXml(exportConnector.CustomDataSubstitution));

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // A unique or primary key violation means a connector with the same key already
                // exists and becomes the user error EXPORTCONNECTOR_ALREADY_EXISTS. Any other
                // DbException becomes a generic system error, and exceptions that are not
                // DbException pass out unchanged.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EXPORTCONNECTOR_ALREADY_EXISTS, dbException);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }

        /// <summary>
        /// Deletes the Process mapping.
        /// </summary>
        /// <param name="processIdentity">Process identity.</param>
        /// <exception cref="SqlException"/>
        public void DeleteMapping(ProcessIdentity processIdentity, DocumentTypeIdentity documentTypeIdentity, ExportConnectorIdentity connectorIdentity)
        {
            // All three identities are required, because the delete is keyed on the full process,
            // document type and connector triple.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateForNotNull("connectorIdentity", connectorIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string strSql = string.Empty;
                DatabaseCommand dbCommand = null;

                // Removes every row for the triple, whatever its CONNECTOR_ORDER. A triple with no
                // rows deletes nothing and raises no error.
                strSql = "DELETE FROM EXPORT_CONNECTOR_MAPPING WHERE PROCESS_ID=@ProcessId AND DOCUMENT_TYPE_ID=@DocumentTypeId AND CONNECTOR_ID=@ConnectorId";
                dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(connectorIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }

        /// <summary>
        /// Add the  Export Connector Mapping
        /// </summary>
        /// <param name="processIdentity">Process identity</param>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="connectorIdentity">The connector identity.</param>
        /// <param name="order">The order.</param>
        /// <param name="mappingXml">The mapping XML.</param>
        /// <param name="overwrite">Whether this operation is an overriding operation. </param>
        /// <exception cref="SqlException"/>
        public void AddMapping(ProcessIdentity processIdentity, DocumentTypeIdentity documentTypeIdentity, ExportConnectorIdentity connectorIdentity, short order, string mappingXml, bool overwrite)
        {
            // All three identities must be non-null. mappingXml and order are not validated, and a
            // null or empty mappingXml is inserted as given.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateForNotNull("connectorIdentity", connectorIdentity);
            try
            {
                // Only non-empty XML is inspected. LoadXml throws XmlException on malformed input,
                // and because that is not a DbException it leaves this method untranslated.
                if (!string.IsNullOrEmpty(mappingXml))
                {
                    //Check the mapping Xml  for security settings
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(mappingXml);
                    // When the XML has no UserName element, the credential check is skipped and
                    // mappingXml is stored exactly as received.
                    XmlNode userName = xmlDocument.SelectSingleNode(UserNamePath);
                    if (userName != null)
                    {
                        // Decryption with the current key is used only as a test of whether the
                        // incoming user name is ciphertext under that key. The decrypted text is
                        // never written back, so a value that passes the test is stored still
                        // encrypted.
                        string strDecryptData = DecryptData(userName, GlobalSettings.SecurityKey);
                        // DecryptData returns empty both when decryption fails and when the node's
                        // text is already empty. Only a failed decryption of non-empty text blanks
                        // the user name and the password, so an empty user name keeps its password.
                        if (!string.IsNullOrEmpty(userName.InnerText) && string.IsNullOrEmpty(strDecryptData))
                        {
                            //If the user name cannot be decrypted with the current key, clear the credentials.
                            xmlDocument.SelectSingleNode(UserNamePath).InnerText = string.Empty;
                            // The password is blanked only if its element exists. A mapping that
                            // carries a user name but no password element is still accepted.
                            if (xmlDocument.SelectSingleNode(PasswordPath) != null)
                            {
                                xmlDocument.SelectSingleNode(PasswordPath).InnerText = string.Empty;
                            }
                            // The edited document is serialized back, replacing the caller's
                            // string. When nothing was cleared, the original string is stored
                            // verbatim, with its formatting untouched.
                            mappingXml = xmlDocument.InnerXml;
                        }
                    }
                }

                // The accessor is created only after the XML check, so malformed XML fails before
                // any database work happens.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string strSql = string.Empty;
                DatabaseCommand dbCommand = null;

                // With overwrite set, a row is inserted at once without looking for an existing
                // row for the triple. Without it, the code probes first and inserts only when no
                // row exists, leaving an existing row's order and XML unchanged.
                if (overwrite)
                {
                    // Same five-column insert as the non-overwrite branch below. Edits to the
                    // column list must be made in both places.
                    strSql = "INSERT INTO EXPORT_CONNECTOR_MAPPING(PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML) VALUES(@ProcessId, @DocumentTypeId, @ConnectorId, @Order, @MappingXml)";
                    dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@ConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(connectorIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Order", DbType.Int16, order);
                    databaseAccessor.AddInParameter(dbCommand, "@MappingXml", DbType.String, mappingXml);
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                    // The parameters are cleared after execution, which leaves the command empty
                    // once this branch ends.
                    dbCommand.Command.Parameters.Clear();
                }
                else
                {

                    // Existence probe for the triple. Only the first column of the first matching
                    // row is needed.
                    strSql = "SELECT PROCESS_ID FROM EXPORT_CONNECTOR_MAPPING WHERE PROCESS_ID = @ProcessId AND DOCUMENT_TYPE_ID=@DocumentTypeId AND CONNECTOR_ID=@ConnectorId";
                    dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@ConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(connectorIdentity.Id));
                    // ExecuteScalar yields the first column of the first row, or null when the
                    // query returns no rows. The cast assumes PROCESS_ID comes back as a byte
                    // array.
                    object processId = databaseAccessor.ExecuteScalar(dbCommand);
                    string existingProcessId = string.Empty;
                    if (processId != null)
                    {
                        existingProcessId = BinaryConverter.ConvertByteToString((byte[])processId);

                    }
                    // The probe's parameters are cleared before dbCommand is replaced by the
                    // insert command.
                    dbCommand.Command.Parameters.Clear();

                    // An empty id string means the probe found no row. Example: no mapping for the
                    // triple gives null, which leaves existingProcessId empty, so the insert runs.
                    if (string.IsNullOrWhiteSpace(existingProcessId))
                    {
                        strSql = "INSERT INTO EXPORT_CONNECTOR_MAPPING(PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML) VALUES(@ProcessId, @DocumentTypeId, @ConnectorId, @Order, @MappingXml)";
                        dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                        databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@ConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(connectorIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@Order", DbType.Int16, order);
                        databaseAccessor.AddInParameter(dbCommand, "@MappingXml", DbType.String, mappingXml);
                        databaseAccessor.ExecuteNonQuery(dbCommand);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }

        /// <summary>
        /// Saves the Export Connector mapping configuration into database.
        /// </summary>
        /// <param name="mappingCollection">The document type mappings to save.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="currentExportConnectorMappings">Receives the mappings that were replaced, if not null.</param>
        public void SaveExportConnectorMappings(ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity, ExportConnectorMappingCollection currentExportConnectorMappings)
        {
            // Both arguments are required. currentExportConnectorMappings may be null, and it
            // decides whether the replaced rows are returned.
            ArgumentValidator.ValidateForNotNull("mappingCollection", mappingCollection);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                //First Delete all the mapping based on processId
                string strSql = "DELETE FROM EXPORT_CONNECTOR_MAPPING";
                // The OUTPUT clause is added only when the caller wants the replaced rows. SQL
                // Server DELETE syntax requires it between the table name and WHERE, which is why
                // the WHERE text is appended afterwards.
                if (currentExportConnectorMappings != null)
                {
                    strSql += @" OUTPUT
                                  DELETED.PROCESS_ID, DELETED.DOCUMENT_TYPE_ID, DELETED.CONNECTOR_ID, DELETED.CONNECTOR_ORDER, DELETED.SETUP_MAPPINGS_XML";
                }
                // Giving the full statement "DELETE FROM EXPORT_CONNECTOR_MAPPING OUTPUT
                // DELETED.PROCESS_ID, … WHERE PROCESS_ID = @PROCESS_ID" lets one statement both
                // remove the rows and return them.
                strSql += " WHERE PROCESS_ID = @PROCESS_ID";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                // The process id is the only filter, so every mapping of the process is removed,
                // for all document types and all connectors.
                databaseAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                if (currentExportConnectorMappings != null)
                {
                    // With OUTPUT, the delete must run as a reader so its result set can be
                    // consumed. The returned rows are appended with AddRange, so entries already
                    // in the caller's collection stay.
                    currentExportConnectorMappings.AddRange(this.ExecuteExportConnectorMappingsCollectionDataReaderForDelete(databaseAccessor, dbCommand));
                }
                else
                {
                    // Without OUTPUT there is no result set, and a plain non-query delete is
                    // enough.
                    databaseAccessor.ExecuteNonQuery(dbCommand);
                }

                //Insert new Export Connectors
                foreach (ExportConnectorDocTypeMapping docTypeMapping in mappingCollection)
                {
                    foreach (ExportConnectorMapping connectorMapping in docTypeMapping.ConnectorMappings)
                    {
                        string strSqlInsert = @"INSERT INTO EXPORT_CONNECTOR_MAPPING (PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML) 
                             VALUES(@PROCESS_ID, @DOCUMENT_TYPE_ID, @CONNECTOR_ID, @CONNECTOR_ORDER,@SETUP_MAPPINGS_XML)";
                        // A new command is built for each row, so parameters never carry over
                        // between inserts.
                        DatabaseCommand dbCommandInsert = databaseAccessor.GetSqlStringCommand(strSqlInsert);

                        databaseAccessor.AddInParameter(dbCommandInsert, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommandInsert, "@DOCUMENT_TYPE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(docTypeMapping.DocumentTypeIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommandInsert, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(connectorMapping.ConnectorIdentity.Id));
                        // The order is taken from the model as given; nothing here checks it for
                        // gaps or duplicates.
                        databaseAccessor.AddInParameter(dbCommandInsert, "@CONNECTOR_ORDER", DbType.Int16, connectorMapping.Order);

                        // Encrypt the UserName and Password according to new logic
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(connectorMapping.Settings);

                        //Username
                        XmlNode userName = xmlDocument.SelectSingleNode(UserNamePath);
                        // Any non-empty user name is encrypted with the current key whether or not
                        // it is already ciphertext, so callers must pass plain text such as the
                        // read methods produce. An empty result, from a missing element or empty
                        // text, leaves the element as it is.
                        string strUserName = this.EncryptData(userName);
                        if (!string.IsNullOrEmpty(strUserName))
                        {
                            xmlDocument.SelectSingleNode(UserNamePath).InnerText = strUserName;
                        }

                        // Password
                        XmlNode password = xmlDocument.SelectSingleNode(PasswordPath);
                        // The password follows the same rule as the user name. Either credential
                        // can be present without the other.
                        string strPassword = this.EncryptData(password);
                        if (!string.IsNullOrEmpty(strPassword))
                        {
                            xmlDocument.SelectSingleNode(PasswordPath).InnerText = strPassword;
                        }

                        // The settings go in as DbType.Xml here, whereas AddMapping binds the same
                        // column as DbType.String.
                        databaseAccessor.AddInParameter(dbCommandInsert, "@SETUP_MAPPINGS_XML", DbType.Xml, xmlDocument.InnerXml);
                        databaseAccessor.ExecuteNonQuery(dbCommandInsert);
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }

        /// <summary>
        /// Executes ExportConnectorMappings datareader.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <returns>Export Connector Mapping collection.</returns>
        private ExportConnectorMappingCollection ExecuteExportConnectorMappingsCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            // Turns the OUTPUT rows of the delete into mappings. The column indexes follow the
            // OUTPUT list: 0 process, 1 document type, 2 connector, 3 order, 4 setup XML.
            ExportConnectorMappingCollection exportConnectorMappingCollection = new ExportConnectorMappingCollection();

            // Executing the reader is what runs the delete. Disposing it through using closes the
            // result set once every row has been read.
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (databaseReader.Read())
                {
                    ExportConnectorMapping exportConnectorMapping = new ExportConnectorMapping();
                    ExportConnectorIdentity exportConnectorIdentity = new ExportConnectorIdentity();
                    exportConnectorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                    // The OUTPUT list carries no date or connector names, so LastModifiedDate is
                    // stamped with the current time and Name and DisplayName stay unset.
                    exportConnectorIdentity.LastModifiedDate = DateTime.Now;
                    exportConnectorMapping.ConnectorIdentity = exportConnectorIdentity;
                    exportConnectorMapping.DocumentTypeId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                    exportConnectorMapping.Order = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    exportConnectorMapping.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    // A NULL setup XML converts to an empty string, which LoadXml then rejects
                    // with an XmlException.
                    string setXml = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                    XmlDocument setupXml = new XmlDocument();
                    setupXml.LoadXml(setXml);

                    //Decrypt Connector settings data
                    this.DecryptUserNameAndPassword(setupXml, GlobalSettings.SecurityKey);
                    exportConnectorMapping.Settings = setupXml.InnerXml;

                    exportConnectorMappingCollection.Add(exportConnectorMapping);
                }
            }

            return exportConnectorMappingCollection;

        }

        /// <summary>
        /// Encrypt the data.
        /// </summary>
        /// <param name="data">The Data to encrypt.</param>
        /// <returns>Encrypted data.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Had to port as it is without changing much")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Had to port as it is without changing much")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA2204:DoNotCatchGeneralExceptionTypes", Justification = "Had to port as it is without changing much")]
        private string EncryptData(XmlNode data)
        {
            // The result is empty for a missing node or empty text, and ciphertext otherwise.
            // Example: a mapping with no Password element yields an empty result, and
            // SaveExportConnectorMappings then leaves the XML alone.
            string result = string.Empty;
            if (data != null)
            {
                result = data.InnerText;
                if (!string.IsNullOrEmpty(result))
                {
                    try
                    {
                        string currentSecurityKey = GlobalSettings.SecurityKey;
                        // The current global key is combined with the application IV. These are
                        // the same pair DecryptData receives when the read methods pass
                        // GlobalSettings.SecurityKey, so the stored values can be read back.
                        result = CryptoHelper.Encrypt(data.InnerText, ApplicationSettings.SecurityIV, currentSecurityKey);
                    }
                    catch (Exception ex)
                    {
                        // Unlike DecryptData, a failure here is logged and rethrown as a system
                        // exception. The insert for that mapping then never runs, so the
                        // credential is not stored unencrypted.
                        Logger.LogMessage("Encrypted error: " + ex.Message, LogCategory.Database);
                        throw ExceptionHandler.CreateSystemException(ex);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes the Export Connector.
        /// </summary>
        /// <param name="exportConnectorIdentity">The Export Connector.</param>
        /// <exception cref="SqlException"/>
        public void DeleteExportConnector(ExportConnectorIdentity exportConnectorIdentity)
        {
            // The identity is required, and its Id must convert to binary because both statements
            // below filter on it.
            ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Counts the mappings that reference the connector across every process and
                // document type.
                string strSql = @"SELECT COUNT(*) FROM EXPORT_CONNECTOR_MAPPING
                                 WHERE CONNECTOR_ID = @CONNECTORID";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTORID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorIdentity.Id));

                //Check whether this extract connector is still mapped to any other process, if so report as error
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // COUNT(*) always returns exactly one row, so this read succeeds whenever the
                    // query itself does.
                    if (databaseReader.Read())
                    {
                        int count = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        if (count > 0)
                        {
                            // A connector still mapped anywhere may not be deleted. The user
                            // exception is not a DbException, so it passes through the catch
                            // unchanged, and the using block disposes the reader as it leaves.
                            throw ExceptionHandler.CreateUserException(ErrorCode.SERVER_CAPTURE_EXPORTCONNECTOR_IN_USE, null);
                        }
                    }
                }

                //As the extract connector is not mapped to any processes, let us delete it
                strSql = @"DELETE FROM EXPORT_CONNECTOR WHERE CONNECTOR_ID = @CONNECTORID";
                dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTORID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }

        /// <summary>
        /// Gets the Export Connectors.
        /// </summary>
        /// <returns>ExportConnector Collection.</returns>
        /// <exception cref="SqlException"/>
        public ExportConnectorSummaryCollection GetExportConnectors()
        {
            // The collection is created before the query, so an empty table yields an empty
            // collection and never null.
            ExportConnectorSummaryCollection exportConnectorsCollection = new ExportConnectorSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Only the summary columns are selected. The index-based reads below depend on
                // this column order.
                string strSql = @" SELECT CONNECTOR_ID, CONNECTOR_NAME, CONNECTOR_DISPLAY_NAME, SETUP_VERSION, RELASE_VERSION FROM EXPORT_CONNECTOR";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        ExportConnectorSummary exportConnector = new ExportConnectorSummary();
                        ExportConnectorIdentity exportConnectorIdentity = new ExportConnectorIdentity();
                        exportConnectorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        exportConnectorIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        exportConnectorIdentity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        exportConnector.Identity = exportConnectorIdentity;
                        exportConnector.SetupVersion = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        exportConnector.ReleaseVersion = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // One summary per connector row, in whatever order the database returns
                        // them, since the query has no ORDER BY.
                        exportConnectorsCollection.Add(exportConnector);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }

            return exportConnectorsCollection;
        }

        /// <summary>
        /// Gets the Export Connner.
        /// </summary>
        /// <param name="exportConnectorIdentity">The Export Connector identity.</param>
        /// <returns>ExportConnector.</returns>
        /// <exception cref="SqlException"/>
        public ExportConnector GetExportConnector(ExportConnectorIdentity exportConnectorIdentity)
        {
            // The connector stays null when no row matches, and null is returned to the caller in
            // that case.
            ExportConnector exportConnector = null;
            ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                string strSql = @" SELECT CONNECTOR_ID, CONNECTOR_NAME, CONNECTOR_DISPLAY_NAME, SETUP_PROG_ID, SETUP_MODULE, SETUP_VERSION, RELEASE_PROG_ID, RELEASE_MODULE, RELASE_VERSION, SCRIPT_ID, 
                            REMAIN_LOADED, SUPPORTS_MULTIPLE_INSTANCES, SUPPORTS_ORIGINAL_FILE_NAME, SUPPORTS_NON_IMAGE_FILES, LAST_MODIFIED_DATE, CUSTOM_DATA_SUBSTITUTION FROM EXPORT_CONNECTOR";

                // A non-empty Id takes precedence and the Name is used only without one. The same
                // test is repeated below to bind the parameter, so the two tests must stay
                // identical or the placeholder and the parameter will disagree.
                if (!string.IsNullOrEmpty(exportConnectorIdentity.Id))
                {
                    strSql += " WHERE CONNECTOR_ID = @CONNECTOR_ID";
                }
                else
                {
                    strSql += " WHERE CONNECTOR_NAME = @CONNECTOR_NAME";
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                if (!string.IsNullOrEmpty(exportConnectorIdentity.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorIdentity.Id));
                }
                else //Id for system connectors will be empty. Its connector name is done to be unique
                {
                    // this is to keep compatibility with older connector names.
                    string rightConnectorName = this.getCurrentConnectorNameByOldName(exportConnectorIdentity.Name);
                    // The name is translated through the legacy table before it is bound. Any name
                    // not in that table is queried unchanged.
                    databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_NAME", DbType.String, rightConnectorName);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // A loop rather than a single read: if several rows match, as can happen with
                    // a name lookup, each one rebuilds exportConnector and the last row read wins.
                    while (databaseReader.Read())
                    {
                        exportConnector = new ExportConnector();
                        ExportConnectorIdentity identity = new ExportConnectorIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        identity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        exportConnector.Identity = identity;
                        exportConnector.SetupProgId = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        exportConnector.SetupModule = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        exportConnector.SetupVersion = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        exportConnector.ReleaseProgId = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        exportConnector.ReleaseModule = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        exportConnector.ReleaseVersion = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        exportConnector.ScriptId = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        exportConnector.RemainLoaded = Convert.ToBoolean(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        exportConnector.SupportsMultipleInstances = Convert.ToBoolean(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        exportConnector.SupportsOriginalFileName = Convert.ToBoolean(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        exportConnector.SupportsNonImageFiles = Convert.ToBoolean(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        // The modification date is stored on the identity, not on the connector
                        // itself.
                        exportConnector.Identity.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        object customDataSubstitutionXml = databaseReader.GetColumnValue(15);

                        // The DBNull test must come first, because casting DBNull to string would
                        // throw. A NULL or empty column leaves CustomDataSubstitution at whatever
                        // the new ExportConnector holds by default.
                        if (!DBNull.Value.Equals(customDataSubstitutionXml) && !string.IsNullOrEmpty((string)customDataSubstitutionXml))
                        {
                            // This reverses the XmlConverter.ConvertToXml call made by
                            // AddExportConnector and UpdateExportConnector.
                            exportConnector.CustomDataSubstitution = (CustomDataSubstitution)XmlConverter.ConvertFromXml(Convert.ToString(customDataSubstitutionXml, CultureInfo.InvariantCulture), typeof(CustomDataSubstitution));
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
            return exportConnector;
        }

        /// <summary>
        /// This is to keep compatibility with the name of pre-defined connectors when customers request to install one of our new connectors from MS Store, 
        /// because there is it is possible they have already a connector installed which is called different.
        /// It returns a name of the connector which is exported to the database.
        /// </summary>
        /// <param name="oldName">Connector Name from the one that customer has installed.</param>
        /// <returns>Another name for the qualified connector which exists in the database</returns>
        private string getCurrentConnectorNameByOldName(string oldName)
        {
            string currentname = "";
            // Maps each legacy connector name, as the key, to the name under which that connector
            // is stored. The table is built afresh on every call and matches keys with the default
            // comparer, which is ordinal and case-sensitive.
            Dictionary<string, string> oldNames = new Dictionary<string, string> { { "Text Export Connector", "Ascent Capture Text" },
                                                                                   { "Galtarix Export Connector For Box", "Box Export Connector" },
                                                                                   { "Galtarix Export Connector For CMIS", "CMIS 2018 Export Connector" },
                                                                                   { "Galtarix Export Connector For Documentum Content Server", "Documentum Content Server" },
                                                                                   { "Galtarix Export Connector for IBM FileNet Content Manager", "Galtarix Export Connector 8.2 for IBM FileNet Content Manager" },
                                                                                   { "Galtarix Export Connector for IBM FileNet Image Services", "Galtarix Export Connector 8.1 for IBM FileNet Image Services" },
                                                                                   { "Database Export Connector", "Ascent Capture Database" },
                                                                                   { "Microsoft SharePoint", "SharePoint 2007-2010 Export Connector" } };
            // A name found as a key returns its mapped value. Any other name, including one that
            // is already current, comes back unchanged. A null name makes ContainsKey throw
            // ArgumentNullException.
            if (oldNames.ContainsKey(oldName))
            {
                string newName = "";
                // This lookup repeats the ContainsKey test just made, so its else branch does not
                // alter the outcome.
                if (oldNames.TryGetValue(oldName, out newName))
                {
                    currentname = newName;
                }
                else
                {
                    currentname = oldName;
                }
            }
            else
            {
                currentname = oldName;
            }

            return currentname;
        }

        /// <summary>
        /// Gets the Export connector document type mapping.
        /// </summary>
        /// <param name="processIdentity">The Process Identity.</param>
        /// <returns>Document type identity.</returns>
        /// <exception cref="SqlException"/>
        public DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(ProcessIdentity processIdentity)
        {
            // Created before validation and the query, so a process with no mappings returns an
            // empty collection.
            DocumentTypeIdentityCollection docTypeCollection = new DocumentTypeIdentityCollection();

            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // DISTINCT yields each document type once, even when several connectors are mapped
                // to it.
                string strSql = @" SELECT DISTINCT DOCUMENT_TYPE_ID FROM EXPORT_CONNECTOR_MAPPING
                                 WHERE PROCESS_ID= @PROCESS_ID";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        DocumentTypeIdentity docTypeIdentity = new DocumentTypeIdentity();
                        docTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        docTypeCollection.Add(docTypeIdentity);
                    }
                }

                // Names are resolved only when at least one mapping exists, which skips loading
                // process settings for an empty result.
                if (docTypeCollection.Count > 0)
                {
                    CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                    DocumentTypeCollection docTypes = null;

                    ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
                    // The process's capture settings supply the classification group, and the
                    // document types of that group provide the display names.
                    ProcessCaptureSettings setting = processCommonRepository.GetProcessCaptureSettings(processIdentity);

                    // Without a classification group id, docTypes stays null, and the identities
                    // are returned with Id only.
                    if (setting != null && setting.ClassificationGroup != null && !string.IsNullOrWhiteSpace(setting.ClassificationGroup.Id))
                    {
                        docTypes = captureConfigurationReader.GetDocumentTypes(setting.ClassificationGroup);
                    }

                    if (docTypes != null && docTypes.Count > 0)
                    {
                        // we need to get document type name and document type description 
                        foreach (DocumentTypeIdentity identity in docTypeCollection)
                        {
                            // Ids are matched by string equality. Example: three mapped ids of
                            // which the group knows two give two named identities, and the third
                            // keeps no name.
                            DocumentType doctype = docTypes.FirstOrDefault(candidate => candidate.Identity.Id == identity.Id);

                            if (doctype != null)
                            {
                                identity.Name = doctype.Identity.Name;
                            }
                        }
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
            return docTypeCollection;
        }

        /// <summary>
        /// Gets the Export Connector mappings.
        /// </summary>
        /// <param name="documentTypeIdentity">Document type identity.</param>
        /// <param name="processIdentity">Process Identity.</param>
        /// <returns>ExportConnector mapping.</returns>
        public ExportConnectorMappingCollection GetExportConnectorMappings(DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity)
        {
            // The result is empty rather than null when no mapping matches the pair.
            ExportConnectorMappingCollection exportConnectorMappingCollection = new ExportConnectorMappingCollection();
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // CONNECTOR_ID is read from the mapping table itself, and the connector table only
                // adds names and the date. ORDER BY CONNECTOR_ORDER returns the mappings in
                // ascending order.
                string strSql = @"SELECT ECM.CONNECTOR_ID,CONNECTOR_NAME,CONNECTOR_DISPLAY_NAME,EC.LAST_MODIFIED_DATE,CONNECTOR_ORDER,SETUP_MAPPINGS_XML FROM EXPORT_CONNECTOR_MAPPING ECM
                               LEFT JOIN  EXPORT_CONNECTOR EC ON ECM.CONNECTOR_ID = EC.CONNECTOR_ID
                               WHERE DOCUMENT_TYPE_ID = @DOCUMENT_TYPE_ID
                               AND PROCESS_ID = @PROCESS_ID ORDER BY CONNECTOR_ORDER";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@DOCUMENT_TYPE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(documentTypeIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        ExportConnectorMapping exportConnectorMapping = new ExportConnectorMapping();
                        ExportConnectorIdentity exportConnectorIdentity = new ExportConnectorIdentity();
                        exportConnectorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        exportConnectorIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        exportConnectorIdentity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        exportConnectorIdentity.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        exportConnectorMapping.ConnectorIdentity = exportConnectorIdentity;
                        exportConnectorMapping.Order = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // The document type and process ids are copied from the arguments rather
                        // than read from the row, because the WHERE clause already fixes them.
                        exportConnectorMapping.DocumentTypeId = documentTypeIdentity.Id;
                        exportConnectorMapping.ProcessId = processIdentity.Id;
                        string setXml = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        XmlDocument setupXml = new XmlDocument();
                        setupXml.LoadXml(setXml);

                        //Decrypt Connector settings data
                        this.DecryptUserNameAndPassword(setupXml, GlobalSettings.SecurityKey);
                        exportConnectorMapping.Settings = setupXml.InnerXml;

                        exportConnectorMappingCollection.Add(exportConnectorMapping);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }

            return exportConnectorMappingCollection;
        }

        /// <summary>
        /// Exports the Export Connector configuration.
        /// </summary>
        /// <param name="connector">The Export Connector configuration.</param>
        /// <returns>Export Connector configuration.</returns>
        public ExportConnectorConfigurationCollection ExportConnectorConfiguration(ExportConnectorIdentity connector)
        {
            // The identity is required, and its Id is the only filter.
            ArgumentValidator.ValidateForNotNull("connector", connector);
            ExportConnectorConfigurationCollection collection = new ExportConnectorConfigurationCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The INNER JOIN gives one row per mapping, so a connector without mappings yields
                // no rows at all. The column order differs from GetExportConnector, with
                // SETUP_VERSION at 4, RELEASE_MODULE at 7 and SETUP_MODULE at 8, and the reads
                // below follow this SELECT.
                string strSql = @"SELECT EC.CONNECTOR_ID, EC.CONNECTOR_NAME, EC.CONNECTOR_DISPLAY_NAME, EC.SETUP_PROG_ID, EC.SETUP_VERSION, EC.RELEASE_PROG_ID, EC.RELASE_VERSION, EC.RELEASE_MODULE, EC.SETUP_MODULE,
                            EC.SCRIPT_ID, EC.REMAIN_LOADED, EC.SUPPORTS_MULTIPLE_INSTANCES, EC.SUPPORTS_ORIGINAL_FILE_NAME, EC.SUPPORTS_NON_IMAGE_FILES, ECM.PROCESS_ID, ECM.DOCUMENT_TYPE_ID, ECM.SETUP_MAPPINGS_XML, ECM.CONNECTOR_ORDER FROM
                            EXPORT_CONNECTOR EC INNER JOIN EXPORT_CONNECTOR_MAPPING ECM ON EC.CONNECTOR_ID = ECM.CONNECTOR_ID WHERE EC.CONNECTOR_ID = @ExportConnectorId";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@ExportConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(connector.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Records whether the reader produced any row, so that an empty result can be
                    // reported after the loop.
                    bool isDataExists = false;
                    while (databaseReader.Read())
                    {
                        ExportConnectorConfiguration configuration = new ExportConnectorConfiguration();
                        configuration.ExportConnectorMapping.ConnectorIdentity = new ExportConnectorIdentity();
                        configuration.ExportConnectorMapping.ConnectorIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        configuration.ExportConnectorMapping.ConnectorIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        configuration.ExportConnectorMapping.ConnectorIdentity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        configuration.SetupProgId = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        configuration.SetupVersion = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        configuration.ReleaseProgId = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        configuration.ReleaseVersion = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        configuration.ReleaseModule = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        configuration.SetupModule = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        configuration.ScriptId = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        configuration.RemainLoaded = Convert.ToBoolean(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        configuration.SupportsMultipleInstances = Convert.ToBoolean(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        configuration.SupportsOriginalFileName = Convert.ToBoolean(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        configuration.SupportsNonImageFiles = Convert.ToBoolean(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        configuration.ProcessIdentity.AutomaticallyPopulate = false;
                        configuration.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(14));
                        configuration.DocumentTypeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(15));
                        // Settings are copied as stored, with no decryption, so the credentials in
                        // this configuration stay in their stored form, unlike the other read
                        // methods.
                        configuration.ExportConnectorMapping.Settings = Convert.ToString(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        configuration.ExportConnectorMapping.Order = Convert.ToInt16(databaseReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        collection.Add(configuration);
                        isDataExists = true;
                    }

                    // No rows means the connector either does not exist or has no mapping, and
                    // both cases become the user error RELEASE_MAPPING_NOT_FOUND. That exception
                    // is not a DbException, so it passes through the catch unchanged.
                    if (!isDataExists)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RELEASE_MAPPING_NOT_FOUND, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
            return collection;
        }

        /// <summary>
        /// Gets the Export connector mappings.
        /// </summary>
        /// <param name="exportConnectorIdentity">The Export connector identity.</param>
        /// <returns>Export connector mappings.</returns>
        public ExportConnectorMappingCollection GetExportConnectorMappings(ExportConnectorIdentity exportConnectorIdentity)
        {
            // The result is empty rather than null when the connector has no qualifying mappings.
            ExportConnectorMappingCollection exportConnectorMappingCollection = new ExportConnectorMappingCollection();
            ArgumentValidator.ValidateForNotNull("exportConnectorIdentity", exportConnectorIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // The MAX(VERSION) subqueries keep only the newest row of each process and
                // document type, so each mapping appears once rather than once per version. A
                // mapping whose process or document type has no row fails these comparisons and is
                // not returned.
                string strSql = @"SELECT EC.CONNECTOR_ID, CONNECTOR_NAME, CONNECTOR_DISPLAY_NAME, EC.LAST_MODIFIED_DATE, ECM.CONNECTOR_ORDER, ECM.SETUP_MAPPINGS_XML, 
                                    ECM.PROCESS_ID, ECM.DOCUMENT_TYPE_ID, BP.PROCESS_NAME, CDT.NAME FROM EXPORT_CONNECTOR_MAPPING ECM
                                    LEFT JOIN EXPORT_CONNECTOR EC ON ECM.CONNECTOR_ID = EC.CONNECTOR_ID
                                    LEFT JOIN BUSINESS_PROCESS BP ON ECM.PROCESS_ID = BP.PROCESS_ID
                                    LEFT JOIN CAPTURE_DOCUMENT_TYPE CDT ON ECM.DOCUMENT_TYPE_ID = CDT.ID
                                    WHERE EC.CONNECTOR_ID = @CONNECTOR_ID
                                        AND BP.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = BP.PROCESS_ID)
                                        AND CDT.VERSION = (SELECT MAX(VERSION) FROM CAPTURE_DOCUMENT_TYPE WHERE ID = CDT.ID)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorIdentity.Id));
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        ExportConnectorMapping exportConnectorMapping = new ExportConnectorMapping();
                        ExportConnectorIdentity identity = new ExportConnectorIdentity();
                        identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        identity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        identity.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        exportConnectorMapping.ConnectorIdentity = identity;
                        exportConnectorMapping.Order = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        string setXml = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        XmlDocument setupXml = new XmlDocument();
                        setupXml.LoadXml(setXml);

                        //Decrypt Connector settings data
                        this.DecryptUserNameAndPassword(setupXml, GlobalSettings.SecurityKey);
                        exportConnectorMapping.Settings = setupXml.InnerXml;
                        exportConnectorMapping.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        exportConnectorMapping.DocumentTypeId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
                        // The process and document type names come from the joined newest-version
                        // rows, converted with Convert.ToString.
                        exportConnectorMapping.ProcessName = Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        exportConnectorMapping.DocumentTypeName = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        exportConnectorMappingCollection.Add(exportConnectorMapping);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
            return exportConnectorMappingCollection;
        }

        /// <summary>
        /// Gets the Export Connector mappings.
        /// </summary>
        /// <param name="oldSecurityKey">Old Security Key</param>
        /// <returns>ExportConnector mapping.</returns>
        public ExportConnectorMappingForUpgradeCollection GetExportConnectorMappings(string oldSecurityKey)
        {

            // Collects every mapping in the table with its credentials decrypted under the
            // supplied key. EncryptExportConnectorMappings is the caller shown here.
            ExportConnectorMappingForUpgradeCollection connectorMappingForUpgradesCollection = new ExportConnectorMappingForUpgradeCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // There is no filter: every mapping row of every process is read.
                string strSql = @"SELECT PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML FROM EXPORT_CONNECTOR_MAPPING";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (databaseReader.Read())
                    {
                        ExportConnectorMappingForUpgrade connectorMappingForUpgradeModel = new ExportConnectorMappingForUpgrade();
                        connectorMappingForUpgradeModel.ProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        connectorMappingForUpgradeModel.DocumentTypeId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(1));
                        connectorMappingForUpgradeModel.ConnectorId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2));
                        connectorMappingForUpgradeModel.Order = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string setXml = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        XmlDocument setupXml = new XmlDocument();
                        setupXml.LoadXml(setXml);

                        //Decrypt Connector settings data
                        this.DecryptUserNameAndPassword(setupXml, oldSecurityKey);
                        connectorMappingForUpgradeModel.Settings = setupXml.InnerXml;
                        connectorMappingForUpgradesCollection.Add(connectorMappingForUpgradeModel);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }

            return connectorMappingForUpgradesCollection;
        }

        /// <summary>
        /// Decrypt the data.
        /// </summary>
        /// <param name="data">The data to decrypt.</param>
        /// <param name="oldSecurityKey">The old SecurityKey before upgrade.</param>
        /// <returns>Decrypted data.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Had to port as it is without changing much")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", Justification = "Had to port as it is without changing much")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA2204:DoNotCatchGeneralExceptionTypes", Justification = "Had to port as it is without changing much")]
        private string DecryptData(XmlNode data, string oldSecurityKey)
        {
            // Three outcomes: a missing node gives empty, empty text gives empty, and non-empty
            // text gives the decrypted text or empty on failure. A caller can tell failure from
            // empty input only by checking InnerText, as AddMapping does.
            string result = string.Empty;
            if (data != null)
            {
                result = data.InnerText;
                if (!string.IsNullOrEmpty(result))
                {
                    try
                    {
                        // The same application IV as EncryptData is used, so only text encrypted
                        // under the given key with that IV decrypts.
                        result = CryptoHelper.Decrypt(data.InnerText, ApplicationSettings.SecurityIV, oldSecurityKey);
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged and swallowed, unlike in EncryptData. This lets a
                        // read over many rows continue past one undecryptable value instead of
                        // aborting.
                        result = string.Empty;
                        Logger.LogMessage("Decrypted error: " + ex.Message, LogCategory.Database);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Decrypts the UserName & Password.
        /// </summary>
        /// <param name="xmlDocument">The Xml Document.</param>
        /// <param name="oldSecurityKey">The old Security Key before upgrade.</param>
        /// <returns>Returns Xml document.</returns>
        private XmlDocument DecryptUserNameAndPassword(XmlDocument xmlDocument, string oldSecurityKey)
        {
            // The document is changed in place and the same instance is returned. Every caller
            // shown ignores the return value and reads InnerXml from its own reference.
            XmlNode userName = xmlDocument.SelectSingleNode(UserNamePath);
            string strUsername = this.DecryptData(userName, oldSecurityKey);
            // An empty result, from a missing element, empty text or a failed decryption, leaves
            // the element untouched. Example: a user name decrypts but the password fails, giving
            // a plain user name next to a still-encrypted password.
            if (!string.IsNullOrEmpty(strUsername))
            {
                xmlDocument.SelectSingleNode(UserNamePath).InnerText = strUsername;
            }

            XmlNode password = xmlDocument.SelectSingleNode(PasswordPath);
            string strPassword = this.DecryptData(password, oldSecurityKey);
            // The password is handled independently of the user name, so one can be rewritten
            // while the other is not.
            if (!string.IsNullOrEmpty(strPassword))
            {
                xmlDocument.SelectSingleNode(PasswordPath).InnerText = strPassword;
            }

            return xmlDocument;
        }

        /// <summary>
        /// Updates the Export Connector.
        /// </summary>
        /// <param name="exportConnector">The Export Connector.</param>
        /// <exception cref="SqlException"/>
        public void UpdateExportConnector(ExportConnector exportConnector)
        {
            ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string strSql = "";

                // The two statements differ only in CONNECTOR_DISPLAY_NAME, so an empty display
                // name leaves the stored one unchanged. CONNECTOR_ID and CONNECTOR_NAME are never
                // updated by either statement.
                if (!string.IsNullOrEmpty(exportConnector.DisplayName))
                {
                    // The row is located by SETUP_PROG_ID, taken from the same object that
                    // supplies the new values. Every row with that value is updated, and a value
                    // with no row updates nothing without error.
                    strSql = @"UPDATE EXPORT_CONNECTOR SET SETUP_PROG_ID= @SETUP_PROG_ID, SETUP_MODULE = @SETUP_MODULE, SETUP_VERSION = @SETUP_VERSION , 
                       RELEASE_PROG_ID = @RELEASE_PROG_ID ,RELEASE_MODULE = @RELEASE_MODULE ,RELASE_VERSION = @RELASE_VERSION ,
                       SCRIPT_ID = @SCRIPT_ID, REMAIN_LOADED = @REMAIN_LOADED, 
                       CUSTOM_DATA_SUBSTITUTION = @CUSTOM_DATA_SUBSTITUTION,
                       SUPPORTS_ORIGINAL_FILE_NAME = @SUPPORTS_ORIGINAL_FILE_NAME, SUPPORTS_NON_IMAGE_FILES = @SUPPORTS_NON_IMAGE_FILES, 
					   SUPPORTS_MULTIPLE_INSTANCES = @SUPPORTS_MULTIPLE_INSTANCES,
                       CONNECTOR_DISPLAY_NAME = @CONNECTOR_DISPLAY_NAME,
                       LAST_MODIFIED_DATE = @LAST_MODIFIED_DATE WHERE SETUP_PROG_ID=@SETUP_PROG_ID";
                }
                else
                {
                    strSql = @"UPDATE EXPORT_CONNECTOR SET SETUP_PROG_ID= @SETUP_PROG_ID, SETUP_MODULE = @SETUP_MODULE, SETUP_VERSION = @SETUP_VERSION , 
                       RELEASE_PROG_ID = @RELEASE_PROG_ID ,RELEASE_MODULE = @RELEASE_MODULE ,RELASE_VERSION = @RELASE_VERSION ,
                       SCRIPT_ID = @SCRIPT_ID, REMAIN_LOADED = @REMAIN_LOADED, 
                       CUSTOM_DATA_SUBSTITUTION = @CUSTOM_DATA_SUBSTITUTION,
                       SUPPORTS_ORIGINAL_FILE_NAME = @SUPPORTS_ORIGINAL_FILE_NAME, SUPPORTS_NON_IMAGE_FILES = @SUPPORTS_NON_IMAGE_FILES, 
					   SUPPORTS_MULTIPLE_INSTANCES = @SUPPORTS_MULTIPLE_INSTANCES,                       
                       LAST_MODIFIED_DATE = @LAST_MODIFIED_DATE WHERE SETUP_PROG_ID=@SETUP_PROG_ID";
                }
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);

                if (string.IsNullOrEmpty(exportConnector.Identity.Id))
                {
                    exportConnector.Identity.Id = BinaryConverter.GenerateGuid();
                }

                databaseAccessor.AddInParameter(dbCommand, "@SETUP_PROG_ID", DbType.String, exportConnector.SetupProgId);
                databaseAccessor.AddInParameter(dbCommand, "@SETUP_MODULE", DbType.String, exportConnector.SetupModule);
                databaseAccessor.AddInParameter(dbCommand, "@SETUP_VERSION", DbType.String, exportConnector.SetupVersion);
                databaseAccessor.AddInParameter(dbCommand, "@RELEASE_PROG_ID", DbType.String, exportConnector.ReleaseProgId);
                databaseAccessor.AddInParameter(dbCommand, "@RELEASE_MODULE", DbType.String, exportConnector.ReleaseModule);
                databaseAccessor.AddInParameter(dbCommand, "@RELASE_VERSION", DbType.String, exportConnector.ReleaseVersion);
                databaseAccessor.AddInParameter(dbCommand, "@SCRIPT_ID", DbType.String, exportConnector.ScriptId);
                databaseAccessor.AddInParameter(dbCommand, "@REMAIN_LOADED", DbType.Boolean, exportConnector.RemainLoaded);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_MULTIPLE_INSTANCES", DbType.Boolean, exportConnector.SupportsMultipleInstances);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_ORIGINAL_FILE_NAME", DbType.Boolean, exportConnector.SupportsOriginalFileName);
                databaseAccessor.AddInParameter(dbCommand, "@SUPPORTS_NON_IMAGE_FILES", DbType.Boolean, exportConnector.SupportsNonImageFiles);
                // The modification stamp is refreshed from the local clock on every update,
                // whichever statement is used.
                databaseAccessor.AddInParameter(dbCommand, "@LAST_MODIFIED_DATE", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(dbCommand, "@CUSTOM_DATA_SUBSTITUTION", DbType.String, XmlConverter.ConvertToXml(exportConnector.CustomDataSubstitution));
                // The display name parameter is added only when the statement contains its
                // placeholder, keeping the parameters in step with the SQL chosen above.
                if (!string.IsNullOrEmpty(exportConnector.DisplayName))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CONNECTOR_DISPLAY_NAME", DbType.String, exportConnector.DisplayName);
                }

                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                // Duplicate-key errors become EXPORTCONNECTOR_ALREADY_EXISTS, as in
                // AddExportConnector. All other DbException errors become a generic system error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.EXPORTCONNECTOR_ALREADY_EXISTS, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
                }
            }
        }

        /// <summary>
        /// Encrypts the export connector mappings.
        /// </summary>
        /// <param name="oldSecurityKey">Old security key</param>
        /// <param name="newSecurityKey">New Security Key</param>
        public void EncryptExportConnectorMappings(string oldSecurityKey, string newSecurityKey)
        {
            // The key check inside this try is not a DbException, so an empty new key raises the
            // validator's exception unchanged. oldSecurityKey itself is not checked here.
            try
            {
                // Verify entry parameters
                ArgumentValidator.ValidateStringForNotNullOrEmpty("newSecurityKey", newSecurityKey);
                // Holds only the mappings whose credentials were re-encrypted. Mappings with no
                // credentials are left out and never rewritten.
                ExportConnectorMappingForUpgradeCollection exportConnectorMappingForUpgradesCollection = new ExportConnectorMappingForUpgradeCollection();

                // Every mapping is read with its credentials decrypted under the old key, so
                // Settings holds plain text wherever that decryption succeeded.
                ExportConnectorMappingForUpgradeCollection mappings = this.GetExportConnectorMappings(oldSecurityKey);

                // if there is any record continue
                if (mappings != null && mappings.Count > 0)
                {
                    foreach (ExportConnectorMappingForUpgrade exportConnectorMappingForUpgrade in mappings)
                    {
                        string strEncryptUsername = string.Empty;
                        string strEncryptPassword = string.Empty;
                        string settings = exportConnectorMappingForUpgrade.Settings;
                        bool isSecurityDataUpdated = false;
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(settings);
                        XmlNode username = xmlDocument.SelectSingleNode(UserNamePath);
                        // Only a present, non-empty user name is re-encrypted, using
                        // PasswordEncryption with the application IV and the new key.
                        if (username != null && !string.IsNullOrEmpty(username.InnerText))
                        {
                            strEncryptUsername = PasswordEncryption.Encrypt(username.InnerText, ApplicationSettings.SecurityIV, newSecurityKey);
                            xmlDocument.SelectSingleNode(UserNamePath).InnerText = strEncryptUsername;
                            isSecurityDataUpdated = true;
                        }

                        XmlNode password = xmlDocument.SelectSingleNode(PasswordPath);
                        // The password follows the same rule. Either credential alone is enough to
                        // mark the mapping for rewriting.
                        if (password != null && !string.IsNullOrEmpty(password.InnerText))
                        {
                            strEncryptPassword = PasswordEncryption.Encrypt(password.InnerText, ApplicationSettings.SecurityIV, newSecurityKey);
                            xmlDocument.SelectSingleNode(PasswordPath).InnerText = strEncryptPassword;
                            isSecurityDataUpdated = true;
                        }

                        // The serialized XML is stored back on the model whether or not anything
                        // changed. Only marked mappings reach the database.
                        exportConnectorMappingForUpgrade.Settings = xmlDocument.InnerXml;
                        if (isSecurityDataUpdated)
                        {
                            exportConnectorMappingForUpgradesCollection.Add(exportConnectorMappingForUpgrade);
                        }
                    }

                    // Nothing is written when no mapping carried credentials, which also avoids
                    // creating a connection for the write phase.
                    if (exportConnectorMappingForUpgradesCollection.Count > 0)
                    {
                        // One accessor serves the delete and insert of every marked mapping.
                        DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                        foreach (ExportConnectorMappingForUpgrade exportConnectorMappingForUpgrade in exportConnectorMappingForUpgradesCollection)
                        {
                            // Each row is replaced by a delete followed by an insert. Including
                            // CONNECTOR_ORDER in the key removes only the exact row that was read,
                            // not other rows of the same triple.
                            string strSql = "DELETE FROM EXPORT_CONNECTOR_MAPPING WHERE PROCESS_ID=@ProcessId AND DOCUMENT_TYPE_ID=@DocumentTypeId AND CONNECTOR_ID=@ConnectorId AND CONNECTOR_ORDER = @ConnectorOrder";
                            DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strSql);
                            databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.ProcessId));
                            databaseAccessor.AddInParameter(dbCommand, "@DocumentTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.DocumentTypeId));
                            databaseAccessor.AddInParameter(dbCommand, "@ConnectorId", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.ConnectorId));
                            databaseAccessor.AddInParameter(dbCommand, "@ConnectorOrder", DbType.Int16, exportConnectorMappingForUpgrade.Order);
                            databaseAccessor.ExecuteNonQuery(dbCommand);

                            // The re-inserted row keeps every value it was read with; only the
                            // setup XML now carries credentials under the new key.
                            string insertSql = @"INSERT INTO EXPORT_CONNECTOR_MAPPING (PROCESS_ID, DOCUMENT_TYPE_ID, CONNECTOR_ID, CONNECTOR_ORDER, SETUP_MAPPINGS_XML) 
                            VALUES (@PROCESS_ID, @DOCUMENT_TYPE_ID, @CONNECTOR_ID, @CONNECTOR_ORDER, @SETUP_MAPPINGS_XML)";
                            DatabaseCommand dbCommandInsert = databaseAccessor.GetSqlStringCommand(insertSql);
                            databaseAccessor.AddInParameter(dbCommandInsert, "@PROCESS_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.ProcessId));
                            databaseAccessor.AddInParameter(dbCommandInsert, "@DOCUMENT_TYPE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.DocumentTypeId));
                            databaseAccessor.AddInParameter(dbCommandInsert, "@CONNECTOR_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(exportConnectorMappingForUpgrade.ConnectorId));
                            databaseAccessor.AddInParameter(dbCommandInsert, "@CONNECTOR_ORDER", DbType.Int16, exportConnectorMappingForUpgrade.Order);
                            // The XML is bound as DbType.Xml, the same way
                            // SaveExportConnectorMappings writes it.
                            databaseAccessor.AddInParameter(dbCommandInsert, "@SETUP_MAPPINGS_XML", DbType.Xml, exportConnectorMappingForUpgrade.Settings);
                            databaseAccessor.ExecuteNonQuery(dbCommandInsert);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only database errors are translated. Exceptions from the XML parsing or from the
                // encryption above pass out of the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERR_UNEXPECTED_DATABASE_ERROR, dbException);
            }
        }
    }
}
