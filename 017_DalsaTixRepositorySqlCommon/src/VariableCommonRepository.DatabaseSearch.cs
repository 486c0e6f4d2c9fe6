/*
 * Resolves variable values for the repository and writes XML expression rows.
 * SearchSimpleVariableInDB tries a chain of owner scopes: the given owner, the archive, the
 * associated case and then the server. It rewrites the identity on the shared
 * RetrieveVariableValue before each attempt and restores the saved identity before falling back to
 * ProcessNotFoundVariable. InternalReadVariableValue builds a VariableSummary either from the
 * current reader row or from in-memory and parent caches, then passes it to
 * InternalProcessFieldVariable, which dispatches by type to the capture, data object, checklist,
 * entity and backbone processors. GetDataObjectFieldValues fetches each parent data object once
 * and lets DataObjectProcessor fill in all of its requested fields. Callers should expect the
 * request object they pass in to come back changed in its identity, AbortOnError, ProcessSummary
 * and related flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Integration.CCM;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Manages all the variables operations.
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Internal Methods

        /// <summary>
        /// Searches Simple variable in DB
        /// </summary>
        /// <param name="variableInfo">Variable to retrieve</param>
        /// <param name="dataFormat">Format of the variable</param>
        /// <param name="processName">Name of the process</param>
        /// <param name="validateExistingValue">if validation is required, set to true</param>
        /// <param name="update">if variable needs to be updated</param>
        /// <param name="originalOwner">Original owner of the variable</param>
        /// <param name="abortOnCaseVariable">abort on processing case variable</param>
        /// <param name="ownerProcessIdentity">Owner process of the variable</param>
        /// <param name="isCaseVariable">Check if variable is event</param>
        /// <param name="inMemoryVars">In memory variables</param>        
        /// <returns>variable summary</returns>
        private VariableSummary SearchSimpleVariableInDB(RetrieveVariableValue variableInfo, DataFormat dataFormat, string processName, 
            bool validateExistingValue, bool update, VariableIdentity originalOwner, bool abortOnCaseVariable, ProcessIdentity ownerProcessIdentity, ref bool isCaseVariable, JobVariableCollection inMemoryVars = null) 
        {
            VariableSummary variable = null;
            // The three identity fields are saved before any lookup rewrites them, so the
            // not-found fallbacks at the end can run against the owner, version and id the caller
            // first asked for.
            string tempOwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
            double tempVersion = variableInfo.SimpleVariable.Identity.Version;
            string tempId = variableInfo.SimpleVariable.Identity.Id;

            // Perform the checks for the owner ID only if it's been provided
            if (variableInfo.SimpleVariable.Identity != null
                && !string.IsNullOrEmpty(variableInfo.SimpleVariable.Identity.OwnerId))
            {
                // This first lookup uses the identity exactly as given, and it is the only lookup
                // in this method that passes inMemoryVars along.
                variable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, true, update, null, false, inMemoryVars);
            }

            // When in-memory variables are supplied, a miss here ends the search with null, and
            // the archive, case, server and not-found steps are all skipped. That also happens
            // when no owner id was given, because variable is still null.
            if (variable == null && inMemoryVars != null)
            {
                return variable;
            }

            // Check for the in archive
            if (variable == null && variableInfo.CheckInArchiveDB)
            {
                // A new identity object replaces the current one, so any other holder of the
                // previous identity reference is not affected by the rewrites that follow.
                // originalOwner must be non-null on this path.
                variableInfo.SimpleVariable.Identity = new VariableIdentity();
                variableInfo.SimpleVariable.Identity.OwnerId = originalOwner.OwnerId;
                variableInfo.SimpleVariable.Identity.Version = originalOwner.Version;
                variableInfo.SimpleVariable.Identity.Id = originalOwner.Id;

                // The fifth argument is false here, while every other InternalGetVariableValue
                // call in this method passes true. The call also passes ownerProcessIdentity.
                variable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, false, update, ownerProcessIdentity, false);
                if (variable == null)
                {
                    // The identity is copied again from originalOwner before the not-found handler
                    // runs, so the handler sees those values whatever the lookup left on the
                    // identity. The fourth argument is false here, whereas the final fallbacks
                    // pass true.
                    variableInfo.SimpleVariable.Identity.OwnerId = originalOwner.OwnerId;
                    variableInfo.SimpleVariable.Identity.Version = originalOwner.Version;
                    variableInfo.SimpleVariable.Identity.Id = originalOwner.Id;

                    variable = ProcessNotFoundVariable(variableInfo, dataFormat, processName, false, update, validateExistingValue, ownerProcessIdentity);
                }
            }

            // tempCaseId stays empty unless the case scope is actually tried, and the final
            // fallback uses that to decide whether to retry the not-found handling against the
            // case owner.
            string tempCaseId = string.Empty;
            double tempCaseVersion = 0;

            // Check to see if the variable is in the case level
            if (variable == null && variableInfo.ProcessSummary != null
                && variableInfo.ProcessSummary.AssociatedCase != null && !string.IsNullOrEmpty(variableInfo.ProcessSummary.AssociatedCase.CaseId)
                && string.Compare(variableInfo.ProcessSummary.AssociatedCase.CaseId.Trim(), 
                variableInfo.SimpleVariable.Identity.OwnerId.Trim(), StringComparison.OrdinalIgnoreCase) != 0)
            {
                // The chained assignments write the case id and version into the identity and
                // remember them in the temporary variables in the same step.
                tempCaseId = variableInfo.SimpleVariable.Identity.OwnerId = variableInfo.ProcessSummary.AssociatedCase.CaseId;
                tempCaseVersion = variableInfo.SimpleVariable.Identity.Version = variableInfo.ProcessSummary.AssociatedCase.Version;
                // AbortOnError is not restored afterwards, so the value from abortOnCaseVariable
                // also applies to the server lookup and the not-found fallbacks that follow.
                variableInfo.AbortOnError = abortOnCaseVariable;
            
                variable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, true, update, ownerProcessIdentity, false);
                // isCaseVariable is only ever set to true here, so on every other outcome the
                // caller's incoming value is left as it was.
                if (variable != null)
                {
                    // This variable was a case level variable so set the out parameter
                    isCaseVariable = true;
                }
            }

            // Check to see if the variable is in the server level
            if (variable == null && !string.IsNullOrEmpty(variableInfo.ServerId))
            {
                // The server scope uses the request's ServerId with version 0 and keeps the
                // current variable id. The last fallback below uses GlobalSettings.ServerId
                // instead.
                variableInfo.SimpleVariable.Identity.OwnerId = variableInfo.ServerId;
                variableInfo.SimpleVariable.Identity.Version = (double) 0;

                variable = InternalGetVariableValue(variableInfo, dataFormat, processName, validateExistingValue, true, update, ownerProcessIdentity, false);
            }

            // When every scope misses, the original identity is restored and the not-found handler
            // is tried up to three times: the original owner, then the case owner if the case
            // scope ran, then the global server at version 0. Each later try runs only if the
            // earlier one returned null.
            if (variable == null)
            {
                variableInfo.SimpleVariable.Identity.Id = tempId;
                variableInfo.SimpleVariable.Identity.OwnerId = tempOwnerId;
                variableInfo.SimpleVariable.Identity.Version = tempVersion;
                // The named constant documents the positional flag passed to each of the three
                // fallback calls.
                const bool ignoreAbortOnError = true;

                variable = ProcessNotFoundVariable(variableInfo, dataFormat, processName, ignoreAbortOnError, update, validateExistingValue, ownerProcessIdentity);
                if (variable == null && !string.IsNullOrEmpty(tempCaseId))
                {
                    variableInfo.SimpleVariable.Identity.Id = tempId;
                    variableInfo.SimpleVariable.Identity.OwnerId = tempCaseId;
                    variableInfo.SimpleVariable.Identity.Version = tempCaseVersion;

                    variable = ProcessNotFoundVariable(variableInfo, dataFormat, processName, ignoreAbortOnError, update, validateExistingValue, ownerProcessIdentity);
                }
                if (variable == null)
                {
                    variableInfo.SimpleVariable.Identity.Id = tempId;
                    // This last attempt targets GlobalSettings.ServerId rather than
                    // variableInfo.ServerId.
                    variableInfo.SimpleVariable.Identity.OwnerId = GlobalSettings.ServerId;
                    variableInfo.SimpleVariable.Identity.Version = (double) 0;

                    variable = ProcessNotFoundVariable(variableInfo, dataFormat, processName, ignoreAbortOnError, update, validateExistingValue, ownerProcessIdentity);
                }
            }
            // variableInfo.SimpleVariable.Identity is left at whichever scope was tried last, not
            // at the caller's original values.
            return variable;
        }

        /// <summary>
        /// Capture Variable type is identified in variable instance and gets the captured information.
        /// </summary>
        /// <param name="variableInfo">Variable to retrieve</param>
        /// <param name="fieldId">Id of the field</param>
        /// <param name="captureVariableType">Capture variable type</param>
        /// <param name="varType">Captures the variable type</param>
        /// <param name="variable">Contains variable information</param>
        /// <param name="varId">Id of the variable</param>
        /// <param name="attributeId">Id of the attribute</param>
        /// <param name="varValue">Value of the variable</param>
        /// <returns>Returns Variable summary</returns>
        private VariableSummary InternalGetCaptureVariable(RetrieveVariableValue variableInfo, string fieldId, CaptureVariableType captureVariableType, short varType, 
                                                          VariableSummary variable, string varId, string attributeId, string varValue)
        {
            // At most one branch runs, chosen by whether a field id is present and by two request
            // flags. With no field id and ReturnXmlForCaptureVariables set, the variable is
            // returned unchanged. In the first branch, the processor may replace variable and
            // varType through ref.
            if (string.IsNullOrEmpty(fieldId) && !variableInfo.ReturnXmlForCaptureVariables)
                CaptureVariableProcessor.ProcessCaptureVariable(captureVariableType, ref varType, ref variable);
            else if (!string.IsNullOrEmpty(fieldId) && !variableInfo.InitializeCaptureVariableValue)
                CaptureVariableProcessor.ProcessCaptureField(varId, captureVariableType, fieldId, attributeId, ref varValue, null, variableInfo.CaptureVariableFieldCollection);
            else if (!string.IsNullOrEmpty(fieldId) && variableInfo.InitializeCaptureVariableValue)
            {
                // Only folder and document variables are wrapped in a typed value. Any other type
                // leaves Value untouched, although the only caller here passes just those two
                // types.
                if (variable.VariableType == VariableType.FolderVariable)
                {
                    FolderVariableValue oFolderVariableValue = new FolderVariableValue();
                    // The raw string read earlier becomes the content of the typed value object
                    // that replaces variable.Value.
                    oFolderVariableValue.SetValue(varValue);
                    variable.Value = oFolderVariableValue;
                }
                else if (variable.VariableType == VariableType.DocumentVariable)
                {
                    DocumentVariableValue oDocumentVariableValue = new DocumentVariableValue();
                    oDocumentVariableValue.SetValue(varValue);
                    variable.Value = oDocumentVariableValue;
                }
            }
            return variable;
        }

        /// <summary>
        /// Gets DataObject Variable
        /// </summary>
        /// <param name="variableInfo">Variable to retrieve</param>
        /// <param name="update">if variable needs to be updated</param>
        /// <param name="varValue">Value of the variable</param>
        /// <param name="fieldId">Id of the field</param>
        /// <param name="variable">Contains variable information</param>
        private void InternalGetDataObjectVariable(RetrieveVariableValue variableInfo, bool update, string varValue, string fieldId, ref VariableSummary variable)
        {
            // A new processor is created for each call. Initialisation takes precedence over field
            // population, and field population takes precedence over JSON conversion.
            DataObjectProcessor oDataObjectProcessor = new DataObjectProcessor();
            if (variableInfo.InitializeDataObjectVariableValue)
            {
                // When RetrieveDataObjectJsonValue is false, the initialised data object is
                // stored in variable.Value as it is, without conversion to JSON.
                string updatedDataObject = oDataObjectProcessor.InitializeDataObjectVariable(varValue, string.Empty, null, false, null, null, null);
                // With RetrieveDataObjectJsonValue set, the value returned by
                // InitializeDataObjectVariable is converted to JSON before it is stored.
                if (variableInfo.RetrieveDataObjectJsonValue)
                {
                    variable.Value = oDataObjectProcessor.ConvertVariableValueToJson(updatedDataObject);
                }
                else
                {
                    variable.Value = updatedDataObject;
                }
            }
            else if (!string.IsNullOrEmpty(fieldId))
                oDataObjectProcessor.PopulateDataObjectFields(variable.Identity.Id, varValue, update, variableInfo.SimpleVariable.Value, variableInfo.DataObjectVariableFieldCollection);
            else if (variableInfo.RetrieveDataObjectJsonValue)
            {
               variable.Value = oDataObjectProcessor.ConvertVariableValueToJson(varValue);
            }
        }

        /// <summary>
        /// Gets information for Xml Expression or Xml Variable Paths
        /// </summary>
        /// <param name="variableInfo">Variable to retrieve</param>
        /// <param name="variableCategory">Type of variable</param>
        /// <param name="originalOwner">Original variable owner</param>
        /// <returns>Returns summary of variable for Xml Expression or Xml Variable Path</returns>
        private VariableSummary InternalGetXmlAndXmlExpressionVariable(RetrieveVariableValue variableInfo,
                        VariableCategory variableCategory, VariableIdentity originalOwner)
        {
            // Null is returned unless XML expressions were requested and the category is Normal.
            VariableSummary variable = null;
            if (variableInfo.RetrieveXmlExpression && variableCategory == VariableCategory.Normal)
            {
                // With a process identity, the request identity is reset to the original owner.
                // Without one, the request is narrowed to server-level variables and its
                // ProcessSummary is cleared, and both changes stay on variableInfo after the call.
                if (variableInfo.ProcessSummary != null && variableInfo.ProcessSummary.Identity != null)
                {
                    variableInfo.SimpleVariable.Identity = new VariableIdentity();
                    variableInfo.SimpleVariable.Identity.OwnerId = originalOwner.OwnerId;
                    variableInfo.SimpleVariable.Identity.Version = originalOwner.Version;
                    variableInfo.SimpleVariable.Identity.Id = originalOwner.Id;
                }
                else
                {
                    variableInfo.GetServerLevelVariableOnly = true;
                    variableInfo.ProcessSummary = null;
                }
                variable = ProcessXmlExpression(variableInfo);

                if (variable != null)
                {
                    // Whatever type ProcessXmlExpression set, the result is retagged as an XML
                    // expression variable.
                    variable.VariableType = VariableType.XmlExpressionVariable;
                }
            }
            return variable;
        }

        /// <summary>
        /// Reads the variable from the database
        /// </summary>
        /// <param name="databaseReader">Database reader instance</param>
        /// <param name="variableInfo">Variable to be read</param>
        /// <param name="processName">Parent process name</param>
        /// <param name="validateExistingValue">to validate existing variable value</param>
        /// <param name="isLiveDB">instance of archive database if false</param>
        /// <param name="update">variable needs to be updated</param>
        /// <param name="varId">variable id</param>
        /// <param name="cachedVarId">cached variable id</param>
        /// <param name="fieldId">Field Identifier</param>
        /// <param name="attributeId">Attribute Identifier</param>
        /// <param name="ownerProcessIdentity">Owner process of variable</param>
        /// <param name="recursiveCall">True if called recursively, False otherwise</param>
        /// <param name="getValuesFromMemory">True if the source for variables is memory cache, False otherwise</param>
        /// <param name="inMemoryVars">In-memory variables</param>        
        /// <returns>Variable summary</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private VariableSummary InternalReadVariableValue(DatabaseReader databaseReader, RetrieveVariableValue variableInfo,
                            string processName, bool validateExistingValue, bool isLiveDB, bool update, string varId, string cachedVarId,
                            string fieldId, string attributeId, ProcessIdentity ownerProcessIdentity, bool recursiveCall, bool getValuesFromMemory, JobVariableCollection inMemoryVars = null)
        {
            VariableSummary variable = null;
            // On the database path, a fresh summary is filled from the reader's current row. On
            // the memory path, the summary comes first from inMemoryVars, then from
            // ParentVariablesSummary, and null is returned when neither holds varId.
            if (!getValuesFromMemory)
            {
                variable = new VariableSummary();
            }
            else
            {
                // For running processes
                if (inMemoryVars != null)
                {
                    JobVariable inMemoryVariable = null;
                    if (inMemoryVars != null)
                    {
                        // The match requires exact equality with the unmodified varId.
                        inMemoryVariable = inMemoryVars.Find(x => x.Id == varId);
                    }
                    if (inMemoryVariable != null)
                    {
                        variable = new VariableSummary();
                        variable.ConvertToVariableSummary(inMemoryVariable);
                    }
                }
                // For finished processes
                if (variable == null && variableInfo.ParentVariablesSummary != null && variableInfo.ParentVariablesSummary.ContainsKey(varId))
                {
                    // The cached summary object is used directly rather than copied, so the
                    // identity and field changes below are written into the ParentVariablesSummary
                    // entry itself.
                    variable = variableInfo.ParentVariablesSummary[varId];
                }
                if (variable == null)
                {
                    return variable;
                }
            }

            // The identity is the request's own object, so replacing "@" with "_" also changes
            // variableInfo.SimpleVariable.Identity.Id. For example, "a@b" becomes "a_b", while
            // BaseVariableId keeps the unreplaced varId.
            variable.Identity = variableInfo.SimpleVariable.Identity;
            variable.Identity.Id = variable.Identity.Id.Replace("@", "_");
            variable.BaseVariableId = varId;

            // A recursive call resolves varId through CheckForFieldSeparator with the cached id.
            // Otherwise varId is simply replaced by cachedVarId before field processing.
            if (recursiveCall) 
            {                                
                varId = variable.CheckForFieldSeparator(varId, cachedVarId);
            }
            else
            {
                varId = cachedVarId;
            }

            // The reader row is read by column position: 0 is the type as Int16, 1 is the dynamic
            // flag, 2 is the value, 3 is the display name and 4 is the secure flag. On the memory
            // path none of these columns are read, and the cached values stand.
            if (!getValuesFromMemory)
            {
                variable.BaseVariableType = variable.VariableType = (VariableType)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                if (isLiveDB)
                {
                    // Column 4 is read only for the live database. Otherwise IsSecure keeps
                    // whatever value the new summary was created with.
                    variable.IsSecure = (bool)databaseReader.GetColumnValue(4);
                }

                variable.Dynamic = Convert.ToBoolean(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                // A null value column takes the default that GetDefaultValueForStringVariable
                // returns for the variable's type.
                if (!databaseReader.IsDBNull(2))
                {
                    variable.Value = (Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));
                    // XML variable path elements keep their string value when path values are
                    // requested, and they are checked with VariableValidator.IsValidXml only when
                    // validateExistingValue is set.
                    if (variable.VariableType == VariableType.XmlVariablePathElement && variableInfo.GetXmlVariablePathValue)
                    {
                        if (validateExistingValue)
                        {
                            VariableValidator.IsValidXml(variable.Value.ToString());
                        }
                    }
                    else if (variable.VariableType == VariableType.JsonExpressionVariable)
                    {
                        // The value column is read again and deserialised from XML into a
                        // JsonExpressionVariableValue.
                        string jsonExpressionVariableData = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        variable.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(jsonExpressionVariableData);
                    }
                    else if (variable.IsSecure && !string.IsNullOrEmpty(Convert.ToString(variable.Value, CultureInfo.InvariantCulture)))
                    {
                        if (ownerProcessIdentity != null && !string.IsNullOrEmpty(ownerProcessIdentity.Id))
                        {
                            // Reading a secured value is refused with a user exception when the
                            // owner process is the configured RetrieveSecurityKeyProcess.
                            if (GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses != null
                                && GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess != null
                                && GlobalSettings.ServerSettings.ServerEntity.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess.Id == ownerProcessIdentity.Id)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.CannotRetrieveSecuredValueForGetSecurityKeyProcess);
                            }
                        }

                        // The stored value is treated as a hex string and decrypted with the
                        // global security key and the application IV.
                        variable.Value = CryptoHelper.DecryptFromHexString(
                            Convert.ToString(variable.Value, CultureInfo.InvariantCulture), GlobalSettings.SecurityKey,
                            ApplicationSettings.SecurityIV);
                    }
                    else
                    {
                        // The raw column object replaces the string conversion made above.
                        variable.Value = databaseReader.GetColumnValue(2);
                    }

                    // Every type except CSharpCaseBasedAssignmentVariable goes through
                    // VariableConverter, including the decrypted and JSON expression values.
                    if (variable.VariableType != VariableType.CSharpCaseBasedAssignmentVariable)
                    {
                        variable.Value = VariableConverter.ConvertVariableValue(variable.Value, variable.VariableType, processName,
                                                                                variable.Identity.DisplayName, false, false, false, false, true, false, false);
                    }
                }
                else
                {
                    variable.Value = VariableConverter.GetDefaultValueForStringVariable((short)variable.VariableType, variable.Value);
                }

                // The display name is overwritten only when column 3 is not null, so otherwise it
                // keeps the identity's existing name.
                if (!databaseReader.IsDBNull(3))
                {
                    variable.Identity.DisplayName = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                }
            }

            // Field processing runs on both the database and memory paths, using the varId
            // resolved above.
            InternalProcessFieldVariable(variableInfo, processName, update, varId, cachedVarId, fieldId, attributeId, ref variable);

            return variable;
        }

        /// <summary>
        /// Process the field based variable
        /// </summary>
        /// <param name="variableInfo">Variable to read</param>
        /// <param name="processName">Name of the processs containing variable</param>
        /// <param name="update">Whether to update the variable or not</param>
        /// <param name="varId">Identifier of variable</param>
        /// <param name="cachedVarId">cached variable id</param>
        /// <param name="fieldId">Field identifier</param>
        /// <param name="attributeId">Attribute identifier</param>
        /// <param name="variable">Contains variable information</param>
        private void InternalProcessFieldVariable(RetrieveVariableValue variableInfo, string processName, bool update,
                            string varId, string cachedVarId, string fieldId, string attributeId, ref VariableSummary variable)
        {
            // Only document and folder variables change these two locals from their defaults. Data
            // object variables set only varType.
            CaptureVariableType captureVariableType = new CaptureVariableType();
            short varType = 0;

            //  Performs operations on variable instance  
            if (variable != null && variable.Value != null)
            {
                if (variable.VariableType == VariableType.DocumentVariable)
                {
                    captureVariableType = CaptureVariableType.Document;
                    varType = (short)VariableType.DocumentVariable;
                    // The processor can rewrite varId, fieldId and attributeId through ref, and
                    // the resulting field id is recorded as the mapped field.
                    CaptureVariableProcessor.ProcessPotentialField(VariableType.DocumentVariable, ref varId, ref fieldId, ref attributeId);
                    variable.MappedFieldId = fieldId;
                }
                else if (variable.VariableType == VariableType.FolderVariable)
                {
                    captureVariableType = CaptureVariableType.Folder;
                    varType = (short)VariableType.FolderVariable;
                    CaptureVariableProcessor.ProcessPotentialField(VariableType.FolderVariable, ref varId, ref fieldId, ref attributeId);
                    variable.MappedFieldId = fieldId;
                }
                else if (variable.VariableType == VariableType.DataObjectVariable)
                {
                    varType = (short)VariableType.DataObjectVariable;
                    // Data objects use DataObjectProcessor with VariableType.Unknown. The capture
                    // type is left unchanged, so they take the non-capture branch below.
                    DataObjectProcessor.ProcessPotentialField(ref varId, ref fieldId, VariableType.Unknown);
                    variable.MappedFieldId = fieldId;
                }
 
                if (!string.IsNullOrEmpty(fieldId))
                {
                    // When a field was resolved, its id becomes the display name.
                    variable.Identity.DisplayName = fieldId;
                }

                DataFieldEntity dataFieldEntity = new DataFieldEntity();
                // varValue is a string snapshot of the value taken before any processor below
                // replaces variable.Value.
                string varValue = variable.Value.ToString();

                if (captureVariableType == CaptureVariableType.None)
                {
                    // Process the data backbone variable fields
                    if (variable.VariableType == VariableType.CCMDataBackboneVariable)
                    {
                        // The backbone processor receives the request and its
                        // DataBackboneVariableFieldCollection, and variable.Value is not
                        // reassigned here.
                        CCMDataBackboneProcessor.ProcessBackboneField(variable.Identity.Id, varValue, update, variableInfo, variableInfo.DataBackboneVariableFieldCollection);
                    }

                    // Perform the ChecklistVariableProcessor in the case of both checklist variable and given option
                    if (variable.VariableType == VariableType.ChecklistVariable && variableInfo.InitializeChecklistVariableValue)
                    {
                        // Checklist values are first converted as string variables, then replaced
                        // by the runtime XML built from that string.
                        string convertedVariableValue = (string)VariableConverter.ConvertVariableValue(varValue, VariableType.StringVariable, processName, variable.Identity.DisplayName);

                        ChecklistVariableProcessor oChecklistVariableProcessor = new ChecklistVariableProcessor(convertedVariableValue, string.Empty);
                        variable.Value = oChecklistVariableProcessor.RetrieveRuntimeVariableValueXml();
                    }

                    // Perform the VariableProcessorCollector to get the special data object variable
                    if (variable.VariableType == VariableType.DataObjectVariable)
                    {
                        InternalGetDataObjectVariable(variableInfo, update, varValue, fieldId, ref variable);
                    }

                    // Perform the VariableProcessorCollector to get the special entity variable
                    if (variable.VariableType == VariableType.EntityVariable)
                    {
                        // varId is reset to cachedVarId, discarding any rewrite made above, before
                        // the entity field id is resolved. The ref results of ProcessEntityField
                        // are local and go out of scope when the method returns.
                        varId = cachedVarId;
                        EntityFieldProcessing.ProcessPotentialFieldID(ref varId, ref varType, ref fieldId);
                        EntityFieldProcessing.ProcessEntityField(fieldId, ref varId, ref varValue, ref varType, dataFieldEntity, variableInfo.EntityInstanceFieldCollection);
                    }
                }
                else
                {
                    if (varType == (short)VariableType.DocumentVariable || varType == (short)VariableType.FolderVariable)
                    {
                        try
                        {
                            // Perform the VariableProcessorCollector to get the special capture variable for capture
                            variable = InternalGetCaptureVariable(variableInfo, fieldId, captureVariableType, varType, variable, varId, attributeId, varValue);
                        }
                        catch (UserException exception)
                        {
                            // User exceptions are ignored unless the request aborts on error or
                            // the code is VariableSchemaNotAssociatedWithItem. When one is
                            // ignored, variable keeps the reference it had before the call.
                            if (variableInfo.AbortOnError || exception.ErrorCode == ErrorCode.VariableSchemaNotAssociatedWithItem)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets DataObject field values
        /// </summary>
        /// <param name="variableCollection">Collection of variables</param>
        /// <param name="variableFilter">Filter for variable</param>
        /// <param name="getComplexVariable">True - complex variable should be retreived</param>
        /// <param name="abortOnError">True - Should abort on error</param>
        /// <param name="getXmlVariablePathValue">True - Xml variable path element as variable should be retrieved</param>
        /// <param name="getCaptureInstanceId">True - should return instance id for capture variables</param>
        /// <param name="getJsonExpressionVariableValue">True - should return json expression variable</param>
        /// <param name="dataFormat">Data format of variables</param>
        /// <param name="ownerProcessIdentity">Identity of owner process</param>
        /// <param name="processName">Name of the process</param>
        /// <param name="searchResults">Errors & warnings to be populated</param>
        /// <param name="inMemoryVars">In memory variables</param>        
        /// <returns>collection of variable summaries</returns>
        private Dictionary<string, VariableSummary> GetDataObjectFieldValues(ref VariableCollection variableCollection, VariableFilter variableFilter, bool getComplexVariable,
               bool abortOnError, bool getXmlVariablePathValue, bool getCaptureInstanceId, bool getJsonExpressionVariableValue, DataFormat dataFormat,           
               ProcessIdentity ownerProcessIdentity, string processName, ref VariableSearchResultCollection searchResults, JobVariableCollection inMemoryVars = null)
        {
            // dataObjectVars is keyed by base data object id and holds the parent summary with its
            // requested fields. resultsSummary holds base ids whose lookups returned something
            // other than a data object.
            Dictionary<string, DataObjectFieldVariableSummary> dataObjectVars = new Dictionary<string, DataObjectFieldVariableSummary>();
            Dictionary<string, VariableSummary> resultsSummary = new Dictionary<string, VariableSummary>();
            // The category is shared by all iterations and passed by ref, so a value set by one
            // lookup carries into the next.
            VariableCategory variableCategory = VariableCategory.Normal;

            foreach (Variable variable in variableCollection)
            {
                // Unknown is included because the real type of such an entry is only known after
                // its lookup.
                if (variable.BaseVariableType == VariableType.DataObjectVariable || variable.BaseVariableType == VariableType.Unknown)
                {
                    string varId = variable.Identity.Id;
                    string dataObjectFieldID = string.Empty;
                    // The id is split into a base variable id and a field id, and only entries for
                    // which the split returns true are handled.
                    if (Variable.ProcessPotentialFieldId(ref varId, ref dataObjectFieldID, variable.BaseVariableType, true))
                    {
                        // this is a variable we havent already found
                        if (!resultsSummary.ContainsKey(varId))
                        {
                            // first time encoutering this data object
                            if (!dataObjectVars.ContainsKey(varId))
                            {
                                //Set options for getting the single variable			
                                RetrieveVariableValue variableInfo = InternalInitializeVariableInfo(variableFilter, getComplexVariable,
                                    abortOnError, getXmlVariablePathValue, getCaptureInstanceId, getJsonExpressionVariableValue, variable.Identity.Id, variable.BaseVariableType, inMemoryVars);

                                VariableSummary retrievedVariable = null;

                                // Get value for the variable
                                retrievedVariable = GetValueForVariable(variableInfo, ref variableCategory, dataFormat, processName, true, ownerProcessIdentity, inMemoryVars);

                                // A null result adds nothing to either dictionary, so the next
                                // field with the same base id triggers a new lookup.
                                if (retrievedVariable != null)
                                {
                                    // A data object is registered to collect fields. Any other
                                    // type is stored as a final result, and that blocks later
                                    // entries with the same base id.
                                    if (retrievedVariable.BaseVariableType == VariableType.DataObjectVariable)
                                    {
                                        dataObjectVars.Add(varId, new DataObjectFieldVariableSummary() { ParentVariableSummary = retrievedVariable });
                                    }
                                    else
                                    {
                                        if (!resultsSummary.ContainsKey(varId))
                                        {
                                            resultsSummary.Add(varId, retrievedVariable);
                                        }
                                    }
                                }
                            }

                            // add the field to the list of fields to get from this data object
                            if (dataObjectVars.ContainsKey(varId))
                            {
                                // The full field id is queued under its parent, and the collection
                                // entry is marked as a data object field.
                                dataObjectVars[varId].Fields.Add(new VariableValue() { VarId = variable.Identity.Id });
                                variable.IsDataObjectField = true;
                            }
                        }
                    }
                }
            }

            // One call resolves the queued fields of all parents, and it can update
            // variableCollection and searchResults through ref.
            new DataObjectProcessor().GetFieldsValue(dataObjectVars, ref variableCollection, ref searchResults);

            // Only the non-data-object results are returned here, and data object field values
            // reach the caller through variableCollection.
            return resultsSummary;
        }

        /// <summary>
        /// Initializes variable info
        /// </summary>
        /// <param name="variableFilter">Filter for variable</param>
        /// <param name="getComplexVariable">True - complex variable should be retreived</param>
        /// <param name="abortOnError">True - Should abort on error</param>
        /// <param name="getXmlVariablePathValue">True - Xml variable path element as variable should be retrieved</param>
        /// <param name="getCaptureInstanceId">True - should return instance id for capture variables</param>
        /// <param name="getJsonExpressionVariableValue">True - should return json expression variable</param>
        /// <param name="variableId">Identity of the variable</param>
        /// <param name="baseVariableType">Base variable type</param>
        /// <param name="inMemoryVars">In memory variables</param>
        /// <param name="retrieveDataObjectJsonValue">True - should retrieve data object as JSON value</param>
        /// <returns>variable information</returns>
        private RetrieveVariableValue InternalInitializeVariableInfo(VariableFilter variableFilter, bool getComplexVariable,
               bool abortOnError, bool getXmlVariablePathValue, bool getCaptureInstanceId, bool getJsonExpressionVariableValue, string variableId,
               VariableType baseVariableType, JobVariableCollection inMemoryVars, bool retrieveDataObjectJsonValue = true)
        {
            //Set options for getting the single variable			
            RetrieveVariableValue variableInfo = InitializeVariableInfo(variableFilter);

            variableInfo.RetrieveComplexVariable = getComplexVariable;
            // XML expression retrieval follows the XML path flag, and one JSON flag drives both
            // retrieving and evaluating JSON expressions.
            variableInfo.RetrieveXmlExpression = getXmlVariablePathValue;
            variableInfo.RetrieveJsonExpression = getJsonExpressionVariableValue;
            variableInfo.EvaluateJsonExpression = getJsonExpressionVariableValue;
            // Lookups that use in-memory variables never abort on error, whatever abortOnError
            // says.
            variableInfo.AbortOnError = inMemoryVars != null? false : abortOnError;
            // XML is returned for capture variables unless capture instance ids were requested.
            variableInfo.ReturnXmlForCaptureVariables = !getCaptureInstanceId;
            variableInfo.SimpleVariable.Identity.Id = variableId;
            variableInfo.SimpleVariable.BaseVariableType = baseVariableType;
            variableInfo.RetrieveDataObjectJsonValue = retrieveDataObjectJsonValue;
            return variableInfo;
        }

        #endregion
        #region IVariableRepository Members
        /// <summary>
        /// Updates the xml expression variable.
        /// </summary>
        /// <param name="processIdentity"><see cref="ProcessIdentity"/> instance</param>
        /// <param name="xmlExpressionVariable"><see cref="XmlExpressionVariable"/> instance</param>
        /// <param name="getRollbackLogData">Indicates whether we need to get the rollback log data before update is performed</param>
        /// <param name="rollbackLog"><see cref="RollbackLog"/> instance</param>
        /// <returns>True, if update is successful, else false</returns>
        public bool UpdateXmlExpressionVariable(ProcessIdentity processIdentity, XmlExpressionVariable xmlExpressionVariable, bool getRollbackLogData, ref RollbackLog rollbackLog)
        {
            // Both arguments must be non-null before any database work starts.
            ArgumentValidator.ValidateForNotNull("xmlExpressionVariable", xmlExpressionVariable);
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                int execResult = 0;

                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The SQL is built only from fixed text, and every value is passed as a parameter.
                string sbUpdateXmlExpressionCommandText = @"UPDATE XML_EXPRESSION SET VAR_ID = @VARID, EXPRESSION_TYPE = @EXPRESSIONTYPE, RESULT_FORMAT = @RESULTFORMAT,
						     USE_SCHEMA = @USESCHEMA, SCHEMA_VAR_ID = @SCHEMAVARID,  XML_EXPRESSION = @XMLEXPRESSION, SCHEMA_TEXT = @SCHEMATEXT,
                             NAMESPACE = @NAMESPACE ";

                // Adding OUTPUT clause
                if (getRollbackLogData)
                {
                    // The OUTPUT clause returns the pre-update column values and has to sit
                    // between SET and WHERE.
                    sbUpdateXmlExpressionCommandText += @" OUTPUT
                                  DELETED.EXPRESSION_TYPE, DELETED.VAR_ID, DELETED.RESULT_FORMAT, DELETED.USE_SCHEMA,
                                  DELETED.SCHEMA_VAR_ID, DELETED.XML_EXPRESSION, DELETED.NAMESPACE, DELETED.SCHEMA_TEXT";
                }

                // Exactly one row is expected to match the owner process, expression id and
                // version.
                sbUpdateXmlExpressionCommandText += @" WHERE OWNER_ID = @PROCESSID AND EXPRESSION_ID = @EXPRESSIONID AND VERSION = @VERSION ";

                DatabaseCommand cmd = dbAccessor.GetSqlStringCommand(sbUpdateXmlExpressionCommandText);

                dbAccessor.AddInParameter(cmd, "@VARID", DbType.String, xmlExpressionVariable.Expression.SourceVariable.Id);
                dbAccessor.AddInParameter(cmd, "@EXPRESSIONTYPE", DbType.Int16, xmlExpressionVariable.Expression.ExpressionType);
                dbAccessor.AddInParameter(cmd, "@RESULTFORMAT", DbType.Int16, Convert.ToInt16(xmlExpressionVariable.ReturnType, CultureInfo.InvariantCulture));
                dbAccessor.AddInParameter(cmd, "@USESCHEMA", DbType.Int16, xmlExpressionVariable.Expression.UseSchema);

                // An empty or null schema variable id is stored as null, and the schema text and
                // namespace below follow the same rule.
                if (String.IsNullOrEmpty(xmlExpressionVariable.Expression.SchemaVariable.Id))
                {
                    dbAccessor.AddInParameter(cmd, "@SCHEMAVARID", DbType.String, null);
                }
                else
                {
                    dbAccessor.AddInParameter(cmd, "@SCHEMAVARID", DbType.String, xmlExpressionVariable.Expression.SchemaVariable.Id);
                }

                dbAccessor.AddInParameter(cmd, "@XMLEXPRESSION", DbType.String, xmlExpressionVariable.Expression.ExpressionText);

                if (String.IsNullOrEmpty(xmlExpressionVariable.Expression.SchemaText))
                {
                    dbAccessor.AddInParameter(cmd, "@SCHEMATEXT", DbType.String, null);
                }
                else
                {
                    dbAccessor.AddInParameter(cmd, "@SCHEMATEXT", DbType.String, xmlExpressionVariable.Expression.SchemaText);
                }

                if (String.IsNullOrEmpty(xmlExpressionVariable.Expression.NamespaceBindings))
                {
                    dbAccessor.AddInParameter(cmd, "@NAMESPACE", DbType.String, null);
                }
                else
                {
                    dbAccessor.AddInParameter(cmd, "@NAMESPACE", DbType.String, xmlExpressionVariable.Expression.NamespaceBindings);
                }
                dbAccessor.AddInParameter(cmd, "@EXPRESSIONID", DbType.String, xmlExpressionVariable.Identity.Id);
                // The process id string is converted to bytes for the binary OWNER_ID column.
                dbAccessor.AddInParameter(cmd, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(cmd, "@VERSION", DbType.Decimal, processIdentity.Version);

                execResult = 0;
                
                if (getRollbackLogData)
                {
                    // The reader path returns the pre-update row and sets execResult through ref.
                    XmlExpressionVariable xmlExpressionVariableData = ExecuteXmlExpressionVariableReaderForUpdate(dbAccessor, cmd, ref execResult);

                    // Update the rollback details in global synchronization log instance
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && rollbackLog != null)
                    {
                        rollbackLog.InitializeModifiedItems();

                        // Update the Xml Expression
                        VariableSummary rollbackXmlExpressionVariable = rollbackLog.ModifiedItems.ServerVariables.FirstOrDefault((item) => item.Identity.Id == xmlExpressionVariable.Identity.Id);
                        xmlExpressionVariableData.Identity = rollbackXmlExpressionVariable.Identity;
                        xmlExpressionVariableData.VariableType = VariableType.XmlExpressionVariable;
                        rollbackXmlExpressionVariable.Value = xmlExpressionVariableData;
                    }
                }
                else
                {
                    // Without rollback data, the number of affected rows comes straight from
                    // ExecuteNonQuery.
                    execResult = dbAccessor.ExecuteNonQuery(cmd);
                }

                // True means at least one row matched the owner, expression id and version.
                return execResult > 0;
            }

            catch (DbException de)
            {
                // Only database exceptions are wrapped as system exceptions, and any other
                // exception propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnhandledExceptionSystem, de);
            }
        }

        #endregion
    }


}
