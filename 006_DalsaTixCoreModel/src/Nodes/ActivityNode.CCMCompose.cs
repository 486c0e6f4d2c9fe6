/*
 * Builds the XML description of a document-composition activity by reading named members of the
 * "activityConfiguration" and "ReturnParameter" parameters and appending one child element per
 * setting under activityDataNode. Every element is created from existingXmlData.Document, so
 * activityDataNode must belong to that same document or AppendChild throws. Elements are appended
 * in a fixed order: databackbone, trackingid, template details, DocumentConfigurations,
 * ImportSlotDocuments, storagepackage, distribution, OrganisationalMetaDatas and finally packid.
 * Most top-level members are optional and skipped when absent. Nested sub-members inside a
 * section, and DocumentsConfiguration itself, are dereferenced directly and so must be present.
 */
using System.Linq;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// This contains all the activities in Process Designer workflow.
    /// </summary>
    public partial class ActivityNode : Node, Interfaces.Repository.IRepositoryPersistable, DalsaTix.Common.Xml.IXmlConvertible
    {

        #region private methods

        /// <summary>
        /// Method to assign document generation configuration to the Xml.
        /// </summary>
        /// <param name="parameterEntity">parameter entity</param>
        /// <param name="existingXmlData">xml xdata to be updated</param>
        /// <param name="activityDataNode">activity data node to append to</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "dlotDocumentsconfigCollection", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void DocumentCCMComposeActivity(DotNet.parameters parameterEntity, DalsaTix.Common.Xml.XmlData existingXmlData, System.Xml.XmlElement activityDataNode)
        {
            // Holds the "activityConfiguration" entry. When it is missing, the whole configuration
            // section is skipped and only the return parameter below is written.
            DotNet.Parameter parameter;

            // Find matches on the exact, case-sensitive name and yields the first match, or null
            // when there is none.
            parameter = parameterEntity.param.Find(delegate(DotNet.Parameter x)
            {
                return x.Name == "activityConfiguration";
            });

            if (parameter != null)
            {
                // The DataBackboneXml value is copied as text. Setting InnerText escapes any
                // markup, so the stored XML string ends up as character data rather than as child
                // elements.
                DotNet.Member member = parameter.Member.FirstOrDefault(y => y.Name == "DataBackboneXml");
                DotNet.Member dataBackBoneMember;

                if (member != null)
                {
                    System.Xml.XmlElement dataBackBoneEntity = existingXmlData.Document.CreateElement("databackbone");
                    dataBackBoneEntity.InnerText = member.Value;
                    activityDataNode.AppendChild(dataBackBoneEntity);
                }

                // Despite its name, this variable holds the TrackingId member. The trackingid
                // element is written only when that member exists.
                dataBackBoneMember = parameter.Member.FirstOrDefault(y => y.Name == "TrackingId");
                if (dataBackBoneMember != null)
                {
                    System.Xml.XmlElement dataBackBoneEntity = existingXmlData.Document.CreateElement("trackingid");
                    dataBackBoneEntity.InnerText = dataBackBoneMember.Value;
                    activityDataNode.AppendChild(dataBackBoneEntity);
                }

                // The Template member is optional, but once it is present its TemplateType
                // sub-member must exist and hold a number, or the conversion below throws.
                DotNet.Member templateMember = parameter.Member.FirstOrDefault(y => y.Name == "Template");
                if (templateMember != null)
                {
                    DotNet.MemberCollection templateSubMember = templateMember.SubMember;
                    DotNet.Member templateTypeSubMember = templateSubMember.FirstOrDefault(z => z.Name == "TemplateType");
                    System.Xml.XmlElement templateTypeDataBackBoneEntity = existingXmlData.Document.CreateElement("templatetype");
                    // The value is parsed with the invariant culture into a short and cast to the
                    // enum. ToString gives the member name, or just the digits when no member has
                    // that value, so an undefined 9 is written as "9".
                    Enumerations.CCMTemplateType templateType = (Enumerations.CCMTemplateType)System.Convert.ToInt16(templateTypeSubMember.Value, System.Globalization.CultureInfo.InvariantCulture);

                    templateTypeDataBackBoneEntity.InnerText = templateType.ToString();
                    activityDataNode.AppendChild(templateTypeDataBackBoneEntity);

                    // Only pack templates and single document templates add a name element. Any
                    // other template type produces just the templatetype element.
                    if (templateType == Enumerations.CCMTemplateType.DocumentPackTemplate)
                    {
                        // Both the DocumentPackTemplate sub-member and its Name must exist here.
                        // FirstOrDefault returning null would make the chained .SubMember or
                        // .Value throw NullReferenceException.
                        DotNet.Member documentPackTemplateSubMember = templateSubMember.FirstOrDefault(z => z.Name == "DocumentPackTemplate")
                                                                      .SubMember.FirstOrDefault(z => z.Name == "Name");
                        System.Xml.XmlElement templatePackNameDataBackBoneEntity = existingXmlData.Document.CreateElement("packname");
                        templatePackNameDataBackBoneEntity.InnerText = documentPackTemplateSubMember.Value;
                        activityDataNode.AppendChild(templatePackNameDataBackBoneEntity);
                    }
                    else if (templateType == Enumerations.CCMTemplateType.DocumentTemplate)
                    {
                        // The single-template case reads its name from DocumentTemplate/Name and
                        // has the same requirement that both levels exist.
                        DotNet.Member documentTemplateSubMember = templateSubMember.FirstOrDefault(z => z.Name == "DocumentTemplate")
                                                                      .SubMember.FirstOrDefault(z => z.Name == "Name");
                        System.Xml.XmlElement templateNameDataBackBoneEntity = existingXmlData.Document.CreateElement("templatename");

                        templateNameDataBackBoneEntity.InnerText = documentTemplateSubMember.Value;
                        activityDataNode.AppendChild(templateNameDataBackBoneEntity);
                    }
                }

                // DocumentsConfiguration is required whenever activityConfiguration exists,
                // because its SubMember is read without a null check. The container element is
                // created up front, so zero entries still yields an empty DocumentConfigurations
                // element.
                DotNet.MemberCollection configurationMember = parameter.Member.FirstOrDefault(y => y.Name == "DocumentsConfiguration").SubMember;
                System.Xml.XmlElement documentConfigurations = existingXmlData.Document.CreateElement("DocumentConfigurations");

                foreach (DotNet.Member eachDocumentConfigurationSubMember in configurationMember)
                {
                    System.Xml.XmlElement documentConfigurationEntity = existingXmlData.Document.CreateElement("DocumentConfiguration");
                    // Each document's name is taken two levels down, from
                    // DocumentTemplateIdentity/Name. Each entry must carry both levels.
                    DotNet.Member documentNameSubMember = eachDocumentConfigurationSubMember.SubMember.FirstOrDefault(y => y.Name == "DocumentTemplateIdentity")
                                                                                               .SubMember.FirstOrDefault(z => z.Name == "Name");
                    System.Xml.XmlElement documentNameEntity = existingXmlData.Document.CreateElement("name");
                    documentNameEntity.InnerText = documentNameSubMember.Value;

                    DotNet.Member documentOutputTypeSubMember = eachDocumentConfigurationSubMember.SubMember.FirstOrDefault(y => y.Name == "DocumentOutputType");

                    System.Xml.XmlElement documentOutputTypeEntity = existingXmlData.Document.CreateElement("outputtype");
                    // The numeric DocumentOutputType is mapped to a fixed display label. A value
                    // that matches none of the five branches leaves outputtype empty, but the
                    // element is still appended.
                    Enumerations.CCMDocumentOutputType documentOutputType = (Enumerations.CCMDocumentOutputType)System.Convert.ToInt16(documentOutputTypeSubMember.Value, System.Globalization.CultureInfo.InvariantCulture);

                    if (documentOutputType == Enumerations.CCMDocumentOutputType.Word)
                    {
                        documentOutputTypeEntity.InnerText = "Word";
                    }
                    else if (documentOutputType == Enumerations.CCMDocumentOutputType.StandardPdf)
                    {
                        documentOutputTypeEntity.InnerText = "PDF";
                    }
                    else if (documentOutputType == Enumerations.CCMDocumentOutputType.StandardPdfSecured)
                    {
                        documentOutputTypeEntity.InnerText = "Secure PDF";
                    }
                    else if (documentOutputType == Enumerations.CCMDocumentOutputType.Pdfa)
                    {
                        documentOutputTypeEntity.InnerText = "PDF-A";
                    }
                    else if (documentOutputType == Enumerations.CCMDocumentOutputType.PdfaSecured)
                    {
                        documentOutputTypeEntity.InnerText = "Secure PDF-A";
                    }

                    // Within each DocumentConfiguration, name always comes before outputtype.
                    documentConfigurationEntity.AppendChild(documentNameEntity);
                    documentConfigurationEntity.AppendChild(documentOutputTypeEntity);
                    documentConfigurations.AppendChild(documentConfigurationEntity);
                }

                activityDataNode.AppendChild(documentConfigurations);

                    // Import slots are optional. When they are present, each slot becomes an
                    // ImportSlotDocument whose children are name, mappeddocument and filetype, in
                    // that order.
                    DotNet.Member importSlotDocumentsConfigCollection = parameter.Member.FirstOrDefault(y => y.Name == "ImportSlotDocuments");
                    if (importSlotDocumentsConfigCollection != null)
                    {
                        DotNet.MemberCollection memberCollection = importSlotDocumentsConfigCollection.SubMember;
                        System.Xml.XmlElement importSlotDocuments = existingXmlData.Document.CreateElement("ImportSlotDocuments");

                        foreach (DotNet.Member eachDocumentConfigurationSubMember in memberCollection)
                        {
                            System.Xml.XmlElement importSlotDocument = existingXmlData.Document.CreateElement("ImportSlotDocument");
                            // SlotName, MappedDocument and FileType are each read without null
                            // checks, so every slot must define all three.
                            DotNet.Member slotNameSubMember = eachDocumentConfigurationSubMember.SubMember.FirstOrDefault(y => y.Name == "SlotName");
                            System.Xml.XmlElement slotName = existingXmlData.Document.CreateElement("name");
                            slotName.InnerText = slotNameSubMember.Value;

                            DotNet.Member mappedDocumentConfigurationSubMember = eachDocumentConfigurationSubMember.SubMember.FirstOrDefault(y => y.Name == "MappedDocument");
                            System.Xml.XmlElement mappedDocumentConfiguration = existingXmlData.Document.CreateElement("mappeddocument");
                            mappedDocumentConfiguration.InnerText = mappedDocumentConfigurationSubMember.Value;

                            DotNet.Member mappedFileTypedSubMember = eachDocumentConfigurationSubMember.SubMember.FirstOrDefault(y => y.Name == "FileType");

                        // FileType must be numeric text within the Int16 range. Int16.Parse throws
                        // FormatException for empty or non-numeric text and OverflowException
                        // outside -32768 to 32767.
                        short fileType = System.Int16.Parse(mappedFileTypedSubMember.Value, System.Globalization.CultureInfo.InvariantCulture);

                         // Invalid file type is shown if the file type is empty or NONE
                        System.Xml.XmlElement mappedFileType = existingXmlData.Document.CreateElement("filetype");
                        // The enum description is compared to "None" ignoring case. When it
                        // matches, filetype is appended with no text, giving an empty element
                        // rather than a missing one.
                        if (!string.Equals(Enumerations.Enums.GetEnumDescription((Enumerations.DocumentFileType)fileType), "None", System.StringComparison.OrdinalIgnoreCase))
                        {
                            mappedFileType.InnerText = Enumerations.Enums.GetEnumDescription((Enumerations.DocumentFileType)fileType);
                        }

                            importSlotDocument.AppendChild(slotName);
                            importSlotDocument.AppendChild(mappedDocumentConfiguration);
                            importSlotDocument.AppendChild(mappedFileType);

                            importSlotDocuments.AppendChild(importSlotDocument);
                        }

                        // The ImportSlotDocuments container is appended even when the collection
                        // is empty.
                        activityDataNode.AppendChild(importSlotDocuments);
                    }

                    // For StorePackage, only the text "True" in any letter case becomes "Yes".
                    // Every other value, including empty text, becomes "No".
                    DotNet.Member storagePackage = parameter.Member.FirstOrDefault(y => y.Name == "StorePackage");
                    if (storagePackage != null)
                    {
                        System.Xml.XmlElement storagePackageEntity = existingXmlData.Document.CreateElement("storagepackage");
                        if (string.Equals(storagePackage.Value, "True", System.StringComparison.OrdinalIgnoreCase))
                        {
                            storagePackageEntity.InnerText = "Yes";
                        }
                        else
                        {
                            storagePackageEntity.InnerText = "No";
                        }

                        activityDataNode.AppendChild(storagePackageEntity);
                    }

                    // One DistributionType value drives two elements. For example, "0" gives
                    // distribution "No", while "2" gives "Yes" and, in distributionType, the enum
                    // name for 2.
                    DotNet.Member distributionTypeMember = parameter.Member.FirstOrDefault(y => y.Name == "DistributionType");
                    if (distributionTypeMember != null)
                    {
                        System.Xml.XmlElement distributionEntity = existingXmlData.Document.CreateElement("distribution");
                        // The check is a plain string comparison, so " 0" or "00" counts as "Yes"
                        // here even though both parse to zero below.
                        if (string.Equals(distributionTypeMember.Value, "0", System.StringComparison.OrdinalIgnoreCase))
                        {
                            distributionEntity.InnerText = "No";
                        }
                        else
                        {
                            distributionEntity.InnerText = "Yes";
                        }

                        activityDataNode.AppendChild(distributionEntity);

                       
                        System.Xml.XmlElement distributionTypeEntity = existingXmlData.Document.CreateElement("distributionType");
                        // A non-numeric value throws at this conversion, after the distribution
                        // element has already been appended to activityDataNode.
                        Enumerations.CCMDistributionType distributionType = (Enumerations.CCMDistributionType)System.Convert.ToInt16(distributionTypeMember.Value, System.Globalization.CultureInfo.InvariantCulture);

                        distributionTypeEntity.InnerText = distributionType.ToString();

                        activityDataNode.AppendChild(distributionTypeEntity);
                    }

                    // Organisational metadata is optional. Each entry maps its Name sub-member to
                    // a key element and its MetaDataValue sub-member to a value element, and both
                    // sub-members are required.
                    DotNet.Member metaDataMember = parameter.Member.FirstOrDefault(y => y.Name == "OrganisationalMetaData");
                    if (metaDataMember != null)
                    {
                        DotNet.MemberCollection metaDataCollection = metaDataMember.SubMember;
                        System.Xml.XmlElement metaDataConfigurations = existingXmlData.Document.CreateElement("OrganisationalMetaDatas");

                        foreach (DotNet.Member metaDataSubMemeber in metaDataCollection)
                        {
                            System.Xml.XmlElement metaDataEntity = existingXmlData.Document.CreateElement("OrganisationalMetaData");
                            DotNet.Member metaDataNameSubMember = metaDataSubMemeber.SubMember.FirstOrDefault(y => y.Name == "Name");
                            System.Xml.XmlElement metaDataNameEntity = existingXmlData.Document.CreateElement("key");
                            metaDataNameEntity.InnerText = metaDataNameSubMember.Value;

                            DotNet.Member metaDataValueSubMember = metaDataSubMemeber.SubMember.FirstOrDefault(y => y.Name == "MetaDataValue");
                            System.Xml.XmlElement metaDataValueEntity = existingXmlData.Document.CreateElement("value");
                            metaDataValueEntity.InnerText = metaDataValueSubMember.Value;
                            
                            metaDataEntity.AppendChild(metaDataNameEntity);
                            metaDataEntity.AppendChild(metaDataValueEntity);
                            metaDataConfigurations.AppendChild(metaDataEntity);
                        }

                        activityDataNode.AppendChild(metaDataConfigurations);
                    }
            }

            // The return parameter is looked up independently of activityConfiguration, so packid
            // can be written even when no configuration was found.
            DotNet.Parameter returnParameter = parameterEntity.param.Find(delegate(DotNet.Parameter x)
            {
                return x.Name == "ReturnParameter";
            });

            if (returnParameter != null)
            {
                DotNet.Member packMember = returnParameter.Member.FirstOrDefault(y => y.Name == "PackageId");
                // The packid element is appended whenever ReturnParameter exists. It stays empty
                // when there is no PackageId member, so readers can expect the element to be
                // present.
                System.Xml.XmlElement packIDEntity = existingXmlData.Document.CreateElement("packid");

                if (packMember != null)
                {
                    packIDEntity.InnerText = packMember.Value;
                }

                activityDataNode.AppendChild(packIDEntity);
            }
        }
        #endregion
    }
}
