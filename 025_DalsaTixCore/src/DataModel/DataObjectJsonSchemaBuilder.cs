/*
 * Turns a data model, or one field of it, into a JSON Schema for a generative AI function call.
 * The schema is returned in a JsonSchemaOutput together with a mapped item type and a flag saying
 * whether function calling is used. Build first resolves the model from the form's local models or
 * the DataModelReader. It then either finds one field by id anywhere in the field tree or walks
 * all top-level fields. Table and Object fields recurse through BuildArray and BuildObject, which
 * call each other for nested sub-fields, while primitive fields get a JSON type plus number bounds
 * or a string length limit.
 */
namespace DalsaTix.Core.DataModel {
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Server;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Builds JSON schemas from data models for generative AI requests.
    /// </summary>
    public class DataObjectJsonSchemaBuilder {

        /// <summary>
        /// Builds LLM Json Schema
        /// </summary>
        /// <param name="dataModelId">Data model id</param>
        /// <param name="dataModelFieldId">data model field id </param>
        /// <param name="formLocalDataModels">Local data models</param>
        public JsonSchemaOutput Build(string dataModelId, string dataModelFieldId, DataModelCollection formLocalDataModels) {
            // UseFunctions stays true unless a single primitive field is requested, which is the
            // only branch that sets it to false.
            JsonSchemaOutput result = new JsonSchemaOutput {
                UseFunctions = true
            };

            Model.Server.DataModel dataModel = null;

            // A model in the form's local collection is used in preference to the stored one; a
            // null or empty local collection goes straight to the reader.
            if (formLocalDataModels != null && formLocalDataModels.Count > 0) {
                dataModel = formLocalDataModels.Find(item => item.Identity.Id == dataModelId);
            }

            // Falls back to the reader when no local model has this id. The code below reads
            // dataModel.Data without a null check, so the model must exist.
            if (dataModel == null) {
                dataModel = new DataModelReader().GetDataModel(new DataModelIdentity { Id = dataModelId });
            }

            JObject functionParameters = new JObject();

            functionParameters.Add("type", "object");

            // A non-empty field id selects the single-field schema; a null or empty id builds a
            // schema for the whole model.
            if (!string.IsNullOrEmpty(dataModelFieldId)) {
                // A field id that is not found makes GetField return null, which is reported
                // as an argument error.
                DataModelField field = GetField(dataModelFieldId, dataModel.Data.Fields);
                if (field == null) {
                    throw new ArgumentException("Data model field '" + dataModelFieldId + "' was not found in data model '" + dataModelId + "'.", nameof(dataModelFieldId));
                }
                StringCollection required = new StringCollection {
                    "ReturnedValue"
                };

                JObject properties = new JObject();

                // For a Table field, ReturnedValue is an array whose item schema comes from the
                // columns. For example, columns Name and Qty give items of type object with both
                // names as required properties. Table and Object fields map their item type
                // through ConvertToJsonSchemaPropertyType, while primitives use Convert.
                if (field.Type == DataModelFieldType.Table) {
                    var returnedValue = new JObject();
                    returnedValue.Add("type", "array");
                    returnedValue.Add("items", BuildArray(field.SubFields));

                    properties.Add("ReturnedValue", returnedValue);

                    result.MappedItemType = AIVariableType.ConvertToJsonSchemaPropertyType(field.Type);
                    functionParameters.Add("properties", properties);
                }
                else if (field.Type == DataModelFieldType.Object) {
                    // An Object field puts the sub-field object schema directly under
                    // ReturnedValue, with no array wrapper.
                    properties.Add("ReturnedValue", BuildObject(field.SubFields));

                    functionParameters.Add("properties", properties);
                    result.MappedItemType = AIVariableType.ConvertToJsonSchemaPropertyType(field.Type);
                }
                else { //primitives
                    // The primitive type is converted twice: first the field type to its type
                    // name, then that name to the mapped item type. No properties are added on
                    // this branch, only the required list below.
                    string itemType = AIVariableType.Convert(field.Type);
                    result.MappedItemType = AIVariableType.Convert(itemType);
                    result.UseFunctions = false;
                }

                functionParameters.Add("required", JArray.FromObject(required));
            }
            else {
                StringCollection fieldNames = new StringCollection();
                JObject returnValueProperties = new JObject();
                JObject output = new JObject();

                // Each top-level field becomes one property of the output object and is added to
                // its required list, so fields A and B give required [A, B]. JObject.Add throws on
                // a repeated property name, so field names must be unique at each level.
                for (int i = 0; i < dataModel.Data.Fields.Count; ++i) {
                    DataModelField field = dataModel.Data.Fields[i];
                    fieldNames.Add(field.Identity.Name);

                    if (field.Type == DataModelFieldType.Table) {
                        var tableProperty = new JObject();
                        tableProperty.Add("type", "array");
                        tableProperty.Add("items", BuildArray(field.SubFields));

                        returnValueProperties.Add(field.Identity.Name, tableProperty);
                    }
                    else if (field.Type == DataModelFieldType.Object) {
                        returnValueProperties.Add(field.Identity.Name, BuildObject(field.SubFields));

                    }
                    else {
                        var property = new JObject();
                        // UnknownType falls back to the LongString type but gets no maxLength,
                        // since the constraint checks below test the field's own type.
                        if (field.Type == DataModelFieldType.UnknownType) {
                            property.Add("type", AIVariableType.Convert(DataModelFieldType.LongString));
                        }
                        else {
                            property.Add("type", AIVariableType.Convert(field.Type));
                        }

                        if (field.Type == DataModelFieldType.Number) {
                            AddMinMaxProperty(property, field.FieldDisplayProperties.MinValue, field.FieldDisplayProperties.MaxValue);
                        }
                        else if (field.Type == DataModelFieldType.LongString) {
                            AddMaxLengthProperty(property, field.FieldDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters);
                        }

                        returnValueProperties.Add(field.Identity.Name, property);

                    }
                }

                // Unlike BuildArray and BuildObject, the whole-model output always carries a
                // required array, which is empty for a model with no fields.
                output.Add("required", JArray.FromObject(fieldNames));
                output.Add("properties", returnValueProperties);
                output.Add("type", "object");

                // The whole-model result always maps to the item type converted from "string",
                // whatever its fields are.
                result.MappedItemType = AIVariableType.Convert("string");
                var required = new StringCollection { "ReturnedValue" };

                functionParameters.Add("required", JArray.FromObject(required));

                var props = new JObject();
                props.Add("ReturnedValue", output);
                functionParameters.Add("properties", JObject.FromObject(props));
            }

            result.FunctionParameters = functionParameters;

            return result;
        }

