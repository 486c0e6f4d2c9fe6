/*
 * Builds a runtime checklist XML from a design-time checklist XML. RetrieveRuntimeVariableValueXml
 * checks the stored design-time value against its schema, reads its TemplateID, and loads that
 * template through ChecklistReader. It then builds a new Checklist document holding the template's
 * display text, the template's items, any extra items listed by ID in the design-time XML, and a
 * State of "ReadWrite". Every item carries the template's columns, each with a status of "0".
 * ValidateRuntimeVariable checks the runtime value against a separate schema.
 */
namespace DalsaTix.Core.Variables {
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Checklists;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Integration.Common.Xml;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Checklist Variable Processor Class
    /// </summary>
    public class ChecklistVariableProcessor {
        /// <summary>
        /// Design-time checklist XML that RetrieveRuntimeVariableValueXml validates and reads; it
        /// stays null when the default constructor is used.
        /// </summary>
        private string variableValue;
        /// <summary>
        /// Runtime checklist XML; it is returned unchanged when the design-time XML has no
        /// TemplateID, replaced otherwise, and checked by ValidateRuntimeVariable.
        /// </summary>
        private string runtimeVariableValue;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ChecklistVariableProcessor() {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ChecklistVariableProcessor(string varValue, string runtimeValue) {
            variableValue = varValue;
            runtimeVariableValue = runtimeValue;
        }

        /// <summary>
        /// Retrieves standardized Xml Fragment based on Checklist Variable Configuration Xml Fragment.
        /// </summary>
        /// <returns></returns>
        public string RetrieveRuntimeVariableValueXml() {
            // Schema validation of the design-time value is called before the value is parsed or
            // read.
            ValidateVariable();
            XmlDocument doc = XmlHelper.GetXmlDocument(variableValue, null);

            // This path is relative to the document node, so it only matches a TemplateID under a
            // root Checklist element.
            string templateIdXpath = @"Checklist/TemplateID";
            XmlNode templateIDXml = doc.SelectSingleNode(templateIdXpath);
            // Without a TemplateID no new document is built, and the method returns whatever
            // runtime value the constructor received.
            if (templateIDXml != null) {
                XmlDocument newXMLDoc = new XmlDocument();
                ChecklistReader checklistReader = new ChecklistReader();

                XmlElement checklistNode = newXMLDoc.CreateElement("Checklist");
                ChecklistTemplateIdentity templateIdentity = new ChecklistTemplateIdentity { Id = templateIDXml.InnerText };
                ChecklistTemplate template = checklistReader.GetChecklistTemplate(templateIdentity);
                XmlElement displayNode = newXMLDoc.CreateElement("DisplayText");
                displayNode.InnerText = template.DisplayText;
                checklistNode.AppendChild(displayNode);

                // Template items are added first; the extra items are then appended to the same
                // CheckListItems element, so they follow the template items in the output.
                XmlElement checkListItemsNode = GetChecklistItemsNode(newXMLDoc, checklistReader, templateIdentity);
                if (checkListItemsNode != null) {
                    checklistNode.AppendChild(checkListItemsNode);
                }
                CreateAdditionalChecklistItems(doc, newXMLDoc, checkListItemsNode, checklistReader, templateIdentity);

                XmlElement stateNode = newXMLDoc.CreateElement("State");
                stateNode.InnerText = "ReadWrite";

                checklistNode.AppendChild(stateNode);
                // Checklist becomes the document root only after all its children exist; InnerXml
                // then serializes the whole tree into the runtime value.
                newXMLDoc.AppendChild(checklistNode);
                runtimeVariableValue = newXMLDoc.InnerXml;
            }

            return runtimeVariableValue;
        }

        /// <summary>
        /// Runtime Variable Xml Validation
        /// </summary>
        public void ValidateRuntimeVariable() {
            XmlValidation xmlValidation = new XmlValidation();
            XmlData xmlData = new XmlData(runtimeVariableValue);
            xmlValidation.SchemaValidation(xmlData.XmlDocument, "ChecklistRuntimeSchema.xsd");
        }

        /// <summary>
        /// Designtime Variable Xml Validation
        /// </summary>
        private void ValidateVariable() {
            XmlValidation xmlValidation = new XmlValidation();
            XmlData xmlData = new XmlData(variableValue);
            xmlValidation.SchemaValidation(xmlData.XmlDocument, "ChecklistDesigntimeSchema.xsd");
        }

        /// <summary>
        /// Lists the template's items, then reloads each one by Id to get its name and display
        /// text. Columns are rebuilt for every item, so each item owns its own copy; for example, a
        /// template with 3 items and 2 columns gives 3 CheckListItem elements with 2 TemplateColumn
        /// children each.
        /// </summary>
        private XmlElement GetChecklistItemsNode(XmlDocument xmlNewDocument, ChecklistReader checklistReader, Core.Model.Checklists.ChecklistTemplateIdentity templateIdentity) {
            XmlElement checkListItemsNode = xmlNewDocument.CreateElement("CheckListItems");
            List<ChecklistItem> checklistItems = checklistReader.GetChecklistItemsInTemplate(templateIdentity);
            foreach (ChecklistItem item in checklistItems) {
                XmlElement checkListItemNode = xmlNewDocument.CreateElement("CheckListItem");
                ChecklistItemIdentity itemIdentity = new ChecklistItemIdentity {
                    Id = item.Id
                };
                ChecklistItem clistItem = checklistReader.GetChecklistItem(itemIdentity);
                XmlElement nameNode = xmlNewDocument.CreateElement("Name");
                nameNode.InnerText = clistItem.Identity.Name;
                XmlElement displayNode = xmlNewDocument.CreateElement("DisplayText");
                displayNode.InnerText = clistItem.DisplayText;
                XmlElement columnsNode = GetChecklistItemColumnsNode(xmlNewDocument, checklistReader, templateIdentity);

                checkListItemNode.AppendChild(nameNode);
                checkListItemNode.AppendChild(displayNode);
                checkListItemNode.AppendChild(columnsNode);

                checkListItemsNode.AppendChild(checkListItemNode);
            }
            return checkListItemsNode;
        }

        /// <summary>
        /// Builds the same element shape as GetChecklistItemsNode, but for one item named by ID in
        /// the design-time XML; its columns still come from the template, not from the item.
        /// </summary>
        private XmlElement GetChecklistItemNode(XmlDocument xmlNewDocument, ChecklistReader checklistReader, ChecklistItemIdentity checklistItemIdentity, ChecklistTemplateIdentity templateIdentity) {
            ChecklistItem item = checklistReader.GetChecklistItem(checklistItemIdentity);
            XmlElement checkListItemNode = xmlNewDocument.CreateElement("CheckListItem");
            XmlElement nameNode = xmlNewDocument.CreateElement("Name");
            nameNode.InnerText = item.Identity.Name;
            XmlElement displayNode = xmlNewDocument.CreateElement("DisplayText");
            displayNode.InnerText = item.DisplayText;
            XmlElement columnsNode = GetChecklistItemColumnsNode(xmlNewDocument, checklistReader, templateIdentity);

            checkListItemNode.AppendChild(nameNode);
            checkListItemNode.AppendChild(displayNode);
            checkListItemNode.AppendChild(columnsNode);

            return checkListItemNode;
        }

        /// <summary>
        /// Each template column becomes a TemplateColumn holding its name as DisplayText and a
        /// Status of "0"; a template with no columns gives an empty TemplateColumns element.
        /// </summary>
        private XmlElement GetChecklistItemColumnsNode(XmlDocument xmlNewDocument, ChecklistReader checklistReader, Core.Model.Checklists.ChecklistTemplateIdentity templateIdentity) {
            XmlElement columnsNode = xmlNewDocument.CreateElement("TemplateColumns");

            List<ChecklistTemplateColumn> templateColumns = checklistReader.GetChecklistTemplateColumns(templateIdentity);
            foreach (ChecklistTemplateColumn col in templateColumns) {
                XmlElement columnNode = xmlNewDocument.CreateElement("TemplateColumn");
                XmlElement displayNode = xmlNewDocument.CreateElement("DisplayText");
                displayNode.InnerText = col.Name;
                XmlElement statusNode = xmlNewDocument.CreateElement("Status");
                statusNode.InnerText = "0";

                columnNode.AppendChild(displayNode);
                columnNode.AppendChild(statusNode);

                columnsNode.AppendChild(columnNode);
            }

            return columnsNode;
        }

        private void CreateAdditionalChecklistItems(XmlDocument xmlOldDocument, XmlDocument xmlNewDocument, XmlElement xmlElement, ChecklistReader checklistReader, ChecklistTemplateIdentity tempalateIdentity) {
            // The leading // matches Checklist elements anywhere in the design-time document,
            // unlike the root-relative TemplateID path; the text of each ID becomes an item
            // identity.
            string xpath = @"//Checklist/CheckListItems/CheckListItem/ID";
            XmlNodeList itemNodes = xmlOldDocument.SelectNodes(xpath);

            // When no ID nodes match, the items element is left with only the template items.
            if (itemNodes != null && itemNodes.Count > 0) {
                foreach (XmlNode itemNode in itemNodes) {
                    ChecklistItemIdentity checklistItemIdentity = new ChecklistItemIdentity { Id = itemNode.InnerText };
                    xmlElement.AppendChild(GetChecklistItemNode(xmlNewDocument, checklistReader, checklistItemIdentity, tempalateIdentity));
                }
            }
        }
    }
}
