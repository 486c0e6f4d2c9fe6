/*
 * Converts the fields of a work queue definition between a wqdeffldlist XML element and this
 * collection. ConvertFromXml reads each wqdefflds child into a WorkQueueDefinitionField and
 * appends it. ConvertToXml builds one wqdefflds element per field, with position, name,
 * description, type, value and scope children in that order. When writing, the default value is
 * formatted by field type: dates pass through VariableConverter, booleans become 1 or 0, and other
 * values are written in invariant culture.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionFieldCollection : BaseCollection<WorkQueueDefinitionField>
    {
        /// <summary>
        /// Both arguments must be non-null even though converterFilter is not read afterwards. The
        /// method appends to this collection and returns the collection itself.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("converterFilter", converterFilter);

            XPathNavigator navigator = xmlData.XmlNode;
            // A missing or empty wqdeffldlist element leaves the collection unchanged instead of
            // failing.
            if (navigator != null)
            {
                var searchNode = navigator.SelectSingleNode("wqdeffldlist");
                if (searchNode != null && !searchNode.IsEmptyElement)
                {
                    XPathNodeIterator nodeIterator = searchNode.Select("wqdefflds");
                    while (nodeIterator.MoveNext())
                    {
                        WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
                        // Every child element read below must exist, since each Value is read
                        // without a null check. Position and scope must be integers in the Int16
                        // range, or Convert.ToInt16 throws an OverflowException; for example, a
                        // position of 40000 throws.
                        XPathNavigator tempPos = nodeIterator.Current.SelectSingleNode("wqdeffldpos");
                        workQueueDefinitionField.Position = Convert.ToInt16(tempPos.ValueAsInt, CultureInfo.InvariantCulture);

                        XPathNavigator tempName = nodeIterator.Current.SelectSingleNode("wqdeffldname");
                        workQueueDefinitionField.Name = tempName.Value;

                        XPathNavigator tempDispName = nodeIterator.Current.SelectSingleNode("wqdefflddesc");
                        workQueueDefinitionField.DisplayName = tempDispName.Value;

                        XPathNavigator tempVarType = nodeIterator.Current.SelectSingleNode("wqdeffldtype");
                        // The type number is cast to VariableType unchecked, so an unknown number
                        // is kept as an unnamed enum value.
                        workQueueDefinitionField.FieldType = (VariableType)tempVarType.ValueAsInt;

                        XPathNavigator tempDefValue = nodeIterator.Current.SelectSingleNode("wqdeffldvalue");
                        workQueueDefinitionField.Value = tempDefValue.Value;

                        XPathNavigator tempFieldScope = nodeIterator.Current.SelectSingleNode("wqdeffldscope");
                        workQueueDefinitionField.Scope = Convert.ToInt16(tempFieldScope.ValueAsInt, CultureInfo.InvariantCulture);

                        // Add the field into the collection
                        this.Add(workQueueDefinitionField);
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Both arguments must be non-null, though options is only checked. The assembled list
        /// replaces xmlData.Xml, and the same XmlData is returned.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // The elements are created with xmlData.Document as owner but never attached to it;
            // only the final OuterXml leaves the method.
            XmlElement workQueueDefinitionFieldListElement = xmlData.Document.CreateElement("wqdeffldlist");

            foreach (WorkQueueDefinitionField workQueueDefinitionField in this)
            {
                XmlElement workQueueDefinitionFieldElement = xmlData.Document.CreateElement("wqdefflds");

                XmlElement posElement = xmlData.Document.CreateElement("wqdeffldpos");
                posElement.InnerText = Convert.ToString(workQueueDefinitionField.Position, CultureInfo.InvariantCulture);
                workQueueDefinitionFieldElement.AppendChild(posElement);

                XmlElement nameElement = xmlData.Document.CreateElement("wqdeffldname");
                nameElement.InnerText = workQueueDefinitionField.Name;
                workQueueDefinitionFieldElement.AppendChild(nameElement);

                XmlElement displayNameElement = xmlData.Document.CreateElement("wqdefflddesc");
                displayNameElement.InnerText = workQueueDefinitionField.DisplayName;
                workQueueDefinitionFieldElement.AppendChild(displayNameElement);

                XmlElement typeElement = xmlData.Document.CreateElement("wqdeffldtype");
                typeElement.InnerText = Convert.ToString((short)workQueueDefinitionField.FieldType, CultureInfo.InvariantCulture);

                XmlElement defaultValueElement = xmlData.Document.CreateElement("wqdeffldvalue");
                
                // Date fields need to be stored in the xdoc in universal format
                if (workQueueDefinitionField.FieldType == VariableType.Date || workQueueDefinitionField.FieldType == VariableType.NullableDate)
                {
                    // A date field whose default value prints as blank gets an empty value
                    // element; any other default must convert to a DateTime under invariant
                    // culture.
                    if (!string.IsNullOrWhiteSpace(workQueueDefinitionField.DefaultValue.ToString()))
                    {
                        DateTime converted = Convert.ToDateTime(workQueueDefinitionField.DefaultValue, CultureInfo.InvariantCulture);
                        // The date goes through VariableConverter twice, first with the format
                        // without milliseconds and then with the universal sortable format, and
                        // the final result's ToString becomes the element text.
                        defaultValueElement.InnerText = VariableConverter.ConvertToUniversalTime(VariableConverter.ConvertToUniversalTime(converted, VariableDateFormat.UniversalDateFormatWithoutMilliseconds), VariableDateFormat.UniversalSortableDateFormat).ToString();
                    }
                }
                // BO true/false needs to be converted to 1/0
                else if (workQueueDefinitionField.FieldType == VariableType.Bool)
                {
                    // For a bool default, true gives 1 and false gives 0.
                    defaultValueElement.InnerText = Convert.ToInt16(workQueueDefinitionField.DefaultValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    defaultValueElement.InnerText = Convert.ToString(workQueueDefinitionField.DefaultValue, CultureInfo.InvariantCulture);
                }

                typeElement.InnerText = Convert.ToString((short)workQueueDefinitionField.FieldType, CultureInfo.InvariantCulture);
                workQueueDefinitionFieldElement.AppendChild(typeElement);
                // The type and value elements are appended here, after the value is formatted, so
                // the child order stays position, name, description, type, value, scope.
                workQueueDefinitionFieldElement.AppendChild(defaultValueElement);

                XmlElement fieldScopeElement = xmlData.Document.CreateElement("wqdeffldscope");
                fieldScopeElement.InnerText = Convert.ToString(workQueueDefinitionField.Scope, CultureInfo.InvariantCulture);
                workQueueDefinitionFieldElement.AppendChild(fieldScopeElement);

                workQueueDefinitionFieldListElement.AppendChild(workQueueDefinitionFieldElement);

            }
            xmlData.Xml = workQueueDefinitionFieldListElement.OuterXml;

            return xmlData;
        }

    }
}
