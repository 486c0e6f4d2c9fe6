/*
 * Implements the deletion side of a SQL variable repository, covering process variables, their
 * members and XML expressions, case variables, skin-variable links and session variables. Every
 * public method opens a DatabaseAccessor on the main connection string, binds owner and process
 * ids by converting their string form to bytes with BinaryConverter, and rewraps any DbException
 * as a system exception with ErrorCode.DatabaseOperationFailure. DeleteCaseVariable first checks
 * for usages through the process repository and then falls through to DeleteVariable, which itself
 * calls DeleteXmlExpressionVariable. DeleteSessionVariable removes the session row and then edits
 * a shared localisation through the server repository.
 */
#pragma warning disable 1591

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Factories;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        /// <summary>
        /// Removes one variable version in three statements, run in this order: the VARIABLE row,
        /// then its VARIABLE_MEMBERS rows, then the matching XML_EXPRESSION row. Each statement
        /// matches on the same owner, variable id and version.
        /// </summary>
        public void DeleteVariable(VariableIdentity variableIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                var strSql = string.Empty;
                DatabaseCommand cmd = null;
                strSql = "DELETE FROM VARIABLE WHERE OWNER_ID = @OwnerId AND VAR_ID = @VariableId AND VERSION = @Version";
                cmd = accessor.GetSqlStringCommand(strSql);
                // The owner id is stored as binary, so the string id is turned into bytes before
                // binding. The version is bound as Int16 here and in the two statements that
                // follow.
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                accessor.AddInParameter(cmd, "@VariableId", DbType.String, variableIdentity.Id);
                accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                accessor.ExecuteNonQuery(cmd);

                // A fresh command is built for the members table, so the parameters bound for the
                // first statement are not carried over.
                strSql = "DELETE FROM VARIABLE_MEMBERS WHERE OWNER_ID = @OwnerId AND VAR_ID = @VariableId AND VERSION = @Version";
                cmd = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                accessor.AddInParameter(cmd, "@VariableId", DbType.String, variableIdentity.Id);
                accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                accessor.ExecuteNonQuery(cmd);

                // XML expressions are keyed by the variable id in EXPRESSION_ID, so the same
                // identity removes the expression row as well.
                DeleteXmlExpressionVariable(variableIdentity);
            }
            catch (DbException exception)
            {
                // Only DbException is translated here. Other exceptions leave the method
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

        /// <summary>
        /// Deletes the XML_EXPRESSION row whose EXPRESSION_ID, owner and version match the variable
        /// identity. It is called by DeleteVariable and can also be called on its own.
        /// </summary>
        public void DeleteXmlExpressionVariable(VariableIdentity variableIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                var strSql = string.Empty;
                DatabaseCommand cmd = null;
                strSql = "DELETE FROM XML_EXPRESSION WHERE OWNER_ID = @OwnerId AND EXPRESSION_ID = @VariableId AND VERSION = @Version";
                cmd = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                accessor.AddInParameter(cmd, "@VariableId", DbType.String, variableIdentity.Id);
                accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

        /// <summary>
        /// Deletes VARIABLE rows at the identity's version for every owner in ownerIds. It then
        /// deletes XML_EXPRESSION and VARIABLE_MEMBERS rows only for variableIdentity.OwnerId at
        /// that version.
        /// </summary>
        public void DeleteVariablesForOwnerId(VariableIdentity variableIdentity, StringCollection ownerIds)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                ArgumentValidator.ValidateForNotNull("OwnerId", variableIdentity.OwnerId);
                ArgumentValidator.ValidateForNotNull("OwnerIds", ownerIds);
                var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                var strSql = string.Empty;
                DatabaseCommand cmd = null;
                // The {0} placeholder is filled with a generated list of parameter names, because
                // an IN list cannot be bound as a single parameter.
                strSql = "DELETE FROM VARIABLE WHERE OWNER_ID IN {0} AND VERSION = @version";
                StringBuilder principalOwners = new StringBuilder();
                principalOwners.Append("(");
                int index = 0;
                foreach (string ownerId in ownerIds)
                {
                    principalOwners.Append("@ownerId" + index.ToString(CultureInfo.InvariantCulture));
                    // A comma follows every placeholder except the last one. For three owners the
                    // list becomes (@ownerId0,@ownerId1,@ownerId2).
                    if (index < ownerIds.Count - 1)
                    {
                        principalOwners.Append(",");
                    }

                    index++;
                }

                principalOwners.Append(")");
                // With no owner ids the list would be "()", so the VARIABLE delete is skipped. The
                // two deletes below still run.
                if (ownerIds.Count > 0)
                {
                    // With three ids the SQL becomes DELETE FROM VARIABLE WHERE OWNER_ID IN
                    // (@ownerId0,@ownerId1,@ownerId2) AND VERSION = @version.
                    strSql = string.Format(CultureInfo.InvariantCulture, strSql, principalOwners.ToString());
                    cmd = accessor.GetSqlStringCommand(strSql);
                    accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                    index = 0;
                    // This loop walks the same collection from index 0, so each @ownerIdN value
                    // lines up with the placeholder built for it above.
                    foreach (string ownerId in ownerIds)
                    {
                        accessor.AddInParameter(cmd, "@ownerId" + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                        index++;
                    }

                    accessor.ExecuteNonQuery(cmd);
                }

                // This statement and the next one filter on the single owner in variableIdentity,
                // not on the ownerIds list.
                strSql = "DELETE FROM XML_EXPRESSION WHERE OWNER_ID = @OwnerId AND VERSION = @version";
                cmd = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                accessor.ExecuteNonQuery(cmd);

                strSql = "Delete FROM VARIABLE_MEMBERS where OWNER_ID = @OwnerId  AND VERSION = @version";
                cmd = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(variableIdentity.OwnerId));
                accessor.AddInParameter(cmd, "@version", DbType.Int16, variableIdentity.Version);
                accessor.ExecuteNonQuery(cmd);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

#pragma warning disable SA1119
#pragma warning disable CA1502 // CA1502: Avoid excessive complexity
        /// <summary>
        /// Deletes a case variable only when none of the latest processes linked to the case
        /// definition has an ACTIVITY_VARIABLE row for that variable id. If any process has one,
        /// nothing is deleted and a user error is raised instead.
        /// </summary>
        public void DeleteCaseVariable(VariableIdentity variableIdentity, ProcessIdentity processIdentity)
#pragma warning restore CA1502 // CA1502: Avoid excessive complexity
#pragma warning restore SA1119
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("OwnerId", processIdentity.Id);

                // check whether this case variable is used anywhere
                ProcessIdentityCollection processIdentityCollection = RepositoryFactory.CreateProcessRepository().GetLatestProcessesAssociatedWithCaseDefinition(processIdentity);
                // A null or empty result skips the usage check entirely and goes straight to
                // DeleteVariable.
                if (processIdentityCollection != null && processIdentityCollection.Count > 0)
                {
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                    foreach (ProcessIdentity processIdentityEntity in processIdentityCollection)
                    {
                        // Only the existence of a row matters here. The selected PROCESS_ID is
                        // never read.
                        var strSql = @"SELECT PROCESS_ID FROM ACTIVITY_VARIABLE
								        WHERE PROCESS_ID = @ProcessId AND VAR_ID = @VarId ";

                        DatabaseCommand cmd = accessor.GetSqlStringCommand(strSql);
                        accessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentityEntity.Id));
                        accessor.AddInParameter(cmd, "@VarId", DbType.String, Convert.ToString(variableIdentity.Id, CultureInfo.InvariantCulture));
                        using (DatabaseReader reader = accessor.ExecuteReader(cmd))
                        {
                            // The first usage found stops the whole loop. Processes later in the
                            // collection are not checked.
                            if (reader.Read())
                            {
                                // The error names the case definition passed in
                                // (processIdentity.Name), not the process in which the usage was
                                // found.
                                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessVariableDefined, null, new object[] { processIdentity.Name });
                            }
                        }
                    }
                }

                // This is reached only after every associated process was checked without a hit.
                DeleteVariable(variableIdentity);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

