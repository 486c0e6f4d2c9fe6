/*
 * Builds the activity summary report's XML sections for SDK method nodes, such as SharePoint,
 * CMIS, email, generative AI, knowledge base, Azure blob storage and data list nodes. Each
 * Document* method passes a fixed list of parameter names to AppendParameterDetails. That method
 * finds each name in the deserialized parameter mapping and appends elements to activityDataNode,
 * flattening nested members through AppendMemberDetails. Every written value goes through
 * GetVariableNameOrValue, so ids of this node's InputVariables show up as variable names. All
 * elements are created from existingXmlData.Document, so activityDataNode must belong to that same
 * XmlDocument or AppendChild throws. The RAG helpers turn index field ids into display names by
 * reading a RAG configuration from the integration repository.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// The activity summary report's sections for SDK method nodes: each writes the parameters
    /// mapped for the method under lower-cased element names, as the other node sections do.
    /// </summary>
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Add-in of the AI RAG configurations (integration sites looked up by name).
        /// </summary>
        private const string AIRagAddInId = "D4B2CE6ED88743ACBE8AF5992C0082D2";

        private void DocumentSharePointAddItemNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // The order of this list sets the order of the elements in the report, and names the
            // mapping lacks are skipped. "Return Value" is written as "returnvalue" once its space
            // is removed and it is lower-cased.
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "integrationEventCategory", "integrationDataCollection", "sourceDocument", "parentCategories", "relativePath", "checkInDocument", "declareAsRecord", "isUniqueIdentifierMapped", "online", "overwrite", "addItemInput", "Return Value");
        }

        private void DocumentSharePointGetItemNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "list", "parentCategories", "relativePath", "documentName", "documentSavePath", "checkout", "mappedGuid", "getDocumentInput", "Return Value");
        }

        private void DocumentSharePointMoveItemNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Here "fields" goes through the generic path, so its members are flattened into
            // separate elements rather than grouped as CMISMetadataFields groups them.
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "fields", "integrationEventCategory", "relativePath", "sourceCategories", "targetIntegrationEventCategory", "targetRelativePath", "targetCategories", "itemName", "mappedGuid", "checkInDocument", "declareAsRecord", "overwrite", "moveItemInput", "Return Value");
        }

        private void DocumentSharePointCreateSiteNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "webUrl", "title", "description", "template", "useUniquePermissions", "sharedNavigation", "isAlreadyExists", "isUniqueIdentifierMapped", "Return Value");
        }

        private void DocumentSharePointAddFolder(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "relativeFolderUrl", "folderName", "isAlreadyExists", "isUniqueIdentifierMapped", "Return Value");
        }

        private void DocumentSharePointDeleteItemNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "sharepointList", "itemName", "parentCategories", "relativePath", "mappedGuid", "deleteFolder", "Return Value");
        }

        private void DocumentSharePointUploaderNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "sourceDocument", "targetDocUrl", "docContentType", "declareAsRecord", "isUniqueIdentifierMapped", "online", "uploadDocumentInput", "Return Value");
        }

        private void DocumentCmisGetDocument(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "list", "parentCategories", "relativePath", "documentName", "documentId", "documentSavePath", "checkout", "Return Value");
        }

        private void DocumentCmisAddDocument(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "DocumentType", "list", "parentCategories", "sourceDocument", "relativePath", "versioningState", "Return Value");
            // The metadata is written after the standard parameters as one metadatafields element.
            // "fields" is left out of the name list above, so it is not written twice.
            CMISMetadataFields(parameterEntity, existingXmlData, activityDataNode);
        }

        private void DocumentCmisUpdateMetadata(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "DocumentType", "list", "parentCategories", "documentId", "Return Value");
            CMISMetadataFields(parameterEntity, existingXmlData, activityDataNode);
        }

        private void DocumentCmisCreateFolder(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "list", "parentCategories", "folder", "Return Value");
        }

        /// <summary>
        /// Writes the CMIS metadata fields: one metadatafield element per mapped field with its
        /// name and value.
        /// </summary>
        private void CMISMetadataFields(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // List Find gives null when no parameter is named exactly "fields", and then nothing
            // is written.
            Parameter fields = parameterEntity.param.Find(x => x.Name == "fields");
            if (fields == null || fields.Member == null)
            {
                return;
            }

            XmlElement fieldsElement = existingXmlData.Document.CreateElement("metadatafields");
            foreach (Member field in fields.Member)
            {
                // A field without Name or Value submembers falls back to its own Name and Value.
                // The fallback value is written as stored, without the variable-name lookup.
                Member name = field.SubMember == null ? null : field.SubMember.FirstOrDefault(y => y.Name == "Name");
                Member value = field.SubMember == null ? null : field.SubMember.FirstOrDefault(y => y.Name == "Value");

                XmlElement fieldElement = existingXmlData.Document.CreateElement("metadatafield");
                XmlElement nameElement = existingXmlData.Document.CreateElement("name");
                nameElement.InnerText = name != null ? name.Value : field.Name;
                fieldElement.AppendChild(nameElement);

                XmlElement valueElement = existingXmlData.Document.CreateElement("value");
                // For example, a Value submember holding the id of an input variable called
                // Customer is written as "Customer".
                valueElement.InnerText = value != null ? this.GetVariableNameOrValue(value.Value) : field.Value;
                fieldElement.AppendChild(valueElement);

                fieldsElement.AppendChild(fieldElement);
            }

            // The wrapper is appended even when fields.Member is an empty collection, which gives
            // an empty metadatafields element.
            activityDataNode.AppendChild(fieldsElement);
        }

        private void DocumentDataListActivity(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Every mapped parameter except sessionId is written, in the order the mapping lists
            // them.
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, parameterEntity.param.Select(x => x.Name).Where(x => x != "sessionId").ToArray());
        }

        private void DocumentEmailNode(XmlData existingXmlData, XmlElement activityDataNode, DotNetActivity dotNetActivity)
        {
            // These overloads receive the activity and deserialize its ParamsMappingXML
            // themselves. The cast needs ConvertFromXml to return a parameters instance.
            parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters));
            // emailInfo normally carries members, so each filled member becomes its own element
            // instead of an emailinfo element.
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "emailInfo", "smtpServerName");
        }

        private void DocumentGenerativeAINode(XmlData existingXmlData, XmlElement activityDataNode, DotNetActivity dotNetActivity)
        {
            parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters));
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "inputs", "Return Value");
        }

        private void DocumentDeleteFromKnowledgeBaseNode(XmlData existingXmlData, XmlElement activityDataNode, DotNetActivity dotNetActivity)
        {
            parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters));
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "settings");
        }

        private void DocumentAzureBlobStorageImportNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            AppendParameterDetails(parameterEntity, existingXmlData, activityDataNode, "azureStorageImportSettings", "Return Value");
        }

        /// <summary>
        /// Writes the SharePoint site the node targets (the integrationSite parameter's name).
        /// </summary>
        private void AppendSelectedTargetDetails(DotNetActivity dotNetActivity, Parameter siteConfig, XmlData existingXmlData, XmlElement activityDataNode, parameters parameterEntity)
        {
            XmlElement siteElement = existingXmlData.Document.CreateElement("integrationsite");
            // A "Name" member on the site parameter is preferred, and otherwise the parameter's
            // own Value is used as the site name.
            Member siteName = siteConfig.Member == null ? null : siteConfig.Member.FirstOrDefault(y => y.Name == "Name");
            siteElement.InnerText = siteName != null ? siteName.Value : siteConfig.Value;
            activityDataNode.AppendChild(siteElement);

            XmlElement methodElement = existingXmlData.Document.CreateElement("sharepointmethod");
            // The method name is written as stored, neither lower-cased nor mapped to a variable
            // name.
            methodElement.InnerText = dotNetActivity.MethodName;
            activityDataNode.AppendChild(methodElement);
        }

        /// <summary>
        /// Writes the integration site of a cloud storage node from its site identity members.
        /// </summary>
        private void AppendSiteIdentityDetails(MemberCollection siteIdentity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // siteIdentity must not be null because LINQ FirstOrDefault throws on a null source. A
            // missing Name member gives an empty integrationsite element.
            Member siteName = siteIdentity.FirstOrDefault(y => y.Name == "Name");
            XmlElement siteElement = existingXmlData.Document.CreateElement("integrationsite");
            siteElement.InnerText = siteName != null ? siteName.Value : string.Empty;
            activityDataNode.AppendChild(siteElement);
        }

        /// <summary>
        /// Inline text shows variables as ids wrapped in "¬"; the report shows their names.
        /// </summary>
        private string GetFormattedText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            foreach (Variable variable in this.InputVariables)
            {
                // For example, with an input variable whose Id is 42 and Name is Customer, "Hello
                // ¬42¬" becomes "Hello Customer". The replace is ordinal and case-sensitive, so
                // wrapped ids that match no input variable stay as they are.
                text = text.Replace("¬" + variable.Identity.Id + "¬", variable.Identity.Name);
            }

            return text;
        }

        /// <summary>
        /// The index fields of the named index of an AI RAG configuration; empty when the
        /// configuration or index is not found, so the report still renders.
        /// </summary>
        private IndexFieldCollection GetIndexFields(string ragConfigurationId, string indexName)
        {
            IndexFieldCollection indexFields = new IndexFieldCollection();
            // If either argument is missing, the repository is not queried and a new empty
            // collection is returned.
            if (string.IsNullOrEmpty(ragConfigurationId) || string.IsNullOrEmpty(indexName))
            {
                return indexFields;
            }

            IIntegrationRepository integrationRepository = RepositoryFactory.CreateIntegrationRepository();
            // The configuration id is used as the integration site's name, paired with the fixed
            // RAG add-in id.
            IntegrationSiteIdentity siteIdentity = new IntegrationSiteIdentity { Name = ragConfigurationId, AddInId = new IntegrationAddInIdentity { Id = AIRagAddInId } };
            IntegrationSite site = integrationRepository.GetIntegrationSiteUsingNameAndAddIn(siteIdentity);
            // The setting name is matched ignoring case, and Find takes the first match. A missing
            // site, settings list or setting all lead to the empty collection.
            var setting = site == null || site.IntegrationSiteSettings == null ? null : site.IntegrationSiteSettings.Find(item => item.Name.Equals("RagConfigurationSettings", StringComparison.OrdinalIgnoreCase));
            if (setting == null || string.IsNullOrEmpty(setting.Value))
            {
                return indexFields;
            }

            // The null-conditional chain makes a missing level anywhere in the deserialized
            // settings give a null index. The index name is matched exactly, unlike the field ids
            // below.
            var ragSettings = (RagConfigurationSettings)XmlConverter.ConvertFromXml(setting.Value, typeof(RagConfigurationSettings));
            var index = ragSettings?.RagDocumentStorageSearchSettings?.AzureRagDocumentStorageSearchSettings?.Indexes?.FirstOrDefault(x => x.Name == indexName);
            // On success the collection object held by the deserialized settings is returned
            // itself.
            return index != null && index.IndexFields != null ? index.IndexFields : indexFields;
        }

        /// <summary>
        /// The display name of a RAG filter's index field (ids compared without case); the id
        /// itself when the index has no such field.
        /// </summary>
        private static string SetRAGSourceIdentifier(string indexFieldId, IndexFieldCollection indexFields)
        {
            // With no id or no field collection, the id is returned unchanged and nothing is
            // searched.
            if (string.IsNullOrEmpty(indexFieldId) || indexFields == null)
            {
                return indexFieldId;
            }

            // For example, an id "title_fld" matches a field with Id "TITLE_FLD". Its DisplayName,
            // say "Title", is returned, or the id if that DisplayName is empty.
            IndexField field = indexFields.FirstOrDefault(x => string.Equals(x.Id, indexFieldId, StringComparison.OrdinalIgnoreCase));
            return field != null && !string.IsNullOrEmpty(field.DisplayName) ? field.DisplayName : indexFieldId;
        }

        /// <summary>
        /// Writes each named parameter the node maps: a parameter with members writes each member
        /// that has a value (nested members by their own names), otherwise the parameter's value.
        /// Parameters the node does not map add nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        private void AppendParameterDetails(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode, params string[] parameterNames)
        {
            foreach (string parameterName in parameterNames)
            {
                // Lookup is exact and case-sensitive and takes the first parameter with that name.
                Parameter parameter = parameterEntity.param.Find(x => x.Name == parameterName);
                if (parameter == null)
                {
                    continue;
                }

                // A parameter with members writes only its members' elements, never one for its
                // own name. Two parameters whose members share names therefore produce sibling
                // elements with the same tag.
                if (parameter.Member != null && parameter.Member.Count > 0)
                {
                    this.AppendMemberDetails(parameter.Member, existingXmlData, activityDataNode);
                }
                else
                {
                    // For example, "Return Value" becomes "returnvalue". EncodeLocalName escapes
                    // characters that are not valid in an XML name, so tag creation does not throw
                    // on such names. This path writes an element even when the value is empty.
                    XmlElement element = existingXmlData.Document.CreateElement(XmlConvert.EncodeLocalName(parameterName.Replace(" ", string.Empty).ToLowerInvariant()));
                    element.InnerText = this.GetVariableNameOrValue(parameter.Value);
                    activityDataNode.AppendChild(element);
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        private void AppendMemberDetails(MemberCollection members, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // The walk is depth-first. A member with submembers adds no element itself, and its
            // own Value is ignored in favor of its leaves.
            foreach (Member member in members)
            {
                if (member.SubMember != null && member.SubMember.Count > 0)
                {
                    this.AppendMemberDetails(member.SubMember, existingXmlData, activityDataNode);
                }
                else if (!string.IsNullOrEmpty(member.Value))
                {
                    // Leaves with empty values are skipped here, unlike parameters without
                    // members. Spaces are kept before encoding, so a member named "Due Date"
                    // becomes "due_x0020_date".
                    XmlElement element = existingXmlData.Document.CreateElement(XmlConvert.EncodeLocalName(member.Name.ToLowerInvariant()));
                    element.InnerText = this.GetVariableNameOrValue(member.Value);
                    activityDataNode.AppendChild(element);
                }
            }
        }

        /// <summary>
        /// A mapped value that is the id of one of the node's input variables is shown by that
        /// variable's name; any other value as it is.
        /// </summary>
        private string GetVariableNameOrValue(string value)
        {
            // Null or empty values are returned unchanged, without searching the variables.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Ids are compared exactly, and the first input variable with that id supplies the
            // name.
            Variable variable = this.InputVariables.FirstOrDefault(x => x.Identity.Id == value);
            return variable != null ? variable.Identity.Name : value;
        }
    }
}
