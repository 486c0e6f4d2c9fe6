/*
 * Loads the modules a client platform shows from the main database, optionally narrowed to those
 * linked to one persona. RetrieveModules builds a SQL query, binds the platform and, when a
 * persona is given, its binary id, then reads the rows in SORT_ORDER. The DATA column of each row
 * is deserialized from XML into a ModuleInfo, and its id, name and type are then taken from their
 * own columns. Database errors are rethrown as system exceptions with a module-retrieval error
 * code; the one-argument overload passes no persona.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.Common;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Integration.Model;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Client;

namespace DalsaTix.Repository.SqlCommon
{
    public class ClientCommonRepository : BaseRepository, IClientRepository
    {
        /// <summary>
        /// Writes one entry to the log, to see that logging from the client service works.
        /// </summary>
        public void DoWork()
        {
            DalsaTix.Common.Logging.Logger.LogMessage("ClientCommonRepository.DoWork", DalsaTix.Common.Logging.LogCategory.Diagnostic);
        }

        #region ModuleInformation

        #region Retrieve Modules
        /// <summary>
        /// Retrieves Modules for the given persona.
        /// </summary>
        /// <param name="personaInfo">Persona info of the Persona for which Modules are required.</param>
        /// <returns>List of module relevant to the given persona.</returns>
        public ModuleInfoCollection RetrieveModules(ClientPlatform clientType, PersonaInfo personaInfo)
        {
            try
            {
                ModuleInfoCollection moduleInfoCollection = new ModuleInfoCollection();
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Instance);

                string storedProcedureName = @"SELECT MODULE.ID, MODULE.NAME, MODULE.TYPE, MODULE.DATA 
                                            FROM MODULE";

                // With a persona, PERSONA_MODULE is added to FROM and joined in the WHERE clause,
                // so only modules mapped to that persona on that platform come back; without one,
                // every module of the platform does.
                if (personaInfo != null)
                {
                    storedProcedureName += ", PERSONA_MODULE WHERE PERSONA_MODULE.PERSONA_ID = @PersonaID AND MODULE.ID = PERSONA_MODULE.MODULE_ID AND MODULE.CLIENT_PLATFORM = @ClientType";
                }
                else
                {
                    storedProcedureName += " WHERE MODULE.CLIENT_PLATFORM = @ClientType";
                }
                storedProcedureName += " ORDER BY MODULE.SORT_ORDER";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(storedProcedureName);

                // @ClientType is bound in both cases because both WHERE clauses use it, while
                // @PersonaID is bound only when the query refers to it.
                databaseAccessor.AddInParameter(databaseCommand, "@ClientType", System.Data.DbType.Int16, (short)clientType);

                if (personaInfo != null)
                {
                    // The persona id is turned into a string and then into bytes to match the
                    // binary PERSONA_ID column; the reverse conversion is applied to MODULE.ID
                    // when rows are read.
                    databaseAccessor.AddInParameter(databaseCommand, "@PersonaID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(personaInfo.Id.ToString()));
                }
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // Column indexes follow the SELECT order (0 ID, 1 NAME, 2 TYPE, 3 DATA);
                        // the XML supplies the base object, and the three column values then
                        // overwrite whatever the XML held for those properties.
                        ModuleInfo moduleInfo = (ModuleInfo)(XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture), typeof(ModuleInfo)));
                        moduleInfo.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        moduleInfo.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        moduleInfo.ModuleType = (ModuleType)(Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));                        

                        moduleInfoCollection.Add(moduleInfo);
                    }
                }

                return moduleInfoCollection;
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped, so failures from XML conversion or casts propagate
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.E_RetrieveModuleDbException, dbException);
            }
        }

        /// <summary>
        /// Retrieves Modules.
        /// </summary>
        /// <returns>Collection of modules available in the system.</returns>
        public ModuleInfoCollection RetrieveModules(ClientPlatform clientType)
        {
            return RetrieveModules(clientType, null);
        }
        #endregion
        #endregion
    }
}
