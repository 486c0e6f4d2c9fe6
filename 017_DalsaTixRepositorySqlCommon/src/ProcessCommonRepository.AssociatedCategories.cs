/*
 * Reads process, skin and reference data from the main database for a process repository that is
 * split across several partial files. Every query method builds a DatabaseAccessor on
 * MainDBConnectionString, binds its parameters, reads the result and turns any DbException into a
 * system exception with DB_GET_ERROR. Identifiers are bound as binary values converted from their
 * string form and converted back when read. The category lookups and the server-variable read key
 * on an id plus a decimal version, so the identity must carry both; GetMapTypeAndVersion can
 * supply that version by writing the latest one back into the identity. The unused-item methods
 * split a caller's item list by type and send each group to its own check, and events are resolved
 * here by scanning every map tied to the case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Public Methods

        #region RoundDoubleToLong

        /// <summary>
        /// Rounds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>resultant value.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:Correct spelling in method name", Justification = "For Now no change in method name")]
        public long RoundDoubleToLong(double value)
        {
            // Adding 0.5 and then casting truncates toward zero, which gives half-up rounding for
            // non-negative input: 2.5 becomes 3.0 and then 3, while 2.49 becomes 2.99 and then 2.
            return (long)(value + 0.5);
        }

        #endregion

        #region GetAssociatedCategoryForProcess

        /// <summary>
        /// Gets the map type of the latest version of the process and stores that version in the identity.
        /// </summary>
        /// <param name="processIdentity">The processIdentity.</param>
        /// <param name="status">The status filter.</param>
        /// <returns></returns>
        /// <exception cref="PersistenceException">The exception thrown by the function to the business layer.</exception>
        public ProcessType GetMapTypeAndVersion(ProcessIdentity processIdentity, ProcessStatusType status)
        {
            // The id must be present because it is converted to the binary key used twice in the
            // query.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);


            // This is the value returned when no row matches; in that case the identity's Version
            // is left exactly as the caller set it.
            ProcessType mapType = ProcessType.Regular;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                // The {0} placeholder takes the optional status clause. The clause is applied on
                // top of the latest-version match, so if the latest version has a different
                // status, no row is read even when an older version has the requested status.
                string sqlCommand = @"SELECT PROCESS_TYPE, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId" +
                                 " AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)" +
                                 " {0} ";


                // Unknown means no status filter. The clause and the @Status parameter (added
                // below under the same test) must stay in step, or the command would name an
                // unbound parameter or carry an unused one.
                if (status == ProcessStatusType.Unknown)
                    sqlCommand = string.Format(CultureInfo.InvariantCulture, sqlCommand, string.Empty);
                else
                    sqlCommand = string.Format(CultureInfo.InvariantCulture, sqlCommand, " and STATUS = @Status");

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // @ProcessId appears in both the outer query and the MAX subquery, but it is bound
                // only once by name.
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

                if (status != ProcessStatusType.Unknown)
                    databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, status);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // At most one row is used; the MAX subquery normally narrows the match to a
                    // single version.
                    if (dataReader.Read())
                    {
                        // PROCESS_TYPE is read as a 16-bit integer and cast to the enum. The
                        // version is written back into the caller's identity as a side effect, so
                        // later id-and-version lookups can use it.
                        mapType = (ProcessType)Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        processIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException e)
            {
                // Database failures reach the business layer only as this wrapped system
                // exception; other exception types pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, e);
            } // End Catch

            return mapType;
        }


        /// <summary>
        /// Returns the latest version of each process whose latest version has a PROCESS_REFERENCE
        /// row for the given reference type and id. When nothing matches, the result is an empty
        /// collection, not null.
        /// </summary>
        public ProcessIdentityCollection GetProcessReferences(string referenceId, short referenceType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("referenceId", referenceId);

            ProcessIdentityCollection _processesReferenced = new ProcessIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                // P2 finds the highest version per process, and joining it back to P1 picks up
                // that version's name. PR is then joined on both id and version, so a reference
                // held only by an older version is not reported. For example, if process X has
                // versions 1.0 and 2.0 and only 1.0 references the id, X is not returned.
                string sqlCommand = @"SELECT LATESTPROCESS.PROCESS_ID, LATESTPROCESS.PROCESS_NAME, LATESTPROCESS.VERSION 
                           FROM PROCESS_REFERENCE PR INNER JOIN 
                           (SELECT P1.PROCESS_ID, P1.PROCESS_NAME, P1.VERSION
                            FROM BUSINESS_PROCESS P1 INNER JOIN (SELECT PROCESS_ID, MAX(VERSION) AS VERSION FROM BUSINESS_PROCESS GROUP BY PROCESS_ID) P2 
                            ON P1.PROCESS_ID = P2.PROCESS_ID AND P1.VERSION = P2.VERSION) LATESTPROCESS
                           ON PR.PROCESS_ID = LATESTPROCESS.PROCESS_ID AND PR.VERSION = LATESTPROCESS.VERSION
                           WHERE PR.REFERENCE_TYPE = @customservicereferencetype
                           AND PR.REFERENCE_ID = @customserviceId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@customserviceId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId));
                // The reference type is bound as Int16 to match the short parameter.
                databaseAccessor.AddInParameter(databaseCommand, "@customservicereferencetype", DbType.Int16, referenceType);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (dataReader.Read())
                    {
                        ProcessIdentity _processInfo = new ProcessIdentity();

                        // The binary id column is cast to byte[] and turned back into the string
                        // form that ConvertStringToByte accepts.
                        _processInfo.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        _processInfo.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        _processInfo.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        _processesReferenced.Add(_processInfo);
                    }

                    // Returning inside the using block still disposes the reader before the method
                    // exits.
                    return _processesReferenced;
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, e);
            } // End Catch
        }

        public CategoryIdentity GetAssociatedCategoryForProcess(ProcessIdentity processIdentity)
        {
            // Only null is rejected here. The lookup also needs Id and Version to be set, because
            // it matches one exact version.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            return InternalGetAssociatedCategoryForProcess(processIdentity);
        }

        public CategoryIdentity GetAssociatedCategoryForSkin(SkinIdentity skinIdentity)
        {
            // Like the process variant, the lookup matches the skin's id and version exactly.
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

            return InternalGetAssociatedCategoryForSkin(skinIdentity);
        }

        /// <summary>
        /// Does multiple versions exist.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <returns></returns>
        /// <exception cref="PersistenceException">The exception thrown by the function to the business layer.</exception>
        public bool DoesMultipleVersionsExist(ProcessIdentity identity)
        {
            // Id is not checked for empty here; it goes straight into the binary conversion below.
            ArgumentValidator.ValidateForNotNull("identity", identity);

            Boolean _result = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                string sqlCommand = "SELECT COUNT(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessID";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));

                // The count covers every stored version of the process. Only two or more rows give
                // true, so a process with a single version, or with no rows at all, gives false.
                _result = (Convert.ToInt32(databaseAccessor.ExecuteScalar(databaseCommand), CultureInfo.InvariantCulture) > 1);
            }
            catch (DbException _e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, _e);
            } // End Catch

            return _result;
        }

        #endregion

        #region GetProcessUnusedItems

        public ProcessItemCollection GetProcessUnusedItems(ProcessIdentity processIdentity,
                                                            ProcessItemCollection processItems)
        {
            //validate parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // The result is built in a fixed order: unused variables, states, milestones, roles,
            // then events. Items of any other type are dropped without being checked.
            ArgumentValidator.ValidateForNotNull("processItems", processItems);

            #region store the items list filtered by item type particular
            ProcessItemCollection unUsedItemsList = new ProcessItemCollection();

            //filter processItems on Variables
            List<ProcessItem> unUsedVariables = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  // Each FindAll pass walks the whole input list, so every item is tested once per
                  // type.
                  return (item.ItemType == ProcessItemType.MapVariable);
              }
            );

            // The per-type helper is called only when its group is non-empty, which skips a lookup
            // for types the caller did not send.
            if (unUsedVariables.Count > 0)
                unUsedItemsList.AddRange(GetProcessUnusedVariables(processIdentity, unUsedVariables));

            //filter processItems on States
            List<ProcessItem> unUsedStates = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.State);
              }
            );

            if (unUsedStates.Count > 0)
                unUsedItemsList.AddRange(GetProcessUnusedStates(processIdentity, unUsedStates));

            //filter processItems on Milestones
            List<ProcessItem> unUsedMilestones = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.Milestone);
              }
            );

            if (unUsedMilestones.Count > 0)
                unUsedItemsList.AddRange(GetProcessUnusedMilestones(processIdentity, unUsedMilestones));

            //filter processItems on Roles
            List<ProcessItem> unUsedRoles = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.Role);
              }
            );

            if (unUsedRoles.Count > 0)
                unUsedItemsList.AddRange(GetProcessUnusedRoles(processIdentity, unUsedRoles));

            //filter processItems on Events
            List<ProcessItem> unUsedEvents = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.ProcessEvent);
              }
            );

            ProcessItemCollection unusedCaseEvents = new ProcessItemCollection();

            // Events have no batch helper here; each one is checked separately against the case
            // and every map tied to it.
            if (unUsedEvents.Count > 0)
            {
                CaseIdentity caseIdentity = new CaseIdentity();
                // The process id serves as the case id, so the event check looks at the maps
                // linked to this process.
                caseIdentity.CaseId = processIdentity.Id;
                foreach (ProcessItem currentItem in unUsedEvents)
                {
                    //if the event is not in use then add it to array list
                    if (!IsEventInUseInCaseOrFragments(caseIdentity, currentItem.Name))
                    {
                        // The unused event is rebuilt with only its name and type, so any other
                        // properties of the input item are not carried into the result.
                        unusedCaseEvents.Add(new ProcessItem { Name = currentItem.Name, ItemType = ProcessItemType.ProcessEvent });
                    }
                }
                unUsedItemsList.AddRange(unusedCaseEvents);
            }

            #endregion

            return unUsedItemsList;
        }

        #endregion

        #region GetSkinUnusedItems

        public ProcessItemCollection GetSkinUnusedItems(ProcessIdentity processIdentity,
                                                    ProcessItemCollection processItems)
        {
            //validate parameters
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Only variables and roles are checked for skins. States, milestones, events and other
            // types are dropped.
            ArgumentValidator.ValidateForNotNull("processItems", processItems);

            #region store the items list filtered by item type particular
            ProcessItemCollection unUsedItemsList = new ProcessItemCollection();

            //filter processItems on Variables
            List<ProcessItem> unUsedVariables = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.MapVariable);
              }
            );

            if (unUsedVariables.Count > 0)
                unUsedItemsList.AddRange(GetTemplateUnusedVariables(processIdentity, unUsedVariables));

            //filter processItems on Roles
            List<ProcessItem> unUsedRoles = processItems.FindAll(
              delegate(ProcessItem item)
              {
                  return (item.ItemType == ProcessItemType.Role);
              }
            );

            if (unUsedRoles.Count > 0)
                unUsedItemsList.AddRange(GetProcessUnusedRoles(processIdentity, unUsedRoles));
            #endregion

            return unUsedItemsList;
        }
        #endregion

        #region IsEventInUseInCaseOrFragments
        public bool IsEventInUseInCaseOrFragments(CaseIdentity caseIdentity, string eventName)
        {
            //validate parameters
            ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);
            // Both the case and a non-empty event name are required before any map is queried.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            bool isEventUsed = false;

            // The identity carries only the id, with no name or version, because only the id is
            // passed on to find the associated maps.
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = caseIdentity.CaseId;

            //get all maps associated with the case  
            ProcessIdentityCollection activeMaps = GetProcessesAssociatedMaps(processIdentity, false);

            //check in each map defination
            foreach (ProcessIdentity activeMap in activeMaps)
            {
                // The loop stops at the first map that uses the event, so later maps are not
                // queried once a match is found.
                isEventUsed = IsCaseEventAssociated(activeMap.Id, eventName);
                if(isEventUsed)
                {
                    break;
                }
            }

            return isEventUsed; //return false if event is not present in any case map anywhere ie case itself or case sub maps
        }
        #endregion

        #endregion

        #region Private Member Methods

        #region InternalGetAssociatedCategoryForProcess

        /// <summary>
        /// Gets the internal associated category for process.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns></returns>
        /// <exception cref="PersistenceException">The exception thrown by the function to the business layer.</exception>
        private CategoryIdentity InternalGetAssociatedCategoryForProcess(ProcessIdentity processIdentity)
        {
            // This check repeats the public wrapper's check, so the method stays guarded if
            // another caller in the class uses it directly.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            CategoryIdentity category = new CategoryIdentity();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                DatabaseCommand databaseCommand = null;
                StringBuilder sqlCommand = new
                    StringBuilder(@"SELECT CATEGORY_ID
                                   FROM BUSINESS_PROCESS
                                   WHERE PROCESS_ID = @Id AND VERSION = @Version");

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version is bound as Decimal and compared for equality, so it must match the
                // stored version value exactly.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // A missing row is reported as a user-level not-found error instead of an
                    // empty category. The catch below converts only DbException, so this error is
                    // not rewrapped as DB_GET_ERROR.
                    if (!dataReader.Read())
                        throw ExceptionHandler.CreateUserException(ErrorCode.DB_OBJECT_NOT_FOUND, null);

                    // CATEGORY_ID comes back as bytes and is turned into the string id form used
                    // by the rest of the model.
                    category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                }
            }
            catch (DbException _e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, _e);
            } // End Catch

            return category;
        }

        #endregion

        #region InitializeVariableAssociation

        /// <summary>
        /// Function to initialize s the variable association.
        /// </summary>
        /// <param name="processIdentity">The processIdentity.</param>
        /// <returns></returns>
        private VariableAssociation InitializeVariableAssociation(ProcessIdentity processIdentity)
        {
            // Builds a directly associated variable association that points at the process. It
            // takes the process id and name, and it gives the identity a fresh VariableIdentity
            // with an empty display name, not null.
            VariableAssociation association = new VariableAssociation();
            association.AssociationType = AssociationType.DirectlyAssociated;
            association.Identity = new VariableIdentity();
            association.Identity.DisplayName = string.Empty;
            association.Id = processIdentity.Id;
            association.Name = processIdentity.Name;

            return association;
        }

        #endregion

        #region internal GetAssociatedCategoryForSkin

        /// <summary>
        /// Gets the associated category for skin.
        /// </summary>
        /// <param name="skinIdentity">The skinIdentity.</param>
        /// <returns></returns>
        private CategoryIdentity InternalGetAssociatedCategoryForSkin(SkinIdentity skinIdentity)
        {
            // This is the same lookup as the process category read, but it works on PROCESS_SKIN
            // with the skin's id and version.
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

            CategoryIdentity category = new CategoryIdentity();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                DatabaseCommand databaseCommand = null;
                StringBuilder sqlCommand = new
                    StringBuilder(@"SELECT CATEGORY_ID
                                   FROM PROCESS_SKIN
                                   WHERE SKIN_ID = @Id AND VERSION = @Version");

                databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, skinIdentity.Version);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // If no skin row matches that id and version, the method raises the same
                    // not-found user exception as the process lookup.
                    if (!dataReader.Read())
                        throw ExceptionHandler.CreateUserException(ErrorCode.DB_OBJECT_NOT_FOUND, null);

                    category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                }
            }
            catch (DbException _e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, _e);
            } // End Catch

            return category;
        }

        #endregion

        #region IsProcessNameUnique

        /// <summary>
        /// Any BUSINESS_PROCESS row with an exactly equal name, in any process or version, makes
        /// the name count as taken.
        /// </summary>
        private bool IsProcessNameUnique(string name)
        {
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                StringBuilder sqlCommand = new
                    StringBuilder(@" SELECT PROCESS_NAME
										         FROM BUSINESS_PROCESS
										         WHERE PROCESS_NAME = @Name");
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand.ToString());
                // The name is bound as a string parameter and not put into the SQL text, so quotes
                // in a name cannot change the query.
                databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, name);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // The first row is enough to decide the result, so the other matching rows are
                    // never read.
                    if (dataReader.Read())
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (DbException _e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, _e);
            } // End Catch
        }

        #endregion

        #region GetMapDynamicFinishTimeAndActivityNotificationAssociatedServerVariables

        /// <summary>
        /// Gets the map associated variables for dynamic finish time and activity notification.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="mapAssociations">The map associations.</param>
        /// <exception cref="PersistenceException">The exception thrown by the function to the business layer.</exception>
        private void GetMapDynamicFinishTimeAndActivityNotificationAssociatedServerVariables(ProcessIdentity processIdentity, VariableAssociationCollection mapAssociations)
        {
            // The name is required because it becomes the node name on every association this
            // method adds.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processName", processIdentity.Name);
            // Results are added to the caller's collection and nothing is returned, so the caller
            // owns and keeps whatever was already in it.
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);

            // Begin the try..
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, new DatabaseType());
                // The query joins VARIABLE to the given process version on any of five reference
                // columns: finish time, email subject, email content, email URL and dynamic
                // budget. Each row is one referenced variable, repeated alongside all five column
                // values.
                string sqlCommand = @"SELECT FINISH_TIME_VARID, EMAIL_SUBJECT_VAR_ID, EMAIL_CONTENT_VAR_ID, EMAIL_URL_VAR_ID ,VARIABLE.VAR_ID, VARIABLE.DISPLAY_NAME, DYNAMIC_BUDGET
	                         FROM VARIABLE, BUSINESS_PROCESS WHERE ( VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_SUBJECT_VAR_ID or 
	                          VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_CONTENT_VAR_ID or VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_URL_VAR_ID 
                                or VARIABLE.VAR_ID = BUSINESS_PROCESS.FINISH_TIME_VARID or VARIABLE.VAR_ID = BUSINESS_PROCESS.DYNAMIC_BUDGET)
	                           AND VARIABLE.OWNER_ID = @serverId AND 
	                         BUSINESS_PROCESS.PROCESS_ID = @ProcessId AND BUSINESS_PROCESS.VERSION = @Version";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // Only variables owned by the configured server id are matched, so variables with
                // other owners are not reported here.
                databaseAccessor.AddInParameter(databaseCommand, "@serverId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // For each row, the variable's own id is compared with each of the five
                    // reference columns. A single variable named by two columns produces two
                    // associations with different Usage values.
                    while (dataReader.Read())
                    {
                        // Values are trimmed so that padded ids still compare equal. The display
                        // name is not trimmed because it is only shown, not compared.
                        string sentFinishTime = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string sentSubject = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string sentContent = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string sentURL = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        string sentVarID = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        string sentDisplayName = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string sentBudget = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        // An empty reference column means that role has no variable, so its check
                        // is skipped.
                        if (!string.IsNullOrEmpty(sentFinishTime))
                        {
                            // For example, if VAR_ID is "A", FINISH_TIME_VARID is "A" and
                            // EMAIL_SUBJECT_VAR_ID is "B", only this finish-date association is
                            // created for the row; the row for variable "B" handles the subject.
                            if (sentVarID == sentFinishTime)
                            {
                                VariableAssociation association = new VariableAssociation();
                                association.AssociationType = AssociationType.DirectlyAssociated;
                                association.Identity.Id = sentFinishTime;
                                association.Usage = Usage.MapFinishDateVariable;
                                // Every association from this method gets the server caption as
                                // its parent name, marking it as a server-owned variable.
                                association.ParentVariable.Name = Strings.GetString(StringName.ServerCaption);
                                association.Name = sentDisplayName;
                                association.NodeIdentity.Name = processIdentity.Name;
                                association.Id = sentVarID;
                                mapAssociations.AddUniqueVariableAssociation(association);
                            }
                        }

                        // The subject, content and URL checks below follow the same pattern, and
                        // each tags its association with its own notification Usage.
                        if (!string.IsNullOrEmpty(sentSubject))
                        {
                            if (sentVarID == sentSubject)
                            {
                                VariableAssociation association = new VariableAssociation();
                                association.AssociationType = AssociationType.DirectlyAssociated;
                                association.Identity.Name = sentSubject;
                                association.Usage = Usage.MapNotificationSubject;
                                association.ParentVariable.Name = Strings.GetString(StringName.ServerCaption);
                                association.Name = sentDisplayName;
                                association.NodeIdentity.Name = processIdentity.Name;
                                association.Id = sentVarID;
                                mapAssociations.AddUniqueVariableAssociation(association);
                            }
                        }

                        if (!string.IsNullOrEmpty(sentContent))
                        {
                            if (sentVarID == sentContent)
                            {
                                VariableAssociation association = new VariableAssociation();
                                association.AssociationType = AssociationType.DirectlyAssociated;
                                association.Identity.Name = sentContent;
                                association.Usage = Usage.MapNotificationContent;
                                association.ParentVariable.Name = Strings.GetString(StringName.ServerCaption);
                                association.Name = sentDisplayName;
                                association.NodeIdentity.Name = processIdentity.Name;
                                association.Id = sentVarID;
                                mapAssociations.AddUniqueVariableAssociation(association);
                            }
                        }

                        if (!string.IsNullOrEmpty(sentURL))
                        {
                            if (sentVarID == sentURL)
                            {
                                VariableAssociation association = new VariableAssociation();
                                association.AssociationType = AssociationType.DirectlyAssociated;
                                association.Identity.Name = sentURL;
                                association.Usage = Usage.MapNotificationURL;
                                association.ParentVariable.Name = Strings.GetString(StringName.ServerCaption);
                                association.Name = sentDisplayName;
                                association.NodeIdentity.Name = processIdentity.Name;
                                association.Id = sentVarID;
                                mapAssociations.AddUniqueVariableAssociation(association);
                            }
                        }

                        // Dynamic Budget
                        if (!string.IsNullOrEmpty(sentBudget))
                        {
                            if (sentVarID == sentBudget)
                            {
                                VariableAssociation association = new VariableAssociation();
                                association.AssociationType = AssociationType.DirectlyAssociated;
                                association.Identity.Name = sentBudget;
                                association.Usage = Usage.MapTotalDynamicBudget;
                                association.ParentVariable.Name = Strings.GetString(StringName.ServerCaption);
                                association.Name = sentDisplayName;
                                association.NodeIdentity.Name = processIdentity.Name;
                                association.Id = sentVarID;
                                mapAssociations.AddUniqueVariableAssociation(association);
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // Only DbException is wrapped. A failure inside the row handling that is not a
                // database error escapes unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_GET_ERROR, e);
            } // End Catch
        }
        #endregion
        #endregion
    }
}
