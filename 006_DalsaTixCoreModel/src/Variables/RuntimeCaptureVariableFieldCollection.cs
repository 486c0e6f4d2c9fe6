/*
 * Fills the runtime capture variable fields in this collection from document or folder field data,
 * and resolves display names and data types for field and attribute ids. Both
 * SetFieldValuesFromCollection overloads pick items by instance id and find the position of each
 * item's runtime field id in fieldIds. They then take the value, name and type from that same
 * position in the parallel collections. SetFieldAttributesValue writes one attribute value into
 * the first item that matches. Both paths fall back to GetAttributeOrSystemFieldNameFromId, which
 * searches system field summaries, then system capture fields, then a fixed list of ids, and
 * returns an empty string when nothing matches.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
    public class RuntimeCaptureVariableFieldCollection : BaseCollection<RuntimeCaptureVariableField>
    {
        /// <summary>
        /// Copies document field values, names and types into every item whose InstanceId matches.
        /// fieldIds, fieldValues and propertyData are read as parallel lists: the position of the
        /// matching id in fieldIds selects the entry in the other two. For example, with fieldIds
        /// [A, B, C] and an item whose runtime field id is B, the item takes fieldValues[1] and
        /// propertyData[1]. The other two collections must therefore hold at least as many entries
        /// as the matched position. instanceId is not validated.
        /// </summary>
        public void SetFieldValuesFromCollection(string instanceId, RuntimeFieldIdentityCollection fieldIds, DocumentFieldValueCollection fieldValues, PropertyDataCollection propertyData)
        {
            ArgumentValidator.ValidateForNotNull("fieldIds", fieldIds);
            ArgumentValidator.ValidateForNotNull("fieldValues", fieldValues);
            ArgumentValidator.ValidateForNotNull("propertyData", propertyData);

            // An empty propertyData leaves every item unchanged, even when fieldValues holds
            // entries.
            if (propertyData.Count > 0)
            {
                foreach (RuntimeCaptureVariableField item in this)
                {
                    // The instance id match ignores case, and a null instanceId matches only items
                    // whose InstanceId is also null.
                    if (string.Compare(item.InstanceId, instanceId, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // i tracks the position of fieldId within fieldIds and is the shared index
                        // into fieldValues and propertyData.
                        int i = 0;
                        foreach (RuntimeFieldIdentity fieldId in fieldIds)
                        {
                            // This field id comparison uses ==, so it is ordinal and
                            // case-sensitive.
                            if (item.RuntimeField.Id == fieldId.Id)
                            {
                                // Set the attribute type first as it will be used to convert the document field value dataType
                                item.FieldType = propertyData[i].FieldType;

                                // Only plain field entries, with no AttributeId, take the document
                                // value here; attribute entries receive their values through
                                // SetFieldAttributesValue.
                                if (string.IsNullOrEmpty(item.AttributeId))
                                {
                                    item.DocumentFieldValue = fieldValues[i];
                                }

                                // The field name may be centrally administered for attributes 
                                item.FieldName = propertyData[i].Name;
                                // A name supplied by propertyData wins. The break ends the search
                                // at the first matching id, so a repeated id later in fieldIds is
                                // never used for this item.
                                if (!string.IsNullOrEmpty(item.FieldName))
                                {
                                    break;
                                }

                                // If the attribute name is not centrally administered, get it with a hardcoded search
                                item.FieldName = GetAttributeOrSystemFieldNameFromId(fieldId.Id, false, null);
                                // The lookup is called with false and null, so the FieldType
                                // already taken from propertyData is kept.
                                break;
                            }
                            // i advances only past ids that did not match, which keeps it aligned
                            // with the position of the current fieldId.
                            i += 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first item whose instance id, runtime field id and attribute id all match,
        /// ignoring case. It replaces that item's folder or document value with a new object
        /// holding propertyData.Value, and then resolves the attribute's name. Passing true and the
        /// item to the lookup also lets it set item.FieldType when the id is found among the
        /// summaries or in the fixed list. When no item matches, nothing changes. instanceId is not
        /// validated.
        /// </summary>
        public void SetFieldAttributesValue(string instanceId, RuntimeFieldIdentity fieldId, RuntimeFieldIdentity fieldAttributeId, PropertyData propertyData, bool isFolderField)
        {
            ArgumentValidator.ValidateForNotNull("fieldId", fieldId);
            ArgumentValidator.ValidateForNotNull("fieldAttributeId", fieldAttributeId);
            ArgumentValidator.ValidateForNotNull("propertyData", propertyData);

            foreach (RuntimeCaptureVariableField item in this)
            {
                if (String.Compare(item.InstanceId, instanceId, StringComparison.OrdinalIgnoreCase) == 0 && String.Compare(item.RuntimeField.Id, fieldId.Id, StringComparison.OrdinalIgnoreCase) == 0 && String.Compare(item.AttributeId, fieldAttributeId.Id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // isFolderField picks which value slot is written; the other slot on the item
                    // is left as it was.
                    if (isFolderField)
                    {
                        item.FolderFieldValue = new FolderFieldValue();
                        item.FolderFieldValue.Value = propertyData.Value;
                    }
                    else
                    {
                        item.DocumentFieldValue = new DocumentFieldValue();
                        item.DocumentFieldValue.Value = propertyData.Value;
                    }

                    item.AttributeName = GetAttributeOrSystemFieldNameFromId(item.AttributeId, true, item);
                    // Only the first matching item is updated.
                    break;
                }
            }
        }

        /// <summary>
        /// Resolves the name for a field or attribute id by trying three sources in order and
        /// stopping at the first non-empty name. The first source is the system field summaries for
        /// document and folder types, then the system capture fields, then a fixed list of ids, all
        /// compared ignoring case. When returnAttributeType is true and item is not null, a match
        /// in the summaries or the fixed list also sets item.FieldType. A match among the capture
        /// fields gives only a name. The result is an empty string when no source matches.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "It is ok")]
        public string GetAttributeOrSystemFieldNameFromId(string id, bool returnAttributeType, RuntimeCaptureVariableField item)
        {
            string attributeOrSystemFieldNameFromId = string.Empty;
            // The document-type summary collection is built first and passed into the folder-type
            // call. The collection that call returns is the one searched below.
            FieldSummaryCollection documentTypeSystemFieldSummaryCollection = CaptureConfigurationConstants.GetDocumentTypeSystemFieldSummaryCollection(null);
            CaptureFieldCollection documentTypeSystemFields = CaptureConfigurationConstants.GetDocumentTypeSystemFields();
            documentTypeSystemFieldSummaryCollection = CaptureConfigurationConstants.GetFolderTypeSystemFieldSummaryCollection(documentTypeSystemFieldSummaryCollection);
            // Folder-type system fields are added to the document-type list, so one pass in the
            // second search covers both kinds.
            documentTypeSystemFields.AddRange(CaptureConfigurationConstants.GetFolderTypeSystemFields());

            foreach (FieldSummary fieldSummary in documentTypeSystemFieldSummaryCollection)
            {
                if (String.Compare(fieldSummary.Id, id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = fieldSummary.Name;

                    // When only the name is wanted, or there is no item to update, the loop stops
                    // without converting a type.
                    if (!returnAttributeType || item == null)
                    {
                        break;
                    }
                    // The summary's field type is converted with
                    // VariableConverter.GetSystemDataType before it is stored on the item.
                    item.FieldType = VariableConverter.GetSystemDataType(fieldSummary.FieldType);
                    break;
                }
            }

            // The capture field search runs only when no summary matched. It supplies a name but
            // never a type.
            if (string.IsNullOrEmpty(attributeOrSystemFieldNameFromId))
            {
                foreach (CaptureField captureField in documentTypeSystemFields)
                {
                    if (String.Compare(captureField.Identity.Id, id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        attributeOrSystemFieldNameFromId = captureField.Name;
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(attributeOrSystemFieldNameFromId))
            {
                // Last fallback: each fixed id maps to a fixed name and, when a type is requested
                // for a non-null item, to a fixed VariableType converted the same way as the
                // summary types. The branches are exclusive, so at most one applies.
                if (String.Compare("384FA246ECF1459AADB808396B01E9A7", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "ExtractionConfident";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("7C873B47BBD14B4EA4D63FAE3236808F", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "ReviewForcedValidDescription";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.String);
                    }
                }
                else if (String.Compare("079B5DD225E94E1FA058999481DE8023", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Confidence";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("037EE38EF08F48B485DD62F0214E5C34", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Verified";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("524C9361F40F47B299F0C2D02AE388DC", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "ReviewForcedValid";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("D0D4F7EB416C4E91BD8A10FC805D5390", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "ErrorDescription";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.String);
                    }
                }
                else if (String.Compare("5B83535412F142669762C8C08CFE690F", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Valid";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("7B49061284174B879EA932DB4C281B37", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "DateValue";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Date);
                    }
                }
                else if (String.Compare("83F76FDE24BB497FAD36D8F5A55758D0", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "DoubleValue";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("41BDC0FFE6B84814813567D39A06D883", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "PageIndex";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("0B8889DC16EA4F32AFFED1A48E49A720", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Value";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.String);
                    }
                }
                else if (String.Compare("0D5434EA13E643D19E84881202A74271", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Height";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("57491C9612194E639DBF85ECD794ECB2", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Width";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("BC0BFE7CE83D448D86EF1EBB1308415E", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Top";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("9B3664814F774B37A0E8BA94288EFF4C", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Left";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("4184C3017CA2469284753D99A9167569", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "ValidValue";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.String);
                    }
                }
                else if (String.Compare("7A9D3AD5936041D7B5B7B1DA02EB6BF4", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "StringTag";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.String);
                    }
                }
                else if (String.Compare("053D85224C0941EBB6E70EBEA8B8C3C0", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Tag";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Double);
                    }
                }
                else if (String.Compare("B7F67D012FD9404889E597AD065D64AD", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "SuppressTraining";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("17A3BEC40D1C41F8A3B316CE01A164A6", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "TrainingNeeded";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("95B02AA69076465391AA0E2B8846B64F", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "UseForStatistics";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
                else if (String.Compare("A2D42655804F4A6EA19681438145D7D9", id, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    attributeOrSystemFieldNameFromId = "Preserve";
                    if (returnAttributeType && item != null)
                    {
                        item.FieldType = VariableConverter.GetSystemDataType(VariableType.Bool);
                    }
                }
            }
            // The result is empty when no source matched, and item.FieldType is then left
            // untouched.
            return attributeOrSystemFieldNameFromId;
        }

        /// <summary>
        /// Same matching as the document overload, but it writes FolderFieldValue. It also assigns
        /// FieldType together with the name rather than before the value. Only entries without an
        /// AttributeId take the value, and the parallel-index rule and the break on the first
        /// matching id apply here too.
        /// </summary>
        public void SetFieldValuesFromCollection(string instanceId, RuntimeFieldIdentityCollection fieldIds, FolderFieldValueCollection fieldValues, PropertyDataCollection propertyData)
        {
            ArgumentValidator.ValidateForNotNull("fieldIds", fieldIds);
            ArgumentValidator.ValidateForNotNull("fieldValues", fieldValues);
            ArgumentValidator.ValidateForNotNull("propertyData", propertyData);

            if (propertyData.Count > 0)
            {
                foreach (RuntimeCaptureVariableField item in this)
                {
                    if (string.Compare(item.InstanceId, instanceId, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        int i = 0;
                        foreach (RuntimeFieldIdentity fieldId in fieldIds)
                        {
                            if (item.RuntimeField.Id == fieldId.Id)
                            {
                                if (string.IsNullOrEmpty(item.AttributeId))
                                {
                                    item.FolderFieldValue = fieldValues[i];
                                }

                                // The field name may be centrally administered for attributes
                                item.FieldName = propertyData[i].Name;
                                item.FieldType = propertyData[i].FieldType;
                                // A non-empty name from propertyData ends the search for this
                                // item. Otherwise the fixed lookup below supplies it, without
                                // touching the FieldType just set.
                                if (!string.IsNullOrEmpty(item.FieldName))
                                {
                                    break;
                                }

                                // If the attribute name is not centrally administered, get it with a hardcoded search
                                item.FieldName = GetAttributeOrSystemFieldNameFromId(fieldId.Id, false, null);
                                break;
                            }
                            i += 1;
                        }
                    }
                }
            }
        }
    }
}
