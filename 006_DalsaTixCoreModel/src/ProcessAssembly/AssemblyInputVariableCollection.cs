namespace DalsaTix.Core.Model.ProcessAssembly
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Rules;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Properties;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using JobVariableType = DalsaTix.Core.Model.Enumerations.VariableType;

    /// <summary>
    /// Collection for assembly input variables.
    /// </summary>
    [CollectionDataContract]
    public class AssemblyInputVariableCollection : BaseCollection<AssemblyInputVariable>
    {
        /// <summary>
        /// Gets or sets JobType.
        /// </summary>
        public JobType JobType { get; set; }

        /// <summary>
        /// Set up from job variables
        /// </summary>
        /// <param name="inputVariables"> The input Variables. </param>
        public void SetupFromJobVariables(VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);

            foreach (Variable variable in inputVariables)
            {
                // Ids already in the collection are skipped, comparing without case. The first
                // value for an id wins and repeated calls add no duplicates.
                if (!FindVariable(variable.Identity.Id))
                {
                    AssemblyInputVariable assemblyVariable = new AssemblyInputVariable();
                    assemblyVariable.VarId = variable.Identity.Id;
                    // The declared type is preferred. The runtime type of the value is used only
                    // when the declared type is Empty.
                    if (variable.VariableType != VariableType.Empty)
                    {
                        assemblyVariable.VarType = variable.VariableType;
                    }
                    else
                    {
                        assemblyVariable.VarType = variable.TypeOfValue;
                    }

                    // Float and Double values are stored converted to Decimal, while VarType keeps
                    // Float or Double.
                    if (assemblyVariable.VarType == VariableType.Float || assemblyVariable.VarType == VariableType.Double)
                    {
                        assemblyVariable.VarValue = VariableConverter.ConvertVariableValue(variable.Value, VariableType.Decimal, string.Empty);
                    }
                    else if (RuleFormatter.IsErrorCode(assemblyVariable.VarId))
                    {
                        // For error-code ids the stored value comes from the id itself, not from
                        // variable.Value.
                        assemblyVariable.VarValue = RuleFormatter.GetErrorCodeId(assemblyVariable.VarId);
                    }
                    else
                    {
                        assemblyVariable.VarValue = variable.Value;
                    }

                    Add(assemblyVariable);
                }
            }
        }

        /// <summary>
        /// Gets the value based on variableId from the assembly variables, if variable is not found in assembly vars then get from server.
        /// Parse the data backbone or field variables using the _ notation if provided in the variable id.
        /// If found returns the value as Variant if not throws exception.
        /// </summary>
        /// <param name="variableId"> The Variabe Id. </param>
        /// <returns> A returned variable value </returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "source", Justification = "ok")]
        public object GetVariableValue(string variableId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);

            object value = null;
            string tempVariableId = variableId;
            string fieldId = string.Empty;
            string tempFieldId = string.Empty;
            string varValue = string.Empty;
            short varType = (short)VariableType.Empty;

            CaptureVariableType captureVariableType = CaptureVariableType.None;
            bool variableFound = false;

            // Backbone and field splitting is tried only when the id is not a direct input
            // variable.
            if (!this.FindVariable(tempVariableId))
            {
                AssemblyInputVariable assemblyVariable = this.FindDataBackboneVariable(tempVariableId);
                if (assemblyVariable != null)
                {
                    string varIdTemp = assemblyVariable.VarId;
                    // A copy of the id is passed, so only varType and fieldId carry out of this
                    // call. An id containing a dot makes varType Table and fieldId the full id.
                    this.ProcessPotentialDataBackboneId(ref varIdTemp, ref varType, ref fieldId);
                }

                // Table ids keep their full form. Other ids may be rewritten into a base id and a
                // field id.
                if (varType != (short)JobVariableType.Table)
                {
                    Variable.ProcessPotentialFieldId(ref tempVariableId, ref fieldId, VariableType.Empty, true);
                }
            }

            RuntimeCaptureVariableFieldCollection runtimeFieldValues = new RuntimeCaptureVariableFieldCollection();
            // The first input that matches wins. SearchVariable also records the capture type and
            // the data-object type of that match.
            foreach (AssemblyInputVariable runtimeVariable in this)
            {
                VariableValue variableValue = this.SearchVariable(runtimeVariable, tempVariableId, ref varValue, ref captureVariableType, ref varType);
                if (variableValue.Found)
                {
                    value = variableValue.Value;
                    variableFound = true;
                    break;
                }
            }

            // Find out whether the variable is doc or folder type or data object backbone id only.
            if (captureVariableType != CaptureVariableType.None)
            {
                // assign the actual variable id and reset the field id.
                tempVariableId = variableId;
                // For document and folder variables, any earlier split is discarded and the field
                // id is recomputed from the original id.
                fieldId = string.Empty;
                CaptureVariableProcessor.ProcessPotentialField(VariableType.Empty, ref tempVariableId, ref fieldId, ref tempFieldId);
            }

            if (!variableFound)
            {
                // This is a service call made only when no input variable matched.
                Variable serverVariable = this.GetServerVariableValue(tempVariableId);

                if (serverVariable != null)
                {
                    value = serverVariable.Value;
                    variableFound = true;
                }
            }

            // The underscore notation is the last source tried, after inputs and server variables.
            if (!variableFound && variableId.Contains("_"))
            {
                fieldId = string.Empty;
                VariableValue variableValue = this.ProcessFieldVariableWithUnderscore(variableId, ref varValue, ref captureVariableType, ref varType);
                if (variableValue.Found)
                {
                    value = variableValue.Value;
                    variableFound = true;
                }
            }

            if (!variableFound)
            {
                // No source held the id, so the lookup fails instead of returning null.
                throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotRetrieveVariable, null);
            }

            // Complex variable data backbone variables like: <instruction>string</instruction>. 
            if (!string.IsNullOrEmpty(fieldId) && fieldId.Contains("."))
            {
                RuntimeDataBackboneVariableFieldCollection fieldCollection = new RuntimeDataBackboneVariableFieldCollection();
                // The value must be a string at this point, or the cast throws.
                string valueString = (string)value;
                // A value that is not valid XML is returned unchanged.
                if (XmlValidation.IsValidXml(valueString))
                {
                    fieldCollection.ProcessDataBackboneVariable(fieldId, false, ref valueString, string.Empty);
                    value = valueString;
                }
            }
            else if (captureVariableType != CaptureVariableType.None)
            {
                if (string.IsNullOrEmpty(fieldId))
                {
                    VariableSummary variableSummary = new VariableSummary();
                    variableSummary.Value = value;
                    short tempVarType = 0;
                    // Only values that look like XML, starting with '<', are processed. Others are
                    // returned as they are.
                    if (variableSummary.Value != null && !string.IsNullOrEmpty(variableSummary.Value.ToString()) && variableSummary.Value.ToString().StartsWith("<", StringComparison.OrdinalIgnoreCase))
                    {
                        CaptureVariableProcessor.ProcessCaptureVariable(captureVariableType, ref tempVarType, ref variableSummary);
                    }

                    value = variableSummary.Value;
                }
                else
                {
                    CaptureVariableProcessor.ProcessCaptureField(tempVariableId, captureVariableType, fieldId, tempFieldId, ref varValue, null, runtimeFieldValues);
                    // The field values must be retrieved before they are read. Only the first
                    // entry is used.
                    CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(runtimeFieldValues, true, null, null);
                    if (captureVariableType == CaptureVariableType.Document)
                    {
                        value = runtimeFieldValues[0].DocumentFieldValue.Value;
                    }
                    else if (captureVariableType == CaptureVariableType.Folder)
                    {
                        value = runtimeFieldValues[0].FolderFieldValue.Value;
                    }
                }
            }
            else if (varType == (short)JobVariableType.DataObject)
            {
                DataObjectProcessor processor = new DataObjectProcessor();
                // varValue holds the text form of the matched value, as set by SearchVariable.
                DataObject dataObject = processor.DeserializeDataObject(varValue);
                DataObjectField dataObjectField = null;

                // Get Value as String from deserialized Class
                value = processor.GetFieldValue(fieldId, dataObject, ref dataObjectField);

                // GetFieldValue is expected to set dataObjectField. Number fields become Decimal,
                // as Float and Double inputs do in SetupFromJobVariables.
                if (dataObjectField.Type == DataModelFieldType.Number)
                {
                    value = VariableConverter.ConvertVariableValue(value, VariableType.Decimal, string.Empty);
                }
            }

            return value;
        }

        /// <summary>
        /// Process variables with underscore notation for a field variable
        /// </summary>
        /// <param name="variableId">The variable Id</param>
        /// <param name="varValue">The variable Value</param>
        /// <param name="captureVariableType">The capture variable type</param>
        /// <param name="varType">The variable type</param>
        /// <returns>The variable Value if found</returns>
        private VariableValue ProcessFieldVariableWithUnderscore(string variableId, ref string varValue, ref CaptureVariableType captureVariableType, ref short varType)
        {
            VariableValue variableValue = new VariableValue();
            // This is a temporary store of every input id with its base type. It lets SearchField
            // resolve the underscore form against the inputs.
            VariableStore vs = new VariableStore();
            foreach (AssemblyInputVariable inputVariable in this)
            {
                vs.ProcessVariables.AddUniqueVariable(new Variable { Identity = new VariableIdentity { Id = inputVariable.VarId }, BaseVariableType = inputVariable.BaseVariableType });
            }

            Variable searchedVariable = new Variable { Identity = new VariableIdentity { Id = variableId } };
            // Resolution goes ahead only when the field is found and its base type can have
            // fields.
            if (vs.SearchField(searchedVariable) && Variable.CanDataTypeHaveFields(searchedVariable.BaseVariableType))
            {
                AssemblyInputVariable variable = new AssemblyInputVariable();
                // Underscores in the base id become '@'. For example, "A_B" becomes "A@B".
                variable.VarId = searchedVariable.BaseVariableId.Replace("_", "@");
                variableValue = this.SearchVariable(variable, variable.VarId, ref varValue, ref captureVariableType, ref varType);
            }

            return variableValue;
        }

        /// <summary>
        /// Search for variable in the AssmeblyVariables
        /// </summary>
        /// <param name="runtimeVariable">AssemblyVariable to be searched</param>
        /// <param name="varId">Variable to be searchec</param>
        /// <param name="varValue">VariableValue set tp out parameter</param>
        /// <param name="captureVariableType">Set to Capture Variable Type is found to be one</param>
        /// <param name="varType">Variable type</param>
        /// <returns>Found variable</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "source", Justification = "ok")]
        private VariableValue SearchVariable(AssemblyInputVariable runtimeVariable, string varId, ref string varValue, ref CaptureVariableType captureVariableType, ref short varType)
        {
            VariableValue variableValue = new VariableValue();

            string assemblyVarIdAsBackboneVar = RuleFormatter.FormatBackboneVariableId(runtimeVariable.VarId);
            // An input matches on its raw id or on its backbone-formatted id, both compared
            // without case.
            if (string.Compare(runtimeVariable.VarId, varId, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(assemblyVarIdAsBackboneVar, varId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                variableValue.Value = runtimeVariable.VarValue;
                if (variableValue.Value != null)
                {
                    // When the value is null, varValue keeps its previous content.
                    varValue = variableValue.Value.ToString();
                }

                variableValue.Found = true;
                if (runtimeVariable.VarType == VariableType.Document)
                {
                    captureVariableType = CaptureVariableType.Document;
                }
                else if (runtimeVariable.VarType == VariableType.Folder)
                {
                    captureVariableType = CaptureVariableType.Folder;
                }
                else if (runtimeVariable.VarType == VariableType.DataObject && string.IsNullOrEmpty(DataObjectProcessor.RemoveVarIdPrefix(runtimeVariable.VarId, string.Empty).Item2))
                {
                    // A data object is flagged only when no field part remains after the prefix is
                    // removed, that is, when the whole object is referenced.
                    varType = (short)JobVariableType.DataObject;
                }

                return variableValue;
            }

            return variableValue;
        }

        /// <summary>
        /// Gets the value in a generic way - not strictly type dependent - for the specified variable id and variable type.
        /// </summary>
        /// <param name="varId"> Variable id. </param>
        /// <param name="variableType"> Variable type. </param>
        /// <returns> returns the variable. <see cref="object"/></returns>
        public object GetVariable(string varId, short variableType)
        {
            object returnValue = null;
            foreach (AssemblyInputVariable assemblyVariable in this)
            {
                // Both id and type must match, and inputs with a null value are passed over. Null
                // is returned when nothing qualifies.
                if (string.Compare(assemblyVariable.VarId, varId, StringComparison.OrdinalIgnoreCase) == 0 && assemblyVariable.VarType == (VariableType)variableType && assemblyVariable.VarValue != null)
                {
                    returnValue = assemblyVariable.VarValue;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the variable type for the specified variable id.
        /// </summary>
        /// <param name="varId"> The variable id. </param>
        /// <returns> Returns the variable type. <see cref="VariableType"/></returns>
        public VariableType GetVariableType(string varId)
        {
            // Empty is returned when no input has this id.
            VariableType returnValue = VariableType.Empty;
            foreach (AssemblyInputVariable assemblyVariable in this)
            {
                if (string.Compare(assemblyVariable.VarId, varId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    returnValue = assemblyVariable.VarType;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Setup the Assembly Input Variables from the Collection of Variable Identities
        /// </summary>
        /// <param name="inputVariables">Collection of Variable Identities</param>
        public void SetupFromVariableIdentity(VariableIdentityCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);

            foreach (VariableIdentity variable in inputVariables)
            {
                // No duplicate check is made, and type and value are left at their defaults.
                AssemblyInputVariable assemblyVariable = new AssemblyInputVariable();
                assemblyVariable.VarId = variable.Id;

                this.Add(assemblyVariable);
            }
        }

        /// <summary>
        /// Set up from job variables
        /// </summary>
        /// <param name="inputVariables"> The input Variables. </param>
        public void SetupFromJobVariables(JobVariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);

            foreach (JobVariable variable in inputVariables)
            {
                // Unlike the other overloads, this one adds ids that are already present.
                AssemblyInputVariable assemblyVariable = new AssemblyInputVariable();
                assemblyVariable.VarId = variable.Id;
                assemblyVariable.VarType = variable.VariableType;
                assemblyVariable.VarValue = variable.Value;
                this.Add(assemblyVariable);
            }
        }

        /// <summary>
        /// Finds a specific variable.
        /// </summary>
        /// <param name="varId"> Variable id. </param>
        /// <param name="variableType"> Variable Type. </param>
        /// <returns> The found variable. <see cref="bool"/></returns>
        public bool FindVariable(string varId, VariableType variableType)
        {
            bool returnValue = false;
            foreach (AssemblyInputVariable var in this)
            {
                if (string.Compare(var.VarId, varId, StringComparison.OrdinalIgnoreCase) == 0 && var.VarType == variableType)
                {
                    returnValue = true;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Set up from rule inputs
        /// </summary>
        /// <param name="ruleInputs"> The rule inputs. </param>
        public void SetupFromJobVariables(RuleInputCollection ruleInputs)
        {
            // A null collection is ignored here, while the other overloads reject it.
            if (ruleInputs == null)
            {
                return;
            }

            foreach (RuleInput ruleInput in ruleInputs)
            {
                if (!this.FindVariable(ruleInput.Id))
                {
                    AssemblyInputVariable assemblyVariable = new AssemblyInputVariable();
                    assemblyVariable.VarId = ruleInput.Id;
                    this.Add(assemblyVariable);
                }
            }
        }

        /// <summary>
        /// Process potential data backbone and potential field names.
        /// </summary>
        /// <param name="varId">Variable name.</param>
        /// <param name="varType">Variable type.</param>
        /// <param name="fieldId">Field id.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        private void ProcessPotentialDataBackboneId(ref string varId, ref short varType, ref string fieldId)
        {
            // Process when a variable contains a points(.)
            if (!string.IsNullOrEmpty(varId) && varId.Contains("."))
            {
                // The id is split at the first dot. For "orders.Line.Qty", varId becomes "ORDERS",
                // fieldId stays "orders.Line.Qty" and the type becomes Table.
                int index = varId.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                fieldId = varId;
                varId = varId.Substring(0, index).ToUpper(CultureInfo.InvariantCulture);
                varType = (short)JobVariableType.Table;
            }
        }

        /// <summary>
        /// Finds the variable
        /// </summary>
        /// <param name="varId">Variable Id</param>
        /// <returns>true if variable found in the collection</returns>
        private bool FindVariable(string varId)
        {
            foreach (AssemblyInputVariable var in this)
            {
                if (string.Compare(varId, var.VarId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the data backbone variable from the list.
        /// </summary>
        /// <param name="varId">Variable Id</param>
        /// <returns>AssemblyVariable</returns>
        private AssemblyInputVariable FindDataBackboneVariable(string varId)
        {
            foreach (AssemblyInputVariable var in this)
            {
                // Only the backbone-formatted form is compared, and the first match is returned.
                string varIdTemp = RuleFormatter.FormatBackboneVariableId(var.VarId);

                if (string.Compare(varId, varIdTemp, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return var;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the server variable object for a variable Id not an input variable.
        /// eg: System_Local_Date
        /// </summary>
        /// <param name="variableId">Variable Id</param>
        /// <returns>Variable Object</returns>
        private Variable GetServerVariableValue(string variableId)
        {
            Variable var = null;

            // Non input variables.
            using (CoreServiceChannelFactory<IServerService> serverChannel = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                // The lookup runs under the system session, not the caller's. The channel factory
                // is disposed after the single call.
                var = serverChannel.CreateChannel().GetServerVariableValue(GlobalSettings.SystemSessionId, variableId);
            }

            return var;
        }
    }
}
