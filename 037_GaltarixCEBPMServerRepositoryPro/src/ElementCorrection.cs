namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Corrections are needed in some legacy projects 
    /// to match KTA library transformations.
    /// <para>This class represents an implementation to exchange values or manipulate the xml structure.</para>
    /// </summary>
    internal class ElementCorrection
    {
        /// <summary>
        /// The field attribute order used to sync derived fields and slave fields.
        /// Any attribute not listed here is removed when the order is fixed.
        /// </summary>
        public static readonly string[] FieldAttrOrder = new[]
        {
            "version",
            "name",
            "dname",
            "guid",
            "descr",
            "gname",
            "locator",
            "locsubf",
            "tindex",
            "type",
            "format",
            "reread",
            "reremc",
            "derived",
            "confirm",
            "alwval",
            "FORCECP",
            "showindialog",
            "conf",
            "dist",
            "confcpy",
            "tablemod",
            "tmGuid",
            "UseDefRs",  // and its exchange value "defres" as well
            "defres",
            "fldfrmt",
            "EmptTab",
            "TabSum",
            "TabSumL",
            "corrSh",
            "corrMod",
            "corrLim",
            "verSh",
            "verMod",
            "UFStat",
            "autotra"
        };

        /// <summary>
        /// The locator attribute order copied from existing configuration.
        /// </summary>
        public static readonly string[] LocatorAttrOrder = new[]
        {
            "name",
            "dname",
            "type",
            "derived",
            "script",
            "offset",
            "source",
            "isscript",
            "extrname",
            "sfcount"
        };

        /// <summary>
        /// Gets the unique identifier associated with the specified element node.
        /// If element has no guid, then a new guid will be assigned. In case of a field node, 
        /// any (existing) parent field node in the same class but in (an existing) different locator will be retrieved to match guid.
        /// </summary>
        /// <param name="node">The <see cref="XElement"/> element node which is associated with an unique id ("guid").</param>
        /// <returns>A formatted string.</returns>
        /// <exception cref="FormatException">The node has defined a guid with invalid format.</exception>
        public static string GetOrCreateGuidOnXElement(XElement node)
        {
            // A missing or empty guid falls through to creation with retainIfExists false, so a
            // field may take its parent field's guid instead of a fresh one.
            var guidAttr = node.Attribute("guid");
            if (guidAttr == null || string.IsNullOrEmpty(guidAttr.Value))
            {
                return CreateGuidOnXElement(node, false);
            }

            // Throws FormatException on a malformed value; a valid one is rewritten in place in
            // uppercase "N" form, so stored dashed or lowercase guids are normalised as a side
            // effect.
            var formattedId = new Guid(guidAttr.Value).FormatGuidToKTA();
            node.SetAttributeValue("guid", formattedId);

            return formattedId;
        }

        /// <summary>
        /// Creates a guid (union of parent field) on specified element and returns its formatted string value.
        /// </summary>
        /// <param name="node">The xml structure whose guid to set.</param>
        /// <param name="retainIfExists">
        /// If <c>true</c>, adds a new guid only if none exists; otherwise it adds or replaces the guid attribute in structure.
        /// <para>In case of a field node it can retrieve values from any (existing) parent field node in the same class but in (an existing) different locator to match union values, otherwise a newly computed value in string format.</para>
        /// </param>
        /// <returns>A formatted string to use and represented the value of output elements attribute.</returns>
        public static string CreateGuidOnXElement(XElement node, bool retainIfExists)
        {
            string guidUnion = null;
            // Only field nodes look for a parent field; locators and classes always get a
            // generated value.
            if (node.Name == "field")
            {
                // steal guid from (eventually) existing parent
                var parent = GetParentField(node);
                if (parent != null)
                {
                    // Reading the parent may itself assign and write a guid on the parent, so the
                    // parent and this field end up sharing one value.
                    guidUnion = GetOrCreateGuidOnXElement(parent);
                }
            }

            // With retainIfExists true, an existing guid stays and a missing one gets the parent
            // guid found above or a generated value.
            if (retainIfExists)
            {
                var guidAttr = node.Attribute("guid");
                if (guidAttr == null || string.IsNullOrEmpty(guidAttr.Value))
                {
                    node.SetAttributeValue("guid", guidUnion ?? BinaryConverter.GenerateGuid());
                }
            }
            else
            {
                node.SetAttributeValue("guid", guidUnion ?? BinaryConverter.GenerateGuid());
            }

            // Read before reordering; the attribute object may be replaced by FixAttributeOrder,
            // but its value is the same.
            var guid = node.Attribute("guid");

            if (node.Name == "field")
            {
                // Reordering drops every attribute not in the list, so a field attribute missing
                // from FieldAttrOrder is lost here.
                FixAttributeOrder(node, FieldAttrOrder);
            }
            else if (node.Name == "locator")
            {
                FixAttributeOrder(node, LocatorAttrOrder);
            }

            return guid.Value;
        }
		
		/// <summary>
        /// Gets the parent field (with equal name) of an existing node.
        /// </summary>
        /// <param name="fieldNode">The field node to check.</param>
        /// <returns> The same (existing) parent field element, otherwise <c>null</c>.</returns>
        public static XElement GetParentField(XElement fieldNode)
        {
            if (fieldNode.Name != "field")
            {
                return null;
            }

            var parentLocator = fieldNode.Parent;
            if (parentLocator == null)
            {
                return null;
            }

            var parentClass = parentLocator.Parent;
            if (parentClass == null)
            {
                return null;
            }

            // Searches only direct field children of the class, i.e. fields beside the locators,
            // matched by name. Throws NullReferenceException if any compared field lacks a name
            // attribute.
            return parentClass.Elements("field").FirstOrDefault(x => x.Attribute("name").Value == fieldNode.Attribute("name").Value);
        }

        /// <summary>
        /// Reorders the attributes of xml element node and removes any attribute that's not specified in order.
        /// </summary>
        /// <param name="node">The xml element node with attributes to reorder.</param>
        /// <param name="attrOrder">The attribute order.</param>
        /// <remarks>
        /// Calling this function will only reorder the attributes that appear in <paramref name="attrOrder" />! Any other attribute not explicitly added to the <paramref name="attrOrder" /> array will be removed from the node.
        /// </remarks>
        public static void FixAttributeOrder(XElement node, IEnumerable<string> attrOrder)
        {
            // Throws on duplicate local names, e.g. the same name in two namespaces. Values are
            // captured before removal so they can be re-added in the wanted order.
            var dict = node.Attributes().ToDictionary(attr => attr.Name.LocalName);
            node.RemoveAttributes();

            foreach (var o in attrOrder)
            {
                if (dict.ContainsKey(o))
                {
                    var attr = dict[o];
                    // Re-adding in list order is what sets the final order, since attributes keep
                    // insertion order.
                    node.SetAttributeValue(attr.Name, attr.Value);
                }
            }

            // Only locators carry the numbered sub-field attributes handled below.
            if (node.Name != "locator")
            {
                return;
            }

            if (dict.ContainsKey("sfcount"))
            {
                int sfcount;
                // An unparsable or negative count leaves sfcount at 0 or below, so no sbfld
                // attribute is kept. With sfcount "3", sbfld0 to sbfld2 are appended after the
                // listed attributes and any sbfld3 is dropped.
                int.TryParse(dict["sfcount"].Value, out sfcount);
                for (var i = 0; i < sfcount; i++)
                {
                    var sbfldnIdx = "sbfld" + i.ToString();
                    if (dict.ContainsKey(sbfldnIdx))
                    {
                        var attr = dict[sbfldnIdx];
                        node.SetAttributeValue(attr.Name, attr.Value);
                    }
                }
            }
        }
    }
}