#pragma warning disable SA1119
#pragma warning disable CA1502 // CA1502: Avoid excessive complexity
        /// <summary>
        /// For each skin variable, removes its PROCESS_SKIN_RULE_VARIABLE link for the process and
        /// then clears USE_AS_SKIN_VARIABLE on the matching VARIABLE row. An empty collection
        /// changes nothing.
        /// </summary>
        public void DeleteSkinVariables(SkinVariableCollection skinVarCollection, ProcessIdentity processIdentity)
#pragma warning restore CA1502 // CA1502: Avoid excessive complexity
#pragma warning restore SA1119
        {
            var strSql = string.Empty;
            var updateSql = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("skinVarCollection", skinVarCollection);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                if (skinVarCollection != null && skinVarCollection.Count > 0)
                {
                    var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                    foreach (SkinVariable var in skinVarCollection)
                    {
                         // The rule link is matched by variable id and process only, so it is
                         // removed regardless of version.
                         strSql = "DELETE FROM PROCESS_SKIN_RULE_VARIABLE WHERE VAR_ID=@varid AND PROCESS_ID=@processid";
                        DatabaseCommand cmd = accessor.GetSqlStringCommand(strSql);
                        accessor.AddInParameter(cmd, "@processid", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        accessor.AddInParameter(cmd, "@varid", DbType.String, Convert.ToString(var.VariableIdentity.Id, CultureInfo.InvariantCulture));
                        accessor.ExecuteNonQuery(cmd);
                        // The flag is cleared on the variable owned by the process at the
                        // process's own version, so variable versions that belong to other process
                        // versions are left untouched.
                        updateSql = "UPDATE VARIABLE SET USE_AS_SKIN_VARIABLE = NULL WHERE OWNER_ID=@ProcessId AND VERSION=@Version AND VAR_ID=@VarId";
                        cmd = accessor.GetSqlStringCommand(updateSql);
                        accessor.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                        // In this statement the version is bound as Decimal after conversion,
                        // unlike the Int16 version parameters in the other deletes.
                        accessor.AddInParameter(cmd, "@Version", DbType.Decimal, Convert.ToDecimal(processIdentity.Version, CultureInfo.InvariantCulture));
                        accessor.AddInParameter(cmd, "@VarId", DbType.String, Convert.ToString(var.VariableIdentity.Id, CultureInfo.InvariantCulture));
                        accessor.ExecuteNonQuery(cmd);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

        /// <summary>
        /// Removes a session variable by its unique id and then strips its localised text. Both ids
        /// are validated before the try block.
        /// </summary>
        public void DeleteSessionVariable(SessionVariableIdentity sessionVariableIdentity)
        {
            ArgumentValidator.ValidateForNotNull("SessionVariableIdentity", sessionVariableIdentity);
            ArgumentValidator.ValidateForNotNull("SessionVariableId", sessionVariableIdentity.Id);

            try
            {
                var accessor = new DatabaseAccessor(this.MainDBConnectionString);
                var strSql = string.Empty;
                // Session variables are keyed by UNIQUE_ID in binary form, with no owner or
                // version.
                strSql = "DELETE FROM SESSION_VARIABLE WHERE UNIQUE_ID = @varid";
                DatabaseCommand cmd = accessor.GetSqlStringCommand(strSql);
                accessor.AddInParameter(cmd, "@varid", DbType.Binary, BinaryConverter.ConvertStringToByte(sessionVariableIdentity.Id));
                accessor.ExecuteNonQuery(cmd);
                // The localisation entries share the session variable's id, so the same id is
                // passed on to find and remove them.
                DeleteSessionVariableLocalisation(sessionVariableIdentity.Id);
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailure, exception);
            }
        }

        /// <summary>
        /// Loads every language set of a fixed localisation identity at version 0 and removes the
        /// entry whose id matches from each set. It then either deletes the whole localisation or
        /// saves the shortened sets back.
        /// </summary>
        private void DeleteSessionVariableLocalisation(string localisedStringId)
        {
            LocalisationIdentity localisationIdentity = new LocalisationIdentity();
            localisationIdentity.Id = "BF6F07856D1D47CCC68F35901162EAD1";
            localisationIdentity.Version = 0.00;

            IServerRepository serverRepo = RepositoryFactory.CreateServerRepository();
            LocalisationStringsCollection localisationStrings = serverRepo.GetLocalisationStrings(localisationIdentity);

            // The flag starts false. When nothing is loaded it stays false, and the else branch
            // below saves the loaded value unchanged.
            bool localisationStringsToDelete = false;

            if (localisationStrings != null && localisationStrings.Count > 0)
            {
                localisationStringsToDelete = true;
                foreach (LocalisationStrings localisationString in localisationStrings)
                {
                    // The lookup happens separately in each language set, because every set holds
                    // its own copy of the entry.
                    LocalisedString localisedString = localisationString.LocalisedStrings.FindLocalisedStringBasedOnId(localisedStringId);
                    localisationString.LocalisedStrings.Remove(localisedString);

                    // Example: with sets {A,B} and {A}, removing A leaves {B} and {}. The flag
                    // turns false, so the collection is saved rather than deleted.
                    if (localisationString.LocalisedStrings.Count != 0)
                    {
                        // The whole localisation is deleted below only when every language set
                        // is left empty.
                        localisationStringsToDelete = false;
                    }
                }
            }
            //// delete localisation strings if theres are nothing in them, i.e. they got emptied out earlier from the above if statement

            if (localisationStringsToDelete)
            {
                serverRepo.DeleteLocalisationStrings(localisationIdentity.Id, localisationIdentity.Version, true);
            }
            else
            {
                // When any set still holds entries, the shortened collection is saved back, so the
                // removal of the entry is stored.
                serverRepo.SaveLocalisationStrings(localisationIdentity, localisationStrings);
            }
        }
    }
}
#pragma warning restore 1591