        /// <summary>
        /// Builds the item schema for a table: an object whose properties are the columns,
        /// following the same per-field rules as BuildObject. Nesting depth follows the field tree,
        /// and a null fields collection throws when Count is read.
        /// </summary>
        private JObject BuildArray(DataModelFieldCollection fields) {
            JObject result = new JObject();
            result.Add("type", "object");
            List<string> required = new List<string>();

            var properties = new JObject();

            for (int i = 0; i < fields.Count; ++i) {
                DataModelField field = fields[i];
                required.Add(field.Identity.Name);

                if (field.Type == DataModelFieldType.Table) {
                    var arrayProperty = new JObject();
                    arrayProperty.Add("type", "array");
                    arrayProperty.Add("items", BuildArray(field.SubFields));
                    properties.Add(field.Identity.Name, arrayProperty);
                }
                else if (field.Type == DataModelFieldType.Object) {
                    properties.Add(field.Identity.Name, BuildObject(field.SubFields));
                }
                else {
                    var property = new JObject();
                    if (field.Type == DataModelFieldType.UnknownType) {
                        property.Add("type", AIVariableType.Convert(DataModelFieldType.LongString));
                    }
                    else {
                        property.Add("type", AIVariableType.Convert(field.Type));
                    }

                    if (field.Type == DataModelFieldType.Number) {
                        AddMinMaxProperty(property, field.FieldDisplayProperties.MinValue, field.FieldDisplayProperties.MaxValue);
                    }
                    else if (field.Type == DataModelFieldType.LongString) {
                        AddMaxLengthProperty(property, field.FieldDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters);
                    }

                    properties.Add(field.Identity.Name, property);
                }
            }

            result.Add("properties", properties);

            // An empty field list yields an object with empty properties and no required key.
            if (required.Count > 0) {
                result.Add("required", JArray.FromObject(required));
            }

            return result;
        }

