using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Reads or updates values stored inside XML business data variables.
    /// </summary>
    public class RuntimeDataBackboneVariableFieldCollection : BaseCollection<RuntimeDataBackboneVariableField>
    {
        /// <summary>
        /// Every item whose id is found in the collection is made a string variable. When retrieve
        /// is false, the new value is written into the XML and the whole document becomes the
        /// variable value. An empty variableCollection does nothing.
        /// </summary>
        public void SetValuesInvariableCollection(VariableCollection variableCollection, bool retrieve)
        {
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            if (variableCollection.Count > 0)
            {
                foreach (RuntimeDataBackboneVariableField item in this)
                {
                    Variable variable = variableCollection.FindVariable(item.VariableId);

                    if (variable != null)
                    {
                        variable.VariableType = Enumerations.VariableType.String;
                        var variableId = item.VariableId;
                        var update = !retrieve;
                        // VariableValue must be a string or null; any other type throws an
                        // InvalidCastException here.
                        var variableValue = (string)item.VariableValue;
                        var newValueForUpdate = item.NewValueForUpdate;

                        ProcessDataBackboneVariable(variableId, update, ref variableValue, newValueForUpdate);

                        variable.Value = variableValue;
                        variable.Identity.DisplayName = variableId;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "Porting as it is")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Needed")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Validated")]
        public void ProcessDataBackboneVariable(string variableId, bool update, ref string variableValue, string newValueForUpdate)
        {
            // Only ids of the form "name.path" with a non-empty value are handled; anything else
            // leaves variableValue unchanged. The text after the first dot is the element path,
            // for example "domain.Policy.Id" gives "Policy.Id".
            if (!string.IsNullOrEmpty(variableId) && variableId.Contains(".") && !string.IsNullOrEmpty(variableValue))
            {
                int indexOf = variableId.IndexOf(".", System.StringComparison.OrdinalIgnoreCase);
                int elementNameLength = ".".Length;
                string xPath = variableId.Substring(indexOf + elementNameLength);
                string[] variableIdElements = xPath.Split('.');

                string update_XmlString = variableValue.Trim();
                XmlDocument XmlDoc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the XML are not
                // fetched. Malformed XML throws from LoadXml.
                XmlDoc.XmlResolver = null;
                XmlDoc.LoadXml(update_XmlString);

                XmlNamespaceManager xmlNsManager = new XmlNamespaceManager(XmlDoc.NameTable);
                System.Collections.Generic.List<string> namespacePrefixes = new System.Collections.Generic.List<string>();

                // Find the namespace declarations first so that the prefix is not repeated in the path
                foreach (XmlAttribute xmlAttribute in XmlDoc.DocumentElement.Attributes)
                {
                    if (xmlAttribute.Name.Contains("xmlns:"))
                    {
                        string prefix = xmlAttribute.Name.Replace("xmlns:", string.Empty);
                        xmlNsManager.AddNamespace(prefix, xmlAttribute.Value);

                        // A prefix is only used if some element in the document is written with
                        // it.
                        if (XmlDoc.InnerXml.Contains("<" + prefix + ":"))
                        {
                            namespacePrefixes.Add(prefix);
                        }
                    }
                }

                // If the elements have a namespace prefix, add the prefix for each element to the xPath
                // Ex.If variableId = domain.Policy and the original xml is
                // <tns:policy xmlns:tns=\"http://wikipedia.org/\"><tns:policyId>GK2426474</tns:policyId><tns:effectiveDate>2016-12-20T00:00:00</tns:effectiveDate></tns:policy>
                // namespacePrefixes will have the item tns.The variable Id will have the element policy. Everything in the xml is prefixed by tns. So change the variable Id to domain.tns:policy and the xPath becomes /namespace:tns:policy which is valid
                foreach (string namespacePrefix in namespacePrefixes)
                {
                    foreach (string variableIdElement in variableIdElements)
                    {
                        string nsVariableIdElement = namespacePrefix + ":" + variableIdElement;
                        // This is a plain substring test, so "tns:Id" also matches inside
                        // "tns:IdType".
                        if (update_XmlString.Contains(nsVariableIdElement))
                        {
                            string oldValue = "." + variableIdElement;
                            if (xPath.Contains(oldValue))
                            {
                                // Only a segment preceded by a dot is rewritten; the first path
                                // segment never is.
                                xPath = xPath.Replace(oldValue, "/" + nsVariableIdElement);
                            }
                        }
                    }
                }

                // Append the first namespace to CCMDefaultNamespace
                xmlNsManager.AddNamespace("CCMDefaultNamespace", XmlDoc.DocumentElement.NamespaceURI);

                // Replace all of the period delimited Variable Id names with the CCMDefaultNamespace, prepare the xPath expression for searching,  and search for the proper node. If a namespace prefix was added, the prefix will not be changed in the next step
                if (xPath.Contains("."))
                {
                    string nsFormatString = "/{0}:";
                    xPath = xPath.Replace(".", string.Format(CultureInfo.InvariantCulture, nsFormatString, "CCMDefaultNamespace"));
                }

                // The query always searches below the root element by its name, for example
                // "//CCMDefaultNamespace:policy/CCMDefaultNamespace:Policy". Only the first
                // matching node is used.
                string xmlQuerryFormatString = "//{0}:{1}/{0}:{2}";
                string xmlQuerry = string.Format(CultureInfo.InvariantCulture, xmlQuerryFormatString, "CCMDefaultNamespace", XmlDoc.DocumentElement.LocalName, xPath);
                XmlNode xmlNode = XmlDoc.SelectSingleNode(xmlQuerry, xmlNsManager);

                // When no node matches, variableValue is left as the original XML.
                if (xmlNode != null)
                {
                    if (!update)
                    {
                        // Retrieve returns the node's inner markup, not only its text.
                        variableValue = xmlNode.InnerXml;
                    }
                    else
                    {
                        // Setting InnerText replaces any child elements with the new text.
                        xmlNode.InnerText = newValueForUpdate;
                        variableValue = XmlDoc.OuterXml;
                    }
                }
            }
        }
    }
}
