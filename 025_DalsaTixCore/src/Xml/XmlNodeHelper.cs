/*
 * Applies one edit per call to XML given either as text or as a file path. Each public method
 * loads the source through LoadOriginalXML, selects a target with an XPath location, resolves
 * prefixes from namespaceBindings, makes one change and hands the document to UpdateOriginalXML.
 * LoadOriginalXML can switch schema validation on when it finds a schema reference in the XML.
 * Because useSchema and schemaLocation are passed by ref, UpdateOriginalXML later validates the
 * result against that same schema. A location that selects nothing raises the
 * XmlNodeHelper_LocationNotFound user error before anything is saved or returned.
 */
namespace DalsaTix.Core.Xml
{
    #region using directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Schema;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;

    #endregion

    /// <summary>
    /// Holds no fields; every call builds its own XmlDocument and namespace manager.
    /// </summary>
    public class XmlNodeHelper
    {
        /// <summary>
        /// Adds attributeName with value to the selected node. A prefixed name such as "a:id" gets
        /// the URI bound to "a" in namespaceBindings, and an unprefixed name gets no namespace. If
        /// the node already has an attribute with that qualified name, it is left as is: no error
        /// is raised, the old value stays, and the XML still goes through UpdateOriginalXML.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Valid.")]
        public string AddAttribute(
            string nodeLocation,
            string attributeName,
            string value,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("attributeName", attributeName);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            // LoadOriginalXML replaces only its own copy of the document reference, so xmlDocument
            // is still empty here until the returned OuterXml is loaded into it.
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            // SelectSingleNode returns the first match in document order, so a location that
            // matches several nodes changes only the first.
            var subNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);

