/*
 * Holds SDK job variables and converts the whole list to and from two core-model shapes: full core
 * variables and lighter job variable summaries. Each conversion walks the source in order and
 * builds one target item per source item, so counts and order match. Values go through the shared
 * VariableConverter, except in branches that keep them as they are or wrap complex and JSON
 * expression values in their SDK classes. The inbound methods append to this collection without
 * clearing it.
 */
using System;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Variables
{
    [CollectionDataContractAttribute(Name = "JobVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobVariableCollection : BaseCollection<JobVariable, DalsaTix.Core.Model.Variables.JobVariable>
    {
        public JobVariableCollection()
            : base()
        {
        }

        #region Public Methods
        /// <summary>
        /// Creates a new core collection on each call. Each JobVariable's DisplayName becomes the
        /// core Identity.Name, whereas the reverse method reads Identity.DisplayName.
        /// </summary>
        public CoreModel.Variables.VariableCollection ConvertToVariableCoreModel()
        {
            var coreModelObject = new CoreModel.Variables.VariableCollection();
            foreach (JobVariable variable in this)
            {
                CoreModel.Variables.Variable newVariable = new CoreModel.Variables.Variable();
                newVariable.Identity = new CoreModel.Variables.VariableIdentity();
                newVariable.Identity.Id = variable.Id;
                newVariable.Identity.Name = variable.DisplayName;
                newVariable.VariableType = (CoreModel.Enumerations.VariableType)variable.VariableType.Value;
                //if DataModelIdentity is not empty and the variable value is empty 
                //then the we need to convert the variable value from string to object
                if ((variable.DataModelIdentity != null && !String.IsNullOrEmpty(variable.DataModelIdentity.Id) && variable.Value==null))
                {
                    // The converter is handed a null value here, together with the core type and
                    // every flag false. Whatever it returns for null becomes the core value.
                    newVariable.Value = CoreModel.Variables.VariableConverter.ConvertVariableValue(variable.Value, newVariable.VariableType, string.Empty, string.Empty, false, false, false, false, false,false,false);
                }
                else
                {
                    // Every other case keeps the SDK value reference unchanged, including a
                    // DataModelIdentity whose Id is empty.
                    newVariable.Value = variable.Value;
                }
                // An empty display properties object is set first so the core variable always has
                // one. It is replaced, and IsSecure is copied, only when the SDK variable carries
                // its own.
                newVariable.VariableDisplayProperties = new CoreModel.Variables.VariableDisplayProperties();
                if (variable.VariableDisplayProperties != null)
                {
                    newVariable.VariableDisplayProperties = variable.VariableDisplayProperties.ConvertToCoreModel();
                    newVariable.IsSecure = variable.VariableDisplayProperties.IsSecure;
                }
                if (variable.DataModelIdentity != null)
                {
                    newVariable.DataModelIdentity = variable.DataModelIdentity.ConvertToCoreModel();
                }

                coreModelObject.Add(newVariable);
            }

            return coreModelObject;
        }


        /// <summary>
        /// The value branches are tried in this order: Complex, then JsonExpression, then the
        /// converter, then a plain copy. Example: a Complex variable whose value is not a core
        /// ComplexVariableValue keeps its raw value and never reaches the converter.
        /// </summary>
        public void ConvertFromVariableCoreModel(CoreModel.Variables.VariableCollection coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);

            foreach (CoreModel.Variables.Variable coreModelVariable in coreModelObject)
            {
                JobVariable newSdkObject = new JobVariable();
                newSdkObject.DisplayName = coreModelVariable.Identity.DisplayName;
                if (coreModelVariable.Identity != null)
                {
                    newSdkObject.Id = coreModelVariable.Identity.Id;
                }
                if (coreModelVariable.VariableType == CoreModel.Enumerations.VariableType.Complex)
                {
                    if (coreModelVariable.Value is CoreModel.Variables.ComplexVariableValue)
                    {
                        CoreModel.Variables.ComplexVariableValue complexObj = coreModelVariable.Value as CoreModel.Variables.ComplexVariableValue;
                        ComplexVariableValue obj = new ComplexVariableValue();
                        obj.ConvertFromCoreModel(complexObj);
                        newSdkObject.Value = obj;
                    }
                    else
                    {
                        newSdkObject.Value = coreModelVariable.Value;
                    }
                }
                else if(coreModelVariable.VariableType==CoreModel.Enumerations.VariableType.JsonExpression)
                {
                    // The core value is taken with an as-cast, so a value of any other type
                    // reaches the SDK wrapper's ConvertFromCoreModel as null.
                    CoreModel.Variables.JsonExpressionVariableValue jsonExpressionVariableSummaryAsJsonExpressionVariableValue = coreModelVariable.Value as CoreModel.Variables.JsonExpressionVariableValue;
                    JsonExpressionVariableValue jsonExpressionVariableSummaryAsJsonExpressionVariableValueAsSDKJsonExpressionVariableValue = new JsonExpressionVariableValue();
                    jsonExpressionVariableSummaryAsJsonExpressionVariableValueAsSDKJsonExpressionVariableValue.ConvertFromCoreModel(jsonExpressionVariableSummaryAsJsonExpressionVariableValue);
                    newSdkObject.Value = jsonExpressionVariableSummaryAsJsonExpressionVariableValueAsSDKJsonExpressionVariableValue;
                }
                //unless DataModelIdentity is set and the variable value is empty,
                //convert the variable value from object to string
                else if (!(coreModelVariable.DataModelIdentity != null && !String.IsNullOrEmpty(coreModelVariable.DataModelIdentity.Id) && newSdkObject.Value == null))
                {
                    // newSdkObject.Value is still null at this point, so this branch runs unless
                    // the core variable has a DataModelIdentity with a non-empty Id. The ninth
                    // flag is true here, whereas the outbound method passes false.
                    newSdkObject.Value = CoreModel.Variables.VariableConverter.ConvertVariableValue(coreModelVariable.Value, coreModelVariable.VariableType, string.Empty, string.Empty, false, false, false, false, true, false, false);
                }
                else
                {
                    // Variables tied to a data model identity with a non-empty Id keep the core
                    // value reference unconverted.
                    newSdkObject.Value = coreModelVariable.Value;
                }
                newSdkObject.VariableType = new VariableType();
                newSdkObject.VariableType.ConvertFromCoreModel(coreModelVariable.VariableType);
                // The SDK side always gets a display properties object. IsSecure is taken from the
                // core variable only when the core display properties exist; otherwise it is left
                // as the new object has it.
                newSdkObject.VariableDisplayProperties = new VariableDisplayProperties();
                if (coreModelVariable.VariableDisplayProperties != null)
                {
                    newSdkObject.VariableDisplayProperties.ConvertFromCoreModel(coreModelVariable.VariableDisplayProperties);
                    newSdkObject.VariableDisplayProperties.IsSecure = coreModelVariable.IsSecure;
                }
                if (coreModelVariable.DataModelIdentity != null)
                {
                    newSdkObject.DataModelIdentity = new Server.DataModelIdentity();
                    newSdkObject.DataModelIdentity.ConvertFromCoreModel(coreModelVariable.DataModelIdentity);
                }

                this.Add(newSdkObject);
            }
        }

        /// <summary>
        /// Each summary carries only Id, DisplayName, type and value; display properties and data
        /// model identity are not copied. Every value goes through the converter with all flags
        /// false, whatever its type.
        /// </summary>
        public CoreModel.Variables.JobVariableSummaryCollection ConvertToJobVariableSummaryCoreModel()
        {
            var outputJobVariableSummaryCollection = new CoreModel.Variables.JobVariableSummaryCollection();
            foreach (JobVariable variable in this)
            {
                var inputJobVariableSummary = new CoreModel.Variables.JobVariableSummary();
                inputJobVariableSummary.Id = variable.Id;
                inputJobVariableSummary.DisplayName = variable.DisplayName;
                inputJobVariableSummary.VariableType = (CoreModel.Enumerations.VariableType)variable.VariableType.Value;
                inputJobVariableSummary.Value = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(variable.Value, inputJobVariableSummary.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false);
                outputJobVariableSummaryCollection.Add(inputJobVariableSummary);
            }

            return outputJobVariableSummaryCollection;
        }


        /// <summary>
        /// Complex values are handled as in ConvertFromVariableCoreModel, but there is no
        /// JsonExpression branch, so a JSON expression summary value goes through the converter.
        /// Each new item gets an empty display properties object and no DataModelIdentity.
        /// </summary>
        public void ConvertFromJobVariableSummaryCoreModel(CoreModel.Variables.JobVariableSummaryCollection coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);

            foreach (CoreModel.Variables.JobVariableSummary coreModelVariable in coreModelObject)
            {
                JobVariable newSdkObject = new JobVariable();
                newSdkObject.DisplayName = coreModelVariable.DisplayName;
                newSdkObject.Id = coreModelVariable.Id;
                if (coreModelVariable.VariableType == CoreModel.Enumerations.VariableType.Complex)
                {
                    if (coreModelVariable.Value is CoreModel.Variables.ComplexVariableValue)
                    {
                        CoreModel.Variables.ComplexVariableValue complexObj = coreModelVariable.Value as CoreModel.Variables.ComplexVariableValue;
                        ComplexVariableValue obj = new ComplexVariableValue();
                        obj.ConvertFromCoreModel(complexObj);
                        newSdkObject.Value = obj;
                    }
                    else
                    {
                        newSdkObject.Value = coreModelVariable.Value;
                    }
                }
                else
                {
                    newSdkObject.Value = CoreModel.Variables.VariableConverter.ConvertVariableValue(coreModelVariable.Value, coreModelVariable.VariableType, string.Empty, string.Empty, false, false, false, false, true, false,false);
                }
                newSdkObject.VariableType = new VariableType();
                newSdkObject.VariableType.ConvertFromCoreModel(coreModelVariable.VariableType);
                newSdkObject.VariableDisplayProperties = new VariableDisplayProperties();             

                this.Add(newSdkObject);
            }
        }
        #endregion
    }
}
