/*
 * Turns the stored parameters of two kinds of activity, an Azure Blob Storage export and a folder
 * creation, into child XML elements under activityDataNode. Each method looks up members by name
 * inside one named parameter of parameterEntity, creates an element on existingXmlData.Document,
 * sets its text and appends it, so the order of the steps fixes the order of the child elements.
 * Numeric codes are parsed with the invariant culture and written as enum descriptions. Blob
 * metadata and index-tag values that match a variable id are written as that variable's name.
 */
#define CODE_ANALYSIS
namespace DalsaTix.Core.Model.Nodes
{
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration 
        .Garrotix;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Variables;
    using DotNet;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Common;

    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Writes the child elements in this order: one input-source element, ContainerName,
        /// BlobName and ActionIfBlobExists, then the optional ExportType, FieldDataFormat and the
        /// two key/value lists, and finally BlobUrl. A parameter named azureStorageExportSettings
        /// must exist exactly once, because SingleOrDefault throws on duplicates and a missing one
        /// leaves param null for the lookups that follow.
        /// </summary>
        private void DocumentAzureBlobStorageExportNode(parameters parameterEntity,
        XmlData existingXmlData,
        XmlElement activityDataNode)
        {
            Parameter param = parameterEntity.param.SingleOrDefault(p => p.Name == "azureStorageExportSettings");
            // The input source is chosen by precedence: FolderId first, then DocumentId, then
            // InputSource. At most one of them is written, and when none is present no source
            // element is written at all.
            Member prmUploadToInputSourceId = param.Member.Find(x => x.Name == "FolderId");
            if (prmUploadToInputSourceId!=null)
            {
                CreateElementForInpuSource(existingXmlData, activityDataNode, prmUploadToInputSourceId, "FolderId");
            }
            else
            {
                Member prmDocumentId = param.Member.Find(x => x.Name == "DocumentId");
                if (prmDocumentId != null)
                {
                    CreateElementForInpuSource(existingXmlData, activityDataNode, prmDocumentId, "DocumentId");
                    // A DocumentId source requires a MimeType member, since its Value is read
                    // without a null check.
                    Member prmMimeType = param.Member.Find(x => x.Name == "MimeType");
                    var mimeTypeElem = existingXmlData.Document.CreateElement("MimeType");
                    // The MimeType element is appended even when the value is blank, and then it
                    // has no text. "none" in any letter case becomes "Default", and any other
                    // value is uppercased, so "pdf" is written as "PDF".
                    if (!string.IsNullOrWhiteSpace(prmMimeType.Value))
                    {
                        if (prmMimeType.Value.ToUpperInvariant() == "None".ToUpperInvariant())
                            mimeTypeElem.InnerText = "Default";
                        else
                            mimeTypeElem.InnerText = prmMimeType.Value.ToUpperInvariant();
                    }
                    activityDataNode.AppendChild(mimeTypeElem);
                }
                else
                {
                    Member prmUploadToInputSourceName = param.Member.Find(x => x.Name == "InputSource");
                    if (prmUploadToInputSourceName!=null)
                    {
                        CreateElementForInpuSource(existingXmlData, activityDataNode, prmUploadToInputSourceName, "InputSource");
                    }
                }
            }
            // ContainerName and BlobName are required members, and their values are copied without
            // translation.
            Member prmContainerName = param.Member.Find(x => x.Name == "ContainerName");
            var containerElem = existingXmlData.Document.CreateElement("ContainerName");
            containerElem.InnerText = prmContainerName.Value;
            activityDataNode.AppendChild(containerElem);


            Member prmBlobName = param.Member.Find(x => x.Name == "BlobName");
            var blobNameElem = existingXmlData.Document.CreateElement("BlobName");
            blobNameElem.InnerText = prmBlobName.Value;
            activityDataNode.AppendChild(blobNameElem);

            Member prmActionIfBlobExists = param.Member.Find(x => x.Name == "ActionIfBlobExists");
            var actionIfBlobExistsElemnt = existingXmlData.Document.CreateElement("ActionIfBlobExists");
            // The stored value is a numeric code, not a name. For example "1" is parsed to 1, cast
            // to ActionIfBlobExists, and written as that enum member's description. A non-numeric
            // or out-of-range string makes short.Parse throw.
            var actionIfBlobExists = short.Parse(prmActionIfBlobExists.Value,
                CultureInfo.InvariantCulture);
            actionIfBlobExistsElemnt.InnerText = Enums.GetEnumDescription((ActionIfBlobExists)actionIfBlobExists);
            activityDataNode.AppendChild(actionIfBlobExistsElemnt);

            Member prmExportType = param.Member.Find(x => x.Name == "ExportType");

            // ExportType is optional. Its description is written, and only the CaptureFields
            // export type also needs and writes a BlobNameType member.
            if (prmExportType!=null)
            {
                var exportType = existingXmlData.Document.CreateElement("ExportType");
                short exportTypeId = short.Parse(prmExportType.Value, CultureInfo.InvariantCulture);
                exportType.InnerText = EnumDescriptor.GetDescription((AzureStorageExportType)exportTypeId);
                activityDataNode.AppendChild(exportType);

                if (exportTypeId == (short)AzureStorageExportType.CaptureFields)
                {
                    Member prmBlobNameType = param.Member.Find(x => x.Name == "BlobNameType");
                    var blobNameType = existingXmlData.Document.CreateElement("BlobNameType");
                    short blobNameTypeId = short.Parse(prmBlobNameType.Value, CultureInfo.InvariantCulture);
                    blobNameType.InnerText = EnumDescriptor.GetDescription((AzureStorageBlobNameType)blobNameTypeId);
                    activityDataNode.AppendChild(blobNameType);
                }
            }

            Member prmFieldDataFormat = param.Member.Find(x => x.Name == "FieldDataFormat");

            if (prmFieldDataFormat != null)
            {
                var fieldDataFormatElement = existingXmlData.Document.CreateElement("FieldDataFormat");
                // The FieldDataFormat element gets the enum description only for the None code.
                // Any other code writes the literal text "JSON".
                short fieldDataFormatId = short.Parse(prmFieldDataFormat.Value, CultureInfo.InvariantCulture);

                if(fieldDataFormatId == (short)ExportCaptureFieldDataFormat.None)
                    fieldDataFormatElement.InnerText = Enums.GetEnumDescription((ExportCaptureFieldDataFormat)fieldDataFormatId);
                else
                    fieldDataFormatElement.InnerText = "JSON";

                activityDataNode.AppendChild(fieldDataFormatElement);

                // A FileFormat element is added only when a field data format is set. Json maps to
                // the Json file format and Xml maps to the Xml file format. Any other code keeps
                // the Json starting value.
                if (fieldDataFormatId != (short)ExportCaptureFieldDataFormat.None)
                {
                    var fileFormat = existingXmlData.Document.CreateElement("FileFormat");

                    short fileFormatId = (short)ExportAzureFieldDataFileFormat.Json;

                    if(fieldDataFormatId == (short)ExportCaptureFieldDataFormat.Json)
                        fileFormatId = (short)ExportAzureFieldDataFileFormat.Json;
                    else if(fieldDataFormatId == (short)ExportCaptureFieldDataFormat.Xml)
                        fileFormatId = (short)ExportAzureFieldDataFileFormat.Xml;

                    fileFormat.InnerText = EnumDescriptor.GetDescription((ExportAzureFieldDataFileFormat)fileFormatId);

                    activityDataNode.AppendChild(fileFormat);
                }
            }

                // Each metadata entry must have at least two sub-members: index 0 is the key and
                // index 1 the value. The list element is appended only when SubMember is not null.
                // A present but empty collection still yields an empty BlobMetaDataList element.
                Member blobMDataList = param.Member.Find(x => x.Name == "BlobMetaDataList");
            if (blobMDataList != null)
            {
                var blobMDList = blobMDataList.SubMember;
                var blobMetaDataLst = existingXmlData.Document.CreateElement("BlobMetaDataList");

                if (blobMDList != null)
                {
                    foreach (var item in blobMDList)
                    {
                        var blobMetaDataItem = existingXmlData.Document.CreateElement("BlobMetaData");
                        var key = existingXmlData.Document.CreateElement("Key");
                        var value = existingXmlData.Document.CreateElement("Value");

                        key.InnerText = item.SubMember[0].Value;
                        value.InnerText = item.SubMember[1].Value;

                        // The value is resolved by matching it against variable ids, input
                        // variables first and then outputVariables. The first match's
                        // Identity.Name replaces the raw text. With no match the stored value is
                        // kept, so a literal such as "invoice" passes through unchanged.
                        Variable variable = InputVariables.FirstOrDefault(a => a.Identity.Id == item.SubMember[1].Value);
                        if (variable != null)
                        {
                            value.InnerText = variable.Identity.Name;
                        }
                        else
                        {
                            variable = outputVariables.FirstOrDefault(a => a.Identity.Id == item.SubMember[1].Value);
                            if (variable != null)
                            {
                                value.InnerText = variable.Identity.Name;
                            }
                            else
                            {
                                value.InnerText = item.SubMember[1].Value;
                            }

                        }

                        blobMetaDataItem.AppendChild(key);
                        blobMetaDataItem.AppendChild(value);
                        blobMetaDataLst.AppendChild(blobMetaDataItem);
                    }

                    activityDataNode.AppendChild(blobMetaDataLst);
                }
            }

            // Index tags follow the same layout and the same variable-name resolution as the
            // metadata list, but are written as BlobIndexTagList/BlobIndexTag.
            Member blobIdxTagList = param.Member.Find(x => x.Name == "BlobIndexTagList");
            if (blobIdxTagList != null)
            {
                var indxTagList = blobIdxTagList.SubMember;
                var blobIndxTagList = existingXmlData.Document.CreateElement("BlobIndexTagList");

                if (indxTagList != null)
                {
                    foreach (var item in indxTagList)
                    {
                        var blobIndxTagItem = existingXmlData.Document.CreateElement("BlobIndexTag");
                        var key = existingXmlData.Document.CreateElement("Key");
                        var value = existingXmlData.Document.CreateElement("Value");

                        key.InnerText = item.SubMember[0].Value;
                        value.InnerText = item.SubMember[1].Value;

                        Variable variable = InputVariables.FirstOrDefault(a => a.Identity.Id == item.SubMember[1].Value);
                        if (variable != null)
                        {
                            value.InnerText = variable.Identity.Name;
                        }
                        else
                        {
                            variable = outputVariables.FirstOrDefault(a => a.Identity.Id == item.SubMember[1].Value);
                            if (variable != null)
                            {
                                value.InnerText = variable.Identity.Name;
                            }
                            else
                            {
                                value.InnerText = item.SubMember[1].Value;
                            }

                        }

                        blobIndxTagItem.AppendChild(key);
                        blobIndxTagItem.AppendChild(value);
                        blobIndxTagList.AppendChild(blobIndxTagItem);
                    }

                    activityDataNode.AppendChild(blobIndxTagList);
                }
            }

            // The return value is looked up with Find on the parameter list, not inside the
            // settings parameter. It must exist, and its value is written to BlobUrl as stored,
            // without GetVariableName.
            Parameter prmreturnstatement = parameterEntity.param.Find(x => x.Name == "Return Value");
            var blobUrlElem = existingXmlData.Document.CreateElement("BlobUrl");
            blobUrlElem.InnerText = prmreturnstatement.Value;
            activityDataNode.AppendChild(blobUrlElem);
        }
        /// <summary>
        /// Shared by the three input-source branches. The element name is the same string the
        /// caller searched for, so FolderId, DocumentId and InputSource each keep their own tag.
        /// The member's Value is copied verbatim.
        /// </summary>
        private void CreateElementForInpuSource(XmlData existingXmlData,
        XmlElement activityDataNode, Member inputSource, string inputSourceId)
        {
            var inputSourceElem = existingXmlData.Document.CreateElement(inputSourceId);
            inputSourceElem.InnerText = inputSource.Value;
            activityDataNode.AppendChild(inputSourceElem);
        }