            if (subNode != null)
            {
                // this variable being used to allow attributes to be added.
                var attNamespaceUri = GetNameSpaceUri(xmlNamespaceManager, namespaceBindings, attributeName);
                if (subNode.Attributes.GetNamedItem(attributeName) == null)
                {
                    var xmlAttribute = xmlDocument.CreateAttribute(attributeName, attNamespaceUri);
                    xmlAttribute.Value = value;
                    subNode.Attributes.Append(xmlAttribute);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Appends a new element named nodeName as the last child of the selected node, with value
        /// set as its text, so the value is escaped rather than parsed as markup. Nothing checks
        /// for an existing element, so calling twice with the same name adds two siblings.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid")]
        public string AddNode(
            string nodeLocation,
            string nodeName,
            string value,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("nodeName", nodeName);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            var subNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);

            if (subNode != null)
            {
                // this variable being used to allow nodes to be added.
                var nodeNamespaceUri = GetNameSpaceUri(xmlNamespaceManager, namespaceBindings, nodeName);
                // CreateNode takes the prefix from a qualified name such as "a:item" and pairs it
                // with the looked-up URI; an unprefixed name gets an empty URI and so no
                // namespace.
                XmlNode newNode = xmlDocument.CreateNode(XmlNodeType.Element, nodeName, nodeNamespaceUri);
                newNode.InnerText = value;
                subNode.AppendChild(newNode);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Removes attributeName from the selected node by qualified name. A missing attribute is
        /// not an error: RemoveNamedItem finds nothing and the XML is saved unchanged. Only an
        /// exception thrown during the removal becomes the location-not-found user error.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid")]
        public string DeleteAttribute(
            string nodeLocation,
            string attributeName,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            var xmlNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);
            if (xmlNode != null)
            {
                try { xmlNode.Attributes.RemoveNamedItem(attributeName); }
                catch (Exception)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
                }
            }
            else 
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null); 
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Sets the value of an existing attribute on the selected node and never creates one. If
        /// the attribute is missing, GetNamedItem yields null and the assignment throws. The catch
        /// turns that into the location-not-found user error, so a missing attribute and a missing
        /// node look the same to the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Valid.")]
        public string UpdateAttribute(
            string nodeLocation,
            string attributeName,
            string value,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            var xmlNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);
            if (xmlNode != null)
            {
                try { xmlNode.Attributes.GetNamedItem(attributeName).Value = value; }
                catch (Exception)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
                }
            }
            else 
            { 
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null); 
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Removes the selected node and all its descendants from its parent. A location such as
        /// "/" selects the document itself, which has no parent, so the removal throws inside the
        /// try and surfaces as the location-not-found user error.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Valid.")]
        public string DeleteNode(
            string nodeLocation,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            var xmlNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);
            if (xmlNode != null)
            {
                try { xmlNode.ParentNode.RemoveChild(xmlNode); }
                catch (Exception)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
                }
            }
            else 
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null); 
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Replaces the selected node's content through InnerText. On an element this removes every
        /// child, including child elements, and leaves one text node holding value. For example,
        /// &lt;a&gt;&lt;b/&gt;x&lt;/a&gt; updated with "y" becomes &lt;a&gt;y&lt;/a&gt;.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Valid.")]
        public string UpdateNode(
            string nodeLocation,
            string value,
            ExpressionType expressionType,
            string namespaceBindings,
            bool useSchema,
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            var xml = string.Empty;
            var xmlDocument = new XmlDocument();
            xml = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, xmlDocument);
            xmlDocument.LoadXml(xml);
            var xmlNamespaceManager = GetNameSpaceManager(xmlDocument, namespaceBindings);
            var xmlNode = xmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);
            if (xmlNode != null)
            {
                try { xmlNode.InnerText = value; }
                catch (Exception)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
            }

            xml = this.UpdateOriginalXML(useSchema, originalXml, xmlDocument, namespaceBindings, schemaLocation);
            return xml;
        }

        /// <summary>
        /// Grafts the root element of a second XML source, given by xml, under the selected node of
        /// the main source, then stores the main source as the other methods do.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "expressionType", Justification = "This is Valid")]
        public string AddXml(
            string nodeLocation, 
            string xml, 
            ExpressionType expressionType, 
            string namespaceBindings, 
            bool useSchema, 
            string schemaLocation,
            string originalXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Node Location", nodeLocation);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Xml", xml);
            var xmlContents = string.Empty;
            var fullXmlDocument = new XmlDocument();
            xmlContents = this.LoadOriginalXML(namespaceBindings, ref useSchema, ref schemaLocation, originalXml, fullXmlDocument);
            fullXmlDocument.LoadXml(xmlContents);
            var newXmlDocument = new XmlDocument();
            var newUseSchema = false;
            var newSchemaLocation = string.Empty;
            // Fresh locals give the second source its own schema detection and validation,
            // separate from the main source's useSchema and schemaLocation, which
            // UpdateOriginalXML still uses.
            var newXml = this.LoadOriginalXML(namespaceBindings, ref newUseSchema, ref newSchemaLocation, xml, newXmlDocument);
            newXmlDocument.LoadXml(newXml);
            // ImportNode with deep set to true copies the whole fragment tree into the main
            // document, since a node owned by one XmlDocument cannot be inserted into another.
            XmlNode newNode = fullXmlDocument.ImportNode(newXmlDocument.DocumentElement, true);
            // The copy is first attached under the root element. The later AppendChild moves it to
            // the selected node, because appending a node that already has a parent detaches it
            // first. Since this happens before the XPath runs, the location can also match nodes
            // inside the added fragment.
            fullXmlDocument.DocumentElement.AppendChild(newNode);
            var xmlNamespaceManager = GetNameSpaceManager(fullXmlDocument, namespaceBindings);
            var subNode = fullXmlDocument.SelectSingleNode(nodeLocation, xmlNamespaceManager);
            if (subNode != null)
            {
                subNode.AppendChild(newNode);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlNodeHelper_LocationNotFound, null);
            }

            xmlContents = this.UpdateOriginalXML(useSchema, originalXml, fullXmlDocument, namespaceBindings, schemaLocation);
            return xmlContents;
        }

        #region private

        /// <summary>
        /// Throws on the first event the validator reports, so CheckValidity stops there. The
        /// exception passes through ValidateXml and LoadOriginalXML to the public caller, and the
        /// event's own message is not passed on.
        /// </summary>
        private static void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            throw ExceptionHandler.CreateUserException(ErrorCode.VariableExpressionService_XmlSchemaInValid, null);
        }

        /// <summary>
        /// Builds the document from originalXml and namespaceBindings through XmlHelper and looks
        /// for a schema reference when the caller did not ask for one. When a schema applies, it
        /// validates the document against it before returning its OuterXml.
        /// </summary>
        private string LoadOriginalXML(string namespaceBindings, ref bool useSchema, ref string schemaLocation, string originalXml, XmlDocument xmlDocument)
        {
            xmlDocument = XmlHelper.GetXmlDocument(originalXml, namespaceBindings);
            GetXsdSchemaLocationFromXml(xmlDocument.OuterXml, ref useSchema, ref schemaLocation);
            var settings = new XmlReaderSettings();
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            if (useSchema)
            {
                // A null target namespace makes XmlSchemaSet use the namespace declared by the
                // schema itself. The schema is read from schemaLocation here, so an unreachable or
                // unreadable location fails at this call.
                settings.Schemas.Add(null, schemaLocation);
                settings.ValidationType = ValidationType.Schema;
            }

            if (useSchema)
            {
                ValidateXml(xmlDocument, settings);
            }

            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Checks and stores the edited document. It first rejects inner XML containing "x-schema",
        /// in any letter case, after its first character. When a schema applies, it then asks
        /// XmlExpression to validate the edited document against schemaLocation. If originalXml
        /// starts with "&lt;", it counts as inline XML and the edited OuterXml is returned in its
        /// place. Anything else is used as the file name for Save and returned unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "namespaceBindings", Justification = "Keeping it for now, as we are using the targetNamespace specified in the schema. If we had to use the ones specified in namespaceBindings, we should use this parameter.")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "stringReader object must be disposed")]
        private string UpdateOriginalXML(bool useSchema, string originalXml, XmlDocument xmlDocument, string namespaceBindings, string schemaLocation)
        {
            // First ensure the validation schema is not embedded within the Xml.
            const string Schemas = "x-schema";
            if (xmlDocument.InnerXml.IndexOf(Schemas, StringComparison.OrdinalIgnoreCase) > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.XmlExpression_ExternalSchemaNeedsToBeReferenced, null);
            }

            // Perform Schema Validation.
            if (useSchema)
            {
                var xmlExpression = new XmlExpression { SchemaText = schemaLocation };
                xmlExpression.ValidateSchema(xmlDocument);
            }

            // At this point we could treat "originalXml" as external Xml, in other words, 
            // when we're dealing with "emailRecipientsXml", we don't need to update those changes to disk.
            if (originalXml != null && originalXml.StartsWith("<", StringComparison.OrdinalIgnoreCase))
            {
                originalXml = xmlDocument.OuterXml;
            }
            else
            {
                // Save Original Xml File.
                xmlDocument.Save(originalXml);
            }

            return originalXml;
        }

        /// <summary>
        /// Validates the whole document from the navigator's position against settings.Schemas,
        /// sending every reported problem to ValidationCallBack, which throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is Valid.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is Valid.")]
        private void ValidateXml(XmlDocument xmlDocument, XmlReaderSettings settings)
        {
            var validator = xmlDocument.CreateNavigator();
            validator.CheckValidity(settings.Schemas, ValidationCallBack);
        }

        /// <summary>
        /// Turns namespaceBindings into prefix mappings for XPath. Each xmlns:prefix="uri" pair
        /// with a double-quoted value is added with both parts trimmed. For example,
        /// 'xmlns:a="urn:x" xmlns:b="urn:y"' binds a to urn:x and b to urn:y. A default xmlns="..."
        /// declaration has no colon after xmlns and is not matched. Null or empty bindings leave
        /// only the built-in prefixes, so a location using any other prefix cannot be resolved.
        /// </summary>
        private XmlNamespaceManager GetNameSpaceManager(XmlDocument xmlDocument, string namespaceBindings)
        {
            var xmlNsMgr = new XmlNamespaceManager(xmlDocument.NameTable);
            if (!string.IsNullOrEmpty(namespaceBindings))
            {
                var matchCollection = Regex.Matches(namespaceBindings, @"xmlns:(.*?)=""(.*?)""");
                foreach (Match match in matchCollection)
                {
                    xmlNsMgr.AddNamespace(match.Groups[1].Value.Trim(), match.Groups[2].Value.Trim());
                }
            }

            return xmlNsMgr;
        }

        /// <summary>
        /// Runs only when useSchema is false. On the first match it sets useSchema and
        /// schemaLocation. A noNamespaceSchemaLocation reference is tried first:
        /// xsi:noNamespaceSchemaLocation="orders.xsd" gives "orders.xsd". Otherwise a
        /// schemaLocation pair is used, and xsi:schemaLocation="urn:orders orders.xsd" gives the
        /// part after the first space, "orders.xsd". A caller that passes useSchema as true keeps
        /// its own location.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private void GetXsdSchemaLocationFromXml(string xml, ref bool useSchema, ref string schemaLocation)
        {
            if (!useSchema)
            {
                var matchCollection = Regex.Matches(xml, @"(.*?):noNamespaceSchemaLocation=""(.*?)""");
                if (matchCollection.Count > 0)
                {
                    useSchema = true;
                    schemaLocation = matchCollection[0].Groups[2].Value.Trim();
                }
                else
                {
                    matchCollection = Regex.Matches(xml, @"(.*?):schemaLocation=""(.*?) (.*?)""");
                    if (matchCollection.Count > 0)
                    {
                        useSchema = true;
                        schemaLocation = matchCollection[0].Groups[3].Value.Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Finds the namespace URI for a qualified name by splitting on ':' and looking up the
        /// second-to-last part as the prefix, so "a:id" looks up "a". An unprefixed name, or empty
        /// namespaceBindings, gives an empty string. A prefix not bound in the manager gives null
        /// from LookupNamespace.
        /// </summary>
        private string GetNameSpaceUri(XmlNamespaceManager nameSpaceManager, string namespaceBindings, string nodeName)
        {
            var uri = string.Empty;
            if (!string.IsNullOrEmpty(namespaceBindings))
            {
                var splittedKey = nodeName.Split(new[] { ':' });
                if (splittedKey != null && splittedKey.Length > 1)
                {
                    var length = splittedKey.Length;
                    var key = splittedKey[length - 2];
                    uri = nameSpaceManager.LookupNamespace(key);
                }
            }

            return uri;
        }
        #endregion
    }
}
