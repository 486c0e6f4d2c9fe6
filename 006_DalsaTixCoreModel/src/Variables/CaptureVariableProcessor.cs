/*
 * Reads and writes the fields of capture documents and folders for workflow variables, and creates
 * and fetches capture document files, all through the capture document service.
 * ProcessPotentialField splits a variable id into variable, field and attribute parts.
 * ProcessCaptureField then queues a RuntimeCaptureVariableField for each document or folder field
 * that is referenced. RetrieveOrUpdateCaptureVariableFields groups the queued fields by instance
 * id and makes one service call per instance, or per attribute when reading attributes.
 * SetValuesInvariableCollection copies the fetched values into the matching sub-variables and
 * converts collection values into jagged arrays or JSON. The instance id of a capture variable
 * lives in an XML value whose root is FolderVariableValue for folders and DocumentVariableValue
 * for any other type.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Integration.Common.Xml;

    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using PropertyData = DalsaTix.Core.Model.Capture.PropertyData;
    using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
    using FieldProperties = DalsaTix.Core.Model.Capture.FieldProperties;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

    /// <summary>
    /// Stateless helpers: every method works only on its arguments and on service channels that it
    /// opens and disposes itself, so callers can use them in any order.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
    public static class CaptureVariableProcessor
    {
        /// <summary>
        /// Returns true only when varID is recognised as a field id and the base type is None or
        /// allows fields; varID, fieldID and attributeId are then split apart by RemoveVarIdPrefix.
        /// In every other case, '@' in varID becomes '_', fieldID is cleared, attributeId is left
        /// as passed in, and false is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Value will never be null")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        public static bool ProcessPotentialField(
            VariableType baseVariableType,
            ref string varID,
            ref string fieldID,
            ref string attributeId)
        {
            if (Variable.IsFieldId(varID).IsField)
            {
                if (baseVariableType == VariableType.None || Variable.CanDataTypeHaveFields(baseVariableType))
                {
                    RemoveVarIdPrefix(ref varID, ref fieldID, ref attributeId);
                    return true;
                }
            }

            varID = varID.Replace('@', '_');
            fieldID = string.Empty;

            return false;
        }

        /// <summary>
        /// Returns true only for plain variables (CaptureVariableType.Variable), which need no
        /// field work. For a document or folder it returns false. The instance id comes from value,
        /// either as raw text or from its XML. An empty instance id throws
        /// InvalidCaptureVariableType, and a field is queued only when fieldId is not empty. The
        /// value argument is read but never reassigned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Internal processing, no need to create a class here")]
        public static bool ProcessCaptureField(
            string captureVariableId,
            CaptureVariableType type,
            string fieldId,
            string attributeId,
            ref string value,
            object fieldValue,
            RuntimeCaptureVariableFieldCollection fieldCollection)
        {
            ArgumentValidator.ValidateForNotNull("fieldCollection", fieldCollection);

            if (type != CaptureVariableType.Variable)
            {
                // Non-XML input is used as the instance id as it stands, so only an empty or null
                // value, or an XML InstanceId node with empty text, reaches the throw below.
                string instanceId = GetInstanceIdFromCaptureVariable(type, value);

                if (string.IsNullOrEmpty(instanceId))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCaptureVariableType, null, captureVariableId);
                }

                // The queued field carries fieldValue, which is the data later written by an
                // update pass, together with the ids needed to group it by instance.
                if (!string.IsNullOrEmpty(fieldId))
                {
                    RuntimeFieldIdentity runtimeFieldIdentity = new RuntimeFieldIdentity(fieldId);
                    RuntimeCaptureVariableField field = new RuntimeCaptureVariableField(instanceId, runtimeFieldIdentity, attributeId, type, captureVariableId, fieldValue);
                    fieldCollection.Add(field);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses variableValue as XML and sets the text of its InstanceId element to instanceId.
        /// If the root element or the InstanceId child is missing, the document is returned
        /// unchanged and re-serialised through InnerXml.
        /// </summary>
        public static string UpdateInstanceIdInCaptureVariable(CaptureVariableType type, string instanceId, string variableValue)
        {
            XmlDocument xDoc = XmlHelper.GetXmlDocument(variableValue, null);

            // Every type other than Folder, CaptureVariableType.Variable included, is looked up
            // under the document root name.
            var nameInstanced = "DocumentVariableValue";

            if (type == CaptureVariableType.Folder)
            {
                nameInstanced = "FolderVariableValue";
            }

            var xRoot = xDoc.SelectSingleNode(nameInstanced) as XmlElement;

            if (xRoot != null)
            {
                var xTypeID = xRoot.SelectSingleNode("InstanceId") as XmlElement;

                if (xTypeID != null)
                {
                    xTypeID.InnerText = instanceId;
                }
            }

            return xDoc.InnerXml;
        }

        /// <summary>
        /// Replaces the value of a document or folder variable with its instance id and reports the
        /// variable as a String. For example, an XML value whose InstanceId is D1 becomes the plain
        /// string D1, and varType is set to VariableType.String.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "A reference is more suitable than a new short class")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "A reference is more suitable than a new short class")]
        public static void ProcessCaptureVariable(CaptureVariableType type, ref short varType, ref VariableSummary variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);

            string value = variable.Value.ToString();
            string instanceId = GetInstanceIdFromCaptureVariable(type, value);
            varType = (short)VariableType.String;
            variable.Value = instanceId;
        }

        /// <summary>
        /// Either reads or writes every field in fieldCollection, depending on retrieve. First the
        /// fields are sorted into eight dictionaries keyed by instance id: document or folder,
        /// values or attributes, read or write. Then one channel is used for calls made per
        /// instance. When reading, the results are stored back into fieldCollection. When writing,
        /// the values already held by the fields are sent. loggedOnResource and
        /// associatedResourceGroups are only passed to the field value calls, not to the property
        /// or attribute calls.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed here")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "For now its ok")]
        public static void RetrieveOrUpdateCaptureVariableFields(
            RuntimeCaptureVariableFieldCollection fieldCollection,
            bool retrieve,
            ResourceIdentity loggedOnResource = null,
            ResourceSummaryCollection associatedResourceGroups = null)
        {
            ArgumentValidator.ValidateForNotNull("fieldCollection", fieldCollection);

            // One ReportingData instance, with this fixed station name, is reused for every
            // service call in this pass.
            ReportingData reportingData = new ReportingData { Station = "TaldeRo" };

            // The channel factory is disposed at the end of the using block, so the proxy must not
            // be kept beyond this method.
            using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService proxy = captureDocumentServiceFactory.CreateChannel();

                // Document Fields to retrieve data
                Dictionary<string, RuntimeFieldIdentityCollection> documentFieldValuesToRetrieve = new Dictionary<string, RuntimeFieldIdentityCollection>();

                // Folder Fields to retrieve data
                Dictionary<string, RuntimeFieldIdentityCollection> folderFieldValuesToRetrieve = new Dictionary<string, RuntimeFieldIdentityCollection>();

                // Document Fields Attributes to retrieve data
                Dictionary<string, RuntimeFieldIdentityAttributeCollection> documentFieldAttributesValuesToRetrieve = new Dictionary<string, RuntimeFieldIdentityAttributeCollection>();

                // Folder Fields Attributes to retrieve data
                Dictionary<string, RuntimeFieldIdentityAttributeCollection> folderFieldAttributesValuesToRetrieve = new Dictionary<string, RuntimeFieldIdentityAttributeCollection>();

                // Document Fields to update data
                Dictionary<string, RuntimeFieldCollection> documentFieldValuesAndValuesToUpdate = new Dictionary<string, RuntimeFieldCollection>();

                // Folder Fields to update data
                Dictionary<string, RuntimeFieldCollection> folderFieldValuesAndValuesToUpdate = new Dictionary<string, RuntimeFieldCollection>();

                // Document Fields Attributes to update data
                Dictionary<string, FieldPropertiesCollection> documentFieldAttributesValuesAndValuesToUpdate = new Dictionary<string, FieldPropertiesCollection>();

                // Folder Fields Attributes to update data
                Dictionary<string, FieldPropertiesCollection> folderFieldAttributesValuesAndValuesToUpdate = new Dictionary<string, FieldPropertiesCollection>();

                // A field whose type is not Document is handled as a folder field, so a
                // Variable-typed field here would be sent to the folder calls.
                foreach (RuntimeCaptureVariableField field in fieldCollection)
                {
                    if (field.CaptureVariableType == CaptureVariableType.Document)
                    {
                        // When reading, a field with an AttributeId is queued for both a value
                        // read and an attribute read. When writing, it goes to exactly one list:
                        // attributes if AttributeId is set, values otherwise.
                        if (retrieve)
                        {
                            CreateCaptureVariableFieldsToRetrieveValues(field, ref documentFieldValuesToRetrieve);
                            CreateCaptureVariableFieldAttributesToRetrieveValues(field, ref documentFieldAttributesValuesToRetrieve);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(field.AttributeId))
                            {
                                CreateCaptureVariableFieldAttributesToUpdateValues(field, true, ref documentFieldAttributesValuesAndValuesToUpdate);
                            }
                            else
                            {
                                CreateCaptureVariableFieldsToUpdateValues(field, true, ref documentFieldValuesAndValuesToUpdate);
                            }
                        }
                    }
                    else
                    {
                        if (retrieve)
                        {
                            CreateCaptureVariableFieldsToRetrieveValues(field, ref folderFieldValuesToRetrieve);
                            CreateCaptureVariableFieldAttributesToRetrieveValues(field, ref folderFieldAttributesValuesToRetrieve);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(field.AttributeId))
                            {
                                CreateCaptureVariableFieldAttributesToUpdateValues(field, false, ref folderFieldAttributesValuesAndValuesToUpdate);
                            }
                            else
                            {
                                CreateCaptureVariableFieldsToUpdateValues(field, false, ref folderFieldValuesAndValuesToUpdate);
                            }
                        }
                    }
                }

                // A single CaptureObject is reused as the call context. Only its DocumentId or
                // FolderId is set per instance, and the other id is cleared between the loops so
                // that a folder call never carries a document id left over from an earlier loop.
                var contextInformation = new CaptureObject();

                if (retrieve)
                {
                    // Retrieve Document Values
                    foreach (var item in documentFieldValuesToRetrieve)
                    {
                        // Each document instance gets one batched value read for all its queued
                        // field identities. For example, two fields of document D1 become one
                        // GetDocumentFieldValues call with a two-item collection.
                        DocumentFieldValueCollection fieldValues = new DocumentFieldValueCollection();
                        contextInformation.DocumentId = item.Key;

                        try
                        {
                            // Only FaultException from the value read is turned into an
                            // InvalidDocumentVariable user exception. Other exceptions, and any
                            // fault raised by GetDocumentProperties, pass through unwrapped.
                            fieldValues = proxy.GetDocumentFieldValues(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value, loggedOnResource, associatedResourceGroups);
                        }
                        catch (System.ServiceModel.FaultException faultException)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidDocumentVariable, faultException);
                        }

                        PropertyDataCollection fieldProperties = proxy.GetDocumentProperties(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value);

                        // Assign the processed value to variable id
                        fieldCollection.SetFieldValuesFromCollection(item.Key, item.Value, fieldValues, fieldProperties);
                    }

                    // Clears the document id left by the previous loop so that the folder calls
                    // carry only FolderId.
                    contextInformation.DocumentId = string.Empty;
                    contextInformation.FolderId = string.Empty;

                    // Retrieve Folder Values
                    foreach (var item in folderFieldValuesToRetrieve)
                    {
                        // The folder loop mirrors the document loop: one batched value read and
                        // one property read per folder instance, and faults from the value read
                        // are reported as InvalidFolderIdVariable.
                        contextInformation.FolderId = item.Key;
                        FolderFieldValueCollection fieldValues = new FolderFieldValueCollection();

                        try
                        {
                            fieldValues = proxy.GetFolderFieldValues(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value, loggedOnResource, associatedResourceGroups);
                        }
                        catch (System.ServiceModel.FaultException faultException)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFolderIdVariable, faultException);
                        }

                        PropertyDataCollection fieldProperties = proxy.GetFolderProperties(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value);
                        fieldCollection.SetFieldValuesFromCollection(item.Key, item.Value, fieldValues, fieldProperties);
                    }

                    contextInformation.DocumentId = string.Empty;
                    contextInformation.FolderId = string.Empty;

                    // Retrieve Folder Fields Attributes
                    foreach (var item in folderFieldAttributesValuesToRetrieve)
                    {
                        // Attributes are read one at a time, one GetFieldPropertyValue call per
                        // field and attribute pair. The boolean true marks folder fields here, and
                        // false marks document fields in the next loop.
                        contextInformation.FolderId = item.Key;
                        foreach (RuntimeFieldIdentityAttribute fieldAttribute in item.Value)
                        {
                            // A fault from an attribute read is not wrapped, so it reaches the
                            // caller as raised by the proxy.
                            PropertyData fieldProperty = proxy.GetFieldPropertyValue(GlobalSettings.SystemSessionId, reportingData, contextInformation, true, fieldAttribute.FieldIdentity, fieldAttribute.FieldAttribute);
                            fieldCollection.SetFieldAttributesValue(item.Key, fieldAttribute.FieldIdentity, fieldAttribute.FieldAttribute, fieldProperty, true);
                        }
                    }

                    contextInformation.DocumentId = string.Empty;
                    contextInformation.FolderId = string.Empty;

                    // Retrieve Document Fields Attributes
                    foreach (var item in documentFieldAttributesValuesToRetrieve)
                    {
                        contextInformation.DocumentId = item.Key;
                        foreach (RuntimeFieldIdentityAttribute fieldAttribute in item.Value)
                        {
                            PropertyData fieldProperty = proxy.GetFieldPropertyValue(GlobalSettings.SystemSessionId, reportingData, contextInformation, false, fieldAttribute.FieldIdentity, fieldAttribute.FieldAttribute);
                            fieldCollection.SetFieldAttributesValue(item.Key, fieldAttribute.FieldIdentity, fieldAttribute.FieldAttribute, fieldProperty, false);
                        }
                    }
                }
                else
                {
                    // Updates start with both ids cleared, because the shared context object is
                    // new at this point but is reused for every update call that follows.
                    contextInformation.DocumentId = string.Empty;
                    contextInformation.FolderId = string.Empty;

                    // Update Document Values
                    foreach (var item in documentFieldValuesAndValuesToUpdate)
                    {
                        contextInformation.DocumentId = item.Key;
                        // Writes all queued field values of one document in a single call. Only
                        // fields allowed by IsDocumentFieldAllowedToUpdate were queued.
                        proxy.UpdateDocumentFieldValues(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value, loggedOnResource, associatedResourceGroups);
                    }

                    foreach (var item in documentFieldAttributesValuesAndValuesToUpdate)
                    {
                        // Attribute updates take the document id directly as item.Key instead of
                        // through contextInformation, so the context ids do not affect these
                        // calls.
                        proxy.UpdateDocumentFieldPropertyValues(GlobalSettings.SystemSessionId, reportingData, item.Key, item.Value);
                    }

                    contextInformation.DocumentId = string.Empty;
                    contextInformation.FolderId = string.Empty;

                    // Update Folder Values
                    foreach (var item in folderFieldValuesAndValuesToUpdate)
                    {
                        // Folder field values are written per folder instance in the same way as
                        // document values. The folder id travels in the shared context.
                        contextInformation.FolderId = item.Key;
                        proxy.UpdateFolderFieldValues(GlobalSettings.SystemSessionId, reportingData, contextInformation, item.Value, loggedOnResource, associatedResourceGroups);
                    }

                    foreach (var item in folderFieldAttributesValuesAndValuesToUpdate)
                    {
                        // As with documents, folder attribute updates take the instance id as an
                        // argument, and each FieldProperties entry groups every attribute of one
                        // field.
                        proxy.UpdateFolderFieldPropertyValues(GlobalSettings.SystemSessionId, reportingData, item.Key, item.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the values held by the runtime fields into the sub-variables of
        /// variableCollection. Each sub-variable is found by the id CaptureVariableId_FieldId, with
        /// _AttributeId added when an attribute is set. A sub-variable that is not found is
        /// skipped. The type and value are set and the display name is rewritten. An empty
        /// variableCollection leaves everything untouched.
        /// </summary>
        public static void SetValuesInvariableCollection(
            RuntimeCaptureVariableFieldCollection fieldCollection,
            VariableCollection variableCollection)
        {
            ArgumentValidator.ValidateForNotNull("fieldCollection", fieldCollection);
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            if (variableCollection.Count > 0)
            {
                foreach (RuntimeCaptureVariableField field in fieldCollection)
                {
                    string separator = "_";
                    // Set default display name
                    string variableId = field.CaptureVariableId + separator + field.RuntimeField.Id;

                    if (!string.IsNullOrEmpty(field.AttributeId))
                    {
                        variableId = variableId + separator + field.AttributeId;
                    }

                    Variable subVariable = variableCollection.FindVariable(variableId);

                    if (subVariable != null)
                    {
                        // The order of the checks matters. A null value on an array field becomes
                        // Complex and stays null. A supported collection becomes Complex and is
                        // converted to a jagged array. A BarcodeCollection becomes a DataObject
                        // holding JSON. Anything else takes the type mapped from FieldType.
                        if (field.CaptureVariableType == CaptureVariableType.Document)
                        {
                            if (field.DocumentFieldValue.Value == null &&
                                field.FieldType != null && field.FieldType.IsArray)
                            {
                                subVariable.VariableType = VariableType.Complex;
                            }
                            else if (field.DocumentFieldValue.Value != null &&
                                IsDocumentFieldValueComplexType(field.DocumentFieldValue.Value))
                            {
                                subVariable.VariableType = VariableType.Complex;
                                // The converted jagged array is written back into the runtime
                                // field itself, not only into the sub-variable, so later readers
                                // of DocumentFieldValue see the array instead of the collection.
                                object[][] jaggedArrayValue = ConvertCoreModelObjectToJaggedArray(field.DocumentFieldValue.Value);
                                field.DocumentFieldValue.Value = jaggedArrayValue;
                            }
                            else if (field.DocumentFieldValue.Value != null &&
                                IsDocumentFieldValueDataObjectType(field.DocumentFieldValue.Value))
                            {
                                subVariable.VariableType = VariableType.DataObject;
                                BarcodeCollection barcodes = (BarcodeCollection)field.DocumentFieldValue.Value;

                                if (barcodes != null)
                                {
                                    // The barcode JSON likewise replaces the collection stored on
                                    // the runtime field.
                                    field.DocumentFieldValue.Value = barcodes.ToDataModelJson();
                                }
                            }
                            else
                            {
                                subVariable.VariableType = VariableConverter.GetRuntimeCaptureFieldTypeAsVariableType(field.FieldType);
                            }

                            subVariable.Value = field.DocumentFieldValue.Value;
                        }
                        else
                        {
                            // Folder values have no collection conversion: only a null value on an
                            // array field is marked Complex, and every other case takes the mapped
                            // field type.
                            if (field.FolderFieldValue.Value == null &&
                                field.FieldType != null && field.FieldType.IsArray)
                            {
                                subVariable.VariableType = VariableType.Complex;
                            }
                            else
                            {
                                subVariable.VariableType = VariableConverter.GetRuntimeCaptureFieldTypeAsVariableType(field.FieldType);
                            }

                            subVariable.Value = field.FolderFieldValue.Value;
                        }

                        // Change default display name
                        subVariable.Identity.DisplayName = field.CaptureVariableId;

                        if (!string.IsNullOrEmpty(field.FieldName))
                        {
                            subVariable.Identity.DisplayName = subVariable.Identity.DisplayName + "." + field.FieldName;
                        }

                        if (!string.IsNullOrEmpty(field.AttributeName))
                        {
                            subVariable.Identity.DisplayName = subVariable.Identity.DisplayName + "." + field.AttributeName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the type id from a capture variable's XML: the DocumentType or FolderType child of
        /// the matching root. An empty string is returned when the root or the child is missing.
        /// Unlike GetInstanceIdFromCaptureVariable, it does not check first that varValue is XML.
        /// </summary>
        public static string GetTypeIdFromCaptureVariable(CaptureVariableType type, string varValue)
        {
            string typeId = string.Empty;

            XmlData xmlData = new XmlData(varValue);
            System.Xml.XPath.XPathNavigator xPathNavigator = xmlData.XmlDocument.CreateNavigator();

            var nameInstanced = "DocumentVariableValue";

            if (type == CaptureVariableType.Folder)
            {
                nameInstanced = "FolderVariableValue";
            }

            var xRoot = xPathNavigator.SelectSingleNode(nameInstanced);

            // The child name follows the same Folder-versus-everything-else split as the root
            // name.
            var instanceIdNodeName = "DocumentType";

            if (type == CaptureVariableType.Folder)
            {
                instanceIdNodeName = "FolderType";
            }

            if (xRoot != null)
            {
                var xInstanceId = xRoot.SelectSingleNode(instanceIdNodeName);

                if (xInstanceId != null)
                {
                    typeId = xInstanceId.Value;
                }
            }

            return typeId;
        }

        /// <summary>
        /// Returns the instance id of a capture variable. Non-XML input is returned unchanged, so a
        /// plain id passes straight through. For XML input the InstanceId child of the matching
        /// root is returned, and when that root or child is missing the whole XML string itself is
        /// returned.
        /// </summary>
        public static string GetInstanceIdFromCaptureVariable(CaptureVariableType type, string varValue)
        {
            string instanceId = varValue;

            if (XmlValidation.IsXml(varValue))
            {
                XmlData xmlData = new XmlData(varValue);
                System.Xml.XPath.XPathNavigator xPathNavigator = xmlData.XmlDocument.CreateNavigator();

                var nameInstanced = "DocumentVariableValue";

                if (type == CaptureVariableType.Folder)
                {
                    nameInstanced = "FolderVariableValue";
                }

                var xRoot = xPathNavigator.SelectSingleNode(nameInstanced);

                if (xRoot != null)
                {
                    var xInstanceId = xRoot.SelectSingleNode("InstanceId");

                    if (xInstanceId != null)
                    {
                        instanceId = xInstanceId.Value;
                    }
                }
            }

            return instanceId;
        }

        /// <summary>
        /// Creates a new capture document from sourceFileData and returns the id the service
        /// assigns to it. The content is either decoded from Base64 text or taken as a byte array,
        /// and the MIME type is derived from the file type enum's name.
        /// </summary>
        public static string CreateCaptureDocument(CaptureDocumentSourceFileData sourceFileData)
        {
            ArgumentValidator.ValidateForNotNull("sourceFileData", sourceFileData);

            using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService proxy = captureDocumentServiceFactory.CreateChannel();

                DocumentDataInput documentDataInput = new DocumentDataInput();
                // Base64 decoding is used only when the flag is set and a value is present. With
                // the flag set but Value null, the else branch runs and Data becomes null.
                if (sourceFileData.UseBase64Data && (sourceFileData.Value != null))
                {
                    // To convert the base64 content to Array
                    documentDataInput.Data = ConvertBase64DataToArray(sourceFileData.Value.ToString());
                }
                else
                {
                    // To convert the Data, set a array of bytes
                    documentDataInput.Data = sourceFileData.Value as byte[];
                }

                documentDataInput.MimeType = Utils.ToMimeType(sourceFileData.FileType.ToString());

                // The fixed activity type and trailing numeric argument are passed to the service
                // unchanged. Only the DocumentId of the returned result is used.
                return proxy.CreateDocument3(GlobalSettings.SystemSessionId, null, (ActivityType)6, null, null, null, documentDataInput, -1).DocumentId;
            }
        }

        /// <summary>
        /// Fetches a capture document's file and returns it either as a byte array or as a
        /// MemoryStream positioned for reading. A fileType of -1 leaves the requested file type
        /// empty, and any other value is sent as the DocumentFileType name. A null stream from the
        /// service ends in the SetDocumentFileDataEmptyResult user exception.
        /// </summary>
        public static object GetCaptureDocumentFileData(string documentId, short fileType, bool returnByteArray)
        {
            Stream resultStream = null;

            using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService proxy = captureDocumentServiceFactory.CreateChannel();

                DocumentFileOptions fileOptions = new DocumentFileOptions { FileType = string.Empty };

                if (fileType != -1)
                {
                    fileOptions.FileType = ((DalsaTix.Core.Model.Enumerations.DocumentFileType)fileType).ToString();
                }

                resultStream = proxy.GetDocumentFile(GlobalSettings.SystemSessionId, null, documentId, fileOptions);

                if (resultStream != null)
                {
                    // The service stream is disposed in every case except when it is itself the
                    // MemoryStream being returned. A byte-array result, or a stream that was
                    // copied into a new MemoryStream, releases the original.
                    bool keepStream = false;

                    try
                    {
                        if (returnByteArray)
                        {
                            return ConvertStreamToArray(resultStream);
                        }
                        else
                        {
                            MemoryStream memoryStream = ConvertStreamToMemoryStream(resultStream);
                            // ConvertStreamToMemoryStream returns its input unchanged when it is
                            // already a MemoryStream, and this reference check detects that case
                            // so the stream handed to the caller is not disposed.
                            keepStream = object.ReferenceEquals(memoryStream, resultStream);
                            return memoryStream;
                        }
                    }
                    finally
                    {
                        if (!keepStream)
                        {
                            resultStream.Dispose();
                        }
                    }
                }
            }

            throw ExceptionHandler.CreateUserException(ErrorCode.SetDocumentFileDataEmptyResult, null);
        }

        /// <summary>
        /// Wraps raw document content for CreateCaptureDocument. A byte array is kept as it is. A
        /// Stream is read fully into a byte array. Anything else is taken as a string with
        /// UseBase64Data set. Input of any other type leaves Value null and the flag set, which
        /// CreateCaptureDocument then treats as having no data.
        /// </summary>
        public static CaptureDocumentSourceFileData CreateCaptureDocumentSourceFileDataInstance(object data, short fileType)
        {
            bool useBase64Data = false;
            bool isStream = false;

            object dataValue = data as byte[];

            // isStream is set as soon as the byte-array cast fails, even for a string. That is
            // harmless, because the string case enters the first branch below and never reads
            // isStream.
            if (dataValue == null)
            {
                dataValue = data as Stream;
                isStream = true;
            }

            if (dataValue == null)
            {
                dataValue = data as string;
                useBase64Data = true;
            }
            else if (isStream)
            {
                // The caller's stream is read from its current position, unless it is already a
                // MemoryStream, which is used whole. The caller's stream is not disposed here.
                dataValue = ConvertStreamToArray(ConvertStreamToMemoryStream(dataValue as Stream));
            }

            return new CaptureDocumentSourceFileData
            {
                FileType = (DalsaTix.Core.Model.Enumerations.DocumentFileType)fileType,
                UseBase64Data = useBase64Data,
                Value = dataValue
            };
        }

        /// <summary>
        /// Returns the argument itself when it is already a MemoryStream, without rewinding it, and
        /// returns null for a null argument. Any other stream is copied from its current position
        /// into a new MemoryStream, which is rewound to the start so the caller can read it.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MemoryStream may not be disposed and is required for outer sending.")]
        private static MemoryStream ConvertStreamToMemoryStream(Stream stream)
        {
            MemoryStream ms = stream as MemoryStream;

            if ((ms == null) && (stream != null))
            {
                ms = new MemoryStream();
                stream.CopyTo(ms);

                // Rewind memory stream after copy is complete
                ms.Seek(0, System.IO.SeekOrigin.Begin);
            }

            return ms;
        }

        private static byte[] ConvertStreamToArray(Stream stream)
        {
            // MemoryStream.ToArray copies the whole buffer whatever the current Position, so a
            // stream that is already a MemoryStream yields all its bytes, including any before its
            // position.
            return ConvertStreamToMemoryStream(stream).ToArray();
        }

        private static byte[] ConvertBase64DataToArray(string base64Data)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // and this method lets that exception through.
            return Convert.FromBase64String(base64Data);
        }

        /// <summary>
        /// Appends the field's identity to the list for its instance id and creates the list on
        /// first use. Duplicates are not filtered, so the same field referenced twice is requested
        /// twice.
        /// </summary>
        private static void CreateCaptureVariableFieldsToRetrieveValues(
            RuntimeCaptureVariableField field,
            ref Dictionary<string, RuntimeFieldIdentityCollection> captureFields)
        {
            if (captureFields.ContainsKey(field.InstanceId))
            {
                captureFields[field.InstanceId].Add(field.RuntimeField);
            }
            else
            {
                RuntimeFieldIdentityCollection runtimeFields = new RuntimeFieldIdentityCollection();
                runtimeFields.Add(field.RuntimeField);
                captureFields[field.InstanceId] = runtimeFields;
            }
        }

        private static void CreateCaptureVariableFieldAttributesToRetrieveValues(
            RuntimeCaptureVariableField field,
            ref Dictionary<string,
            RuntimeFieldIdentityAttributeCollection> captureFieldsAttributes)
        {
            // Only fields with an attribute are queued here. Each entry pairs the field identity
            // with the attribute id wrapped as a RuntimeFieldIdentity.
            if (!string.IsNullOrEmpty(field.AttributeId))
            {
                if (captureFieldsAttributes.ContainsKey(field.InstanceId))
                {
                    var currentValue = captureFieldsAttributes[field.InstanceId];
                    RuntimeFieldIdentityAttribute runtimeFieldIdentityAttribute = new RuntimeFieldIdentityAttribute();
                    runtimeFieldIdentityAttribute.FieldIdentity = field.RuntimeField;
                    runtimeFieldIdentityAttribute.FieldAttribute = new RuntimeFieldIdentity(field.AttributeId);
                    currentValue.Add(runtimeFieldIdentityAttribute);
                }
                else
                {
                    RuntimeFieldIdentityAttributeCollection runtimeFieldIdentityAttributeCollection = new RuntimeFieldIdentityAttributeCollection();
                    RuntimeFieldIdentityAttribute runtimeFieldIdentityAttribute = new RuntimeFieldIdentityAttribute();
                    runtimeFieldIdentityAttribute.FieldIdentity = field.RuntimeField;
                    runtimeFieldIdentityAttribute.FieldAttribute = new RuntimeFieldIdentity(field.AttributeId);
                    runtimeFieldIdentityAttributeCollection.Add(runtimeFieldIdentityAttribute);
                    captureFieldsAttributes[field.InstanceId] = runtimeFieldIdentityAttributeCollection;
                }
            }
        }

        /// <summary>
        /// Queues a field's new value under its instance id, reading DocumentFieldValue for
        /// documents and FolderFieldValue for folders. Fields that the matching
        /// IsDocumentFieldAllowedToUpdate or IsFolderFieldAllowedToUpdate check rejects are dropped
        /// without error.
        /// </summary>
        private static void CreateCaptureVariableFieldsToUpdateValues(
            RuntimeCaptureVariableField field,
            bool isDocument,
            ref Dictionary<string, RuntimeFieldCollection> captureFieldsAndValues)
        {
            if (isDocument)
            {
                // A disallowed document field is skipped quietly, so its value is never sent and
                // the caller gets no error for it.
                if (CaptureConfigurationConstants.IsDocumentFieldAllowedToUpdate(field.RuntimeField.Id))
                {
                    if (captureFieldsAndValues.ContainsKey(field.InstanceId))
                    {
                        var currentValue = captureFieldsAndValues[field.InstanceId];
                        RuntimeField runtimeField = new RuntimeField();
                        runtimeField.Id = field.RuntimeField.Id;
                        runtimeField.Value = field.DocumentFieldValue.Value;
                        currentValue.Add(runtimeField);
                    }
                    else
                    {
                        RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection();
                        RuntimeField runtimeField = new RuntimeField();
                        runtimeField.Id = field.RuntimeField.Id;
                        runtimeField.Value = field.DocumentFieldValue.Value;
                        runtimeFields.Add(runtimeField);
                        captureFieldsAndValues[field.InstanceId] = runtimeFields;
                    }
                }
            }
            else
            {
                if (CaptureConfigurationConstants.IsFolderFieldAllowedToUpdate(field.RuntimeField.Id))
                {
                    if (captureFieldsAndValues.ContainsKey(field.InstanceId))
                    {
                        var currentValue = captureFieldsAndValues[field.InstanceId];
                        RuntimeField runtimeField = new RuntimeField();
                        runtimeField.Id = field.RuntimeField.Id;
                        runtimeField.Value = field.FolderFieldValue.Value;
                        currentValue.Add(runtimeField);
                    }
                    else
                    {
                        RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection();
                        RuntimeField runtimeField = new RuntimeField();
                        runtimeField.Id = field.RuntimeField.Id;
                        runtimeField.Value = field.FolderFieldValue.Value;
                        runtimeFields.Add(runtimeField);
                        captureFieldsAndValues[field.InstanceId] = runtimeFields;
                    }
                }
            }
        }

        /// <summary>
        /// Queues attribute writes so that all attributes of one field share one FieldProperties
        /// entry per instance. For example, attributes A1 and A2 of field F on document D1 produce
        /// one FieldProperties for F holding two FieldSystemProperty items. Both branches use
        /// IsFieldAttributeAllowedToUpdate on the field id.
        /// </summary>
        private static void CreateCaptureVariableFieldAttributesToUpdateValues(
            RuntimeCaptureVariableField field,
            bool isDocument,
            ref Dictionary<string, FieldPropertiesCollection> captureFieldAttributesAndValues)
        {
            if (isDocument)
            {
                if (CaptureConfigurationConstants.IsFieldAttributeAllowedToUpdate(field.RuntimeField.Id))
                {
                    if (captureFieldAttributesAndValues.ContainsKey(field.InstanceId))
                    {
                        // isNew stays true when a FieldProperties for this field already exists,
                        // so the attribute is added to it in place. It is set to false when a new
                        // entry is created, and that new entry is then added to the collection
                        // below.
                        bool isNew = true;
                        var currentValue = captureFieldAttributesAndValues[field.InstanceId];
                        FieldProperties fieldProperties = currentValue.Find(x => x.Identity.Id == field.RuntimeField.Id);

                        if (fieldProperties == null)
                        {
                            fieldProperties = new FieldProperties();
                            fieldProperties.Identity = field.RuntimeField;
                            isNew = false;
                        }

                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(field.AttributeId, field.DocumentFieldValue.Value));

                        if (isNew == false)
                        {
                            currentValue.Add(fieldProperties);
                        }
                    }
                    else
                    {
                        FieldPropertiesCollection fieldPropertiesCollection = new FieldPropertiesCollection();
                        FieldProperties fieldProperties = new FieldProperties();
                        fieldProperties.Identity = field.RuntimeField;
                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(field.AttributeId, field.DocumentFieldValue.Value));
                        fieldPropertiesCollection.Add(fieldProperties);
                        captureFieldAttributesAndValues[field.InstanceId] = fieldPropertiesCollection;
                    }
                }
            }
            else
            {
                // The folder branch repeats the document logic but reads FolderFieldValue for the
                // attribute's value.
                if (CaptureConfigurationConstants.IsFieldAttributeAllowedToUpdate(field.RuntimeField.Id))
                {
                    if (captureFieldAttributesAndValues.ContainsKey(field.InstanceId))
                    {
                        bool isNew = true;
                        var currentValue = captureFieldAttributesAndValues[field.InstanceId];
                        FieldProperties fieldProperties = currentValue.Find(x => x.Identity.Id == field.RuntimeField.Id);

                        if (fieldProperties == null)
                        {
                            fieldProperties = new FieldProperties();
                            fieldProperties.Identity = field.RuntimeField;
                            isNew = false;
                        }

                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(field.AttributeId, field.FolderFieldValue.Value));

                        if (isNew == false)
                        {
                            currentValue.Add(fieldProperties);
                        }
                    }
                    else
                    {
                        FieldPropertiesCollection fieldPropertiesCollection = new FieldPropertiesCollection();
                        FieldProperties fieldProperties = new FieldProperties();
                        fieldProperties.Identity = field.RuntimeField;
                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(field.AttributeId, field.FolderFieldValue.Value));
                        fieldPropertiesCollection.Add(fieldProperties);
                        captureFieldAttributesAndValues[field.InstanceId] = fieldPropertiesCollection;
                    }
                }
            }
        }

        /// <summary>
        /// Splits an id of the form variable_field or variable_field_attribute at its last one or
        /// two '_' separators. For example, doc_G_attr, where G is a GUID, becomes variable doc,
        /// field G and attribute attr. When the extracted field is not a GUID, its text is glued
        /// back onto the variable: my_var_G gives my, var and G, and then ends as my_var with field
        /// G and no attribute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Porting as it is")]
        private static void RemoveVarIdPrefix(ref string variableId, ref string fieldId, ref string attributeId)
        {
            // With no separator at all, the field stays empty, attributeId keeps its incoming
            // value, and only the '@' replacement is applied.
            fieldId = String.Empty;
            string separator = "_";
            int posVariableId = variableId.LastIndexOf(separator, StringComparison.OrdinalIgnoreCase);

            if (posVariableId >= 0)
            {
                // Cut Field Id
                int length = variableId.Length - posVariableId - 1;
                fieldId = variableId.Substring(posVariableId + 1, length);
                variableId = variableId.Substring(0, posVariableId);

                // Cut attribute Field id.
                posVariableId = variableId.LastIndexOf(separator, StringComparison.OrdinalIgnoreCase);

                // Only when a second separator exists does the first part cut off become the
                // attribute. With one separator, attributeId keeps whatever the caller passed in.
                if (posVariableId >= 0)
                {
                    attributeId = fieldId;
                    length = variableId.Length - posVariableId - 1;
                    fieldId = variableId.Substring(posVariableId + 1, length);
                    variableId = variableId.Substring(0, posVariableId);
                }

                // If fieldId is empty, than there's no field at all.
                // Its no field if fieldId isn't a GUID
                Guid guidId;
                // This GUID check rejoins only one non-GUID segment. For an id with one separator
                // whose tail is not a GUID, such as doc_name, the variable becomes doc_name again
                // and fieldId takes the incoming attributeId.
                if ((!String.IsNullOrEmpty(fieldId)) && !Guid.TryParse(fieldId, out guidId))
                {
                    variableId += separator + fieldId;
                    fieldId = attributeId;
                    attributeId = string.Empty;
                }
            }

            // The '@' to '_' replacement runs last, so an '@' never counts as a separator during
            // the split.
            variableId = variableId.Replace('@', '_');
        }

        /// <summary>
        /// These six collection types are the document values that SetValuesInvariableCollection
        /// turns into Complex variables through ConvertCoreModelObjectToJaggedArray.
        /// </summary>
        private static bool IsDocumentFieldValueComplexType(object propertyValue)
        {
            if (propertyValue is PageCollection ||
                propertyValue is StringCollection ||
                propertyValue is ClassificationResultCollection ||
                propertyValue is RuntimeFieldDataCollection ||
                propertyValue is FieldAlternativeCollection ||
                propertyValue is PatchcodeCollection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A BarcodeCollection is handled apart from the complex types and becomes a DataObject
        /// variable holding JSON instead of a jagged array.
        /// </summary>
        private static bool IsDocumentFieldValueDataObjectType(object propertyValue)
        {
            if (propertyValue is BarcodeCollection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns one of the complex collections into one row per item, with a fixed column order
        /// for each type. An empty collection, or a value of any other type, returns null instead
        /// of an empty array. Changing a column order changes what readers of the Complex variable
        /// receive at each index.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Needed")]
        private static object[][] ConvertCoreModelObjectToJaggedArray(object propertyValue)
        {
            object[][] objectResult = null;

            if (propertyValue is ClassificationResultCollection)
            {
                ClassificationResultCollection results = propertyValue as ClassificationResultCollection;

                if (results.Count > 0)
                {
                    objectResult = new object[results.Count][];

                    int index = 0;

                    foreach (var item in results)
                    {
                        // Classification rows have three columns: Confidence, DocumentTypeId,
                        // ResultType.
                        var resultItem = new object[3] { item.Confidence, item.DocumentTypeId, item.ResultType };
                        objectResult[index] = resultItem;
                        index++;
                    }
                }
            }
            else if (propertyValue is PageCollection)
            {
                PageCollection pageCollection = propertyValue as PageCollection;

                if (pageCollection.Count > 0)
                {
                    objectResult = new object[pageCollection.Count][];

                    int index = 0;

                    foreach (var item in pageCollection)
                    {
                        // Page rows have eighteen columns in this order. Size is split into Height
                        // at index 13 and Width at index 14.
                        var pageItem = new object[18] { item.Annotations, item.Barcodes, item.FileName, item.Front, item.HorizontalResolution, item.Id, item.ImageId, item.ImprintedText, item.MimeType, item.Rejected, item.RejectionNote, item.RotationType, item.SheetId, item.Size.Height, item.Size.Width, item.VerticalResolution, item.VirtualReScanProcessed, item.Words };
                        objectResult[index] = pageItem;
                        index++;
                    }
                }
            }
            else if (propertyValue is RuntimeFieldDataCollection)
            {
                RuntimeFieldDataCollection runtimeFieldCollection = propertyValue as RuntimeFieldDataCollection;

                if (runtimeFieldCollection.Count > 0)
                {
                    objectResult = new object[runtimeFieldCollection.Count][];

                    int index = 0;

                    foreach (var item in runtimeFieldCollection)
                    {
                        // Field data rows have five columns: Id, Name, TableColumn, TableRow,
                        // Value.
                        var runtimeFieldItem = new object[5] { item.Id, item.Name, item.TableColumn, item.TableRow, item.Value };
                        objectResult[index] = runtimeFieldItem;
                        index++;
                    }
                }
            }
            else if (propertyValue is StringCollection)
            {
                StringCollection stringCollection = propertyValue as StringCollection;

                if (stringCollection.Count > 0)
                {
                    objectResult = new object[stringCollection.Count][];

                    int index = 0;

                    foreach (var item in stringCollection)
                    {
                        // Each string becomes a one-column row, so a collection of three strings
                        // becomes a three by one jagged array.
                        var stringItem = new object[1] { item };
                        objectResult[index] = stringItem;
                        index++;
                    }
                }
            }
            else if (propertyValue is FieldAlternativeCollection)
            {
                FieldAlternativeCollection fieldAlternativeCollection = propertyValue as FieldAlternativeCollection;

                if (fieldAlternativeCollection.Count > 0)
                {
                    objectResult = new object[fieldAlternativeCollection.Count][];

                    int index = 0;

                    foreach (var item in fieldAlternativeCollection)
                    {
                        // Alternative rows have seven columns: Confidence, Height, Left,
                        // PageIndex, Text, Top, Width.
                        var fieldAlternativecurrentItem = new object[7] { item.Confidence, item.Height, item.Left, item.PageIndex, item.Text, item.Top, item.Width };
                        objectResult[index] = fieldAlternativecurrentItem;
                        index++;
                    }
                }
            }
            else
            {
                // Any other value ends here, and the null check makes a type other than
                // PatchcodeCollection return null instead of throwing.
                PatchcodeCollection patchcodeCollection = propertyValue as PatchcodeCollection;

                if (patchcodeCollection != null && patchcodeCollection.Count > 0)
                {
                    objectResult = new object[patchcodeCollection.Count][];

                    int index = 0;

                    foreach (var item in patchcodeCollection)
                    {
                        // The patch code type is stored as a short, which makes the third column a
                        // plain number instead of the enum value.
                        var patchdecodeItem = new object[3] { item.PageId, item.PageIndex, (short)item.PatchcodeType };
                        objectResult[index] = patchdecodeItem;
                        index++;
                    }
                }
            }

            return objectResult;
        }
    }
}
