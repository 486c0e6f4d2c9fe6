/*
 * Wraps one category in a categorydetailslist element holding a single categorydetails entry with
 * the category's id, name and description, for insertion into a child process map. Both arguments
 * are checked for null first. Nodes are created from the caller's document, and the list element
 * is returned unattached.
 */
using System.ComponentModel.Composition;
using System.Xml;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using Agility.Common.Validation;

namespace DalsaTix.Core.CustomProcess
{
    public class CategoryListXml
    {
        /// <summary>
        /// Gets category list in XML format to be insert in child processmap
        /// </summary>
        /// <param name="xmlMainDoc">Child processmap document</param>
        /// <param name="objectCategory">Category object</param>
        /// <returns>CatogeryList XML element</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId="System.Xml.XmlNode", Justification="porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="XML", Justification="porting as it is")]
        public XmlElement GetXML(XmlDocument xmlMainDoc, Category objectCategory)
        {
            ArgumentValidator.ValidateForNotNull("xmlMainDoc", xmlMainDoc);
            ArgumentValidator.ValidateForNotNull("objectCategory", objectCategory);

            XmlElement xmlCategoryDetailsListEle = xmlMainDoc.CreateElement("categorydetailslist");

            XmlElement xmlCategoryDetailsEle = xmlMainDoc.CreateElement("categorydetails");
            // The entry is attached before its three children are added. Because it is held by
            // reference, the children still appear inside it.
            xmlCategoryDetailsListEle.AppendChild(xmlCategoryDetailsEle);

            XmlElement xmlChildEle = xmlMainDoc.CreateElement("categoryid");
            // The id and name come from the category's Identity, while the description comes from
            // the category itself. All three are copied as text without formatting.
            XmlText xmlTextNode = xmlMainDoc.CreateTextNode(objectCategory.Identity.Id);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlCategoryDetailsEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("categoryname");
            xmlTextNode = xmlMainDoc.CreateTextNode(objectCategory.Identity.Name);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlCategoryDetailsEle.AppendChild(xmlChildEle);

            xmlChildEle = xmlMainDoc.CreateElement("description");
            xmlTextNode = xmlMainDoc.CreateTextNode(objectCategory.Description);
            xmlChildEle.AppendChild(xmlTextNode);

            xmlCategoryDetailsEle.AppendChild(xmlChildEle);

            // Returns the outer list, not the categorydetails entry, so callers always receive a
            // list containing exactly one category.
            return xmlCategoryDetailsListEle;
        }
    }
}
