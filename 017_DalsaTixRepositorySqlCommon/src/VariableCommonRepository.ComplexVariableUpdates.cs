/*
 * Holds the private helpers the variable repository uses to write complex, data backbone, data
 * object, asset and parent-field variables. A complex update first turns the table value into XML.
 * It then retries InternalUpdateVariableValue under successive owners: the given owner, then the
 * associated case, then the server. If none succeeds, it falls back to a cell-by-cell update under
 * the process identity. Data object updates first group incoming field variables by their parent
 * through PopulateDataObjectFields and SearchParentVariableInDatabase, then rebuild and write each
 * parent once in UpdateDataObjectVariables. Several helpers change the Identity of the variable
 * they are given in place, so after a call it holds the owner and version of the last attempt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;

using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Interfaces.Repository;
using ErrorHandling = DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class is used to access all variable methods of repository
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region private methods
        /// <summary>
        /// Updates the complex variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>Returns true if variable is updated otherwise false.</returns>
        private bool UpdateComplexVariable(UpdateVariableValue updateVariableValue, ProcessIdentity processIdentity)
        {
            bool isVariableUpdated = false;

            // Only the wrapper, its simple variable and that variable's identity are checked here.
            // ProcessSummary is dereferenced further down, so callers must supply it as well.
            ArgumentValidator.ValidateForNotNull("updateVariable", updateVariableValue);
            ArgumentValidator.ValidateForNotNull("variable", updateVariableValue.SimpleVariable);
            ArgumentValidator.ValidateForNotNull("variable Identity", updateVariableValue.SimpleVariable.Identity);

            // A fresh ComplexVariable is built with the same id, owner and version as the simple
            // variable. It replaces any complex variable the caller had set on the wrapper.
            updateVariableValue.ComplexVariable = new ComplexVariable();
            updateVariableValue.ComplexVariable.Identity = new VariableIdentity();
            updateVariableValue.ComplexVariable.Identity.Id = updateVariableValue.SimpleVariable.Identity.Id;
            updateVariableValue.ComplexVariable.Identity.OwnerId = updateVariableValue.SimpleVariable.Identity.OwnerId;
            updateVariableValue.ComplexVariable.Identity.Version = updateVariableValue.SimpleVariable.Identity.Version;

            // The simple variable's current Value is the member input for the new complex
            // variable, which converts it to XML. The XML then replaces Value, so the plain update
            // path writes the serialized form.
            string complexVariableXMLValue = updateVariableValue.ComplexVariable.GenerateXMLFromComplexVariableMembers(updateVariableValue.SimpleVariable.Value);
            updateVariableValue.SimpleVariable.Value = complexVariableXMLValue;

            // The first attempt uses the owner and version already on the identity. The case and
            // server retries pass the same arguments (null, true, 1, true), so only the owner and
            // version differ between the three attempts.
            isVariableUpdated = InternalUpdateVariableValue(updateVariableValue, null, true, 1, true);

            //If not updated, try to search nearest parent variable. 
            if (!isVariableUpdated && updateVariableValue.ProcessSummary.AssociatedCase != null && !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.AssociatedCase.CaseId))
            {
                // Retries under the associated case, with the case id as owner and the case
                // version as version. Identity is changed in place, so a failed retry leaves the
                // case owner on it when the server step runs.
                updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ProcessSummary.AssociatedCase.CaseId;
                updateVariableValue.SimpleVariable.Identity.Version = updateVariableValue.ProcessSummary.AssociatedCase.Version;
                isVariableUpdated = InternalUpdateVariableValue(updateVariableValue, null, true, 1, true);
            }

            if (!isVariableUpdated && !string.IsNullOrEmpty(updateVariableValue.ServerId))
            {
                // Server-scoped retry: the owner becomes the server id and the version is pinned
                // to 0.
                updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ServerId;
                updateVariableValue.SimpleVariable.Identity.Version = 0;
                isVariableUpdated = InternalUpdateVariableValue(updateVariableValue, null, true, 1, true);
            }

            // This is to handle complex variables of scope Process Instance or Process Definition
            if (!isVariableUpdated)
            {
                // Falls back to a member-wise update under the process identity, and that helper
                // throws when no owner matches. isVariableUpdated is not reassigned after this
                // call, so the return value reflects only the three whole-value attempts.
                UpdateVariableMembers(updateVariableValue, processIdentity);
            }

            return isVariableUpdated;
        }


        /// <summary>
        /// Updates the variable members.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="processIdentity">The process identity.</param>
        private void UpdateVariableMembers(UpdateVariableValue updateVariableValue, ProcessIdentity processIdentity)
        {
            bool isVariableUpdated = false;
            // Uses the process summary's own id and version as the owner. Unlike the attempts in
            // UpdateComplexVariable, it passes 0 as the fourth argument instead of 1.
            if (!isVariableUpdated && updateVariableValue.ProcessSummary != null && !string.IsNullOrEmpty(updateVariableValue.ProcessSummary.Identity.Id))
            {
                updateVariableValue.SimpleVariable.Identity.OwnerId = updateVariableValue.ProcessSummary.Identity.Id;
                updateVariableValue.SimpleVariable.Identity.Version = updateVariableValue.ProcessSummary.Identity.Version;
                isVariableUpdated = InternalUpdateVariableValue(updateVariableValue, null, true, 0, true);
            }

            if (!isVariableUpdated)
            {
                // No owner matched, so a user exception with the variable-not-found code is
                // raised.
                throw ErrorHandling.ExceptionHandler.CreateUserException(ErrorHandling.ErrorCode.RepositoryMRVariableNotFound, null);
            }
            // Reads back the stored complex value under the same identity, with the job variable
            // list and XML path values enabled. The stored structure and cell types can then be
            // compared with the incoming ones.
            RetrieveVariableValue retrieveVariableValue = new RetrieveVariableValue();
            retrieveVariableValue.SimpleVariable = updateVariableValue.SimpleVariable;
            retrieveVariableValue.UseJobVariableList = true;
            retrieveVariableValue.JobVariableCollection = updateVariableValue.JobVariableCollection;
            retrieveVariableValue.ProcessSummary = updateVariableValue.ProcessSummary;
            retrieveVariableValue.ServerId = updateVariableValue.ServerId;
            retrieveVariableValue.GetXmlVariablePathValue = true;
            retrieveVariableValue.ComplexVariable = updateVariableValue.ComplexVariable;

            GetComplexVariable(retrieveVariableValue, false);

            // The stored value must exist, and the incoming table must have the same row count.
            // When there is at least one row, its first row must also have the same cell count,
            // and only row 0's width is compared. For example, 3 incoming rows against 2 stored
            // rows raises the structure-invalid exception.
            if (retrieveVariableValue.ComplexVariable.ComplexValue == null
                || updateVariableValue.ComplexVariable == null
                || updateVariableValue.ComplexVariable.ComplexValue.Rows.Count != retrieveVariableValue.ComplexVariable.ComplexValue.Rows.Count
                || (updateVariableValue.ComplexVariable.ComplexValue.Rows.Count > 0
                    && updateVariableValue.ComplexVariable.ComplexValue.Rows[0].Cells.Count != retrieveVariableValue.ComplexVariable.ComplexValue.Rows[0].Cells.Count))
            {
                throw ErrorHandling.ExceptionHandler.CreateUserException(ErrorHandling.ErrorCode.RepositoryMRCompVarStructureInvalid, null);
            }

            // These indexes point at the stored cell that matches each incoming cell, because the
            // two tables are walked in parallel. currentCell goes back to 0 after each row.
            int currentRow = 0;
            int currentCell = 0;
            foreach (ComplexVariableRow complexVariableRow in updateVariableValue.ComplexVariable.ComplexValue.Rows)
            {
                foreach (ComplexVariableCell complexVariableCell in complexVariableRow.Cells)
                {
                    // Two temporary Variable objects wrap the stored and incoming cell values so
                    // the shared compatibility validator can compare them.
                    Variable databaseVariable = new Variable();
                    Variable apiVariable = new Variable();
                    databaseVariable.Value = retrieveVariableValue.ComplexVariable.ComplexValue.Rows[currentRow].Cells[currentCell].ExplicitValue;
                    apiVariable.Value = complexVariableCell.ExplicitValue;

                    // When variable source type is "Variable storage data type of underlying case" skip the variable compatibilty check
                    if (retrieveVariableValue.ComplexVariable.ComplexValue.Rows[currentRow].Cells[currentCell].VariableType == VariableType.None)
                    {
                        databaseVariable.VariableType = apiVariable.TypeOfValue;
                    }
                    else
                    {
                        databaseVariable.VariableType = retrieveVariableValue.ComplexVariable.ComplexValue.Rows[currentRow].Cells[currentCell].VariableType;
                    }
                    apiVariable.VariableType = complexVariableCell.VariableType;

                    // An incompatible cell, or a null compatibility result, is skipped without
                    // raising anything.
                    VariableCompatibility compatibility = VariableValidator.AreVariablesCompatible(databaseVariable, apiVariable);
                    if (compatibility != null && compatibility.AllowUpdateVariable)
                    {
                        // For a compatible cell, the retrieved complex variable becomes the
                        // update's simple variable and the whole variable is written through
                        // InternalUpdateVariable. This write happens once for each compatible
                        // cell, not once per variable.
                        updateVariableValue.SimpleVariable = retrieveVariableValue.ComplexVariable;
                        InternalUpdateVariable(updateVariableValue, processIdentity, null, null, null);
                    }
                    currentCell++;
                }
                currentRow++;
                currentCell = 0;
            }
        }

        /// <summary>
        /// Initializes the update variable info.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variable">The variable.</param>
        /// <returns>UpdateVariableValue</returns>
        private UpdateVariableValue InitializeUpdateVariableInfo(VariableFilter variableFilter, Variable variable)
        {
            // The wrapper holds the caller's own Variable object, so the Identity changes below
            // land on that object.
            UpdateVariableValue updateVariableValue = new UpdateVariableValue();
            updateVariableValue.SimpleVariable = variable;
            // The filter's default owner takes precedence over a job owner, and only one of the
            // two branches runs. If neither applies, the variable keeps its own owner and version.
            if (variableFilter.CheckForDefaultOwnerId())
            {
                // An Identity is created only in the default-owner branch; the job branch needs
                // the variable to already carry one.
                if (updateVariableValue.SimpleVariable.Identity == null)
                {
                    updateVariableValue.SimpleVariable.Identity = new VariableIdentity();
                }

                updateVariableValue.SimpleVariable.Identity.OwnerId = variableFilter.VariableIdentity.OwnerId;
                updateVariableValue.SimpleVariable.Identity.Version = variableFilter.VariableIdentity.Version;
            }
            else if (variableFilter.CheckForJobOwnerId())
            {
                updateVariableValue.SimpleVariable.Identity.OwnerId = variableFilter.JobIdentity.Id;
                updateVariableValue.SimpleVariable.Identity.Version = 0; //A job always starts from first version
            }

            // A new ProcessSummary is created on each call. The case branch writes into its
            // AssociatedCase, so the new summary must already hold one.
            updateVariableValue.ProcessSummary = new ProcessSummary();
            if (variableFilter.CheckForCaseOwnerId())
            {
                updateVariableValue.ProcessSummary.AssociatedCase.CaseId = variableFilter.AssociatedCase.CaseId;
                updateVariableValue.ProcessSummary.AssociatedCase.Version = variableFilter.AssociatedCase.Version;
                // Only in the case branch is the summary also attached to the variable itself.
                updateVariableValue.SimpleVariable.ProcessSummary = updateVariableValue.ProcessSummary;
            }
            else
            {
                // With AssociatedCase cleared, UpdateComplexVariable skips its case-owner retry.
                updateVariableValue.ProcessSummary.AssociatedCase = null;
            }

            // The summary shares the filter's ProcessIdentity object, so the next two assignments
            // write that object's own values back onto it.
            updateVariableValue.ProcessSummary.Identity = variableFilter.ProcessIdentity;
            updateVariableValue.ProcessSummary.Identity.Id = variableFilter.ProcessIdentity.Id;
            updateVariableValue.ProcessSummary.Identity.Version = variableFilter.ProcessIdentity.Version;

            // ServerId stays unset unless the filter has a server owner, and an unset ServerId
            // disables the server retry in UpdateComplexVariable.
            if (variableFilter.CheckForServerOwnerId())
            {
                updateVariableValue.ServerId = variableFilter.ServerId;
            }
            return updateVariableValue;
        }

        /// <summary>
        /// Internals the update data back bone variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <returns>Boolean</returns>
        private bool InternalUpdateDataBackboneVariable(UpdateVariableValue updateVariableValue)
        {
            // DataBackbone is passed as the only type for the existence check, together with false
            // and 0, which differs from the arguments the complex path uses.
            VariableType[] variableArrayCheckIfExists = { VariableType.DataBackbone };

            return InternalUpdateVariableValue(updateVariableValue, variableArrayCheckIfExists, false, 0, true);
        }

        /// <summary>
        /// Processes the data back bone variable.
        /// </summary>
        /// <param name="backboneVariableId">The backbone variable id.</param>
        /// <param name="backboneUpdateValue">The backbone update value.</param>
        /// <param name="backboneOwnerId">The backbone owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="processName">Name of the process.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="dataBackboneVariableFieldCollection">The data back bone variable field collection.</param>
        private void ProcessDataBackboneVariable(string backboneVariableId, UpdateVariableValue backboneUpdateValue, string backboneOwnerId,
            double version, string processName, string oldValue, RuntimeDataBackboneVariableFieldCollection dataBackboneVariableFieldCollection)
        {
            // The first lookup of the backbone variable uses the given owner and version.
            // AbortOnError is false for this first attempt.
            RetrieveVariableValue retrieveBackboneVariableInfoProcessLevel = new RetrieveVariableValue();
            retrieveBackboneVariableInfoProcessLevel.SimpleVariable = new Variable();
            // Identity is shared with backboneUpdateValue, so setting OwnerId and Version here
            // also changes the update's own identity.
            retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity = backboneUpdateValue.SimpleVariable.Identity;
            retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.Id = backboneUpdateValue.SimpleVariable.Identity.Id;
            retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.OwnerId = backboneOwnerId;
            retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.Version = version;
            retrieveBackboneVariableInfoProcessLevel.AbortOnError = false;
            VariableSummary backboneVariableSummaryProcessLevel = null;
            {
                backboneVariableSummaryProcessLevel = InternalGetVariableValue(retrieveBackboneVariableInfoProcessLevel, DataFormat.NotSet, processName);
            }

            if (backboneVariableSummaryProcessLevel == null)
            {
                // The second lookup uses the associated case id as owner and keeps the same
                // version, so ProcessSummary.AssociatedCase must be set. AbortOnError is true for
                // this last attempt.
                retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.Id = backboneUpdateValue.SimpleVariable.Identity.Id;
                retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.OwnerId = backboneUpdateValue.ProcessSummary.AssociatedCase.CaseId;
                retrieveBackboneVariableInfoProcessLevel.SimpleVariable.Identity.Version = version;
                retrieveBackboneVariableInfoProcessLevel.AbortOnError = true;
                {
                    backboneVariableSummaryProcessLevel = InternalGetVariableValue(retrieveBackboneVariableInfoProcessLevel, DataFormat.NotSet, processName);
                }
            }

            if (backboneVariableSummaryProcessLevel != null)
            {
                string modifiedBackboneVariableId = backboneVariableId;
                // Both the stored backbone value and the incoming field value are cast to string,
                // and a non-string object makes the cast throw.
                string backbonevVariableValue = (string)backboneVariableSummaryProcessLevel.Value;
                string updateValue = (string)backboneUpdateValue.SimpleVariable.Value;
                // oldValue is overwritten with the incoming field value, and this value, not the
                // stored XML, becomes NewValueForUpdate below.
                oldValue = (string)backboneUpdateValue.SimpleVariable.Value;

                // The field path is the variable id after its first dot. For example, the id
                // Order.Header.Total gives fieldNames Header.Total and fields Header and Total. An
                // id without a dot, or an empty stored value, leaves the value unchanged.
                if (!string.IsNullOrEmpty(modifiedBackboneVariableId) && modifiedBackboneVariableId.Contains(".") && !string.IsNullOrEmpty(backbonevVariableValue))
                {
                    int startIndex = modifiedBackboneVariableId.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                    int indexLength = ".".Length;
                    string fieldNames = modifiedBackboneVariableId.Substring(startIndex + indexLength);
                    string[] fields = fieldNames.Split('.');
                    string bbXmlstrSource = backbonevVariableValue.Trim();
                    XmlDocument fullDoc = new XmlDocument();
                    fullDoc.LoadXml(bbXmlstrSource);
                    // Every xmlns:prefix declared on the root element is registered with the
                    // manager. Only prefixes that appear as element prefixes in the document are
                    // kept for rewriting the path.
                    var manager = new XmlNamespaceManager(fullDoc.NameTable);
                    List<string> foundedNamespaces = new List<string>();

                    foreach (XmlAttribute attr in fullDoc.DocumentElement.Attributes)
                    {
                        if (attr.Name.Contains("xmlns:"))
                        {
                            string strippedAttributeName = attr.Name.Replace("xmlns:", string.Empty);
                            manager.AddNamespace(strippedAttributeName, attr.Value);
                            if (fullDoc.InnerXml.Contains("<" + strippedAttributeName + ":"))
                            {
                                foundedNamespaces.Add(strippedAttributeName);
                            }
                        }
                    }

                    // For each used prefix, a field found in the source as prefix:field has its
                    // .field occurrence replaced with /prefix:field. With prefix p, where p:Total
                    // occurs, Header.Total becomes Header/p:Total. The first field has no leading
                    // dot, so it is never rewritten here.
                    foreach (var ns in foundedNamespaces)
                    {
                        foreach (var field in fields)
                        {
                            string fieldWithNamespace = ns + ":" + field;
                            if (bbXmlstrSource.Contains(fieldWithNamespace))
                            {
                                string fieldWithDotNotation = "." + field;
                                if (fieldNames.Contains(fieldWithDotNotation))
                                {
                                    fieldNames = fieldNames.Replace(fieldWithDotNotation, "/" + fieldWithNamespace);
                                }
                            }
                        }
                    }

                    // The root's namespace URI is registered under a fixed prefix so that elements
                    // in the root's namespace can be matched by XPath.
                    manager.AddNamespace("CCMDefaultNamespace", fullDoc.DocumentElement.NamespaceURI);
                    // Any dots that remain become /prefix: with the fixed prefix, so fields with
                    // no found prefix are qualified with the root's namespace. For example,
                    // Header.Total with no prefixed fields becomes Header/X:Total, where X stands
                    // for the fixed prefix.
                    if (fieldNames.Contains("."))
                    {
                        const string DefaultNS = @"/{0}:";
                        fieldNames = fieldNames.Replace(".", string.Format(CultureInfo.InvariantCulture, DefaultNS, "CCMDefaultNamespace"));
                    }

                    // Builds a descendant XPath from the root element's local name, then the first
                    // field, then the rewritten segments. With root Order and fieldNames
                    // Header/p:Total, the path is //X:Order/X:Header/p:Total, where X stands for
                    // the fixed prefix.
                    const string NodeValue = @"//{0}:{1}/{0}:{2}";
                    string modifiedValuePath = string.Format(CultureInfo.InvariantCulture, NodeValue, "CCMDefaultNamespace", fullDoc.DocumentElement.LocalName, fieldNames);

                    // Only the first matching node is changed. If none matches, the update keeps
                    // the plain field value and the stored XML is not touched.
                    XmlNode rootNodeBVXmlVariable = fullDoc.SelectSingleNode(modifiedValuePath, manager);
                    if (rootNodeBVXmlVariable != null)
                    {
                        // InnerText replaces the node's child content with the text, and the whole
                        // serialized document then becomes the update's Value.
                        rootNodeBVXmlVariable.InnerText = updateValue;
                        backbonevVariableValue = fullDoc.OuterXml;
                        backboneUpdateValue.SimpleVariable.Value = backbonevVariableValue;
                    }
                }
            }

            // The record added to the caller's collection pairs the id and the backbone type code
            // with the summary's stored value. Its NewValueForUpdate is set to the incoming field
            // value.
            RuntimeDataBackboneVariableField dataBackboneVariableField = new RuntimeDataBackboneVariableField();
            dataBackboneVariableField.VariableId = backboneVariableId;
            dataBackboneVariableField.VariableType = (short)VariableType.DataBackbone;
            dataBackboneVariableField.VariableValue = backboneVariableSummaryProcessLevel.Value;

            dataBackboneVariableField.Update = true;
            dataBackboneVariableField.NewValueForUpdate = oldValue;

            dataBackboneVariableFieldCollection.Add(dataBackboneVariableField);
        }

        /// <summary>
        /// Executes the XML expression variable reader for update.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="noOfRowsUpdated">The no of rows updated.</param>
        /// <returns>XmlExpressionVariable</returns>
        private XmlExpressionVariable ExecuteXmlExpressionVariableReaderForUpdate(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, ref int noOfRowsUpdated)
        {
            // Reads at most one row into a new expression variable using a fixed column order. The
            // columns are 0 expression type, 1 source variable id, 2 return type, 3 schema flag as
            // a number, 4 schema variable id, 5 expression text, 6 namespace bindings and 7 schema
            // text.
            XmlExpressionVariable xmlExpressionVariable = new XmlExpressionVariable();
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // With no row, a default XmlExpressionVariable is returned and the counter is left
                // unchanged.
                if (reader.Read())
                {
                    xmlExpressionVariable.Expression.ExpressionType = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    xmlExpressionVariable.Expression.SourceVariable.Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                    xmlExpressionVariable.ReturnType = (XmlExpressionVarReturnType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // The flag is read as Int16, and any non-zero value converts to true.
                    xmlExpressionVariable.Expression.UseSchema = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                    // Columns 4, 6 and 7 may be database nulls, in which case those properties
                    // keep their defaults.
                    if (!reader.IsDBNull(4))
                    {
                        xmlExpressionVariable.Expression.SchemaVariable.Id = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                    }
                    xmlExpressionVariable.Expression.ExpressionText = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                    if (!reader.IsDBNull(6))
                    {
                        xmlExpressionVariable.Expression.NamespaceBindings = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                    }
                    if (!reader.IsDBNull(7))
                    {
                        xmlExpressionVariable.Expression.SchemaText = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                    }
                    // The counter is incremented rather than set, so it can accumulate across
                    // several reads.
                    noOfRowsUpdated++;
                }
            }

            return xmlExpressionVariable;
        }

        /// <summary>
        /// Populates the data object fields.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="dataObjectFieldsDic">The data object fields dic.</param>
        /// <returns>Dictionary</returns>
        private Dictionary<string, VariableSummary> PopulateDataObjectFields(VariableFilter variableFilter, ref VariableCollection variables,
            ref Dictionary<string, DataObjectFieldVariableSummary> dataObjectFieldsDic)
        {
            // The returned dictionary holds parents that are not data-object collectors, keyed by
            // base id. Data-object parents go into dataObjectFieldsDic together with the fields
            // that belong to them.
            Dictionary<string, VariableSummary> updateableVariablesDic = new Dictionary<string, VariableSummary>();
            foreach (Variable variable in variables)
            {
                string dataObjectFieldId = string.Empty;
                string baseVariableId = variable.Identity.Id;
                // Splits the id into a base variable id and a field id according to the base type.
                // A variable that yields no field id is skipped.
                DataObjectProcessor.ProcessPotentialField(ref baseVariableId, ref dataObjectFieldId, variable.BaseVariableType);
                if (!updateableVariablesDic.ContainsKey(baseVariableId) && !string.IsNullOrEmpty(dataObjectFieldId))
                {
                    // The database lookup runs once per base id, and later fields of the same
                    // parent reuse the dictionary entry.
                    if (!dataObjectFieldsDic.ContainsKey(baseVariableId))
                    {
                        UpdateVariableValue updateVariableValue = InitializeUpdateVariableInfo(variableFilter, variable);
                        bool retryInDatabase = false;
                        // The parent lookup passes the full field id as the cached id, which
                        // allows the fallback search inside SearchParentVariableInDatabase to run.
                        VariableSummary parentVariable = SearchParentVariableInDatabase(updateVariableValue, variable.Identity.Id, string.Empty, ref retryInDatabase);
                        if (parentVariable != null)
                        {
                            // The base id is replaced by the stored parent's BaseVariableId, so
                            // the dictionary checks that follow use the stored id.
                            baseVariableId = parentVariable.BaseVariableId;
                            // Only a data-object parent with a mapped field id collects fields.
                            // Any other parent is recorded as updateable, and its field is not
                            // queued.
                            if (parentVariable.VariableType == VariableType.DataObject && !string.IsNullOrEmpty(parentVariable.MappedFieldId))
                            {
                                dataObjectFieldId = parentVariable.MappedFieldId;
                                dataObjectFieldsDic.Add(parentVariable.BaseVariableId, new DataObjectFieldVariableSummary() { ParentVariableSummary = parentVariable });
                            }
                            else
                            {
                                updateableVariablesDic.Add(baseVariableId, parentVariable);
                            }
                        }
                    }

                    if (dataObjectFieldsDic.ContainsKey(baseVariableId))
                    {
                        // Each field is queued with its field id, value and type, and the source
                        // variable is marked IsDataObjectField.
                        dataObjectFieldsDic[baseVariableId].Fields.Add(new VariableValue { VarId = dataObjectFieldId, Value = variable.Value, VariableType = variable.VariableType });
                        variable.IsDataObjectField = true;
                    }
                }
            }

            return updateableVariablesDic;
        }

        /// <summary>
        /// Searches the parent variable in database.
        /// </summary>
        /// <param name="variableInfo">The variable info.</param>
        /// <param name="cachedVarId">The cached var id.</param>
        /// <param name="processName">Name of the process.</param>
        /// <param name="isCaseVariable">if set to <c>true</c> [is case variable].</param>
        /// <returns>VariableSummary</returns>
        private VariableSummary SearchParentVariableInDatabase(UpdateVariableValue variableInfo, string cachedVarId, string processName, ref bool isCaseVariable)
        {
            VariableSummary parentVariableSummary = null;

            // The first search uses the variable's own id, owner and version, returns capture
            // variables as XML and turns data-object JSON off. AbortOnError is false for this
            // search.
            RetrieveVariableValue retrieveBackboneVariableInfo = new RetrieveVariableValue();
            retrieveBackboneVariableInfo.SimpleVariable = new Variable();
            retrieveBackboneVariableInfo.SimpleVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id;
            retrieveBackboneVariableInfo.SimpleVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
            retrieveBackboneVariableInfo.SimpleVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
            retrieveBackboneVariableInfo.ReturnXmlForCaptureVariables = true;
            retrieveBackboneVariableInfo.RetrieveDataObjectJsonValue = false;
            retrieveBackboneVariableInfo.ProcessSummary = variableInfo.ProcessSummary;
            retrieveBackboneVariableInfo.AbortOnError = false;
            // isCaseVariable is passed by reference to both searches.
            parentVariableSummary = SearchSimpleVariableInDB(retrieveBackboneVariableInfo, DataFormat.NotSet, processName, true, true, null, false, null, ref isCaseVariable);

            // The retry runs only if the first search found nothing and the cached id is
            // classified as a field id. It keeps the same owner and version and swaps in the
            // cached id.
            VariableFieldType variableCachingType = Variable.IsFieldId(cachedVarId);
            if (parentVariableSummary == null && variableCachingType.IsField)
            {
                retrieveBackboneVariableInfo.SimpleVariable.Identity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
                retrieveBackboneVariableInfo.SimpleVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
                retrieveBackboneVariableInfo.SimpleVariable.Identity.Id = cachedVarId;
                parentVariableSummary = SearchSimpleVariableInDB(retrieveBackboneVariableInfo, DataFormat.NotSet, processName, true, true, null, false, null, ref isCaseVariable);
            }

            return parentVariableSummary;
        }

        /// <summary>
        /// Updates the data object variables.
        /// </summary>
        /// <param name="fieldVariables">The field variables.</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        private void UpdateDataObjectVariables(Dictionary<string, DataObjectFieldVariableSummary> fieldVariables, ref VariableCollection updatedDataObjectMappedVariables)
        {
            // One processor instance serves all parents. Each parent's queued fields are merged
            // into its stored value, and the result is written back.
            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
            foreach (string key in fieldVariables.Keys)
            {
                DataObjectFieldVariableSummary fieldVariable = fieldVariables[key];
                string updatedValue = dataObjectProcessor.ProcessDataObjectFields(fieldVariable.ParentVariableSummary, fieldVariable.Fields, ref updatedDataObjectMappedVariables);
                // The write uses a fresh identity keyed by the dictionary key, with the stored
                // parent's owner and version, and the variable is typed DataObject.
                UpdateVariableValue updateVariableValue = new UpdateVariableValue();
                updateVariableValue.SimpleVariable = new Variable();
                updateVariableValue.SimpleVariable.Identity = new VariableIdentity();
                updateVariableValue.SimpleVariable.Identity.Id = key;
                updateVariableValue.SimpleVariable.Identity.OwnerId = fieldVariable.ParentVariableSummary.Identity.OwnerId;
                updateVariableValue.SimpleVariable.Identity.Version = fieldVariable.ParentVariableSummary.Identity.Version;
                updateVariableValue.SimpleVariable.Value = updatedValue;
                updateVariableValue.SimpleVariable.VariableType = VariableType.DataObject;
                InternalUpdateVariableValue(updateVariableValue, null, false, 0, true);
            }
        }

        /// <summary>
        /// Saves the data object variable.
        /// </summary>
        /// <param name="variableFilter">The variable filter.</param>
        /// <param name="variableCollection">The variable collection.</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        /// <returns>Dictionary</returns>
        private Dictionary<string, VariableSummary> SaveDataObjectVariable(VariableFilter variableFilter, ref VariableCollection variableCollection, ref VariableCollection updatedDataObjectMappedVariables)
        {
            Dictionary<string, DataObjectFieldVariableSummary> fieldVariables = new Dictionary<string, DataObjectFieldVariableSummary>();
            // Fields are grouped first. The parents are written only when at least one data-object
            // parent collected fields, and the other parents are returned to the caller.
            Dictionary<string, VariableSummary> updateableVariablesDic = PopulateDataObjectFields(variableFilter, ref variableCollection, ref fieldVariables);

            if (fieldVariables.Count > 0)
            {
                UpdateDataObjectVariables(fieldVariables, ref updatedDataObjectMappedVariables);
            }
            return updateableVariablesDic;
        }

        /// <summary>
        /// Adds the or update asset data.
        /// </summary>
        /// <param name="actualVariables">The actual variables.</param>
        /// <param name="variable">The variable.</param>
        /// <param name="variableInfo">The variable info.</param>
        /// <returns>Boolean</returns>
        private bool AddOrUpdateAssetData(VariableCollection actualVariables, Variable variable, UpdateVariableValue variableInfo)
        {
            // Returns false only when an existing asset instance was updated in place. Every other
            // case, including values that are not byte arrays, returns true.
            bool isInsertFileData = true;
            // A value is treated as asset content only when it is a byte array and an
            // actual-variables list is supplied.
            if (variable.Value != null && (variable.Value).GetType() == typeof(byte[]) && actualVariables != null)
            {
                if (variable.VariableType == VariableType.AssetData || variable.VariableType == VariableType.SharedAssetData)
                {
                    // The asset instance id is the Value of the actual variable with the same id.
                    // Find must return a match, because its Value is read directly.
                    string strAssetInstanceId = Convert.ToString(actualVariables.Find(x => x.Identity.Id == variable.Identity.Id).Value, CultureInfo.InvariantCulture);
                    // If there is no instance yet, the asset is added and the result becomes the
                    // update's value. Otherwise the existing instance is updated.
                    if (string.IsNullOrEmpty(strAssetInstanceId))
                    {
                        variableInfo.SimpleVariable.Value = AddAssetData(variable);
                    }
                    else
                    {
                        isInsertFileData = false;
                        UpdateAssetData(strAssetInstanceId, variable);
                    }
                }
            }
            return isInsertFileData;
        }

        /// <summary>
        /// Updates the field parent variable.
        /// </summary>
        /// <param name="updateVariableValue">The update variable value.</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        /// <param name="variableOwnerId">The variable owner id.</param>
        /// <param name="version">The version.</param>
        /// <param name="processName">Name of the process.</param>
        /// <param name="captureVariableType">Type of the capture variable.</param>
        /// <param name="numberOfRowsUpdated">if set to <c>true</c> [number of rows updated].</param>
        /// <param name="foundVariable">if set to <c>true</c> [found variable].</param>
        /// <param name="existingVariable">The existing variable.</param>
        /// <returns>CaptureVariableType</returns>
        private CaptureVariableType UpdateFieldParentVariable(UpdateVariableValue updateVariableValue, VariableCollection updatedDataObjectMappedVariables, string variableOwnerId,
            double version, string processName, CaptureVariableType captureVariableType, ref bool numberOfRowsUpdated, ref bool foundVariable, Variable existingVariable)
        {
            // Looks up the parent under the given owner and version. The lookup shares Identity
            // with the update, so these settings apply to the update as well.
            RetrieveVariableValue retrieveInfo = new RetrieveVariableValue();
            retrieveInfo.SimpleVariable = new Variable();
            retrieveInfo.SimpleVariable.Identity = updateVariableValue.SimpleVariable.Identity;
            retrieveInfo.SimpleVariable.Identity.Id = updateVariableValue.SimpleVariable.Identity.Id;
            retrieveInfo.SimpleVariable.Identity.OwnerId = variableOwnerId;
            retrieveInfo.SimpleVariable.Identity.Version = version;
            retrieveInfo.ReturnXmlForCaptureVariables = true;
            retrieveInfo.RetrieveDataObjectJsonValue = false;
            retrieveInfo.AbortOnError = false;
            retrieveInfo.ProcessSummary = updateVariableValue.ProcessSummary;
            bool isCaseVariable = false;
            // If no parent is found, nothing is written and both ref flags keep the values they
            // were passed with.
            VariableSummary summaryOwner = SearchSimpleVariableInDB(retrieveInfo, DataFormat.NotSet, processName, true, true, null, false, null, ref isCaseVariable);
            if (summaryOwner != null)
            {
                // Dispatches on the stored parent's type. Entity and data-object parents merge the
                // incoming value into the stored one, and a backbone parent only retags the
                // update. Other types can rewrite the capture instance id.
                if (summaryOwner.VariableType == VariableType.Entity)
                {
                    if (updateVariableValue.SimpleVariable.Value != null)
                    {
                        // For an entity parent, a null incoming value is left null.
                        updateVariableValue.SimpleVariable.Value = EntityFieldProcessing.UpdateInstanceIdInEntityVariable(summaryOwner.Value.ToString(), updateVariableValue.SimpleVariable.Value.ToString());
                    }
                }
                else if (summaryOwner.VariableType == VariableType.DataObject)
                {
                    DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                    updateVariableValue.SimpleVariable.Value = dataObjectProcessor.ProcessDataObjectVariable(summaryOwner.Value.ToString(), updateVariableValue.SimpleVariable.Value, null, true, updatedDataObjectMappedVariables);
                }
                else if (summaryOwner.VariableType == VariableType.DataBackbone)
                {
                    updateVariableValue.SimpleVariable.VariableType = VariableType.DataBackbone;
                }
                else
                {
                    // A document or pending-capture parent overrides the passed
                    // captureVariableType. For other types the passed value is kept, so a non-None
                    // value from the caller still triggers capture handling.
                    if (summaryOwner.VariableType == VariableType.Document)
                    {
                        captureVariableType = CaptureVariableType.Document;
                    }

                    if (summaryOwner.VariableType == VariableType.PendingCapture)
                    {
                        captureVariableType = CaptureVariableType.CapturePendingDocument;
                    }

                    if (captureVariableType != CaptureVariableType.None)
                    {
                        string inputInstanceId = null;

                        // Source file data creates a new capture document and uses its id. Any
                        // other value is read as a string, and the instance id is extracted from
                        // it.
                        if (updateVariableValue.SimpleVariable.Value != null && (updateVariableValue.SimpleVariable.Value).GetType() == typeof(CaptureDocumentSourceFileData))
                        {
                            inputInstanceId = CaptureVariableProcessor.CreateCaptureDocument(updateVariableValue.SimpleVariable.Value as CaptureDocumentSourceFileData);
                        }
                        else
                        {
                            inputInstanceId = CaptureVariableProcessor.GetInstanceIdFromCaptureVariable(captureVariableType, Convert.ToString(updateVariableValue.SimpleVariable.Value, CultureInfo.InvariantCulture));
                        }
                        // The chosen instance id is written into the stored capture value, and the
                        // result becomes the value to save.
                        updateVariableValue.SimpleVariable.Value = CaptureVariableProcessor.UpdateInstanceIdInCaptureVariable(captureVariableType, inputInstanceId, summaryOwner.Value.ToString());
                    }
                }

                // Owner and version are copied back from the lookup. Because both share the same
                // Identity object, they already equal variableOwnerId and version.
                updateVariableValue.SimpleVariable.Identity.OwnerId = retrieveInfo.SimpleVariable.Identity.OwnerId;
                updateVariableValue.SimpleVariable.Identity.Version = retrieveInfo.SimpleVariable.Identity.Version;

                // The single write result sets both ref flags, so the rows-updated flag and the
                // found flag always agree after a write.
                numberOfRowsUpdated = foundVariable = UpdateVariableInDatabase(updateVariableValue, existingVariable);
            }
            // Returns the capture type, which may have been overridden above by the parent's type.
            return captureVariableType;
        }
        #endregion
    }
}
