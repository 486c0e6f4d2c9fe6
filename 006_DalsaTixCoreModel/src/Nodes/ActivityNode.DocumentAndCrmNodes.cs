/*
 * Builds the XML that describes one activity's settings for the activity summary report. The
 * settings come from the activity's parameter and member tree. Each Document… method looks up
 * parameters or members by name and passes most values through GetVariableName, which turns a
 * variable id into the name of a matching input or output variable. It then creates an element in
 * the XmlData's document and appends it to activityDataNode, so the output's element order follows
 * the order of the calls. The add-document path also uses GetRecordType and
 * GetMetaDataConfigurationDetails, and GetMimeType and GetSourceFormatType turn numeric enum
 * strings into display labels.
 */
namespace DalsaTix.Core.Model.Nodes
{
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Variables;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an activity node of a process.
    /// </summary>
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// This method is used to create document node for the activity summary report
        /// </summary>
        /// <param name="parameterEntity">Parameter entity</param>
        /// <param name="existingXmlData">Xml Data</param>
        /// <param name="activityDataNode">Activity Data node</param>
        private void DocumentAddDocumentNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            Parameter documentInputEntity = null;
            MemberCollection integrationSiteNodes = null;

            // Expects at most one parameter named documentInput, because SingleOrDefault throws
            // when two match. The integrationSiteIdentity member is matched case-insensitively,
            // unlike the case-sensitive member lookups that follow.
            documentInputEntity = parameterEntity.param.SingleOrDefault(param => param.Name == "documentInput");
            integrationSiteNodes = documentInputEntity.Member.SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase)).SubMember;

            // The Location element is written only when the integration-site member has a
            // sub-member collection. When that collection is null, the output starts directly with
            // IntegrationSiteName.
            if (integrationSiteNodes != null)
            {
                // Find returns null when no Location sub-member exists, so the collection is
                // expected to contain one.
                Member locationMember = integrationSiteNodes.Find(delegate(Member y) { return y.Name == "Location"; });
                XmlElement integrationSiteLocation = existingXmlData.Document.CreateElement("Location");
                integrationSiteLocation.InnerText = GetVariableName(locationMember.Value);
                activityDataNode.AppendChild(integrationSiteLocation);
            }

            // The lookups from here on read members of documentInput and resolve each value
            // through GetVariableName. A value that names a variable id shows that variable's
            // name, and any other value appears as it is.
            Member documentIntegrationSiteNameMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "IntegrationSiteName"; });
            XmlElement documentIntegrationSiteNameXmlElement = existingXmlData.Document.CreateElement("IntegrationSiteName");
            documentIntegrationSiteNameXmlElement.InnerText = GetVariableName(documentIntegrationSiteNameMember.Value);
            activityDataNode.AppendChild(documentIntegrationSiteNameXmlElement);

            Member documentPathMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "RelativePath"; });
            XmlElement documentPathXmlElement = existingXmlData.Document.CreateElement("RelativePath");
            documentPathXmlElement.InnerText = GetVariableName(documentPathMember.Value);
            activityDataNode.AppendChild(documentPathXmlElement);

            // The FolderTitle member is written under the element name FolderPath. Report readers
            // see FolderPath, not FolderTitle.
            Member documentTitleMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "FolderTitle"; });
            XmlElement documentTitleXmlElement = existingXmlData.Document.CreateElement("FolderPath");
            documentTitleXmlElement.InnerText = GetVariableName(documentTitleMember.Value);
            activityDataNode.AppendChild(documentTitleXmlElement);

            // The FilePath member is emitted as DocumentPath, and the DocumentTitle member that
            // follows is emitted as DocumentTitle.
            Member documentFileMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "FilePath"; });
            XmlElement documentFileXmlElement = existingXmlData.Document.CreateElement("DocumentPath");
            documentFileXmlElement.InnerText = GetVariableName(documentFileMember.Value);
            activityDataNode.AppendChild(documentFileXmlElement);

            Member documentFolderMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "DocumentTitle"; });
            XmlElement documentFolderXmlElement = existingXmlData.Document.CreateElement("DocumentTitle");
            documentFolderXmlElement.InnerText = GetVariableName(documentFolderMember.Value);
            activityDataNode.AppendChild(documentFolderXmlElement);

            Member documentRecordType = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "RecordType"; });

            // GetRecordType appends a RecordType element for every value except "-1". The check
            // below covers the "-1" case instead.
            GetRecordType(documentRecordType.Value, existingXmlData, activityDataNode);

            // The two branches are exclusive. For RecordType "-1" the output gets a RecordNumber
            // element and no RecordType element. For "1" it gets RecordType "Folder" and no
            // RecordNumber.
            if (documentRecordType.Value == "-1")
            {
                Member documentRecordNumber = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "RecordNumber"; });
                XmlElement documentRecordNumberXMLElement = existingXmlData.Document.CreateElement("RecordNumber");
                documentRecordNumberXMLElement.InnerText = GetVariableName(documentRecordNumber.Value);
                activityDataNode.AppendChild(documentRecordNumberXMLElement);
            }

            // IgnoreMetadataUpdateFailures and DeclareAsRecord are copied through GetVariableName
            // like the other settings. A literal value such as a flag string is written unchanged.
            Member ignoreServerFaultSettingMember = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "IgnoreMetadataUpdateFailures"; });
            XmlElement ignoreServerFaultSettingXMLElement = existingXmlData.Document.CreateElement("IgnoreMetadataUpdateFailures");
            ignoreServerFaultSettingXMLElement.InnerText = GetVariableName(ignoreServerFaultSettingMember.Value);
            activityDataNode.AppendChild(ignoreServerFaultSettingXMLElement);

            Member AddDocumentDeclarAsRecord = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "DeclareAsRecord"; });
            XmlElement AddDocumentDeclarAsSXmlElement = existingXmlData.Document.CreateElement("DeclareAsRecord");
            AddDocumentDeclarAsSXmlElement.InnerText = GetVariableName(AddDocumentDeclarAsRecord.Value);
            activityDataNode.AppendChild(AddDocumentDeclarAsSXmlElement);

            Parameter returnParameter = null;
            // The activity's result comes from a separate parameter named "Return Value", not from
            // documentInput. It is written as DocumentURI, so the report shows the variable that
            // receives the result.
            returnParameter = parameterEntity.param.SingleOrDefault(param => param.Name == "Return Value");
            XmlElement AddDocumentReturnValue = existingXmlData.Document.CreateElement("DocumentURI");
            AddDocumentReturnValue.InnerText = GetVariableName(returnParameter.Value);
            activityDataNode.AppendChild(AddDocumentReturnValue);

            // DocumentFields is looked up last, so the metadata list always follows the scalar
            // settings in the output.
            Member documentFieldsList = documentInputEntity.Member.Find(delegate(Member x) { return x.Name == "DocumentFields"; });
            this.GetMetaDataConfigurationDetails(documentFieldsList, existingXmlData, activityDataNode);
        }

        /// <summary>
        /// Writes one DocumentField element, holding a Name and a Value, for each metadata entry.
        /// The caller passes the DocumentFields member, which may be null when the activity has
        /// none.
        /// </summary>
        private void GetMetaDataConfigurationDetails(Member documentFieldsList, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // A null member writes nothing, and the DocumentFields container is created only after
            // this check.
            if (documentFieldsList != null)
            {
                MemberCollection metaDataConfigurationsList = documentFieldsList.SubMember;
                XmlElement DocumentFields = existingXmlData.Document.CreateElement("DocumentFields");
                // A non-null but empty sub-member collection still appends an empty DocumentFields
                // element. A null collection appends none.
                if (metaDataConfigurationsList != null)
                {
                    foreach (Member collElement in metaDataConfigurationsList)
                    {
                        XmlElement DocumentField = existingXmlData.Document.CreateElement("DocumentField");
                        XmlElement DocumentFieldName = existingXmlData.Document.CreateElement("Name");
                        XmlElement DocumentFieldValue = existingXmlData.Document.CreateElement("Value");
                        // Each entry must have at least two sub-members: index 0 supplies the
                        // field name and index 1 the field value. An entry with fewer throws an
                        // out-of-range exception from the indexer.
                        DocumentFieldName.InnerText = GetVariableName(collElement.SubMember[0].Value);
                        DocumentFieldValue.InnerText = GetVariableName(collElement.SubMember[1].Value);
                        DocumentField.AppendChild(DocumentFieldName);
                        DocumentField.AppendChild(DocumentFieldValue);
                        DocumentFields.AppendChild(DocumentField);
                    }
                    activityDataNode.AppendChild(DocumentFields);
                }
            }
        }

        
        /// <summary>
        /// To Get Variable Name
        /// </summary>
        /// <param name="value"> Variable Id from which , Variable Name will be geting </param>
        /// <returns> Variable Name </returns>
        private string GetVariableName(string value)
        {
            string variablevalue = string.Empty;

            if (value != null)
            {
                // Searching input variables first means an id present in both lists resolves to
                // the input variable's name. For example, a value "x1" found in neither list comes
                // back as "x1".
                Variable variableName = InputVariables.FirstOrDefault(a => a.Identity.Id == value);
                if (variableName != null)
                {
                    variablevalue = variableName.Identity.Name;
                }
                else
                {
                    variableName = this.outputVariables.FirstOrDefault(a => a.Identity.Id == value);
                    if (variableName != null)
                    {
                        variablevalue = variableName.Identity.Name;
                    }
                    else
                    {
                        variablevalue = value;
                    }
                }
            }
            return variablevalue;
        }


        /// <summary>
        /// To Get RecordType in text format
        /// </summary>
        /// <param name="value">Input enum value: 1 for folder, -1 for none, any other for document</param>
        /// <param name="existingXmlData">xml</param>
        /// <param name="activityDataNode">XML node</param>
        private void GetRecordType(string value, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Skipping "-1" pairs with the RecordNumber branch in DocumentAddDocumentNode, which
            // writes a record number instead for that code.
            if (value != "-1")
            {
                XmlElement documentRecordTypenode = existingXmlData.Document.CreateElement("RecordType");
                if (value == "1")
                {
                    documentRecordTypenode.InnerText = "Folder";
                }
                else
                {
                    documentRecordTypenode.InnerText = "Document";
                }
                activityDataNode.AppendChild(documentRecordTypenode);
            }
        }



        /// <summary>
        /// The MimeType 
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="existingXmlData">The xml data</param>
        /// <param name="activityDataNode">The activity data node</param>
        private void GetMimeType(string value, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // The element is created and appended whatever the value, so an unmatched code still
            // produces an empty documentfiletype element.
            XmlElement AnalyzeImageQualityMimeType = existingXmlData.Document.CreateElement("documentfiletype");

            // Each code is compared with the enum's underlying number cast to short and formatted
            // with the invariant culture. The comparison is therefore exact, ordinal string
            // equality, and a value with padding or a leading zero matches nothing.
            if (value == ((short)MimeType.Gif).ToString(CultureInfo.InvariantCulture))
            {
                AnalyzeImageQualityMimeType.InnerText = "GIF";
            }
            else if (value == ((short)MimeType.Jpeg).ToString(CultureInfo.InvariantCulture))
            {
                AnalyzeImageQualityMimeType.InnerText = "JPEG";
            }
            else if (value == ((short)MimeType.Png).ToString(CultureInfo.InvariantCulture))
            {
                AnalyzeImageQualityMimeType.InnerText = "PNG";
            }
            activityDataNode.AppendChild(AnalyzeImageQualityMimeType);
        }
        

        /// <summary>
        /// The Source Format Type
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="existingXmlData">The xml data</param>
        /// <param name="activityDataNode">The activity data node</param>
        private void GetSourceFormatType(string value, XmlData existingXmlData, XmlElement activityDataNode)
        {
            
            XmlElement DocumentConversionSourceFormat = existingXmlData.Document.CreateElement("sourceformat");

            // A value that matches none of the four formats leaves the element's text empty, but
            // the element is still appended below.
            if (value == ((short)ExtractionFileFormat.None).ToString(CultureInfo.InvariantCulture))
            {
                DocumentConversionSourceFormat.InnerText = "None";
            }
            else if (value == ((short)ExtractionFileFormat.image).ToString(CultureInfo.InvariantCulture))
            {
                DocumentConversionSourceFormat.InnerText = "Image";
            }
            else if (value == ((short)ExtractionFileFormat.text).ToString(CultureInfo.InvariantCulture))
            {
                DocumentConversionSourceFormat.InnerText = "Text";
            }
            else if (value == ((short)ExtractionFileFormat.inlineimage).ToString(CultureInfo.InvariantCulture))
            {
                // inlineimage is shown as the two-word label "Inline image", and the other members
                // are shown with capitalised single words.
                DocumentConversionSourceFormat.InnerText = "Inline image";
            }
            activityDataNode.AppendChild(DocumentConversionSourceFormat);
        }

        /// <summary>
        /// This method is used to create document node for the activity summary report
        /// </summary>
        /// <param name="parameterEntity">Parameter entity</param>
        /// <param name="existingXmlData">Xml Data</param>
        /// <param name="activityDataNode">Activity Data node</param>
        private void DocumentGetDocumentNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            MemberCollection getDocumentIntegrationSiteInputList = null;
            // Expects at most one parameter named integrationSiteIdentity, matched
            // case-insensitively. Its Member collection supplies the Location, and a null
            // collection skips the Location element.
            getDocumentIntegrationSiteInputList = parameterEntity.param.SingleOrDefault(param => param.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase)).Member;

            if (getDocumentIntegrationSiteInputList != null)
            {
                Member xFolderPath = getDocumentIntegrationSiteInputList.Find(delegate(Member y) { return y.Name == "Location"; });
                XmlElement integrationSiteInputFolderPath = existingXmlData.Document.CreateElement("Location");
                integrationSiteInputFolderPath.InnerText = GetVariableName(xFolderPath.Value);
                activityDataNode.AppendChild(integrationSiteInputFolderPath);
            }

            // The parameter names below are matched case-sensitively with ==, so "relativePath"
            // does not match "RelativePath". Find returns null for a missing name, so each
            // parameter must be present.
            Parameter documentIntegrationSiteNameParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "IntegrationSiteName"; });
            XmlElement documentIntegrationSiteNameXmlElement = existingXmlData.Document.CreateElement("IntegrationSiteName");
            documentIntegrationSiteNameXmlElement.InnerText = GetVariableName(documentIntegrationSiteNameParameter.Value);
            activityDataNode.AppendChild(documentIntegrationSiteNameXmlElement);

            Parameter documentPathParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "relativePath"; });
            XmlElement documentPathXmlElement = existingXmlData.Document.CreateElement("RelativePath");
            documentPathXmlElement.InnerText = GetVariableName(documentPathParameter.Value);
            activityDataNode.AppendChild(documentPathXmlElement);

            // folderTitle is reported as MainFolderTitle, and recordNumber further down is
            // reported as Id. The element names therefore differ from the parameter names in these
            // two cases.
            Parameter documentTitleParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "folderTitle"; });
            XmlElement documentTitleXmlElement = existingXmlData.Document.CreateElement("MainFolderTitle");
            documentTitleXmlElement.InnerText = GetVariableName(documentTitleParameter.Value);
            activityDataNode.AppendChild(documentTitleXmlElement);

            Parameter updateDocumentParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "documentTitle"; });
            XmlElement updateDocumentXmlElement = existingXmlData.Document.CreateElement("documentTitle");
            updateDocumentXmlElement.InnerText = GetVariableName(updateDocumentParameter.Value);
            activityDataNode.AppendChild(updateDocumentXmlElement);

            Parameter documentIdParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "recordNumber"; });
            XmlElement documentIdXmlElement = existingXmlData.Document.CreateElement("Id");
            documentIdXmlElement.InnerText = GetVariableName(documentIdParameter.Value);
            activityDataNode.AppendChild(documentIdXmlElement);

            // checkoutLocation and isCheckout pass through GetVariableName like the other values.
            // A literal flag or path is written unchanged, and a variable id is replaced by its
            // name.
            Parameter checkoutLocationParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "checkoutLocation"; });
            XmlElement checkoutLocationXmlElement = existingXmlData.Document.CreateElement("checkoutLocation");
            checkoutLocationXmlElement.InnerText = GetVariableName(checkoutLocationParameter.Value);
            activityDataNode.AppendChild(checkoutLocationXmlElement);

            Parameter checkoutFlagParameter = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "isCheckout"; });
            XmlElement checkoutFlagXmlElement = existingXmlData.Document.CreateElement("isCheckout");
            checkoutFlagXmlElement.InnerText = GetVariableName(checkoutFlagParameter.Value);
            activityDataNode.AppendChild(checkoutFlagXmlElement);

        }
        /// <summary>
        /// The method to populate the event isntance Categories of the Request Object
        /// </summary>
        /// <param name="memberCollection">Member Collection</param>
        /// <param name="sourceorTargetNode">sourceorTargetNode</param>
        /// <param name="activityDataNode">Activity Data Node</param>
        private void PopulateEventSubCategories(MemberCollection memberCollection, XmlElement sourceorTargetNode, XmlElement activityDataNode)
        {
            if (memberCollection != null)
            {
                // The counts 2 and 1 are exclusive, so the node is appended at most once. A
                // collection with zero or three or more members, or a null collection, appends
                // nothing.
                if (memberCollection.Count == 2)
                {
                    // The value is copied raw, without GetVariableName. The chosen member must
                    // have at least one sub-member, or the indexer throws.
                    sourceorTargetNode.InnerText = memberCollection[1].SubMember[0].Value;
                    activityDataNode.AppendChild(sourceorTargetNode);
                }
                if (memberCollection.Count == 1)
                {
                    sourceorTargetNode.InnerText = memberCollection[0].SubMember[0].Value;
                    activityDataNode.AppendChild(sourceorTargetNode);
                }
            }
        }
        
        /// <summary>
         /// Set Document Node values in BizTalk Xml
         /// </summary>
         /// <param name="parameterEntity">parameter entity</param>
         /// <param name="existingXmlData">Existing xml data for explain mode</param>
         /// <param name="activityDataNode">Xml element to which Document node is to be set</param>
        private void DocumentDynamicCrmNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {           
            // Expects at most one crmAction parameter; SingleOrDefault throws when two are
            // present.
            Parameter crmParameters = parameterEntity.param.SingleOrDefault(param => param.Name == "crmAction");
            Member crmAction = crmParameters.Member.FirstOrDefault(y => y.Name == "Action");
            XmlElement integrationSiteName = existingXmlData.Document.CreateElement("Action");
            // The Action value is parsed as a 16-bit integer with the invariant culture. For
            // example, "2" becomes 2. Non-numeric text throws FormatException, and a number
            // outside −32768 to 32767 throws OverflowException.
            short actionType = Int16.Parse(crmAction.Value, CultureInfo.InvariantCulture);
            // The short is cast to DynamicsAxActionType. Enums.GetEnumDescription then supplies
            // the text, and the numeric code itself is not written.
            integrationSiteName.InnerText = Enums.GetEnumDescription((DynamicsAxActionType)actionType);
            activityDataNode.AppendChild(integrationSiteName);

            // LogicalEntityName is written under the element name Entity, and InstanceId keeps its
            // own name.
            Member crmentity = crmParameters.Member.Find(delegate(Member x) { return x.Name == "LogicalEntityName"; });
            XmlElement dynamicCRMEntity = existingXmlData.Document.CreateElement("Entity");
            dynamicCRMEntity.InnerText = crmentity.Value;
            activityDataNode.AppendChild(dynamicCRMEntity);

            Member crmMetaDataParameters = crmParameters.Member.Find(delegate(Member x) { return x.Name == "InstanceId"; });
            XmlElement crminstanceid = existingXmlData.Document.CreateElement("InstanceId");
            crminstanceid.InnerText = crmMetaDataParameters.Value;
            activityDataNode.AppendChild(crminstanceid);
        }
        
        /// <summary>
         /// Set Document Node values in BizTalk Xml
         /// </summary>
         /// <param name="parameterEntity">parameter entity</param>
         /// <param name="existingXmlData">Existing xml data for explain mode</param>
         /// <param name="activityDataNode">Xml element to which Document node is to be set</param>
        private void DocumentExchangeServerNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Expects at most one getAttachmentsInput parameter. EmailUniqueId and TargetLocation
            // are copied raw, so a variable id would appear as an id rather than a name.
            Parameter getAttachmentsInputList = parameterEntity.param.SingleOrDefault(param => param.Name == "getAttachmentsInput");
            Member emailUniqueID = getAttachmentsInputList.Member.FirstOrDefault(y => y.Name == "EmailUniqueId");
            XmlElement emailIdNode = existingXmlData.Document.CreateElement("EmailUniqueId");
            emailIdNode.InnerText = emailUniqueID.Value;
            activityDataNode.AppendChild(emailIdNode);
            
            Member TargetLocation = getAttachmentsInputList.Member.Find(delegate(Member x) { return x.Name == "TargetLocation"; });
            XmlElement targetLocation = existingXmlData.Document.CreateElement("TargetLocation");
            targetLocation.InnerText = TargetLocation.Value;
            activityDataNode.AppendChild(targetLocation);

            Parameter getAttachmentOutputParam = parameterEntity.param.Find(delegate(Parameter x) { return x.Name == "getAttachmentOutput"; });
            // The output parameter is found with Find, so it is matched by exact name, and its
            // Attachments member supplies a variable id.
            Member Attachments = getAttachmentOutputParam.Member.FirstOrDefault(y => y.Name == "Attachments");
            XmlElement Attachmentoutput = existingXmlData.Document.CreateElement("Attachments");

            // This repeats GetVariableName's search order: input variables first, then output
            // variables. Unlike GetVariableName, though, it writes nothing when neither list
            // matches, instead of falling back to the raw value.
            var attachmentOutputValue = InputVariables.FirstOrDefault(a => a.Identity.Id == Attachments.Value);
            if (attachmentOutputValue != null)
            {
                Attachmentoutput.InnerText = attachmentOutputValue.Identity.Name;
            }
            else 
            {
                attachmentOutputValue = this.outputVariables.FirstOrDefault(a => a.Identity.Id == Attachments.Value);
                if (attachmentOutputValue != null)
                {
                    Attachmentoutput.InnerText = attachmentOutputValue.Identity.Name;
                }
            }
                        
            // The Attachments element is appended even when no variable matched, in which case its
            // text is empty.
            activityDataNode.AppendChild(Attachmentoutput);

        }
    }
}
