/*
 * Reads and writes a list of FieldFormatter entries in the XML layout that
 * FieldFormatter.ConvertToXml produces, and adds formatters while skipping ids already present.
 * ConvertFromXml appends one entry per fieldformatter child of the given node, choosing the
 * concrete Formatter type from formattertype and applying the import options to categories.
 * ConvertToXml wraps every item's XML in one fieldformatterslist element.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a collection of Field Formatter.
    /// </summary>
    [CollectionDataContract]
    public class FieldFormatterCollection : BaseCollection<FieldFormatter>, IXmlConvertible
    {
        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <param name="converterFilter">The converter filter.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // A direct cast, so any filter that is not a ProcessImportOptions throws; the options
            // are consulted only when a categoryid element exists.
            ProcessImportOptions importOptions = (ProcessImportOptions)converterFilter;
            // Selects direct fieldformatter children of the given node; entries are appended and
            // existing items are not cleared.
            XPathNodeIterator iterator = xmlData.XmlNode.Select("fieldformatter");
            while (iterator.MoveNext())
            {
                FieldFormatter fieldFormater = new FieldFormatter();
                fieldFormater.Identity = new FormatterIdentity();

                // id, name, formattertype, dataxml, lastmodifieddate and lastmodifieduser are read
                // without null checks, so each must be present in every entry.
                XPathNavigator idNavigator = iterator.Current.SelectSingleNode("id");
                fieldFormater.Identity.Id = idNavigator.Value;

                XPathNavigator nameNavigator = iterator.Current.SelectSingleNode("name");
                fieldFormater.Identity.Name = nameNavigator.Value;

                XPathNavigator formatterTypeNavigator = iterator.Current.SelectSingleNode("formattertype");
                fieldFormater.FormatterType = (FieldFormatterType)Convert.ToInt16(formatterTypeNavigator.Value, CultureInfo.InvariantCulture);

                XPathNavigator dataXmlNavigator = iterator.Current.SelectSingleNode("dataxml");
                // Any FormatterType other than these four leaves Formatter null.
                switch (fieldFormater.FormatterType)
                {
                    case FieldFormatterType.Date:
                        fieldFormater.Formatter = (DateFormatter)XmlConverter.ConvertFromXml(dataXmlNavigator.Value, typeof(DateFormatter));
                        break;
                    case FieldFormatterType.Amount:
                        fieldFormater.Formatter = (AmountFormatter)XmlConverter.ConvertFromXml(dataXmlNavigator.Value, typeof(AmountFormatter));
                        break;
                    case FieldFormatterType.Percentage:
                        fieldFormater.Formatter = (PercentageFormatter)XmlConverter.ConvertFromXml(dataXmlNavigator.Value, typeof(PercentageFormatter));
                        break;
                    case FieldFormatterType.BusinessRule:
                        fieldFormater.Formatter = (BusinessRuleFormatter)XmlConverter.ConvertFromXml(dataXmlNavigator.Value, typeof(BusinessRuleFormatter));
                        break;
                }
                
                XPathNavigator categoryIdNavigator = iterator.Current.SelectSingleNode("categoryid");
                fieldFormater.Category = new CategoryIdentity();
                // The stored category is kept only when the element exists and ImportCategories is
                // set; otherwise a fixed category id is used.
                if (categoryIdNavigator != null && importOptions.ImportCategories)
                {
                    fieldFormater.Category.Id = categoryIdNavigator.Value;
                }
                else
                {
                    // use Runtime Category for Category Not Assigned.
                    fieldFormater.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7"; 
                }

                XPathNavigator lastmodifieddateNav = iterator.Current.SelectSingleNode("lastmodifieddate");
                // ValueAsDateTime expects XML Schema date-time text and throws on anything else.
                fieldFormater.LastModifiedDate = lastmodifieddateNav.ValueAsDateTime;

                XPathNavigator lastmodifieduserNav = iterator.Current.SelectSingleNode("lastmodifieduser");
                fieldFormater.LastModifiedUser = new ResourceIdentity();
                fieldFormater.LastModifiedUser.Id = lastmodifieduserNav.Value;

                Add(fieldFormater);
            }

            // Returns the input XmlData, not the collection; the parsed items are added to this
            // instance.
            return xmlData;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="existingXmlData">The existing xml data.</param>
        /// <param name="options">The options.</param>
        /// <returns>An instance of DalsaTix.Common.Xml.XmlData.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            XmlElement xmlList = existingXmlData.Document.CreateElement("fieldformatterslist");
            foreach (FieldFormatter formatter in this)
            {
                // Each item's ConvertToXml overwrites existingXmlData.Xml, which is read at once,
                // and appending to InnerXml reparses the whole growing list on each pass.
                xmlList.InnerXml += formatter.ConvertToXml(existingXmlData).Xml;
            }

            // Replaces the last item's XML, left in Xml by the loop, with the whole list.
            existingXmlData.Xml = xmlList.OuterXml;
            return existingXmlData;
        }

        public void AddUniqueFormatter(FieldFormatter formatter)
        {
            // Uniqueness is by Identity.Id only, so when ids repeat, the formatter added first is
            // kept.
            if (Find(tempFormatter => tempFormatter.Identity.Id == formatter.Identity.Id) == null)
            {
                Add(formatter);
            }
        }

        public void AddUniqueRange(FieldFormatterCollection formatters)
        {
            // Null or empty input is ignored.
            if (formatters != null && formatters.Count > 0)
            {
                foreach (FieldFormatter formatter in formatters)
                {
                    AddUniqueFormatter(formatter);
                }
            }
        }
    }
}
