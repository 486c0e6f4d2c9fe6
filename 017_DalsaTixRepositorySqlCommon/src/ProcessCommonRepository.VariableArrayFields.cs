/*
 * Fills in field details on a process's variables from the VARIABLE table, and reads process map
 * rows into ProcessData objects, as members of a partial repository class. The two Populate
 * methods change a VariableCollection in place. For each variable they query rows owned by either
 * the process version or the associated case version, use CaptureVariableProcessor or
 * EntityFieldProcessing to resolve the field that the variable's compound id points at, and then
 * put back the variable's original Identity.Id. InternalGetMapsForUserBasedOnType runs SQL text
 * built by SetupStringForGetMapsForUserBasedOnType and maps each row by column position into a
 * ProcessDataCollection.
 */
#region

using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {

        /// <summary>
        /// Based on the process id, go look up the variable info in the database.
        /// </summary>
        /// <param name="processId"></param>
        /// <param name="version"></param>
        /// <param name="associatedCaseId"></param>
        /// <param name="associatedCaseVersion"></param>
        /// <param name="variableDetails"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok")]
        private void PopulateCaptureFieldsInVariableArrayIfNeeded(string processId, double version, string associatedCaseId, double associatedCaseVersion, VariableCollection variableDetails)
        {
            // Works on the collection's own Variable objects, so Value and VariableType changes
            // are visible to the caller without any return value.
            foreach (Variable item in variableDetails)
            {
                // Null items and items without a value are skipped entirely; the non-null Value is
                // also required by the ToString call below.
                if (item != null && item.Value != null)
                {
                    //Get the variable version we want
                    bool categorySet = false;
                    // A category whose Id is empty counts as no category, so the query then
                    // matches the variable in any category.
                    if (item.Category != null && !String.IsNullOrEmpty(item.Category.Id))
                    {
                        categorySet = true;
                    }

                    // A new accessor is built for each variable that passes the null checks, so a
                    // large collection means one query per variable.
                    var dbMaintain = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                    // The OR lets a variable stored under either the process version or the
                    // associated case version match; XML expression variables are excluded by
                    // type.
                    string sql = @" SELECT VAR_TYPE, VAR_VALUE 
                                FROM VARIABLE WITH (NOLOCK)
                                WHERE ((OWNER_ID = @OwnerId AND VERSION = @Version) OR (OWNER_ID = @AssociatedCaseId AND VERSION = @AssociatedCaseVersion)) AND VAR_ID = @VarId AND VAR_TYPE !=@XmlExpression";
                    // This check must stay paired with the one that adds @CategoryId below, or the
                    // command would reference a parameter that was never supplied.
                    if (categorySet)
                    {
                        sql = sql + " AND CATEGORY_ID = @CategoryId";
                    }

                    //split out the process id
                    string originalId = item.Identity.Id;
                    // Only the part before the first underscore is sent as VAR_ID. For example,
                    // "Order_Total" splits into "Order" and "Total", and "Order" is queried; an id
                    // with no underscore is used whole.
                    string[] splitOutProcessId = item.Identity.Id.Split('_');
                    // displayName, fieldName and fieldKey are passed by ref to
                    // ProcessPotentialField, which fills them from the full id; they start as the
                    // id, an empty string and an empty string.
                    string displayName = item.Identity.Id;                    
                    string fieldName = string.Empty;
                    string fieldKey = string.Empty;
                    short fieldType = 0;
                    // Holds the in-memory value as text until a matching row replaces it with the
                    // stored VAR_VALUE.
                    string strVariableVal = item.Value.ToString();

                    CaptureVariableType captureVariableType = CaptureVariableType.Unknown;
                    DatabaseCommand dbCommandMaintain = dbMaintain.GetSqlStringCommand(sql);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    dbMaintain.AddInParameter(dbCommandMaintain, "@Version", DbType.Decimal, version);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dbMaintain.AddInParameter(dbCommandMaintain, "@AssociatedCaseVersion", DbType.Decimal, associatedCaseVersion);
                    // Uses the first segment of the split id.
                    dbMaintain.AddInParameter(dbCommandMaintain, "@VarId", DbType.String, splitOutProcessId[0]);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@XmlExpression", DbType.Int16, VariableType.XmlExpression);
                    if (categorySet)
                    {
                        dbMaintain.AddInParameter(dbCommandMaintain, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(item.Category.Id));
                    }

                    using (var reader = dbMaintain.ExecuteReader(dbCommandMaintain))
                    {
                        // Only the first row is used. There is no ORDER BY, so when both the
                        // process and the case hold a match, the row read is whichever one the
                        // server returns first.
                        if (reader.Read())
                        {
                            //Retrieve any field values for a Capture potential field.
                            var retrieveVariableValue = new RetrieveVariableValue();
                            var summary = new VariableSummary();
                            summary.Identity = item.Identity;

                            // The variable's type is overwritten from the database even when it
                            // turns out not to be a capture type; in that case its Value is left
                            // alone.
                            item.VariableType = (VariableType)Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            // From here on, strVariableVal holds the stored text rather than the
                            // in-memory value, and this stored text is what ProcessCaptureField
                            // receives.
                            strVariableVal = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            // Only the two capture types get field resolution; for any other type
                            // the loop moves on after the type update above.
                            if (item.VariableType == VariableType.CaptureObject || item.VariableType == VariableType.CaptureDataSynchronization)
                            {
                                //Break out the variable name into three parts, name, field key and field name
                                if (item.VariableType == VariableType.CaptureObject)
                                {
                                    // The capture kind and the numeric fieldType are set together
                                    // so that the processor calls below receive matching values.
                                    captureVariableType = CaptureVariableType.Capture;
                                    fieldType = (short)VariableType.CaptureObject;
                                    CaptureVariableProcessor.ProcessPotentialField(VariableType.CaptureObject, ref displayName, ref fieldName, ref fieldKey);
                                }
                                else if (item.VariableType == VariableType.CaptureDataSynchronization)
                                {
                                    captureVariableType = CaptureVariableType.SynchronizationModule;
                                    fieldType = (short)VariableType.CaptureDataSynchronization;
                                    CaptureVariableProcessor.ProcessPotentialField(VariableType.CaptureDataSynchronization, ref displayName, ref fieldName, ref fieldKey);
                                }

                                //if the field name is empty we want xml
                                if (String.IsNullOrEmpty(fieldName) && !retrieveVariableValue.ReturnXmlForCaptureVariables)
                                {
                                    // summary carries only the variable's Identity at this point,
                                    // and ProcessCaptureVariable fills it by ref before its Value
                                    // is copied onto the item.
                                    try
                                    {
                                        //Since there's no supplied field key, we need to return the xml of the capture variable
                                        CaptureVariableProcessor.ProcessCaptureVariable(captureVariableType, ref fieldType, ref summary);
                                        item.Value = summary.Value;
                                    }
                                    catch (Exception)
                                    {
                                        // If we failed, keep the current value
                                    }
                                }
                                else
                                {
                                    //Attempt to read in the capture variable XML in the database and retrieve the variable field.
                                    CaptureVariableProcessor.ProcessCaptureField(displayName, captureVariableType, fieldName, fieldKey, ref strVariableVal, null, retrieveVariableValue.CaptureVariableFieldCollection);
                                    // If ProcessCaptureField leaves the ref string unchanged, the
                                    // item ends up holding the raw stored VAR_VALUE.
                                    item.Value = strVariableVal;
                                }
                            }
                        }
                    }

                    //Set the variables name back to it's original value
                    item.Identity.Id = originalId;
                }
            }
        }

        /// <summary>
        /// Based on the process id, go look up the variable info in the database.
        /// </summary>
        /// <param name="processId"></param>
        /// <param name="version"></param>
        /// <param name="associatedCaseId"></param>
        /// <param name="associatedCaseVersion"></param>
        /// <param name="variableDetails"></param>
        private void PopulateEntityFieldsInVariableArrayIfNeeded(string processId, double version, string associatedCaseId, double associatedCaseVersion, VariableCollection variableDetails)
        {
            // The SQL text, the accessor and the server repository are created once and shared by
            // every loop pass.
            string sql = string.Empty;
            var dbMaintain = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            var serverRepository = RepositoryFactory.CreateServerRepository();

            foreach (Variable item in variableDetails)
            {
                // Reset for each item so that a key found for one variable cannot carry over to
                // the next.
                string fieldKey = string.Empty;
                string originalStepName = item.Identity.Id;

                //Split the rest of the xpath out of the variable
                string sXPath = item.Identity.Id;
                short fieldType = 0;
                // Rewrites sXPath in place and fills fieldType and fieldKey; sXPath is then used
                // as the VAR_ID, and the original id is restored at the end of the loop.
                EntityFieldProcessing.ProcessPotentialFieldID(ref sXPath, ref fieldType, ref fieldKey);

                //if there's no sub id, there's nothing to update
                if (!String.IsNullOrWhiteSpace(fieldKey))
                {
                    //Resolve the xml reference path to get to the null value
                    sql = "SELECT VAR_VALUE FROM VARIABLE WHERE ((OWNER_ID = @ProcessId AND VERSION = @Version) OR (OWNER_ID = @AssociatedCaseId AND VERSION = @AssociatedCaseVersion)) AND VAR_TYPE = @VarType AND VAR_ID = @VarId";
                    DatabaseCommand dbCommandMaintain = dbMaintain.GetSqlStringCommand(sql);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    dbMaintain.AddInParameter(dbCommandMaintain, "@Version", DbType.Decimal, version);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@AssociatedCaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(associatedCaseId));
                    dbMaintain.AddInParameter(dbCommandMaintain, "@AssociatedCaseVersion", DbType.Decimal, associatedCaseVersion);
                    // Restricts the match to entity variables, so a non-entity variable with the
                    // same id is ignored.
                    dbMaintain.AddInParameter(dbCommandMaintain, "@VarType", DbType.Int16, (short)VariableType.Entity);
                    dbMaintain.AddInParameter(dbCommandMaintain, "@VarId", DbType.String, sXPath);
                    using (var reader = dbMaintain.ExecuteReader(dbCommandMaintain))
                    {
                        // As in the capture method, only the first matching row is read.
                        if (reader.Read())
                        {
                            string strEntityName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            string entityId;
                            string entityStateId;
                            bool keepCurrentEntityState;

                            //Parse the value to get the entity name
                            EntityFieldProcessing.GetEntityVariableInfo(strEntityName, out entityId, out entityStateId, out keepCurrentEntityState);

                            // Each item with a field key causes one definition fetch from the
                            // server repository.
                            string entityDefinition = serverRepository.GetEntityDefinition(entityId);
                            string progressiveXPath = string.Empty;
                            string fieldDataType = string.Empty;

                            // fieldKey and entityDefinition are passed by ref, so GetFieldDetails
                            // sees whatever GetFieldValue leaves in them; swapping these two calls
                            // would change its input.
                            EntityFieldProcessing.GetFieldValue(ref fieldKey, ref entityDefinition, item.Value);
                            EntityFieldProcessing.GetFieldDetails(ref fieldKey, ref entityDefinition, ref progressiveXPath, ref fieldDataType, item.Value);
                            // DisplayName and Name both take the resolved path, while Id is put
                            // back to the original value after the block.
                            item.Identity.DisplayName = progressiveXPath;
                            item.Identity.Name = progressiveXPath;

                            // The type changes only when a data type was resolved. Enum.Parse
                            // throws ArgumentException if the text is not a ProcessDataType name,
                            // and nothing here catches it.
                            if (!String.IsNullOrEmpty(fieldDataType))
                            {
                                item.VariableType = Enums.GetVariableTypeFromProcessDataType((ProcessDataType)Enum.Parse(typeof(ProcessDataType), fieldDataType));
                            }
                        }
                    }
                }

                //Set the variables name back to it's original value
                item.Identity.Id = originalStepName;
            }
        }

        /// <summary>
        /// Get the maps based on the target user.
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="accessType"></param>
        /// <param name="processType"></param>
        /// <param name="allVersions"></param>
        /// <param name="useCategory"></param>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private ProcessDataCollection InternalGetMapsForUserBasedOnType(string resourceId, AccessType accessType, ProcessType processType, bool allVersions, bool useCategory, string categoryId)
        {
            // Created before the try, so a query that returns no rows gives back an empty
            // collection rather than null.
            ProcessDataCollection processDataCollection = new ProcessDataCollection();

            try
            {
                //Form the sql string. 
                string strSQLString = SetupStringForGetMapsForUserBasedOnType(resourceId, accessType, processType, allVersions, useCategory, categoryId);

                //Get the templates
                var dbProcess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The command carries no parameters, so every filter has to be in the text already
                // produced by SetupStringForGetMapsForUserBasedOnType.
                DatabaseCommand dbProcCommand = dbProcess.GetSqlStringCommand(strSQLString);
                using (var reader = dbProcess.ExecuteReader(dbProcCommand))
                {
                    //Get the rows.
                    while (reader.Read())
                    {
                        ProcessData processDataActual = new ProcessData();

                        // Values are read by ordinal, so the SELECT list built by the helper must
                        // keep this exact column order; ordinal 12 is never read.
                        processDataActual.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        processDataActual.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

                        // The summary is given the same Identity object rather than a copy, so the
                        // Version set from column 9 below also shows through
                        // ProcessSummary.Identity.
                        processDataActual.ProcessSummary.Identity = processDataActual.Identity;
                        processDataActual.CreationDate = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The byte array casts assume columns 0, 3, 5 and 11 are never NULL; a
                        // NULL there would fail the cast.
                        processDataActual.Author.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));

                        // A NULL author name becomes the localized "unknown resource" string
                        // rather than an empty one.
                        if (!(reader.IsDBNull(4)))
                            processDataActual.Author.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        else
                            processDataActual.Author.Name = Strings.GetString(StringName.ResourceUnknown);

                        processDataActual.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
                        // The stored integer is wrapped in a Duration; this code applies no unit
                        // conversion.
                        processDataActual.ExpectedDuration = new Duration(Convert.ToInt32(reader.GetColumnValue(6), CultureInfo.InvariantCulture));
                        // Convert.ToString turns a NULL value into an empty string, so a missing
                        // description or help text becomes empty instead of failing.
                        processDataActual.Description = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        processDataActual.HelpText = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
                        processDataActual.Identity.Version = Convert.ToDouble(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processDataActual.LastModifiedOn = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        processDataActual.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(11));
                        // Status comes from ordinal 13, skipping ordinal 12.
                        processDataActual.Status = (ProcessStatusType)Convert.ToInt16(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        processDataActual.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        processDataActual.Priority = Convert.ToInt16(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        processDataActual.Transactional = Convert.ToBoolean(reader.GetColumnValue(16), CultureInfo.InvariantCulture);
                        processDataActual.AllocationAlgorithm = Convert.ToInt16(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        processDataActual.Synchronous = Convert.ToBoolean(reader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        // A work queue definition object is created only when a queue id is
                        // stored; otherwise the property keeps whatever the new ProcessData had.
                        if (!(reader.IsDBNull(19)))
                        {
                            processDataActual.WorkQueueDefinition = new WorkQueueDefinition();
                            processDataActual.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(19));
                        }
                        // The budget amount is always read, while the dynamic variable that can
                        // drive it is attached only when column 21 holds a value.
                        processDataActual.Budget.Value = Convert.ToDouble(reader.GetColumnValue(20), CultureInfo.InvariantCulture);
                        if (!(reader.IsDBNull(21)))
                        {
                            processDataActual.Budget.DynamicVariable = new VariableIdentity();
                            processDataActual.Budget.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(21), CultureInfo.InvariantCulture).Trim();
                        }

                        processDataActual.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(22), CultureInfo.InvariantCulture);
                        // The associated case is set only when one is stored; its version is not
                        // read here.
                        if (!(reader.IsDBNull(23)))
                        {
                            processDataActual.AssociatedCase = new CaseIdentity();
                            processDataActual.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(23));
                        }

                        processDataActual.UseVariablePrefix = Convert.ToBoolean(reader.GetColumnValue(24), CultureInfo.InvariantCulture);

                        // Rows are added in the order the reader returns them.
                        processDataCollection.Add(processDataActual);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is turned into a system exception with the
                // ExtraordinaryException code; cast and conversion errors from the mapping above
                // propagate unchanged.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateSystemException(ErrorCode.ExtraordinaryException, dbException);
            }
            // Holds every row read, or none when the query matched nothing.
            return processDataCollection;
        }

    }
}
