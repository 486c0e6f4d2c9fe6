/*
 * Turns CCM configuration objects into the request shapes the CCM document services expect. It
 * splits template listings into document and pack identities, builds output-format and metadata
 * arrays, and maps enum values to the lower-case strings the service uses. It also assembles XML
 * payloads for output-management distribution and for slot document import. All members are static
 * and keep no state between calls. The two output-format builders share GetFormatOutputItem, which
 * in turn uses GetOutputFormatValue, while CreateImportDocumentXml reads local files through
 * GetPath and fetches stored documents through the capture processor. The distribution builder
 * serializes a typed request first and then grafts on the elements that the typed schema leaves
 * open.
 */
namespace DalsaTix.Core.Integration.CCM
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.CCM;
    using Galtarix.CEBPM.ThinClient.DocumentServices;

    /// <summary>
    /// Implementation of CCM general processor.
    /// </summary>
    public static class CCMGeneralProcessor
    {
        /// <summary>
        /// Removes the pack templates.
        /// </summary>
        /// <param name="templateCollection">The template collection.</param>
        /// <returns>Updated template collection.</returns>
        public static CCMDocumentTemplateIdentityCollection RemovePackTemplates(templatesTemplate[] templateCollection)
        {
            // A null array throws here; an empty array gives an empty collection.
            ArgumentValidator.ValidateForNotNull("templateCollection", templateCollection);
            CCMDocumentTemplateIdentityCollection identityCollection = new CCMDocumentTemplateIdentityCollection();
            foreach (templatesTemplate template in templateCollection)
            {
                // This is a case-insensitive match on the same type string that
                // GetTemplateTypeAsString returns for DocumentPack. Every other type, letterbooks
                // included, is kept as a document template identity.
                if (!template.type.Equals("documentpacktemplate", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the name is carried over; the kind of template is implied by the
                    // collection it is added to.
                    identityCollection.Add(new CCMDocumentTemplateIdentity { Name = template.name });
                }
            }

            return identityCollection;
        }

        /// <summary>
        /// Removes the document templates.
        /// </summary>
        /// <param name="templateCollection">The template collection.</param>
        /// <returns>Updated template collection.</returns>
        public static CCMDocumentPackTemplateIdentityCollection RemoveDocumentTemplates(templatesTemplate[] templateCollection)
        {
            ArgumentValidator.ValidateForNotNull("templateCollection", templateCollection);

            CCMDocumentPackTemplateIdentityCollection identityCollection = new CCMDocumentPackTemplateIdentityCollection();
            foreach (templatesTemplate template in templateCollection)
            {
                // This mirrors RemovePackTemplates by keeping only entries whose type is
                // documentpacktemplate in any letter case. Called on the same array, the two
                // methods split it into two disjoint collections.
                if (template.type.Equals("documentpacktemplate", StringComparison.OrdinalIgnoreCase))
                {
                    identityCollection.Add(new CCMDocumentPackTemplateIdentity { Name = template.name });
                }
            }

            return identityCollection;
        }

        /// <summary>
        /// Creates the output formats.
        /// </summary>
        /// <param name="composeActivityConfiguration">The compose activity configuration.</param>
        /// <returns>object of type OutputFormats.</returns>
        public static outputFormats CreateOutputFormats(CCMComposeActivityConfiguration composeActivityConfiguration)
        {
            ArgumentValidator.ValidateForNotNull("composeActivityConfiguration", composeActivityConfiguration);

            outputFormats outputFomats = new outputFormats();
            // The array is sized to the configuration count up front and filled by position, so it
            // holds one item per configured document.
            outputFomats.item = new outputFormatsItem[composeActivityConfiguration.DocumentsConfiguration.Count];

            foreach (CCMDocumentConfiguration documentConfiguration in composeActivityConfiguration.DocumentsConfiguration)
            {
                outputFormatsItem outputFormatItem = GetFormatOutputItem(documentConfiguration.DocumentOutputType, documentConfiguration.DocumentTemplateIdentity);
                // IndexOf supplies each item's slot, so the output order follows the configuration
                // order.
                outputFomats.item[composeActivityConfiguration.DocumentsConfiguration.IndexOf(documentConfiguration)] = outputFormatItem;
            }

            return outputFomats;
        }

        /// <summary>
        /// Creates the output formats.
        /// </summary>
        /// <param name="documentFormConfigurationCollection">The document form configuration collection.</param>
        /// <returns>object of type OutputFormats.</returns>
        public static outputFormats CreateOutputFormatsForInteractiveControl(CCMDocumentFormConfigurationCollection documentFormConfigurationCollection)
        {
            ArgumentValidator.ValidateForNotNull("documentFormConfigurationCollection", documentFormConfigurationCollection);

            outputFormats outputFomats = new outputFormats();
            // This has the same layout as CreateOutputFormats but is driven by form
            // configurations. Each form contributes one item built by the shared
            // GetFormatOutputItem.
            outputFomats.item = new outputFormatsItem[documentFormConfigurationCollection.Count];
            foreach (CCMDocumentFormConfiguration documentConfiguration in documentFormConfigurationCollection)
            {
                outputFormatsItem outputFormatItem = GetFormatOutputItem(documentConfiguration.DocumentOutputType, documentConfiguration.DocumentTemplateIdentity);
                outputFomats.item[documentFormConfigurationCollection.IndexOf(documentConfiguration)] = outputFormatItem;
            }

            return outputFomats;
        }

        /// <summary>
        /// Gets the template type as string.
        /// </summary>
        /// <param name="templateTypeEnum">templateTypeEnum.</param>
        /// <returns>The template type as string.</returns>
        public static string GetTemplateTypeAsString(CCMTemplateType templateTypeEnum)
        {
            ArgumentValidator.ValidateForNotNull("templateTypeEnum", templateTypeEnum);

            // Starting empty means a value outside the three handled cases returns an empty string
            // rather than throwing.
            string templateType = string.Empty;
            switch (templateTypeEnum)
            {
                case CCMTemplateType.Document:
                    templateType = "documenttemplate";
                    break;
                case CCMTemplateType.DocumentPack:
                    templateType = "documentpacktemplate";
                    break;
                case CCMTemplateType.Letterbook:
                    templateType = "letterbook";
                    break;
                default:
                    break;
            }

            return templateType;
        }

        /// <summary>
        /// Gets the name of the template.
        /// </summary>
        /// <param name="templateIdentity">The template identity.</param>
        /// <returns>The template name.</returns>
        public static string GetTemplateName(CCMTemplateIdentity templateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);

            string templateName = string.Empty;
            // Only the sub-identity that matches TemplateType is read, so a caller only needs to
            // set that one. For example, a Letterbook identity returns Letterbook.Name and never
            // reads DocumentTemplate.
            switch (templateIdentity.TemplateType)
            {
                case CCMTemplateType.Document:
                    templateName = templateIdentity.DocumentTemplate.Name;
                    break;
                case CCMTemplateType.DocumentPack:
                    templateName = templateIdentity.DocumentPackTemplate.Name;
                    break;
                case CCMTemplateType.Letterbook:
                    templateName = templateIdentity.Letterbook.Name;
                    break;
                default:
                    break;
            }

            return templateName;
        }

        /// <summary>
        /// Gets the template status.
        /// </summary>
        /// <param name="storedSetting">The stored setting.</param>
        /// <returns>The template status.</returns>
        public static string GetTemplateVersion(string storedSetting)
        {
            // Whatever the method name suggests, the result is a template status string, and the
            // argument must be non-null and non-empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("storedSetting", storedSetting);
            string templateStatus = string.Empty;

            if (!string.IsNullOrEmpty(storedSetting))
            {
                // Enum.Parse matches member names case-sensitively and throws ArgumentException
                // for an unknown value. For example, "Current" parses to Current and then returns
                // "current".
                CCMDocumentTemplateStatus status = (CCMDocumentTemplateStatus)Enum.Parse(typeof(CCMDocumentTemplateStatus), storedSetting);
                switch (status)
                {
                    case CCMDocumentTemplateStatus.Published:
                        templateStatus = "published";
                        break;
                    case CCMDocumentTemplateStatus.Current:
                        templateStatus = "current";
                        break;
                    case CCMDocumentTemplateStatus.Accepted:
                        templateStatus = "accepted";
                        break;
                    default:
                        break;
                }
            }

            return templateStatus;
        }

        /// <summary>
        /// Creates the meta data for distribution.
        /// </summary>
        /// <param name="metaData">The meta data.</param>
        /// <returns>The metadata.</returns>
        public static organizationalMetadata CreateMetaDataForDistribution(OrganisationalMetaDataCollection metaData)
        {
            ArgumentValidator.ValidateForNotNull("metaData", metaData);

            organizationalMetadata organizationalMetadataObj = new organizationalMetadata();
            // There is one metadata entry per collection item, placed by IndexOf so the key/value
            // pairs keep the collection's order.
            organizationalMetadataObj.metadata = new organizationalMetadataMetadata[metaData.Count];
            foreach (OrganisationalMetaData organisationalMetaData in metaData)
            {
                organizationalMetadataMetadata organizationalMetadataMetadata = new organizationalMetadataMetadata();
                organizationalMetadataMetadata.key = organisationalMetaData.Name;
                // A null value becomes an empty string instead of dropping the entry, so every key
                // in the collection is sent.
                organizationalMetadataMetadata.value = organisationalMetaData.MetaDataValue != null ? organisationalMetaData.MetaDataValue.ToString() : string.Empty;
                organizationalMetadataObj.metadata[metaData.IndexOf(organisationalMetaData)] = organizationalMetadataMetadata;
            }

            return organizationalMetadataObj;
        }

        /// <summary>
        /// Creates the output management distribution.
        /// </summary>
        /// <param name="outputManagementConfiguration">The output management configuration.</param>
        /// <param name="organizationalMetadata">The organizational metadata.</param>
        /// <param name="packTemplate">The template name.</param>
        /// <param name="project">the project.</param>
        /// <returns>The xml.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        public static string CreateOutputManagementDistribution(CCMOutputManagementConfiguration outputManagementConfiguration, OrganisationalMetaDataCollection organizationalMetadata, string packTemplate, string project)
        {
            // Only the configuration is validated. The metadata collection may be null, and in
            // that case no metadata block is added.
            ArgumentValidator.ValidateForNotNull("outputManagementConfiguration", outputManagementConfiguration);

            ImportRequest importRequest = new ImportRequest();
            importRequest.Reference = outputManagementConfiguration.ImportRequestReference;
            importRequest.ImportCorrespondence = new ImportCorrespondence();
            importRequest.ImportCorrespondence.Reference = outputManagementConfiguration.ImportCorrespondenceReference;
            importRequest.ImportCorrespondence.DocumentPackTemplate = new DalsaTix.Core.Integration.CCM.DocumentPackTemplate();
            importRequest.ImportCorrespondence.DocumentPackTemplate.Name = packTemplate;
            importRequest.ImportCorrespondence.DocumentPackTemplate.Project = project;
            importRequest.ImportCorrespondence.Brand = outputManagementConfiguration.Brand;

            // Only each recipient's Type goes through the typed serializer; the contact items are
            // added as raw elements once the XML exists.
            importRequest.ImportCorrespondence.Recipients = new DalsaTix.Core.Integration.CCM.Recipient[outputManagementConfiguration.Recipients.Count];
            foreach (CCMRecipient recepient in outputManagementConfiguration.Recipients)
            {
                importRequest.ImportCorrespondence.Recipients[outputManagementConfiguration.Recipients.IndexOf(recepient)] = new DalsaTix.Core.Integration.CCM.Recipient
                {
                    Type = recepient.RecipientType,
                };
            }

            // Serializing first produces XML whose root carries the schema namespace, which the
            // later XPath lookups and grafted elements reuse.
            string xml = DalsaTix.Common.Xml.XmlConverter.ConvertToUTF8Xml(importRequest);

            // Construct the recipients nodes as it is defined as xsd:any in the CCM soap interface.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);

            XmlNamespaceManager defaultNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            // The root's namespace is bound to the ccm prefix so that XPath can find the
            // namespaced Recipients and ImportCorrespondence elements.
            defaultNamespace.AddNamespace("ccm", xmlDocument.DocumentElement.NamespaceURI);

            XmlNode recepientsNode = xmlDocument.SelectSingleNode("//ccm:Recipients", defaultNamespace);
            // The n-th serialized recipient child is paired with the n-th configured recipient,
            // which relies on the serializer writing recipients in array order.
            int index = 0;
            foreach (XmlNode node in recepientsNode.ChildNodes)
            {
                foreach (CCMContactItem contactItem in outputManagementConfiguration.Recipients[index].ContactItems)
                {
                    // Each contact item becomes an element named after its Name with no namespace
                    // URI, holding its Value as text.
                    XmlNode contactItemNode = xmlDocument.CreateNode(XmlNodeType.Element, contactItem.Name, null);
                    contactItemNode.InnerText = contactItem.Value;
                    node.AppendChild(contactItemNode);
                }

                index++;
            }

            // Construct the organizationalMetadata nodes as it is defined as xsd:any in the CCM soap interface.
            if (organizationalMetadata != null)
            {
                // create xml doc of organisational metadata
                XmlDocument metadataXmlDocument = new XmlDocument();
                // The metadata element is assembled in a separate document and imported
                // afterwards, so it can be built up before it is placed.
                XmlNode organisationalMetadataNode = metadataXmlDocument.CreateElement("OrganisationalMetadata");
                foreach (OrganisationalMetaData metadataItem in organizationalMetadata)
                {
                    // Each metadata item becomes an element named after the item's Name.
                    XmlNode metaDataNode = metadataXmlDocument.CreateNode(XmlNodeType.Element, metadataItem.Name, null);
                    // As in CreateMetaDataForDistribution, a null MetaDataValue becomes an empty string.
                    metaDataNode.InnerText = metadataItem.MetaDataValue != null ? metadataItem.MetaDataValue.ToString() : string.Empty;
                    organisationalMetadataNode.AppendChild(metaDataNode);
                }

                metadataXmlDocument.AppendChild(organisationalMetadataNode);
                // This adds an xmlns attribute carrying the request's namespace URI to the new
                // root element.
                metadataXmlDocument.DocumentElement.SetAttribute("xmlns", xmlDocument.DocumentElement.NamespaceURI);

                // attach it to ImportCorrespondence
                XmlNamespaceManager nm = new XmlNamespaceManager(metadataXmlDocument.NameTable);
                nm.AddNamespace("ccm", xmlDocument.DocumentElement.NamespaceURI);

                // ImportNode with deep set to true copies the whole subtree into the request
                // document, which AppendChild requires.
                XmlNode importedNode = xmlDocument.ImportNode(metadataXmlDocument.DocumentElement, true);
                // The node is appended to the root first. If ImportCorrespondence is then found,
                // AppendChild moves the same node there, so it stays under the root only when that
                // element is missing.
                xmlDocument.DocumentElement.AppendChild(importedNode);

                // The prefix is bound in a manager built on the metadata document's name table but
                // to the request's namespace URI, and the lookup runs against the request
                // document.
                XmlNode importCorrespondenceNode = xmlDocument.SelectSingleNode("//ccm:ImportCorrespondence", nm);
                if (importCorrespondenceNode != null)
                {
                    importCorrespondenceNode.AppendChild(importedNode);
                }
            }

            // Sender is optional. When it is present, its contact items are wrapped in a Sender
            // element and attached the same way as the metadata block, after it.
            if (outputManagementConfiguration.Sender != null)
            {
                // create xml doc for sender info
                XmlDocument senderXmlDocument = new XmlDocument();
                XmlNode senderNode = senderXmlDocument.CreateElement("Sender");
                foreach (CCMContactItem ccmContactItem in outputManagementConfiguration.Sender.ContactItems)
                {
                    XmlNode contactItemNode = senderXmlDocument.CreateNode(XmlNodeType.Element, ccmContactItem.Name, null);
                    contactItemNode.InnerText = ccmContactItem.Value;
                    senderNode.AppendChild(contactItemNode);
                }

                senderXmlDocument.AppendChild(senderNode);
                senderXmlDocument.DocumentElement.SetAttribute("xmlns", xmlDocument.DocumentElement.NamespaceURI);

                // attach it to ImportCorrespondence
                XmlNamespaceManager nm = new XmlNamespaceManager(senderXmlDocument.NameTable);
                nm.AddNamespace("ccm", xmlDocument.DocumentElement.NamespaceURI);

                XmlNode importedNode = xmlDocument.ImportNode(senderXmlDocument.DocumentElement, true);
                xmlDocument.DocumentElement.AppendChild(importedNode);

                // The placement rule is the same as for metadata: the element ends under
                // ImportCorrespondence when that element exists, otherwise under the root.
                XmlNode importCorrespondenceNode = xmlDocument.SelectSingleNode("//ccm:ImportCorrespondence", nm);
                if (importCorrespondenceNode != null)
                {
                    importCorrespondenceNode.AppendChild(importedNode);
                }
            }

            // The whole modified request document is returned as markup, not just one element.
            return xmlDocument.InnerXml;
        }

        /// <summary>
        /// Creates the import document XML.
        /// </summary>
        /// <param name="importSlotDocuments">The import slot documents.</param>
        /// <returns>The import documents Xml</returns>
        public static string CreateImportDocumentXml(CCMImportSlotDocumentCollection importSlotDocuments)
        {
            ArgumentValidator.ValidateForNotNull("importSlotDocuments", importSlotDocuments);

            XmlDocument documentXmlDocument = new XmlDocument();
            // The root importDocuments element carries version="1" and gets one importDocument
            // child for each slot that yields content.
            XmlNode treeNode = documentXmlDocument.CreateElement("importDocuments");
            XmlAttribute version = documentXmlDocument.CreateAttribute("version");
            version.Value = "1";
            treeNode.Attributes.Append(version);
            documentXmlDocument.AppendChild(treeNode);

            foreach (CCMImportSlotDocument importSlotDocument in importSlotDocuments)
            {
                string mimetype = string.Empty;
                byte[] decodedStream = null;

                //// document in the XSD is tagged as maxOccurs="unbounded", even if only passing in a single document this need to be <documentName></documentName> <documentName></documentName>
                XmlNode documentNode = documentXmlDocument.CreateElement("importDocument");
                XmlAttribute nameAttribute = documentXmlDocument.CreateAttribute("name");
                // The slot name is written as the name attribute, tying the content to its slot.
                nameAttribute.Value = importSlotDocument.SlotName;
                documentNode.Attributes.Append(nameAttribute);

                XmlAttribute attrMimeType = documentXmlDocument.CreateAttribute("mimetype");

                // A slot whose MappedDocument is null, empty or whitespace is skipped and adds
                // nothing.
                if (!string.IsNullOrWhiteSpace(importSlotDocument.MappedDocument))
                {
                    // A FileType of "-1" means MappedDocument is a file path read from disk. Any
                    // other value names a DocumentFileType, and MappedDocument is passed to the
                    // capture processor to fetch the stored document.
                    if (importSlotDocument.FileType == "-1")
                    {
                        // The MIME type comes from the file extension; for example, a path ending
                        // in .pdf passes ".pdf" to Utils.ToMimeType.
                        mimetype = Utils.ToMimeType(Path.GetExtension(importSlotDocument.MappedDocument));

                        // GetPath resolves the path first and can throw
                        // UnauthorizedAccessException in multitenant deployments. A missing file
                        // throws from the FileStream constructor.
                        using (FileStream inFile = new FileStream(GetPath(importSlotDocument.MappedDocument), FileMode.Open, FileAccess.Read))
                        {
                            // The buffer is sized to the whole file length, so the entire file is
                            // held in memory before Base64 encoding.
                            decodedStream = new byte[inFile.Length];
                            inFile.Read(decodedStream, 0, (int)inFile.Length);
                        }
                    }
                    else
                    {
                        // Enum.Parse accepts either a member name or its numeric text and throws
                        // ArgumentException when the value is neither.
                        DalsaTix.Core.Model.Enumerations.DocumentFileType filetype = (DalsaTix.Core.Model.Enumerations.DocumentFileType)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.DocumentFileType), importSlotDocument.FileType);
                        var fileOptions = new DocumentFileOptions { FileType = filetype.ToString() };
                        // Here the MIME type is derived from the enum member's name, not from
                        // MappedDocument.
                        mimetype = Utils.ToMimeType(fileOptions.FileType);

                        System.IO.Stream documentStream = null;
                        CaptureDocumentProcessor captureProcessor = new DalsaTix.Core.Capture.CaptureDocumentProcessor();
                        // The fetch runs under the system session with a null second argument. A
                        // null stream leaves decodedStream null, and the slot is skipped below.
                        documentStream = captureProcessor.GetDocumentFile(GlobalSettings.SystemSessionId, null, importSlotDocument.MappedDocument, fileOptions);
                        if (documentStream != null)
                        {
                            try
                            {
                                using (var ms = new MemoryStream())
                                {
                                    // The service stream is copied fully into memory so it can be
                                    // Base64 encoded and the stream disposed.
                                    documentStream.CopyTo(ms);
                                    decodedStream = ms.ToArray();
                                }
                            }
                            catch (Exception e)
                            {
                                // The exception is processed and then rethrown with its original
                                // stack, so one failed copy stops the whole build.
                                ExceptionHandler.ProcessException(e);
                                throw;
                            }
                            finally
                            {
                                // Disposing in finally covers both the normal path and the failing
                                // path.
                                if (documentStream != null)
                                {
                                    documentStream.Dispose();
                                }
                            }
                        }
                    }

                    // A slot whose document could not be fetched adds no element.
                    if (decodedStream == null)
                    {
                        continue;
                    }

                    // The mimetype attribute is attached only after content exists, so every
                    // emitted element has both a type and a body.
                    attrMimeType.Value = mimetype;

                    documentNode.Attributes.Append(attrMimeType);
                    // The content is embedded as Base64 text. Every three bytes encode to four
                    // characters, so a 3,000-byte file becomes 4,000 characters.
                    documentNode.AppendChild(documentXmlDocument.CreateTextNode(Convert.ToBase64String(decodedStream)));
                    treeNode.AppendChild(documentNode);
                }
            }

            return documentXmlDocument.InnerXml;
        }

        /// <summary>
        /// Gets the distribution channel.
        /// </summary>
        /// <param name="distributionType">The channel type.</param>
        /// <returns>The distribution channel.</returns>
        public static string GetDistributionChannel(CCMDistributionType distributionType)
        {
            // Enum values without a case fall through the switch and return an empty string.
            string outputType = string.Empty;

            switch (distributionType)
            {
                case CCMDistributionType.Email:
                    {
                        outputType = "email";
                        break;
                    }

                case CCMDistributionType.Print:
                    {
                        outputType = "print";
                        break;
                    }

                case CCMDistributionType.Portal:
                    {
                        outputType = "portal";
                        break;
                    }

                case CCMDistributionType.Archive:
                    {
                        outputType = "archive";
                        break;
                    }
            }

            return outputType;
        }

        /// <summary>
        /// Gets the document pack elements.
        /// </summary>
        /// <param name="manifestXml">The manifest XML.</param>
        /// <returns> The document pack elements.</returns>
        public static StringCollection GetDocumentPackElements(string manifestXml)
        {
            XmlDocument manifestDocument = new XmlDocument();
            // Malformed XML throws here. The manifest must contain a template element in its
            // root's namespace, and only the first such element is read.
            manifestDocument.LoadXml(manifestXml);

            XmlNamespaceManager manager = new XmlNamespaceManager(manifestDocument.NameTable);
            manager.AddNamespace("ccm", manifestDocument.DocumentElement.NamespaceURI);
            string nodeInnerText = manifestDocument.SelectSingleNode("//ccm:template", manager).InnerText;

            StringCollection collectionToReturn = new StringCollection();
            // Splitting on '/' turns a path such as "Project/Packs/Welcome" into three entries.
            // Empty segments, for example from a leading slash, are kept.
            collectionToReturn.AddRange(nodeInnerText.Split('/').ToArray());

            return collectionToReturn;
        }

        /// <summary>
        /// Gets the format output item.
        /// </summary>
        /// <param name="documentOutputType">Type of the document output.</param>
        /// <param name="docTemplateIdentity">The document template identity.</param>
        /// <returns>the Output Formats Item.</returns>
        private static outputFormatsItem GetFormatOutputItem(CCMDocumentOutputType documentOutputType, CCMDocumentTemplateIdentity docTemplateIdentity)
        {
            outputFormatsItem outputItem = new outputFormatsItem();
            // Each item describes exactly one format and is named after the document template.
            outputItem.name = docTemplateIdentity.Name;
            outputItem.format = new outputFormatsItemFormat[1];
            outputItem.format[0] = new outputFormatsItemFormat();
            // Secure is true only for the two secure PDF types. GetOutputFormatValue gives them
            // the same value as their plain counterparts, so this flag is the only difference; for
            // example, SecurePdfA_1_a gives secure=true with "pdfa".
            outputItem.format[0].secure = (documentOutputType == CCMDocumentOutputType.SecurePdf_1_4) || (documentOutputType == CCMDocumentOutputType.SecurePdfA_1_a);
            outputItem.format[0].Value = GetOutputFormatValue(documentOutputType);
            return outputItem;
        }

        /// <summary>
        /// Gets the output format.
        /// </summary>
        /// <param name="outputType">Type of the output.</param>
        /// <returns>the value.</returns>
        private static string GetOutputFormatValue(CCMDocumentOutputType outputType)
        {
            string outputFormatValue = string.Empty;

            switch (outputType)
            {
                case CCMDocumentOutputType.Docx:
                    {
                        outputFormatValue = "docx";
                        break;
                    }

                case CCMDocumentOutputType.Pdf_1_4:
                    {
                        outputFormatValue = "pdf";
                        break;
                    }

                case CCMDocumentOutputType.SecurePdf_1_4:
                    {
                        outputFormatValue = "pdf";
                        break;
                    }

                case CCMDocumentOutputType.PdfA_1_a:
                    {
                        outputFormatValue = "pdfa";
                        break;
                    }

                case CCMDocumentOutputType.SecurePdfA_1_a:
                    {
                        outputFormatValue = "pdfa";
                        break;
                    }

                default:
                    {
                        // Any type without a case of its own falls back to "docx".
                        outputFormatValue = "docx";
                        break;
                    }
            }

            return outputFormatValue;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>generated path.</returns>
        private static string GetPath(string path)
        {
            // Outside multitenant deployments the path is returned unchanged.
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // Both paths are normalized with GetFullPath, so segments such as ".." are
                // resolved before the prefix test. The trailing backslash on the base stops a
                // sibling folder such as "Generated Documents2" from passing the prefix test.
                string baseFolder = Path.GetFullPath(FileAccessor.GetOutputFolder + "Generated Documents" + @"\");
                string fullPath = Path.GetFullPath(FileAccessor.GetOutputFolder + "Generated Documents" + @"\" + path);
                // A path that resolves outside the base folder, compared case-insensitively,
                // throws instead of being returned. For example, "..\other.pdf" resolves one level
                // above Generated Documents and is rejected.
                if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                {
                    throw new UnauthorizedAccessException("The mapped document path is outside the generated documents folder.");
                }

                return fullPath;
            }
            else
            {
                return path;
            }
        }
    }
}
