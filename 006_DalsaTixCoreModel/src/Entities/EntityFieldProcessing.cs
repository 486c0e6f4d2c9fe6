namespace DalsaTix.Core.Model.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Variables;
    using DalsaTix.Integration.Common.Xml;

#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Class contains entity processing method.
    /// <p>
    /// This class process fieldId and fieldValue for any type of variable.
    /// </p>
    /// </summary>
    [DataContract]
    public static class EntityFieldProcessing
    {
        /// <summary>
        /// Get the Entity Definition Id, Business entity instance id, and the value for pre instance id from entity variable value XML.
        /// </summary>
        /// <param name="xml">Entity xml string.</param>
        /// <param name="definitionId">Definition ID.</param>
        /// <param name="instanceId">Variable value of the entity variable (Entity Instance ID string).</param>
        /// <param name="preInstance">Is previous value</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021: Avoid out parameters", Scope = "class", Justification = "need out parameters")]
        public static void GetEntityVariableInfo(string xml, out string definitionId, out string instanceId, out bool preInstance)
        {
            // The root must be EntityVariableValue. If it is missing, nav is null and the next
            // lookup throws.
            XmlData xmlData = new XmlData(xml);
            XPathNavigator xpNav = xmlData.XmlDocument.CreateNavigator();
            XPathNavigator nav = xpNav.SelectSingleNode("EntityVariableValue");
            XPathNavigator node = nav.SelectSingleNode("DefinitionID");
            // Missing elements leave empty strings and false, so callers cannot tell a missing
            // value from an empty one.
            definitionId = string.Empty;
            if (node != null)
            {
                definitionId = node.Value;
            }

            node = nav.SelectSingleNode("InstanceID");
            instanceId = string.Empty;
            if (node != null)
            {
                instanceId = node.Value;
            }

            node = nav.SelectSingleNode("IsPreviousValue");
            preInstance = false;
            if (node != null)
            {
                preInstance = node.ValueAsBoolean;
            }
        }

        /// <summary>
        /// This function Removes the EntityVariable/entityfield ID Prefix.
        /// <p>
        /// This method removes the GUIDs from the  fieldId and return back the fieldID and the GUID's as the child and parent Id.
        /// </p>
        /// </summary>
        /// <param name="variableId">variable Name.</param>
        /// <param name="parentFieldId">parent ID</param>
        /// <param name="childFieldId">child ID.</param>
        /// <returns>return a boolean value indicating success or failure</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Porting as it is")]
        public static bool RemoveEntityVarIDPrefix(ref string variableId, ref string parentFieldId, ref string childFieldId)
        {
            // The parent and child outputs are written only when a matching segment is found, so
            // callers should pass them in initialised.
            ArgumentValidator.ValidateForNotNull("variableId", variableId);
            int position;
            int length;
            string temp = string.Empty;
            bool returnValue = true;
            Guid value;

#region Process Parent and Child ID

            // The First Loop Checks for Child ID and the Second Loop Checks for Parent ID
            for (int i = 1; i < 3; i++)
            {
                // Search for the last '_' in the 'variableId'
                position = variableId.LastIndexOf('_');

                // If  '_' are found in the 'variableId' string,Process Guids
                if (position >= 0)
                {
                    // Compute the Length of the GUID, The Guid is presented after the '_' character
                    // Position is incremented to move from the position of '_' to position of the character following the '_'
                    length = (variableId.Length - position) - 1;

                    // Set the value of 'temp' to the string after the '_' character(i.e the GUID string)
                    temp = variableId.Substring(position + 1, length);

                    // On the second pass the segment found is nearer the front, so it becomes the
                    // parent and the earlier parent becomes the child.
                    if (i == 2)
                    {
                        childFieldId = parentFieldId;
                        parentFieldId = temp;
                        variableId = variableId.Substring(0, position);
                    }
                    else
                    {
                        // With only one '_' present, the second pass finds none and childFieldId
                        // keeps whatever the caller passed in.
                        parentFieldId = temp;
                        variableId = variableId.Substring(0, position);
                    }
                }
            }

#endregion Process Parent an Child ID

#region Validation For Parent and Child ID

            // If the segment taken as the parent is not a GUID, it is treated as part of the
            // variable name and the child GUID moves up to be the parent. For "My_Field_G1" the
            // loop gives variableId "My", parent "Field" and child "G1", and this step turns that
            // into variableId "My_Field", parent "G1" and child empty.
            value = Guid.Empty;
            // An empty parent counts as valid, so an id with no '_' at all returns true with
            // nothing split off.
            if (!string.IsNullOrEmpty(parentFieldId) && !Guid.TryParse(parentFieldId, out value))
            {
                variableId = variableId + "_" + parentFieldId;
                parentFieldId = childFieldId;
                childFieldId = string.Empty;

                // After the shift, a parent that is still not a GUID makes the method return
                // false. variableId is then left holding the partly rejoined name, so callers that
                // need the original must keep their own copy.
                if (!string.IsNullOrEmpty(parentFieldId) && !Guid.TryParse(parentFieldId, out value))
                {
                    returnValue = false;
                }
            }

#endregion Validation For Parent and Child ID

            // Return false if the parent id is not a valid GUID
            return returnValue;
        }

        /// <summary>
        /// GetInstanceIdFromEntityVariable method gets the instanceID from the entityField XMl.
        /// </summary>
        /// <param name="varValue">Variable Value XMl Where the Instance ID needs to Located.</param>
        /// <returns>Instance GUID value.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "porting as it is")]
        public static string GetInstanceIdFromEntityVariable(ref string varValue)
        {
            string definitionId;
            string instanceId = string.Empty;
            bool preInstance = false;

            // Only the instance id is used here, and the definition id and previous-value flag are
            // dropped. varValue is not modified.
            EntityFieldProcessing.GetEntityVariableInfo(varValue, out definitionId, out instanceId, out preInstance);

            return instanceId;
        }

        /// <summary>
        /// Process xml fo entity variable's value.
        /// <p>
        /// Method search instance id for current scripting variable. This id should be applied to update data
        /// on server if variable is updatable.
        /// </p>
        /// </summary>
        /// <param name="entityFieldId">Entity Variable id</param>
        /// <param name="varId">variable Name</param>
        /// <param name="value">variable value</param>
        /// <param name="variableType">variable Type</param>
        /// <param name="entityValue">entity Value</param>
        /// <param name="instanceFieldCollection">Instance Field Collection</param>
        /// <returns>Boolean value to check to show whether fieldID process is Complete or not.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        public static bool ProcessEntityField(string entityFieldId, ref string varId, ref string value, ref short variableType, DataFieldEntity entityValue, InstanceFieldCollection instanceFieldCollection)
        {
            ArgumentValidator.ValidateForNotNull("instanceFieldCollection", instanceFieldCollection);

            string instanceId;
            List<string> fields = new List<string>();
            // Non-entity ids return true, which tells the caller that field-id processing is still
            // to be done elsewhere. Entity ids are registered in the collection and return false.
            if (VariableValidator.IsEntityField(entityFieldId))
            {
                if (!fields.Contains(varId, StringComparer.OrdinalIgnoreCase))
                {
                    instanceId = DalsaTix.Core.Model.Entities.EntityFieldProcessing.GetInstanceIdFromEntityVariable(ref value);
                    fields.Add(varId);
                }
                else
                {
                    instanceId = instanceFieldCollection.GetInstanceIdForVariable(ref varId);
                }

                string childId = string.Empty;
                string parentId = string.Empty;
                // The split result is not checked here. An id that fails validation still
                // registers under whatever parent and child ids the split left behind.
                RemoveEntityVarIDPrefix(ref entityFieldId, ref parentId, ref childId);

                // Only the first variable seen for a parent field creates an entry. Its flag is
                // false to mark it as a parent entry, not a child.
                if (instanceFieldCollection.FindParentField(parentId) == null)
                {
                    // Parent Field doesn't exist, create it.
                    InstanceField instanceField = new InstanceField(instanceId, parentId, varId, variableType, childId, entityValue, false, entityFieldId);
                    instanceFieldCollection.Add(instanceField);
                }
                else
                {
                    // A later variable for a parent that is already known adds an entry only when
                    // it names a child field not yet in the collection. Repeated ids are ignored.
                    if (!string.IsNullOrEmpty(childId))
                    {
                        if (instanceFieldCollection.FindChildField(childId) == null)
                        {
                            // Child entries are added with the flag set to true, unlike the parent
                            // entry above.
                            InstanceField instanceField = new InstanceField(instanceId, parentId, varId, variableType, childId, entityValue, true, entityFieldId);
                            instanceFieldCollection.Add(instanceField);
                        }
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Method processes potential data field id.
        /// </summary>
        /// <param name="processDataXMLValue"> process data XML value </param>
        /// <param name="varID"> variable ID </param>
        /// <param name="varType"> variable Type </param>
        /// <param name="varValue"> variable Value </param>
        /// <param name="processDataFieldID"> process data field ID</param>
        /// <param name="readVarValue"> ReadVarValue is true</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Porting as it is")]
        public static void ProcessPotentialDataFieldID(ref string processDataXMLValue, ref string varID, ref short varType, ref string varValue, ref string processDataFieldID, ref bool readVarValue)
        {
            // The default tells the caller to read the variable value itself. It is cleared only
            // when a process data field already has its XML available.
            readVarValue = true;
            if (VariableValidator.IsProcessDataField(varID))
            {
                processDataFieldID = varID;
                // Every process data field shares this one variable name. The real field id is
                // kept in processDataFieldID.
                varID = "SPP_PROCESS_DATA_";
                varType = (short)VariableType.Unknown;
                // When the process data XML is empty, readVarValue stays true so the caller loads
                // it.
                if (!string.IsNullOrEmpty(processDataXMLValue))
                {
                    readVarValue = false;
                    varValue = processDataXMLValue;
                }
            }
            else
            {
                // An empty processDataFieldID marks a variable that is not a process data field.
                processDataFieldID = string.Empty;
            }
        }

        /// <summary>
        /// Method processes potential field id.
        /// </summary>
        /// <param name="varID"> variable ID</param>
        /// <param name="varType"> variable Type</param>
        /// <param name="entityFieldID"> entity field ID</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        public static void ProcessPotentialFieldID(ref string varID, ref short varType, ref string entityFieldID)
        {
            if (VariableValidator.IsEntityField(varID))
            {
                string tempParentID = string.Empty;
                string tempChildID = string.Empty;
                // The original id is kept here before the split, because RemoveEntityVarIDPrefix
                // rewrites varID in place.
                entityFieldID = varID;

                // On success the split-off GUIDs are discarded and varID keeps only the name part.
                // The type becomes Unknown because it is resolved later from the entity field.
                if (RemoveEntityVarIDPrefix(ref varID, ref tempParentID, ref tempChildID))
                {
                    varType = (short)VariableType.Unknown;
                }
                else
                {
                    // On failure varID is restored from the saved copy, since the failed split may
                    // have shortened it.
                    varID = entityFieldID;
                }
            }
            else
            {
                // Callers use an empty entityFieldID to tell that the variable is not an entity
                // field.
                entityFieldID = string.Empty;
            }
        }

        /// <summary>
        /// Method gets value tag with attribute.
        /// </summary>
        /// <param name="fieldType">field type</param>
        /// <returns> XML Type</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        public static string GetValueTagWithAttribute(ref string fieldType)
        {
            string xmlType;

            // Field type names are matched case-sensitively. Any type not listed here, including
            // "YesNo" and "Choice", is written as xsd:string.
            if (fieldType == "Number")
            {
                xmlType = "xsd:double";
            }
            else if (fieldType == "DateTime")
            {
                xmlType = "xsd:dateTime";
            }
            else if (fieldType == "Document")
            {
                xmlType = "xsd:DocumentData";
            }
            else
            {
                xmlType = "xsd:string";
            }

            return xmlType;
        }

        /// <summary>
        /// This method adds an empty XmlElement named "Value".
        /// </summary>
        /// <param name="xmlDocument">xmlDocument</param>
        /// <param name="xmlParentNode">xmlParentNode</param>
        /// <param name="xmlChildNode">xmlChildNode</param>
        /// <param name="xmlValuedNode">xmlValuedNode</param>
        /// <param name="fieldType">fieldType</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Porting As it Is")]
        public static void AddEmptyValueTag(ref XmlDocument xmlDocument, ref XmlNode xmlParentNode, ref XmlNode xmlChildNode, ref XmlNode xmlValuedNode, ref string fieldType)
        {
            ArgumentValidator.ValidateForNotNull("xmlDocument", xmlDocument);
            ArgumentValidator.ValidateForNotNull("xmlParentNode", xmlParentNode);

            XmlElement xmlElementNewNode = null;
            string valueXMLType = GetValueTagWithAttribute(ref fieldType);

            // The "xsi:type" attribute is set through its qualified name, so the prefix is emitted
            // as written and the xsi namespace is expected to be declared by the surrounding
            // document.
            xmlElementNewNode = xmlDocument.CreateElement("Value");
            xmlElementNewNode.SetAttribute("xsi:type", valueXMLType);
            // InsertBefore with a null reference node appends at the end. The new node is returned
            // through xmlValuedNode so the caller can write into it.
            xmlValuedNode = xmlParentNode.InsertBefore(xmlElementNewNode, xmlChildNode);
        }

        /// <summary>
        /// This function Removes the Prefix VAR_ID from the fieldid.
        /// </summary>
        /// <param name="fieldID">field ID.</param>
        public static void RemoveProcessDataVarIDPrefix(string fieldID)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fieldID", fieldID);
            // Both the process data prefix and every '.' are stripped.
            fieldID = fieldID.Replace("SPP_PROCESS_DATA_", string.Empty);
            fieldID = fieldID.Replace(".", string.Empty);
        }

        /// <summary>
        /// This function converts the value of the entity field into the Server Variable Type.
        /// </summary>
        /// <param name="fieldType">field type.</param>
        /// <param name="fieldSimpleType">field simple type.</param>
        /// <param name="fieldValue">field value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "porting as it is")]
        public static void ConvertInputFieldValue(ref string fieldType, ref SimpleVariableType fieldSimpleType, object fieldValue)
        {
            // Only "YesNo", "Number" and "DateTime" are converted. Any other type leaves
            // fieldSimpleType as the caller set it.
            if (fieldType == "YesNo")
            {
                fieldSimpleType = SimpleVariableType.Bool;
                fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(fieldValue, VariableType.Bool, string.Empty, string.Empty, false, false, false, false, false, false, false);
            }
            else if (fieldType == "Number")
            {
                fieldSimpleType = SimpleVariableType.Double;
                fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(fieldValue, VariableType.Double, string.Empty, string.Empty, false, false, false, false, false, false, false);
            }
            else if (fieldType == "DateTime")
            {
                fieldSimpleType = SimpleVariableType.Date;
                // A null date is left as null and not converted, while the YesNo and Number
                // branches convert null as well.
                if (fieldValue != null)
                {
                    fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(fieldValue, VariableType.Date, string.Empty, string.Empty, false, false, false, false, false, false, false);
                }
            }
        }

        /// <summary>
        /// This function Processes the Update a field Operation.
        /// </summary>
        /// <param name="valueNode">value node xml.</param>
        /// <param name="fieldValue">field value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "Porting As it Is")]
        public static void ProcessDocumentFieldUpdate(ref XmlNode valueNode, object fieldValue)
        {
            ArgumentValidator.ValidateForNotNull("valueNode", valueNode);
            XmlNode tempNode = null;
            XmlNodeList nodeList = null;

            // Children are removed by always taking item 0, because the live node list shifts
            // after each removal. Only the contents are cleared and the Value element itself
            // stays.
            nodeList = valueNode.ChildNodes;
            if (nodeList != null)
            {
                while ((tempNode = nodeList.Item(0)) != null)
                { 
                    {
                        // Only for removing the tags of child,leaving off Value tag itself.
                        valueNode.RemoveChild(tempNode);
                    }
                }
            }

            XmlDocument serializedDoc = new XmlDocument();
            // The value is serialised to its own document, and only the children of its root
            // element are copied across, so the wrapper element is not nested inside Value.
            serializedDoc.LoadXml(XmlConverter.ConvertToXml(fieldValue));

            nodeList = null;
            nodeList = serializedDoc.DocumentElement.ChildNodes;
            if (nodeList != null)
            {
                // The loop stops at the first null item, which covers the whole list. The list is
                // not changed while the loop walks it.
                for (int i = 0; (tempNode = nodeList.Item(i)) != null; i++)
                { 
                    {
                        // Nodes must be imported into the target owner document before they can be
                        // appended there.
                        valueNode.AppendChild(valueNode.OwnerDocument.ImportNode(tempNode, true));
                    }
                }
            }
        }

        /// <summary>
        /// This function converts the value of the entity field into the Server Variable Value Type.
        /// </summary>
        /// <param name="fieldType">field type.</param>
        /// <param name="fieldValue"> field value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "porting as it is")]
        public static void ConvertOutputFieldValue(ref string fieldType, object fieldValue)
        {
            string tempFieldValue;

            if (fieldType == "YesNo")
            {
                fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(fieldValue, VariableType.Bool, string.Empty, string.Empty, false, false, false, false, false, false, false);
                // The Bool conversion result is cast directly, so a conversion that does not yield
                // a bool throws here.
                if ((bool)fieldValue)
                {
                    // Booleans are written in lower case, "true" or "false", which is the lexical
                    // form an xsd boolean accepts.
                    tempFieldValue = "TRUE";
                    tempFieldValue = tempFieldValue.ToLowerInvariant();
                }
                else
                {
                    tempFieldValue = "FALSE";
                    tempFieldValue = tempFieldValue.ToLowerInvariant();
                }

                fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(tempFieldValue, VariableType.String, string.Empty, string.Empty, false, false, false, false, false, false, false);
            }
            else if (fieldType == "DateTime")
            {
                // Unlike the other conversions, this Date conversion passes true for the first
                // flag.
                fieldValue = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(fieldValue, VariableType.Date, string.Empty, string.Empty, true, false, false, false, false, false, false);

                tempFieldValue = fieldValue.ToString();
                fieldValue = tempFieldValue;
            }
        }

        /// <summary>
        /// Update field values for all parents to the collection
        /// </summary>
        /// <param name="instanceFieldCollection">Instance Field collection were the data is to be added.</param>
        /// <param name="entityFieldMappingCollection">EntityFieldMapping Collection from which the Fields are extracted.</param>
        public static void UpdateParentFieldValueInCollection(InstanceFieldCollection instanceFieldCollection, DalsaTix.Core.Model.Entities.EntityFieldMappingCollection entityFieldMappingCollection)
        {
            ArgumentValidator.ValidateForNotNull("entityFieldMappingCollection", entityFieldMappingCollection);
            ArgumentValidator.ValidateForNotNull("instanceFieldCollection", instanceFieldCollection);

            InstanceField instanceField;
            string instanceId;

            // The mappings come from the server for one instance. Each is matched to a parent
            // entry by field id, and mappings with no entry are skipped.
            foreach (EntityFieldMapping entityFieldMapping in entityFieldMappingCollection)
            {
                instanceField = instanceFieldCollection.FindParentField(entityFieldMapping.Id);
                if (instanceField != null)
                {
                    if (!string.IsNullOrEmpty(instanceField.ChildFieldId))
                    {
                        // Obtain the child id
                        instanceId = string.Empty;
                        // For a parent that has children, the mapping value is entity XML. The
                        // child entity's instance id is read from it, and the child values are
                        // then fetched from the server for that instance.
                        GetChildEntityXML(entityFieldMapping.Value.ToString(), "//EntityField/EntityID/InstanceID", ref instanceId);
                        if (!string.IsNullOrEmpty(instanceId))
                        {
                            DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection entityFieldIdentityCollection = instanceFieldCollection.GetChildFieldIdsForParent(instanceField.FieldId);

                            DalsaTix.Core.Model.Entities.EntityFieldMappingCollection tempCollection = null;
                            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                            {
                                // A new channel factory is created and disposed for each call, so
                                // every parent with children costs its own service round trip.
                                tempCollection = factory.CreateChannel().GetEntityAtributes(GlobalSettings.SystemSessionId, instanceId, entityFieldIdentityCollection);
                            }

                            if (tempCollection != null)
                            {
                                foreach (EntityFieldMapping tempField in tempCollection)
                                {
                                    // Only children already registered in the collection are
                                    // updated. Other attributes returned by the server are
                                    // ignored.
                                    InstanceField tempInstanceField = instanceFieldCollection.FindChildField(tempField.Id);
                                    if (tempInstanceField != null)
                                    {
                                        tempInstanceField.InstanceId = instanceId;
                                        tempInstanceField.FieldName = tempField.Name;
                                        tempInstanceField.VarType = (short)Enums.GetVariableTypeFromProcessDataType((ProcessDataType)tempField.Type);
                                        // Children take the value of their own attribute from
                                        // tempField.
                                        tempInstanceField.Value.Value = tempField.Value;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A parent without children takes its name, type and value straight from
                        // the mapping.
                        instanceField.FieldName = entityFieldMapping.Name;
                        instanceField.VarType = (short)Enums.GetVariableTypeFromProcessDataType((ProcessDataType)entityFieldMapping.Type);
                        instanceField.Value.Value = entityFieldMapping.Value;
                    }
                }
            }
        }

        /// <summary>
        /// This function Fires the update event.
        /// </summary>
        /// <param name="instanceFieldCollection">Instance Field collection were the data is to be added.</param>
        /// <param name="takeActivityBeingDone">Take Activity Being done.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This isn't an event")]
        public static void FireEvent(InstanceFieldCollection instanceFieldCollection, bool takeActivityBeingDone)
        {
            // Each distinct instance id in the collection is handled on its own.
            ArgumentValidator.ValidateForNotNull("instanceFieldCollection", instanceFieldCollection);
            StringCollection instanceIds = new StringCollection();
            instanceFieldCollection.GetInstanceIds(instanceIds);
            DalsaTix.Core.Model.Entities.EntityFieldMappingCollection tempCollection;

            foreach (string instanceId in instanceIds)
            {
                // When the flag is set, the current attribute values are read from the server into
                // the collection. Otherwise the collection's values are written back to the
                // server.
                if (takeActivityBeingDone)
                {
                    DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection fieldIdCollection = instanceFieldCollection.GetFieldIdsAsCollection(instanceId);
                    tempCollection = null;
                    using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        tempCollection = factory.CreateChannel().GetEntityAtributes(GlobalSettings.SystemSessionId, instanceId, fieldIdCollection);
                    }

                    if (tempCollection != null)
                    {
                        UpdateParentFieldValueInCollection(instanceFieldCollection, tempCollection);
                    }
                }
                else
                {
                    // Building this collection also writes child entity values to the server as a
                    // side effect, before the parent values are sent below.
                    DalsaTix.Core.Model.Entities.EntityFieldMappingCollection updatedFields = GetFieldValuesAsVariant(instanceFieldCollection, instanceId);
                    if (updatedFields != null && updatedFields.Count > 0)
                    {
                        using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                        {
                            factory.CreateChannel().SetEntityAtributes(GlobalSettings.SystemSessionId, instanceId, updatedFields);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to process data field Operation
        /// This function search in process XML for process data variable
        /// and returns variable value or sets variable value in process XML.
        /// </summary>
        /// <param name="fieldId">field ID.</param>
        /// <param name="updateFieldValue">update field value.</param>
        /// <param name="processDataXML">process data xml.</param>
        /// <param name="fieldName">field name.</param>
        /// <param name="fieldType">field type.</param>
        /// <param name="fieldValue">field value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting As it Is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Porting As it Is")]
        public static void FindOrUpdateField(ref string fieldId, ref bool updateFieldValue, ref string processDataXML, ref string fieldName, ref string fieldType, object fieldValue)
        {
            XmlNode xmlNode = null;
            XmlNode xmlParentNode = null;
            XmlNode xmlChildNode = null;

            try
            {
                string id = string.Empty;
                // fieldType is cleared first, so it stays empty whenever no field matches.
                fieldType = string.Empty;
                // In read mode the incoming value is cleared before the search starts.
                if (!updateFieldValue)
                {
                    fieldValue = null;
                }

                EntityFieldProcessing.RemoveProcessDataVarIDPrefix(fieldId);

                XmlDocument tempProcessDataXML = XmlHelper.GetXmlDocument(processDataXML, null);
                XmlNodeList nodeList = null;
                // Every field ID in the process data is scanned in document order. The first one
                // that the requested id ends with wins, so one field id that is a suffix of
                // another can match the wrong field when it comes first.
                nodeList = tempProcessDataXML.DocumentElement.SelectNodes("//Fields/ProcessDataFieldEntity/Field/ID");

                int count = 0;

                if (nodeList != null)
                {
                    bool found = false;
                    count = nodeList.Count;
                    for (int i = 0; i < count && !found; i++)
                    {
                        xmlNode = nodeList.Item(i);
                        id = xmlNode.InnerText;
                        xmlParentNode = xmlNode.ParentNode;

                        //// If the string passed is found in the XML then execute some parent/child task
                        if (fieldId.EndsWith(id, StringComparison.OrdinalIgnoreCase))
                        {
                            found = true;

                            //// Obtain the data
                            xmlNode = xmlParentNode.SelectSingleNode("Name");
                            // Name and Type are read without null checks, so a field entry that
                            // lacks either one throws, and the outer catch swallows the exception.
                            fieldName = xmlNode.InnerText;
                            xmlNode = xmlParentNode.SelectSingleNode("Type");
                            fieldType = xmlNode.InnerText;

                            //// Obtain the node itself
                            if (fieldType == "Choice")
                            {
                                try
                                {
                                    xmlNode = xmlParentNode.SelectSingleNode("Value/ValueMember");
                                }
                                catch
                                {
                                    xmlNode = xmlNode.SelectSingleNode("Value");
                                }

                            }
                            else
                            {
                                try
                                {
                                    xmlNode = xmlParentNode.SelectSingleNode("Value");
                                }
                                catch
                                {
                                    if (updateFieldValue)
                                    {
                                        // When the Value lookup throws during an update, an empty
                                        // Value tag is inserted before the Constraints node, or at
                                        // the end if there is none, and that tag becomes the node
                                        // to write.
                                        xmlChildNode = xmlNode.SelectSingleNode("Constraints");
                                        EntityFieldProcessing.AddEmptyValueTag(ref tempProcessDataXML, ref xmlParentNode, ref xmlChildNode, ref xmlNode, ref fieldType);
                                    }
                                }
                            }

                            //// Obtain the value
                            if (xmlNode != null)
                            {
                                // In read mode the text is returned as it stands. Conversion to a
                                // typed value is left to the caller.
                                if (!updateFieldValue)
                                {
                                    fieldValue = xmlNode.InnerText;
                                }
                                else
                                {
                                    EntityFieldProcessing.ConvertOutputFieldValue(ref fieldType, fieldValue);
                                    // Document fields hold serialised XML child nodes and not
                                    // plain text, so they are replaced node by node.
                                    if (fieldType == "Document")
                                    {
                                        EntityFieldProcessing.ProcessDocumentFieldUpdate(ref xmlNode, fieldValue);
                                    }
                                    else
                                    {
                                        xmlNode.InnerText = Convert.ToString(fieldValue, CultureInfo.InvariantCulture);
                                    }

                                    processDataXML = tempProcessDataXML.OuterXml;
                                }
                            }
                            else
                            {
                                // A matching field with no Value node yields null.
                                fieldValue = null;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This function search in the processDataXML, with the fieldID, and retrived the proper field VALUE.
        /// </summary>
        /// <param name="fieldID">field ID.</param>
        /// <param name="processDataXML"> process data XML.</param>
        /// <param name="fieldValue"> field value.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting As it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "porting as it is")]
        public static void GetFieldValue(ref string fieldID, ref string processDataXML, object fieldValue)
        {
            // The lookup runs in read mode, and the raw text is then converted according to the
            // field type found.
            fieldValue = null;

            string fieldType = string.Empty;
            string fieldName = string.Empty;
            bool updateFieldValue = false;

            EntityFieldProcessing.FindOrUpdateField(ref fieldID, ref updateFieldValue, ref processDataXML, ref fieldName, ref fieldType, fieldValue);

            // Bool is only a starting value. The conversion overwrites it for the types it
            // recognises.
            SimpleVariableType fieldSimpleType = SimpleVariableType.Bool;
            EntityFieldProcessing.ConvertInputFieldValue(ref fieldType, ref fieldSimpleType, fieldValue);
        }

        /// <summary>
        /// GetFieldDetails gets the field Details for a specified Entity Field
        /// </summary>
        /// <param name="fieldId">Field ID</param>
        /// <param name="processDataXML">XML in which the Process Data should be avaialble</param>
        /// <param name="fieldName">Field Name</param>
        /// <param name="fieldType">Field Type</param>
        /// <param name="fieldValue">Field Value</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Required")]
        public static void GetFieldDetails(ref string fieldId, ref string processDataXML, ref string fieldName, ref string fieldType, object fieldValue)
        {
            // Read mode only, so the process data XML is not modified.
            bool updateFieldValue = false;
            EntityFieldProcessing.FindOrUpdateField(ref fieldId, ref updateFieldValue, ref processDataXML, ref fieldName, ref fieldType, fieldValue);
        }

        /// <summary>
        /// Method processes potential data field value.
        /// </summary>
        /// <param name="varID">variable ID</param>
        /// <param name="varValue"> variable value</param>
        /// <param name="processDataXMLValue">process data XML value</param>
        /// <param name="value"> value</param>
        /// <param name="getValue"> get Value</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Porting as it is")]
        public static void ProcessPotentialDataFieldValue(ref string varID, ref string varValue, ref string processDataXMLValue, object value, ref bool getValue)
        {
            getValue = true;
            if (VariableValidator.IsProcessDataField(varID))
            {
                processDataXMLValue = varValue;
                // The bare shared name stands for the whole process data XML, which is returned as
                // a string. Any other process data id is looked up as a single field inside that
                // XML.
                if (varID != "SPP_PROCESS_DATA_")
                {
                    EntityFieldProcessing.GetFieldValue(ref varID, ref processDataXMLValue, value);
                }
                else
                {
                    value = null;
                    value = DalsaTix.Core.Model.Variables.VariableConverter.ConvertVariableValue(processDataXMLValue, VariableType.String, string.Empty, string.Empty, false, false, false, false, false, false, false);
                }

                // getValue is cleared for any process data variable, so the caller skips its
                // normal value read.
                getValue = false;
            }
        }

        /// <summary>
        /// This function update the InstanceID component from the Entity Variable for the Script Step.
        /// </summary>
        /// <param name="entityVariableXml"> entity Variable XML</param>
        /// <param name="instanceId">Instance Id passed to the Script step.</param>
        /// <returns> returns the Instance ID</returns>
        public static string UpdateInstanceIdInEntityVariable(string entityVariableXml, string instanceId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("entityVariableXML", entityVariableXml);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("instanceId", instanceId);

            // The XmlData constructor parses the XML, so malformed input throws before any check
            // here.
            XPathNavigator xpNav = new XmlData(entityVariableXml).XmlDocument.CreateNavigator();
            if (xpNav != null && xpNav.Value != null)
            {
                XPathNavigator nav = xpNav.SelectSingleNode("EntityVariableValue");

                XPathNavigator instanceNode = nav.SelectSingleNode("InstanceID");
                if (instanceNode != null)
                {
                    // The instance id may itself be entity variable XML. In that case its
                    // InstanceID is copied in place of the raw string.
                    if (!string.IsNullOrWhiteSpace(instanceId) && instanceId.StartsWith("<", StringComparison.OrdinalIgnoreCase))
                    {
                        XPathNavigator tempNav = new XmlData(instanceId).XmlDocument.CreateNavigator().SelectSingleNode("EntityVariableValue");
                        XPathNavigator tempInstanceNode = tempNav.SelectSingleNode("InstanceID");
                        instanceNode.SetValue(tempInstanceNode.Value);
                    }
                    else
                    {
                        instanceNode.SetValue(instanceId);
                    }
                }

                XPathNavigator previousInstanceNode = nav.SelectSingleNode("IsPreviousValue");
                if (previousInstanceNode != null)
                {
                    // The result always points at the current instance and not the previous one.
                    previousInstanceNode.SetTypedValue(false);
                }

                // InnerXml of the root navigator gives the whole document without an XML
                // declaration.
                entityVariableXml = xpNav.InnerXml;
            }

            return entityVariableXml;
        }

        /// <summary>
        /// Obtain fields from Instance Field Collection for a specified instanceoID
        /// </summary>
        /// <param name="instanceFieldCollection">Instance Field Collection.</param>
        /// <param name="instanceId">Instance Id for which the values are to be collected.</param>
        /// <returns>Returns an EntityFieldMappingCollection; else throws exception</returns>
        private static DalsaTix.Core.Model.Entities.EntityFieldMappingCollection GetFieldValuesAsVariant(InstanceFieldCollection instanceFieldCollection, string instanceId)
        {
            EntityFieldMappingCollection entityFieldMappingTypedCollection = new EntityFieldMappingCollection();

            foreach (InstanceField instanceField in instanceFieldCollection)
            {
                // Entries already marked as processed for their parent are skipped. Only entries
                // of the requested instance are gathered.
                if (instanceField.InstanceId == instanceId && !instanceField.ParentFieldProcessed)
                {
                    // Plain fields are collected for the caller to send. Fields with children are
                    // sent to the server right here, against the child instance id.
                    if (string.IsNullOrEmpty(instanceField.ChildFieldId))
                    {
                        EntityFieldMapping entityFieldMapping = new EntityFieldMapping();
                        entityFieldMapping.Id = instanceField.FieldId;
                        entityFieldMapping.Value = System.Convert.ToString(instanceField.Value.Value, System.Globalization.CultureInfo.InvariantCulture);
                        entityFieldMappingTypedCollection.Add(entityFieldMapping);
                    }
                    else
                    {
                        EntityFieldMappingCollection childFieldValues = new EntityFieldMappingCollection();
                        string childInstanceId = string.Empty;

                        childInstanceId = instanceField.InstanceId;

                        string parentFieldId = GetChildFields(ref instanceFieldCollection, instanceField.FieldId, ref childInstanceId, ref childFieldValues);

                        if (childFieldValues != null ||
                            childFieldValues.Count > 0)
                        {
                            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                            {
                                factory.CreateChannel().SetEntityAtributes(GlobalSettings.SystemSessionId, parentFieldId, childFieldValues);
                            }
                        }
                    }
                }
            }

            return entityFieldMappingTypedCollection;
        }

        /// <summary>
        ///  This function processes Child instances and uses the parent field id to get all the child instances of the parent
        /// </summary>
        /// <param name="instanceFieldCollection">Instance Field Collection.</param>
        /// <param name="parentFieldId">Parent field id.</param>
        /// <param name="instanceId">Instance Id from which the child instance collection is to retrieved.</param>
        /// <param name="childFieldValues">child Field Values returned in the type of EntityFieldMappingCollection.</param>
        /// <returns>Returns the instance id of the child entity.</returns>
        private static string GetChildFields(ref InstanceFieldCollection instanceFieldCollection, string parentFieldId, ref string instanceId, ref EntityFieldMappingCollection childFieldValues)
        {
            //// Obtain the parent entity value to get the Child field ids
            object fieldValues;
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService proxy = factory.CreateChannel();
                DalsaTix.Core.Model.Entities.EntityFieldIdentityCollection entityFieldIdentityCollection = new EntityFieldIdentityCollection();
                EntityFieldIdentity entityId = new EntityFieldIdentity();
                entityId.Id = parentFieldId;
                entityFieldIdentityCollection.Add(entityId);
                // Exactly one attribute is requested, and element 0 of the reply is used without a
                // count check, so an empty reply throws.
                fieldValues = proxy.GetEntityAtributes(GlobalSettings.SystemSessionId, instanceId, entityFieldIdentityCollection)[0].Value;
            }

            //// The value can be retrieved in the form of [1]<InstanceId>3</InstanceId> or single value of the parent instance id.
            if (string.Compare(fieldValues.GetType().FullName, "System.String", StringComparison.OrdinalIgnoreCase) == 0)
            {
                GetChildEntityXML(Convert.ToString(fieldValues, CultureInfo.InvariantCulture), "//EntityField/EntityID/InstanceID", ref instanceId);

                // The child values come from the local collection. The server reply is used only
                // to find the child instance id.
                instanceFieldCollection.CreateChildField(parentFieldId, ref childFieldValues);
            }

            return instanceId;
        }

        /// <summary>
        /// Obtains the node values from the Entity VariableXML.
        /// </summary>
        /// <param name="entityXML">Entity XML from which the node value is to be retrieved.</param>
        /// <param name="xmlXPath">XMLPath based on which the node to be retrieved.</param>
        /// <param name="nodeValues">NodeValues retrieved for the specified XPath</param>
        private static void GetNodeValueFromEntityXML(string entityXML, string xmlXPath, StringCollection nodeValues)
        {
            // Scan the XML for all the nodes matching the given xPath
            XPathNodeIterator xpathIter = new XmlData(entityXML).XmlDocument.CreateNavigator().Select(xmlXPath);
            while (xpathIter.MoveNext() == true)
            {
                // Values are de-duplicated through FindStringBasedOnName, so each distinct
                // instance id is kept once.
                string value = xpathIter.Current.TypedValue.ToString();
                if (string.IsNullOrEmpty(nodeValues.FindStringBasedOnName(value)))
                {
                    nodeValues.Add(value);
                }
            }
        }

        /// <summary>
        /// This method obtains the InstanceId of an entity from the Entity Variable
        /// </summary>
        /// <param name="varValue">Value from which the Instance Id is to be retrieved.</param>
        /// <param name="nodeTag">XMl Tag that holds the Instance ID.</param>
        /// <param name="id">retrieved instance id returned.</param>
        /// <returns>Returns a boolean value indicating the success status of the Instance Id retrieval.</returns>
        private static bool GetChildEntityXML(string varValue, string nodeTag, ref string id)
        {
            StringCollection strCollection = new StringCollection();
            GetNodeValueFromEntityXML(varValue, nodeTag, strCollection);
            // id ends up holding the last value in the collection. When there are no matches, id
            // keeps its prior value and the method returns true.
            foreach (string instanceId in strCollection)
            {
                id = instanceId;
                // An empty value stops the scan and returns false, with id left empty.
                if (string.IsNullOrEmpty(id))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