        /// <summary>
        /// Builds the schema for an Object field from its sub-fields. The body matches BuildArray,
        /// and the two recurse into each other for nested Table and Object fields, so keeping them
        /// in step keeps table rows and objects described alike.
        /// </summary>
        private JObject BuildObject(DataModelFieldCollection fields) {
            JObject result = new JObject();
            result.Add("type", "object");
            List<string> required = new List<string>();

            var properties = new JObject();

            for (int i = 0; i < fields.Count; ++i) {
                DataModelField field = fields[i];
                required.Add(field.Identity.Name);

                if (field.Type == DataModelFieldType.Table) {
                    var arrayProperty = new JObject();
                    arrayProperty.Add("type", "array");
                    arrayProperty.Add("items", BuildArray(field.SubFields));
                    properties.Add(field.Identity.Name, arrayProperty);
                }
                else if (field.Type == DataModelFieldType.Object) {
                    properties.Add(field.Identity.Name, BuildObject(field.SubFields));
                }
                else {
                    var property = new JObject();
                    if (field.Type == DataModelFieldType.UnknownType) {
                        property.Add("type", AIVariableType.Convert(DataModelFieldType.LongString));
                    }
                    else {
                        property.Add("type", AIVariableType.Convert(field.Type));
                    }

                    if (field.Type == DataModelFieldType.Number) {
                        AddMinMaxProperty(property, field.FieldDisplayProperties.MinValue, field.FieldDisplayProperties.MaxValue);
                    }
                    else if (field.Type == DataModelFieldType.LongString) {
                        AddMaxLengthProperty(property, field.FieldDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters);
                    }

                    properties.Add(field.Identity.Name, property);
                }
            }

            result.Add("properties", properties);

            if (required.Count > 0) {
                result.Add("required", JArray.FromObject(required));
            }

            return result;
        }

        /// <summary>
        /// Depth-first, pre-order search for a field by id: each field is compared before its
        /// sub-fields are searched, and the first match ends the search. For fields [A with
        /// sub-field B, C], a search for C checks A, then B, then C. Returns null when nothing
        /// matches.
        /// </summary>
        private DataModelField GetField(string fieldId, DataModelFieldCollection fields) {
            DataModelField fieldFound = null;

            foreach (var field in fields) {

                if (field.Identity.Id == fieldId) {
                    fieldFound = field;
                    break;
                }
                else if (field.SubFields != null) {
                    fieldFound = GetFieldInternal(fieldId, field.SubFields);
                    if (fieldFound != null) {
                        break;
                    }
                }
            }

            return fieldFound;
        }

        /// <summary>
        /// Same recursive search as GetField over a nested collection, skipping fields whose
        /// SubFields is null.
        /// </summary>
        private DataModelField GetFieldInternal(string fieldId, DataModelFieldCollection fields) {
            DataModelField fieldFound = null;

            for (int i = 0; i < fields.Count; ++i) {
                if (fields[i].Identity.Id == fieldId) {
                    fieldFound = fields[i];
                    break;
                }
                else if (fields[i].SubFields != null) {
                    fieldFound = GetFieldInternal(fieldId, fields[i].SubFields);
                    if (fieldFound != null) {
                        break;
                    }
                }
            }

            return fieldFound;
        }

        /// <summary>
        /// Adds the JSON Schema minimum and maximum from display strings, parsed with the invariant
        /// culture so "99.5" reads the same under any machine locale. A null or empty string omits
        /// that bound, and text that is not a number makes double.Parse throw.
        /// </summary>
        private void AddMinMaxProperty(JObject property, string minValue, string maxValue) {
            double value;
            if (!string.IsNullOrEmpty(minValue)) {
                value = double.Parse(minValue, CultureInfo.InvariantCulture);
                property.Add("minimum", JToken.FromObject(value));
            }

            if (!string.IsNullOrEmpty(maxValue)) {
                value = double.Parse(maxValue, CultureInfo.InvariantCulture);
                property.Add("maximum", JToken.FromObject(value));

            }
        }

        /// <summary>
        /// The limit is written even when it is zero or negative, so every LongString field gets a
        /// maxLength.
        /// </summary>
        private void AddMaxLengthProperty(JObject property, int maxLength) {
            property.Add("maxLength", JToken.FromObject(maxLength));
        }
    }
}
