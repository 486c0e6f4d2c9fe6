/*
 * Makes derived copies of a class's locators: each one is deep-cloned, loses offset, script and
 * any extrname elements, and is marked derived.
 */
namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    internal static class LocatorExtraction
    {
        public static IEnumerable<XElement> CreateDerivedLocators(XElement parentClassNode)
        {
            // Select is lazy, so clones are made on each enumeration, and they are not attached to
            // any parent.
            return parentClassNode.Elements("locator").Select(CreateClonedLocatorElement);
        }

        internal static XElement CreateClonedLocatorElement(XElement element)
        {
            var clone = new XElement(element);

            // Setting an attribute to null removes it from the clone.
            clone.SetAttributeValue("offset", null);
            clone.SetAttributeValue("script", null);
            clone.SetAttributeValue("derived", "1");
            // Removes extrname elements at any depth, in the clone only.
            clone.Descendants("extrname").Remove();

            return clone;
        }
    }
}
