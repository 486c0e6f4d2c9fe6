/*
 * ChecklistsData gathers checklist templates and checklist items into one container and converts
 * it to and from XML. A caller usually extracts template or item ids from a checklist XML string
 * with GetTemplateIdsFromXml or GetChecklistItemIdsFromXml, then passes them to GetChecklistAsXml.
 * That method loads each template from the repository, adds the template's item ids and category
 * ids to the caller's collections, loads every collected item, and serializes the result through
 * ConvertToXml. The id collections belong to the caller and grow in place, and an id is added only
 * when FindStringBasedOnName returns null for it.
 */
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Factories;
using System.Xml;
using System.Xml.XPath;



namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistsData : IXmlConvertible
    {
        #region Private fields

        /// <summary>
        /// Both collections are created by Initialize, from the constructor and before
        /// deserialization, so they are non-null unless a setter replaces them.
        /// </summary>
        private ChecklistItemCollection checklistItems;
        private ChecklistTemplateCollection checklistTemplates;

        #endregion

        #region Public 

        public ChecklistsData()
        {
            Initialize();
        }

        [DataMember]
        public ChecklistItemCollection ChecklistItems
        {
            get
            {
                return checklistItems;
            }
            set
            {
                checklistItems = value;
            }
        }

        [DataMember]
        public ChecklistTemplateCollection ChecklistTemplates
        {
            get
            {
                return checklistTemplates;
            }
            set
            {
                checklistTemplates = value;
            }
        }

        /// <summary>
        /// Reads the "checklistitems" and "templates" child nodes into the existing collections,
        /// wrapping each in an XmlData with xmlData as its parent; returns null, so the loaded data
        /// lives only in this instance.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XmlConverter.ConvertFromXml(new XmlData(xmlData.XmlNode.SelectSingleNode("checklistitems"), xmlData), ChecklistItems, converterFilter);
            XmlConverter.ConvertFromXml(new XmlData(xmlData.XmlNode.SelectSingleNode("templates"), xmlData), ChecklistTemplates, converterFilter);

            return null;
        }

        /// <summary>
        /// Builds a "checklistdata" element holding the item XML followed by the template XML,
        /// overwrites existingXmlData.Xml with that element's outer XML and returns the same
        /// object.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            XmlElement xe_templatedata = existingXmlData.Document.CreateElement("checklistdata");
            //Clear empty inner text - required before .InnerXml +=
            xe_templatedata.InnerText = string.Empty;
            //Append childern
            xe_templatedata.InnerXml += ChecklistItems.ConvertToXml(existingXmlData, options).Xml;
            xe_templatedata.InnerXml += ChecklistTemplates.ConvertToXml(existingXmlData, options).Xml;

            existingXmlData.Xml = xe_templatedata.OuterXml;
            return existingXmlData;
        }

        public void GetChecklistItemIdsFromXml(string checklistXml, StringCollection checklistItemIds)
        {
            ParseXmlForTemplateDetails(checklistXml, checklistItemIds, false);
        }

        public void GetTemplateIdsFromXml(string checklistXml, StringCollection templateIds)
        {
            ParseXmlForTemplateDetails(checklistXml, templateIds, true);
        }

        /// <summary>
        /// Trace: templateIds {T1}, where T1 holds items I1 and I2 in category C1, and
        /// checklistItemIds starts as {I2, I3}. The template loop turns checklistItemIds into {I2,
        /// I3, I1} and adds C1 to categoryIds. The item loop then loads I2, I3 and I1. Ids the
        /// repository returns null for are skipped.
        /// </summary>
        public string GetChecklistAsXml(XmlData existingXmlData, StringCollection templateIds, StringCollection checklistItemIds, StringCollection categoryIds)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("templateIds", templateIds);
            ArgumentValidator.ValidateForNotNull("checklistItems", checklistItemIds);
            ArgumentValidator.ValidateForNotNull("categoryIds", categoryIds);

            var checklistRepository = RepositoryFactory.CreateChecklistRepository();
            foreach (string templateId in templateIds)
            {
                var templateIdentity = new ChecklistTemplateIdentity();
                templateIdentity.Id = templateId;
                var checklistTemplate = checklistRepository.GetChecklistTemplate(templateIdentity);
                if (checklistTemplate != null)
                {
                    if (categoryIds.FindStringBasedOnName(checklistTemplate.Category.Id) == null)
                    {
                        categoryIds.Add(checklistTemplate.Category.Id);
                    }
                    if (checklistTemplate.ChecklistItems != null && checklistTemplate.ChecklistItems.Count > 0)
                    {
                        ProcessTemplateItems(checklistTemplate.ChecklistItems, checklistItemIds);
                    }
                    ChecklistTemplates.Add(checklistTemplate);
                }
            }
            // This loop runs after the template loop so that item ids contributed by templates are
            // loaded as well.
            foreach (string checklistItemId in checklistItemIds)
            {
                var itemIdentity = new ChecklistItemIdentity();
                itemIdentity.Id = checklistItemId;
                var checklistItem = checklistRepository.GetChecklistItem(itemIdentity);
                if (checklistItem != null)
                {
                    if (categoryIds.FindStringBasedOnName(checklistItem.Category.Id) == null)
                    {
                        categoryIds.Add(checklistItem.Category.Id);
                    }
                    ChecklistItems.Add(checklistItem);
                }
            }
            var options = new object();
            // The returned string is read from existingXmlData.Xml, which ConvertToXml has just
            // overwritten.
            this.ConvertToXml(existingXmlData, options);
            return existingXmlData.Xml;
        }

        #endregion


        #region Private
    
        /// <summary>
        /// templateIdFlag chooses the XPath: template ids under Checklist, or item IDs under
        /// Checklist/CheckListItems/CheckListItem. The templateIds parameter therefore receives
        /// item ids when the flag is false. For example, two Checklist nodes that both have
        /// TemplateID T1 add T1 only once.
        /// </summary>
        private void ParseXmlForTemplateDetails(string checklistXml, StringCollection templateIds, bool templateIdFlag)
        {
            var xpath = string.Empty;
            if (templateIdFlag)
            {
                xpath = "//Checklist/TemplateID";
            }
            else
            {
                xpath = "//Checklist/CheckListItems/CheckListItem/ID";
            }

            //Load the checklist data XML..
            var xmlData = new XmlData(checklistXml);
            var navigator = xmlData.XmlDocument.CreateNavigator();

            //Select the desired node..
            var iterator = navigator.Select(xpath);
            if (iterator != null)
            {
                while (iterator.MoveNext())
                {
                    if (templateIds.FindStringBasedOnName(iterator.Current.Value) == null)
                    {
                        templateIds.Add(iterator.Current.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each item's Id into checkListItems, skipping ids already present, so items shared
        /// by several templates are loaded only once.
        /// </summary>
        private void ProcessTemplateItems(ChecklistItemCollection itemData, StringCollection checkListItems)
        {
            foreach (ChecklistItem item in itemData)
            {
                if (checkListItems.FindStringBasedOnName(item.Id) == null)
                {
                    checkListItems.Add(item.Id);
                }
            }
        }

        private void Initialize()
        {
            this.checklistItems = new ChecklistItemCollection();
            this.checklistTemplates = new ChecklistTemplateCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so this hook creates the
        /// collections before members are deserialized into the instance.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
