/*
 * Rebuilds GlobalFieldValidator objects from globalfieldvalidator child elements and writes the
 * collection back out as a globalfieldvalidatorslist element. On reading, the validatortype number
 * decides which concrete validator class the dataxml text is deserialized into. The import options
 * decide whether the stored category is kept. Writing delegates each item to
 * GlobalFieldValidator.ConvertToXml, which shares the caller's XmlData. The two AddUnique methods
 * merge validators while skipping any Id already present.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Class for Convert XMl to base collection class and converting base collection class to XML string
    /// </summary>
    [CollectionDataContract]
    public class GlobalFieldValidatorCollection : BaseCollection<GlobalFieldValidator>, IXmlConvertible
    {

        #region Implementation of IXmlConvertible

        /// <summary>
        /// Use this method to convert an Xml string to a GlobalFieldValidatorCollection object.
        /// </summary>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // converterFilter must be a ProcessImportOptions or null, because any other type makes
            // this cast throw. A null value is only dereferenced when a categoryid element exists.
            ProcessImportOptions importOptions = (ProcessImportOptions)converterFilter;

            // Only direct globalfieldvalidator children of the given node are matched, so the
            // caller must pass the list element rather than the document root.
            XPathNodeIterator iterator = xmlData.XmlNode.Select("globalfieldvalidator");

            while (iterator.MoveNext())
            {
                var GlobalFieldValidator = new GlobalFieldValidator();
                GlobalFieldValidator.Identity = new ValidatorIdentity();
                XPathNavigator navigator = iterator.Current.SelectSingleNode("id");
                GlobalFieldValidator.Identity.Id = navigator.Value;
                navigator = iterator.Current.SelectSingleNode("name");
                GlobalFieldValidator.Identity.Name = navigator.Value;
                // validatortype is parsed with the invariant culture as a 16-bit integer and then
                // cast to the enum; a non-numeric value throws.
                FieldValidatorType ValidatorType = (FieldValidatorType)Convert.ToInt16(iterator.Current.SelectSingleNode("validatortype").Value, CultureInfo.InvariantCulture);
                navigator = iterator.Current.SelectSingleNode("dataxml");
                // Only the Date, Standard and RegularExpression types are handled; for any other
                // value Validator stays null and the assignment after the switch throws.
                switch (ValidatorType)
                {
                    case FieldValidatorType.Date:
                        GlobalFieldValidator.Validator = (DateValidator)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(navigator.Value, typeof(DateValidator));
                        break;
                    case FieldValidatorType.Standard:
                        GlobalFieldValidator.Validator = (StandardValidator)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(navigator.Value, typeof(StandardValidator));
                        break;
                    case FieldValidatorType.RegularExpression:
                        GlobalFieldValidator.Validator = (RegularExpressionValidator)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(navigator.Value, typeof(RegularExpressionValidator));
                        break;
                }
                // Forces the deserialized validator's type to match the validatortype element,
                // whatever the dataxml text carried.
                GlobalFieldValidator.Validator.FieldValidatorType = ValidatorType;

                navigator = iterator.Current.SelectSingleNode("categoryid");
                GlobalFieldValidator.Category = new CategoryIdentity(); ;

                // A category is kept only when the element exists and the import asks for
                // categories. For example, an import with ImportCategories false moves every
                // validator into the fixed orphan category.
                if (navigator != null && importOptions.ImportCategories)
                    GlobalFieldValidator.Category.Id = navigator.Value;
                else
                    GlobalFieldValidator.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7"; //Sets to Orphaned entities;

                navigator = iterator.Current.SelectSingleNode("lastmodifieddate");
                // ValueAsDateTime parses the text as an XML date-time and throws if it is not one.
                GlobalFieldValidator.LastModifiedDate = navigator.ValueAsDateTime;

                navigator = iterator.Current.SelectSingleNode("lastmodifieduser");
                GlobalFieldValidator.LastModifiedUser = new ResourceIdentity();
                GlobalFieldValidator.LastModifiedUser.Id = navigator.Value;
                // Items are appended without a duplicate check, so repeated ids in the XML produce
                // repeated entries; use AddUniqueGlobalFieldValidator to deduplicate.
                this.Add(GlobalFieldValidator);
            }

            // The collection is filled in place, and the caller gets back its own xmlData rather
            // than the collection.
            return xmlData;
        }

        /// <summary>
        /// Method to convert the GlobalFieldValidatorCollection object to Xml
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            // An empty collection still produces an empty globalfieldvalidatorslist element.
            XmlElement rootElement = existingXmlData.Document.CreateElement("globalfieldvalidatorslist");

            foreach (GlobalFieldValidator GlobalFieldValidator in this)
            {
                // Each item's call overwrites existingXmlData.Xml with that item's XML. The
                // assignment after the loop replaces it with the whole list, so it must stay last.
                // Appending to InnerXml also reparses the accumulated markup on every pass.
                rootElement.InnerXml += GlobalFieldValidator.ConvertToXml(existingXmlData).Xml;
            }

            existingXmlData.Xml = rootElement.OuterXml;
            return existingXmlData;
        }

        #endregion

        /// <summary>
        /// AddUnique Method to Add unique Global Field Validators 
        /// </summary>
        public void AddUniqueGlobalFieldValidator(GlobalFieldValidator globalFieldValidator)
        {
            // Uniqueness is an exact, case-sensitive string match on Identity.Id. The first
            // validator with a given id wins, and later ones are dropped rather than replacing it.
            var _globalFieldValidator = this.Find(tempglobalFieldValidator => tempglobalFieldValidator.Identity.Id == globalFieldValidator.Identity.Id);
            if (_globalFieldValidator == null)
                this.Add(globalFieldValidator);
        }
        public void AddUniqueRange(GlobalFieldValidatorCollection globalFieldValidators)
        {
            
            // A null or empty source is a no-op. Because each added item is visible to the next
            // lookup, duplicates inside the source batch are also collapsed.
            if (globalFieldValidators != null && globalFieldValidators.Count > 0)
            {
                foreach (GlobalFieldValidator globalFieldValidator in globalFieldValidators)
                {
                    this.AddUniqueGlobalFieldValidator(globalFieldValidator);
                }
            }
        }
    }
}
