/*
 * Turns a mapped item into a JSON schema description of what an AI call should return. A data
 * model id takes precedence and is handed to DataObjectJsonSchemaBuilder with its field id and
 * form-local models. Without one, a returned variable type is converted to a single schema
 * property type. With neither, an empty JsonSchemaOutput is returned.
 */
using Agility.Common.Validation;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public class FunctionParameterBuilder
    {
        #region Public Methods

        public JsonSchemaOutput Build(OpenAIMappedItem mappedItem)
        {
            ArgumentValidator.ValidateForNotNull("mappedItem", mappedItem);

            JsonSchemaOutput output = new JsonSchemaOutput();

            // The first branch requires no DataModelId, so a set id always wins even when
            // ReturnedVariableType also has a value.
            if (mappedItem.ReturnedVariableType.HasValue && string.IsNullOrEmpty(mappedItem.DataModelId))
            {
                output.MappedItemType = Model.Constants.AIVariableType.ConvertToJsonSchemaPropertyType(mappedItem.ReturnedVariableType.Value);
            }
            else if (!string.IsNullOrEmpty(mappedItem.DataModelId))
            {
                output = new DataObjectJsonSchemaBuilder().Build(mappedItem.DataModelId, mappedItem.ReturnedDataModelFieldId, mappedItem.FormLocalDataModels);
            }

            return output;
        }

        #endregion Public Methods
    }
}
