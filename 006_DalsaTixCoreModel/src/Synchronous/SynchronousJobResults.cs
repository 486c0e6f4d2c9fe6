using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Model.Synchronous
{
    /// <summary>
    /// Represents the result returned after execution of 
    /// synchronous jobs.
    /// </summary>
    [DataContract]
    public class SynchronousJobResults
    {
        #region Fields

        private JobHistoryCollection historyCollection = null;
        private JobVariableCollection newVariables = null;
        private JobVariableCollection updatedVariables = null;
        private short embeddedProcessCount = 0;
        private JobCollection subJobs = null;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SynchronousJobResults class
        /// </summary>
        public SynchronousJobResults()
        {
            this.Initialize();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the total expect cost
        /// </summary>
        [DataMember]
        public double TotalExpectCost
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the total cost
        /// </summary>
        [DataMember]
        public double TotalCost
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the total expected duration
        /// </summary>
        [DataMember]
        public long TotalExpectedDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the total duration
        /// </summary>
        [DataMember]
        public long TotalDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the embedded process count
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get { return this.embeddedProcessCount; }
            set { this.embeddedProcessCount = value; }
        }

        /// <summary>
        /// Gets or sets the new job variables.
        /// </summary>
        [DataMember]
        public JobVariableCollection NewVariables
        {
            get
            {
                return this.newVariables;
            }
            set
            {
                this.newVariables = value;
            }
        }

        /// <summary>
        /// Gets or sets the updated job variables.
        /// </summary>
        [DataMember]
        public JobVariableCollection UpdatedVariables
        {
            get
            {
                return this.updatedVariables;
            }
            set
            {
                this.updatedVariables = value;
            }
        }

        /// <summary>
        /// Gets or sets the history collection.
        /// </summary>
        [DataMember]
        public JobHistoryCollection HistoryCollection
        {
            get
            {
                return this.historyCollection;
            }
            set
            {
                this.historyCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection of all the sub jobs associated with the job.
        /// </summary>
        [DataMember]
        public JobCollection SubJobs
        {
            get
            {
                return this.subJobs;
            }
            set
            {
                this.subJobs = value;
            }
        }

        /// <summary>
        /// Gets or sets the activity variables returned as result of 
        /// execution of a job.
        /// </summary>
        [DataMember]
        public VariableCollection ActivityVariables
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the error returned after
        /// execution of the job.
        /// </summary>
        [DataMember]
        public System.Exception Error
        {
            get;
            set;
        }
        #endregion Properties

        /// <summary>
        /// Update the variables based on the output/mapped variables from the activity
        /// </summary>
        /// <param name="outputVariables">Variable Collection containing the variables from activity to be updated where applicable</param>
        /// <param name="xmlExpressionVariables">source XPath expression variable having an expression to be evaluated before updating the XmlExpressionVariables</param>
        /// <param name="jsonExpressionVariables">Source JSON expression variable having allowing path to be defined can be nested with objects and arrays</param>
        /// <returns>The updated VariableCollection to be stored in job variable collection and returned to the connector runtime</returns>
        public VariableCollection UpdateVariables(
          VariableCollection outputVariables,
          XmlExpressionVariableCollection xmlExpressionVariables,
          JsonExpressionVariableCollection jsonExpressionVariables)
        {
            // ActivityVariables is replaced on every call, so it holds only this call's variables.
            // This happens before the argument check, so a null argument still clears it.
            this.ActivityVariables = new VariableCollection();
            VariableCollection outputVariablesMapped = new VariableCollection();

            ArgumentValidator.ValidateForNotNull("variableCollection", outputVariables);
            XmlExpressionVariableCollection updatedXmlExpressionVariables = new XmlExpressionVariableCollection();
            JsonExpressionVariableCollection updatedJsonExpressionVariables = new JsonExpressionVariableCollection();
            foreach (Variable outputVariable in outputVariables)
            {

                // A value equal to this marker string is replaced by the default for the
                // variable's type before any mapping takes place.
                if (outputVariable.Value != null && outputVariable.Value.ToString() == "__SYSTEM_SET_TO_DEFAULT_VALUE__F3BDDA272C3D42A49A995EE161C20607")
                {
                    //Get the variable type directly from the format datatype
                    VariableType actualType = outputVariable.IsDataObjectFieldOfTypeObject ? VariableType.DataObject : outputVariable.VariableType;
                    VariableConverter.SetDefaultValueForVariableBasedOnType(outputVariable, actualType);
                }
                string outputVariableId = outputVariable.Identity.Id;
                string fieldId = string.Empty;
                CaptureVariableType captureVariableType = CaptureVariableType.None;
                short outputVarBackboneRelationshipId = 0;
                bool isVariableMapped = false;

                if (outputVariable.BaseVariableType == VariableType.Unknown || outputVariable.BaseVariableType == VariableType.DataBackbone)
                {
                    // Only Unknown and DataBackbone base types are checked for a backbone-style
                    // id. The call may rewrite outputVariableId, outputVarBackboneRelationshipId
                    // and fieldId through their ref parameters.
                    Variable.ProcessPotentialDataBackboneId(ref outputVariableId, ref outputVarBackboneRelationshipId, ref fieldId);
                }

                // When the backbone step yields relationship id 32750, the field-id split is
                // skipped and fieldId keeps what that step produced.
                if (outputVarBackboneRelationshipId != 32750 &&
                    (outputVariable.BaseVariableType == VariableType.Unknown || Variable.CanDataTypeHaveFields(outputVariable.BaseVariableType)))
                {
                    Variable.ProcessPotentialFieldId(ref outputVariableId, ref fieldId, outputVariable.BaseVariableType);
                }

                // The first job variable with the same id wins. Every matching path ends in a
                // break, so each output variable updates at most one job variable.
                foreach (JobVariable newVariable in this.newVariables)
                {
                    if (newVariable.Id == outputVariableId)
                    {
                        isVariableMapped = true;
                        if (newVariable.VariableType == VariableType.Document)
                        {
                            captureVariableType = CaptureVariableType.Document;
                        }
                        else if (newVariable.VariableType == VariableType.Folder)
                        {
                            captureVariableType = CaptureVariableType.Folder;
                        }

                        // Document and Folder variables are handled wholly by
                        // ProcessCaptureVariable. The break skips the generic update,
                        // updatedVariables and ActivityVariables handling below, because that
                        // method does its own bookkeeping.
                        if (captureVariableType != CaptureVariableType.None)
                        {
                            this.ProcessCaptureVariable(outputVariable, captureVariableType, newVariable);
                            break;
                        }

                        if (newVariable.VariableType == VariableType.DataObject)
                        {
                            this.ProcessDataObjectFields(fieldId, newVariable, outputVariable);
                        }
                        else
                        {
                            this.UpdateDatabackboneChildField(fieldId, newVariable, outputVariable);
                        }

                        //job variable is updated, so also update it in the updatedVariables collection
                        //by remove and re-adding the job variable to the collection
                        this.updatedVariables.Remove(newVariable);
                        this.updatedVariables.Add(newVariable);

                        //Update the ActivityVariable Collection which will be evaluated before job completes incase the event workflow is attached
                        this.ActivityVariables.Add(newVariable.ConvertToVariable());

                        if (newVariable.VariableType == VariableType.XmlExpression)
                        {
                            // xmlExpressionVariables must be non-null whenever a mapped job
                            // variable is of type XmlExpression, because it is dereferenced here.
                            XmlExpressionVariable xmlExpressionVariable = xmlExpressionVariables.FirstOrDefault(x => x.Identity.Id == newVariable.Id);
                            updatedXmlExpressionVariables.Add(xmlExpressionVariable);
                            break;
                        }

                        if (newVariable.VariableType == VariableType.JsonExpression)
                        {
                            // jsonExpressionVariables must be non-null whenever a mapped job
                            // variable is of type JsonExpression.
                            JsonExpressionVariable jsonExpressionVariable = jsonExpressionVariables.FirstOrDefault(x => x.Identity.Id == newVariable.Id);
                            updatedJsonExpressionVariables.Add(jsonExpressionVariable);
                            break;
                        }

                        break;
                    }
                }
                // Only output variables with no job variable of the same id are returned. Mapped
                // ones are absorbed into NewVariables and never appear in the result.
                if (!isVariableMapped)
                {
                    outputVariablesMapped.Add(outputVariable);
                }
            }

            // Source variables are updated only after the loop, so that expressions are evaluated
            // against NewVariables once every mapped value is in place. XML runs before JSON, so a
            // JSON source also touched by an XML expression sees the XML result.
            this.UpdateXmlExpressionSourceVariables(updatedXmlExpressionVariables, outputVariables);
            this.UpdateJsonExpressionSourceVariables(updatedJsonExpressionVariables, outputVariables);

            return outputVariablesMapped;
        }

        private void UpdateDatabackboneChildField(string fieldId, JobVariable newVariable, Variable outputVariable)
        {
            // A dotted fieldId addresses a nested backbone field inside the XML value. For
            // example, "Id.A.B" updates element A/B. Both values are cast to string, so a
            // non-string value throws InvalidCastException. Without a dot, the whole value is
            // replaced.
            if (!string.IsNullOrEmpty(fieldId) && fieldId.Contains("."))
            {
                string newVariableValue = (string)newVariable.Value;
                string outputVariableValue = (string)outputVariable.Value;

                //Last param contains the newValue for update
                this.ProcessDataBackboneVariable(fieldId, true, ref newVariableValue, outputVariableValue);

                newVariable.Value = newVariableValue;
            }
            else
            {
                newVariable.Value = outputVariable.Value;
            }
        }

        private void ProcessDataObjectFields(string fieldId, JobVariable newVariable, Variable outputVariable)
        {
            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
            // With a fieldId, a temporary variable carries the parent's identity and the output
            // value into the processor. Type and value are adopted only when the result is
            // non-empty, so an empty result leaves the job variable unchanged.
            if (!string.IsNullOrEmpty(fieldId))
            {
                var fieldVariable = new UpdateVariableValue();
                fieldVariable.SimpleVariable = new Variable();
                fieldVariable.SimpleVariable.Identity.Id = newVariable.Id;
                fieldVariable.SimpleVariable.Identity.OwnerId = newVariable.OwnerId;
                fieldVariable.SimpleVariable.Identity.Version = newVariable.Version;
                fieldVariable.SimpleVariable.Value = outputVariable.Value;
                dataObjectProcessor.ProcessDataObjectField(outputVariable.Identity.Id,
                    fieldVariable, true, (string)newVariable.Value);

                if (fieldVariable.SimpleVariable.Value != null &&
                    !string.IsNullOrEmpty(fieldVariable.SimpleVariable.Value.ToString()))
                {
                    newVariable.VariableType = fieldVariable.SimpleVariable.VariableType;
                    newVariable.Value = fieldVariable.SimpleVariable.Value;
                }
            }
            else
            {
                // Update the jobvariable by converting the child element and returning a combined JSON
                newVariable.Value = dataObjectProcessor.ProcessDataObjectVariable((string)newVariable.Value, outputVariable.Value, null,
                    false, null);
            }
        }

        private void ProcessCaptureVariable(
            Variable outputVariable,
            CaptureVariableType captureVariableType,
            JobVariable newVariable)
        {
            string outputVariableId = outputVariable.Identity.Id;
            string backboneId = string.Empty;
            string fieldId = string.Empty;

            bool isDataFieldId = CaptureVariableProcessor.ProcessPotentialField(outputVariable.BaseVariableType, ref outputVariableId, ref backboneId, ref fieldId);

            // With neither a backbone id nor a field id, the whole document or folder value is
            // replaced. A null output value becomes an empty string, while
            // CaptureDocumentSourceFileData is first turned into a document string.
            if (string.IsNullOrEmpty(backboneId) && string.IsNullOrEmpty(fieldId))
            {
                // Document variable
                string capNeutralDoc = string.Empty;
                CaptureDocumentSourceFileData capNeutralSourceData = outputVariable.Value as CaptureDocumentSourceFileData;
                if (capNeutralSourceData != null)
                {
                    capNeutralDoc = CaptureVariableProcessor.CreateCaptureDocument(capNeutralSourceData);
                }
                else if (outputVariable.Value != null)
                {
                    capNeutralDoc = outputVariable.Value.ToString();
                }

                // newVariable.Value must be non-null here, because ToString is called on it.
                var resolvedVariableValue = CaptureVariableProcessor.UpdateInstanceIdInCaptureVariable(
                    captureVariableType, capNeutralDoc, newVariable.Value.ToString());
                newVariable.Value = resolvedVariableValue;
                //job variable is updated, so also update it in the updatedVariables collection
                //by remove and re-adding the job variable to the collection
                this.updatedVariables.Remove(newVariable);
                this.updatedVariables.Add(newVariable);

                //Update the ActivityVariable Collection which will be evaluated before job completes incase the event workflow is attached
                this.ActivityVariables.Add(newVariable.ConvertToVariable());
            }
            else if (isDataFieldId)
            {
                // This branch records nothing in updatedVariables or ActivityVariables. When
                // backbone or field ids are present but isDataFieldId is false, the method does
                // nothing.
                var cloneOfValue = newVariable.Value.ToString();

                RuntimeCaptureVariableFieldCollection capVarFields = new RuntimeCaptureVariableFieldCollection();
                CaptureVariableProcessor.ProcessCaptureField(
                    outputVariableId,
                    captureVariableType,
                    backboneId,
                        fieldId,
                    ref cloneOfValue,
                    outputVariable.Value,
                    capVarFields);
                CaptureVariableProcessor.RetrieveOrUpdateCaptureVariableFields(capVarFields, false);
            }
        }

        /// <summary>
        /// Updates the job variables
        /// </summary>
        /// <param name="jobVariableCollection">Job variable collection</param>
        /// <param name="variableMappings">Variable mappings</param>
        /// <param name="ownerId">Owner Id</param>
        public void UpdateJobVariables(
            JobVariableCollection jobVariableCollection,
            VariableMappingCollection variableMappings, string ownerId)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", jobVariableCollection);
            ArgumentValidator.ValidateForNotNull("variableMappings", variableMappings);

            foreach (JobVariable outputVariable in jobVariableCollection)
            {
                // Mappings with no target, or a target with an empty id, are skipped. The new job
                // variable takes the target's definition, the source variable's value and the
                // given ownerId.
                VariableMapping variableMapping = variableMappings.FindTargetVariableMapping(outputVariable.Id);
                if (variableMapping != null && variableMapping.TargetVariable != null)
                {
                    if (!string.IsNullOrEmpty(variableMapping.TargetVariable.Identity.Id))
                    {
                        JobVariable jobVariable = new JobVariable(variableMapping.TargetVariable);
                        jobVariable.Value = outputVariable.Value;
                        jobVariable.OwnerId = ownerId;
                        this.newVariables.UpdateJobVariable(jobVariable, false);

                    }
                }
            }
        }

        /// <summary>
        /// Sets the embedded processes results to the result object
        /// </summary>
        /// <param name="childJobResults">Embedded process results</param>
        public void UpdateEPResults(
            SynchronousJobResults childJobResults)
        {
            ArgumentValidator.ValidateForNotNull("childJobResults", childJobResults);

            // set history
            this.HistoryCollection.AddRange(childJobResults.HistoryCollection);

            // set new variables
            foreach (JobVariable childVariable in childJobResults.NewVariables)
            {
                bool sameTypeVariableFound = false;

                foreach (JobVariable parentVariable in this.NewVariables)
                {
                    // Variables are matched by id. When the types differ, the parent keeps its
                    // value and the child is not added, so an id is never duplicated.
                    if (parentVariable.Id == childVariable.Id)
                    {
                        if (parentVariable.VariableType == childVariable.VariableType)
                        {
                            parentVariable.Value = childVariable.Value;
                        }

                        sameTypeVariableFound = true;
                        break;
                    }
                }
                if (!sameTypeVariableFound)
                {
                    this.newVariables.Add(childVariable);
                }
            }

            // update the cost of the execution
            this.TotalCost += childJobResults.TotalCost;

            // update the time taken to complete execution
            this.TotalDuration += childJobResults.TotalDuration;

            // set the sub jobs
            this.SubJobs.AddRange(childJobResults.SubJobs);

            // The child's Error replaces the parent's, including with null. The last child merged
            // decides the reported error.
            this.Error = childJobResults.Error;
        }

        #region Private methods

        /// <summary>
        /// Update source variable after XPath expression variable variable value/outputVariable has changed
        /// </summary>
        /// <param name="updatedXmlExpressionVariables">Variable Collection containing all updated Xml Expression Variables to be checked
        /// for whether their source variable to update, resulting from a paramter transfer after an activity has returned
        /// it's results.</param>
        /// <param name="outputVariables">Collection of job variables.</param>
        private void UpdateXmlExpressionSourceVariables(
            XmlExpressionVariableCollection updatedXmlExpressionVariables,
            VariableCollection outputVariables)
        {
            foreach (var updatedXmlExpressionVariable in updatedXmlExpressionVariables)
            {
                // First throws InvalidOperationException when no output variable has the
                // expression variable's id.
                Variable outputVariable = outputVariables.First(x => x.Identity.Id == updatedXmlExpressionVariable.Identity.Id);
                updatedXmlExpressionVariable.Value = outputVariable.Value;
                // Evaluation runs against a converted snapshot of NewVariables. A null result
                // means there is no source variable to update.
                Variable updatedSourceVariable = updatedXmlExpressionVariable.EvaluateAndUpdateSourceVariable(true, this.NewVariables.ConvertToVariables());
                if (updatedSourceVariable != null)
                {
                    // The source must exist in NewVariables, or First throws.
                    JobVariable jobVariable = this.NewVariables.First(x => x.Id == updatedSourceVariable.Identity.Id);
                    jobVariable.Value = updatedSourceVariable.Value;
                    //job variable is updated, so also update it in the updatedVariables collection
                    //by remove and re-adding the job variable to the collection
                    this.updatedVariables.Remove(jobVariable);
                    this.updatedVariables.Add(jobVariable);
                }
            }
        }

        /// <summary>
        /// Update source variable after JSON expression variable variable value/outputVariable has changed
        /// </summary>
        /// <param name="updatedJsonExpressionVariables">Variable Collection containing all updated Json Expression Variables to be checked
        /// for whether their source variable to update, resulting from a parameter transfer after an activity has returned
        /// it's results.</param>
        /// <param name="outputVariables">Collection of job variables.</param>
        private void UpdateJsonExpressionSourceVariables(
            JsonExpressionVariableCollection updatedJsonExpressionVariables,
            VariableCollection outputVariables)
        {
            foreach (var updatedJsonExpressionVariable in updatedJsonExpressionVariables)
            {
                Variable outputVariable = outputVariables.First(x => x.Identity.Id == updatedJsonExpressionVariable.Identity.Id);
                updatedJsonExpressionVariable.Value = outputVariable.Value;
                // The source is looked up in a converted copy, so changing
                // sourceVariableToUpdate.Value below does not touch NewVariables. A source id with
                // no match is skipped without error.
                Variable sourceVariableToUpdate = this.NewVariables.ConvertToVariables().FirstOrDefault(src => src.Identity.Id == updatedJsonExpressionVariable.JsonExpressionVariableValue.JsonExpression.SourceVariable.Id);
                if (sourceVariableToUpdate != null)
                {
                    // DataObject values are converted to plain JSON before the path is applied.
                    // The job variable then ends up holding that JSON text, not the original
                    // data-object format.
                    if (sourceVariableToUpdate.VariableType == VariableType.DataObject)
                    {                        
                        DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();
                        sourceVariableToUpdate.Value = dataObjectProcessor.ConvertVariableValueToJson((String)sourceVariableToUpdate.Value);
                    }
                    // The source value must be non-null, because ToString is called on it.
                    string json = this.EvaluateUpdateJsonVariable(updatedJsonExpressionVariable.JsonExpressionVariableValue, sourceVariableToUpdate.Value.ToString(), updatedJsonExpressionVariable.Value);   
                    JobVariable jobVariable = this.NewVariables.First(x => x.Id == sourceVariableToUpdate.Identity.Id);
                    jobVariable.Value = json;
                    //job variable is updated, so also update it in the updatedVariables collection
                    //by remove and re-adding the job variable to the collection
                    this.updatedVariables.Remove(jobVariable);
                    this.updatedVariables.Add(jobVariable);
                }
            }
        }
        /// <summary>
        /// The method to evaluate and update the json input variable from json expression variable.
        /// </summary>
        /// <param name="jsonExpression"> Json Expression with its return type and the input variable reference.</param>
        /// <param name="json"> The source variable whose value is json</param>
        /// <param name="newValue">The new value by which the source variable is to be updated.</param>
        /// <returns> The json variable value returned after updating the source variable with the new value.</returns>
        private string EvaluateUpdateJsonVariable(JsonExpressionVariableValue jsonExpression, string json, object newValue)
        {
            ArgumentValidator.ValidateForNotNull("jsonExpression", jsonExpression);
            // Blank input and unparsable input are both reported as JCEInvalidJsonPath.
            // JObject.Parse also rejects text whose root is an array, not an object.
            if (string.IsNullOrWhiteSpace(json))
            {
                throw ExceptionHandler.CreateUserException(Errors.JCEInvalidJsonPath, null, string.Empty);
            }
            JObject jsonObject = null;
            try
            {
                jsonObject = JObject.Parse(json);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.CreateUserException(Errors.JCEInvalidJsonPath, ex, ex.Message);
            }
            
            // SelectToken returns null when nothing matches, and throws JsonException when the
            // path matches more than one token.
            JToken item = jsonObject.SelectToken(jsonExpression.JsonExpression.ExpressionText);

            if (item == null)
            {
                throw ExceptionHandler.CreateUserException(Errors.JCEInputPathResultsInNullValue, null);
            }

            // The path must end at an object property or an array element. An object property is
            // written through the token's parent JProperty; an array element is converted through
            // a temporary JProperty and then replaced in its array.
            JProperty jProperty = item.Parent as JProperty;
            bool isArrayElement = jProperty == null && item.Parent is JArray;
            if (isArrayElement)
            {
                jProperty = new JProperty(string.Empty, string.Empty);
            }
            this.ConvertAndSetJPropertyValueWithReturnDataType(jsonExpression.ReturnType, jProperty, newValue);
            if (isArrayElement)
            {
                item.Replace(jProperty.Value);
            }

            // The result is re-serialized indented, so the source's original formatting and
            // whitespace are not kept.
            return Newtonsoft.Json.JsonConvert.SerializeObject(jsonObject, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// The method which converts the new value into a data type depending on the return type specified in the
        /// Json Expression and update the JSON node with the new data type. The JSON node is updated with the new data type.
        /// </summary>
        /// <param name="returnType">The return type configured in the json expression.</param>
        /// <param name="property">The JProperty in which the new value is to set under a key.</param>
        /// <param name="newValue">The new value under a key. The new value to be converted in a specific data type.</param>
        /// <returns> The updated JProperty.</returns>
        private JProperty ConvertAndSetJPropertyValueWithReturnDataType(JsonExpressionVarReturnType returnType, JProperty property, object newValue)
        {

            // Conversions use the invariant culture, so "12.50" becomes 12.50 for Decimal whatever
            // the server locale is. Out-of-range input throws OverflowException, for example "300"
            // as Byte. Unparsable text throws FormatException. A null newValue gives the type
            // default, such as 0, false or an empty string.
            switch (returnType)
            {
                case JsonExpressionVarReturnType.Bool:
                    property.Value = Convert.ToBoolean(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Byte:
                    property.Value = Convert.ToByte(newValue, CultureInfo.InvariantCulture);
                    break;
                // Currency is stored as a JSON double, not a decimal.
                case JsonExpressionVarReturnType.Currency:
                    property.Value = Convert.ToDouble(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Date:
                    property.Value = Convert.ToDateTime(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Decimal:
                    property.Value = Convert.ToDecimal(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Double:
                    property.Value = Convert.ToDouble(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Float:
                    property.Value = Convert.ToSingle(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Long:
                    property.Value = Convert.ToInt64(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Short:
                    property.Value = Convert.ToInt16(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.String:
                // Any return type without its own case is written as a string.
                default:
                    property.Value = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                    break;

            }

            return property;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Needed")]
        private void ProcessDataBackboneVariable(string variableId, bool update, ref string variableValue, string newValueForUpdate)
        {
            // The variable Id may contains the "ID" or the "ID.FieldId". The later is specifically used for the backbone fields.  
            // The backbone fields are in the form of an XML fragment. The XML fragment should be
            // converted into an XML document where the first child node of the XMLDocument is the fragment.  The new value is then
            // used to update the content of the field whose id in fragment is passed to this subroutine.
            if (!string.IsNullOrEmpty(variableId) && variableId.Contains("."))
            {
                // Process the field Id and get the xmlPath into XML document in the relationship variable.
                int startOfString = variableId.IndexOf(".", StringComparison.OrdinalIgnoreCase);
                int lenString = ".".Length;
                string xmlPath = variableId.Substring(startOfString + lenString);

                // replace the "." with the "/" to get the proper Xpath query to get the element
                xmlPath = xmlPath.Replace(".", "/");

                // An empty value is left unchanged, as is a value whose path finds no node.
                if (!string.IsNullOrEmpty(variableValue))
                {
                    string capXmlFragment = variableValue.Trim();
                    // The XML declaration is cut out wherever it appears, and any text before it
                    // is kept. This lets the value be parsed as a fragment.
                    int locateXmlHeader = capXmlFragment.IndexOf("<?xml", StringComparison.OrdinalIgnoreCase);
                    if (locateXmlHeader >= 0)
                    {
                        int endDeclarationStart = capXmlFragment.IndexOf(">", locateXmlHeader + 1, StringComparison.OrdinalIgnoreCase);
                        if (endDeclarationStart > 0)
                        {
                            if (locateXmlHeader > 0)
                            {
                                capXmlFragment = capXmlFragment.Substring(0, locateXmlHeader) + capXmlFragment.Substring(endDeclarationStart + 1);
                            }
                            else
                            {
                                capXmlFragment = capXmlFragment.Substring(endDeclarationStart + 1);
                            }
                        }
                    }

                    // Strip addtional attributes on the document element.
                    locateXmlHeader = capXmlFragment.IndexOf("<", StringComparison.OrdinalIgnoreCase);
                    if (locateXmlHeader >= 0)
                    {
                        int firstSpace = capXmlFragment.IndexOf(" ", locateXmlHeader + 1, StringComparison.OrdinalIgnoreCase);
                        int firstEndAngle = capXmlFragment.IndexOf(">", locateXmlHeader + 1, StringComparison.OrdinalIgnoreCase);
                        if (firstSpace != -1 && firstSpace < firstEndAngle)
                        {
                            int keepFrom = capXmlFragment[firstEndAngle - 1] == '/' ? firstEndAngle - 1 : firstEndAngle;
                            capXmlFragment = capXmlFragment.Substring(0, firstSpace) + capXmlFragment.Substring(keepFrom);
                        }
                    }

                    XmlDocument capData = XmlHelper.GetXmlDocument(capXmlFragment);
                    // A relative query on the document with the root's own name selects the root
                    // element itself.
                    XmlNode capNodeRootName = capData.SelectSingleNode(capData.DocumentElement.Name);
                    if (capNodeRootName != null)
                    {
                        xmlPath = "//" + capNodeRootName.Name + "/" + xmlPath;
                        XmlNode capNodeForUpdate = capData.SelectSingleNode(xmlPath);

                        // If the xmlnode is found for the path retrieve the inner XML based on the action
                        if (capNodeForUpdate != null)
                        {
                            // Read mode returns the node's inner XML. Update mode sets InnerText,
                            // which replaces child nodes with escaped text. It then returns the
                            // whole document without its XML declaration.
                            if (!update)
                            {
                                variableValue = capNodeForUpdate.InnerXml;
                            }
                            else
                            {
                                capNodeForUpdate.InnerText = newValueForUpdate;
                                variableValue = capData.OuterXml;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After construction or deserialization, every collection is non-null and empty. The
        /// setters still accept null.
        /// </summary>
        private void Initialize()
        {
            this.historyCollection = new JobHistoryCollection();
            this.newVariables = new JobVariableCollection();
            this.updatedVariables = new JobVariableCollection();
            this.subJobs = new JobCollection();
            this.embeddedProcessCount = 0;
        }

        /// <summary>
        /// Called during deserialization.
        /// </summary>        
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so the collections are created
            // here before the members are read. Without this, a payload that omits a collection
            // would leave it null, and UpdateVariables and UpdateEPResults would fail on it.
            this.Initialize();
        }

        #endregion Private methods
    }
}
