/*
 * Converts job Data Object variables between two forms. One is their stored JSON form, a
 * serialized DataObject holding a model identity and a field tree. The other is the runtime field
 * tree shaped by a DataModel fetched over a core data model service channel. Public entry points
 * deserialize the stored value, locate fields by id or name through recursive searches, write new
 * values into simple, object and list fields with conversion to the model's types, and serialize
 * the result back; ConvertToJson renders the field tree as plain JSON through a JTokenWriter. A
 * second group serves data list actions: a 2D object array whose row 0 holds headers becomes list
 * rows, rows are picked by search criteria with typed operators and wildcard patterns, then added,
 * deleted, updated or read out into variable mappings. Most state lives in the DataObject being
 * edited, often passed by ref; the DataModels property caches models only for
 * InitializeDataObjectVariable, and a few paths read tenant settings.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Text.RegularExpressions;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using Newtonsoft.Json;
    using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Processes the Job Data Object variables.
    /// </summary>
    public class DataObjectProcessor
    {
        /// <summary>
        /// Gets or sets the data models.
        /// </summary>
        /// <value>The data models.</value>
        public DataModelCollection DataModels { get; set; }

        /// <summary>
        /// Processes a data object field. This method sets field id and field name of the target
        /// dataobject field. It returns the field as an instance of the DataObjectVariableField structure.
        /// </summary>
        /// <param name="mappedVariableId">The DataObject variable identifier.</param>
        /// <param name="updateVariableValue">
        /// The UpdateVariableValue object that contains the data to be updated.
        /// </param>
        /// <param name="updateCall">Indicates a update call.</param>
        /// <param name="oldValue">The old value for DataObject variable mapping.</param>
        public void ProcessDataObjectField(string mappedVariableId, UpdateVariableValue updateVariableValue, bool updateCall, string oldValue)
        {
            // All three checks run before anything is changed, so a null argument, a null field
            // collection or an empty mapped id throws without touching the SimpleVariable.
            ArgumentValidator.ValidateForNotNull("updateVariableValue", updateVariableValue);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataObjectVariableId", mappedVariableId);
            ArgumentValidator.ValidateForNotNull("dataObjectVariableFieldCollection", updateVariableValue.DataObjectVariableFieldCollection);

            // The variable is retyped as DataObject because its Value is replaced further down by
            // the serialized whole object, not by the single field value the caller supplied.
            updateVariableValue.SimpleVariable.VariableType = VariableType.DataObject;

            string dataObjectFieldID = string.Empty;
            string dataObjectVariableId = mappedVariableId;
            // ProcessPotentialField splits the combined mapped id through the two ref strings;
            // dataObjectFieldID receives the field part, which is what locates the field inside
            // the stored object in the next steps.
            ProcessPotentialField(ref dataObjectVariableId, ref dataObjectFieldID, VariableType.DataObject);

            // The stored value oldValue is the JSON being edited, so only the one field changes
            // and every other field keeps its saved value.
            var dataObject = this.DeserializeDataObject(oldValue);
            // Without form models, UpdateFieldValue fetches the model from the service and
            // converts the incoming value to the field's type. It throws DataObjectModelIdMismatch
            // when the field id is not in the object.
            this.UpdateFieldValue(dataObjectFieldID, updateVariableValue.SimpleVariable.Value, ref dataObject);
            // From here on SimpleVariable.Value holds the JSON of the full updated data object,
            // not the field value that came in.
            updateVariableValue.SimpleVariable.Value = this.SerializeDataObject(dataObject);

            // The entry recorded here gets oldValue when that is not empty, and the freshly
            // serialized object otherwise, so a first-time update records the new JSON.
            this.PopulateDataObjectFields(mappedVariableId, oldValue, updateCall, updateVariableValue.SimpleVariable.Value, updateVariableValue.DataObjectVariableFieldCollection);
        }

        /// <summary>
        /// Processes the data object fields.
        /// </summary>
        /// <param name="dataObjectVariable">The data object variable.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        /// <returns>The json string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ok")]
        public string ProcessDataObjectFields(VariableSummary dataObjectVariable, VariableValueCollection fields, ref VariableCollection updatedDataObjectMappedVariables)
        {
            // Validation happens before deserializing, so an empty variable id throws before the
            // stored value is read at all.
            ArgumentValidator.ValidateForNotNull("fields", fields);
            ArgumentValidator.ValidateForNotNull("dataobjectVariable", dataObjectVariable);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("dataObjectVariableId", dataObjectVariable.Identity.Id);

            // The current value is turned into a string with the invariant culture and parsed
            // once; every field update below mutates this same instance.
            var dataObject = this.DeserializeDataObject(Convert.ToString(dataObjectVariable.Value, CultureInfo.InvariantCulture));

            // Updates run in collection order, so when two entries name the same field the later
            // value wins. Each VarId is passed on as the field reference exactly as given, with no
            // splitting of a variable prefix.
            foreach (VariableValue variableValue in fields)
            {
                this.UpdateFieldValue(variableValue.VarId, variableValue.Value, ref dataObject);
            }

            // Mapped variables are collected after all updates, so they carry the final field
            // values; a null collection skips the step. AddUniqueVariables is used here, while
            // ProcessDataObjectVariable uses AddRange.
            if (updatedDataObjectMappedVariables != null)
            {
                updatedDataObjectMappedVariables.AddUniqueVariables(this.GetMappedVariables(dataObject));
            }

            // The returned JSON is the stored DataObject form with model identity, not the plain
            // field JSON that ConvertToJson produces.
            return this.SerializeDataObject(dataObject);
        }

        /// <summary>
        /// Populates the data object fields.
        /// </summary>
        /// <param name="varId">The variable identifier.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="updateCall">if set to <c>true</c> [update call].</param>
        /// <param name="newValueForUpdate">The new value for update.</param>
        /// <param name="dataObjectVariableFields">The data object variable fields.</param>
        public void PopulateDataObjectFields(string varId, string oldValue, bool updateCall, object newValueForUpdate, RuntimeDataObjectVariableFieldCollection dataObjectVariableFields)
        {
            // Only the target collection is validated; varId and both values may be null or empty
            // and are stored as they are.
            ArgumentValidator.ValidateForNotNull("dataObjectVariableFields", dataObjectVariableFields);

            // A new entry is appended on every call and the collection is not searched, so calling
            // twice for the same varId leaves two entries.
            RuntimeDataObjectVariableField dataObjectVariableField = new RuntimeDataObjectVariableField();
            dataObjectVariableField.VariableId = varId;
            // Every entry built here carries this same fixed VariableType value, whatever the
            // data.
            dataObjectVariableField.VariableType = 32748;

            // The value from before the update takes precedence: newValueForUpdate is recorded
            // only when oldValue is null or empty, as on the first write to a variable.
            if (!string.IsNullOrEmpty(oldValue))
            {
                dataObjectVariableField.VariableValue = oldValue;
            }
            else
            {
                dataObjectVariableField.VariableValue = newValueForUpdate;
            }

            // The updateCall flag is copied onto the entry unchanged, so whoever reads the
            // collection can tell update calls from other calls.
            dataObjectVariableField.Update = updateCall;
            dataObjectVariableFields.Add(dataObjectVariableField);
        }

        /// <summary>
        /// Initializes the data object variable.
        /// </summary>
        /// <param name="existingVariableValue">The current saved value.</param>
        /// <param name="initVariableValue">The json value.</param>
        /// <param name="dataModel">The data model.</param>
        /// <param name="isJobCreation">if set to <c>true</c> [is job creation].</param>
        /// <param name="dataObjectVariableFieldMappings">The data object variable field mappings.</param>
        /// <param name="variableId">The variable id.</param>
        /// <param name="dataObject">The data object value.</param>
        /// <returns>
        /// Returns the serialized version of the DataObject.
        /// </returns>
        public string InitializeDataObjectVariable(string existingVariableValue, string initVariableValue, DataModel dataModel, bool isJobCreation = false, DataObjectVariableFieldMappingCollection dataObjectVariableFieldMappings = null, string variableId = null, DataObject dataObject = null)
        {
            // Every exception path below rethrows, so a value returned from this method always
            // comes from SerializeDataObject.
            string returnValue = string.Empty;
            // modelIdForEx is filled just before the model lookup so the generic catch block can
            // name the model id it failed on; it stays empty when a model was passed in.
            string modelIdForEx = string.Empty;

            try
            {
                // A caller-supplied object is reused and edited in place; otherwise the saved
                // value is parsed. Either way its Fields are replaced on the next line, so earlier
                // field values are dropped and rebuilt from the model.
                if (dataObject == null)
                {
                    dataObject = this.DeserializeDataObject(existingVariableValue);
                }

                dataObject.Fields = new DataObjectFieldCollection();

                // Without a model argument the DataModels cache is searched by model Id only,
                // ignoring version. A miss fetches the model from the service and caches it, so
                // later calls on the same instance skip the service.
                if (dataModel == null)
                {
                    if (this.DataModels == null)
                    {
                        // The cache is created on first use, so a processor whose DataModels was
                        // never set still works.
                        this.DataModels = new DataModelCollection();
                    }

                    modelIdForEx = dataObject.ModelIdentity.Id;
                    dataModel = this.DataModels.Find(i => i.Identity.Id == dataObject.ModelIdentity.Id);

                    if (dataModel == null)
                    {
                        // The fetched model is added under its Id, so the next lookup for this Id
                        // on this instance is served from the cache.
                        dataModel = this.GetDataModel(new DataModelIdentity { Id = dataObject.ModelIdentity.Id });
                        this.DataModels.Add(dataModel);
                    }
                }

                // Only on job creation is the object's model version set to the resolved model's
                // version and its field mapping list rebuilt; at other times both are kept as
                // stored.
                if (isJobCreation)
                {
                    dataObject.ModelIdentity.Version = dataModel.Identity.Version;
                    if (dataObjectVariableFieldMappings != null)
                    {
                        DataObjectVariableFieldMappingCollection fieldMappings = new DataObjectVariableFieldMappingCollection();
                        // Each mapping id is passed through RemoveVarIdPrefix and kept only when
                        // its variable part equals variableId; the field part is ignored. The
                        // filtered list then replaces the object's mapping collection, even when
                        // nothing matched.
                        dataObjectVariableFieldMappings.ForEach(item =>
                        {
                            // varID stays empty and is passed as the field id argument, so the
                            // split relies on the mapping id alone.
                            var varID = string.Empty;
                            (string v, string f) = RemoveVarIdPrefix(item.DataObjectVariableFieldId, varID);
                            if (v == variableId)
                            {
                                fieldMappings.Add(item);
                            }
                        });
                        dataObject.DataObjectVariableFieldMappingCollection = fieldMappings;
                    }
                }

                DataModelFieldCollection modelFields = null;
                bool isObjectTypeField = false;
                // When ModelObjectType names a field, the object is built around that single model
                // field. It may sit anywhere in the model tree, because GetModelFieldById searches
                // sub fields recursively. If it is not found the user error is thrown and, being a
                // UserException, passes through the catch blocks unchanged.
                if (!string.IsNullOrEmpty(dataObject.ModelObjectType))
                {
                    var dataModelField = this.GetModelFieldById(dataModel.Data.Fields, dataObject.ModelObjectType);
                    if (dataModelField == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectComplexFieldNotInModel);
                    }

                    // isObjectTypeField lets AddObjectSubFields expand an ObjectArray field's sub
                    // fields into object fields, which it otherwise skips for list fields.
                    if (dataModelField.Type == DataModelFieldType.ObjectArray)
                    {
                        isObjectTypeField = true;
                    }

                    modelFields = new DataModelFieldCollection { dataModelField };
                }
                else
                {
                    // Without an object type every top-level model field is built.
                    modelFields = dataModel.Data.Fields;
                }

                foreach (DataModelField field in modelFields)
                {
                    // Each model field is copied into a runtime field with its identity, type,
                    // default value and null flags, then nested children are added by
                    // AddObjectSubFields, so the object mirrors the model's shape before any init
                    // value is applied.
                    DataObjectField dataObjectField = new DataObjectField();
                    dataObjectField.Identity = new DataModelFieldIdentity();
                    dataObjectField.Identity = field.Identity;
                    dataObjectField.Type = field.Type;
                    dataObjectField.Value = field.DefaultValue;
                    dataObjectField.IsUnnamed = field.IsUnnamed;
                    dataObjectField.IsDefaultValueNull = field.IsDefaultValueNull;
                    this.AddObjectSubFields(dataObjectField, field, isObjectTypeField);
                    dataObject.Fields.Add(dataObjectField);
                }

                // An init value is applied over the defaults. If it parses as a stored DataObject
                // with a model Id and at least one field, ConvertToJson first reduces it to plain
                // field JSON, because ConvertFromJson matches JSON keys to field names. Any other
                // string is taken as plain field JSON already.
                if (!string.IsNullOrEmpty(initVariableValue))
                {
                    var initDataObject = this.DeserializeDataObject(initVariableValue);
                    if (!string.IsNullOrEmpty(initDataObject.ModelIdentity.Id) && initDataObject.Fields.Count > 0)
                    {
                        initVariableValue = this.ConvertToJson(initDataObject, false);
                    }

                    // ConvertFromJson receives the object by ref and may replace the instance; the
                    // serialization below uses whichever instance it leaves behind.
                    this.ConvertFromJson(dataModel, ref dataObject, initVariableValue);
                }

                returnValue = this.SerializeDataObject(dataObject);
            }
            catch (UserException)
            {
                // UserExceptions, such as the complex-field check above or format errors raised by
                // ConvertFromJson, are rethrown unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions are sorted by message text. When the text equals the
                // DataModelIdNotFound message formatted with the captured model id, that error is
                // raised as a user exception; every other failure is reported as
                // DataObjectComplexFieldNotInModel. Neither attaches the original exception.
                string dataModelExMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DataModelIdNotFound), modelIdForEx);

                if (ex.Message == dataModelExMessage)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataModelIdNotFound, null, modelIdForEx);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectComplexFieldNotInModel);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts the saved JSON data to object.
        /// </summary>
        /// <param name="variableValue">The saved variable value.</param>
        /// <returns>Returns data object.</returns>
        public DataObject DeserializeDataObject(string variableValue)
        {
            // Parsing goes through the aliased DalsaTix JsonConverter, not Newtonsoft's
            // JsonConvert, so its handling of null, empty or non-object text decides what callers
            // get; several callers read Fields and ModelIdentity of the result straight away.
            return JsonConverter.ConvertFromJson<DataObject>(variableValue);
        }

        /// <summary>
        /// Serializes the <see cref="DataObject"/> to JSON.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <returns>
        /// Returns DataObject serialized string.
        /// </returns>
        public string SerializeDataObject(DataObject dataObject)
        {
            // The same converter is used as in DeserializeDataObject, so output of one can be read
            // back by the other; the result is the stored form with model identity and field tree.
            return JsonConverter.ConvertToJson(dataObject);
        }

        /// <summary>
        /// Processes the data object variable.
        /// </summary>
        /// <param name="variableValue">The variable value.</param>
        /// <param name="newVariableValue">The new variable value.</param>
        /// <param name="localDataModels">The local data models.</param>
        /// <param name="updateMappedVariable">if set to <c>true</c> [update mapped variable].</param>
        /// <param name="updatedDataObjectMappedVariables">The updated data object mapped variables.</param>
        /// <returns>The updated data object.</returns>
        public string ProcessDataObjectVariable(object variableValue, object newVariableValue, DataModelCollection localDataModels, bool updateMappedVariable = false, VariableCollection updatedDataObjectMappedVariables = null)
        {
            // The cast requires variableValue to be a string or null; any other type throws
            // InvalidCastException before anything else happens.
            DataObject dataObject = this.DeserializeDataObject((string)variableValue);
            DataModel dataModel = null;

            if (localDataModels != null)
            {
                // Local models are matched on both Id and Version, unlike the Id-only cache lookup
                // in InitializeDataObjectVariable.
                dataModel = localDataModels.FirstOrDefault(x => x.Identity.Id == dataObject.ModelIdentity.Id && x.Identity.Version == dataObject.ModelIdentity.Version);
            }

            if (dataModel == null)
            {
                // The service is asked only when no local model matches or none were supplied.
                dataModel = this.GetDataModel(new DataModelIdentity { Id = dataObject.ModelIdentity.Id, Version = dataObject.ModelIdentity.Version });
            }

            // With no new value the object is reset to model defaults, and that serialized object
            // becomes the JSON fed to ConvertFromJson below. InitializeDataObjectVariable rebuilds
            // the Fields of the same dataObject instance passed to it.
            if (newVariableValue == null)
            {
                newVariableValue = this.InitializeDataObjectVariable(string.Empty, string.Empty, dataModel, false, null, null, dataObject);
            }

            // newVariableValue must be a string here as well. A non-empty string that is not JSON
            // throws DataObjectJsonFormatError, while an empty one clears all fields.
            this.ConvertFromJson(dataModel, ref dataObject, (string)newVariableValue);

            // Mapped variables are gathered only when the flag is set and a collection is
            // supplied; they are read from the updated object, so they carry the new field values.
            if (updateMappedVariable && updatedDataObjectMappedVariables != null)
            {
                updatedDataObjectMappedVariables.AddRange(this.GetMappedVariables(dataObject));
            }

            return this.SerializeDataObject(dataObject);
        }

        /// <summary>
        /// Convert Json to DataObjectFields.
        /// </summary>
        /// <param name="dataModel">The data model.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="json">The json.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "dataObject input parameter is updated")]
        public void ConvertFromJson(DataModel dataModel, ref DataObject dataObject, string json)
        {
            // The model must be non-null even on the path that only clears fields, because both
            // checks run first.
            ArgumentValidator.ValidateForNotNull("dataModel", dataModel);
            ArgumentValidator.ValidateForNotNull("dataObject", dataObject);

            JToken jsonToken = null;
            // IsJsonFormat decides the branch. JSON text is parsed to a JToken; a non-JSON value
            // clears every field when null or empty and otherwise raises
            // DataObjectJsonFormatError.
            if (JsonConverter.IsJsonFormat(json))
            {
                try
                {
                    jsonToken = JsonConverter.ConvertFromJson<JToken>(json);
                }
                catch (Exception ex)
                {
                    // Parse failures are wrapped as DataObjectJsonFormatError with the original
                    // exception as the inner exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError, ex);
                }

                DataObjectField complexField = null;

                // For an object typed to one model field, that runtime field is located through
                // object sub fields and becomes the target of a JSON object.
                if (!string.IsNullOrEmpty(dataObject.ModelObjectType))
                {
                    complexField = this.GetObjectFieldById(dataObject.Fields, dataObject.ModelObjectType);
                }

                if (jsonToken is JObject)
                {
                    // With a typed object the JSON object fills the selected field's sub fields
                    // directly, so its keys are sub field names, not the field's own name.
                    if (complexField != null)
                    {
                        this.UpdateValueForObjectFields(jsonToken.Value<JObject>(), complexField, dataModel);
                    }
                    else
                    {
                        // An object with no fields yet is first built from the model using this
                        // same JSON, and the loop below then applies the JSON again over that
                        // rebuilt instance. Because dataObject is passed by ref, the caller ends
                        // up holding the new instance.
                        if (dataObject.Fields.Count == 0)
                        {
                            string dataObjectString = this.InitializeDataObjectVariable(this.SerializeDataObject(dataObject), json, dataModel);
                            dataObject = this.DeserializeDataObject(dataObjectString);
                        }

                        // Each top-level field looks up its own name in the JSON, ignoring case.
                        // JSON keys that match no field are ignored, and fields absent from the
                        // JSON keep their current value. Example: {"city":"X"} sets a field named
                        // City and leaves Name untouched.
                        JObject currentJsonProperty = jsonToken.Value<JObject>();

                        foreach (DataObjectField field in dataObject.Fields)
                        {
                            this.UpdateValueFromJson(currentJsonProperty, field, dataModel);
                        }
                    }
                }
                else if (jsonToken is JArray)
                {
                    // A JSON array is applied only to an object typed to a list field. The
                    // matching top-level list is rebuilt from the array, and fields with object
                    // sub fields are searched for nested lists with that id. For an untyped
                    // object, and for a JSON scalar, nothing changes.
                    string complexFieldReference = dataObject.ModelObjectType;
                    if (!string.IsNullOrEmpty(complexFieldReference))
                    {
                        foreach (DataObjectField field in dataObject.Fields)
                        {
                            if (field.Type == DataModelFieldType.ObjectArray && field.Identity.Id == complexFieldReference)
                            {
                                // AddRuntimeArrayFields replaces the list's rows with rows built
                                // from the array elements.
                                this.AddRuntimeArrayFields(jsonToken.Value<JArray>(), field, dataModel);
                            }
                            else if (field.ObjectFields.Count > 0)
                            {
                                this.GetArrayFieldsWithinObject(field, (JArray)jsonToken, dataModel, complexFieldReference);
                            }
                        }
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(json))
                {
                    // Only Fields are cleared; ModelIdentity and ModelObjectType stay, so the
                    // object can still be serialized and later reinitialized.
                    dataObject.Fields.Clear();
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError, null, string.Empty);
                }
            }
        }

        /// <summary>
        /// Converts to json.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        /// <param name="isLoop">Indicates a loop call.</param>
        /// <returns>
        /// Returns json string.
        /// </returns>
        public string ConvertToJson(DataObject dataObject, bool isLoop = false)
        {
            ArgumentValidator.ValidateForNotNull("dataObject", dataObject);

            // json stays empty when there is nothing to write, so callers receive an empty string
            // rather than "{}".
            string json = string.Empty;

            using (JTokenWriter jsonWriter = new JTokenWriter())
            {
                DataObjectFieldCollection fields = new DataObjectFieldCollection();

                // A typed object renders only the selected field. Object sub fields, if it has
                // any, become the top-level keys. Otherwise, for a list with rows, a stripped copy
                // carrying identity, type, rows and null flag is wrapped so the output is
                // {"ListName":[...]}. A selected field with neither, or no such field, yields an
                // empty string.
                if (!string.IsNullOrEmpty(dataObject.ModelObjectType))
                {
                    var complexFields = this.GetObjectFieldById(dataObject.Fields, dataObject.ModelObjectType);
                    if (complexFields != null && complexFields.ObjectFields != null && complexFields.ObjectFields.Count > 0)
                    {
                        fields = complexFields.ObjectFields;
                    }
                    else if (complexFields != null && complexFields.ArrayFields != null && complexFields.ArrayFields.Count > 0)
                    {
                        DataObjectField field = new DataObjectField();
                        field.Type = complexFields.Type;
                        field.ArrayFields = complexFields.ArrayFields;
                        field.Identity = complexFields.Identity;
                        field.IsDefaultValueNull = complexFields.IsDefaultValueNull;
                        fields.Add(field);
                    }
                }
                else if (dataObject.Fields.Count > 0)
                {
                    fields = dataObject.Fields;
                }

                if (fields.Count > 0)
                {
                    // Typed objects pass false for unnamed children, so the result is always an
                    // object. Untyped ones pass true, which writes only a bare value when the
                    // first field is unnamed and isLoop is false.
                    if (!string.IsNullOrEmpty(dataObject.ModelObjectType))
                    {
                        this.BuildJsonForObjectFields(jsonWriter, fields, false, isLoop);
                    }
                    else
                    {
                        this.BuildJsonForObjectFields(jsonWriter, fields, true, isLoop);
                    }

                    // HasValues is false for a bare value and for an object with no properties, so
                    // both cases return an empty string; otherwise the token is the object written
                    // above.
                    if (jsonWriter.Token.HasValues)
                    {
                        // Formatting.None gives compact single-line JSON, unlike the indented
                        // ToString() used in GetFieldValue.
                        json = ((JObject)jsonWriter.Token).ToString(Newtonsoft.Json.Formatting.None);
                    }
                }
            }

            return json;
        }

        /// <summary>
        /// Update the DataObject field value.
        /// </summary>
        /// <param name="fieldReference">The field reference.</param>
        /// <param name="value">The field value.</param>
        /// <param name="dataObject">The data object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "updating the input parameter dataobject")]
        public void UpdateFieldValue(string fieldReference, object value, ref DataObject dataObject)
        {
            // With no form models the model is always fetched from the service. A null value then
            // clears a Text, Number or Date field whatever its IsDefaultValueNull flag, and list
            // updates fill missing columns with model defaults.
            this.UpdateFieldValue(fieldReference, value, ref dataObject, null);
        }

        /// <summary>
        /// Update the <see cref="DataObject" /> field value.
        /// </summary>
        /// <param name="fieldReference">The field reference.</param>
        /// <param name="value">The field value.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="formDataModels">The form data models.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "updating the input parameter dataobject")]
        public void UpdateFieldValue(string fieldReference, object value, ref DataObject dataObject, DataModelCollection formDataModels)
        {
            ArgumentValidator.ValidateForNotNull("dataObject", dataObject);

            // The field is located by id through object sub fields, not inside list rows. The
            // missing-field check comes only after the model has been resolved.
            DataObjectField currentField = this.GetObjectFieldById(dataObject.Fields, fieldReference);

            DataModel dataModel = null;
            // Form models are matched by Id only; when none matches, the service is asked.
            if (formDataModels == null)
            {
                dataModel = this.GetDataModel(dataObject.ModelIdentity);
            }
            else
            {
                var modelID = dataObject.ModelIdentity.Id;
                dataModel = formDataModels.Find(dm => dm.Identity.Id == modelID);
                if (dataModel == null)
                {
                    dataModel = this.GetDataModel(dataObject.ModelIdentity);
                }
            }

            if (currentField == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectModelIdMismatch);
            }

            // A null value is written only to Text, Number and Date fields, and with form models
            // the field must also be flagged IsDefaultValueNull. In every other case a null value
            // changes nothing, because no later branch handles null.
            if (value == null)
            {
                if (formDataModels != null)
                {
                    if (currentField.IsDefaultValueNull && this.IsNullableField(currentField.Type))
                    {
                        currentField.Value = null;
                        return;
                    }
                }
                else
                {
                    if (this.IsNullableField(currentField.Type))
                    {
                        currentField.Value = null;
                        return;
                    }
                }
            }
            else if (JsonConverter.IsJsonFormat(value.ToString()))
            {
                if (currentField != null)
                {
                    JToken jsonToken = null;
                    try
                    {
                        jsonToken = JsonConverter.ConvertFromJson<JToken>(value.ToString());
                    }
                    catch (Exception ex)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError, ex);
                    }

                    if (jsonToken is JArray)
                    {
                        JArray jArray = jsonToken.Value<JArray>();
                        // AddRuntimeArrayFields always replaces the rows. It returns false when
                        // the array is empty or the field's model entry has no sub fields, and
                        // only then does a simple-typed field receive the raw JSON text converted
                        // to its type. Example: a Text field given "[1,2]" ends up holding that
                        // text.
                        if (!this.AddRuntimeArrayFields(jArray, currentField, dataModel))
                        {
                            if (currentField.Type.IsSimpleDataModelFieldType())
                            {
                                currentField.Value = this.ConvertDataModelFieldValue(value, currentField.Type, currentField.Identity.Name);
                            }
                        }
                    }
                    else if (jsonToken is JObject)
                    {
                        JObject jsonObject = jsonToken.Value<JObject>();
                        // canAddField is true and the whole token is passed as a fallback. So for
                        // an Object field whose name is not a key in the JSON, the JSON itself is
                        // taken as its content, and {"Street":"A"} can be given straight to an
                        // Address field.
                        this.UpdateValueFromJson(jsonObject, currentField, dataModel, true, jsonToken);
                    }
                }
            }
            else
            {
                // Jagged or 2D arrays fill a list field through UpdateListField; missing columns
                // take model defaults only when no form models were passed.
                if (this.IsComplexVariableValue(value))
                {
                    this.UpdateListField(fieldReference, value, currentField, dataModel, formDataModels == null);
                    return;
                }

                // Other non-JSON values are converted to the field's simple type; conversion
                // failures become user exceptions naming the field.
                if (currentField.Type.IsSimpleDataModelFieldType())
                {
                    currentField.Value = this.ConvertDataModelFieldValue(value, currentField.Type, currentField.Identity.Name);
                    return;
                }

                // A plain value aimed at an object with sub fields is rejected; aimed at a list or
                // an object without sub fields it is ignored.
                if (currentField.ObjectFields.Count > 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError);
                }
            }
        }

        /// <summary>
        /// Gets the field value from data object.
        /// </summary>
        /// <param name="fieldReference">The field reference.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="dataObjectField">The data object field.</param>
        /// <returns>Returns the mapped data object value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "dataObjectField will be populated with display name, values and other attributes which can be used in the calling method")]
        public object GetFieldValue(string fieldReference, DataObject dataObject, ref DataObjectField dataObjectField)
        {
            ArgumentValidator.ValidateForNotNull("dataObject", dataObject);
            // fieldReference must be non-null, though it is only searched when no field is passed
            // in.
            ArgumentValidator.ValidateForNotNull("fieldReference", fieldReference);

            // A field passed in is used as is and fieldReference is not searched. Otherwise the
            // lookup result is written back through the ref, so the caller can read the field's
            // type and display name.
            if (dataObjectField == null)
            {
                dataObjectField = this.GetObjectFieldById(dataObject.Fields, fieldReference);
            }

            if (dataObjectField != null)
            {
                // Simple-typed fields return their stored Value object unchanged, without any
                // conversion to text.
                if (dataObjectField.Type.IsSimpleDataModelFieldType())
                {
                    return dataObjectField.Value;
                }

                string arrayFieldValue = string.Empty;
                // An Object with sub fields returns them as indented JSON text, since
                // JObject.ToString() without arguments indents; an Object without sub fields
                // returns the empty string.
                if (dataObjectField.Type == DataModelFieldType.Object)
                {
                    if (dataObjectField.ObjectFields.Count > 0)
                    {
                        using (JTokenWriter jsonWriter = new JTokenWriter())
                        {
                            this.BuildJsonForObjectFields(jsonWriter, dataObjectField.ObjectFields, true, false);
                            return ((JObject)jsonWriter.Token).ToString();
                        }
                    }
                }
                else if (dataObjectField.Type == DataModelFieldType.ObjectArray)
                {
                    // When the tenant treats lists as complex, a 2D array is returned. With
                    // headers, row 0 holds listId_fieldId headers and objects are flattened into
                    // columns. Without headers, column 0 of each row holds the row as JSON and the
                    // 2D array is turned into a jagged array.
                    if (TenantWorkerSettings.TreatDataObjectListAsComplex)
                    {
                        if (TenantWorkerSettings.AddHeaderToDataObjectListField)
                        {
                            return this.ProcessValueAsComplex(dataObjectField, dataObject);
                        }
                        else
                        {
                            return VariableConverter.Convert2DArrayToJaggedArrayNoFlipped<object>(this.ProcessValueAsComplex(dataObjectField, dataObject));
                        }
                    }

                    // Otherwise the rows are written as a JSON array and returned as indented
                    // text; a list without rows gives "[]".
                    using (JTokenWriter jsonWriter = new JTokenWriter())
                    {
                        this.BuildJsonArray(jsonWriter, dataObjectField.ArrayFields);
                        arrayFieldValue = ((JArray)jsonWriter.Token).ToString();
                    }

                    return arrayFieldValue;
                }

                // Any remaining case, including an Object with no sub fields, returns the empty
                // string.
                return arrayFieldValue;
            }
            else
            {
                // Reached only after a search that found nothing; the error names the reference
                // that was searched.
                throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectFieldNameNotFound, null, fieldReference);
            }
        }

        /// <summary>
        /// Converts the variable value to json.
        /// </summary>
        /// <param name="variableValue">The variable value.</param>
        /// <returns>Returns DataObject json.</returns>
        public string ConvertVariableValueToJson(string variableValue)
        {
            // Only JSON text is converted: it is read as a stored DataObject and re-rendered as
            // plain field JSON, so a stored object with a Name field of "A" becomes {"Name":"A"}.
            // Any other text is returned unchanged.
            if (JsonConverter.IsJsonFormat(variableValue))
            {
                DataObject dataObject = this.DeserializeDataObject(variableValue);
                variableValue = this.ConvertToJson(dataObject);
            }

            return variableValue;
        }

        /// <summary>
        /// Convert DataObject variables value to JSON.
        /// </summary>
        /// <param name="variableCollection">The variable list.</param>
        public void ConvertVariableValuesToJson(VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            // Only DataObject-typed variables are touched, and their values are rewritten in
            // place; a null value is skipped and any other value is converted through ToString
            // first.
            var foundVariables = variableCollection.FindAll(x => x.VariableType == VariableType.DataObject);
            foreach (var variable in foundVariables)
            {
                if (variable.Value != null)
                {
                    variable.Value = this.ConvertVariableValueToJson(variable.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Find the DataObject field by the unique identifier, and return the data object field. This method searches recursively.
        /// </summary>
        /// <param name="fields">The fields to traverse.</param>
        /// <param name="id">The unique id.</param>
        /// <returns>Returns DataObjectField.</returns>
        public DataObjectField GetObjectFieldById(DataObjectFieldCollection fields, string id)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            DataObjectField dataObjectField = null;

            // The search is depth-first: each field is compared before its object sub fields, and
            // the first match in collection order wins. List rows are not searched, so a field
            // that exists only inside rows is not found and null is returned.
            foreach (DataObjectField field in fields)
            {
                if (dataObjectField == null)
                {
                    if (field.Identity.Id == id)
                    {
                        dataObjectField = field;
                    }
                    else if (field.ObjectFields != null && field.ObjectFields.Count > 0)
                    {
                        dataObjectField = this.GetObjectFieldById(field.ObjectFields, id);
                    }

                    if (dataObjectField != null)
                    {
                        break;
                    }
                }
            }

            return dataObjectField;
        }

        /// <summary>
        /// Gets the object field by name.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="name">The name.</param>
        /// <returns>The <see cref="DataObjectField"/>.</returns>
        public DataObjectField GetObjectFieldByName(DataObjectFieldCollection fields, string name)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            DataObjectField dataObjectField = null;

            // Same order as GetObjectFieldById but by Name with ordinal, case-sensitive equality,
            // so "city" does not find "City". The first field with that name anywhere in the
            // object tree wins.
            foreach (DataObjectField field in fields)
            {
                if (dataObjectField == null)
                {
                    if (field.Identity.Name == name)
                    {
                        dataObjectField = field;
                    }
                    else if (field.ObjectFields != null && field.ObjectFields.Count > 0)
                    {
                        dataObjectField = this.GetObjectFieldByName(field.ObjectFields, name);
                    }

                    if (dataObjectField != null)
                    {
                        break;
                    }
                }
            }

            return dataObjectField;
        }

        /// <summary>
        /// Get the DataObject field name.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="id">The unique id.</param>
        /// <param name="dataObjectField">The DataObject field.</param>
        /// <param name="isObjectField">if set to <c>true</c> [is object field].</param>
        /// <returns>The DataObject field.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required as agreed with Arch team")]
        public DataObjectField GetDisplayName(DataObjectFieldCollection fields, string id, DataObjectField dataObjectField, bool isObjectField = false)
        {
            // Copies display name, id and type from the first field with the given id into the
            // caller's dataObjectField and returns it. Before descending into a field's sub
            // fields, that parent's display name is written, and a match below overwrites it.
            ArgumentValidator.ValidateForNotNull("fields", fields);
            ArgumentValidator.ValidateForNotNull("dataObjectField", dataObjectField);

            foreach (DataObjectField field in fields)
            {
                if (field.Identity.Id == id)
                {
                    dataObjectField.Identity.DisplayName = field.Identity.DisplayName;
                    dataObjectField.Identity.Id = field.Identity.Id;
                    dataObjectField.Type = field.Type;
                    break;
                }
                else if (field.ObjectFields != null && field.ObjectFields.Count > 0)
                {
                    dataObjectField.Identity.DisplayName = field.Identity.DisplayName;
                    this.GetDisplayName(field.ObjectFields, id, dataObjectField, isObjectField);
                }
            }

            return dataObjectField;
        }

        /// <summary>
        /// Processes the data object variable for synchronize job.
        /// </summary>
        /// <param name="variableIdentity">The variable identity.</param>
        /// <param name="variable">The variable.</param>
        /// <returns><see cref="Variable"/></returns>
        public Variable ProcessDataObjectVariableForSyncJob(VariableIdentity variableIdentity, Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateForNotNull("variable", variable);

            // Cloning the original to create a new variable.
            // This is done so that the original variable Id should not
            // get changed as it affects the functionality related to MappedVariableId.
            // Ex. while clearing the GUID only the new Id gets updated and not the original one.
            var returnVariable = new Variable();
            returnVariable.Clone(variable);

            // The identity's id may be a combined id; ProcessPotentialField splits it using the
            // variable's base type and leaves the field part in dataObjectFieldId.
            string dataObjectVariableId = variableIdentity.Id;
            string dataObjectFieldId = string.Empty;

            ProcessPotentialField(ref dataObjectVariableId, ref dataObjectFieldId, variable.BaseVariableType);

            // With a field part, the clone stands for just that field. Its Id is the full combined
            // id, its value comes from GetFieldValue, and its VariableType is derived from the
            // field's type.
            if (!string.IsNullOrEmpty(dataObjectFieldId))
            {
                returnVariable.Identity.Id = variableIdentity.Id;
                var dataObject = this.DeserializeDataObject(variable.Value.ToString());
                // The field is looked up first and passed by ref so GetFieldValue skips its own
                // search. If it was not found, GetFieldValue searches again, finds nothing and
                // throws DataObjectFieldNameNotFound.
                var dataObjectField = this.GetObjectFieldById(dataObject.Fields, dataObjectFieldId);
                returnVariable.Value = this.GetFieldValue(dataObjectFieldId, dataObject, ref dataObjectField);

                if (dataObjectField.Type == DataModelFieldType.Object)
                {
                    // Setting this flag to handle the Clear(GUID) scenario for a DataObject field where Type = Object
                    returnVariable.IsDataObjectFieldOfTypeObject = true;
                }

                // The clone's VariableType is mapped from the field's type by VariableConverter,
                // so the clone is typed after the field rather than after the parent variable.
                returnVariable.VariableType = VariableConverter.GetVariableTypeFromDataObjectFieldType(dataObjectField.Type);
                variable = returnVariable;
            }
            else
            {
                // Without a field part the clone keeps the whole object, re-rendered as plain
                // field JSON; the variable's value must be non-null since ToString is called on
                // it.
                returnVariable.Value = this.ConvertVariableValueToJson(variable.Value.ToString());
                variable = returnVariable;
            }

            return variable;
        }

        /// <summary>
        /// Determines if the variable ID passed is a potential field or not For the variable to be a field name it must be longer than 32 chars. Id's are 32 chars.
        /// If we find that the id is potential we split it apart and find the part that is the field name.
        /// </summary>
        /// <param name="varID">The ID of the Variable or Set Variable potential field.</param>
        /// <param name="fieldID">The Name of the Variable or Set Variable field.</param>
        /// <param name="baseVariableType">Basevaraible Type</param>
        /// <returns><c>true</c> if [is potential field] [the specified varid]; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "ok")]
        public static bool ProcessPotentialField(ref string varID, ref string fieldID, VariableType baseVariableType)
        {
            // Always passes true as the last argument to Variable.ProcessPotentialFieldId, and
            // both strings are rewritten by reference.
            return Variable.ProcessPotentialFieldId(ref varID, ref fieldID, baseVariableType, true);
        }

        /// <summary>
        /// Gets the json DataObject expression source variable value.
        /// </summary>
        /// <param name="jsonVarValue">The jsonVarValue</param>
        /// <param name="sourceVar">The source DataObject source variable value.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <returns>Returns updated variable value.</returns>
        public object GetJsonExpressionSourceVariableValue(JsonExpressionVariableValue jsonVarValue, object sourceVar, object variableValue)
        {
            ArgumentValidator.ValidateForNotNull("jsonVarValue", jsonVarValue);
            ArgumentValidator.ValidateForNotNull("sourceVar", sourceVar);

            object updatedVariableValue = new object();
            if (sourceVar != null)
            {
                DataObject dataObject = this.DeserializeDataObject(sourceVar.ToString());
                // The expression is split on dots and only its last segment is used as a field
                // name. So "Order.Customer.Name" updates the first field named Name anywhere in
                // the object, not necessarily one under Customer. Without dots the whole text is
                // that single segment.
                var fieldReferenceSplit = jsonVarValue.JsonExpression.ExpressionText.Split('.');
                DataObjectField dField = null;

                if (fieldReferenceSplit != null && fieldReferenceSplit.Length != 0)
                {
                    dField = this.GetObjectFieldByName(dataObject.Fields, fieldReferenceSplit[fieldReferenceSplit.Length - 1]);
                }
                else
                {
                    dField = this.GetObjectFieldByName(dataObject.Fields, jsonVarValue.JsonExpression.ExpressionText);
                }

                // The value is stored exactly as given, with no type conversion; when no field has
                // the name, the object is serialized back unchanged.
                if (dField != null)
                {
                    dField.Value = variableValue;
                }

                updatedVariableValue = this.SerializeDataObject(dataObject);
            }

            return updatedVariableValue;
        }

        /// <summary>
        /// Find the DataModel field by the unique identifier, and return the data model field. This method searches recursively.
        /// </summary>
        /// <param name="fields">The fields to traverse.</param>
        /// <param name="id">The unique id.</param>
        /// <returns>Returns DataObjectField DataModelField.</returns>
        public DataModelField GetModelFieldById(DataModelFieldCollection fields, string id)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            DataModelField dataModelField = null;

            // Same depth-first, first-match search as GetObjectFieldById, over model SubFields;
            // every field's SubFields must be non-null because its Count is read.
            foreach (DataModelField field in fields)
            {
                if (dataModelField == null)
                {
                    if (field.Identity.Id == id)
                    {
                        dataModelField = field;
                    }
                    else if (field.SubFields.Count > 0)
                    {
                        dataModelField = this.GetModelFieldById(field.SubFields, id);
                    }

                    if (dataModelField != null)
                    {
                        break;
                    }
                }
            }

            return dataModelField;
        }

        /// <summary>
        /// Gets the mapped data object variable.
        /// </summary>
        /// <param name="jobVariables">The job variables.</param>
        /// <param name="variableMapping">The variable mapping.</param>
        /// <returns>Returns data object variable.</returns>
        public static Variable GetMappedDataObjectVariable(VariableCollection jobVariables, VariableMapping variableMapping)
        {
            ArgumentValidator.ValidateForNotNull("jobVariables", jobVariables);
            ArgumentValidator.ValidateForNotNull("variableMapping", variableMapping);

            // Job variables are scanned in order; the first match is returned, or null when none
            // matches.
            foreach (Variable var in jobVariables)
            {
                if (var.VariableType == VariableType.DataObject)
                {
                    string dataObjectVariableId = string.Empty;
                    // The source id is reset for each variable because the ref call below
                    // overwrites it with its variable part, which is then compared to this
                    // variable's Id; the split follows each variable's own base type.
                    string dataObjectFieldVarID = variableMapping.SourceVariable.Identity.Id;
                    if (ProcessPotentialField(ref dataObjectFieldVarID, ref dataObjectVariableId, var.BaseVariableType))
                    {
                        if (dataObjectFieldVarID == var.Identity.Id)
                        {
                            return var;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The RemoveVarIdPrefix method cleans the DataObjectId so that is represents the pure
        /// variable id by removing the GUID that is added because of job context.
        /// </summary>
        /// <param name="variableId">The variable identifier. </param>
        /// <param name="fieldId">The field identifier.  </param>
        /// <returns>Returns touple valure which consists of the non prefixed variable id and field id.</returns>
        public static (string, string) RemoveVarIdPrefix(string variableId, string fieldId = "")
        {
            // Always passes processChildField: true; fieldId defaults to the empty string.
            return Variable.RemoveVarIdPrefix(variableId, fieldId, processChildField: true);
        }

        /// <summary>
        /// Updates list field.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="updateDataListVariableAction">The update data list variable property.</param>
        /// <returns>Updated data list value.</returns>
        public object UpdateDataObjectListVariable(ResourceIdentity resourceIdentity, UpdateDataListVariableAction updateDataListVariableAction)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);

            string updatedDataListValue = string.Empty;
            // The list's model field is fetched from the service on every call, using
            // MappedFieldId inside the model named by DataModelId; an unknown field fails the null
            // check that follows.
            DataModelField field = this.GetFieldFromVariable(updateDataListVariableAction.MappedFieldId, updateDataListVariableAction.DataModelId);
            ArgumentValidator.ValidateForNotNull("field", field);

            // Starts as an empty list, which is what AddRow extends when no current value is
            // supplied.
            DataObjectField dataObjectField = new DataObjectField();
            dataObjectField.Type = DataModelFieldType.ObjectArray;

            // The current value is loaded only when it is a 2D array; other shapes, including
            // jagged arrays, fail the as-cast and the list stays empty. Row 0 holds headers, so an
            // array with 4 rows gives 3 list rows.
            if (updateDataListVariableAction.DataListVariableValue != null)
            {
                object[,] valueArray = updateDataListVariableAction.DataListVariableValue as object[,];
                if (valueArray != null)
                {
                    dataObjectField = this.ConvertObjectArrayToDataListVariableValue(valueArray.GetLength(0), valueArray, field);
                }
            }

            // AddRow appends at the end. Field-mapping mode builds one row from the mappings;
            // top-level mapping builds one row per entry of the JSON in FieldData[0].
            if (updateDataListVariableAction.Action == UpdateDataListVariableActionType.AddRow)
            {
                dataObjectField.ArrayFields.AddRange(this.BuildFieldData(updateDataListVariableAction, field));
            }
            else if (updateDataListVariableAction.Action == UpdateDataListVariableActionType.DeleteRows)
            {
                this.ProcessDeleteRowAction(updateDataListVariableAction, dataObjectField, field);
            }
            else if (updateDataListVariableAction.Action == UpdateDataListVariableActionType.UpdateFieldValues)
            {
                // RowIndex is 1-based and -1 selects rows by search criteria. With 3 rows,
                // RowIndex 3 updates ArrayFields[2], while 0 or 4 throws DataListInvalidRowNumber.
                if (updateDataListVariableAction.RowIndex != -1)
                {
                    if (updateDataListVariableAction.RowIndex != 0 && dataObjectField.ArrayFields.Count >= updateDataListVariableAction.RowIndex)
                    {
                        // A single-entry dictionary keyed by the zero-based index lets the
                        // addressed row go through the same UpdateFieldValueForSearch path as
                        // searched rows.
                        Dictionary<int, DataObjectArrayField> keyValues = new Dictionary<int, DataObjectArrayField>();
                        keyValues.Add(updateDataListVariableAction.RowIndex - 1, dataObjectField.ArrayFields[updateDataListVariableAction.RowIndex - 1]);

                        if (updateDataListVariableAction.IsTopLevelMapping)
                        {
                            // With top-level mapping, FieldData[0].Value holds a JSON object or
                            // array. Each entry is applied to the row in turn, so a later entry
                            // overwrites an earlier one for the same key.
                            List<Dictionary<string, object>> jsonValues = this.GetKeyValuePairsFromJson(updateDataListVariableAction.FieldData[0].Value.ToString());
                            foreach (var data in jsonValues)
                            {
                                this.UpdateFieldValueForSearch(keyValues, null, dataObjectField, data, field);
                            }
                        }
                        else
                        {
                            this.UpdateFieldValueForSearch(keyValues, updateDataListVariableAction.FieldData, dataObjectField, null, field);
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataListInvalidRowNumber);
                    }
                }
                else
                {
                    // Rows matching every criterion, or all rows when there are none, are updated
                    // together with the same values.
                    Dictionary<int, DataObjectArrayField> keyValues = this.GetMatchingFieldsBySearchCriteria(updateDataListVariableAction, dataObjectField, field);

                    if (updateDataListVariableAction.IsTopLevelMapping)
                    {
                        List<Dictionary<string, object>> jsonValues = this.GetKeyValuePairsFromJson(updateDataListVariableAction.FieldData[0].Value.ToString());
                        foreach (var data in jsonValues)
                        {
                            this.UpdateFieldValueForSearch(keyValues, null, dataObjectField, data, field);
                        }
                    }
                    else
                    {
                        this.UpdateFieldValueForSearch(keyValues, updateDataListVariableAction.FieldData, dataObjectField, null, field);
                    }
                }
            }

            // The result wraps the list as the only field of a new DataObject whose model identity
            // is not set here, so ConvertToJson renders it as {"ListName":[rows]}.
            DataObject dataObject = new DataObject();
            // Identity and type are set again because the field built from the array carries
            // neither.
            dataObjectField.Identity = field.Identity;
            dataObjectField.Type = DataModelFieldType.ObjectArray;
            dataObject.Fields.Add(dataObjectField);

            try
            {
                // Any failure while rendering is reported as DataObjectJsonFormatError, without
                // the original exception.
                updatedDataListValue = this.ConvertToJson(dataObject);
            }
            catch
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError, null, string.Empty);
            }

            return updatedDataListValue;
        }

        /// <summary>
        /// Gets the data Objectlist variable row.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="updateDataListVariableAction">The update data list variable action.</param>
        /// <returns>List of DataListFieldMapping.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This method anyway has to be refactored later")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This method anyway has to be refactored later")]
        public DataListVariableActionOutput GetDataObjectListVariableRows(ResourceIdentity resourceIdentity, UpdateDataListVariableAction updateDataListVariableAction)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);

            DataListVariableActionOutput dataListVariableActionOutput = new DataListVariableActionOutput();
            // VariableMappings starts empty and, together with RowCount, decides at the end
            // whether default values are returned.
            dataListVariableActionOutput.VariableMappings = new DataListFieldMappingCollection();
            DataModelField field = this.GetFieldFromVariable(updateDataListVariableAction.MappedFieldId, updateDataListVariableAction.DataModelId);
            ArgumentValidator.ValidateForNotNull("field", field);

            DataObjectField dataObjectField = new DataObjectField();
            dataObjectField.Type = DataModelFieldType.ObjectArray;

            if (updateDataListVariableAction.DataListVariableValue != null)
            {
                // A direct cast is used here, so a current value that is not a 2D array throws
                // InvalidCastException.
                var valueArray = (object[,])updateDataListVariableAction.DataListVariableValue;
                if (!valueArray.Equals(null))
                {
                    // Row 0 of the array holds headers and is skipped, as in
                    // UpdateDataObjectListVariable.
                    dataObjectField = this.ConvertObjectArrayToDataListVariableValue(valueArray.GetLength(0), valueArray, field);

                    if (updateDataListVariableAction.RowIndex != -1)
                    {
                        // RowIndex is 1-based and the check is equivalent to Count >= RowIndex.
                        // With 5 rows, RowIndex 5 reads ArrayFields[4], while 6 or 0 throws
                        // DataListInvalidRowNumberToGetData.
                        if (updateDataListVariableAction.RowIndex != 0 && dataObjectField.ArrayFields.Count > updateDataListVariableAction.RowIndex - 1)
                        {
                            DataObjectArrayField currentField = dataObjectField.ArrayFields[updateDataListVariableAction.RowIndex - 1];
                            this.SingleRowReturnVariable(dataObjectField, field, updateDataListVariableAction, dataListVariableActionOutput, currentField);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.DataListInvalidRowNumberToGetData);
                        }
                    }
                    else
                    {
                        Dictionary<int, DataObjectArrayField> keyValues = this.GetMatchingFieldsBySearchCriteria(updateDataListVariableAction, dataObjectField, field);

                        // ReturnFirstFound returns only the first entry of the match dictionary,
                        // which was filled in ascending row order, and sets RowCount to 1, or to 0
                        // when nothing matched.
                        if (updateDataListVariableAction.ReturnFirstFound)
                        {
                            if (keyValues.Count() != 0)
                            {
                                DataObjectArrayField currentField = keyValues.First().Value;
                                this.SingleRowReturnVariable(dataObjectField, field, updateDataListVariableAction, dataListVariableActionOutput, currentField);
                                dataListVariableActionOutput.RowCount = 1;
                            }
                            else
                            {
                                dataListVariableActionOutput.RowCount = 0;
                            }
                        }
                        else
                        {
                            // For all matches, a new object is built in the shape of the return
                            // variable's model and filled with one row per match.
                            DataModel dataModelForReturnVariable = new DataModel();

                            DataObject dataObjectReturnVariableTemp = new DataObject();
                            string mappedDataObjectModelId = updateDataListVariableAction.MappedDataObjectModelId;
                            string mappedDataObjectModelFieldId = string.Empty;

                            // MappedDataObjectModelId may combine a model id and a field id with
                            // an underscore. Only the first two parts are used, so "M1_F7" selects
                            // field F7 of model M1.
                            if (updateDataListVariableAction.MappedDataObjectModelId.Contains("_"))
                            {
                                string[] split = updateDataListVariableAction.MappedDataObjectModelId.Split('_');
                                mappedDataObjectModelId = split[0];
                                mappedDataObjectModelFieldId = split[1];
                            }

                            // The return model is fetched through a new channel, and the factory
                            // is disposed once the call returns.
                            using (var dataModelCoreServiceChannelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
                            {
                                dataModelForReturnVariable = dataModelCoreServiceChannelFactory.CreateChannel().GetDataModel(GlobalSettings.SystemSessionId, new DataModelIdentity { Id = mappedDataObjectModelId });
                            }

                            DataModelFieldCollection selectedModelFields = new DataModelFieldCollection();
                            DataObjectFieldCollection dataObjectFieldReturn = new DataObjectFieldCollection();

                            // With a field part, only that model field, found anywhere in the
                            // model tree, becomes a return field. If it is missing there are no
                            // return fields, but RowCount still reports the matches.
                            if (!string.IsNullOrEmpty(mappedDataObjectModelFieldId))
                            {
                                var modelField = this.GetDataModelField(dataModelForReturnVariable.Data.Fields, mappedDataObjectModelFieldId);
                                if (modelField != null)
                                {
                                    selectedModelFields.Add(modelField);
                                }
                            }
                            else
                            {
                                selectedModelFields.AddRange(dataModelForReturnVariable.Data.Fields);
                            }

                            foreach (var mappedField in selectedModelFields)
                            {
                                // Each selected model field starts as a top-level runtime field
                                // with its default value and no rows.
                                DataObjectField dField = new DataObjectField();
                                dField.Identity = mappedField.Identity;
                                dField.IsUnnamed = mappedField.IsUnnamed;
                                dField.Type = mappedField.Type;
                                dField.Value = mappedField.DefaultValue;
                                dataObjectFieldReturn.Add(dField);
                            }

                            // For match i, AddSubFields appends one row template to each return
                            // field whose model field is found, so returnField.ArrayFields[i] is
                            // the row filled for that match.
                            for (int i = 0; i < keyValues.Count; i++)
                            {
                                DataObjectField updateField = null;
                                string returnFieldID = string.Empty;
                                foreach (var returnField in dataObjectFieldReturn)
                                {
                                    var subFieldCurrent = this.GetDataModelField(dataModelForReturnVariable.Data.Fields, returnField.Identity.Id);

                                    if (subFieldCurrent != null)
                                    {
                                        // addArrayFields is false but allowObjectArrayFields is
                                        // true. Lists nested inside object children therefore get
                                        // template rows, while direct list sub fields stay empty
                                        // with their default value.
                                        this.AddSubFields(subFieldCurrent, returnField, false, updateDataListVariableAction.IsTopLevelMapping, true);
                                    }

                                    // Every sub field of the matched source row is offered to the
                                    // mappings in turn.
                                    foreach (var field1 in keyValues.ElementAt(i).Value.SubFields)
                                    {
                                        if (updateDataListVariableAction.IsTopLevelMapping)
                                        {
                                            // Top-level mapping copies each source field into row
                                            // i by exact name and type.
                                            this.MatchAndUpdateTopLevelFields(returnField.ArrayFields[i], field1, subFieldCurrent);
                                        }
                                        else
                                        {
                                            foreach (var fleldMapping in updateDataListVariableAction.FieldData)
                                            {
                                                updateField = null;
                                                // A mapping matches when FieldName equals
                                                // LISTNAME_FIELDNAME ignoring case, or when
                                                // VariableId ends with listId_fieldId. For list
                                                // Orders and sub field Qty, FieldName "orders_qty"
                                                // matches.
                                                DataListFieldMapping matchedFieldMapping = fleldMapping.FieldName.ToUpperInvariant() == field.Identity.Name.ToUpperInvariant() + "_" + field1.Identity.Name.ToUpperInvariant() || fleldMapping.VariableId.EndsWith(field.Identity.Id + "_" + field1.Identity.Id, StringComparison.OrdinalIgnoreCase) ? fleldMapping : null;
                                                // For an unmatched object source field,
                                                // GetMatchedFieldMapping tries deeper name and id
                                                // chains such as ORDERS_SHIP_CITY.
                                                if (matchedFieldMapping == null && field1.Type == DataModelFieldType.Object && field1.ObjectFields.Count > 0)
                                                {
                                                    string objectField1 = field.Identity.Name.ToUpperInvariant() + "_" + field1.Identity.Name.ToUpperInvariant();
                                                    string objectFieldId1 = field.Identity.Id + "_" + field1.Identity.Id;

                                                    matchedFieldMapping = this.GetMatchedFieldMapping(fleldMapping, field1.ObjectFields, objectField1, objectFieldId1);

                                                    if (matchedFieldMapping != null)
                                                    {
                                                        // The mapping's Value carries the target id. Its
                                                        // field part goes into returnFieldID, which is
                                                        // looked up first in the return field's object
                                                        // fields and then in row i.
                                                        string mappedFieldId = matchedFieldMapping.Value.ToString();
                                                        ProcessPotentialField(ref mappedFieldId, ref returnFieldID, VariableType.DataObject);

                                                        if (updateField == null)
                                                        {
                                                            updateField = this.GetDataObjectFieldById(returnField.ObjectFields, returnFieldID);
                                                            if (updateField == null)
                                                            {
                                                                updateField = this.GetDataObjectFieldById(returnField.ArrayFields[i].SubFields, returnFieldID);
                                                            }

                                                            if (updateField != null)
                                                            {
                                                                string fieldId1 = matchedFieldMapping.VariableId.ToString();
                                                                string objectFieldId = string.Empty;
                                                                // The field part of the mapping's own VariableId
                                                                // names the source field to read inside the nested
                                                                // object.
                                                                ProcessPotentialField(ref fieldId1, ref objectFieldId, VariableType.DataObject);

                                                                if (updateField.Type == DataModelFieldType.ObjectArray)
                                                                {
                                                                    // A list target takes the source rows, projected
                                                                    // onto the target's first row as a column template,
                                                                    // and only when the target already has a row.
                                                                    DataObjectArrayFieldCollection arrayFields = this.GetArrayFieldsFromSource(field1.ObjectFields, objectFieldId);

                                                                    if (updateField.ArrayFields.Count > 0)
                                                                    {
                                                                        this.UpdateSourceArrayToTargetArrayField(updateField, arrayFields);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // An object target receives the source's nested
                                                                    // object and list children by name and type;
                                                                    // continue moves to the next mapping and skips the
                                                                    // scalar copy below.
                                                                    if (updateField.Type == DataModelFieldType.Object)
                                                                    {
                                                                        foreach (DataObjectField objectField in field1.ObjectFields)
                                                                        {
                                                                            if (objectField.Type == DataModelFieldType.Object || objectField.Type == DataModelFieldType.ObjectArray)
                                                                            {
                                                                                this.MatchAndUpdateTopLevelChildFields(updateField, objectField, subFieldCurrent);
                                                                            }
                                                                        }

                                                                        continue;
                                                                    }

                                                                    // A scalar target gets the source value as a string,
                                                                    // searched recursively through object children, or
                                                                    // null when it is not found or is null.
                                                                    updateField.Value = this.GetValueFromSource(field1.ObjectFields, objectFieldId);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (matchedFieldMapping != null && matchedFieldMapping.Value != null)
                                                {
                                                    // A direct match reads the target id from the
                                                    // mapping's Value and looks first among the return
                                                    // field's object fields.
                                                    string mappedFieldId = matchedFieldMapping.Value.ToString();
                                                    ProcessPotentialField(ref mappedFieldId, ref returnFieldID, VariableType.DataObject);
                                                    updateField = this.GetDataObjectFieldById(returnField.ObjectFields, returnFieldID);

                                                    if (updateField == null)
                                                    {
                                                        if (updateField == null)
                                                        {
                                                            // Row i is then searched, nested rows and objects
                                                            // included. A found object or list target receives
                                                            // the source's children matched by name and type,
                                                            // and a scalar receives the source value as is.
                                                            updateField = this.GetDataObjectFieldById(returnField.ArrayFields[i].SubFields, returnFieldID);
                                                        }

                                                        if (updateField != null)
                                                        {
                                                            if (updateField.Type == DataModelFieldType.Object || updateField.Type == DataModelFieldType.ObjectArray)
                                                            {
                                                                this.MatchAndUpdateTopLevelChildFields(updateField, field1, subFieldCurrent);
                                                            }
                                                            else
                                                            {
                                                                updateField.Value = field1.Value;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // RowCount reports the number of matching rows, whether or not any
                            // mapping copied a value.
                            dataListVariableActionOutput.RowCount = keyValues.Count;

                            dataObjectReturnVariableTemp.Fields.AddRange(dataObjectFieldReturn);
                            // The return fields are rendered as plain field JSON, each as a
                            // property holding its rows.
                            dataListVariableActionOutput.DataListVariableValue = this.ConvertToJson(dataObjectReturnVariableTemp);
                        }
                    }
                }
            }

            // When neither a row count nor any mapping was produced, every requested mapping is
            // answered with the default marker. This check also runs after a top-level single-row
            // read, which sets DataListVariableValue but neither RowCount nor mappings.
            if (dataListVariableActionOutput.RowCount == 0 && dataListVariableActionOutput.VariableMappings.Count == 0)
            {
                this.UpdateMappedVariablesWithDefaultValue(updateDataListVariableAction, dataListVariableActionOutput);
            }

            return dataListVariableActionOutput;
        }

        /// <summary>
        /// Gets the fields value.
        /// </summary>
        /// <param name="fieldVariableSummary">The field variable summary.</param>
        /// <param name="variables">The variables.</param>
        /// <param name="searchResults">The search results.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Results should be updated")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "Variables must be updated for caller method. Its an existing logic")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "VariableSearchResultCollection can be optional parameter, when not null then results will be added")]
        public void GetFieldsValue(Dictionary<string, DataObjectFieldVariableSummary> fieldVariableSummary, ref VariableCollection variables, ref VariableSearchResultCollection searchResults)
        {
            ArgumentValidator.ValidateForNotNull("fieldVariableSummary", fieldVariableSummary);
            ArgumentValidator.ValidateForNotNull("variables", variables);

            foreach (var summary in fieldVariableSummary.Keys)
            {
                // Each parent's stored value is parsed once, directly with Newtonsoft's
                // JsonConvert rather than the converter used elsewhere, and is shared by all of
                // its fields; the value must be a string.
                DataObject dataObject = JsonConvert.DeserializeObject<DataObject>((string)fieldVariableSummary[summary].ParentVariableSummary.Value);

                foreach (VariableValue fieldVariableValue in fieldVariableSummary[summary].Fields)
                {
                    string fieldName = string.Empty;
                    string varId = fieldVariableValue.VarId;
                    // Only the field part of the combined VarId is used to look up the field; the
                    // variable itself is matched below by the full combined id.
                    ProcessPotentialField(ref varId, ref fieldName, VariableType.DataObject);

                    // Variables are scanned for the one whose Id equals the full VarId, and only
                    // the first such variable is updated in both branches of the searchResults
                    // check.
                    for (int i = 0; i < variables.Count; i++)
                    {
                        Variable variable = variables[i];
                        if (variable.Identity.Id == fieldVariableValue.VarId)
                        {
                            DataObjectField dataObjectField = null;
                            // A null field makes GetFieldValue search and write the found field
                            // back, so its type and display name are available here; an unknown
                            // field throws DataObjectFieldNameNotFound.
                            variable.Value = this.GetFieldValue(fieldName, dataObject, ref dataObjectField);

                            if (dataObjectField.Type == DataModelFieldType.Object)
                            {
                                variable.IsDataObjectFieldOfTypeObject = true;
                            }

                            variable.VariableType = VariableConverter.GetVariableTypeFromDataObjectFieldType(dataObjectField.Type);
                            variable.Identity.DisplayName = dataObjectField.Identity.DisplayName;

                            // The variable carries the model identity of its parent object.
                            variable.DataModelIdentity = dataObject.ModelIdentity;

                            if (searchResults == null)
                            {
                                break;
                            }
                            else
                            {
                                // With a result collection, the updated variable is added under
                                // its parent summary as a job variable; it is passed by ref, so
                                // the call may replace the local instance.
                                searchResults.AddSearchResult(fieldVariableSummary[summary].ParentVariableSummary, VariableCategory.JobVariable, true, ref variable);
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateMappedVariablesWithDefaultValue(UpdateDataListVariableAction updateDataListVariableAction, DataListVariableActionOutput dataListVariableActionOutput)
        {
            // The output's mappings become the request's own FieldData collection, so overwriting
            // each Value below changes the request's mappings as well.
            dataListVariableActionOutput.VariableMappings = updateDataListVariableAction.FieldData;
            foreach (var item in dataListVariableActionOutput.VariableMappings)
            {
                // Every mapping receives this same fixed marker string in place of a value.
                item.Value = "__SYSTEM_SET_TO_DEFAULT_VALUE__F3BDDA272C3D42A49A995EE161C20607";
            }
        }

        private void MatchAndUpdateTopLevelFields(DataObjectArrayField field, DataObjectField doField, DataModelField dataModelField)
        {
            // The target row's sub field is found by exact Name and Type. Nested types recurse,
            // scalars take the source Value, and a missing match leaves the row unchanged.
            var subField2 = field.SubFields.Find(i => i.Identity.Name == doField.Identity.Name && i.Type == doField.Type);
            if (subField2 != null)
            {
                if (subField2.Type == DataModelFieldType.Object || subField2.Type == DataModelFieldType.ObjectArray)
                {
                    this.MatchAndUpdateTopLevelChildFields(subField2, doField, dataModelField);
                }
                else
                {
                    subField2.Value = doField.Value;
                }
            }
        }

        /// <summary>
        /// Copies nested content from doField into objField by name: object children first, then
        /// list rows.
        /// </summary>
        private void MatchAndUpdateTopLevelChildFields(DataObjectField objField, DataObjectField doField, DataModelField dataModelField)
        {
            // Object children are matched by exact name and type and copied recursively; unmatched
            // children keep their values.
            foreach (var targetObjectField in objField.ObjectFields)
            {
                var objField1 = doField.ObjectFields.Find(i => i.Identity.Name == targetObjectField.Identity.Name && i.Type == targetObjectField.Type);
                if (objField1 != null)
                {
                    if (objField1.Type == DataModelFieldType.Object || objField1.Type == DataModelFieldType.ObjectArray)
                    {
                        this.MatchAndUpdateTopLevelChildFields(targetObjectField, objField1, dataModelField);
                    }
                    else
                    {
                        targetObjectField.Value = objField1.Value;
                    }
                }
            }

            // Then one template row per source row is appended to the target and filled by
            // case-insensitive name. When the target starts with no rows, the row added in pass i
            // is ArrayFields[i].
            for (int i = 0; i < doField.ArrayFields.Count; i++)
            {
                // The target's model entry is looked up among the model field's direct sub fields
                // on each pass; when it is not found, no row is added for that pass.
                var subField = this.GetDataModelField(dataModelField.SubFields, objField.Identity.Id);

                if (subField != null)
                {
                    // With isTopLevelMapping true, lists nested in the new row stay empty, while
                    // object children are still built.
                    this.AddSubFields(subField, objField, true, true, false);
                    foreach (var arrayFieldChildItem in doField.ArrayFields[i].SubFields)
                    {
                        var fieldChild = objField.ArrayFields[i].SubFields.Find(x => x.Identity.Name.ToUpperInvariant() == arrayFieldChildItem.Identity.Name.ToUpperInvariant());

                        if (fieldChild != null)
                        {
                            if (arrayFieldChildItem.Type == DataModelFieldType.Object || arrayFieldChildItem.Type == DataModelFieldType.ObjectArray)
                            {
                                this.MatchAndUpdateTopLevelChildFields(fieldChild, arrayFieldChildItem, dataModelField);
                            }
                            else
                            {
                                fieldChild.Value = arrayFieldChildItem.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends exactly one row template to doField.ArrayFields, with one field per model sub
        /// field. Objects get their children through AddDataObjectSubFields. Nested lists get their
        /// own template row only when addArrayFields is set outside top-level mapping, and every
        /// other field takes the model default.
        /// </summary>
        private void AddSubFields(DataModelField mappedField, DataObjectField doField, bool addArrayFields, bool isTopLevelMapping, bool allowObjectArrayFields)
        {
            DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

            foreach (var subField3 in mappedField.SubFields)
            {
                DataObjectField field = new DataObjectField();
                field.Identity = subField3.Identity;
                field.IsUnnamed = subField3.IsUnnamed;
                field.Type = subField3.Type;

                if (subField3.Type == DataModelFieldType.Object)
                {
                    // allowObjectArrayFields forces list expansion for the children of object
                    // fields even when addArrayFields is false.
                    bool allowArrayFields = allowObjectArrayFields ? allowObjectArrayFields : addArrayFields;

                    this.AddDataObjectSubFields(field, subField3, allowArrayFields, isTopLevelMapping);
                }
                else if (subField3.Type == DataModelFieldType.ObjectArray & addArrayFields && !isTopLevelMapping)
                {
                    DataObjectField complexField = new DataObjectField();
                    complexField.Identity = subField3.Identity;
                    complexField.IsUnnamed = subField3.IsUnnamed;
                    complexField.Type = subField3.Type;

                    // The nested template is built on a temporary field and its single row is
                    // copied over; the recursion passes false for allowObjectArrayFields.
                    this.AddSubFields(subField3, complexField, addArrayFields, isTopLevelMapping, false);
                    field.ArrayFields.AddRange(complexField.ArrayFields);
                }
                else
                {
                    field.Value = subField3.DefaultValue;
                }

                dataObjectArrayField.SubFields.Add(field);
            }

            doField.ArrayFields.Add(dataObjectArrayField);
        }

        /// <summary>
        /// Writes one field without a property name, which yields a standalone object or array for
        /// that field.
        /// </summary>
        private void BuildJsonForObjectField(JTokenWriter writer, DataObjectField currentDataObjectField)
        {
            writer = this.BuildJson(writer, currentDataObjectField, false);
        }

        /// <summary>
        /// Applies new values to each matched row, taken either from field mappings or from a JSON
        /// key/value dictionary, and writes the row back at its zero-based index in the list.
        /// </summary>
        private void UpdateFieldValueForSearch(Dictionary<int, DataObjectArrayField> keyValues, DataListFieldMappingCollection fieldData, DataObjectField dataObjectField, Dictionary<string, object> keyValuePairs, DataModelField mappedField)
        {
            foreach (KeyValuePair<int, DataObjectArrayField> index in keyValues)
            {
                if (fieldData != null)
                {
                    foreach (var mapping in fieldData)
                    {
                        if (!string.IsNullOrEmpty(mapping.VariableId))
                        {
                            // The field id is the text after the last underscore of VariableId, so
                            // "v_list_f9" gives "f9". An id without underscores is used whole,
                            // since LastIndexOf returns -1.
                            string fieldId = mapping.VariableId.Remove(0, mapping.VariableId.LastIndexOf("_", StringComparison.CurrentCulture) + 1);

                            // The id is searched through the row's sub fields and their object
                            // children.
                            var currentField = this.GetObjectFieldById(index.Value.SubFields, fieldId);
                            DataModelField dataModelField = null;
                            // The model field is the list itself when the ids match; otherwise it
                            // is searched recursively among the list's sub fields.
                            if (mappedField.Identity.Id == currentField.Identity.Id)
                            {
                                dataModelField = mappedField;
                            }
                            else
                            {
                                dataModelField = this.GetDataModelField(mappedField.SubFields, currentField.Identity.Id);
                            }

                            // A non-null value goes through SetUpdateFieldData, which parses JSON
                            // for objects and lists and parses dates and numbers strictly; a null
                            // value is stored directly.
                            if (mapping.Value != null)
                            {
                                this.SetUpdateFieldData(currentField, mapping.Value.ToString(), dataModelField);
                            }
                            else
                            {
                                currentField.Value = mapping.Value;
                            }
                        }
                    }

                    // The row is written back at its index, and continue skips the JSON path
                    // below, so the two modes never mix in one call.
                    dataObjectField.ArrayFields[index.Key] = index.Value;
                    continue;
                }

                // JSON mode: each row sub field takes the value of the key with the same name,
                // ignoring case.
                foreach (var subField in index.Value.SubFields)
                {
                    foreach (var pair in keyValuePairs)
                    {
                        if (subField.Identity.Name.ToUpperInvariant() == pair.Key.ToUpperInvariant())
                        {
                            if (subField.Type == DataModelFieldType.ObjectArray || subField.Type == DataModelFieldType.Object)
                            {
                                // A list whose model has an unnamed sub field is a string list and
                                // takes a JSON array of strings.
                                bool isStringArray = false;
                                var currentModelField = this.GetModelFieldById(mappedField.SubFields, subField.Identity.Id);
                                // arrayCount is the number of rows before the update, so indexes
                                // below it edit existing rows and the rest append.
                                int arrayCount = subField.ArrayFields.Count;

                                if (subField.Type == DataModelFieldType.ObjectArray && currentModelField != null)
                                {
                                    if (currentModelField.SubFields.Any(i => i.IsUnnamed))
                                    {
                                        isStringArray = true;
                                    }
                                }

                                // Strings overwrite the first sub field of existing rows in order,
                                // extra strings append rows, and surplus old rows remain. Rows
                                // ["a","b","c"] updated with ["x"] become ["x","b","c"].
                                if (isStringArray && currentModelField != null)
                                {
                                    StringCollection subValues = this.ConvertValueFromJson(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                                    for (int s = 0; s < subValues.Count; s++)
                                    {
                                        if (arrayCount > s)
                                        {
                                            subField.ArrayFields[s].SubFields[0].Value = subValues[s];
                                        }
                                        else
                                        {
                                            DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();
                                            dataObjectArrayField.SubFields.Add(new DataObjectField { IsUnnamed = true, Value = subValues[s], Identity = currentModelField.SubFields[0].Identity });
                                            subField.ArrayFields.Add(dataObjectArrayField);
                                        }
                                    }
                                }
                                else
                                {
                                    // For object lists and objects, JSON entry j edits row j when
                                    // it exists, matching keys to sub fields by exact name. Beyond
                                    // the existing rows a new row is built from the model; for an
                                    // Object-typed field the new fields go into its ObjectFields
                                    // instead.
                                    List<Dictionary<string, object>> objectListItems = this.GetKeyValuePairsFromJson(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));

                                    for (int j = 0; j < objectListItems.Count; j++)
                                    {
                                        var subField2 = new DataObjectArrayField();
                                        foreach (var item in objectListItems.ElementAt(j))
                                        {
                                            if (arrayCount > j)
                                            {
                                                var modelField = currentModelField.SubFields.Find(i => i.Identity.Name == item.Key);
                                                var field = subField.ArrayFields[j].SubFields.Find(i => i.Identity.Name == item.Key);
                                                // Nested objects and lists are rebuilt from the JSON
                                                // value through BuildField; scalars take the raw
                                                // value without conversion.
                                                if (field.Type == DataModelFieldType.Object)
                                                {
                                                    this.BuildObjectField(modelField.SubFields, field, item);
                                                }
                                                else if (field.Type == DataModelFieldType.ObjectArray)
                                                {
                                                    this.BuildObjectArrayField(modelField.SubFields, field, item);
                                                }
                                                else
                                                {
                                                    field.Value = item.Value;
                                                }
                                            }
                                            else
                                            {
                                                var modelField = currentModelField.SubFields.Find(i => i.Identity.Name == item.Key);
                                                // Keys that match no model sub field are skipped.
                                                if (modelField != null)
                                                {
                                                    DataObjectField field = new DataObjectField();

                                                    // The new field takes id, name and type from the
                                                    // model, but no default value or null flags.
                                                    field.Identity.Id = modelField.Identity.Id;
                                                    field.Identity.Name = modelField.Identity.Name;
                                                    field.Type = modelField.Type;

                                                    if (field.Type == DataModelFieldType.Object)
                                                    {
                                                        this.BuildObjectField(modelField.SubFields, field, item);
                                                    }
                                                    else if (field.Type == DataModelFieldType.ObjectArray)
                                                    {
                                                        this.BuildObjectArrayField(modelField.SubFields, field, item);
                                                    }
                                                    else
                                                    {
                                                        field.Value = item.Value;
                                                    }

                                                    if (subField.Type == DataModelFieldType.ObjectArray)
                                                    {
                                                        subField2.SubFields.Add(field);
                                                    }
                                                    else
                                                    {
                                                        subField.ObjectFields.Add(field);
                                                    }
                                                }
                                            }
                                        }

                                        // A new row is appended only beyond the old rows, and only
                                        // when at least one key matched.
                                        if (arrayCount <= j && subField2.SubFields.Count > 0)
                                        {
                                            subField.ArrayFields.Add(subField2);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A scalar row field takes the raw value from the dictionary, with
                                // no type conversion.
                                subField.Value = pair.Value;
                            }
                        }
                    }
                }

                // Each row is stored back at its index after all keys have been applied.
                dataObjectField.ArrayFields[index.Key] = index.Value;
            }
        }

        private void ProcessDeleteRowAction(UpdateDataListVariableAction updateDataListVariableAction, DataObjectField dataObjectField, DataModelField mappedField)
        {
            // RowIndex is 1-based: RowIndex 2 removes ArrayFields[1], while 0 or a value above the
            // row count throws DataListInvalidRowNumberToDelete.
            if (updateDataListVariableAction.RowIndex != -1)
            {
                if (updateDataListVariableAction.RowIndex != 0 && dataObjectField.ArrayFields.Count >= updateDataListVariableAction.RowIndex)
                {
                    dataObjectField.ArrayFields.RemoveAt(updateDataListVariableAction.RowIndex - 1);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataListInvalidRowNumberToDelete);
                }
            }
            else
            {
                // Matched rows are removed by instance rather than by index, so earlier removals
                // do not shift later targets; with no criteria every row matches and the list is
                // emptied.
                var matchingFields = this.GetMatchingFieldsBySearchCriteria(updateDataListVariableAction, dataObjectField, mappedField);
                foreach (var keyValue in matchingFields)
                {
                    dataObjectField.ArrayFields.Remove(keyValue.Value);
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private Dictionary<int, DataObjectArrayField> GetMatchingFieldsBySearchCriteria(UpdateDataListVariableAction updateDataListVariableAction, DataObjectField dataObjectField, DataModelField mappedField)
        {
            // Keys are zero-based row indexes and values are the rows themselves, added in
            // ascending row order.
            Dictionary<int, DataObjectArrayField> keyValues = new Dictionary<int, DataObjectArrayField>();

            if (updateDataListVariableAction.SearchCriteria != null && updateDataListVariableAction.SearchCriteria.Count > 0)
            {
                // Top-level search compares the JSON entries held in the first criterion; other
                // criteria are not read in this mode.
                if (updateDataListVariableAction.IsSearchTopLevelMapping)
                {
                    // Top-level search: the first criterion holds a JSON object or array. A row is
                    // added once when any JSON entry has all its keys matching.
                    for (int i = 0; i < dataObjectField.ArrayFields.Count; i++)
                    {
                        // The first criterion is parsed again for every row; a null value matches
                        // no row.
                        if (updateDataListVariableAction.SearchCriteria != null && updateDataListVariableAction.SearchCriteria[0].Value != null)
                        {
                            var jsonValues = this.GetKeyValuePairsFromJson(updateDataListVariableAction.SearchCriteria[0].Value.ToString());
                            foreach (var pairs in jsonValues)
                            {
                                if (pairs != null)
                                {
                                    // An entry matches a row only when every key names a row sub
                                    // field, ignoring case, and each value matches; the first
                                    // failing key ends that entry.
                                    bool isMatchingField = true;
                                    foreach (var pair in pairs)
                                    {
                                        var subFieldItem = dataObjectField.ArrayFields[i].SubFields.Find(x => x.Identity.Name.ToUpperInvariant() == pair.Key.ToUpperInvariant());

                                        if (subFieldItem != null)
                                        {
                                            // Nested fields, or two non-null scalars, go on to
                                            // typed comparison. One null scalar against a non-null
                                            // value fails, and two nulls match.
                                            if (subFieldItem.Type == DataModelFieldType.Object || subFieldItem.Type == DataModelFieldType.ObjectArray || (subFieldItem.Value != null && pair.Value != null))
                                            {
                                                if (subFieldItem.Type == DataModelFieldType.Object || subFieldItem.Type == DataModelFieldType.ObjectArray)
                                                {
                                                    // For a nested field, a null JSON value leaves the
                                                    // match true, so it matches any content.
                                                    if (pair.Value != null)
                                                    {
                                                        isMatchingField = this.MatchChildFields(pair.Value.ToString(), subFieldItem, mappedField);
                                                    }

                                                    if (isMatchingField)
                                                    {
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // Dates are converted on both sides and compared by
                                                    // calendar day only; when either side converts to
                                                    // null, they match only if both are null.
                                                    if (subFieldItem.Type == DataModelFieldType.Date)
                                                    {
                                                        object field1Value = string.Empty;
                                                        object field2Value = string.Empty;

                                                        field1Value = this.ConvertDataModelFieldValue(subFieldItem.Value, subFieldItem.Type, subFieldItem.Identity.Name);
                                                        field2Value = this.ConvertDataModelFieldValue(pair.Value, subFieldItem.Type, subFieldItem.Identity.Name);

                                                        if (field1Value == null || field2Value == null)
                                                        {
                                                            if (field1Value != field2Value)
                                                            {
                                                                isMatchingField = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            isMatchingField = this.compareDateFieldsBasedOnOperator(Convert.ToDateTime(field2Value, CultureInfo.InvariantCulture), Convert.ToDateTime(field1Value, CultureInfo.InvariantCulture), OperatorType.Equals);
                                                        }

                                                        if (isMatchingField)
                                                        {
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    else if (subFieldItem.Type == DataModelFieldType.Number)
                                                    {
                                                        // Numbers are parsed with the current culture, and a
                                                        // failed parse leaves 0, so an unparsable stored
                                                        // value equals a criterion of 0. Equal numbers skip
                                                        // the text check below.
                                                        double currentFieldValue = 0.0;
                                                        double pairFieldValue = 0.0;

                                                        double.TryParse(subFieldItem.Value.ToString(), out currentFieldValue);
                                                        double.TryParse(pair.Value.ToString(), out pairFieldValue);

                                                        if (currentFieldValue == pairFieldValue)
                                                        {
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            isMatchingField = false;
                                                            break;
                                                        }
                                                    }

                                                    // Other scalars match on case-insensitive text, so
                                                    // "abc" matches "ABC".
                                                    if (subFieldItem.Value.ToString().ToUpperInvariant() != pair.Value.ToString().ToUpperInvariant())
                                                    {
                                                        isMatchingField = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            else if (subFieldItem.Value != null || pair.Value != null)
                                            {
                                                isMatchingField = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            isMatchingField = false;
                                            break;
                                        }
                                    }

                                    if (isMatchingField && !keyValues.ContainsKey(i))
                                    {
                                        // A row that matches several JSON entries in the same
                                        // search is added only once.
                                        keyValues.Add(i, dataObjectField.ArrayFields[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Field-mapping search: every criterion must match, and the first failure
                    // drops the row.
                    for (int i = 0; i < dataObjectField.ArrayFields.Count; i++)
                    {
                        bool isMatchingField = true;

                        foreach (var item in updateDataListVariableAction.SearchCriteria)
                        {
                            // Each criterion is checked against the row's sub fields, starting
                            // from the list's own name and id.
                            isMatchingField = this.FindMatchedSearchCriteriaField(dataObjectField.ArrayFields[i].SubFields, mappedField, item, string.Empty, string.Empty);

                            if (!isMatchingField)
                            {
                                break;
                            }
                        }

                        if (isMatchingField)
                        {
                            keyValues.Add(i, dataObjectField.ArrayFields[i]);
                        }
                    }
                }
            }
            else
            {
                // With no criteria every row is returned.
                for (int i = 0; i < dataObjectField.ArrayFields.Count; i++)
                {
                    keyValues.Add(i, dataObjectField.ArrayFields[i]);
                }
            }

            return keyValues;
        }

        /// <summary>
        /// Tests one criterion against the fields of a row. The result starts true, so a criterion
        /// that names no field in the row leaves the row matching; only the first field the
        /// criterion names is compared.
        /// </summary>
        private bool FindMatchedSearchCriteriaField(DataObjectFieldCollection subFields, DataModelField mappedField, DataListFieldMapping item, string parentName, string parentId)
        {
            bool isMatchingField = true;

            foreach (var subField in subFields)
            {
                string objectFieldName = string.Empty;
                string objectFieldId = string.Empty;

                // Names are built as upper-case paths joined by underscores and ids as id chains,
                // so list Orders, object Ship and field City give the name ORDERS_SHIP_CITY.
                if (string.IsNullOrEmpty(parentName))
                {
                    objectFieldName = mappedField.Identity.Name.ToUpperInvariant() + "_" + subField.Identity.Name.ToUpperInvariant();
                    objectFieldId = mappedField.Identity.Id + "_" + subField.Identity.Id;
                }
                else
                {
                    objectFieldName = parentName + "_" + subField.Identity.Name.ToUpperInvariant();
                    objectFieldId = parentId + "_" + subField.Identity.Id;
                }

                // The criterion names this field when FieldName equals the path ignoring case, or
                // when VariableId ends with the id chain ignoring case.
                if (objectFieldName.ToUpperInvariant() == item.FieldName.ToUpperInvariant() || item.VariableId.EndsWith(objectFieldId, StringComparison.OrdinalIgnoreCase))
                {
                    if (subField.Type == DataModelFieldType.Object || subField.Type == DataModelFieldType.ObjectArray)
                    {
                        // Nested fields with a null on either side use the null rule; otherwise
                        // the criterion JSON is matched against the field's children.
                        if (subField.Value == null || item.Value == null)
                        {
                            isMatchingField = this.compareFieldValueForNullValue(subField.Value, item.Value, item.OperatorType);
                            break;
                        }

                        isMatchingField = this.MatchChildFields(item.Value.ToString(), subField, mappedField);
                        break;
                    }
                    else if (subField.Type == DataModelFieldType.Date)
                    {
                        // Dates are compared by calendar day with the criterion's operator; the
                        // DateTime.Now initial values are overwritten before any comparison.
                        object currentFieldValue = DateTime.Now;
                        object pairFieldValue = DateTime.Now;

                        if (subField.Value == null || item.Value == null)
                        {
                            isMatchingField = this.compareFieldValueForNullValue(subField.Value, item.Value, item.OperatorType);
                        }
                        else
                        {
                            currentFieldValue = this.ConvertDataModelFieldValue(subField.Value.ToString(), DataModelFieldType.Date, subField.Identity.Name);
                            pairFieldValue = this.ConvertDataModelFieldValue(item.Value, DataModelFieldType.Date, item.FieldName);
                            isMatchingField = this.compareDateFieldsBasedOnOperator(Convert.ToDateTime(currentFieldValue, CultureInfo.InvariantCulture), Convert.ToDateTime(pairFieldValue, CultureInfo.InvariantCulture), item.OperatorType);
                        }

                        break;
                    }
                    else if (subField.Type == DataModelFieldType.Number)
                    {
                        // Both numbers must parse under the current culture, otherwise the row
                        // fails; then the operator compares the row value with the criterion
                        // value.
                        double currentFieldValue = 0.0;
                        double pairFieldValue = 0.0;

                        if (subField.Value == null || item.Value == null)
                        {
                            isMatchingField = this.compareFieldValueForNullValue(subField.Value, item.Value, item.OperatorType);
                        }
                        else
                        {
                            bool currentFiledParsed = double.TryParse(subField.Value.ToString(), out currentFieldValue);
                            bool pairFiledParsed = double.TryParse(item.Value.ToString(), out pairFieldValue);

                            if (!currentFiledParsed || !pairFiledParsed)
                            {
                                isMatchingField = false;
                                break;
                            }

                            if (currentFiledParsed && pairFiledParsed)
                            {
                                isMatchingField = this.compareNumericFieldsBasedOnOperator(currentFieldValue, pairFieldValue, item.OperatorType);
                            }
                        }

                        break;
                    }
                    else if (subField.Type == DataModelFieldType.Text)
                    {
                        // Text is upper-cased on both sides before the string operators, so
                        // Equals, IN, Like and NotLike all ignore case.
                        if (subField.Value == null || item.Value == null)
                        {
                            isMatchingField = this.compareFieldValueForNullValue(subField.Value, item.Value, item.OperatorType);
                        }
                        else
                        {
                            isMatchingField = this.compareStringFieldsBasedOnOperator(subField.Value.ToString().ToUpperInvariant(), item.Value.ToString().ToUpperInvariant(), item.OperatorType);
                        }

                        break;
                    }

                    // Other types, such as Boolean, compare as case-insensitive text whatever the
                    // operator. A null on either side is replaced by an empty string, which is
                    // written back into the row field and into the criterion.
                    if (subField.Value == null)
                    {
                        subField.Value = string.Empty;
                    }

                    if (item.Value == null)
                    {
                        item.Value = string.Empty;
                    }

                    if (subField.Value.ToString().ToUpperInvariant() != item.Value.ToString().ToUpperInvariant())
                    {
                        isMatchingField = false;
                    }

                    // Only the first field the criterion names is compared; the loop stops here.
                    break;
                }
                else if (subField.Type == DataModelFieldType.Object && subField.ObjectFields.Count > 0)
                {
                    // An object that the criterion doesn't name directly is searched inside,
                    // carrying its path and id chain down.
                    isMatchingField = this.FindMatchedSearchCriteriaField(subField.ObjectFields, mappedField, item, objectFieldName, objectFieldId);
                }

                if (!isMatchingField)
                {
                    break;
                }
            }

            return isMatchingField;
        }

        /// <summary>
        /// Compares the row's value (left) with the criterion (right) using exact double
        /// comparison, so GreaterThan with row 5 and criterion 3 matches. Operators without a case
        /// here, such as IN or Like, leave the result true.
        /// </summary>
        private bool compareNumericFieldsBasedOnOperator(double currentFieldValue, double pairFieldValue, OperatorType operatorType)
        {
            bool isMatchingField = true;

            switch (operatorType)
            {
                case OperatorType.Equals:
                    if (currentFieldValue != pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.GreaterThan:
                    if (currentFieldValue <= pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.LessThan:
                    if (currentFieldValue >= pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.NotEqualTo:
                    if (currentFieldValue == pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.GreaterThanEqualTo:
                    if (currentFieldValue < pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.LessThanEqualTo:
                    if (currentFieldValue > pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
            }

            return isMatchingField;
        }

        /// <summary>
        /// Compares calendar days only, so 09:00 and 23:00 on the same day are Equal and not
        /// GreaterThan; operators without a case leave the result true.
        /// </summary>
        private bool compareDateFieldsBasedOnOperator(DateTime currentFieldValue, DateTime pairFieldValue, OperatorType operatorType)
        {
            bool isMatchingField = true;

            switch (operatorType)
            {
                case OperatorType.Equals:
                    if (currentFieldValue.Date != pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.GreaterThan:
                    if (currentFieldValue.Date <= pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.LessThan:
                    if (currentFieldValue.Date >= pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.NotEqualTo:
                    if (currentFieldValue.Date == pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.GreaterThanEqualTo:
                    if (currentFieldValue.Date < pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.LessThanEqualTo:
                    if (currentFieldValue.Date > pairFieldValue.Date)
                    {
                        isMatchingField = false;
                    }

                    break;
            }

            return isMatchingField;
        }

        /// <summary>
        /// Only the string operators are handled; GreaterThan, LessThan and the other ordering
        /// operators have no case here and leave the result true.
        /// </summary>
        private bool compareStringFieldsBasedOnOperator(string currentFieldValue, string pairFieldValue, OperatorType operatorType)
        {
            bool isMatchingField = true;

            switch (operatorType)
            {
                case OperatorType.Equals:
                    if (currentFieldValue != pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.NotEqualTo:
                    if (currentFieldValue == pairFieldValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.IN:
                    // IN splits the criterion on commas and matches when any item equals the
                    // value, trimming white space from both; Trim with an empty char array trims
                    // white space. Row "B" matches "A, B ,C".
                    string[] input = pairFieldValue.Split(',');

                    foreach (var item in input)
                    {
                        if (currentFieldValue.TrimEnd(new char[] { }).TrimStart(new char[] { }) != item.TrimEnd(new char[] { }).TrimStart(new char[] { }))
                        {
                            isMatchingField = false;
                        }
                        else
                        {
                            isMatchingField = true;
                            break;
                        }
                    }

                    break;
                case OperatorType.Like:
                    // Like turns the wildcard pattern into a regular expression matched ignoring
                    // case; a pattern Regex rejects becomes an InvalidDataList user exception.
                    pairFieldValue = this.FormatValueForWildCard(pairFieldValue);
                    try
                    {
                        if (!Regex.IsMatch(currentFieldValue, pairFieldValue, RegexOptions.IgnoreCase))
                        {
                            isMatchingField = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList, ex);
                    }

                    break;
                case OperatorType.NotLike:
                    // NotLike matches when the same pattern does not match.
                    pairFieldValue = this.FormatValueForWildCard(pairFieldValue);
                    try
                    {
                        if (Regex.IsMatch(currentFieldValue, pairFieldValue, RegexOptions.IgnoreCase))
                        {
                            isMatchingField = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList, ex);
                    }

                    break;
            }

            return isMatchingField;
        }

        private string FormatValueForWildCard(string pairFieldValue)
        {
            // A new GUID per call makes the placeholders unique, so text already in the value
            // cannot collide with them.
            string guid = BinaryConverter.GenerateGuid();
            // ~*, ~? and ~~ are escapes for literal characters, and they are parked as
            // placeholders before any wildcard conversion.
            if (pairFieldValue.Contains("~*") || pairFieldValue.Contains("~?") || pairFieldValue.Contains("~~"))
            {
                // "~~" is parked first, so an escaped tilde cannot escape a following "*" or
                // "?". A literal "~" is put back only at the end, after all the wildcard
                // replacements have run.
                pairFieldValue = pairFieldValue.Replace("~~", "¿" + guid + "¿");
                // The star and question placeholders use different marker characters, so each is
                // restored to its own literal.
                pairFieldValue = pairFieldValue.Replace("~*", "¶" + guid + "¶");
                pairFieldValue = pairFieldValue.Replace("~?", "µ" + guid + "µ");
            }

            // Backslashes are doubled first, so the backslashes added for dots and parentheses are
            // not doubled again; dots and parentheses become literals.
            pairFieldValue = pairFieldValue.Replace("\\", "\\\\").Replace(".", "\\.").Replace("(", "\\(").Replace(")", "\\)");
            // ? becomes any single character. This runs before * is expanded, because the
            // expansion (.*?) contains a ? that must stay a lazy quantifier.
            pairFieldValue = pairFieldValue.Replace("?", ".");
            // * becomes a lazy any-length group, so "ab*" becomes "ab(.*?)".
            pairFieldValue = pairFieldValue.Replace("*", "(.*?)");
            bool regexPatternSpecialValueFound = false;

            // These characters are not escaped; each one found is itself turned into a lazy
            // any-length group, so "a+b" becomes "a(.*?)b".
            string[] regexPatternSpecialValues = new string[]
            {
                    "+", "$", "£", "€", "^", "{", "}", "[", "]", "<", ">", "|", "%", "#", "&"
            };

            foreach (string value in regexPatternSpecialValues)
            {
                if (pairFieldValue.Contains(value))
                {
                    pairFieldValue = pairFieldValue.Replace(value, "(.*?)");
                    // Finding any of them turns anchoring off further down.
                    regexPatternSpecialValueFound = true;
                }
            }

            // Placeholders are restored: ~~ to a plain tilde, ~* to a literal star and ~? to a
            // literal question mark.
            pairFieldValue = pairFieldValue.Replace("¿" + guid + "¿", "~");
            pairFieldValue = pairFieldValue.Replace("¶" + guid + "¶", "\\*");
            pairFieldValue = pairFieldValue.Replace("µ" + guid + "µ", "\\?");

            // Without special characters the pattern is anchored and must cover the whole value:
            // "AB*" gives "^AB(.*?)$", which matches "ABC" but not "XABC". With any special
            // character it is unanchored and matches anywhere in the value.
            if (!regexPatternSpecialValueFound)
            {
                pairFieldValue = "^" + pairFieldValue + "$";
            }

            return pairFieldValue;
        }

        /// <summary>
        /// Matches criterion JSON against an object or list field's content. For a string list,
        /// every string must be present in some row; object entries are compared key by key with
        /// the fields or rows.
        /// </summary>
        private bool MatchChildFields(string json, DataObjectField currentField, DataModelField modelField)
        {
            bool isMatchingFields = true;
            bool isStringArray = false;
            DataModelField currentModelField = null;

            // A list is a string list when its model entry, looked up among modelField's direct
            // sub fields, has an unnamed sub field.
            if (currentField.Type == DataModelFieldType.ObjectArray)
            {
                currentModelField = modelField.SubFields.Find(i => i.Identity.Id == currentField.Identity.Id);
                if (currentModelField != null)
                {
                    if (currentModelField.SubFields.Any(i => i.IsUnnamed))
                    {
                        isStringArray = true;
                    }
                }
            }

            if (isStringArray && currentModelField != null)
            {
                var stringValues = this.ConvertValueFromJson(json);

                foreach (var item in stringValues)
                {
                    // Order and extra rows don't matter, and the comparison is case-sensitive:
                    // rows ["a","b","c"] match ["c","a"] but not ["d"].
                    if (currentField.ArrayFields.Any(i => i.SubFields.Any(s => s.Value != null && s.Value.ToString() == item)))
                    {
                        continue;
                    }
                    else
                    {
                        isMatchingFields = false;
                    }
                }
            }
            else
            {
                // Entries come from a JSON object as one entry, or from an array as one entry per
                // element.
                List<Dictionary<string, object>> list = this.GetKeyValuePairsFromJson(json);
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        foreach (var keyValuePair in list.ElementAt(i))
                        {
                            if (currentField.Type == DataModelFieldType.ObjectArray)
                            {
                                // Entry i is compared with row i, falling back to row 0 when there
                                // are fewer rows, so the list needs at least one row here.
                                var arrayField = currentField.ArrayFields[0];
                                if (currentField.ArrayFields.Count > i)
                                {
                                    arrayField = currentField.ArrayFields[i];
                                }

                                isMatchingFields = this.MatchChildObjectAndListFields(arrayField.SubFields, keyValuePair, modelField);

                                if (isMatchingFields)
                                {
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else if (currentField.Type == DataModelFieldType.Object)
                            {
                                // Object keys are looked up among the object's children ignoring
                                // case; a missing key fails the match.
                                var subFieldItem = currentField.ObjectFields.Find(x => x.Identity.Name.ToUpperInvariant() == keyValuePair.Key.ToUpperInvariant());
                                if (subFieldItem != null)
                                {
                                    // Nested objects with children and nested lists recurse on the
                                    // value's JSON text.
                                    if (subFieldItem.Type == DataModelFieldType.Object && subFieldItem.ObjectFields.Count > 0)
                                    {
                                        isMatchingFields = this.MatchChildFields(keyValuePair.Value.ToString(), subFieldItem, modelField);
                                    }
                                    else if (subFieldItem.Type == DataModelFieldType.ObjectArray)
                                    {
                                        isMatchingFields = this.MatchChildFields(keyValuePair.Value.ToString(), subFieldItem, modelField);
                                    }
                                    else
                                    {
                                        // Dates match by calendar day; when either side converts
                                        // to null, both must be null.
                                        if (subFieldItem.Type == DataModelFieldType.Date)
                                        {
                                            object field1Value = string.Empty;
                                            object field2Value = string.Empty;

                                            field1Value = this.ConvertDataModelFieldValue(subFieldItem.Value, subFieldItem.Type, subFieldItem.Identity.Name);
                                            field2Value = this.ConvertDataModelFieldValue(keyValuePair.Value, subFieldItem.Type, subFieldItem.Identity.Name);

                                            if (field1Value == null || field2Value == null)
                                            {
                                                if (field1Value != field2Value)
                                                {
                                                    isMatchingFields = false;
                                                }
                                            }
                                            else
                                            {
                                                isMatchingFields = this.compareDateFieldsBasedOnOperator(Convert.ToDateTime(field2Value, CultureInfo.InvariantCulture), Convert.ToDateTime(field1Value, CultureInfo.InvariantCulture), OperatorType.Equals);
                                            }

                                            if (isMatchingFields)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else if (subFieldItem.Value != null && keyValuePair.Value != null && subFieldItem.Value.ToString() != keyValuePair.Value.ToString())
                                        {
                                            isMatchingFields = false;
                                        }
                                    }
                                }
                                else
                                {
                                    isMatchingFields = false;
                                }
                            }
                            else
                            {
                                // A field that is neither object nor list cannot match structured
                                // criteria.
                                isMatchingFields = false;
                            }

                            if (!isMatchingFields)
                            {
                                break;
                            }
                        }

                        if (!isMatchingFields)
                        {
                            break;
                        }
                    }
                }
            }

            return isMatchingFields;
        }

        /// <summary>
        /// Compares one key/value pair of criterion JSON with the row field of the same name.
        /// </summary>
        private bool MatchChildObjectAndListFields(DataObjectFieldCollection fields, KeyValuePair<string, object> keyValuePair, DataModelField modelField)
        {
            bool isMatchingFields = true;

            // Key lookup here is exact and case-sensitive, unlike the object branch of
            // MatchChildFields.
            var subField = fields.Find(i => i.Identity.Name == keyValuePair.Key);
            // A leaf field given a null JSON value matches whatever it holds.
            if (subField != null && subField.ObjectFields.Count == 0 && keyValuePair.Value == null)
            {
                isMatchingFields = true;
            }
            else if (subField != null)
            {
                // Nested objects and lists recurse on the value's JSON text.
                if (subField.Type == DataModelFieldType.Object || subField.Type == DataModelFieldType.ObjectArray)
                {
                    isMatchingFields = this.MatchChildFields(keyValuePair.Value.ToString(), subField, modelField);
                }
                else if (subField == null || (subField != null && subField.Value == null) || (subField != null && subField.Value != null && subField.Value.ToString() != keyValuePair.Value.ToString()))
                {
                    isMatchingFields = false;
                }
            }
            else
            {
                // A key that names no field fails.
                isMatchingFields = false;
            }

            return isMatchingFields;
        }

        /// <summary>
        /// Builds the data object list field.
        /// </summary>
        /// <param name="updateDataListVariableAction">The update data list variable action.</param>
        /// <param name="mappedField">The mapped field.</param>
        /// <returns>Returns data object field.</returns>
        private List<DataObjectArrayField> BuildFieldData(UpdateDataListVariableAction updateDataListVariableAction, DataModelField mappedField)
        {
            // Builds the rows for AddRow: top-level mapping may yield several rows, field-mapping
            // mode exactly one.
            List<DataObjectArrayField> fieldsFromJson = new List<DataObjectArrayField>();
            DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

            if (updateDataListVariableAction.IsTopLevelMapping)
            {
                // Top-level mapping reads FieldData[0].Value as JSON and builds one row per entry.
                // A null value gives one row from an empty dictionary, in which every non-Boolean
                // sub field is null and Booleans are left out; no FieldData gives no rows.
                if (updateDataListVariableAction.FieldData.Count > 0)
                {
                    if (updateDataListVariableAction.FieldData[0].Value != null)
                    {
                        var jsonValues = this.GetKeyValuePairsFromJson(updateDataListVariableAction.FieldData[0].Value.ToString());

                        foreach (var keyValuePair in jsonValues)
                        {
                            if (keyValuePair != null)
                            {
                                var arrayFieldFromJson = this.BuildArrayField(mappedField, keyValuePair);
                                if (arrayFieldFromJson != null)
                                {
                                    fieldsFromJson.Add(arrayFieldFromJson);
                                }
                            }
                        }
                    }
                    else
                    {
                        var keyValuePair = new Dictionary<string, object>();
                        var arrayFieldFromJson = this.BuildArrayField(mappedField, keyValuePair);
                        if (arrayFieldFromJson != null)
                        {
                            fieldsFromJson.Add(arrayFieldFromJson);
                        }
                    }
                }
            }
            else
            {
                // Field-mapping mode builds one row in model order, with one field per model sub
                // field.
                foreach (var dataModelField in mappedField.SubFields)
                {
                    // A mapping belongs to a sub field when its VariableId ends with the sub
                    // field's id, using the default culture-sensitive EndsWith; the first such
                    // mapping wins.
                    var data = updateDataListVariableAction.FieldData.Find(i => i.VariableId.EndsWith(dataModelField.Identity.Id));

                    var dataObjectField = new DataObjectField();

                    if (data != null)
                    {
                        dataObjectField.Identity.Id = dataModelField.Identity.Id;
                        dataObjectField.Identity.Name = dataModelField.Identity.Name;
                        dataObjectField.Type = dataModelField.Type;

                        // A non-null value is converted by SetFieldData: JSON for objects and
                        // lists, date conversion, and number parsing with rounding.
                        if (data.Value != null)
                        {
                            this.SetFieldData(dataObjectField, data, dataModelField);
                        }
                        else
                        {
                            // A null value on an object with children builds the children from
                            // their own mappings. Date, Number and Text become null, and other
                            // types take the model default.
                            if (dataObjectField.Type == DataModelFieldType.Object && dataModelField.SubFields.Count > 0)
                            {
                                this.BuildSubFieldFields(dataModelField, dataObjectField, updateDataListVariableAction.FieldData);
                            }
                            else if (dataObjectField.Type == DataModelFieldType.Date || dataObjectField.Type == DataModelFieldType.Number || dataObjectField.Type == DataModelFieldType.Text)
                            {
                                dataObjectField.Value = null;
                            }
                            else
                            {
                                dataObjectField.Value = dataModelField.DefaultValue;
                            }
                        }

                        dataObjectArrayField.SubFields.Add(dataObjectField);
                    }
                    else
                    {
                        // Sub fields without a mapping take the model default, and object children
                        // are still filled from any mappings they have.
                        dataObjectField.Identity.Id = dataModelField.Identity.Id;
                        dataObjectField.Identity.Name = dataModelField.Identity.Name;
                        dataObjectField.Type = dataModelField.Type;
                        dataObjectField.Value = dataModelField.DefaultValue;

                        if (dataObjectField.Type == DataModelFieldType.Object && dataModelField.SubFields.Count > 0)
                        {
                            this.BuildSubFieldFields(dataModelField, dataObjectField, updateDataListVariableAction.FieldData);
                        }

                        dataObjectArrayField.SubFields.Add(dataObjectField);
                    }
                }
            }

            // Only field-mapping mode adds its single row here; top-level rows were added above.
            if (!updateDataListVariableAction.IsTopLevelMapping)
            {
                fieldsFromJson.Add(dataObjectArrayField);
            }

            return fieldsFromJson;
        }

        private void BuildSubFieldFields(DataModelField dataModelField, DataObjectField parentField, DataListFieldMappingCollection fieldData)
        {
            // Only objects with children are expanded, so for any other field the recursion ends
            // at once.
            if (dataModelField.Type == DataModelFieldType.Object && dataModelField.SubFields.Count > 0)
            {
                foreach (var subField in dataModelField.SubFields)
                {
                    DataObjectField dataObjectField = new DataObjectField();

                    // Mappings are matched to children by VariableId suffix, as in BuildFieldData.
                    var data = fieldData.Find(i => i.VariableId.EndsWith(subField.Identity.Id));

                    if (data != null)
                    {
                        dataObjectField.Identity.Id = subField.Identity.Id;
                        dataObjectField.Identity.Name = subField.Identity.Name;
                        dataObjectField.Type = subField.Type;

                        if (data.Value != null)
                        {
                            this.SetFieldData(dataObjectField, data, subField);
                        }
                        else
                        {
                            // A null mapping value is stored as null rather than as the model
                            // default.
                            dataObjectField.Value = data.Value;
                        }

                        // Each child is expanded in turn, so deeper object levels also pick up
                        // their mappings.
                        this.BuildSubFieldFields(subField, dataObjectField, fieldData);
                    }
                    else
                    {
                        dataObjectField.Identity.Id = subField.Identity.Id;
                        dataObjectField.Identity.Name = subField.Identity.Name;
                        dataObjectField.Type = subField.Type;
                        dataObjectField.Value = subField.DefaultValue;

                        this.BuildSubFieldFields(subField, dataObjectField, fieldData);
                    }

                    // A child already present with the same Id is not added again, so repeated
                    // calls keep one entry per child and the earlier entry stays.
                    var isFieldAvailable = parentField.ObjectFields.Any(i => i.Identity.Id == dataObjectField.Identity.Id);

                    if (!isFieldAvailable)
                    {
                        parentField.ObjectFields.Add(dataObjectField);
                    }
                }
            }
        }

        private void SetFieldData(DataObjectField field, DataListFieldMapping mapping, DataModelField currentField)
        {
            if (field.Type == DataModelFieldType.Object || field.Type == DataModelFieldType.ObjectArray)
            {
                // A string list takes a JSON array of strings: each string makes one row, in which
                // every model sub field gets that string.
                if (currentField.Type == DataModelFieldType.ObjectArray && currentField.SubFields.Any(i => i.IsUnnamed))
                {
                    string unnamedFieldValues = mapping.Value.ToString();
                    var stringArray = this.ConvertValueFromJson(unnamedFieldValues);

                    foreach (var item in stringArray)
                    {
                        DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                        foreach (var childField in currentField.SubFields)
                        {
                            DataObjectField dataObjectField = new DataObjectField();

                            dataObjectField.Identity.Id = childField.Identity.Id;
                            dataObjectField.Identity.Name = childField.Identity.Name;
                            dataObjectField.Type = childField.Type;
                            dataObjectField.Value = item;

                            dataObjectArrayField.SubFields.Add(dataObjectField);
                        }

                        field.ArrayFields.Add(dataObjectArrayField);
                    }
                }
                else
                {
                    // Otherwise each JSON entry is matched to model sub fields by exact key;
                    // missing keys and keys with a null value create no field.
                    var jsonValues = this.GetKeyValuePairsFromJson(mapping.Value.ToString());

                    foreach (var data in jsonValues)
                    {
                        DataObjectArrayField arrayField = new DataObjectArrayField();

                        foreach (var childField in currentField.SubFields)
                        {
                            var keyValuePair = data.FirstOrDefault(i => i.Key == childField.Identity.Name);

                            if (keyValuePair.Value != null)
                            {
                                DataObjectField dataObjectField = new DataObjectField();

                                dataObjectField.Identity.Id = childField.Identity.Id;
                                dataObjectField.Identity.Name = childField.Identity.Name;
                                dataObjectField.Type = childField.Type;

                                if (childField.Type == DataModelFieldType.Object)
                                {
                                    this.BuildObjectField(childField.SubFields, dataObjectField, keyValuePair);
                                }
                                else if (childField.Type == DataModelFieldType.ObjectArray)
                                {
                                    this.BuildObjectArrayField(childField.SubFields, dataObjectField, keyValuePair);
                                }
                                else if (childField.Type == DataModelFieldType.Date)
                                {
                                    // Dates in nested values go through VariableConverter, while
                                    // other scalars are stored raw.
                                    dataObjectField.Value = VariableConverter.ConvertVariableValue(keyValuePair.Value, VariableType.Date, string.Empty, string.Empty, false, false, false, false);
                                }
                                else
                                {
                                    dataObjectField.Value = keyValuePair.Value;
                                }

                                // For a list, the field joins the entry's row. For an object,
                                // children from every entry are appended to ObjectFields, so two
                                // entries with the same key add two fields with that id.
                                if (field.Type == DataModelFieldType.ObjectArray)
                                {
                                    arrayField.SubFields.Add(dataObjectField);
                                }
                                else
                                {
                                    field.ObjectFields.Add(dataObjectField);
                                }
                            }
                        }

                        // Each entry adds a row to a list even when no key matched, which gives an
                        // empty row.
                        if (field.Type == DataModelFieldType.ObjectArray)
                        {
                            field.ArrayFields.Add(arrayField);
                        }
                    }
                }
            }
            else
            {
                if (field.Type == DataModelFieldType.Date)
                {
                    // Scalar dates go through VariableConverter. Numbers must parse under the
                    // current culture and are rounded to the model's DecimalPrecision with
                    // Math.Round's default rounding to even, so 3.14159 with precision 2 becomes
                    // 3.14; an unparsable number throws InvalidDataList.
                    field.Value = VariableConverter.ConvertVariableValue(mapping.Value, VariableType.Date, string.Empty, string.Empty, false, false, false, false);
                }
                else if (field.Type == DataModelFieldType.Number)
                {
                    double doubleValue = 0.0;

                    if (double.TryParse(mapping.Value.ToString(), out doubleValue))
                    {
                        field.Value = Math.Round(doubleValue, (int)currentField.DecimalPrecision);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList);
                    }
                }
                else
                {
                    // Other scalar types store the mapping value as given.
                    field.Value = mapping.Value;
                }
            }
        }

        /// <summary>
        /// Writes a string into an existing field. Objects and lists read it as JSON and update in
        /// place where they can, while dates and numbers are parsed strictly.
        /// </summary>
        private void SetUpdateFieldData(DataObjectField field, string fieldValue, DataModelField dataModelField)
        {
            if (field.Type == DataModelFieldType.Object || field.Type == DataModelFieldType.ObjectArray)
            {
                // String lists are replaced wholesale with one new row per JSON string, each built
                // on the model's first sub field and converted through SetFieldData.
                if (field.Type == DataModelFieldType.ObjectArray && dataModelField.SubFields.Any(i => i.IsUnnamed))
                {
                    var stringArray = this.ConvertValueFromJson(fieldValue);

                    field.ArrayFields = new DataObjectArrayFieldCollection();

                    foreach (var item in stringArray)
                    {
                        DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                        var childField = dataModelField.SubFields[0];
                        DataObjectField dataObjectField = new DataObjectField();

                        dataObjectField.Identity.Id = childField.Identity.Id;
                        dataObjectField.Identity.Name = childField.Identity.Name;
                        dataObjectField.Type = childField.Type;

                        DataListFieldMapping data = new DataListFieldMapping();
                        data.Value = item;
                        this.SetFieldData(dataObjectField, data, childField);

                        dataObjectArrayField.SubFields.Add(dataObjectField);

                        field.ArrayFields.Add(dataObjectArrayField);
                    }
                }
                else
                {
                    // Otherwise each JSON entry's keys are matched to model sub fields by exact
                    // name, and keys with null values are skipped.
                    var jsonValues = this.GetKeyValuePairsFromJson(fieldValue);

                    foreach (var data in jsonValues)
                    {
                        // A new row is created lazily, only when a list without rows receives a
                        // field.
                        DataObjectArrayField arrayField = null;

                        foreach (var childField in dataModelField.SubFields)
                        {
                            var keyValuePair = data.FirstOrDefault(i => i.Key == childField.Identity.Name);

                            if (keyValuePair.Value != null)
                            {
                                if (dataModelField.Type == DataModelFieldType.ObjectArray)
                                {
                                    // With existing rows, each key updates the matching sub field
                                    // in the first row that contains it and then stops. Every
                                    // entry therefore writes into that same row, and no rows are
                                    // appended.
                                    if (field.ArrayFields.Count > 0)
                                    {
                                        foreach (DataObjectArrayField item in field.ArrayFields)
                                        {
                                            var subField = item.SubFields.Find(i => i.Identity.Id == childField.Identity.Id);

                                            if (subField != null)
                                            {
                                                if (childField.Type == DataModelFieldType.Object)
                                                {
                                                    this.SetUpdateFieldData(subField, keyValuePair.Value.ToString(), childField);
                                                }
                                                else if (childField.Type == DataModelFieldType.ObjectArray)
                                                {
                                                    // An empty JSON array clears the nested rows and
                                                    // stores the text "[]" as the field's Value.
                                                    if (keyValuePair.Value.ToString() != "[]")
                                                    {
                                                        this.SetUpdateFieldData(subField, keyValuePair.Value.ToString(), childField);
                                                    }
                                                    else
                                                    {
                                                        subField.ArrayFields.Clear();
                                                        subField.Value = keyValuePair.Value.ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    subField.Value = keyValuePair.Value;
                                                }

                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A list without rows builds one new row per entry from
                                        // fields converted by SetFieldData.
                                        DataObjectField dataObjectField = new DataObjectField();

                                        dataObjectField.Identity.Id = childField.Identity.Id;
                                        dataObjectField.Identity.Name = childField.Identity.Name;
                                        dataObjectField.Type = childField.Type;

                                        DataListFieldMapping dataListFieldMapping = new DataListFieldMapping();
                                        dataListFieldMapping.Value = keyValuePair.Value;
                                        this.SetFieldData(dataObjectField, dataListFieldMapping, childField);

                                        if (arrayField == null)
                                        {
                                            arrayField = new DataObjectArrayField();
                                        }

                                        arrayField.SubFields.Add(dataObjectField);
                                    }
                                }
                                else if (dataModelField.Type == DataModelFieldType.Object)
                                {
                                    // Objects update the child with the same id, recursing for
                                    // nested objects and lists; unknown children are skipped.
                                    var subField = field.ObjectFields.Find(i => i.Identity.Id == childField.Identity.Id);

                                    if (subField != null)
                                    {
                                        if (subField.Type == DataModelFieldType.ObjectArray || subField.Type == DataModelFieldType.Object)
                                        {
                                            this.SetUpdateFieldData(subField, keyValuePair.Value.ToString(), childField);
                                        }
                                        else
                                        {
                                            subField.Value = keyValuePair.Value;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other model type assigns the value to the field itself,
                                    // so the last matching key wins.
                                    field.Value = keyValuePair.Value;
                                }
                            }
                        }

                        // The row built for this entry is appended after all of its keys are
                        // processed.
                        if (arrayField != null)
                        {
                            field.ArrayFields.Add(arrayField);
                        }
                    }
                }
            }
            else
            {
                if (field.Type == DataModelFieldType.Date)
                {
                    DateTime dateTimeValue = DateTime.Now;

                    // Dates are parsed with DateTime.TryParse under the current culture, unlike
                    // the VariableConverter path in SetFieldData; failure throws InvalidDataList.
                    if (DateTime.TryParse(fieldValue, out dateTimeValue))
                    {
                        field.Value = dateTimeValue;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList);
                    }
                }
                else if (field.Type == DataModelFieldType.Number)
                {
                    double doubleValue = 0.0;

                    // Numbers parse under the current culture and are rounded to the model's
                    // DecimalPrecision.
                    if (double.TryParse(fieldValue, out doubleValue))
                    {
                        field.Value = Math.Round(doubleValue, (int)dataModelField.DecimalPrecision);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList);
                    }
                }
                else
                {
                    // Text and other types keep the string as given.
                    field.Value = fieldValue;
                }
            }
        }

        /// <summary>
        /// Reads a JSON array as strings, and any other JSON value yields an empty collection.
        /// Json.NET turns numbers and booleans into their text, and parse errors are not wrapped
        /// here.
        /// </summary>
        private StringCollection ConvertValueFromJson(string json)
        {
            StringCollection stringCollection = new StringCollection();

            JToken jsonToken = JsonConverter.ConvertFromJson<JToken>(json);

            if (jsonToken is JArray)
            {
                JArray jArray = jsonToken.Value<JArray>();

                foreach (var item in jArray.Children())
                {
                    stringCollection.Add(item.ToObject<string>());
                }
            }

            return stringCollection;
        }

        /// <summary>
        /// Turns JSON into a list of key/value dictionaries: an array gives one per element, an
        /// object a single one, and any other value an empty list. Nested objects and arrays stay
        /// as Json.NET tokens in the dictionaries, so callers can pass their ToString() back in for
        /// recursion.
        /// </summary>
        private List<Dictionary<string, object>> GetKeyValuePairsFromJson(string json)
        {
            List<Dictionary<string, object>> values = new List<Dictionary<string, object>>();
            try
            {
                JToken jsonToken = null;

                try
                {
                    jsonToken = JsonConverter.ConvertFromJson<JToken>(json);
                }
                catch (Exception ex)
                {
                    // This user exception is caught by the outer handler too, so callers always
                    // see InvalidDataList, with the format error as inner exception.
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectJsonFormatError, ex);
                }

                if (jsonToken is JArray)
                {
                    JArray jArray = jsonToken.Value<JArray>();

                    foreach (var item in jArray.Children())
                    {
                        // Every element must convert to a dictionary; an array of strings fails
                        // here and surfaces as InvalidDataList.
                        values.Add(item.ToObject<Dictionary<string, object>>());
                    }
                }
                else if (jsonToken is JObject)
                {
                    JObject jsonObject = jsonToken.Value<JObject>();
                    values.Add(jsonObject.ToObject<Dictionary<string, object>>());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList, ex);
            }

            return values;
        }

        /// <summary>
        /// Builds one row for a top-level JSON entry, taking model sub fields in order and matching
        /// keys by exact name; values are checked and converted by type.
        /// </summary>
        private DataObjectArrayField BuildArrayField(DataModelField mappedField, Dictionary<string, object> keyValuePairs)
        {
            DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();
            int count = 0;

            while (count < mappedField.SubFields.Count)
            {
                DataObjectField dataObjectField = new DataObjectField();
                dataObjectField.Identity.Id = mappedField.SubFields[count].Identity.Id;
                dataObjectField.Identity.Name = mappedField.SubFields[count].Identity.Name;
                dataObjectField.Type = mappedField.SubFields[count].Type;

                // FirstOrDefault returns a default pair with a null Value when the key is absent,
                // so a missing key and a JSON null are handled alike.
                var keyValuePair = keyValuePairs.FirstOrDefault(i => i.Key == mappedField.SubFields[count].Identity.Name);

                if (keyValuePair.Value != null)
                {
                    // An empty string takes the model default.
                    if (!string.IsNullOrEmpty(keyValuePair.Value.ToString()))
                    {
                        if (dataObjectField.Type == DataModelFieldType.Object)
                        {
                            this.BuildObjectField(mappedField.SubFields[count].SubFields, dataObjectField, keyValuePair);
                        }
                        else if (dataObjectField.Type == DataModelFieldType.ObjectArray)
                        {
                            this.BuildObjectArrayField(mappedField.SubFields[count].SubFields, dataObjectField, keyValuePair);
                        }
                        else if (dataObjectField.Type == DataModelFieldType.Date)
                        {
                            DateTime dateTimeValue = DateTime.Now;

                            // Dates parse under the current culture, and failure throws
                            // InvalidDataList.
                            if (DateTime.TryParse(keyValuePair.Value.ToString(), out dateTimeValue))
                            {
                                dataObjectField.Value = dateTimeValue;
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList);
                            }
                        }
                        else if (dataObjectField.Type == DataModelFieldType.Number)
                        {
                            double doubleValue = 0.0;

                            if (double.TryParse(keyValuePair.Value.ToString(), out doubleValue))
                            {
                                // Numbers are rounded to the sub field's DecimalPrecision, so
                                // 2.71828 with precision 3 becomes 2.718.
                                dataObjectField.Value = Math.Round(doubleValue, (int)mappedField.SubFields[count].DecimalPrecision);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(DataValidationErrorCode.InvalidDataList);
                            }
                        }
                        else
                        {
                            dataObjectField.Value = keyValuePair.Value;
                        }
                    }
                    else
                    {
                        dataObjectField.Value = mappedField.SubFields[count].DefaultValue;
                    }

                    dataObjectArrayField.SubFields.Add(dataObjectField);
                }
                else
                {
                    // A missing or null Boolean is left out of the row, while other types are
                    // added with a null value.
                    if (dataObjectField.Type != DataModelFieldType.Boolean)
                    {
                        dataObjectField.Value = null;
                        dataObjectArrayField.SubFields.Add(dataObjectField);
                    }
                }

                count++;
            }

            return dataObjectArrayField;
        }

        private void BuildObjectArrayField(DataModelFieldCollection dataModelFields, DataObjectField field, KeyValuePair<string, object> keyValuePair)
        {
            // Selects list-row mode in BuildField.
            this.BuildField(false, field, keyValuePair, dataModelFields);
        }

        private void BuildObjectField(DataModelFieldCollection dataModelFields, DataObjectField field, KeyValuePair<string, object> keyValuePair)
        {
            // Selects object-children mode in BuildField.
            this.BuildField(true, field, keyValuePair, dataModelFields);
        }

        private void BuildField(bool isObjectType, DataObjectField field, KeyValuePair<string, object> keyValuePair, DataModelFieldCollection dataModelFields)
        {
            // A null value leaves the field without children or rows.
            if (keyValuePair.Value != null)
            {
                // An unnamed model sub field means a string list: each string becomes a row, in
                // which every model sub field gets that string.
                if (dataModelFields.Any(i => i.IsUnnamed))
                {
                    string unnamedFieldValues = keyValuePair.Value.ToString();
                    var stringArray = this.ConvertValueFromJson(unnamedFieldValues);

                    foreach (var item in stringArray)
                    {
                        DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                        foreach (var dataModelField in dataModelFields)
                        {
                            DataObjectField dataObjectField = new DataObjectField();
                            dataObjectField.Identity.Id = dataModelField.Identity.Id;
                            dataObjectField.Identity.Name = dataModelField.Identity.Name;
                            dataObjectField.Type = dataModelField.Type;
                            dataObjectField.Value = item;

                            dataObjectArrayField.SubFields.Add(dataObjectField);
                        }

                        field.ArrayFields.Add(dataObjectArrayField);
                    }
                }
                else
                {
                    // Other values are read as JSON entries. In object mode the children from
                    // every entry are appended to ObjectFields; in list mode each entry becomes
                    // one row.
                    var jsonValues = this.GetKeyValuePairsFromJson(keyValuePair.Value.ToString());
                    foreach (var keyValues in jsonValues)
                    {
                        if (keyValues != null)
                        {
                            DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                            foreach (var dataModelField in dataModelFields)
                            {
                                DataObjectField dataObjectField = new DataObjectField();
                                dataObjectField.Identity.Id = dataModelField.Identity.Id;
                                dataObjectField.Identity.Name = dataModelField.Identity.Name;
                                dataObjectField.Type = dataModelField.Type;

                                var keyValuePairs = keyValues.FirstOrDefault(i => i.Key == dataModelField.Identity.Name);

                                // Text, Number and Date with a missing or null key get an explicit
                                // null.
                                if (this.IsNullableField(dataModelField.Type) && keyValuePairs.Value == null)
                                {
                                    dataObjectField.Value = null;

                                    if (isObjectType)
                                    {
                                        field.ObjectFields.Add(dataObjectField);
                                    }
                                }
                                else if (keyValuePairs.Value != null)
                                {
                                    if (dataObjectField.Type == DataModelFieldType.Object)
                                    {
                                        this.BuildObjectField(dataModelField.SubFields, dataObjectField, keyValuePairs);
                                    }
                                    else if (dataObjectField.Type == DataModelFieldType.ObjectArray)
                                    {
                                        this.BuildObjectArrayField(dataModelField.SubFields, dataObjectField, keyValuePairs);
                                    }
                                    else
                                    {
                                        // Scalars are stored as the JSON value's text, so 5
                                        // becomes "5", with no date or number conversion.
                                        dataObjectField.Value = keyValuePairs.Value.ToString();
                                    }

                                    if (isObjectType)
                                    {
                                        field.ObjectFields.Add(dataObjectField);
                                    }
                                }

                                // In list mode every model sub field joins the row, including
                                // non-nullable ones whose key is missing; object mode leaves those
                                // out.
                                if (!isObjectType)
                                {
                                    dataObjectArrayField.SubFields.Add(dataObjectField);
                                }
                            }

                            if (!isObjectType)
                            {
                                field.ArrayFields.Add(dataObjectArrayField);
                            }
                        }
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "1#", Justification = "Multi-dimensional is required")]
        private DataObjectField ConvertObjectArrayToDataListVariableValue(int columns, object[,] outParams, DataModelField mappedField)
        {
            // Starts at 1 because row 0 holds the headers. The count passed in is the array's
            // first dimension, so an array with 3 rows yields 2 list rows. The returned field has
            // no identity or type, which callers set.
            int i = 1;
            DataObjectField mainArrayField = new DataObjectField();

            for (; i < columns; i++)
            {
                DataObjectArrayField arrayField = new DataObjectArrayField();

                foreach (var subField in mappedField.SubFields)
                {
                    DataObjectField dataObjectField = this.BuildDataObjectSubFieldAndSetValueBasedOnType(subField, outParams, i);

                    arrayField.SubFields.Add(dataObjectField);
                }

                mainArrayField.ArrayFields.Add(arrayField);
            }

            return mainArrayField;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "1#", Justification = "Multi-dimensional is required")]
        private DataObjectField BuildDataObjectSubFieldAndSetValueBasedOnType(DataModelField subField, object[,] outParams, int counter)
        {
            // The field copies id, name and type from the model but not its default value, so a
            // field without a header column ends with no value.
            DataObjectField dataObjectFieldSubField = new DataObjectField();
            dataObjectFieldSubField.Identity.Id = subField.Identity.Id;
            dataObjectFieldSubField.Identity.Name = subField.Identity.Name;
            dataObjectFieldSubField.Type = subField.Type;
            // The column is found by header, so the order of columns in the array does not matter.
            int currentFieldIndex = this.GetColumnIndexForCurentField(outParams, dataObjectFieldSubField.Identity.Id);
            bool isValidFieldIndex = true;

            // Without a header column the field stays without a value, except an Object with
            // children, whose children are located through their own headers.
            if (currentFieldIndex == -1)
            {
                if (dataObjectFieldSubField.Type != DataModelFieldType.Object || (dataObjectFieldSubField.Type == DataModelFieldType.Object && subField.SubFields.Count == 0))
                {
                    isValidFieldIndex = false;
                }
            }

            if (isValidFieldIndex)
            {
                if (dataObjectFieldSubField.Type == DataModelFieldType.ObjectArray)
                {
                    // A list cell is read as JSON by ParseJsonForFields, which expects the rows
                    // under a property named after the field, as in {"Items":[...]}.
                    string mainFieldValue = Convert.ToString(outParams.GetValue(counter, currentFieldIndex), CultureInfo.InvariantCulture);
                    this.ParseJsonForFields(mainFieldValue, dataObjectFieldSubField, subField);
                }
                else
                {
                    if (dataObjectFieldSubField.Type == DataModelFieldType.Object)
                    {
                        if (subField.SubFields.Count > 0)
                        {
                            this.BuildChildrenOfObjectField(dataObjectFieldSubField, subField, outParams, counter);
                        }
                        else
                        {
                            dataObjectFieldSubField.Value = Convert.ToString(outParams.GetValue(counter, currentFieldIndex), CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // A null cell leaves Date, Text and Number null, while other null cells
                        // become the empty string, since Convert.ToString returns empty for null.
                        // Non-null values are stored as invariant strings, so 2.5 becomes "2.5".
                        if (dataObjectFieldSubField.Type == DataModelFieldType.Date || dataObjectFieldSubField.Type == DataModelFieldType.Text || dataObjectFieldSubField.Type == DataModelFieldType.Number)
                        {
                            if (outParams.GetValue(counter, currentFieldIndex) == null)
                            {
                                dataObjectFieldSubField.Value = null;
                                return dataObjectFieldSubField;
                            }
                        }

                        dataObjectFieldSubField.Value = Convert.ToString(outParams.GetValue(counter, currentFieldIndex), CultureInfo.InvariantCulture);
                    }
                }
            }

            return dataObjectFieldSubField;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "0#", Justification = "Multi-dimensional is required")]
        private int GetColumnIndexForCurentField(object[,] outParams, string fieldId)
        {
            // Returns -1 when no header fits.
            int fieldIndex = -1;
            for (int columnIndex = 0; columnIndex < outParams.GetLongLength(1); columnIndex++)
            {
                // Each header is split on underscores, and its second part must be a suffix of
                // fieldId, ignoring case. Header "L1_F2" matches "F2" and also "XF2"; the first
                // fitting column wins, and later parts of the header are ignored.
                string[] headers = Convert.ToString(outParams[0, columnIndex], CultureInfo.InvariantCulture).Split(new char[] { '_' });
                if (headers.Length > 1 && fieldId.EndsWith(headers[1], StringComparison.OrdinalIgnoreCase))
                {
                    fieldIndex = columnIndex;
                    break;
                }
            }

            return fieldIndex;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "2#", Justification = "Multi-dimensional is required")]
        private void BuildChildrenOfObjectField(DataObjectField objectField, DataModelField field, object[,] outParams, int counter)
        {
            // Each child is read from the same array row through its own header column.
            foreach (var subFieldItem in field.SubFields)
            {
                DataObjectField dataObjectFieldChildren = this.BuildDataObjectSubFieldAndSetValueBasedOnType(subFieldItem, outParams, counter);
                objectField.ObjectFields.Add(dataObjectFieldChildren);
            }
        }

        private void ParseJsonForFields(string json, DataObjectField field, DataModelField currentMappedField)
        {
            // Only the first JSON entry is used; both branches stop after it.
            var jsonValues = this.GetKeyValuePairsFromJson(json);

            if (jsonValues.Count > 0)
            {
                foreach (var keyValues in jsonValues)
                {
                    if (field.Type == DataModelFieldType.Object)
                    {
                        foreach (var item in keyValues)
                        {
                            // Object mode maps each key to a model child by exact name and skips
                            // unknown keys.
                            var objectField = this.BuildChildField(item, currentMappedField);

                            if (objectField != null)
                            {
                                field.ObjectFields.Add(objectField);
                            }
                        }

                        break;
                    }
                    else if (field.Type == DataModelFieldType.ObjectArray)
                    {
                        // List mode reads the property named after the field, also stores its raw
                        // JSON token in Value, and builds rows from it.
                        var keyValuePair = keyValues.FirstOrDefault(i => i.Key == field.Identity.Name);
                        field.Value = keyValuePair.Value;

                        // String lists make one row per string, with every model sub field set to
                        // that string.
                        if (currentMappedField.SubFields.Any(i => i.IsUnnamed))
                        {
                            var stringArray = this.ConvertValueFromJson(keyValuePair.Value.ToString());

                            foreach (var item in stringArray)
                            {
                                DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                                foreach (var dataModelField in currentMappedField.SubFields)
                                {
                                    DataObjectField dataObjectField = new DataObjectField();
                                    dataObjectField.Identity.Id = dataModelField.Identity.Id;
                                    dataObjectField.Identity.Name = dataModelField.Identity.Name;
                                    dataObjectField.Type = dataModelField.Type;
                                    dataObjectField.Value = item;

                                    dataObjectArrayField.SubFields.Add(dataObjectField);
                                }

                                field.ArrayFields.Add(dataObjectArrayField);
                            }
                        }
                        else
                        {
                            // Object lists make one row per element; unknown keys are skipped, so
                            // an element with no known key gives an empty row.
                            var arrayFieldValues = this.GetKeyValuePairsFromJson(keyValuePair.Value.ToString());
                            foreach (var arrayFieldValue in arrayFieldValues)
                            {
                                DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();
                                foreach (var items in arrayFieldValue)
                                {
                                    var objectField = this.BuildChildField(items, currentMappedField);

                                    if (objectField != null)
                                    {
                                        dataObjectArrayField.SubFields.Add(objectField);
                                    }
                                }

                                field.ArrayFields.Add(dataObjectArrayField);
                            }
                        }

                        break;
                    }
                }
            }
        }

        private DataObjectField BuildChildField(KeyValuePair<string, object> item, DataModelField currentMappedField)
        {
            DataObjectField objectField = null;

            // The key must equal a model sub field name exactly; otherwise null is returned and
            // callers skip it.
            var subField = currentMappedField.SubFields.Find(i => i.Identity.Name == item.Key);
            if (subField != null)
            {
                objectField = new DataObjectField();
                objectField.Identity.Id = subField.Identity.Id;
                objectField.Identity.Name = subField.Identity.Name;
                objectField.Type = subField.Type;

                if (subField.Type == DataModelFieldType.Object)
                {
                    this.BuildObjectField(subField.SubFields, objectField, item);
                }
                else if (subField.Type == DataModelFieldType.ObjectArray)
                {
                    this.BuildObjectArrayField(subField.SubFields, objectField, item);
                }
                else
                {
                    // Scalars keep the raw JSON value without conversion.
                    objectField.Value = item.Value;
                }
            }

            return objectField;
        }

        /// <summary>
        /// Fetches the model named by id from the service on each call and returns the field with
        /// mappedFieldId, searched recursively, or null.
        /// </summary>
        private DataModelField GetFieldFromVariable(string mappedFieldId, string id)
        {
            DataModel mappedModel = new DataModel();
            using (var dataModelCoreServiceChannelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
            {
                mappedModel = dataModelCoreServiceChannelFactory.CreateChannel().GetDataModel(GlobalSettings.SystemSessionId, new DataModelIdentity { Id = id });
            }

            return this.GetModelFieldById(mappedModel.Data.Fields, mappedFieldId);
        }

        /// <summary>
        /// Writes rows as a JSON array. Each row becomes an object, or a bare value when its first
        /// sub field is unnamed, so string lists render as ["a","b"]. No rows give [], and a row
        /// without sub fields gives null.
        /// </summary>
        private JTokenWriter BuildJsonArray(JTokenWriter writer, DataObjectArrayFieldCollection arrayFields)
        {
            writer.WriteStartArray();

            if (arrayFields.Count > 0)
            {
                foreach (var arrayField in arrayFields)
                {
                    this.BuildJsonForObjectFields(writer, arrayField.SubFields, true, false);
                }
            }

            writer.WriteEndArray();

            return writer;
        }

        /// <summary>
        /// Writes a field collection as an object, as a bare value when an unnamed first field is
        /// allowed, or as null when the collection is empty.
        /// </summary>
        private JTokenWriter BuildJsonForObjectFields(JTokenWriter writer, DataObjectFieldCollection objectfields, bool addUnnamedChildField, bool isLoop)
        {
            var subfields = objectfields;

            if (subfields.Count > 0)
            {
                // With an unnamed first field, and unnamed children allowed outside a loop, only
                // that first field's value is written; the rest of the collection is not.
                if (subfields[0].IsUnnamed && addUnnamedChildField && !isLoop)
                {
                    if (subfields[0].Type == DataModelFieldType.Date)
                    {
                        // The date is converted to ISO 8601 UTC text and stored back into the
                        // field, so rendering JSON changes the field's Value.
                        subfields[0].Value = VariableConverter.ConvertToUniversalTime(subfields[0].Value, VariableDateFormat.ISO8601DateTimeFormat);
                    }

                    writer.WriteValue(subfields[0].Value);
                }
                else
                {
                    // Otherwise each field is written as a property of a new object.
                    writer.WriteStartObject();

                    foreach (var dataObjectSubField in subfields)
                    {
                        writer = this.BuildJson(writer, dataObjectSubField, true);
                    }

                    writer.WriteEndObject();
                }
            }
            else
            {
                // An empty collection writes JSON null, so an Object field without children
                // renders as "Name": null.
                writer.WriteNull();
            }

            return writer;
        }

        /// <summary>
        /// Build the JSON using the JTokenWriter.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="dataObjectSubField">The sub data object fields.</param>
        /// <param name="isPropertyNameRequired">if set to <c>true</c> [is property name required].</param>
        /// <returns>Writes the json to writer.</returns>
        private JTokenWriter BuildJson(JTokenWriter writer, DataObjectField dataObjectSubField, bool isPropertyNameRequired)
        {
            // Object and list fields recurse, and simple types write their value; any other type
            // writes nothing, not even its property name.
            switch (dataObjectSubField.Type)
            {
                case DataModelFieldType.Object:
                    if (isPropertyNameRequired)
                    {
                        writer.WritePropertyName(dataObjectSubField.Identity.Name);
                    }

                    // Children of an object are written with unnamed children allowed.
                    writer = this.BuildJsonForObjectFields(writer, dataObjectSubField.ObjectFields, true, false);
                    break;
                case DataModelFieldType.ObjectArray:
                    if (isPropertyNameRequired)
                    {
                        writer.WritePropertyName(dataObjectSubField.Identity.Name);
                    }

                    writer = this.BuildJsonArray(writer, dataObjectSubField.ArrayFields);
                    break;
                default:
                    if (dataObjectSubField.Type.IsSimpleDataModelFieldType())
                    {
                        if (isPropertyNameRequired)
                        {
                            writer.WritePropertyName(dataObjectSubField.Identity.Name);
                        }

                        // Dates, and Text fields holding a DateTime, are rewritten as ISO 8601 UTC
                        // with milliseconds before writing; the new text replaces the field's
                        // Value.
                        if (dataObjectSubField.Type == DataModelFieldType.Date || (dataObjectSubField.Type == DataModelFieldType.Text && dataObjectSubField.Value is DateTime))
                        {
                            if (dataObjectSubField.Value != null)
                            {
                                DateTime dateTimeFieldValue = DateTime.Now;
                                bool success = true;

                                try
                                {
                                    // Convert.ToDateTime uses the current culture; when it fails,
                                    // the raw value goes to ConvertToUniversalTime as is.
                                    dateTimeFieldValue = Convert.ToDateTime(dataObjectSubField.Value, DateTimeFormatInfo.CurrentInfo);
                                }
                                catch
                                {
                                    success = false;
                                }

                                if (success)
                                {
                                    dataObjectSubField.Value = VariableConverter.ConvertToUniversalTime(dateTimeFieldValue, VariableDateFormat.ISO8601DateTimeWithMilliSeconds);
                                }
                                else
                                {
                                    dataObjectSubField.Value = VariableConverter.ConvertToUniversalTime(dataObjectSubField.Value, VariableDateFormat.ISO8601DateTimeWithMilliSeconds);
                                }
                            }
                            else
                            {
                                // A null date is also passed to ConvertToUniversalTime, and
                                // whatever it returns is written.
                                dataObjectSubField.Value = VariableConverter.ConvertToUniversalTime(dataObjectSubField.Value, VariableDateFormat.ISO8601DateTimeWithMilliSeconds);
                            }
                        }

                        writer.WriteValue(dataObjectSubField.Value);
                    }

                    break;
            }

            return writer;
        }

        /// <summary>
        /// Updates one field from the JSON key that carries its name.
        /// </summary>
        private bool UpdateValueFromJson(JObject jsonObject, DataObjectField dataObjectField, DataModel dataModel, bool canAddField = true, JToken originalValue = null)
        {
            // The JSON key is found by the field's name, ignoring case.
            JToken jsonObjectField = jsonObject.GetValue(dataObjectField.Identity.Name, StringComparison.OrdinalIgnoreCase);
            if (jsonObjectField == null && dataObjectField.Type == DataModelFieldType.Object && originalValue != null)
            {
                jsonObjectField = originalValue;
            }

            if (jsonObjectField != null)
            {
                canAddField = true;

                switch (this.GetFieldType(jsonObjectField.Type))
                {
                    case DataModelFieldType.Object:
                        this.UpdateValueForObjectFields(jsonObjectField.Value<JObject>(), dataObjectField, dataModel);
                        break;
                    case DataModelFieldType.ObjectArray:
                        if (jsonObjectField.HasValues)
                        {
                            this.AddRuntimeArrayFields(jsonObjectField.Value<JArray>(), dataObjectField, dataModel);
                        }
                        else
                        {
                            dataObjectField.ArrayFields.Clear();
                        }

                        break;
                    default:
                        if (dataObjectField.Type.IsSimpleDataModelFieldType())
                        {
                            JValue jValue = jsonObjectField as JValue;
                            dataObjectField.Value = this.ConvertDataModelFieldValue(jValue.Value, dataObjectField.Type, dataObjectField.Identity.Name);
                        }

                        break;
                }
            }

            return canAddField;
        }

        private void UpdateValueForObjectFields(JObject jsonObject, DataObjectField dataObjectField, DataModel dataModel)
        {
            ArgumentValidator.ValidateForNotNull("dataObjectField", dataObjectField);
            ArgumentValidator.ValidateForNotNull("jsonObject", jsonObject);

            bool canAddField = false;

            foreach (DataObjectField subDataObjectField in dataObjectField.ObjectFields)
            {
                // If the complex field has exactly 1 sub field of type Array, then the json passed to it may have a key name not same as the sub field name.
                // In such a case the UpdateValueFromJson will fail as the key names are different.
                // This if check makes sure that the value is not null before proceeding to further matching steps using the key name.
                canAddField = this.UpdateValueFromJson(jsonObject, subDataObjectField, dataModel, canAddField);
            }

            // In this scenario the else condition is because the json value passed to the complex field has a key name not same as the sub field name.
            if (!canAddField)
            {
                JObject childObject = null;
                JToken token = null;
                JProperty firstObject = null;
                if (jsonObject.First != null)
                {
                    firstObject = jsonObject.First as JProperty;
                }

                if (firstObject != null && !string.IsNullOrEmpty(firstObject.Name))
                {
                    token = jsonObject.GetValue(firstObject.Name, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    token = jsonObject.GetValue(dataObjectField.Identity.Name, StringComparison.OrdinalIgnoreCase);
                }

                if (token != null && this.GetFieldType(token.Type) == DataModelFieldType.ObjectArray)
                {
                    if (token.HasValues)
                    {
                        childObject = (JObject)token.Value<JArray>().Children().First();
                        jsonObject = childObject;
                    }
                }

                foreach (DataObjectField subDataObjectField in dataObjectField.ObjectFields)
                {
                    this.UpdateValueFromJson(jsonObject, subDataObjectField, dataModel);
                }
            }
        }

        private bool AddRuntimeArrayFields(JArray jArray, DataObjectField dataObjectField, DataModel dataModel)
        {
            ArgumentValidator.ValidateForNotNull("jArray", jArray);

            DataObjectArrayFieldCollection dataObjectArrayFieldCollection = new DataObjectArrayFieldCollection();
            bool isListExist = false;

            foreach (JToken jsonToken in jArray.Children())
            {
                DataModelField mappedField = this.GetModelFieldById(dataModel.Data.Fields, dataObjectField.Identity.Id);
                DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                bool canAddSubField = false;

                foreach (DataModelField subField in mappedField.SubFields)
                {
                    if (!isListExist)
                    {
                        isListExist = true;
                    }

                    DataObjectField dataObjectFieldSubField = new DataObjectField();
                    dataObjectFieldSubField.Identity = new DataModelFieldIdentity();
                    dataObjectFieldSubField.Identity = subField.Identity;
                    dataObjectFieldSubField.Type = subField.Type;
                    dataObjectFieldSubField.Value = subField.DefaultValue;
                    dataObjectFieldSubField.IsUnnamed = subField.IsUnnamed;
                    dataObjectFieldSubField.IsDefaultValueNull = subField.IsDefaultValueNull;
                    this.AddObjectSubFields(dataObjectFieldSubField, subField, false);

                    if (jsonToken.Type == JTokenType.Object)
                    {
                        JObject jsonObject = jsonToken.Value<JObject>();
                        canAddSubField = this.UpdateValueFromJson(jsonObject, dataObjectFieldSubField, dataModel, canAddSubField);
                    }
                    else
                    {
                        DataModelFieldType type = this.GetFieldType(jsonToken.Type);
                        if (dataObjectFieldSubField.Type.IsSimpleDataModelFieldType() && dataObjectFieldSubField.Type == type && dataObjectFieldSubField.IsUnnamed)
                        {
                            JValue jValue = jsonToken as JValue;
                            dataObjectFieldSubField.Value = jValue.Value;
                            canAddSubField = true;
                        }
                    }

                    dataObjectArrayField.SubFields.Add(dataObjectFieldSubField);
                }

                if (canAddSubField)
                {
                    dataObjectArrayFieldCollection.Add(dataObjectArrayField);
                }
            }

            dataObjectField.ArrayFields = dataObjectArrayFieldCollection;

            return isListExist;
        }

        private void AddDataObjectSubFields(DataObjectField objectField, DataModelField field, bool addArrayFields, bool isTopLevelMapping)
        {
            foreach (var subField in field.SubFields)
            {
                DataObjectField currentDataObjectSubField = new DataObjectField();
                currentDataObjectSubField.Identity = new DataModelFieldIdentity();
                currentDataObjectSubField.Identity = subField.Identity;
                currentDataObjectSubField.Type = subField.Type;
                currentDataObjectSubField.Value = subField.DefaultValue;
                currentDataObjectSubField.IsUnnamed = subField.IsUnnamed;
                currentDataObjectSubField.IsDefaultValueNull = subField.IsDefaultValueNull;

                if (subField.SubFields.Count > 0)
                {
                    if (subField.Type == DataModelFieldType.ObjectArray)
                    {
                        if (addArrayFields && !isTopLevelMapping)
                        {
                            this.AddSubFields(subField, currentDataObjectSubField, addArrayFields, isTopLevelMapping, false);
                        }
                    }
                    else
                    {
                        this.AddDataObjectSubFields(currentDataObjectSubField, subField, addArrayFields, isTopLevelMapping);
                    }

                    objectField.ObjectFields.Add(currentDataObjectSubField);
                }
                else
                {
                    currentDataObjectSubField.Value = subField.DefaultValue;
                    objectField.ObjectFields.Add(currentDataObjectSubField);
                }
            }
        }

        private void AddObjectSubFields(DataObjectField objectField, DataModelField field, bool treatArrayAsObject)
        {
            if (field.Type != DataModelFieldType.ObjectArray || (treatArrayAsObject && field.SubFields.Count > 0))
            {
                foreach (var subField in field.SubFields)
                {
                    DataObjectField currentDataObjectSubField = new DataObjectField();
                    currentDataObjectSubField.Identity = new DataModelFieldIdentity();
                    currentDataObjectSubField.Identity = subField.Identity;
                    currentDataObjectSubField.Type = subField.Type;
                    currentDataObjectSubField.Value = subField.DefaultValue;
                    currentDataObjectSubField.IsUnnamed = subField.IsUnnamed;
                    currentDataObjectSubField.IsDefaultValueNull = subField.IsDefaultValueNull;

                    if (subField.SubFields.Count > 0)
                    {
                        this.AddObjectSubFields(currentDataObjectSubField, subField, false);
                    }

                    objectField.ObjectFields.Add(currentDataObjectSubField);
                }
            }
        }

        private DataModelFieldType GetFieldType(JTokenType type)
        {
            switch (type)
            {
                case JTokenType.Array:
                case JTokenType.Bytes:
                    return DataModelFieldType.ObjectArray;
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
                case JTokenType.Integer:
                case JTokenType.Float:
                    return DataModelFieldType.Number;
                case JTokenType.Object:
                    return DataModelFieldType.Object;
                default:
                    return DataModelFieldType.Text;
            }
        }

        private DataModel GetDataModel(DataModelIdentity modelIdentity)
        {
            DataModel dataModel = new DataModel();

            using (var dataModelCoreServiceChannelFactory = CoreServicesCommunicator.CreateCoreDataModelServiceChannelFactory())
            {
                dataModel = dataModelCoreServiceChannelFactory.CreateChannel().GetDataModel(GlobalSettings.SystemSessionId, new DataModelIdentity { Id = modelIdentity.Id });
            }

            return dataModel;
        }

        private void UpdateListField(string fieldReference, object value, DataObjectField dataObjectField, DataModel dataModel, bool useDefaultValue)
        {
            if (((Array)value).Rank == 1)
            {
                value = VariableConverter.ConvertJaggedArrayTo2DArray((object[][])value);
            }

            object[,] outParams = (object[,])value;
            int columns = outParams.GetLength(1);

            DataModelFieldCollection mappedDataModelFields = new DataModelFieldCollection();

            for (int i = 0; i < columns; i++)
            {
                object headerValue = outParams[0, i];
                string fieldName = string.Empty;
                string fieldVariable = Convert.ToString(headerValue, CultureInfo.InvariantCulture);
                ProcessPotentialField(ref fieldVariable, ref fieldName, VariableType.DataObject);

                if (!string.IsNullOrEmpty(fieldName))
                {
                    DataModelField subField = this.GetModelFieldById(dataModel.Data.Fields, fieldName);
                    mappedDataModelFields.Add(subField);
                }
            }

            if (mappedDataModelFields.Count > 0)
            {
                this.SetValuesInMappedDataFields(mappedDataModelFields, dataObjectField, outParams, fieldReference, dataModel, useDefaultValue);
            }
            else
            {
                this.SetListFieldValuesFromArray(dataObjectField, outParams, dataModel);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "We get 2D array here")]
        private void SetListFieldValuesFromArray(DataObjectField dataObjectField, object[,] outParams, DataModel dataModel)
        {
            int rows = outParams.GetLength(0);
            int columns = outParams.GetLength(1);
            dataObjectField.ArrayFields = new DataObjectArrayFieldCollection();

            DataModelField mappedField = this.GetModelFieldById(dataModel.Data.Fields, dataObjectField.Identity.Id);

            for (int i = 0; i < rows; i++)
            {
                DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();
                if (columns != mappedField.SubFields.Count)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectFieldTypeMismatch);
                }

                int j = 0;

                foreach (DataModelField subField in mappedField.SubFields)
                {
                    DataObjectField dataObjectFieldSubField = new DataObjectField();
                    dataObjectFieldSubField.Identity = new DataModelFieldIdentity();
                    dataObjectFieldSubField.Identity = subField.Identity;
                    dataObjectFieldSubField.Type = subField.Type;
                    dataObjectFieldSubField.Value = subField.DefaultValue;
                    dataObjectFieldSubField.IsDefaultValueNull = subField.IsDefaultValueNull;

                    if (outParams[i, j] != null)
                    {
                        if (dataObjectFieldSubField.Type != DataModelFieldType.ObjectArray)
                        {
                            dataObjectFieldSubField.Value = outParams[i, j];
                        }
                        else
                        {
                            Array valueArray = outParams[i, j] as Array;
                            if (valueArray != null && valueArray.Length > 0 && valueArray.Rank == 2)
                            {
                                this.SetListFieldValuesFromArray(dataObjectFieldSubField, (object[,])valueArray, dataModel);
                            }
                        }
                    }

                    this.AddObjectSubFields(dataObjectFieldSubField, subField, false);
                    dataObjectArrayField.SubFields.Add(dataObjectFieldSubField);
                    j++;
                }

                dataObjectField.ArrayFields.Add(dataObjectArrayField);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "We get 2D array here")]
        private void SetValuesInMappedDataFields(DataModelFieldCollection mappedDataModelFields, DataObjectField dataObjectField, object[,] outParams, string fieldReference, DataModel dataModel, bool useDefaultValue)
        {
            int rows = outParams.GetLength(0);
            int columns = outParams.GetLength(1);

            DataObjectArrayFieldCollection dataObjectArrayFieldCollection = new DataObjectArrayFieldCollection();

            for (int i = 1; i < rows; i++)
            {
                DataObjectArrayField dataObjectArrayField = new DataObjectArrayField();

                for (int j = 0; j < columns; j++)
                {
                    if (mappedDataModelFields[j] == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DataObjectFieldNameNotFound, null, fieldReference);
                    }

                    DataObjectField dataObjectFieldSubField = new DataObjectField();
                    dataObjectFieldSubField.Identity = new DataModelFieldIdentity();
                    dataObjectFieldSubField.Identity = mappedDataModelFields[j].Identity;
                    dataObjectFieldSubField.Type = mappedDataModelFields[j].Type;
                    dataObjectFieldSubField.IsDefaultValueNull = mappedDataModelFields[j].IsDefaultValueNull;

                    // Convert the variable value to data model defined format
                    string dataObjectFieldName = dataObjectField.Identity.Name;
                    if (dataObjectFieldSubField.Identity != null && dataObjectFieldSubField.Identity.Name != null)
                    {
                        dataObjectFieldName = dataObjectFieldSubField.Identity.Name;
                    }

                    dataObjectFieldSubField.Value = this.ConvertDataModelFieldValue(outParams[i, j], dataObjectFieldSubField.Type, dataObjectFieldName);

                    dataObjectArrayField.SubFields.Add(dataObjectFieldSubField);
                }

                dataObjectArrayFieldCollection.Add(dataObjectArrayField);
            }

            DataModelField modelField = this.GetModelFieldById(dataModel.Data.Fields, fieldReference);
            DataObjectArrayFieldCollection fields = new DataObjectArrayFieldCollection();

            for (int i = 0; i < dataObjectArrayFieldCollection.Count; i++)
            {
                DataObjectArrayField arrField = new DataObjectArrayField();

                foreach (var subField in modelField.SubFields)
                {
                    DataObjectField objectField = this.BuildDataObjectFieldForUpdateValue(subField, dataObjectArrayFieldCollection[i], dataObjectField, useDefaultValue);
                    arrField.SubFields.Add(objectField);
                }

                fields.Add(arrField);

                if (dataObjectField.ArrayFields.Count > 0)
                {
                    dataObjectField.ArrayFields.RemoveAt(0);
                }
            }

            dataObjectField.ArrayFields = fields;
        }

        private DataObjectField BuildDataObjectFieldForUpdateValue(DataModelField subField, DataObjectArrayField arrayField, DataObjectField dataObjectField, bool useDefaultValue)
        {
            DataObjectField dataObjectFieldSubField = new DataObjectField();
            dataObjectFieldSubField.Identity = new DataModelFieldIdentity();
            dataObjectFieldSubField.Identity = subField.Identity;
            dataObjectFieldSubField.Type = subField.Type;
            dataObjectFieldSubField.Value = subField.DefaultValue;
            dataObjectFieldSubField.IsUnnamed = subField.IsUnnamed;
            dataObjectFieldSubField.IsDefaultValueNull = subField.IsDefaultValueNull;

            this.SetValueInSubField(dataObjectFieldSubField, arrayField, dataObjectField, subField, useDefaultValue);

            if (subField.SubFields.Count > 0 && subField.Type == DataModelFieldType.Object)
            {
                this.SetValueInObjectField(dataObjectFieldSubField, subField, arrayField, dataObjectField, useDefaultValue);
            }

            return dataObjectFieldSubField;
        }

        private void SetValueInObjectField(DataObjectField objectField, DataModelField field, DataObjectArrayField arrayField, DataObjectField dataObjectField, bool useDefaultValue)
        {
            foreach (var subField in field.SubFields)
            {
                DataObjectField currentDataObjectSubField = this.BuildDataObjectFieldForUpdateValue(subField, arrayField, dataObjectField, useDefaultValue);
                objectField.ObjectFields.Add(currentDataObjectSubField);
            }
        }

        private void SetValueInSubField(DataObjectField fld, DataObjectArrayField arrayField, DataObjectField dataObjectField, DataModelField subField, bool useDefaultValue)
        {
            DataObjectField dataObjectArrayField = arrayField.SubFields.FirstOrDefault(x => x.Identity.Id == subField.Identity.Id);
            if (dataObjectArrayField != null)
            {
                fld.Value = dataObjectArrayField.Value;
            }
            else
            {
                if (useDefaultValue)
                {
                    fld.Value = subField.DefaultValue;
                }
                else
                {
                    DataObjectField matchingField = this.SearchInDataObjectArray(dataObjectField.ArrayFields, fld.Identity.Id);
                    if (matchingField != null)
                    {
                        if (matchingField.Type == DataModelFieldType.ObjectArray)
                        {
                            fld.ArrayFields = matchingField.ArrayFields;
                        }
                        else if (matchingField.Type == DataModelFieldType.Object)
                        {
                            fld.ObjectFields = matchingField.ObjectFields;
                        }
                        else
                        {
                            fld.Value = matchingField.Value;
                        }
                    }
                    else
                    {
                        fld.Value = subField.DefaultValue;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Multi-dimensional is required")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Return", Justification = "Multi-dimensional is required")]
        private object[,] ProcessValueAsComplex(DataObjectField dataObjectField, DataObject dataObject)
        {
            int columnCounter = 0;
            int rowCounter = TenantWorkerSettings.AddHeaderToDataObjectListField ? 1 : 0;
            object[,] mappedArray = null;

            if (dataObjectField.ArrayFields.Count > 0)
            {
                if (TenantWorkerSettings.AddHeaderToDataObjectListField)
                {
                    mappedArray = new object[dataObjectField.ArrayFields.Count + 1, this.GetColumnCount(dataObjectField)];
                }
                else
                {
                    mappedArray = new object[dataObjectField.ArrayFields.Count, dataObjectField.ArrayFields[0].SubFields.Count + 1];
                }

                foreach (var arrayField in dataObjectField.ArrayFields)
                {
                    if (!TenantWorkerSettings.AddHeaderToDataObjectListField)
                    {
                        mappedArray[rowCounter, columnCounter] = this.GetCurrentRowAsJson(dataObjectField, dataObject, rowCounter);
                        columnCounter++;
                    }

                    foreach (DataObjectField subField in arrayField.SubFields)
                    {
                        if (subField.Value != null)
                        {
                            this.AddHeaderForCurrentDataObjectField(dataObjectField.Identity.Id, subField.Identity.Id, ref mappedArray, ref columnCounter);
                            mappedArray[rowCounter, columnCounter] = subField.Value;
                            columnCounter++;
                        }
                        else if (subField.ArrayFields != null && subField.ArrayFields.Count > 0)
                        {
                            this.AddHeaderForCurrentDataObjectField(dataObjectField.Identity.Id, subField.Identity.Id, ref mappedArray, ref columnCounter);
                            mappedArray[rowCounter, columnCounter] = this.GetArrayFieldsAsJson(subField, dataObject);
                            columnCounter++;
                        }
                        else if (subField.ObjectFields != null && subField.ObjectFields.Count > 0)
                        {
                            if (TenantWorkerSettings.AddHeaderToDataObjectListField)
                            {
                                this.ProcessObjectFieldAsComplex(subField, dataObject, rowCounter, ref mappedArray, ref columnCounter);
                            }
                            else
                            {
                                mappedArray[rowCounter, columnCounter] = this.GetObjectFieldAsJson(subField, dataObject);
                                columnCounter++;
                            }
                        }
                        else
                        {
                            mappedArray[rowCounter, columnCounter] = null;
                            columnCounter++;
                        }
                    }

                    columnCounter = 0;
                    rowCounter++;
                }
            }

            return mappedArray;
        }

        private int GetColumnCount(DataObjectField dataObjectField)
        {
            int dataObjectFieldColumns = 0;
            foreach (DataObjectField subField in dataObjectField.ArrayFields[0].SubFields)
            {
                if (subField.ArrayFields.Count == 0 && subField.ObjectFields.Count == 0)
                {
                    dataObjectFieldColumns++;
                }
                else if (subField.ArrayFields.Count > 0)
                {
                    dataObjectFieldColumns++;
                }
                else if (subField.ObjectFields.Count > 0)
                {
                    dataObjectFieldColumns += this.GetObjectFieldColumnCount(subField);
                }
            }

            return dataObjectFieldColumns;
        }

        private int GetObjectFieldColumnCount(DataObjectField dataObjectField)
        {
            int objectFieldColumnCount = 0;
            foreach (DataObjectField subField in dataObjectField.ObjectFields)
            {
                if (subField.ArrayFields.Count == 0 && subField.ObjectFields.Count == 0)
                {
                    objectFieldColumnCount++;
                }
                else if (subField.ArrayFields != null && subField.ArrayFields.Count > 0)
                {
                    objectFieldColumnCount++;
                }
                else if (subField.ObjectFields.Count > 0)
                {
                    objectFieldColumnCount += this.GetObjectFieldColumnCount(subField);
                }
            }

            return objectFieldColumnCount;
        }

        private void ProcessObjectFieldAsComplex(DataObjectField dataObjectField, DataObject dataObject, int rowCounter, ref object[,] mappedArray, ref int columnCounter)
        {
            foreach (var subField in dataObjectField.ObjectFields)
            {
                if (subField.ArrayFields.Count == 0 && subField.ObjectFields.Count == 0)
                {
                    this.AddHeaderForCurrentDataObjectField(dataObjectField.Identity.Id, subField.Identity.Id, ref mappedArray, ref columnCounter);
                    mappedArray[rowCounter, columnCounter] = subField.Value != null ? subField.Value : null;
                    columnCounter++;
                }
                else if (subField.ArrayFields.Count > 0)
                {
                    this.AddHeaderForCurrentDataObjectField(dataObjectField.Identity.Id, subField.Identity.Id, ref mappedArray, ref columnCounter);
                    mappedArray[rowCounter, columnCounter] = this.GetArrayFieldsAsJson(subField, dataObject);
                    columnCounter++;
                }
                else if (subField.ObjectFields != null && subField.ObjectFields.Count > 0)
                {
                    this.ProcessObjectFieldAsComplex(subField, dataObject, rowCounter, ref mappedArray, ref columnCounter);
                }
            }
        }

        private void AddHeaderForCurrentDataObjectField(string parentFieldGuid, string currentFieldGuid, ref object[,] mappedArray, ref int columnCounter)
        {
            if (TenantWorkerSettings.AddHeaderToDataObjectListField)
            {
                if (mappedArray[0, columnCounter] == null)
                {
                    mappedArray[0, columnCounter] = parentFieldGuid + "_" + currentFieldGuid;
                }
            }
        }

        private string GetCurrentRowAsJson(DataObjectField dataObjectField, DataObject dataObject, int rowIndex)
        {
            DataObject updatedDataObject = new DataObject();
            updatedDataObject.ModelIdentity = dataObject.ModelIdentity;
            updatedDataObject.Fields = dataObjectField.ArrayFields[rowIndex].SubFields;

            return this.ConvertToJson(updatedDataObject, true);
        }

        private string GetArrayFieldsAsJson(DataObjectField dataObjectField, DataObject dataObject)
        {
            DataObject updatedDataObject = new DataObject();
            updatedDataObject.ModelIdentity = dataObject.ModelIdentity;
            updatedDataObject.ModelObjectType = dataObjectField.Identity.Id;
            updatedDataObject.Fields = new DataObjectFieldCollection();
            DataObjectField field = new DataObjectField();
            field.Identity = dataObjectField.Identity;
            field.ArrayFields = dataObjectField.ArrayFields;
            field.Type = DataModelFieldType.ObjectArray;
            updatedDataObject.Fields.Add(field);

            return this.ConvertToJson(updatedDataObject);
        }

        private string GetObjectFieldAsJson(DataObjectField dataObjectField, DataObject dataObject)
        {
            DataObject updatedDataObject = new DataObject();
            updatedDataObject.ModelIdentity = dataObject.ModelIdentity;
            updatedDataObject.ModelObjectType = dataObjectField.Identity.Id;
            updatedDataObject.Fields = new DataObjectFieldCollection();
            DataObjectField field = new DataObjectField();
            field.Identity = dataObjectField.Identity;
            field.ObjectFields = dataObjectField.ObjectFields;
            field.Type = DataModelFieldType.Object;
            updatedDataObject.Fields.Add(field);

            return this.ConvertToJson(updatedDataObject);
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Leaving this here for now")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "2d array is needed here")]
        private object[,] GetObjectFieldsAs2DArray(DataObjectFieldCollection objectFields)
        {
            object[,] mappedArray = null;
            int columnCounter = 0;
            int rowCounter = 0;

            if (objectFields != null && objectFields.Count > 0)
            {
                mappedArray = new object[1, objectFields.Count];

                foreach (var objectField in objectFields)
                {
                    if (objectField.Value != null)
                    {
                        mappedArray[rowCounter, columnCounter] = objectField.Value;
                    }
                    else if (objectField.ArrayFields != null && objectField.ArrayFields.Count > 0)
                    {
                        mappedArray[rowCounter, columnCounter] = this.GetArrayFieldsAs2DArray(objectField.ArrayFields);
                    }
                    else if (objectField.ObjectFields != null && objectField.ObjectFields.Count > 0)
                    {
                        mappedArray[rowCounter, columnCounter] = this.GetObjectFieldsAs2DArray(objectField.ObjectFields);
                    }
                    else
                    {
                        mappedArray[rowCounter, columnCounter] = null;
                    }

                    columnCounter++;
                }
            }

            return mappedArray;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Leaving this for now")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "Multi-dimensional is required")]
        private object[,] GetArrayFieldsAs2DArray(DataObjectArrayFieldCollection arrayFields)
        {
            object[,] mappedArray = null;
            int columnCounter = 0;
            int rowCounter = 0;

            if (arrayFields.Count > 0)
            {
                mappedArray = new object[arrayFields.Count, arrayFields[0].SubFields.Count];

                foreach (var arrayField in arrayFields)
                {
                    foreach (var subField in arrayField.SubFields)
                    {
                        if (subField.Value != null)
                        {
                            mappedArray[rowCounter, columnCounter] = subField.Value;
                        }
                        else if (subField.ArrayFields != null && subField.ArrayFields.Count > 0)
                        {
                            mappedArray[rowCounter, columnCounter] = this.GetArrayFieldsAs2DArray(subField.ArrayFields);
                        }
                        else if (subField.ObjectFields != null && subField.ObjectFields.Count > 0)
                        {
                            mappedArray[rowCounter, columnCounter] = this.GetObjectFieldsAs2DArray(subField.ObjectFields);
                        }
                        else
                        {
                            mappedArray[rowCounter, columnCounter] = null;
                        }

                        columnCounter++;
                    }

                    columnCounter = 0;
                    rowCounter++;
                }
            }

            return mappedArray;
        }

        private bool IsComplexVariableValue(object value)
        {
            return value is object[][] || value is object[,];
        }

        private DataObjectField GetDataObjectFieldById(DataObjectFieldCollection fields, string id)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            DataObjectField dataObjectField = null;

            foreach (DataObjectField field in fields)
            {
                if (field.Identity.Id == id)
                {
                    dataObjectField = field;
                }
                else
                {
                    if (field.ArrayFields.Count > 0)
                    {
                        dataObjectField = this.SearchInDataObjectArray(field.ArrayFields, id);
                        if (dataObjectField != null)
                        {
                            break;
                        }
                    }

                    if (field.ObjectFields.Count > 0)
                    {
                        dataObjectField = this.GetDataObjectFieldById(field.ObjectFields, id);
                    }
                }

                if (dataObjectField != null)
                {
                    break;
                }
            }

            return dataObjectField;
        }

        private string GetValueFromSource(DataObjectFieldCollection objectFields, string sourceFieldId)
        {
            foreach (var objectField in objectFields)
            {
                if (objectField.Type == DataModelFieldType.Object)
                {
                    var nestedValue = this.GetValueFromSource(objectField.ObjectFields, sourceFieldId);
                    if (nestedValue != null)
                    {
                        return nestedValue;
                    }

                    continue;
                }

                if (sourceFieldId == objectField.Identity.Id)
                {
                    if (objectField.Value != null)
                    {
                        return objectField.Value.ToString();
                    }
                }
            }

            return null;
        }

        private DataObjectArrayFieldCollection GetArrayFieldsFromSource(DataObjectFieldCollection objectFields, string sourceFieldId)
        {
            foreach (var objectField in objectFields)
            {
                if (objectField.Type == DataModelFieldType.Object)
                {
                    var nestedArrayFields = this.GetArrayFieldsFromSource(objectField.ObjectFields, sourceFieldId);
                    if (nestedArrayFields.Count > 0)
                    {
                        return nestedArrayFields;
                    }

                    continue;
                }

                if (sourceFieldId == objectField.Identity.Id)
                {
                    if (objectField.Type == DataModelFieldType.ObjectArray)
                    {
                        return objectField.ArrayFields;
                    }
                }
            }

            return new DataObjectArrayFieldCollection();
        }

        private void UpdateSourceArrayToTargetArrayField(DataObjectField targetField, DataObjectArrayFieldCollection sourceArrayFields)
        {
            bool isUpdated = false;

            var targetArrayCollection = new DataObjectArrayFieldCollection();

            foreach (var sourceArrayField in sourceArrayFields)
            {
                DataObjectArrayField targetArrayField = new DataObjectArrayField();

                foreach (var targetArraySubField in targetField.ArrayFields[0].SubFields)
                {
                    DataObjectField targetArrayDataObject = new DataObjectField();
                    targetArrayDataObject.Identity = targetArraySubField.Identity;
                    targetArrayDataObject.IsUnnamed = targetArraySubField.IsUnnamed;
                    targetArrayDataObject.Type = targetArraySubField.Type;
                    targetArrayDataObject.Value = targetArraySubField.Value;

                    var sourceArrayDataObject = sourceArrayField.SubFields.Find(i => i.Identity.Name.ToUpperInvariant() == targetArraySubField.Identity.Name.ToUpperInvariant());

                    if (sourceArrayDataObject != null)
                    {
                        if (sourceArrayDataObject.Type != DataModelFieldType.ObjectArray && sourceArrayDataObject.Type != DataModelFieldType.Object)
                        {
                            targetArrayDataObject.Value = sourceArrayDataObject.Value;
                            isUpdated = true;
                        }
                    }

                    targetArrayField.SubFields.Add(targetArrayDataObject);
                }

                targetArrayCollection.Add(targetArrayField);
            }

            if (isUpdated)
            {
                targetField.ArrayFields = targetArrayCollection;
            }
        }

        private DataListFieldMapping GetMatchedFieldMapping(DataListFieldMapping fieldData, DataObjectFieldCollection objectFields, string name, string id)
        {
            DataListFieldMapping data = null;
            foreach (var field in objectFields)
            {
                string objectField = name + "_" + field.Identity.Name.ToUpperInvariant();
                string objectFieldId = id + "_" + field.Identity.Id;

                data = fieldData.FieldName.ToUpperInvariant() == objectField || fieldData.VariableId.EndsWith(objectFieldId, StringComparison.OrdinalIgnoreCase) ? fieldData : null;

                if (data != null)
                {
                    break;
                }
                else if (data == null && field.Type == DataModelFieldType.Object && field.ObjectFields.Count > 0)
                {
                    data = this.GetMatchedFieldMapping(fieldData, field.ObjectFields, objectField, objectFieldId);
                    if (data != null)
                    {
                        break;
                    }
                }
            }

            return data;
        }

        private DataObjectField SearchInDataObjectArray(DataObjectArrayFieldCollection fields, string id)
        {
            ArgumentValidator.ValidateForNotNull("fields", fields);

            DataObjectField dataObjectField = null;

            foreach (DataObjectArrayField arrayField in fields)
            {
                dataObjectField = this.GetDataObjectFieldById(arrayField.SubFields, id);
                if (dataObjectField != null)
                {
                    break;
                }
            }

            return dataObjectField;
        }

        private object ConvertDataModelFieldValue(object newValue, DataModelFieldType dataModelFieldType, string fieldName)
        {
            try
            {
                VariableType varType = VariableConverter.GetVariableTypeFromDataObjectFieldType(dataModelFieldType);
                object convertedValue = null;

                if (newValue != null && string.IsNullOrEmpty(newValue.ToString()))
                {
                    convertedValue = string.Empty;
                }
                else if (newValue != null)
                {
                    if (varType == VariableType.Date || (varType == VariableType.String && newValue is DateTime))
                    {
                        newValue = DateHelper.ConvertJsonDateStringToDateTime(VariableConverter.ConvertToUniversalTime(newValue, VariableDateFormat.ISO8601DateTimeWithMilliSeconds).ToString());
                    }

                    convertedValue = VariableConverter.ConvertVariableValue(newValue, varType, string.Empty, string.Empty, false, false, false, false, false, false, true);

                    if (varType == VariableType.Date)
                    {
                        if (!VariableConverter.IsISODateTimeFormat(Convert.ToString(convertedValue, CultureInfo.InvariantCulture)))
                        {
                            convertedValue = VariableConverter.ConvertToUniversalTime(convertedValue, VariableDateFormat.ISO8601DateTimeWithMilliSeconds);
                        }
                    }
                }

                return convertedValue;
            }
            catch (System.FormatException e)
            {
                if (dataModelFieldType == DataModelFieldType.Date)
                {
                    var eroorMsg = ErrorStrings.GetErrorString(ErrorCode.DataObjectValueConversionError);
                    if (e.Message == eroorMsg)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.DataObjectInvalidDateFormat, fieldName));
                    }
                }

                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.DataObjectFieldValueConversionError, fieldName));
            }
        }

        private VariableCollection GetMappedVariables(DataObject dataObject)
        {
            VariableCollection variableCollection = new VariableCollection();
            DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();

            if (dataObject.DataObjectVariableFieldMappingCollection != null)
            {
                dataObject.DataObjectVariableFieldMappingCollection.ForEach(dataObjectfield =>
                {
                    string fieldIDs = dataObjectfield.DataObjectVariableFieldId.Substring(dataObjectfield.DataObjectVariableFieldId.LastIndexOf("_", StringComparison.CurrentCulture) + 1);
                    var foundDobjectField = dataObjectProcessor.GetObjectFieldById(dataObject.Fields, fieldIDs);
                    if (foundDobjectField != null)
                    {
                        Variable updatedVariable = new Variable();
                        updatedVariable.Identity.Id = dataObjectfield.MappedVariableId;
                        updatedVariable.Value = foundDobjectField.Value;
                        variableCollection.Add(updatedVariable);
                    }
                });
            }

            return variableCollection;
        }

        private void SingleRowReturnVariable(DataObjectField dataObjectField, DataModelField mappedField, UpdateDataListVariableAction updateDataListVariableAction, DataListVariableActionOutput dataListVariableActionOutput, DataObjectArrayField currentField)
        {
            if (updateDataListVariableAction.IsTopLevelMapping)
            {
                DataObject dataObject = new DataObject();
                dataObjectField.Identity = mappedField.Identity;
                dataObjectField.Type = DataModelFieldType.ObjectArray;
                DataListFieldMapping fieldData = updateDataListVariableAction.FieldData[0];
                if (fieldData != null && fieldData.Value != null)
                {
                    var jsonValues = this.GetKeyValuePairsFromJson(fieldData.Value.ToString());
                    foreach (var data in jsonValues)
                    {
                        foreach (var keyValuePair in data)
                        {
                            var keyValue = currentField.SubFields.Find(i => i.Identity.Name == keyValuePair.Key);
                            if (keyValue != null)
                            {
                                dataObjectField.ArrayFields = new DataObjectArrayFieldCollection();
                                dataObjectField.ArrayFields.Add(currentField);
                                dataObject.Fields.Add(dataObjectField);
                            }
                        }
                    }
                }

                if (dataObject.Fields.Count > 0)
                {
                    dataListVariableActionOutput.DataListVariableValue = this.ConvertToJson(dataObject);
                }
                else
                {
                    dataListVariableActionOutput.DataListVariableValue = updateDataListVariableAction.FieldData[0].Value;
                }
            }
            else
            {
                foreach (var field in updateDataListVariableAction.FieldData)
                {
                    var mappedFieldData = this.GetDataObjectFieldById(currentField.SubFields, field.VariableId.Remove(0, field.VariableId.LastIndexOf("_", StringComparison.Ordinal) + 1));
                    if (mappedFieldData != null)
                    {
                        DataListFieldMapping dataListFieldMapping = new DataListFieldMapping();
                        dataListFieldMapping.VariableId = field.Value.ToString();
                        if (mappedFieldData.Type == DataModelFieldType.Object || mappedFieldData.Type == DataModelFieldType.ObjectArray)
                        {
                            using (JTokenWriter writer = new JTokenWriter())
                            {
                                DataObjectField tempField = new DataObjectField();
                                if (mappedFieldData.Type == DataModelFieldType.ObjectArray)
                                {
                                    if (mappedFieldData.ArrayFields.Count > 0)
                                    {
                                        tempField.ObjectFields.AddRange(mappedFieldData.ArrayFields[0].SubFields);
                                    }

                                    tempField.Type = DataModelFieldType.Object;
                                    this.BuildJsonForObjectField(writer, tempField);
                                }
                                else
                                {
                                    this.BuildJsonForObjectField(writer, mappedFieldData);
                                }

                                if (writer.Token.HasValues)
                                {
                                    JObject jToken = (JObject)writer.Token;
                                    dataListFieldMapping.Value = jToken.ToString();
                                }
                                else
                                {
                                    writer.WriteStartObject();
                                    writer.WriteEndObject();
                                    dataListFieldMapping.Value = writer.Token.ToString();
                                }
                            }
                        }
                        else
                        {
                            dataListFieldMapping.Value = mappedFieldData.Value;
                        }

                        dataListFieldMapping.FieldName = field.FieldName;
                        dataListVariableActionOutput.VariableMappings.Add(dataListFieldMapping);
                    }
                }
            }
        }

        private DataModelField GetDataModelField(DataModelFieldCollection fields, string currentFieldId)
        {
            DataModelField requiredField = null;
            foreach (DataModelField subField in fields)
            {
                if (subField.Identity.Id == currentFieldId)
                {
                    requiredField = subField;
                    break;
                }
                else
                {
                    if (subField.Type == DataModelFieldType.Object || subField.Type == DataModelFieldType.ObjectArray)
                    {
                        if (subField.SubFields.Count > 0)
                        {
                            requiredField = this.GetDataModelField(subField.SubFields, currentFieldId);

                            if (requiredField != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return requiredField;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private DataModelField GetDataModelFieldForGetRow(DataModelFieldCollection fields, string currentFieldId)
        {
            DataModelField requiredField = null;
            foreach (DataModelField subField in fields)
            {
                if (subField.Identity.Id == currentFieldId)
                {
                    requiredField = subField;
                    break;
                }
                else
                {
                    if (subField.Type == DataModelFieldType.Object || subField.Type == DataModelFieldType.ObjectArray)
                    {
                        if (subField.SubFields.Count > 0)
                        {
                            requiredField = this.GetDataModelFieldForGetRow(subField.SubFields, currentFieldId);

                            if (requiredField != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return requiredField;
        }

        private bool IsNullableField(DataModelFieldType type)
        {
            switch (type)
            {
                case DataModelFieldType.Text:
                case DataModelFieldType.Number:
                case DataModelFieldType.Date:
                    return true;
            }

            return false;
        }

        private void GetArrayFieldsWithinObject(DataObjectField dataObjectField, JArray token, DataModel dataModel, string listFieldReferenceId)
        {
            foreach (var objectField in dataObjectField.ObjectFields)
            {
                if (objectField.Type == DataModelFieldType.ObjectArray && objectField.Identity.Id == listFieldReferenceId)
                {
                    this.AddRuntimeArrayFields(token.Value<JArray>(), objectField, dataModel);
                }
                else if (objectField.ObjectFields.Count > 0)
                {
                    this.GetArrayFieldsWithinObject(objectField, token, dataModel, listFieldReferenceId);
                }
            }
        }

        private bool compareFieldValueForNullValue(object currentFieldValue, object itemValue, OperatorType operatorType)
        {
            bool isMatchingField = true;

            switch (operatorType)
            {
                case OperatorType.Equals:
                    if (currentFieldValue != itemValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                case OperatorType.NotEqualTo:
                    if (currentFieldValue == itemValue)
                    {
                        isMatchingField = false;
                    }

                    break;
                default:
                    isMatchingField = false;
                    break;
            }

            return isMatchingField;
        }
    }
}
