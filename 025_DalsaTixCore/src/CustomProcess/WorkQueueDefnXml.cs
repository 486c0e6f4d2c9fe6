/*
 * Writes a work queue definition, its category and its fields into a detached
 * "workqueuedefinitions" element of the caller's XmlDocument. All four inputs must be non-null,
 * but the content is written only when the definition's name is not blank; otherwise the element
 * comes back empty. Inside, the definition id and the category's id, name and description come
 * first, then the definition name. A "wqdeffldlist" follows, holding one "wqdefflds" group per
 * field in the collection's enumeration order.
 */
namespace DalsaTix.Core.CustomProcess
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.WorkQueueDefinitions;

    /// <summary>
    /// WorkQueueDefinition Xml Construction Class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Defn", Justification = "ported as it is")]
    public class WorkQueueDefnXml
    {
        /// <summary>
        /// Get the Xml for work queue definition.
        /// </summary>
        /// <param name="xmlMainDoc">Xml document</param>
        /// <param name="workQDefn">Work queue definition object.</param>
        /// <param name="workQCategory">Work queue category object.</param>
        /// <param name="workQDefFields">Work queue definition fields collection.</param>
        /// <returns>Xml for work queue definition.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Defn", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML", Justification = "porting as it is")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, WorkQueueDefinition workQDefn, Category workQCategory, WorkQueueDefinitionFieldCollection workQDefFields)
        {
            // The field collection is checked even though it is only read when the name is not
            // blank.
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            ArgumentValidator.ValidateForNotNull("workQDefn", workQDefn);
            ArgumentValidator.ValidateForNotNull("workQCategory", workQCategory);
            ArgumentValidator.ValidateForNotNull("workQDefFields", workQDefFields);

            XmlElement xmlWorkQueueDef = xmlMainDoc.CreateElement("workqueuedefinitions");

            // Trim makes a name of only spaces count as blank, so "  " gives an empty
            // workqueuedefinitions element, while a null Name would throw a NullReferenceException
            // from Trim.
            if (workQDefn.Identity.Name.Trim().Length != 0)
            {
                // The category values are taken from workQCategory alone; this method does not
                // compare its id with anything on workQDefn.
                XmlElement tagElement = xmlMainDoc.CreateElement("workqueuedefinitionid");
                XmlText valuetext = xmlMainDoc.CreateTextNode(workQDefn.Identity.Id);
                tagElement.AppendChild(valuetext);
                xmlWorkQueueDef.AppendChild(tagElement);

                tagElement = xmlMainDoc.CreateElement("workqueuedefinitioncategoryid");
                valuetext = xmlMainDoc.CreateTextNode(workQCategory.Identity.Id);
                tagElement.AppendChild(valuetext);
                xmlWorkQueueDef.AppendChild(tagElement);

                tagElement = xmlMainDoc.CreateElement("workqueuedefinitioncategoryname");
                // The category name element holds the category's name.
                valuetext = xmlMainDoc.CreateTextNode(workQCategory.Identity.Name);
                tagElement.AppendChild(valuetext);
                xmlWorkQueueDef.AppendChild(tagElement);

                tagElement = xmlMainDoc.CreateElement("workqueuedefinitioncategorydesc");
                valuetext = xmlMainDoc.CreateTextNode(workQCategory.Description);
                tagElement.AppendChild(valuetext);
                xmlWorkQueueDef.AppendChild(tagElement);

                tagElement = xmlMainDoc.CreateElement("workqueuedefinitionname");
                valuetext = xmlMainDoc.CreateTextNode(workQDefn.Identity.Name);
                tagElement.AppendChild(valuetext);
                xmlWorkQueueDef.AppendChild(tagElement);

                // The list element is appended before it is filled, and tagElementDefFields keeps
                // a reference to it because tagElement is reused for every child below.
                tagElement = xmlMainDoc.CreateElement("wqdeffldlist");
                xmlWorkQueueDef.AppendChild(tagElement);
                XmlElement tagElementDefFields = tagElement;

                // An empty collection leaves wqdeffldlist with no children, and two fields give
                // two wqdefflds groups in enumeration order.
                foreach (WorkQueueDefinitionField workQField in workQDefFields)
                {
                    tagElement = xmlMainDoc.CreateElement("wqdefflds");
                    tagElementDefFields.AppendChild(tagElement);

                    // tagElementDefFlds holds the current field's group while tagElement moves on
                    // to its five children: position, name, display name, type and default value.
                    XmlElement tagElementDefFlds = tagElement;
                    tagElement = xmlMainDoc.CreateElement("wqdeffldpos");
                    // Position is formatted with "0" and the invariant culture; for example, a
                    // position of 3 becomes "3".
                    valuetext = xmlMainDoc.CreateTextNode(workQField.Position.ToString("0", CultureInfo.InvariantCulture));
                    tagElement.AppendChild(valuetext);
                    tagElementDefFlds.AppendChild(tagElement);

                    tagElement = xmlMainDoc.CreateElement("wqdeffldname");
                    valuetext = xmlMainDoc.CreateTextNode(workQField.Name);
                    tagElement.AppendChild(valuetext);
                    tagElementDefFlds.AppendChild(tagElement);

                    tagElement = xmlMainDoc.CreateElement("wqdefflddesc");
                    // The wqdefflddesc element holds the field's DisplayName, not a separate
                    // description.
                    valuetext = xmlMainDoc.CreateTextNode(workQField.DisplayName);
                    tagElement.AppendChild(valuetext);
                    tagElementDefFlds.AppendChild(tagElement);

                    tagElement = xmlMainDoc.CreateElement("wqdeffldtype");
                    valuetext = xmlMainDoc.CreateTextNode(workQField.FieldType.ToString("0"));
                    tagElement.AppendChild(valuetext);
                    tagElementDefFlds.AppendChild(tagElement);

                    tagElement = xmlMainDoc.CreateElement("wqdeffldvalue");
                    // The default value is turned to text by its own ToString, with no format or
                    // culture given.
                    valuetext = xmlMainDoc.CreateTextNode(workQField.DefaultValue.ToString());
                    tagElement.AppendChild(valuetext);
                    tagElementDefFlds.AppendChild(tagElement);
                }
            }

            // The same element is returned whether or not content was written, so callers can tell
            // a blank name only by the result having no children.
            return xmlWorkQueueDef;
        }
    }
}
