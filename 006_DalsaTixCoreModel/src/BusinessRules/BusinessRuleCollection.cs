/*
 * Holds business rules and converts them to and from XML. ConvertFromXml reads each "businessrule"
 * child into a new BusinessRule, deserializing the embedded rule data text into ReleaseRuleData,
 * and adds it to this collection. ConvertToXml wraps each rule's own ConvertToXml output in a
 * "businessrules" element. FindBusinessRule returns the highest Version among rules sharing an id,
 * and AddUniqueRule and AddUniqueRange skip rules whose id and Version are already present.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Collection of business rule objects.
    /// </summary>
    [CollectionDataContract]
    public class BusinessRuleCollection : BaseCollection<BusinessRule>, IXmlConvertible
    {
        /// <summary>
        /// <seealso cref="IXmlConvertible"/>.
        /// </summary>
        /// <param name="xmlData">The XML to convert to Bpm objects.</param>
        /// <param name="converterFilter">An optional parameter object designed to help optimize the conversion process
        /// for performance and memory use. If null, then all objects in the XML will be converted.</param>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Only direct "businessrule" children of the given node are visited; zero matches add
            // nothing.
            XPathNodeIterator businessRuleInnerNodes = xmlData.XmlNode.Select("businessrule");

            while (businessRuleInnerNodes.MoveNext())
            {
                BusinessRule rule = new BusinessRule();
                // The BusinessRule constructor already creates these; they are replaced with fresh
                // objects before being filled.
                rule.Identity = new BusinessRuleIdentity();
                rule.CategoryIdentity = new CategoryIdentity();
                rule.ProcessIdentity = new ProcessIdentity();

                // BusinessRuleId Element.
                XPathNavigator businessruleId = businessRuleInnerNodes.Current.SelectSingleNode("businessruleid");
                // SelectSingleNode returns null for a missing element, so a rule lacking any of
                // these elements throws NullReferenceException on the Value read.
                rule.Identity.Id = businessruleId.Value;
                                
                // BusinessRuleVersion Element.
                XPathNavigator version = businessRuleInnerNodes.Current.SelectSingleNode("version");
                // ValueAsDouble parses with XML number rules, so "1.500000" becomes 1.5;
                // non-numeric text throws.
                rule.Version = version.ValueAsDouble;
                               
                // BusinessRuleCategoryId Element.
                XPathNavigator categoryId = businessRuleInnerNodes.Current.SelectSingleNode("categoryid");
                rule.CategoryIdentity.Id = categoryId.Value;

                // BusinessRuleName Element.
                XPathNavigator businessruleName = businessRuleInnerNodes.Current.SelectSingleNode("businessrulename");
                rule.Identity.Name = businessruleName.Value;

                // BusinessRuleDescription Element.
                XPathNavigator businessruleDescription = businessRuleInnerNodes.Current.SelectSingleNode("businessruledescription");
                rule.Description = businessruleDescription.Value;

                XPathNavigator ruleModifiedBy = businessRuleInnerNodes.Current.SelectSingleNode("businessrulemodifiedby");
                rule.LastModifiedUser = ruleModifiedBy.Value;

                XPathNavigator ruleModifiedon = businessRuleInnerNodes.Current.SelectSingleNode("businessrulemodifiedon");
                rule.LastModifiedDate = ruleModifiedon.ValueAsDateTime;

                // BusinessRuleType Element.
                XPathNavigator businessruleType = businessRuleInnerNodes.Current.SelectSingleNode("businessruletype");
                // The cast does not check the number, so a value with no matching RuleType member
                // is kept as is.
                rule.RuleType = (RuleType)businessruleType.ValueAsInt;

                // BusinessRuleProcessId Element.
                XPathNavigator businessRuleProcessId = businessRuleInnerNodes.Current.SelectSingleNode("processid");
                rule.ProcessIdentity.Id = businessRuleProcessId.Value;

                // BusinessRuleData Element.
                XPathNavigator businessruleData = businessRuleInnerNodes.Current.SelectSingleNode("businessruledata");
                // Value gives the element's unescaped text, which holds the rule data XML that
                // BusinessRule.ConvertToXml stored as InnerText; Trim makes an all-whitespace
                // element count as empty.
                string xmlBusinessRuleData = businessruleData.Value.Trim();

                xmlBusinessRuleData = XmlConverter.ConvertInvalidFormattedXmlIfRequired(xmlBusinessRuleData);
                // An empty string yields a new empty BusinessRuleData; WIPRuleData stays as the
                // constructor made it.
                rule.ReleaseRuleData = DeSerializeBusinessRule(xmlBusinessRuleData);

                Add(rule);
            }

            // Results are added to this collection, so the return value is always null.
            return null;
        }

        /// <summary>
        /// Converts the BusinessRuleCollection objects.
        /// </summary>
        /// <param name="existingXmlData">The XML object to which to convert.</param>
        /// <param name="options">Optional parameter to be used in the conversion.</param>
        /// <returns>The converted business rule collection XML.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            // This document only hosts the wrapper element; each rule's XML is pasted in as text.
            XmlDocument doc = new XmlDocument();
            XmlElement businessRuleListElement = doc.CreateElement("businessrules");
            businessRuleListElement.InnerText = string.Empty;

            foreach (BusinessRule rule in this)
            {
                // Each rule writes into existingXmlData and returns it, so its Xml is read at once
                // before the next rule overwrites it. BusinessRule.ConvertToXml rejects null
                // options, so options must be non-null whenever the collection has a rule; with no
                // rules the result is an empty businessrules element.
                businessRuleListElement.InnerXml += rule.ConvertToXml(existingXmlData, options).Xml;
            }

            // The accumulated list replaces whatever Xml the rules left behind.
            existingXmlData.Xml = businessRuleListElement.OuterXml;

            return existingXmlData;
        }

        public BusinessRule FindBusinessRule(string ruleId)
        {
            BusinessRule foundRule = null;
            // Reading Identity.Id can call the server for a rule whose identity has a name but an
            // empty id, while AutomaticallyPopulate is set.
            var businessRules = FindAll(tempRule => tempRule.Identity.Id == ruleId); 
            if (businessRules != null && businessRules.Count > 0)
            {
                // The search starts from the first match, so only matches with a greater
                // Version replace it.
                foundRule = businessRules[0];
                // Example: versions 1.0, 2.5 and 2.0 with this id return the 2.5 rule; among equal
                // versions the earliest match is kept.
                foreach (BusinessRule rule in businessRules)
                {
                    if (rule.Version > foundRule.Version)
                    {
                        foundRule = rule;
                    }
                }
            }

            // Null when no rule has the id.
            return foundRule;
        }

        public void AddUniqueRule(BusinessRule rule)
        {
            // A duplicate needs both the same id and an exactly equal Version; the same id with
            // another version is still added. rule must be non-null since its Identity is read.
            BusinessRule foundrule = Find(tempRule => ((tempRule.Identity.Id == rule.Identity.Id) && (tempRule.Version == rule.Version)));

            if (foundrule == null)
            {
                Add(rule);
            }
        }

        public void AddUniqueRange(BusinessRuleCollection rules)
        {
            // Null or empty input adds nothing; repeats inside rules are also dropped, since each
            // one is checked against the collection as it grows.
            if (rules != null && rules.Count > 0)
            {
                foreach (BusinessRule rule in rules)
                {
                    AddUniqueRule(rule);
                }
            }
        }

        private BusinessRuleData DeSerializeBusinessRule(string xmlBusinessRuleData)
        {
            BusinessRuleData businessRuleData = new BusinessRuleData();
            if (!string.IsNullOrEmpty(xmlBusinessRuleData))
            {
                // Deserialize the XML.
                using (System.IO.StringReader reader = new System.IO.StringReader(xmlBusinessRuleData))
                {
                    // A null XmlResolver stops the reader from resolving external resources;
                    // WhitespaceHandling.All keeps whitespace text nodes so whitespace in values
                    // survives.
                    XmlTextReader tr = new XmlTextReader(reader) { WhitespaceHandling = WhitespaceHandling.All, XmlResolver = null };
                    XmlSerializer deserializer = new XmlSerializer(typeof(BusinessRuleData));
                    businessRuleData = (BusinessRuleData)deserializer.Deserialize(tr);
                }
            }

            // Also runs on the empty default object, which is why Outcomes is checked for null.
            UpgradeBusinessRule(businessRuleData);

            return businessRuleData;
        }

        private void UpgradeBusinessRule(BusinessRuleData businessRuleData)
        {
            if (businessRuleData.Outcomes != null)
            {
                foreach (Outcome outcome in businessRuleData.Outcomes)
                {
                    if (outcome.OutcomeType == OutcomeType.Condition)
                    {
                        foreach (RuleCondition condition in outcome.Conditions)
                        {
                            // A condition without Sourceip is read as the older format: it gets
                            // the "iInput" source, and its Id, which XmlSerializer returns as an
                            // XmlNode array, becomes the first node's text, so an id element
                            // holding abc ends as the string "abc".
                            if (condition.Sourceip == null)
                            {
                                condition.Sourceip = "iInput";
                                condition.Id = ((XmlNode[])condition.Id)[0].InnerText;
                            }
                        }
                    }
                }
            }
        }
    }
}
