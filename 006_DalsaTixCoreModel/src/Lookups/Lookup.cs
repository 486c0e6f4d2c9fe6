/*
 * Holds a lookup list and converts it to and from one XML string. The list is made of choice
 * items, item sets for each language, a default value and a description.
 * GetLookupItemsAndLanguagesFromXml parses a lookup root that has a defaultvalue attribute, an
 * optional description, an items element and languages/language entries. SetLookupAsXml writes the
 * same element and attribute names back. ReadItems and WriteItems carry each item's attributes in
 * both directions, with flags stored as "1" or "0". Initialize runs from the constructor and again
 * before data-contract deserialization, so the identity and both collections exist.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Lookups
{
    [DataContract]
    public class Lookup
    {
        public Lookup()
        {
            this.Initialize();
        }

        [DataMember]
        public LookupIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ChoiceDataSourceEntityCollection Items { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public LookupLanguageCollection LanguageItems { get; set; }

        [DataMember]
        public bool HasTranslatedItems { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Reads the list data stored for the lookup (its items, default value, description and
        /// the items of each language); empty text leaves the lookup empty.
        /// </summary>
        public void GetLookupItemsAndLanguagesFromXml(string listData)
        {
            // Both collections are replaced before the empty check. So null or blank text clears
            // any earlier items and languages, while DefaultValue, Description and
            // HasTranslatedItems keep their previous values.
            this.Items = new ChoiceDataSourceEntityCollection();
            this.LanguageItems = new LookupLanguageCollection();
            if (string.IsNullOrWhiteSpace(listData))
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            // LoadXml throws on text that is not well-formed XML, and by then Items and
            // LanguageItems are already empty.
            document.LoadXml(listData);
            XmlElement root = document.DocumentElement;
            // A missing defaultvalue attribute reads as an empty string, because GetAttribute
            // returns empty rather than null.
            this.DefaultValue = root.GetAttribute("defaultvalue");
            // A missing description element gives null, while a present but empty one gives an
            // empty string.
            this.Description = root.SelectSingleNode("description") == null ? null : root.SelectSingleNode("description").InnerText;
            ReadItems(root.SelectSingleNode("items"), this.Items);

            // Each language element becomes one LookupLanguage with its own item collection, added
            // in document order. A language with no items element gets an empty collection.
            foreach (XmlElement languageElement in root.SelectNodes("languages/language"))
            {
                LookupLanguage language = new LookupLanguage { Language = languageElement.GetAttribute("name"), DefaultValue = languageElement.GetAttribute("defaultvalue"), Items = new ChoiceDataSourceEntityCollection() };
                ReadItems(languageElement.SelectSingleNode("items"), language.Items);
                this.LanguageItems.Add(language);
            }

            // This is true whenever at least one language element was read, even if that language
            // has no items.
            this.HasTranslatedItems = this.LanguageItems.Count > 0;
        }

        /// <summary>
        /// The list data stored for the lookup, as GetLookupItemsAndLanguagesFromXml reads it.
        /// </summary>
        public string SetLookupAsXml()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("lookup");
            document.AppendChild(root);
            // Null texts are written as empty strings, so a round trip turns a null DefaultValue
            // or Description into an empty one.
            root.SetAttribute("defaultvalue", this.DefaultValue ?? string.Empty);
            XmlElement description = document.CreateElement("description");
            description.InnerText = this.Description ?? string.Empty;
            root.AppendChild(description);
            // WriteItems always returns an items element, so the output always holds both items
            // and languages, even when they are empty.
            root.AppendChild(WriteItems(document, this.Items));

            XmlElement languages = document.CreateElement("languages");
            if (this.LanguageItems != null)
            {
                foreach (LookupLanguage language in this.LanguageItems)
                {
                    XmlElement languageElement = document.CreateElement("language");
                    languageElement.SetAttribute("name", language.Language ?? string.Empty);
                    languageElement.SetAttribute("defaultvalue", language.DefaultValue ?? string.Empty);
                    languageElement.AppendChild(WriteItems(document, language.Items));
                    languages.AppendChild(languageElement);
                }
            }

            root.AppendChild(languages);
            return document.OuterXml;
        }

        /// <summary>
        /// Adds one entry per item child, and an absent items node adds nothing. Missing attributes
        /// read as empty strings. A flag is true only for exactly "1", so "true" or "01" read as
        /// false.
        /// </summary>
        private static void ReadItems(XmlNode itemsNode, ChoiceDataSourceEntityCollection items)
        {
            if (itemsNode == null)
            {
                return;
            }

            foreach (XmlElement itemElement in itemsNode.SelectNodes("item"))
            {
                items.Add(new ChoiceDataSourceEntity
                {
                    Id = itemElement.GetAttribute("id"),
                    DisplayMember = itemElement.GetAttribute("display"),
                    ValueMember = itemElement.GetAttribute("value"),
                    IsInputPrompt = itemElement.GetAttribute("inputprompt") == "1",
                    IsDefaultValue = itemElement.GetAttribute("default") == "1"
                });
            }
        }

        private static XmlElement WriteItems(XmlDocument document, ChoiceDataSourceEntityCollection items)
        {
            XmlElement itemsElement = document.CreateElement("items");
            if (items != null)
            {
                foreach (ChoiceDataSourceEntity item in items)
                {
                    XmlElement itemElement = document.CreateElement("item");
                    itemElement.SetAttribute("id", item.Id ?? string.Empty);
                    // The display and value members go through an invariant-culture conversion, so
                    // their text does not vary with the current culture.
                    itemElement.SetAttribute("display", Convert.ToString(item.DisplayMember, CultureInfo.InvariantCulture));
                    itemElement.SetAttribute("value", Convert.ToString(item.ValueMember, CultureInfo.InvariantCulture));
                    itemElement.SetAttribute("inputprompt", item.IsInputPrompt ? "1" : "0");
                    itemElement.SetAttribute("default", item.IsDefaultValue ? "1" : "0");
                    itemsElement.AppendChild(itemElement);
                }
            }

            return itemsElement;
        }

        /// <summary>
        /// Creates the identity and both collections, and leaves every other member at its default.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new LookupIdentity();
            this.Items = new ChoiceDataSourceEntityCollection();
            this.LanguageItems = new LookupLanguageCollection();
        }

        /// <summary>
        /// Data-contract deserialization does not run the constructor, so this gives members
        /// missing from the incoming data their non-null defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
