/*
 * Turns an activity's parameter list into child elements of its XML data node, with one private
 * method each for a pack activity, a distribute activity and a complex variable update. Each
 * method finds named entries in parameterEntity.param, walks their Member and SubMember trees by
 * Name, and builds elements through existingXmlData.Document so they belong to the same
 * XmlDocument that owns activityDataNode. Numeric codes stored as strings become enum member
 * names, and column indexes become one-based "Column" labels. The methods share no state, and
 * elements appear under activityDataNode in the order each method appends them.
 */
using System;
using System.Linq;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Globalization;

using CaptureActivities = DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Common;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Model.Nodes
{
    public partial class ActivityNode : Node, DalsaTix.Core.Model.Interfaces.Repository.IRepositoryPersistable, DalsaTix.Common.Xml.IXmlConvertible
    {
        #region XmlConvertible Members

        #region Xml Serialization

        #region ToXmlActivityData

        /// <summary>
        /// Writes the pack activity's settings: the server name, then the package id, project,
        /// template type and template name, and last a DocumentPackages block with one entry per
        /// configured document.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void DocumentCCMPackActivity(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // A missing serverIdentity parameter leaves out the ccminstance element entirely.
            var serverIdentityParameter = parameterEntity.param.Find(x => x.Name == "serverIdentity");
            if (serverIdentityParameter != null)
            {
                // When the Name member is absent, the element is still appended with empty text,
                // so ccminstance is present whenever serverIdentity is.
                XmlElement xmlMachineElt = existingXmlData.Document.CreateElement("ccminstance");                
                Member serverIdentityMemberName = serverIdentityParameter.Member.FirstOrDefault(y => y.Name == "Name");
                if (serverIdentityMemberName != null)
                {
                    xmlMachineElt.InnerText =  serverIdentityMemberName.Value;
                }                
                activityDataNode.AppendChild(xmlMachineElt);
            }

            // Everything from packid to DocumentPackages depends on this parameter; without it
            // only ccminstance can be written.
            var packConfigParameter = parameterEntity.param.Find(x => x.Name == "packActivityConfiguration");
            if (packConfigParameter != null)
            {
                // This member has no null check, so the pack configuration is expected to always
                // carry a PackageId.
                var packIdMemberName = packConfigParameter.Member.FirstOrDefault(y => y.Name == "PackageId");
                XmlElement xmlPackIdElt = existingXmlData.Document.CreateElement("packid");
                xmlPackIdElt.InnerText =  packIdMemberName.Value;                
                activityDataNode.AppendChild(xmlPackIdElt);

                // Project is optional, but when present its Name sub-member is read without a
                // check.
                var projectMember = packConfigParameter.Member.FirstOrDefault(y => y.Name == "Project");
                if (projectMember != null)
                {
                    var projectNameMember = projectMember.SubMember.FirstOrDefault(z => z.Name == "Name");
                    XmlElement xmlProjectElt = existingXmlData.Document.CreateElement("project");
                    xmlProjectElt.InnerText =  projectNameMember.Value;
                    activityDataNode.AppendChild(xmlProjectElt);
                }

                // Template is optional; when present it decides which name element follows
                // templatetype.
                var templateMember = packConfigParameter.Member.FirstOrDefault(y => y.Name == "Template");
                if (templateMember != null)
                {
                    var templateType = templateMember.SubMember.FirstOrDefault(z => z.Name == "TemplateType");                                        
                    XmlElement xmlTemplateTypeElt = existingXmlData.Document.CreateElement("templatetype");

                    // The stored code is parsed as a 16-bit integer under the invariant culture
                    // and cast to the enum, so ToString gives the member name; a code with no
                    // matching member would print as the bare number.
                    CCMTemplateType enumTemplateType = (CCMTemplateType)Convert.ToInt16(templateType.Value, CultureInfo.InvariantCulture);                    
                    xmlTemplateTypeElt.InnerText = enumTemplateType.ToString();
                    activityDataNode.AppendChild(xmlTemplateTypeElt);

                    // Only these two enum values add a name element; any other template type
                    // writes templatetype alone.
                    if (enumTemplateType == CCMTemplateType.DocumentPackTemplate)
                    {
                        // The template name sits two levels down, under DocumentPackTemplate and
                        // then Name, and both lookups are chained without checks.
                        var packTemplate = templateMember.SubMember.FirstOrDefault(z => z.Name == "DocumentPackTemplate").SubMember.FirstOrDefault(z => z.Name == "Name");
                        XmlElement xmlPackNameElt = existingXmlData.Document.CreateElement("packname");                                                
                        xmlPackNameElt.InnerText =  packTemplate.Value;
                        activityDataNode.AppendChild(xmlPackNameElt);
                    }
                    else if (enumTemplateType == CCMTemplateType.DocumentTemplate)
                    {

                        // Same two-level lookup as the pack template, but under DocumentTemplate,
                        // and the result goes into templatename instead of packname.
                        var documentTemplate = templateMember.SubMember.FirstOrDefault(z => z.Name == "DocumentTemplate").SubMember.FirstOrDefault(z => z.Name == "Name");
                        XmlElement xmlTemplateNameElt = existingXmlData.Document.CreateElement("templatename");                        
                        xmlTemplateNameElt.InnerText = documentTemplate.Value;
                        activityDataNode.AppendChild(xmlTemplateNameElt);
                    }
                }

                // DocumentsConfiguration is read without a check, so the pack configuration must
                // carry it whenever packActivityConfiguration exists.
                var documentConfigurationMember = packConfigParameter.Member.FirstOrDefault(y => y.Name == "DocumentsConfiguration");
                var documentMemberCollection = documentConfigurationMember.SubMember;
                // The container is created and appended even when the collection is empty, giving
                // an empty DocumentPackages element.
                var xmlDocumentPackagesElement = existingXmlData.Document.CreateElement("DocumentPackages");
                // Each sub-member is one document entry and must provide DocumentTemplate/Name,
                // TargetProcess/Name and FolderId.
                foreach (Member item in documentMemberCollection)
                {
                    XmlElement xmlDocumentPackageElt = existingXmlData.Document.CreateElement("DocumentPackage");                    
                    var templateName = item.SubMember.FirstOrDefault(z => z.Name == "DocumentTemplate").SubMember.FirstOrDefault(z => z.Name == "Name");
                    XmlElement xmlTemplateNameElt = existingXmlData.Document.CreateElement("TemplateName");
                    xmlTemplateNameElt.InnerText = templateName.Value;
                    

                    var targetProcess = item.SubMember.FirstOrDefault(z => z.Name == "TargetProcess").SubMember.FirstOrDefault(z => z.Name == "Name");
                    XmlElement xmlTargetProcessElt = existingXmlData.Document.CreateElement("Process");                    
                    xmlTargetProcessElt.InnerText = targetProcess.Value;

                    var folderId = item.SubMember.FirstOrDefault(z => z.Name == "FolderId");
                    XmlElement xmlFolderIdElt = existingXmlData.Document.CreateElement("FolderId");                    
                    xmlFolderIdElt.InnerText = folderId.Value;

                    // Children are attached in a fixed order, TemplateName, Process, FolderId, and
                    // the entry joins the container only after all three are built.
                    xmlDocumentPackageElt.AppendChild(xmlTemplateNameElt);
                    xmlDocumentPackageElt.AppendChild(xmlTargetProcessElt);
                    xmlDocumentPackageElt.AppendChild(xmlFolderIdElt);
                    xmlDocumentPackagesElement.AppendChild(xmlDocumentPackageElt);
                }
                // DocumentPackages is appended last, after every single-valued element written
                // above.
                activityDataNode.AppendChild(xmlDocumentPackagesElement);
            }
        }

        /// <summary>
        /// Writes the distribute activity's settings: the server name, then two elements derived
        /// from the same DistributionType code.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void DocumentCCMDistributeActivity(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Same server-name handling as the pack activity: ccminstance is written whenever
            // serverIdentity exists, empty if it has no Name member.
            var serverIdentityParameter = parameterEntity.param.Find(x => x.Name == "serverIdentity");
            if (serverIdentityParameter != null)
            {
                XmlElement xmlMachineElt = existingXmlData.Document.CreateElement("ccminstance");                
                Member serverIdentityMemberName = serverIdentityParameter.Member.FirstOrDefault(y => y.Name == "Name");
                if (serverIdentityMemberName != null)
                {
                    xmlMachineElt.InnerText = serverIdentityMemberName.Value;
                }                
                activityDataNode.AppendChild(xmlMachineElt);
            }

            var distributeConfigParameter = parameterEntity.param.Find(x => x.Name == "distributeActivityConfiguration");
            if (distributeConfigParameter != null)
            {
                var distributionTypeMember = distributeConfigParameter.Member.FirstOrDefault(y => y.Name == "DistributionType");
                // Without a DistributionType member neither distribution element is written.
                if (distributionTypeMember != null)
                {
                    XmlElement xmlWaitForCompletionElt = existingXmlData.Document.CreateElement("distribution");                    
                    // Only the exact code "0" yields "No"; any other value, such as "1" or "2",
                    // yields "Yes". Ignoring case has no effect on a digit.
                    if (String.Equals(distributionTypeMember.Value, "0", StringComparison.OrdinalIgnoreCase))
                        xmlWaitForCompletionElt.InnerText = "No";
                    else
                        xmlWaitForCompletionElt.InnerText = "Yes";
                    activityDataNode.AppendChild(xmlWaitForCompletionElt);

                    XmlElement xmlDistributionTypeElt = existingXmlData.Document.CreateElement("distributionType");
                    // The same code is also parsed as a 16-bit integer and cast to the enum, so
                    // "0" gives the name of the member with value 0.
                    CCMDistributionType enumDistributionType = (CCMDistributionType)Convert.ToInt16(distributionTypeMember.Value, CultureInfo.InvariantCulture);                    
                    xmlDistributionTypeElt.InnerText = enumDistributionType.ToString();
                    activityDataNode.AppendChild(xmlDistributionTypeElt);
                }
            }
        }

        /// <summary>
        /// Writes a complex variable action: the action type, variable id, optional row index,
        /// column values, search criteria and output fields, all read from
        /// updateComplexVariableAction except the output, which is found by data type.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void DocumentComplexVariableActivity(parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            // Nothing is written unless this parameter is present; the output block further down
            // sits inside this check as well.
            var updateComplexVarParameter = parameterEntity.param.Find(x => x.Name == "updateComplexVariableAction");
            if (updateComplexVarParameter != null)
            {
                XmlElement xmlComplexVariableActionTypeElt = existingXmlData.Document.CreateElement("complexVariableActionType");

                var actionTypeMember = updateComplexVarParameter.Member.FirstOrDefault(y => y.Name == "Action");
                // When the Action member is absent, the action type falls back to the GetRows
                // name.
                if (actionTypeMember != null)
                {
                    // The code is parsed as a 16-bit integer and cast to the enum, so the element
                    // holds the member name, or the number if no member matches.
                    UpdateComplexVariableActionType enumActionType = (UpdateComplexVariableActionType)Convert.ToInt16(actionTypeMember.Value, CultureInfo.InvariantCulture);                    
                    xmlComplexVariableActionTypeElt.InnerText =  enumActionType.ToString();
                }
                else
                {
                    xmlComplexVariableActionTypeElt.InnerText = UpdateComplexVariableActionType.GetRows.ToString();
                }
                activityDataNode.AppendChild(xmlComplexVariableActionTypeElt);

                // VariableId is read without a check, so the action must always carry it.
                var varIdMember = updateComplexVarParameter.Member.FirstOrDefault(y => y.Name == "VariableId");
                XmlElement xmlComplexVariableElt = existingXmlData.Document.CreateElement("variableId");
                
                xmlComplexVariableElt.InnerText = varIdMember.Value;
                activityDataNode.AppendChild(xmlComplexVariableElt);

                var rowMember = updateComplexVarParameter.Member.FirstOrDefault(y => y.Name == "RowIndex");
                // A row index of the literal string "-1" is treated as unset and leaves out
                // rowIndex; any other text, including an empty string, is written as given.
                if (rowMember != null && rowMember.Value!="-1")
                {
                    XmlElement xmlRowIndexElt = existingXmlData.Document.CreateElement("rowIndex");                    
                    xmlRowIndexElt.InnerText = rowMember.Value;
                    activityDataNode.AppendChild(xmlRowIndexElt);
                }

                // ColumnData is optional; when present, columnsData is appended even if it has no
                // entries.
                var columnsData = updateComplexVarParameter.Member.FirstOrDefault(y => y.Name == "ColumnData");
                if (columnsData != null)
                {
                    var columnsDataMemberCollection = columnsData.SubMember;
                    XmlElement xmlColumnsDataElt = existingXmlData.Document.CreateElement("columnsData");

                    foreach (Member item in columnsDataMemberCollection)
                    {
                        XmlElement xmlColumnDataElt = existingXmlData.Document.CreateElement("columnData");
                        // Each entry must provide ColumnIndex and Value sub-members; neither
                        // lookup is checked.
                        var columnOrderNumber = item.SubMember.FirstOrDefault(y => y.Name == "ColumnIndex");                        
                        XmlElement xmlColumnOrderElt = existingXmlData.Document.CreateElement("ColumnName");
                        
                        // The zero-based index becomes a one-based label: "0" gives Column1 and
                        // "4" gives Column5. Text outside the Int16 range makes the parse throw.
                        int colNumber = Convert.ToInt16(columnOrderNumber.Value, CultureInfo.InvariantCulture) + 1;
                        xmlColumnOrderElt.InnerText = "Column" + colNumber.ToString(CultureInfo.InvariantCulture);


                        var columnDataValue = item.SubMember.FirstOrDefault(y => y.Name == "Value");
                        XmlElement xmlColumnValueElt = existingXmlData.Document.CreateElement("Value");                        
                        xmlColumnValueElt.InnerText = columnDataValue.Value;

                        // The column label is attached before its value, and the entry joins
                        // columnsData only once both are built.
                        xmlColumnDataElt.AppendChild(xmlColumnOrderElt);
                        xmlColumnDataElt.AppendChild(xmlColumnValueElt);
                        xmlColumnsDataElt.AppendChild(xmlColumnDataElt);
                    }
                    activityDataNode.AppendChild(xmlColumnsDataElt);
                }

                // SearchCriteria is optional and follows the same shape as ColumnData, producing
                // searchCriterias with one searchCriteria per entry.
                var searchCriteriasData = updateComplexVarParameter.Member.FirstOrDefault(y => y.Name == "SearchCriteria");
                if (searchCriteriasData != null)
                {
                    var searchCriteriaDataMemberCollection = searchCriteriasData.SubMember;                    
                    XmlElement xmlSearchCriteriasElt = existingXmlData.Document.CreateElement("searchCriterias");

                    foreach (Member item in searchCriteriaDataMemberCollection)
                    {
                        XmlElement xmlSearchCriteriaElt = existingXmlData.Document.CreateElement("searchCriteria");

                        var columnOrderNumber = item.SubMember.FirstOrDefault(y => y.Name == "ColumnIndex");                        
                        XmlElement xmlColumnOrderElt = existingXmlData.Document.CreateElement("ColumnName");
                        // Same one-based conversion as for column data, so a criterion on
                        // ColumnIndex "2" is written as Column3.
                        int colNumber = Convert.ToInt16(columnOrderNumber.Value, CultureInfo.InvariantCulture) + 1;
                        xmlColumnOrderElt.InnerText = "Column" + colNumber.ToString(CultureInfo.InvariantCulture) ;                        


                        var searchCriteriaDataValue = item.SubMember.FirstOrDefault(y => y.Name == "Value");                        
                        XmlElement xmlSearchCriteriaValueElt = existingXmlData.Document.CreateElement("Value");
                        xmlSearchCriteriaValueElt.InnerText = searchCriteriaDataValue.Value;

                        xmlSearchCriteriaElt.AppendChild(xmlColumnOrderElt);
                        xmlSearchCriteriaElt.AppendChild(xmlSearchCriteriaValueElt);
                        xmlSearchCriteriasElt.AppendChild(xmlSearchCriteriaElt);
                    }
                    activityDataNode.AppendChild(xmlSearchCriteriasElt);
                }

                 // The output parameter is matched by its DataType string rather than by Name, and
                 // is looked up in the whole parameter list rather than inside the action
                 // parameter.
                 var outputParameterResult = parameterEntity.param.Find(x => x.DataType == "Agility.Sdk.Model.Variables.ComplexVariableActionOutput");
                if (outputParameterResult != null)
                {
                    // ComplexVariableValue and RowCount are each optional and each copied as raw
                    // text to its own element.
                    var complexVariableMember = outputParameterResult.Member.FirstOrDefault(y => y.Name == "ComplexVariableValue");

                    if (complexVariableMember != null)
                    {
                        XmlElement xmlComplexVariableOutputElt = existingXmlData.Document.CreateElement("returnComplexVariable");                                                    
                        xmlComplexVariableOutputElt.InnerText = complexVariableMember.Value;
                        activityDataNode.AppendChild(xmlComplexVariableOutputElt);
                    }

                    var rowCountMember = outputParameterResult.Member.FirstOrDefault(y => y.Name == "RowCount");

                    if (rowCountMember != null)
                    {
                        XmlElement xmlRowCountElt = existingXmlData.Document.CreateElement("rowCount");                                                
                        xmlRowCountElt.InnerText = rowCountMember.Value;
                        activityDataNode.AppendChild(xmlRowCountElt);
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