        /// <summary>
        /// Writes the folder settings from the parameter named folderInput in this order: an
        /// optional Location, five fixed fields, the record-type output, FolderURI, and then the
        /// document-field metadata. Unlike the blob export, every copied value here goes through
        /// GetVariableName before being written.
        /// </summary>
        private void DocumentCreateFolderNode(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            MemberCollection folderInputMember = null;
            Member bmoFieldProfile = null;
            Parameter prmFolderInput = parameterEntity.param.SingleOrDefault(param => param.Name == "folderInput");
            // Only this member name is compared ignoring case. It must exist, because its
            // SubMember is read directly. When that collection is null, the Location element is
            // skipped and the method continues with the remaining fields.
            folderInputMember = prmFolderInput.Member.SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase)).SubMember;
            if (folderInputMember != null)
            {
                // Location must be present inside integrationSiteIdentity whenever that collection
                // exists, since its Value is read without a check.
                bmoFieldProfile = folderInputMember.Find(y => y.Name == "Location");
                var xmlPrmIntegrationSiteName = existingXmlData.Document.CreateElement("Location");
                xmlPrmIntegrationSiteName.InnerText = GetVariableName(bmoFieldProfile.Value);
                activityDataNode.AppendChild(xmlPrmIntegrationSiteName);
            }
            // IntegrationSiteName, RelativePath, MainFolderTitle, FolderTitle and
            // IgnoreMetadataUpdateFailures are each required members of folderInput. A missing one
            // leaves null and stops the method at the Value access.
            Member prmIntegrationSiteName = prmFolderInput.Member.Find(x => x.Name == "IntegrationSiteName");
            var xmlIntegrationSiteName = existingXmlData.Document.CreateElement("IntegrationSiteName");
            xmlIntegrationSiteName.InnerText = GetVariableName(prmIntegrationSiteName.Value);
            activityDataNode.AppendChild(xmlIntegrationSiteName);

            Member prmRelativePath = prmFolderInput.Member.Find(x => x.Name == "RelativePath");
            var xmlRelativePath = existingXmlData.Document.CreateElement("RelativePath");
            xmlRelativePath.InnerText = GetVariableName(prmRelativePath.Value);
            activityDataNode.AppendChild(xmlRelativePath);

            Member prmMainFolderTitle = prmFolderInput.Member.Find(x => x.Name == "MainFolderTitle");
            var xmlMainFolderTitle = existingXmlData.Document.CreateElement("MainFolderTitle");
            xmlMainFolderTitle.InnerText = GetVariableName(prmMainFolderTitle.Value);
            activityDataNode.AppendChild(xmlMainFolderTitle);


            Member prmFolderTitle = prmFolderInput.Member.Find(x => x.Name == "FolderTitle");
            var xmlFolderTitle = existingXmlData.Document.CreateElement("FolderTitle");
            xmlFolderTitle.InnerText = GetVariableName(prmFolderTitle.Value);
            activityDataNode.AppendChild(xmlFolderTitle);


            Member prmIgnoreMetadataUpdateFailures = prmFolderInput.Member.Find(x => x.Name == "IgnoreMetadataUpdateFailures");
            var ignoreMetadataUpdateFailures = existingXmlData.Document.CreateElement("IgnoreMetadataUpdateFailures");
            ignoreMetadataUpdateFailures.InnerText = GetVariableName(prmIgnoreMetadataUpdateFailures.Value);
            activityDataNode.AppendChild(ignoreMetadataUpdateFailures);

            Member prmRecordType = prmFolderInput.Member.Find(x => x.Name == "RecordType");
            // GetRecordType receives the same document and node. Anything it adds therefore lands
            // after IgnoreMetadataUpdateFailures and before FolderURI.
            this.GetRecordType(prmRecordType.Value, existingXmlData, activityDataNode);

            Parameter prmreturnstatement = null;
            // Here SingleOrDefault is used, so two parameters named "Return Value" throw, whereas
            // the blob export takes the first match.
            prmreturnstatement = parameterEntity.param.SingleOrDefault(param => param.Name == "Return Value");
            var folderURI = existingXmlData.Document.CreateElement("FolderURI");
            folderURI.InnerText = GetVariableName(prmreturnstatement.Value);
            activityDataNode.AppendChild(folderURI);

            // The DocumentFields member is handed over as found. Whatever
            // GetMetaDataConfigurationDetails appends comes last, after FolderURI.
            Member prmDocFields = prmFolderInput.Member.Find(x => x.Name == "DocumentFields");
            this.GetMetaDataConfigurationDetails(prmDocFields, existingXmlData, activityDataNode);
        }
    }
}
