using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Variables
{
    [CollectionDataContract]
    public class RuntimeDataObjectVariableFieldCollection : BaseCollection<RuntimeDataObjectVariableField>
    {
        /// <summary>
        /// For each item found in variableCollection, reads the data object field value when
        /// retrieve is true, then always sets the variable type, display name and data model
        /// identity from the object.
        /// </summary>
        public void SetValuesInvariableCollection(VariableCollection variableCollection, bool retrieve)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            if (variableCollection.Count > 0)
            {
                foreach (RuntimeDataObjectVariableField item in this)
                {
                    Variable variable = variableCollection.FindVariable(item.VariableId);

                    if (variable != null)
                    {
                        var processor = new DataObjectProcessor();
                        var variableId = item.VariableId;
                        var update = !retrieve;
                        // VariableValue must hold the data object as a JSON string.
                        var variableValue = (string)item.VariableValue;
                        var fieldName = string.Empty;

                        // Split the variableId up into dataObjectName and fieldName portions.
                        DataObjectProcessor.ProcessPotentialField(ref variableId, ref fieldName, variable.BaseVariableType);

                        // Convert json to an actual data object instance from the value
                        var dataObject = JsonConvert.DeserializeObject<Server.DataObject>(variableValue);
                        DataObjectField field = null;

                        if (!update)
                        {
                            // Read from the DO to get the underlying value
                            variable.Value = processor.GetFieldValue(fieldName, dataObject, ref field);
                        }

                        // Get the display name for the variable's identity (the instance variable doesn't have a display name)
                        var displayField = new DataObjectField();
                        processor.GetDisplayName(dataObject.Fields, fieldName, displayField, !string.IsNullOrEmpty(dataObject.ModelObjectType));

                        // If the data object field about to be updated is of type DataModelFieldType.Object
                        // set the IsDataObjectFieldOfTypeObject flag to true to prevent the object from being serialized 
                        if (displayField.Type == DataModelFieldType.Object)
                        {
                            variable.IsDataObjectFieldOfTypeObject = true;
                        }

                        // Determine the actual variable type that the field type corresponds to
                        variable.VariableType = VariableConverter.GetVariableTypeFromDataObjectFieldType(displayField.Type); // Set it before the DisplayName

                        variable.Identity.DisplayName = displayField.Identity.DisplayName;
                        // Get and set the datamodel identity as well, so that it's available in cases
                        // where the variable is not set in any data object (like in the DOSC).
                        variable.DataModelIdentity = dataObject.ModelIdentity;
                    }
                }
            }
        }
    }
}
