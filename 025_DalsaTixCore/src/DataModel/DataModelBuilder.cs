/*
 * Turns a sample JSON text into a data model whose fields mirror the shape of the JSON.
 * CreateFromSampleJSON parses the text and hands the root token to BuildObject or BuildArray.
 * Those two methods call each other for nested objects and arrays, and they write the children
 * they find into the SubFields of the field passed by ref. Each field gets a new id, a type and a
 * default value from its JSON token type, and a name cut to 40 characters. Array elements are
 * merged rather than listed: loopFields matches the fields of later elements by name against those
 * already collected, so an array of similar objects yields one set of fields.
 */
namespace DalsaTix.Core.DataModel
{
    using System;
    using System.Data;
    using System.Linq;
    using Agility.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Handles logic for reading and writing data models from the database.
    /// </summary>
    public class DataModelBuilder
    {
        #region Public Methods
        /// <summary>
        /// Creates a data model object from a sample JSON file.
        /// </summary>
        /// <param name="sampleJSON">The sample JSON object to build from.</param>
        /// <returns>A fully intilialized data model.</returns>
        public DataModel CreateFromSampleJSON(string sampleJSON)
        {
            DataModel model = new DataModel();
            // Stays null only if parsing fails, and in that case the method has already thrown, so
            // it is set wherever it is read below.
            JToken jToken = null;

            // Any failure in this block is caught below and rethrown as a user exception with the
            // DataModelInvalidJSON code and the original as its inner exception. This includes the
            // exception thrown here for text that is not JSON.
            try
            {
                // confirm this is actually JSON.
                if (JsonConverter.IsJsonFormat(sampleJSON))
                {        
                    // create initial data model.
                    model.Category = new Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };
                    // A new model gets a fixed category id, and the default category name string
                    // is used as its name.
                    model.Identity.Name = Strings.GetString(StringName.DataModelDefaultCategoryName);

                    // build our data model.
                    jToken = JsonConverter.ConvertFromJson<JToken>(sampleJSON, false, false, false);                   
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.DataModelInvalidJSON));
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DataModelInvalidJSON, ex);
            }

            // A root object adds its properties straight to the model's fields. Any other root
            // token goes through the array branch and becomes one Array field that holds the
            // merged fields of its elements.
            if (jToken.Type == JTokenType.Object)
            {
                // build out object.
                JObject parent = jToken.Value<JObject>();
                // A throwaway field collects the root's properties, because BuildObject writes its
                // results into a field's SubFields.
                DataModelField fld = new DataModelField();
                BuildObject(ref fld, parent);
                model.Data.Fields.AddUniqueRange(fld.SubFields);
            }
            else
            {
                // build out array.
                int unNamedFieldCount = 1;
                JArray parent = jToken.Value<JArray>();
                DataModelField fld = new DataModelField();
                fld.Identity.Id = BinaryConverter.GenerateGuid();
                // The format strings are given the count 1, so a root array always gets the same
                // name and display name.
                fld.Identity.Name = Strings.GetString(StringName.DataModelNamedField, unNamedFieldCount);
                fld.Identity.DisplayName = Strings.GetString(StringName.DataModelNamedFieldDisplayName, unNamedFieldCount);
                fld.Type = DataModelFieldType.Array;

                BuildArray(ref fld, parent);
                model.Data.Fields.AddUnique(fld);
            }

            return model;
        }

        #endregion Public Methods

        #region Helper Methods
        /// <summary>
        /// Builds out an object node and its sub-properties.
        /// </summary>
        /// <param name="field">Current field being built.</param>
        /// <param name="token">Current JSON token being used to build the field.</param>
        private void BuildObject(ref DataModelField field, JToken token)
        {
            DataModelFieldCollection fields = new DataModelFieldCollection();
            // Each child of an object token is read as a property. Its name is kept as written for
            // the display name and, with spaces removed, used as the field name; for example
            // "first name" gives display name "first name" and name "firstname".
            foreach (JToken child in token.Children())
            {
                JProperty prop = child as JProperty;
                DataModelField fld = new DataModelField();
                fld.Identity.Id = BinaryConverter.GenerateGuid();
                fld.Identity.Name = fld.Identity.DisplayName = prop.Name;
                fld.Identity.Name = fld.Identity.Name.Replace(" ", string.Empty);
                fld.Type = GetFieldType(prop.Value.Type);
                // Nested objects map to the Xml type through GetFieldType's default case and get
                // their properties as sub-fields. Nested arrays get the merged fields of their
                // elements.
                if (prop.Value.Type == JTokenType.Object)
                {
                    BuildObject(ref fld, prop.Value);
                }
                else if (prop.Value.Type == JTokenType.Array)
                {
                    BuildArray(ref fld, prop.Value);
                }

                // truncate field name if to big.
                fld = CheckFieldNameLength(fld);

                fld.DefaultValue = GetDefaultValueByType(prop.Value.Type);
                fields.AddUnique(fld);
                
            }

            // The collected properties replace the field's SubFields rather than being added to
            // them.
            field.SubFields = fields;
        }

        /// <summary>
        /// Gets the default value from Json token type
        /// </summary>
        /// <param name="type">Json token type</param>
        /// <returns>Default value</returns>
        private object GetDefaultValueByType(JTokenType type)
        {
            // Integer and float tokens both default to the integer 0, and dates default to the
            // time of the build. Objects, arrays, nulls and every other unlisted type default to
            // null.
            switch (type)
            {
                case JTokenType.Boolean:
                    return false;
                case JTokenType.Float:
                case JTokenType.Integer:
                    return 0;
                case JTokenType.Date:
                    return DateTime.Now;
                case JTokenType.String:
                    return string.Empty;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds out an array node and its sub-field values.
        /// </summary>
        /// <param name="field">Current field being built.</param>
        /// <param name="token">Current JSON token being used to build the field.</param>
        private void BuildArray(ref DataModelField field, JToken token)
        {
            // This collection gathers fields across all elements of the array, so each later
            // element is merged against what the earlier ones added.
            DataModelFieldCollection fields = new DataModelFieldCollection();
            if (token.Children().Count() > 0)
            {
                foreach (JToken child in token.Children())
                {
                    // Each element starts as a nameless field typed from its token. SetFieldName
                    // then gives it the unnamed-field name.
                    DataModelField fld = new DataModelField
                    {
                        Type = GetFieldType(child.Type),
                        DefaultValue = GetDefaultValueByType(child.Type)
                    };
                    fld = SetFieldName(fld);
                    // An element whose name already exists among the array field's SubFields is
                    // skipped entirely. For [1, 2, 3], the first element adds one unnamed Number
                    // field; the second and third find that name and add nothing, so the array
                    // ends with a single sub-field.
                    var foundProp = field.SubFields.FirstOrDefault(i => i.Identity.Name == fld.Identity.Name);
                    if (foundProp == null)
                    {
                        // For an object element, its properties are kept rather than the element
                        // itself, so its unnamed name never reaches SubFields and later objects
                        // are not skipped. The first object's properties seed the collection.
                        // Later objects are merged in by name, so in [{"a":1},{"b":2}] the b field
                        // is added beside a.
                        if (child.Type == JTokenType.Object)
                        {
                            BuildObject(ref fld, child);
                            if (fields.Count > 0)
                            {
                                loopFields(fld.SubFields, fields);
                            }
                            else
                            {
                                fields.AddUniqueRange(fld.SubFields);

                            }
                        }
                        else
                        {
                            if (child.Type == JTokenType.Array)
                            {
                                BuildArray(ref fld, child);
                            }

                            // truncate field name if to big.
                            fld = CheckFieldNameLength(fld);
                            // Once the collection is non-empty, only this element's sub-fields are
                            // merged and not the element field itself. A plain value that follows
                            // earlier elements therefore adds nothing.
                            if (fields.Count > 0)
                            {                                
                                loopFields(fld.SubFields, fields);
                            }
                            else
                            {
                                fields.AddUnique(fld);
                            }
                        }

                        // The array field's existing sub-fields are merged into the collection
                        // before the collection is added back to those sub-fields.
                        if(field.SubFields.Count > 0)
                        {
                            loopFields(field.SubFields, fields);
                        }
                        
                        field.SubFields.AddUniqueRange(fields);
                    }
                }
            }

        }

        /// <summary>
        /// Merges fields into existingFields by name. When a name matches and either side has
        /// sub-fields, the merge goes one level deeper. A name not yet present is added only while
        /// existingFields holds no unnamed field, so after a plain value's unnamed field is in a
        /// collection, later named fields are not added to it.
        /// </summary>
        private void loopFields(DataModelFieldCollection fields, DataModelFieldCollection existingFields)
        {
            foreach (var field in fields)
            {
                DataModelField foundField = existingFields.Find(i => i.Identity.Name == field.Identity.Name);
                if (foundField != null)
                {
                    if (foundField.SubFields.Count > 0 || field.SubFields.Count > 0)
                    {
                        loopFields(field.SubFields, foundField.SubFields);
                    }
                }
                else
                {
                    if (existingFields.Find(i => i.IsUnnamed) == null)
                    {
                        existingFields.AddUnique(field);
                    }

                }
            }
        }

        /// <summary>
        /// Gets a DataModelFieldType by JsonTokenType.
        /// </summary>
        /// <param name="type">JSON token type.</param>
        /// <returns>Data model field type.</returns>
        private DataModelFieldType GetFieldType(JTokenType type)
        {
            // Object, Null, Undefined and any other unlisted token type fall through to Xml, and
            // binary data is treated as Array.
            switch (type)
            {
                case JTokenType.Array:
                case JTokenType.Bytes:
                    return DataModelFieldType.Array;
                case JTokenType.Boolean:
                    return DataModelFieldType.Boolean;
                case JTokenType.Property:
                case JTokenType.Comment:
                case JTokenType.String:
                case JTokenType.Raw:
                case JTokenType.Guid:
                case JTokenType.Uri:
                    return DataModelFieldType.Text;

                case JTokenType.Date:
                case JTokenType.TimeSpan:
                    return DataModelFieldType.Date;

                case JTokenType.Float:
                case JTokenType.Integer:
                    return DataModelFieldType.Number;

                default:
                    return DataModelFieldType.Xml;
            }
        }

        private DataModelField SetFieldName(DataModelField field)
        {
            // Only a field with neither an id nor a name is renamed. The count passed is always 1,
            // so every unnamed field in a build gets the same name; that shared name is what lets
            // BuildArray's lookup by name find repeats.
            if (string.IsNullOrEmpty(field.Identity.Id) && string.IsNullOrEmpty(field.Identity.Name))
            {
                int unNamedFieldCount = 1;
                field.Identity.Id = BinaryConverter.GenerateGuid();
                field.Identity.Name = Strings.GetString(StringName.DataModelUnnamedField, unNamedFieldCount);
                field.Identity.DisplayName = Strings.GetString(StringName.DataModelUnnamedFieldDisplayName, unNamedFieldCount);

                // Arrays, and objects (typed Xml), get the name but not the IsUnnamed flag, so
                // only plain values stop loopFields from adding fields.
                if (field.Type != DataModelFieldType.Array && field.Type != DataModelFieldType.Xml)
                {
                    field.IsUnnamed = true;
                }                
            }
            return field;
        }

        /// <summary>
        /// truncate a field name if it's too big
        /// </summary>
        /// <param name="field">DataModelField</param>
        /// <returns>DataModelField</returns>
        private DataModelField CheckFieldNameLength(DataModelField field)
        {
            // A name over 40 characters keeps its first 40; for example, a 45-character name loses
            // its last 5. The display name is cut to 40 characters as well.
            if (field.Identity.Name.Length > 40)
            {
                field.Identity.Name = field.Identity.Name.Substring(0, 40);
                field.Identity.DisplayName = field.Identity.DisplayName.Substring(0, 40);
            }
            return field;
        }
        #endregion Helper Methods
    }
}
