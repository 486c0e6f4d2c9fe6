/*
 * Writes the configuration details of one activity node into the export XML. The details come from
 * the node's input and output variables, from its serialized ActivitySettings and, for DotNet
 * activities, from the parameter tree deserialized out of ParamsMappingXML.
 * SetActivityConfigurationDetailsForDocumentProcess first embeds the settings under a settingsxml
 * element and then branches on NodeType. The DotNet branch compares ClassName and MethodName
 * strings, and it either builds elements itself or passes the deserialized parameters collection,
 * the data object and the activity node to helper methods of this partial class. Every element is
 * created from existingXmlData.Document and appended to activityDataNode, so the order of the
 * checks decides the order of the elements in the output.
 */
#region Using Namespace(s):

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Ag = DalsaTix;

using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common.Xml;
using Rule = DalsaTix.Core.Model.Rules.Rule;
using DalsaTix.Core.Model.DotNet;
using Member = DalsaTix.Core.Model.DotNet.Member;
using Parameter = DalsaTix.Core.Model.DotNet.Parameter;
using DalsaTix.Core.Model.Variables;
using DotNetActivity = DalsaTix.Core.Model.Activities.DotNetActivity;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Integration.Garrotix;
using GarrotixTemplateType = DalsaTix.Core.Model.Enumerations.GarrotixDocumentSigningTemplateType;
#endregion Using Namespace(s);

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Represents a Activity Node.
    /// </summary>
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Sets the configuration details of different activities
        /// like Document Conversion Activity, CCM. CapturePdf etc.
        /// </summary>
        /// <param name="existingXmlData">Node Xml Data.</param>
        /// <param name="activityDataNode">Activity Node Xml Data.</param>
        /// <returns>None.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Adding new case")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private void SetActivityConfigurationDetailsForDocumentProcess(XmlData existingXmlData, System.Xml.XmlElement activityDataNode)
        {
            // Every element this method creates comes from existingXmlData.Document and is
            // appended to activityDataNode. System.Xml lets AppendChild attach a node only when
            // the parent has the same owner document, otherwise it throws ArgumentException. So
            // the caller has to pass the data object whose Document owns activityDataNode.
            if (this.ActivitySettings != null)
            {
                // The activity settings object is serialized and embedded as child markup of a new
                // "settingsxml" element. This only runs when settings exist, so nodes without
                // settings get no such element.
                var activitySettingXmlNode = existingXmlData.Document.CreateElement("settingsxml");
                var settingXml = new StringBuilder();
                // StringBuilder.Replace edits the buffer in place and returns the same builder, so
                // each assignment below keeps working on that one buffer. The text starts as
                // whatever XmlConverter.ConvertToXml produces for the settings object, root
                // element included.
                settingXml = new StringBuilder(XmlConverter.ConvertToXml(this.ActivitySettings));
                // An XML declaration cannot appear inside an element's InnerXml, so both the
                // UTF-16 and UTF-8 declaration forms are removed before the fragment is assigned.
                settingXml = settingXml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", string.Empty);
                // Both patterns match only exact, case-sensitive text, including the quotes and
                // the spacing. A declaration written in any other form stays in the fragment.
                settingXml = settingXml.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
                // Carriage returns and line feeds are dropped so the embedded settings end up on
                // one line in the exported data.
                settingXml = settingXml.Replace("\r", string.Empty);
                // Only the line-break characters go. Spaces or tabs that indent the tags stay in
                // the fragment, and text values inside the settings that contain line breaks lose
                // them as well.
                settingXml = settingXml.Replace("\n", string.Empty);
                // Assigning InnerXml parses the fragment as the children of settingsxml. If the
                // text is not well-formed markup, the assignment throws XmlException, and since
                // the append comes after it, no settingsxml element is added.
                activitySettingXmlNode.InnerXml = settingXml.ToString();
                // The settings element is appended before the switch runs. Whenever settings
                // exist, it is the first child this method adds, ahead of every type-specific
                // element.
                activityDataNode.AppendChild(activitySettingXmlNode);
            }

            // Each case appends elements to activityDataNode in the order the export reads them.
            // The switch is the last statement, so an early return inside a case only skips the
            // rest of that case.
            switch (this.NodeType)
            {
                // Separation and classification capture documents only its input. Unlike scan
                // capture it never writes an output pair, and it accepts only a Folder variable,
                // not a Document.
                case NodeType.SeparationClassificationCaptureActivity:
                    {
                        // Find returns the first Folder variable only. Any further folder inputs
                        // are not documented.
                        Variable classificationInputVar = this.InputVariables.Find(delegate (Variable x)
                        {
                            // A Document-typed input does not match here. An activity of this type
                            // whose only relevant input is a Document therefore gets no input
                            // elements, although most other cases accept either type.
                            return x.VariableType == VariableType.Folder;
                        });
                        if (classificationInputVar == null)
                        {
                            // Without a folder input this activity type contributes no input
                            // elements at all.
                            return;
                        }

                        // Many branches of this method write the same element names,
                        // inputdocumetorfoldervarid and inputdocumetorfoldervartype. If one branch
                        // renamed them, its output would no longer match the other branches.
                        System.Xml.XmlElement inputDocumentorFolder = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                        // The element holds the variable's display name from Identity.Name, not
                        // its Id, so renaming the variable changes the exported text.
                        inputDocumentorFolder.InnerText = classificationInputVar.Identity.Name;
                        activityDataNode.AppendChild(inputDocumentorFolder);

                        System.Xml.XmlElement inputDocumentorFolderType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                        // VariableType.ToString() returns the enum member name, so this element
                        // reads, for example, Folder.
                        inputDocumentorFolderType.InnerText = classificationInputVar.VariableType.ToString();
                        activityDataNode.AppendChild(inputDocumentorFolderType);

                        break;
                    }

                // Scan capture documents both an input and an output. The input search accepts
                // only Folder, while the output search below also accepts Document.
                case NodeType.ScanCaptureActivity:
                    {
                        // set for input variable Name & Type.
                        Variable scanInputVar = this.InputVariables.Find(delegate (Variable x)
                        {
                            return x.VariableType == VariableType.Folder;
                        });

                        // The input and output halves are independent. A missing input still lets
                        // the output variable be written.
                        if (scanInputVar != null)
                        {
                            // The input elements are written first. When both variables exist, the
                            // order is input name, input type, output name, output type.
                            System.Xml.XmlElement inputDocumentorFolder = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                            inputDocumentorFolder.InnerText = scanInputVar.Identity.Name;
                            activityDataNode.AppendChild(inputDocumentorFolder);

                            System.Xml.XmlElement inputDocumentorFolderType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                            inputDocumentorFolderType.InnerText = scanInputVar.VariableType.ToString();
                            activityDataNode.AppendChild(inputDocumentorFolderType);
                        }

                        // set for output variable Name & Type.
                        Variable outputVar = this.OutputVariables.Find(delegate (Variable x)
                        {
                            // The output may be a Folder or a Document, and only the first match
                            // in list order is used.
                            return x.VariableType == VariableType.Folder || x.VariableType == VariableType.Document;
                        });
                        if (outputVar == null)
                        {
                            // Any input elements already appended stay in place when no output
                            // variable exists.
                            return;
                        }

                        // The output pair uses outputdocumetorfoldervarid and
                        // outputdocumetorfoldervartype and keeps the input pair's order of name
                        // first, then type.
                        System.Xml.XmlElement outputDocumentorFolder = existingXmlData.Document.CreateElement("outputdocumetorfoldervarid");
                        outputDocumentorFolder.InnerText = outputVar.Identity.Name;
                        activityDataNode.AppendChild(outputDocumentorFolder);

                        System.Xml.XmlElement outputDocumentorFolderType = existingXmlData.Document.CreateElement("outputdocumetorfoldervartype");
                        outputDocumentorFolderType.InnerText = outputVar.VariableType.ToString();
                        activityDataNode.AppendChild(outputDocumentorFolderType);

                        break;
                    }

                // The DotNet branch runs a series of independent checks rather than an else-if
                // chain. Checks keyed only on MethodName, such as the robot, complex-variable and
                // data-list checks, fire for any class, so one activity can produce elements from
                // several blocks.
                case NodeType.DotNetActivity:
                    {
                        // This set .Net configuration details to export in activity excel.
                        var dotNetActivity = this as DotNetActivity;

                        // The as cast yields null when a node reports NodeType.DotNetActivity but
                        // is not a DotNetActivity instance. The whole block is then skipped, and
                        // this node gets only the settings element, if it has settings.
                        if (dotNetActivity != null)
                        {
                            // The export-connector details are written only for the export class
                            // together with one of the method names accepted by
                            // NodeConstants.IsExecuteExportConnectorMethod.
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.ExportConnectorService" && NodeConstants.IsExecuteExportConnectorMethod(dotNetActivity.MethodName))
                            {
                                // For the export connector, the item being exported is the first
                                // input variable of type Folder or Document. It is written with
                                // the same input element pair that the capture cases use.
                                var inputVariableForExport = this.InputVariables.Find(delegate (Variable x)
                                {
                                    return x.VariableType == Enumerations.VariableType.Folder || x.VariableType == Enumerations.VariableType.Document;
                                });

                                if (inputVariableForExport != null)
                                {
                                    var inputDocumentorFolder = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                                    inputDocumentorFolder.InnerText = inputVariableForExport.Identity.Name;
                                    activityDataNode.AppendChild(inputDocumentorFolder);

                                    var inputDocumentorFolderType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                                    inputDocumentorFolderType.InnerText = inputVariableForExport.VariableType.ToString();
                                    activityDataNode.AppendChild(inputDocumentorFolderType);
                                }

                                // The first Bool input variable is treated as the export success
                                // indicator.
                                var exportConnectorSuccesVariable = this.InputVariables.Find(delegate (Variable x)
                                {
                                    return x.VariableType == Enumerations.VariableType.Bool;
                                });
                                if (exportConnectorSuccesVariable != null)
                                {
                                    var exportSuccessIndicatorElement = existingXmlData.Document.CreateElement("exportsuccessindicator");
                                    exportSuccessIndicatorElement.InnerText = exportConnectorSuccesVariable.Identity.Name;
                                    activityDataNode.AppendChild(exportSuccessIndicatorElement);
                                }

                                // ParamsMappingXML is deserialized again in every block that needs
                                // it. Each block works on its own parameters instance.
                                var exportConnectorIgnoreErrorParameter = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters))).param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "Return Parameter";
                                });

                                // Only the Return Parameter is searched for the two document
                                // collections. Parameter names are compared with ==, which is
                                // ordinal and case-sensitive, so a name that differs only in
                                // letter case is not found.
                                if (exportConnectorIgnoreErrorParameter != null)
                                {
                                    // The member Value holds a variable Id, not a name. It is
                                    // resolved against InputVariables by Identity.Id, and the
                                    // element receives the variable's display name.
                                    Ag.Core.Model.DotNet.Member documentsNotExportedMember = exportConnectorIgnoreErrorParameter.Member
                                        .FirstOrDefault(y => y.Name == "DocumentsNotProcessedCollection");

                                    // An empty member Value means no variable is mapped, so
                                    // neither documentsnotexported element is written.
                                    if (documentsNotExportedMember != null && !string.IsNullOrEmpty(documentsNotExportedMember.Value))
                                    {
                                        // The member's Value is compared with each input
                                        // variable's Identity.Id by ordinal string equality. For
                                        // example, a Value of abc matches the input variable whose
                                        // Id is abc, and the documentsnotexported element then
                                        // shows that variable's Name.
                                        Variable inputVariableForExportNotExported = this.InputVariables.Find(delegate (Variable x)
                                        {
                                            return x.Identity.Id == documentsNotExportedMember.Value;
                                        });

                                        // If the Id matches no input variable, neither
                                        // documentsnotexported nor its type element is written,
                                        // even though the member itself is mapped.
                                        if (inputVariableForExportNotExported != null)
                                        {
                                            System.Xml.XmlElement documentsNotExported = existingXmlData.Document.CreateElement("documentsnotexported");
                                            documentsNotExported.InnerText = inputVariableForExportNotExported.Identity.Name;
                                            activityDataNode.AppendChild(documentsNotExported);

                                            System.Xml.XmlElement documentsNotExportedvarType = existingXmlData.Document.CreateElement("documentsnotexportedvartype");

                                            // The type column distinguishes dynamic complex
                                            // variables from fixed ones, using the text "Dynamic
                                            // Complex" or "Complex".
                                            if (inputVariableForExportNotExported.Dynamic)
                                            {
                                                documentsNotExportedvarType.InnerText = "Dynamic Complex";
                                            }
                                            else
                                            {
                                                documentsNotExportedvarType.InnerText = "Complex";
                                            }

                                            // The type element follows the name element directly,
                                            // so each collection adds an adjacent pair of name and
                                            // type.
                                            activityDataNode.AppendChild(documentsNotExportedvarType);
                                        }
                                    }

                                    // This block mirrors the one above for the processed
                                    // collection. Despite the reused local names, it writes the
                                    // documentsexported elements.
                                    Ag.Core.Model.DotNet.Member documentsExportedMember = exportConnectorIgnoreErrorParameter.Member
                                        .FirstOrDefault(y => y.Name == "DocumentProcessedCollection");

                                    // An empty or missing DocumentProcessedCollection value leaves
                                    // out the documentsexported pair. This does not depend on
                                    // whether the not-exported pair above was written.
                                    if (documentsExportedMember != null && !string.IsNullOrEmpty(documentsExportedMember.Value))
                                    {
                                        Variable inputVariableForExportSucceeded = this.InputVariables.Find(delegate (Variable x)
                                        {
                                            return x.Identity.Id == documentsExportedMember.Value;
                                        });
                                        if (inputVariableForExportSucceeded != null)
                                        {
                                            System.Xml.XmlElement documentsNotExported = existingXmlData.Document.CreateElement("documentsexported");
                                            documentsNotExported.InnerText = inputVariableForExportSucceeded.Identity.Name;
                                            activityDataNode.AppendChild(documentsNotExported);

                                            System.Xml.XmlElement documentsNotExportedvarType = existingXmlData.Document.CreateElement("documentsexportedvartype");

                                            // The label depends on the Dynamic flag alone,
                                            // whatever the variable's type.
                                            if (inputVariableForExportSucceeded.Dynamic)
                                            {
                                                documentsNotExportedvarType.InnerText = "Dynamic Complex";
                                            }
                                            else
                                            {
                                                documentsNotExportedvarType.InnerText = "Complex";
                                            }

                                            activityDataNode.AppendChild(documentsNotExportedvarType);
                                        }
                                    }
                                }
                            }

                            // For CaptureDocumentService, DeleteDocument and DeleteFolder share
                            // one block, and the item to delete is written with the usual input
                            // element pair.
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CaptureDocumentService")
                            {
                                // Only the two delete methods of the capture document service are
                                // documented here. Other methods of this class add nothing.
                                if (dotNetActivity.MethodName == "DeleteDocument" || dotNetActivity.MethodName == "DeleteFolder")
                                {
                                    // The first Folder or Document input is taken as the item to
                                    // delete, whichever of the two delete methods is configured.
                                    Variable inputVariableForDeleteDoc = this.InputVariables.Find(delegate (Variable x)
                                    {
                                        return x.VariableType == Enumerations.VariableType.Folder || x.VariableType == Enumerations.VariableType.Document;
                                    });

                                    if (inputVariableForDeleteDoc != null)
                                    {
                                        System.Xml.XmlElement documentorFolderId = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                                        documentorFolderId.InnerText = inputVariableForDeleteDoc.Identity.Name;
                                        activityDataNode.AppendChild(documentorFolderId);

                                        System.Xml.XmlElement documentorFolderType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                                        documentorFolderType.InnerText = inputVariableForDeleteDoc.VariableType.ToString();
                                        activityDataNode.AppendChild(documentorFolderType);
                                    }

                                    // The parameter value is compared case-insensitively, so
                                    // "true" and "TRUE" both count. A missing parameter falls
                                    // through to the False branch.
                                    Parameter ignoreErrorParameter = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters))).param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "ignoreError";
                                    });
                                    if (ignoreErrorParameter != null && string.Compare(ignoreErrorParameter.Value, "True", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        // When ignoreError is set, suspendjobifdeletionfails reads
                                        // True and the branch ends there. The deletion message and
                                        // success variables are written only in the else branch
                                        // below.
                                        System.Xml.XmlElement suspendIfChildRecordsExists = existingXmlData.Document.CreateElement("suspendjobifdeletionfails");
                                        suspendIfChildRecordsExists.InnerText = "True";
                                        activityDataNode.AppendChild(suspendIfChildRecordsExists);
                                    }
                                    else
                                    {
                                        // When errors are not ignored, the job-suspension flag is
                                        // False, and the message and success variables are
                                        // documented as well.
                                        System.Xml.XmlElement suspendIfChildRecordsExists = existingXmlData.Document.CreateElement("suspendjobifdeletionfails");
                                        suspendIfChildRecordsExists.InnerText = "False";
                                        activityDataNode.AppendChild(suspendIfChildRecordsExists);

                                        // The first String input variable is taken as the deletion
                                        // error message, and the first Bool input variable as the
                                        // success flag.
                                        Variable deletionErrorMessageVariable = this.InputVariables.Find(delegate (Variable x)
                                        {
                                            return x.VariableType == Enumerations.VariableType.String;
                                        });

                                        if (deletionErrorMessageVariable != null)
                                        {
                                            System.Xml.XmlElement deletionErrorMessage = existingXmlData.Document.CreateElement("deletionerrormessage");
                                            deletionErrorMessage.InnerText = deletionErrorMessageVariable.Identity.Name;
                                            activityDataNode.AppendChild(deletionErrorMessage);
                                        }

                                        Variable deleteionSucceededVar = this.InputVariables.Find(delegate (Variable x)
                                        {
                                            return x.VariableType == Enumerations.VariableType.Bool;
                                        });

                                        // The export connector's success indicator uses the same
                                        // Bool-type search, so in both places the element shows
                                        // the first Bool input.
                                        if (deleteionSucceededVar != null)
                                        {
                                            System.Xml.XmlElement deletionSucceeded = existingXmlData.Document.CreateElement("deletionsucceeded");
                                            deletionSucceeded.InnerText = deleteionSucceededVar.Identity.Name;
                                            activityDataNode.AppendChild(deletionSucceeded);
                                        }
                                    }
                                }
                            }

                            // Of CustomActivityTypeService, only ExecuteCustomService and
                            // ExecuteCustomService2 are documented. Any other method name of this
                            // class adds nothing in this block.
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CustomActivityTypeService")
                            {
                                // Custom service settings come in two shapes. Either a top-level
                                // customServiceIdentity parameter holds the identity, or it is
                                // nested as CustomServiceIdentity inside
                                // customServiceExecutionData. The nested identity keeps its Name
                                // in SubMember rather than Member.
                                if (dotNetActivity.MethodName == "ExecuteCustomService" || dotNetActivity.MethodName == "ExecuteCustomService2")
                                {
                                    // getting xml read
                                    var parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                    // Store custom service name
                                    var customServicIdentity = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "customServiceIdentity";
                                    });

                                    // A top-level customServiceIdentity parameter takes priority.
                                    // Its member named Name supplies the CustomServiceName text,
                                    // and the nested shape below is used only when this parameter
                                    // is absent.
                                    if (customServicIdentity != null)
                                    {
                                        Ag.Core.Model.DotNet.Member customServiceIdentityName = customServicIdentity.Member.FirstOrDefault(y => y.Name == "Name");
                                        var customServiceNameElement = existingXmlData.Document.CreateElement("CustomServiceName");
                                        customServiceNameElement.InnerText = customServiceIdentityName.Value;
                                        activityDataNode.AppendChild(customServiceNameElement);
                                    }
                                    else
                                    {
                                        // In the nested shape, the identity is reached through the
                                        // customServiceExecutionData parameter and then its
                                        // CustomServiceIdentity member. If that member is missing,
                                        // no CustomServiceName element is written, but the group
                                        // name below still is.
                                        var customServicData = parameterCollection.param.Find(x => x.Name == "customServiceExecutionData")
                                                                                        .Member.Find(x => x.Name == "CustomServiceIdentity");
                                        if (customServicData != null)
                                        {
                                            Ag.Core.Model.DotNet.Member customServiceIdentityName = customServicData.SubMember.FirstOrDefault(y => y.Name == "Name");
                                            var customServiceNameElement = existingXmlData.Document.CreateElement("CustomServiceName");
                                            customServiceNameElement.InnerText = customServiceIdentityName.Value;
                                            activityDataNode.AppendChild(customServiceNameElement);
                                        }
                                    }

                                    // Store custom service Group name
                                    string customServiceGroupName = string.Empty;
                                    // The group name comes from the design-time type. Its element
                                    // is always appended, even when the value is empty.
                                    customServiceGroupName = this.GetCustomServiceGroupName(this.DesignTimeType);

                                    // CustomServiceGroupName is appended after any
                                    // CustomServiceName element, so when both exist the name comes
                                    // before the group name.
                                    var groupNameNode = existingXmlData.Document.CreateElement("CustomServiceGroupName");
                                    groupNameNode.InnerText = customServiceGroupName;
                                    activityDataNode.AppendChild(groupNameNode);
                                }
                            }

                            //  AutoStore
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.ServerService" && dotNetActivity.MethodName == "ExecuteAutoStoreNode")
                            {
                                // One deserialized collection serves the site, file type and
                                // rejected-documents lookups of this AutoStore block.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                Parameter siteIdentityConfig = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "integrationSiteIdentity";
                                });
                                // The siteIdentity element holds the Name member of
                                // integrationSiteIdentity. Several
                                // PerceptiveContentIntegrationService methods further down write
                                // an element with the same name.
                                if (siteIdentityConfig != null)
                                {
                                    Ag.Core.Model.DotNet.Member siteIdentityValue = siteIdentityConfig.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "Name";
                                    });
                                    var importFilterNode = existingXmlData.Document.CreateElement("siteIdentity");
                                    importFilterNode.InnerText = siteIdentityValue.Value;
                                    activityDataNode.AppendChild(importFilterNode);
                                }

                                // The AutoStore input pair follows siteIdentity and, like the
                                // other document activities, uses the first Folder or Document
                                // input.
                                Variable inputVariableForAutoStore = this.InputVariables.Find(delegate (Variable x)
                                {
                                    return x.VariableType == Enumerations.VariableType.Folder || x.VariableType == Enumerations.VariableType.Document;
                                });

                                if (inputVariableForAutoStore != null)
                                {
                                    var autoStoreVarNode = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                                    autoStoreVarNode.InnerText = inputVariableForAutoStore.Identity.Name;
                                    activityDataNode.AppendChild(autoStoreVarNode);

                                    var autoStoreVarType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                                    autoStoreVarType.InnerText = inputVariableForAutoStore.VariableType.ToString();
                                    activityDataNode.AppendChild(autoStoreVarType);
                                }

                                // Specify File Type
                                var specifyFileType = existingXmlData.Document.CreateElement("SpecifyFileType");
                                // SpecifyFileType is appended while still empty and gets its text
                                // after the file type is parsed. This works because the element in
                                // the tree is the same object that receives the text later, and it
                                // keeps its place ahead of FileType.
                                activityDataNode.AppendChild(specifyFileType);

                                Parameter fileTypeParam = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter y)
								{
									return y.Name == "fileType";
								});

                                System.Xml.XmlElement fileType = existingXmlData.Document.CreateElement("FileType");
                                // This raw value is replaced by the description a few steps later.
                                // If short.Parse throws, FileType is never appended, while
                                // SpecifyFileType is already in the tree with no text.
                                fileType.InnerText = fileTypeParam.Value;

								// The raw value must be a numeric short. Invariant culture keeps
								// parsing independent of the server locale.
								short fileTypeValue = short.Parse(fileTypeParam.Value, System.Globalization.CultureInfo.InvariantCulture);
								// The stored number is replaced by the enum's description text for
								// display.
								fileType.InnerText = ((DocumentFileType)fileTypeValue).GetEnumDescription();
								// For example, a fileType value of 3 is parsed to 3 and cast to
								// DocumentFileType. The FileType element then holds that enum
								// member's description text rather than the digit.
								activityDataNode.AppendChild(fileType);

								// A file type of -1 means no specific type was chosen. For
								// example, "-1" yields SpecifyFileType "No", and any other value
								// yields "Yes".
								if (fileTypeValue == -1)
                                {
                                    specifyFileType.InnerText = "No";
                                }
                                else
                                {
                                    specifyFileType.InnerText = "Yes";
                                }

                                // Submit Rejected Documents
                                Parameter submitRejectedDocumentsParam = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter y)
                                {
                                    return y.Name == "submitRejectedDocuments";
                                });

                                // SubmitRejectedDocuments copies the parameter value exactly as
                                // stored. Unlike SpecifyFileType, it gets no Yes or No conversion.
                                var submitRejectedDocuments = existingXmlData.Document.CreateElement("SubmitRejectedDocuments");
                                submitRejectedDocuments.InnerText = submitRejectedDocumentsParam.Value;
                                activityDataNode.AppendChild(submitRejectedDocuments);
                            }

                            // ExecuteRobot and ExecuteRobot2
                            if (dotNetActivity.MethodName == "ExecuteRobot2" || dotNetActivity.MethodName == "ExecuteRobot")
                            {
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                // robotSettings holds nested identity members. The lookups below
                                // go two levels deep: first a member by name, then that member's
                                // Name sub-member.
                                Parameter robotSettingsParam = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "robotSettings";
                                });

                                // Without a robotSettings parameter, the robot methods write none
                                // of the Server, Project or Robot elements.
                                if (null != robotSettingsParam)
                                {
                                    Ag.Core.Model.DotNet.Member siteIdentityValue = robotSettingsParam.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        // Server and Project are both taken from the Name
                                        // sub-member of the corresponding identity member inside
                                        // robotSettings.
                                        return y.Name == "IntegrationSiteIdentity";
                                    }).SubMember.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                    {
                                        return x.Name == "Name";
                                    });

                                    var serverNode = existingXmlData.Document.CreateElement("Server");
                                    serverNode.InnerText = siteIdentityValue.Value;
                                    activityDataNode.AppendChild(serverNode);

                                    // Project is read the same way as Server, but from the
                                    // ProjectIdentity member. The two searches use Find and
                                    // FirstOrDefault, and both return the first entry whose name
                                    // matches.
                                    Ag.Core.Model.DotNet.Member projectIdentityValue = robotSettingsParam.Member
                                                                                            .FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "ProjectIdentity";
                                                                                            }).SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "Name";
                                                                                            });

                                    var projectNode = existingXmlData.Document.CreateElement("Project");
                                    projectNode.InnerText = projectIdentityValue.Value;
                                    activityDataNode.AppendChild(projectNode);

                                    // The Robot element is created here but appended only inside
                                    // the class name check below. An empty class name therefore
                                    // leaves it out of the tree.
                                    var robotElement = existingXmlData.Document.CreateElement("Robot");

                                    // The robot's name comes from the activity's ClassName, not
                                    // from robotSettings.
                                    string className = dotNetActivity.ClassName;
                                    // The Robot element is appended only when the class name is
                                    // non-empty. Server and Project are written regardless.
                                    if (!string.IsNullOrEmpty(className))
                                    {
                                        string robotName = string.Empty;
                                        // The robot name is derived by stripping the namespace
                                        // prefix from the class name. For example,
                                        // "DalsaTix.Integration.Kapow.Robot.Invoice" becomes
                                        // "Invoice".
                                        robotName = className.Replace("DalsaTix.Integration.Kapow.Robot.", string.Empty);

                                        robotElement.InnerText = robotName;
                                        activityDataNode.AppendChild(robotElement);
                                    }
                                }
                            }

                            // Execute RPA Node.
                            if (dotNetActivity.MethodName == "ExecuteRPANode")
                            {
                                // ExecuteRPANode uses the same parameter name, robotSettings, as
                                // the robot methods, but its identity members have different
                                // names.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                Parameter robotSettingsParam = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "robotSettings";
                                });

                                if (null != robotSettingsParam)
                                {
                                    // RPA nodes take the server from a member named SiteIdentity,
                                    // whereas the robot methods read IntegrationSiteIdentity.
                                    Ag.Core.Model.DotNet.Member siteIdentityValue = robotSettingsParam.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "SiteIdentity";
                                    }).SubMember.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                    {
                                        return x.Name == "Name";
                                    });

                                    var serverNode = existingXmlData.Document.CreateElement("Server");
                                    serverNode.InnerText = siteIdentityValue.Value;
                                    activityDataNode.AppendChild(serverNode);

                                    Ag.Core.Model.DotNet.Member projectIdentityValue = robotSettingsParam.Member
                                                                                            .FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "ProjectIdentity";
                                                                                            }).SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "Name";
                                                                                            });

                                    var projectNode = existingXmlData.Document.CreateElement("Project");
                                    projectNode.InnerText = projectIdentityValue.Value;
                                    activityDataNode.AppendChild(projectNode);

                                    // Here the robot name comes from the Name sub-member of
                                    // RobotIdentity rather than from the class name. The Robot
                                    // element is written whenever robotSettings exists.
                                    Ag.Core.Model.DotNet.Member robotIdentityValue = robotSettingsParam.Member
                                                                                            .FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "RobotIdentity";
                                                                                            }).SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                                                            {
                                                                                                return y.Name == "Name";
                                                                                            });

                                    var robotElement = existingXmlData.Document.CreateElement("Robot");
                                    robotElement.InnerText = robotIdentityValue.Value;
                                    activityDataNode.AppendChild(robotElement);
                                }
                            }

                            // SP
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.SharepointIntegrationService")
                            {
                                // getting xml read
                                var parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                // Every SharepointIntegrationService method writes its details
                                // through a helper. Each helper receives the same deserialized
                                // collection, the data object and the activity node.
                                var siteConfig = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "integrationSite";
                                });

                                // Target details are added only when an integrationSite parameter
                                // exists. The method-specific sections below run either way.
                                if (null != siteConfig)
                                {
                                    // AppendSelectedTargetDetails receives the site parameter and
                                    // the whole collection, and its elements come before the
                                    // method-specific ones below.
                                    this.AppendSelectedTargetDetails(dotNetActivity, siteConfig, existingXmlData, activityDataNode, parameterCollection);
                                }

                                // These method checks are separate if statements, but no two of
                                // them test the same name. At most one of these helpers runs for a
                                // given MethodName.
                                if (dotNetActivity.MethodName == "AddItem2" || dotNetActivity.MethodName == "AddItem3")
                                {
                                    this.DocumentSharePointAddItemNode(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "GetDocument" || dotNetActivity.MethodName == "GetDocument2")
                                {
                                    this.DocumentSharePointGetItemNode(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "MoveItem" || dotNetActivity.MethodName == "MoveItem2")
                                {
                                    this.DocumentSharePointMoveItemNode(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "CreateSite")
                                {
                                    this.DocumentSharePointCreateSiteNode(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "CreateFolder" || dotNetActivity.MethodName == "CreateFolder2")
                                {
                                    this.DocumentSharePointAddFolder(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "DeleteItem")
                                {
                                    this.DocumentSharePointDeleteItemNode(parameterCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "UploadDocument2" || dotNetActivity.MethodName == "UploadDocument3")
                                {
                                    // Method names not listed here, for example UploadDocument
                                    // with no number, add nothing beyond the target details.
                                    this.DocumentSharePointUploaderNode(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // Dynamics CRM
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.DynamicsCrmIntegrationService")
                            {
                                // Only ProcessCrmNode and GetCrmRecord are documented, and the
                                // parameters are deserialized only when one of them matches. Both
                                // methods use the same helper.
                                if (dotNetActivity.MethodName == "ProcessCrmNode" || dotNetActivity.MethodName == "GetCrmRecord")
                                {
                                    parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    this.DocumentDynamicCrmNode(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // Exchange Integration
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.ExchangeIntegrationService")
                            {
                                // Of ExchangeIntegrationService, only GetEmailAttachments3 adds
                                // details. Any other method name of this class produces none.
                                if (dotNetActivity.MethodName == "GetEmailAttachments3")
                                {
                                    parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    this.DocumentExchangeServerNode(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // CMIS Integration
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CmisIntegrationService")
                            {
                                DalsaTix.Core.Model.Integration.IntegrationSite tempSite = new DalsaTix.Core.Model.Integration.IntegrationSite();

                                // For CMIS Add integration Site details.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                var integSite = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "siteIdentity";
                                });

                                if (integSite != null && integSite.Member != null && integSite.Member.Count > 0)
                                {
                                    tempSite.Identity = new DalsaTix.Core.Model.Integration.IntegrationSiteIdentity();
                                    tempSite.Identity.AddInId = new DalsaTix.Core.Model.Integration.IntegrationAddInIdentity
                                    {
                                        Id = "C4D19F8FADF94857BE17748E04745A2D"
                                    };

                                    // The identity Id comes from the member at index 2 when that
                                    // member has a value, and otherwise falls back to the member
                                    // at index 0.
                                    if (string.IsNullOrEmpty(integSite.Member[2].Value))
                                    {
                                        tempSite.Identity.Id = integSite.Member[0].Value;
                                    }
                                    else
                                    {
                                        tempSite.Identity.Id = integSite.Member[2].Value;
                                    }
                                }

                                // CMIS Get Document
                                if (dotNetActivity.MethodName == "GetDocument")
                                {
                                    // These methods form an else-if chain, so exactly one helper
                                    // runs for a recognised MethodName and none runs for any
                                    // other. GetDocument and CreateFolder also appear under other
                                    // classes, but here they are reached only for
                                    // CmisIntegrationService.
                                    this.DocumentCmisGetDocument(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "AddDocument2")
                                {
                                    this.DocumentCmisAddDocument(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "UpdateMetadata")
                                {
                                    this.DocumentCmisUpdateMetadata(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "CreateFolder")
                                {
                                    this.DocumentCmisCreateFolder(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "CheckinDocument2")
                                {
                                    this.DocumentCmisCheckinDocument(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "CancelCheckout")
                                {
                                    this.DocumentCmisCancelCheckoutDocument(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "FindDocuments2")
                                {
                                    this.DocumentCmisFindDocuments(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // CCM Integration Service
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CCMIntegrationService")
                            {
                                // The CCM parameters are deserialized once here. The instance
                                // lookup and whichever method helper runs share that collection.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                var instanceIdentifier = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "integrationSiteIdentity";
                                });

                                // The CCM instance name is written before the method-specific
                                // details so that it comes first in the output.
                                if (instanceIdentifier != null)
                                {
                                    Ag.Core.Model.DotNet.Member instanceIdentity = instanceIdentifier.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "Name";
                                    });

                                    var instanceNode = existingXmlData.Document.CreateElement("ccminstance");
                                    instanceNode.InnerText = instanceIdentity.Value;
                                    activityDataNode.AppendChild(instanceNode);
                                }

                                // Compose, Distribute and Pack are tested in an else-if chain. The
                                // CCMPack and CCMDistribute node cases also call
                                // DocumentCCMPackActivity and DocumentCCMDistributeActivity, so
                                // changing either helper affects both paths.
                                if (dotNetActivity.MethodName == "ExecuteCCMComposeActivity")
                                {
                                    this.DocumentCCMComposeActivity(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "ExecuteCCMDistributeActivity")
                                {
                                    this.DocumentCCMDistributeActivity(parameterCollection, existingXmlData, activityDataNode);
                                }
                                else if (dotNetActivity.MethodName == "ExecuteCCMPackActivity")
                                {
                                    this.DocumentCCMPackActivity(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // Complex Variable Activity
                            if (dotNetActivity.MethodName == "UpdateJobComplexVariable" || dotNetActivity.MethodName == "GetJobComplexVariableRows")
                            {
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                // The helper receives only the collection and the output targets,
                                // not the method name. UpdateJobComplexVariable and
                                // GetJobComplexVariableRows are therefore given the same
                                // arguments.
                                this.DocumentComplexVariableActivity(parameterCollection, existingXmlData, activityDataNode);
                            }

                            // Data List Variable Activity
                            if (dotNetActivity.MethodName == "UpdateJobDataListVariable" || dotNetActivity.MethodName == "GetJobDataListRows")
                            {
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                // As with complex variables, both data-list method names reach the
                                // same helper with the same arguments.
                                this.DocumentDataListActivity(parameterCollection, existingXmlData, activityDataNode);
                            }

                            // Perceptive Content Service Activity
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.PerceptiveContentIntegrationService")
                            {
                                // These three methods share the general-settings and error-detail
                                // output below. The document Id element is written only for
                                // DeleteDocument and UndoCheckoutDocument.
                                if (dotNetActivity.MethodName == "UndoCheckoutDocument" || dotNetActivity.MethodName == "DeleteDocument" || dotNetActivity.MethodName == "CreateFolder")
                                {
                                    // One deserialized collection serves the document Id, the
                                    // general settings and the error details of these three
                                    // methods.
                                    parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                    // Perceptive Document Id
                                    if (dotNetActivity.MethodName == "DeleteDocument")
                                    {
                                        // DeleteDocument keeps the document Id as the value of a
                                        // top-level documentId parameter. UndoCheckoutDocument
                                        // below keeps it as the DocumentId member of
                                        // cancelCheckoutDocumentInput. Both write an element named
                                        // documentId.
                                        var deleteDocumentId = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                        {
                                            return x.Name == "documentId";
                                        });

                                        if (deleteDocumentId != null)
                                        {
                                            System.Xml.XmlElement documentIdInputForUndoCheckout = existingXmlData.Document.CreateElement("documentId");
                                            documentIdInputForUndoCheckout.InnerText = deleteDocumentId.Value;
                                            activityDataNode.AppendChild(documentIdInputForUndoCheckout);
                                        }
                                    }
                                    else if (dotNetActivity.MethodName == "UndoCheckoutDocument")
                                    {
                                        var undoCheckout = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                        {
                                            return x.Name == "cancelCheckoutDocumentInput";
                                        });

                                        if (undoCheckout != null)
                                        {
                                            Ag.Core.Model.DotNet.Member documentIdInput = undoCheckout.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DocumentId";
                                            });

                                            System.Xml.XmlElement documentIdInputForUndoCheckout = existingXmlData.Document.CreateElement("documentId");
                                            documentIdInputForUndoCheckout.InnerText = documentIdInput.Value;
                                            activityDataNode.AppendChild(documentIdInputForUndoCheckout);
                                        }
                                    }

                                    // General Settings
                                    var generalSettings = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "SuspendJobOnError";
                                    });
                                    // suspendJobOnError is written only when a SuspendJobOnError
                                    // parameter exists. Its value then becomes Yes or No.
                                    if (generalSettings != null)
                                    {
                                        System.Xml.XmlElement suspendJobOnError = existingXmlData.Document.CreateElement("suspendJobOnError");
                                        // This comparison is exact and case-sensitive, so only
                                        // "True" maps to "Yes". Any other text, including "true",
                                        // maps to "No".
                                        if (generalSettings.Value == "True")
                                        {
                                            suspendJobOnError.InnerText = "Yes";
                                        }
                                        else
                                        {
                                            suspendJobOnError.InnerText = "No";
                                        }

                                        activityDataNode.AppendChild(suspendJobOnError);
                                    }

                                    // Error Code & Error Message Details
                                    var returnParam = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "Return Parameter";
                                    });

                                    // The error code and error message are looked up as members of
                                    // the "Return Parameter" parameter.
                                    Ag.Core.Model.DotNet.Member errorCode = returnParam.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "ErrorCode";
                                    });

                                    // errorCode and errorMessage are each written only when their
                                    // own member exists, so either one may appear without the
                                    // other. When both exist, the code comes first.
                                    if (errorCode != null)
                                    {
                                        System.Xml.XmlElement errorCodeInfo = existingXmlData.Document.CreateElement("errorCode");
                                        errorCodeInfo.InnerText = errorCode.Value;
                                        activityDataNode.AppendChild(errorCodeInfo);
                                    }

                                    Ag.Core.Model.DotNet.Member errorMessage = returnParam.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "ErrorMessage";
                                    });

                                    if (errorMessage != null)
                                    {
                                        System.Xml.XmlElement errorMessageInfo = existingXmlData.Document.CreateElement("errorMessage");
                                        errorMessageInfo.InnerText = errorMessage.Value;
                                        activityDataNode.AppendChild(errorMessageInfo);
                                    }
                                }
                                else if (dotNetActivity.MethodName == "CheckinDocument")
                                {
                                    // CheckinDocument reads the DocumentId and Comments members of
                                    // checkinDocumentInput. Whenever that parameter exists, both
                                    // are appended, as documentId and as comment.
                                    var parameterNode = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters))).param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "checkinDocumentInput";
                                    });

                                    if (parameterNode != null)
                                    {
                                        Ag.Core.Model.DotNet.Member documentId = parameterNode.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentId";
                                        });
                                        System.Xml.XmlElement documentIdInput = existingXmlData.Document.CreateElement("documentId");
                                        documentIdInput.InnerText = documentId.Value;
                                        activityDataNode.AppendChild(documentIdInput);

                                        Ag.Core.Model.DotNet.Member comments = parameterNode.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Comments";
                                        });
                                        System.Xml.XmlElement commentInput = existingXmlData.Document.CreateElement("comment");
                                        commentInput.InnerText = comments.Value;
                                        activityDataNode.AppendChild(commentInput);
                                    }
                                }
                                else if (dotNetActivity.MethodName == "GetDocument")
                                {
                                    // GetDocument first writes siteIdentity, PerceptiveDocumentId
                                    // and PerceptivePageId, then the destination members. Each
                                    // element is skipped on its own when its source is absent.
                                    var parameterNode = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    var siteConfig = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "siteIdentity";
                                    });
                                    if (siteConfig != null)
                                    {
                                        Ag.Core.Model.DotNet.Member siteIdentityValue = siteConfig.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Name";
                                        });
                                        System.Xml.XmlElement siteIdentityConfig = existingXmlData.Document.CreateElement("siteIdentity");
                                        siteIdentityConfig.InnerText = siteIdentityValue.Value;
                                        activityDataNode.AppendChild(siteIdentityConfig);
                                    }

                                    var documentId = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "documentId";
                                    });
                                    if (documentId != null)
                                    {
                                        // The document Id is written here as PerceptiveDocumentId,
                                        // not as the lower-case documentId used by the other
                                        // methods of this class.
                                        System.Xml.XmlElement documentIdInput = existingXmlData.Document.CreateElement("PerceptiveDocumentId");
                                        documentIdInput.InnerText = documentId.Value;
                                        activityDataNode.AppendChild(documentIdInput);
                                    }

                                    var pageId = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "PerceptiveContentPageId";
                                    });
                                    if (pageId != null)
                                    {
                                        System.Xml.XmlElement pageIdInput = existingXmlData.Document.CreateElement("PerceptivePageId");
                                        pageIdInput.InnerText = pageId.Value;
                                        activityDataNode.AppendChild(pageIdInput);
                                    }

                                    var destinationInfo = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "GetDocumentDestinationInfo";
                                    });
                                    if (destinationInfo != null)
                                    {
                                        // The destination members are written in this order:
                                        // StoreInRepository, TargetFileName, TargetFilePath,
                                        // DocumentId, FolderId, Overwrite and Checkout.
                                        Ag.Core.Model.DotNet.Member storeInRepository = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "DocumentSaveLocationType";
                                        });
                                        if (storeInRepository != null)
                                        {
                                            System.Xml.XmlElement storeInRepositoryInput = existingXmlData.Document.CreateElement("StoreInRepository");
                                            // Only the exact text "True" is shown as "Yes".
                                            if (storeInRepository.Value == "True")
                                            {
                                                storeInRepositoryInput.InnerText = "Yes";
                                            }
                                            else
                                            {
                                                storeInRepositoryInput.InnerText = "No";
                                            }

                                            activityDataNode.AppendChild(storeInRepositoryInput);
                                        }

                                        Ag.Core.Model.DotNet.Member targetFileName = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "TargetFileName";
                                        });
                                        if (targetFileName != null)
                                        {
                                            System.Xml.XmlElement targetFileNameInput = existingXmlData.Document.CreateElement("TargetFileName");
                                            targetFileNameInput.InnerText = targetFileName.Value;
                                            activityDataNode.AppendChild(targetFileNameInput);
                                        }

                                        Ag.Core.Model.DotNet.Member targetFilePath = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "TargetFilePath";
                                        });
                                        if (targetFilePath != null)
                                        {
                                            System.Xml.XmlElement targetFilePathInput = existingXmlData.Document.CreateElement("TargetFilePath");
                                            targetFilePathInput.InnerText = targetFilePath.Value;
                                            activityDataNode.AppendChild(targetFilePathInput);
                                        }

                                        Ag.Core.Model.DotNet.Member documentIdDest = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "DocumentId";
                                        });
                                        if (documentIdDest != null)
                                        {
                                            // This element is DocumentId with a capital D. XML
                                            // names are case-sensitive, so it is a different
                                            // element from documentId.
                                            System.Xml.XmlElement documentIdDestInput = existingXmlData.Document.CreateElement("DocumentId");
                                            documentIdDestInput.InnerText = documentIdDest.Value;
                                            activityDataNode.AppendChild(documentIdDestInput);
                                        }

                                        Ag.Core.Model.DotNet.Member folderId = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "FolderId";
                                        });
                                        if (folderId != null)
                                        {
                                            System.Xml.XmlElement folderIdInput = existingXmlData.Document.CreateElement("FolderId");
                                            folderIdInput.InnerText = folderId.Value;
                                            activityDataNode.AppendChild(folderIdInput);
                                        }

                                        Ag.Core.Model.DotNet.Member overwrite = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "Overwrite";
                                        });

                                        if (overwrite != null)
                                        {
                                            System.Xml.XmlElement overwriteInput = existingXmlData.Document.CreateElement("Overwrite");
                                            // Overwrite uses the same exact match as
                                            // StoreInRepository: only the text True maps to Yes.
                                            if (overwrite.Value == "True")
                                            {
                                                overwriteInput.InnerText = "Yes";
                                            }
                                            else
                                            {
                                                overwriteInput.InnerText = "No";
                                            }

                                            activityDataNode.AppendChild(overwriteInput);
                                        }

                                        Ag.Core.Model.DotNet.Member checkout = destinationInfo.Member.Find(delegate (Ag.Core.Model.DotNet.Member x)
                                        {
                                            return x.Name == "Checkout";
                                        });
                                        if (checkout != null)
                                        {
                                            System.Xml.XmlElement checkoutInput = existingXmlData.Document.CreateElement("Checkout");
                                            // Checkout follows the same rule, so a lower-case true
                                            // is shown as No.
                                            if (checkout.Value == "True")
                                            {
                                                checkoutInput.InnerText = "Yes";
                                            }
                                            else
                                            {
                                                checkoutInput.InnerText = "No";
                                            }

                                            activityDataNode.AppendChild(checkoutInput);
                                        }
                                    }
                                }
                                else if (dotNetActivity.MethodName == "AddDocument")
                                {
                                    ////Satrted AddDocument
                                    var addDocParameterNode = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    // AddDocument reads the site from integrationSiteIdentity,
                                    // while GetDocument and UpdateDocument read siteIdentity. All
                                    // three write an element named siteIdentity.
                                    var siteConfig = addDocParameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "integrationSiteIdentity";
                                    });
                                    if (siteConfig != null)
                                    {
                                        Ag.Core.Model.DotNet.Member siteIdentityValue = siteConfig.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Name";
                                        });
                                        System.Xml.XmlElement siteIdentityConfig = existingXmlData.Document.CreateElement("siteIdentity");
                                        siteIdentityConfig.InnerText = siteIdentityValue.Value;
                                        activityDataNode.AppendChild(siteIdentityConfig);
                                    }

                                    var addInputCollection = addDocParameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "addDocumentInput";
                                    });
                                    if (addInputCollection != null)
                                    {
                                        // For example, a PerceptiveDocumentId member with an empty
                                        // Value still writes an empty PerceptiveDocumentId element
                                        // but leaves this flag false, so the full set of upload
                                        // details follows. A member that has a value sets the flag
                                        // to true.
                                        bool captureProfileUsedForUpload = false;
                                        Ag.Core.Model.DotNet.Member perceptiveDocumentId = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "PerceptiveDocumentId";
                                        });

                                        // When an existing Perceptive document Id is mapped, the
                                        // upload targets that document. The capture profile,
                                        // destination, properties, overwrite and versioning
                                        // details below are then skipped.
                                        if (perceptiveDocumentId != null)
                                        {
                                            System.Xml.XmlElement documentIDInput = existingXmlData.Document.CreateElement("PerceptiveDocumentId");
                                            documentIDInput.InnerText = perceptiveDocumentId.Value;
                                            activityDataNode.AppendChild(documentIDInput);

                                            captureProfileUsedForUpload = !string.IsNullOrEmpty(perceptiveDocumentId.Value);
                                        }

                                        if (!captureProfileUsedForUpload)
                                        {
                                            Ag.Core.Model.DotNet.Member captureProfileId = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "CaptureProfileId";
                                            });

                                            if (captureProfileId != null)
                                            {
                                                System.Xml.XmlElement captureProfileIDInput = existingXmlData.Document.CreateElement("CaptureProfile");
                                                captureProfileIDInput.InnerText = captureProfileId.Value;
                                                activityDataNode.AppendChild(captureProfileIDInput);
                                            }
                                            else
                                            {
                                                // An empty CaptureProfile element is still written
                                                // so that the column is present when no profile is
                                                // mapped.
                                                System.Xml.XmlElement captureProfileIDInput = existingXmlData.Document.CreateElement("CaptureProfile");
                                                captureProfileIDInput.InnerText = string.Empty;
                                                activityDataNode.AppendChild(captureProfileIDInput);
                                            }

                                            Ag.Core.Model.DotNet.Member destinationLocation = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DestinationLocation";
                                            });

                                            System.Xml.XmlElement destinationLocationInput = existingXmlData.Document.CreateElement("DestinationLocation");
                                            // Convert.ToInt16 returns 0 for a null string and
                                            // throws on non-numeric text. The resulting number is
                                            // shown as the location enum's name.
                                            Ag.Core.Model.Enumerations.PerceptiveDocumentLocation destinationLocationEnum = (PerceptiveDocumentLocation)Convert.ToInt16(destinationLocation.Value, System.Globalization.CultureInfo.InvariantCulture);

                                            // Enum ToString returns the member name. A number that
                                            // matches no defined member is written as its digits.
                                            destinationLocationInput.InnerText = destinationLocationEnum.ToString();
                                            activityDataNode.AppendChild(destinationLocationInput);

                                            // NamedDrawer adds DrawerName, and Folder adds
                                            // FolderId and DocumentName. Other locations add
                                            // neither.
                                            if (destinationLocationEnum == Enumerations.PerceptiveDocumentLocation.NamedDrawer)
                                            {
                                                Ag.Core.Model.DotNet.Member drawerName = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                {
                                                    return y.Name == "DrawerName";
                                                });
                                                System.Xml.XmlElement drawerNameInput = existingXmlData.Document.CreateElement("DrawerName");
                                                drawerNameInput.InnerText = drawerName.Value;
                                                activityDataNode.AppendChild(drawerNameInput);
                                            }
                                            else if (destinationLocationEnum == Enumerations.PerceptiveDocumentLocation.Folder)
                                            {
                                                // For the Folder location, FolderId is written
                                                // before DocumentName, and both come from members of
                                                // addDocumentInput.
                                                Ag.Core.Model.DotNet.Member folderId = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                {
                                                    return y.Name == "FolderId";
                                                });
                                                System.Xml.XmlElement folderIdInput = existingXmlData.Document.CreateElement("FolderId");
                                                folderIdInput.InnerText = folderId.Value;
                                                activityDataNode.AppendChild(folderIdInput);

                                                Ag.Core.Model.DotNet.Member documentName = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                {
                                                    return y.Name == "DocumentName";
                                                });
                                                System.Xml.XmlElement documentNameInput = existingXmlData.Document.CreateElement("DocumentName");
                                                documentNameInput.InnerText = documentName.Value;
                                                activityDataNode.AppendChild(documentNameInput);
                                            }

                                            // DocumentProperties is a member whose SubMember list
                                            // holds one entry per property. Each entry is itself a
                                            // member, and the loop below reads its own SubMember
                                            // list by position.
                                            Ag.Core.Model.DotNet.MemberCollection documentsProperties = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DocumentProperties";
                                            }).SubMember;

                                            // Each DocumentProperty child goes into this container
                                            // rather than into activityDataNode. The properties
                                            // therefore nest as DocumentProperties, then
                                            // DocumentProperty, then Name and Value.
                                            System.Xml.XmlElement documentPropertiesInput = existingXmlData.Document.CreateElement("DocumentProperties");

                                            foreach (Ag.Core.Model.DotNet.Member documentProperties in documentsProperties)
                                            {
                                                // These elements are created for every entry but
                                                // attached only when the value is non-blank. For a
                                                // blank entry they never enter the tree.
                                                System.Xml.XmlElement documentPropertyInput = existingXmlData.Document.CreateElement("DocumentProperty");
                                                System.Xml.XmlElement nameInput = existingXmlData.Document.CreateElement("Name");
                                                System.Xml.XmlElement valueInput = existingXmlData.Document.CreateElement("Value");

                                                // Properties are read by position: SubMember[0] is
                                                // the name and SubMember[2] the value. Properties
                                                // with a blank value are left out, but the
                                                // DocumentProperties container is always appended.
                                                if (!string.IsNullOrWhiteSpace(documentProperties.SubMember[2].Value))
                                                {
                                                    nameInput.InnerText = documentProperties.SubMember[0].Value;
                                                    valueInput.InnerText = documentProperties.SubMember[2].Value;

                                                    documentPropertyInput.AppendChild(nameInput);
                                                    documentPropertyInput.AppendChild(valueInput);
                                                    documentPropertiesInput.AppendChild(documentPropertyInput);
                                                }
                                            }

                                            activityDataNode.AppendChild(documentPropertiesInput);

                                            // DocumentType sits between the document properties
                                            // and the custom properties, and it is written only
                                            // when a DocumentTypeName member exists.
                                            Ag.Core.Model.DotNet.Member documentTypeName = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DocumentTypeName";
                                            });
                                            if (documentTypeName != null)
                                            {
                                                System.Xml.XmlElement documentTypeInput = existingXmlData.Document.CreateElement("DocumentType");
                                                documentTypeInput.InnerText = documentTypeName.Value;
                                                activityDataNode.AppendChild(documentTypeInput);
                                            }

                                            // Custom properties use the same container pattern as
                                            // document properties, with an extra Type element in
                                            // each entry.
                                            Ag.Core.Model.DotNet.MemberCollection customProperties = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "CustomProperties";
                                            }).SubMember;

                                            System.Xml.XmlElement customPropertiesNodeInput = existingXmlData.Document.CreateElement("CustomProperties");

                                            foreach (Ag.Core.Model.DotNet.Member customProperty in customProperties)
                                            {
                                                System.Xml.XmlElement customPropertyInput = existingXmlData.Document.CreateElement("CustomProperty");
                                                System.Xml.XmlElement nameInput = existingXmlData.Document.CreateElement("Name");
                                                System.Xml.XmlElement typeInput = existingXmlData.Document.CreateElement("Type");
                                                System.Xml.XmlElement valueInput = existingXmlData.Document.CreateElement("Value");

                                                // Custom property positions differ from document
                                                // properties: [0] is the name, [3] the type and [4]
                                                // the value. Entries with a blank value are skipped.
                                                if (!string.IsNullOrWhiteSpace(customProperty.SubMember[4].Value))
                                                {
                                                    // For example, an entry whose SubMember[0], [3] and
                                                    // [4] values are Amount, Number and 10 becomes a
                                                    // CustomProperty with Name Amount, Type Number and
                                                    // Value 10.
                                                    nameInput.InnerText = customProperty.SubMember[0].Value; ////Name
                                                    typeInput.InnerText = customProperty.SubMember[3].Value; ////Type
                                                    valueInput.InnerText = customProperty.SubMember[4].Value; ////Value
                                                    customPropertyInput.AppendChild(nameInput);
                                                    customPropertyInput.AppendChild(typeInput);
                                                    customPropertyInput.AppendChild(valueInput);
                                                    customPropertiesNodeInput.AppendChild(customPropertyInput);
                                                }
                                            }

                                            activityDataNode.AppendChild(customPropertiesNodeInput);
                                        }

                                        Ag.Core.Model.DotNet.Member documentSourceLocation = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentSourceLocation";
                                        });

                                        System.Xml.XmlElement documentSourceLocationInput = existingXmlData.Document.CreateElement("DocumentSourceLocation");
                                        // The source location is documented whether or not a
                                        // capture profile was used. FilePath adds Path, and
                                        // DocumentRepository adds DocumentId and FileType.
                                        Ag.Core.Model.Enumerations.DocumentLocation documentSourceLocationEnum = (DocumentLocation)Convert.ToInt16(documentSourceLocation.Value, System.Globalization.CultureInfo.InvariantCulture);
                                        documentSourceLocationInput.InnerText = documentSourceLocationEnum.ToString();

                                        activityDataNode.AppendChild(documentSourceLocationInput);
                                        // For FilePath, the Path sub-member of SourceDocument is
                                        // written. Locations other than FilePath and
                                        // DocumentRepository add no further source elements.
                                        if (documentSourceLocationEnum == DalsaTix.Core.Model.Enumerations.DocumentLocation.FilePath)
                                        {
                                            Ag.Core.Model.DotNet.Member filePath = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "SourceDocument";
                                            }).SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "Path";
                                            });
                                            System.Xml.XmlElement filePathInput = existingXmlData.Document.CreateElement("Path");
                                            filePathInput.InnerText = filePath.Value;
                                            activityDataNode.AppendChild(filePathInput);
                                        }
                                        else if (documentSourceLocationEnum == DalsaTix.Core.Model.Enumerations.DocumentLocation.DocumentRepository)
                                        {
                                            // For DocumentRepository, the DocumentId and FileType
                                            // sub-members of SourceDocument are written, in that
                                            // order.
                                            Ag.Core.Model.DotNet.Member repositoryDoc = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "SourceDocument";
                                            });
                                            Ag.Core.Model.DotNet.Member documentId = repositoryDoc.SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DocumentId";
                                            });
                                            System.Xml.XmlElement documentIDInput = existingXmlData.Document.CreateElement("DocumentId");
                                            documentIDInput.InnerText = documentId.Value;
                                            activityDataNode.AppendChild(documentIDInput);

                                            Ag.Core.Model.DotNet.Member fileType = repositoryDoc.SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "FileType";
                                            });
                                            System.Xml.XmlElement fileTypeInput = existingXmlData.Document.CreateElement("FileType");
                                            // FileType is shown here as the enum name, whereas
                                            // other blocks use the enum description.
                                            fileTypeInput.InnerText = ((DocumentFileType)Convert.ToInt16(fileType.Value, System.Globalization.CultureInfo.InvariantCulture)).ToString();
                                            activityDataNode.AppendChild(fileTypeInput);
                                        }

                                        // The flag is checked a second time so that Overwrite and
                                        // VersionControl come after the source location elements,
                                        // yet are still left out when an existing document Id was
                                        // given.
                                        if (!captureProfileUsedForUpload)
                                        {
                                            Ag.Core.Model.DotNet.Member overwrite =
                                            addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "Overwrite";
                                            });
                                            if (overwrite != null)
                                            {
                                                System.Xml.XmlElement overwriteInput = existingXmlData.Document.CreateElement("Overwrite");
                                                // Convert.ToBoolean accepts only "True" or "False"
                                                // in any letter case and throws otherwise. The
                                                // output is normalized to "True" or "False".
                                                bool isOverwrite = Convert.ToBoolean(overwrite.Value, System.Globalization.CultureInfo.InvariantCulture);
                                                overwriteInput.InnerText = isOverwrite.ToString();
                                                activityDataNode.AppendChild(overwriteInput);
                                            }

                                            Ag.Core.Model.DotNet.Member versionControl = addInputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "VersionControl";
                                            });
                                            if (versionControl != null)
                                            {
                                                System.Xml.XmlElement versionControlInput = existingXmlData.Document.CreateElement("VersionControl");
                                                // The version control number is parsed by the same
                                                // Convert.ToInt16 rules as the location values, cast
                                                // to PerceptiveDocumentVersioningState and written
                                                // as the member name.
                                                PerceptiveDocumentVersioningState versionControlEnum = (PerceptiveDocumentVersioningState)Convert.ToInt16(versionControl.Value, System.Globalization.CultureInfo.InvariantCulture);
                                                versionControlInput.InnerText = versionControlEnum.ToString();
                                                activityDataNode.AppendChild(versionControlInput);
                                            }
                                        }
                                    }

                                    // Return values are looked up under "Return Value", not
                                    // "Return Parameter" as in the other Perceptive methods.
                                    var perceptiveDocId = addDocParameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "Return Value";
                                    });

                                    // The Return Value parameter is looked up whether or not
                                    // addDocumentInput exists. The returned documentId and pageId
                                    // follow whatever input details were written.
                                    Ag.Core.Model.DotNet.Member documentIdValue = perceptiveDocId.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "DocumentId";
                                    });

                                    if (documentIdValue != null)
                                    {
                                        System.Xml.XmlElement documentIdReturn = existingXmlData.Document.CreateElement("documentId");
                                        documentIdReturn.InnerText = documentIdValue.Value;
                                        activityDataNode.AppendChild(documentIdReturn);
                                    }

                                    Ag.Core.Model.DotNet.Member pageIdValue = perceptiveDocId.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                    {
                                        return y.Name == "PageId";
                                    });

                                    if (pageIdValue != null)
                                    {
                                        System.Xml.XmlElement pageIdReturn = existingXmlData.Document.CreateElement("pageId");
                                        pageIdReturn.InnerText = pageIdValue.Value;
                                        activityDataNode.AppendChild(pageIdReturn);
                                    }
                                }
                                else if (dotNetActivity.MethodName == "UpdateDocument")
                                {
                                    // UpdateDocument reads the site from siteIdentity and every
                                    // other detail from the documentInput parameter.
                                    var parameterNode = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));

                                    var siteConfig = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "siteIdentity";
                                    });
                                    if (siteConfig != null)
                                    {
                                        Ag.Core.Model.DotNet.Member siteIdentityValue = siteConfig.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Name";
                                        });
                                        System.Xml.XmlElement siteIdentityConfig = existingXmlData.Document.CreateElement("siteIdentity");
                                        siteIdentityConfig.InnerText = siteIdentityValue.Value;
                                        activityDataNode.AppendChild(siteIdentityConfig);
                                    }

                                    var updateDocumentInput = parameterNode.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "documentInput";
                                    });
                                    // Without a documentInput parameter, UpdateDocument writes
                                    // only siteIdentity, if present.
                                    if (updateDocumentInput != null)
                                    {
                                        Ag.Core.Model.DotNet.Member documentId = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "PerceptiveContentDocumentId";
                                        });
                                        // The element name PerceptiveContentDocumentId matches the
                                        // member name. GetDocument, by contrast, writes
                                        // PerceptiveDocumentId.
                                        System.Xml.XmlElement documentIdInput = existingXmlData.Document.CreateElement("PerceptiveContentDocumentId");
                                        documentIdInput.InnerText = documentId.Value;
                                        activityDataNode.AppendChild(documentIdInput);

                                        Ag.Core.Model.DotNet.Member changeLocationValue = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "ChangeLocation";
                                        });
                                        System.Xml.XmlElement changeLocation = existingXmlData.Document.CreateElement("ChangeLocation");
                                        bool isDocLocationChanged = false;
                                        // Location details are written only when ChangeLocation is
                                        // exactly "True".
                                        if (changeLocationValue.Value == "True")
                                        {
                                            changeLocation.InnerText = "Yes";
                                            isDocLocationChanged = true;
                                        }
                                        else
                                        {
                                            changeLocation.InnerText = "No";
                                        }

                                        activityDataNode.AppendChild(changeLocation);

                                        // Start GetLocation Values
                                        if (isDocLocationChanged)
                                        {
                                            Ag.Core.Model.DotNet.Member documentSourceLocation = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DocumentSourceLocation";
                                            });
                                            System.Xml.XmlElement documentSourceLocationDrawerInput = existingXmlData.Document.CreateElement("DocumentSourceLocation");
                                            // The location number is cast to
                                            // PerceptiveDocumentLocation, the same enum
                                            // AddDocument uses, and written as the member name.
                                            Ag.Core.Model.Enumerations.PerceptiveDocumentLocation documentSourceLocationEnum = (PerceptiveDocumentLocation)Convert.ToInt16(documentSourceLocation.Value, System.Globalization.CultureInfo.InvariantCulture);
                                            documentSourceLocationDrawerInput.InnerText = documentSourceLocationEnum.ToString();
                                            activityDataNode.AppendChild(documentSourceLocationDrawerInput);

                                            // DrawerName is written for every changed location,
                                            // and FolderId follows it only for the Folder
                                            // location. In AddDocument, by contrast, DrawerName
                                            // appears only for NamedDrawer.
                                            Ag.Core.Model.DotNet.Member drawerName = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                            {
                                                return y.Name == "DrawerName";
                                            });
                                            System.Xml.XmlElement drawerNameInput = existingXmlData.Document.CreateElement("DrawerName");
                                            drawerNameInput.InnerText = drawerName.Value;
                                            activityDataNode.AppendChild(drawerNameInput);

                                            if (documentSourceLocationEnum == Enumerations.PerceptiveDocumentLocation.Folder)
                                            {
                                                Ag.Core.Model.DotNet.Member folderId = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                                {
                                                    return y.Name == "FolderId";
                                                });

                                                System.Xml.XmlElement folderIdInput = existingXmlData.Document.CreateElement("FolderId");
                                                folderIdInput.InnerText = folderId.Value;
                                                activityDataNode.AppendChild(folderIdInput);
                                            }
                                        }

                                        // DocumentName is written whether or not the location
                                        // changed.
                                        Ag.Core.Model.DotNet.Member documentName = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentName";
                                        });
                                        System.Xml.XmlElement documentNameInput = existingXmlData.Document.CreateElement("DocumentName");
                                        documentNameInput.InnerText = documentName.Value;
                                        activityDataNode.AppendChild(documentNameInput);

                                        Ag.Core.Model.DotNet.Member sourceDocuments = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "SourceDocument";
                                        });
                                        // Source document members are read by position: [0] is the
                                        // file type, [1] the path and [2] the document Id.
                                        Ag.Core.Model.DotNet.Member fileTypeValue = sourceDocuments.SubMember[0];
                                        Ag.Core.Model.DotNet.Member filePath = sourceDocuments.SubMember[1];
                                        Ag.Core.Model.DotNet.Member documentId1 = sourceDocuments.SubMember[2];

                                        // One SourceDocument element is created and reused by the
                                        // checks below. The Path, FileType and DocumentId elements
                                        // are filled first so that their InnerText can drive those
                                        // checks.
                                        System.Xml.XmlElement sourceDocument = existingXmlData.Document.CreateElement("SourceDocument");
                                        System.Xml.XmlElement filePathinput = existingXmlData.Document.CreateElement("Path");
                                        filePathinput.InnerText = filePath.Value;

                                        System.Xml.XmlElement fileTypeinput = existingXmlData.Document.CreateElement("FileType");
                                        fileTypeinput.InnerText = fileTypeValue.Value;

                                        System.Xml.XmlElement documentId2input = existingXmlData.Document.CreateElement("DocumentId");
                                        documentId2input.InnerText = documentId1.Value;

                                        // All three empty, with file type "-1", means no source
                                        // document and yields "None".
                                        if (string.IsNullOrEmpty(filePathinput.InnerText) && string.IsNullOrEmpty(documentId2input.InnerText) && fileTypeinput.InnerText == "-1")
                                        {
                                            // When path and Id are both empty but the file type is
                                            // anything other than -1, none of the three checks
                                            // runs and no SourceDocument element is written.
                                            sourceDocument.InnerText = "None";
                                            activityDataNode.AppendChild(sourceDocument);
                                        }

                                        // The same sourceDocument element may be appended more
                                        // than once. AppendChild moves a node that is already in
                                        // the tree, so a single element remains and its text is
                                        // the last one set. The order of these three checks
                                        // therefore decides which label wins.
                                        if (!string.IsNullOrEmpty(filePathinput.InnerText))
                                        {
                                            sourceDocument.InnerText = "FilePath";
                                            activityDataNode.AppendChild(sourceDocument);
                                            activityDataNode.AppendChild(filePathinput);
                                        }

                                        // For example, with Path in.pdf and DocumentId 42, the
                                        // first check appends SourceDocument and Path. This check
                                        // then relabels SourceDocument, moves it to the end and
                                        // adds DocumentId and FileType, giving the order Path,
                                        // SourceDocument reading Document Repository, DocumentId,
                                        // FileType.
                                        if (!string.IsNullOrEmpty(documentId2input.InnerText))
                                        {
                                            sourceDocument.InnerText = "Document Repository";
                                            activityDataNode.AppendChild(sourceDocument);
                                            activityDataNode.AppendChild(documentId2input);
                                            // The file type is shown only for repository sources,
                                            // and it is converted from its number to the enum
                                            // description.
                                            short fileTypeInputEnu = short.Parse(fileTypeValue.Value, System.Globalization.CultureInfo.InvariantCulture);
                                            // The FileType element, filled with the raw number
                                            // above, now gets the enum description instead. A
                                            // file-path source never writes FileType.
                                            fileTypeinput.InnerText = ((DocumentFileType)fileTypeInputEnu).GetEnumDescription();
                                            activityDataNode.AppendChild(fileTypeinput);
                                        }

                                        // The member read here is named DocumentType, whereas
                                        // AddDocument reads DocumentTypeName.
                                        Ag.Core.Model.DotNet.Member documentTypeName = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentType";
                                        });

                                        ////Document Type
                                        System.Xml.XmlElement documentTypeNameInput = existingXmlData.Document.CreateElement("DocumentType");
                                        documentTypeNameInput.InnerText = documentTypeName.Value;
                                        activityDataNode.AppendChild(documentTypeNameInput);

                                        Ag.Core.Model.DotNet.MemberCollection activityDocumentsProperties = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentProperties";
                                        }).SubMember;
                                        {
                                            ////Start DocumentProperties
                                            System.Xml.XmlElement documentPropertiesInput = existingXmlData.Document.CreateElement("DocumentProperties");

                                            foreach (Ag.Core.Model.DotNet.Member documentProperties in activityDocumentsProperties)
                                            {
                                                System.Xml.XmlElement documentPropertyInput = existingXmlData.Document.CreateElement("DocumentProperty");
                                                System.Xml.XmlElement nameInput = existingXmlData.Document.CreateElement("Name");
                                                System.Xml.XmlElement valueInput = existingXmlData.Document.CreateElement("Value");

                                                // Inclusion depends on SubMember[2] being non-blank,
                                                // while the displayed value is taken from
                                                // SubMember[3]. The name comes from SubMember[0].
                                                if (!string.IsNullOrWhiteSpace(documentProperties.SubMember[2].Value))
                                                {
                                                    // For example, an entry whose SubMember[0] is
                                                    // Reference, whose [2] is non-blank and whose [3] is
                                                    // 1001 becomes a DocumentProperty with Name
                                                    // Reference and Value 1001.
                                                    nameInput.InnerText = documentProperties.SubMember[0].Value; //// Document Property Name
                                                    valueInput.InnerText = documentProperties.SubMember[3].Value; //// Document Property Value
                                                    documentPropertyInput.AppendChild(nameInput);
                                                    documentPropertyInput.AppendChild(valueInput);
                                                    documentPropertiesInput.AppendChild(documentPropertyInput);
                                                }
                                            }

                                            activityDataNode.AppendChild(documentPropertiesInput);
                                        }
                                        //// Ended DocumentProperties

                                        //// Starting CustomProperties
                                        Ag.Core.Model.DotNet.MemberCollection customProperties = updateDocumentInput.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "CustomProperties";
                                        }).SubMember;
                                        {
                                            // The custom properties container is appended even
                                            // when no entry passes the non-blank check.
                                            System.Xml.XmlElement customPropertiesInput = existingXmlData.Document.CreateElement("CustomProperties");
                                            foreach (Ag.Core.Model.DotNet.Member customProperty in customProperties)
                                            {
                                                System.Xml.XmlElement customPropertyInput = existingXmlData.Document.CreateElement("CustomProperty");
                                                System.Xml.XmlElement nameInput = existingXmlData.Document.CreateElement("Name");
                                                System.Xml.XmlElement typeInput = existingXmlData.Document.CreateElement("Type");
                                                System.Xml.XmlElement valueInput = existingXmlData.Document.CreateElement("Value");

                                                // For update, custom property positions are [0]
                                                // name, [2] type and [3] value, which is one lower
                                                // than in AddDocument.
                                                if (!string.IsNullOrWhiteSpace(customProperty.SubMember[3].Value))
                                                {
                                                    nameInput.InnerText = customProperty.SubMember[0].Value; //// Name
                                                    typeInput.InnerText = customProperty.SubMember[2].Value; //// Type
                                                    valueInput.InnerText = customProperty.SubMember[3].Value; //// Value
                                                    customPropertyInput.AppendChild(nameInput);
                                                    customPropertyInput.AppendChild(typeInput);
                                                    customPropertyInput.AppendChild(valueInput);
                                                    customPropertiesInput.AppendChild(customPropertyInput);
                                                }
                                            }

                                            activityDataNode.AppendChild(customPropertiesInput);
                                        }
                                        //// Ended CustomProperties
                                    }
                                }
                                else if (dotNetActivity.MethodName == "FindDocuments")
                                {
                                    //// Started FindDocuments
                                    parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    string query = string.Empty;
                                    // positionCounter numbers the Fields entries from zero in the
                                    // order they appear, matching the placeholders {0}, {1} and so
                                    // on.
                                    int positionCounter = 0;
                                    var inputCollection = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "findDocumentsInput";
                                    });

                                    if (inputCollection != null)
                                    {
                                        // The view is written as the Id sub-member of
                                        // ViewIdentity, not as a name.
                                        Ag.Core.Model.DotNet.Member viewIdentity = inputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "ViewIdentity";
                                        }).SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Id";
                                        });

                                        System.Xml.XmlElement viewIDInput = existingXmlData.Document.CreateElement("viewId");
                                        viewIDInput.InnerText = viewIdentity.Value;
                                        activityDataNode.AppendChild(viewIDInput);

                                        Ag.Core.Model.DotNet.Member documentTypeId = inputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentTypeId";
                                        });

                                        // documentTypeId copies the value of the DocumentTypeId
                                        // member unchanged.
                                        System.Xml.XmlElement documentTypeIdInput = existingXmlData.Document.CreateElement("documentTypeId");
                                        documentTypeIdInput.InnerText = documentTypeId.Value;
                                        activityDataNode.AppendChild(documentTypeIdInput);

                                        Ag.Core.Model.DotNet.Member queryValue = inputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Query";
                                        });

                                        Ag.Core.Model.DotNet.Member queryParams = inputCollection.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "Fields";
                                        });

                                        System.Xml.XmlElement queryParamInput = existingXmlData.Document.CreateElement("query");
                                        // The query template uses positional placeholders filled
                                        // from Fields in order. Field n replaces "{n}", and then
                                        // doubled braces become square brackets and the
                                        // "perceptivecontent:" prefix is removed. For example,
                                        // "{{perceptivecontent:name}} = '{0}'" with a field value
                                        // of "A" becomes "[name] = A" once quotes are stripped
                                        // below.
                                        query = queryValue.Value;

                                        // For example, take Query {{perceptivecontent:a}} = '{0}'
                                        // AND {{perceptivecontent:b}} = '{1}' with field values X
                                        // and Y. The first pass inserts X and converts both names
                                        // in braces, the second inserts Y, and after the quotes
                                        // are removed the text is [a] = X AND [b] = Y.
                                        foreach (Ag.Core.Model.DotNet.Member queryParam in queryParams.SubMember)
                                        {
                                            Ag.Core.Model.DotNet.Member queryParamValue = queryParam.SubMember.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member x)
                                            {
                                                return x.Name == "Value";
                                            });

                                            // The placeholder index is formatted with the current
                                            // culture, and the field's Value member must exist for
                                            // the replacement.
                                            query = query.Replace("{" + positionCounter.ToString(System.Globalization.CultureInfo.CurrentCulture) + "}", queryParamValue.Value);
                                            // Brace conversion runs only inside the loop. With no
                                            // Fields, doubled braces and the prefix are left as
                                            // they are.
                                            query = query.Replace("{{", "[").Replace("}}", "]").Replace("perceptivecontent:", string.Empty);
                                            // The counter advances once per field. A field whose
                                            // placeholder does not appear in the query is simply
                                            // not inserted.
                                            positionCounter++;
                                        }

                                        // All single quotes are removed, including any that appear
                                        // inside the substituted field values.
                                        query = query.Replace("'", string.Empty);
                                        queryParamInput.InnerText = query;
                                        activityDataNode.AppendChild(queryParamInput);
                                    }

                                    var returnParameterNode = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                    {
                                        return x.Name == "Return Parameter";
                                    });
                                    // The DocumentIds and NumberOfDocuments members of the Return
                                    // Parameter are copied unchanged into documentIds and
                                    // numberOfDocuments.
                                    if (returnParameterNode != null)
                                    {
                                        Ag.Core.Model.DotNet.Member documentIds = returnParameterNode.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "DocumentIds";
                                        });
                                        System.Xml.XmlElement documentIdReturn = existingXmlData.Document.CreateElement("documentIds");
                                        documentIdReturn.InnerText = documentIds.Value;
                                        activityDataNode.AppendChild(documentIdReturn);

                                        Ag.Core.Model.DotNet.Member numberOfDocuments = returnParameterNode.Member.FirstOrDefault(delegate (Ag.Core.Model.DotNet.Member y)
                                        {
                                            return y.Name == "NumberOfDocuments";
                                        });
                                        System.Xml.XmlElement numberOfDocumentsNode = existingXmlData.Document.CreateElement("numberOfDocuments");
                                        numberOfDocumentsNode.InnerText = numberOfDocuments.Value;
                                        activityDataNode.AppendChild(numberOfDocumentsNode);
                                    }
                                }
                            }

                            // Email Integration
                            if ((dotNetActivity.ClassName == "TaldeRo.Sdk.ServerService") && dotNetActivity.MethodName == "SendEmail")
                            {
                                // ServerService covers both AutoStore and SendEmail, and their
                                // method names differ, so only one of those two blocks runs for an
                                // activity. The email helper receives the DotNetActivity itself
                                // rather than a deserialized collection.
                                this.DocumentEmailNode(existingXmlData, activityDataNode, dotNetActivity);
                            }

                            // Generative AI
                            if ((dotNetActivity.ClassName == "TaldeRo.Sdk.AIService") && dotNetActivity.MethodName == "ExecuteGenerativeAIPrompt")
                            {
                                // The four AIService checks test different method names, so at
                                // most one of these helpers runs. Like the email helper, they
                                // receive the activity object instead of a deserialized
                                // collection.
                                this.DocumentGenerativeAINode(existingXmlData, activityDataNode, dotNetActivity);
                            }

                            // RAG Data Input
                            if ((dotNetActivity.ClassName == "TaldeRo.Sdk.AIService") && dotNetActivity.MethodName == "ExecuteAddUpdateDocsRagActivity")
                            {
                                this.DocumentAddToKnowledgeBaseNode(existingXmlData, activityDataNode, dotNetActivity);
                            }

                            // Delete Data From RAG
                            if ((dotNetActivity.ClassName == "TaldeRo.Sdk.AIService") && dotNetActivity.MethodName == "ExecuteDeleteDocsRagActivity")
                            {
                                this.DocumentDeleteFromKnowledgeBaseNode(existingXmlData, activityDataNode, dotNetActivity);
                            }

                            // RAG Search
                            if ((dotNetActivity.ClassName == "TaldeRo.Sdk.AIService") && dotNetActivity.MethodName == "ExecuteRagSearch2")
                            {
                                this.DocumentSearchKnowledgeBaseNode(existingXmlData, activityDataNode, dotNetActivity);
                            }

                            // Calculation Node
                            if ((dotNetActivity.DesignTimeType == (short)NodeType.ExpressionActivity))
                            {
                                // This block keys on DesignTimeType equal to the
                                // ExpressionActivity value, not on class or method name. It can
                                // therefore add expressionnodescripts next to any other block that
                                // matched.
                                parameters parameterCollection = (parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters));
                                Parameter calculationInputCollection = parameterCollection.param.Find(delegate (Ag.Core.Model.DotNet.Parameter x)
                                {
                                    return x.Name == "CalculationNode";
                                });

                                if (calculationInputCollection != null)
                                {
                                    System.Xml.XmlElement listOfScripts = existingXmlData.Document.CreateElement("expressionnodescripts");
                                    // Each entry of CalculationScriptCollection describes one
                                    // script through its TargetVariable and Script sub-members.
                                    DotNet.MemberCollection calculationScriptCollection = calculationInputCollection.Member.Find(delegate (DotNet.Member x)
                                    {
                                        return x.Name == "CalculationScriptCollection";
                                    }).SubMember;

                                    foreach (Member calculationScript in calculationScriptCollection)
                                    {
                                        System.Xml.XmlElement expressionScript = existingXmlData.Document.CreateElement("expressionnodescript");
                                        // The target variable text is the Value sub-member of
                                        // TargetVariable, written as stored. The Id-to-name
                                        // replacement below is not applied to it.
                                        Member fieldName = calculationScript.SubMember.Find(delegate (Member i)
                                        {
                                            return i.Name == "TargetVariable";
                                        }).SubMember.Find(delegate (Member i)
                                        {
                                            return i.Name == "Value";
                                        });

                                        System.Xml.XmlElement scriptTargetVariable = existingXmlData.Document.CreateElement("targetvariable");
                                        scriptTargetVariable.InnerText = fieldName.Value;
                                        expressionScript.AppendChild(scriptTargetVariable);

                                        System.Xml.XmlElement script = existingXmlData.Document.CreateElement("script");
                                        Member scriptField = calculationScript.SubMember.Find((delegate (Member i)
                                        {
                                            return i.Name == "Script";
                                        }));
                                        string scriptValue = string.Empty;

                                        // An empty script stays empty. Otherwise the stored rule
                                        // is converted to its expression script text.
                                        if (!string.IsNullOrEmpty(scriptField.Value))
                                        {
                                            // ConvertRule is given the Expression editor type and
                                            // an empty RuleInputCollection, and only the Script
                                            // text of its result is kept.
                                            Rule tempRule = new Rule();
                                            scriptValue = tempRule.ConvertRule(scriptField.Value, Enumerations.RuleEditorType.Expression, new Rules.RuleInputCollection()).Script;
                                        }

                                        // Variables appear in the script as Ids wrapped in "¬".
                                        // Each one is replaced by its display name, so "¬ABC¬ + 1"
                                        // becomes "Total + 1" for a variable with Id ABC named
                                        // Total. Ids of variables outside InputVariables remain as
                                        // they are.
                                        foreach (Variable tempVariable in this.InputVariables)
                                        {
                                            scriptValue = scriptValue.Replace("¬" + tempVariable.Identity.Id + "¬", tempVariable.Identity.Name);
                                        }

                                        script.InnerText = scriptValue;
                                        expressionScript.AppendChild(script);

                                        // Each expressionnodescript is nested under listOfScripts.
                                        // The container is appended after the loop, so it appears
                                        // even when the collection holds no scripts.
                                        listOfScripts.AppendChild(expressionScript);
                                    }

                                    activityDataNode.AppendChild(listOfScripts);
                                }
                            }

                            // Azure Storage Integration Import
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CloudStorageService" && dotNetActivity.MethodName == "ExecuteAzureBlobStorageImportActivity")
                            {
                                // The import branch and the export branch below test different
                                // method names, so at most one of them runs.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                DotNet.MemberCollection siteIdentityCollection = null;

                                // SingleOrDefault throws if the parameter or member name occurs
                                // more than once. A missing parameter or member makes the chain
                                // null, so the pattern test fails and no site details are written.
                                if (parameterCollection.param.SingleOrDefault<Parameter>(param => param.Name == "azureStorageImportSettings")?.Member.SingleOrDefault<Member>(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase))?.SubMember is DotNet.MemberCollection subMemberCollection)
                                {
                                    siteIdentityCollection = subMemberCollection;
                                }

                                if (siteIdentityCollection != null)
                                {
                                    // AppendSiteIdentityDetails receives the SubMember collection
                                    // of integrationSiteIdentity, and its elements come before the
                                    // import details.
                                    this.AppendSiteIdentityDetails(siteIdentityCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "ExecuteAzureBlobStorageImportActivity")
                                {
                                    this.DocumentAzureBlobStorageImportNode(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // Azure Storage Integration Export
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.CloudStorageService" && dotNetActivity.MethodName == "ExecuteAzureBlobStorageExportActivity")
                            {
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                DotNet.MemberCollection siteIdentityCollection = null;

                                // Same lookup as for import, but under the export settings
                                // parameter.
                                if (parameterCollection.param.SingleOrDefault<Parameter>(param => param.Name == "azureStorageExportSettings")?.Member.SingleOrDefault<Member>(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase))?.SubMember is DotNet.MemberCollection subMemberCollection)
                                {
                                    siteIdentityCollection = subMemberCollection;
                                }

                                if (siteIdentityCollection != null)
                                {
                                    // As with import, the site identity details come before the
                                    // output of DocumentAzureBlobStorageExportNode.
                                    this.AppendSiteIdentityDetails(siteIdentityCollection, existingXmlData, activityDataNode);
                                }

                                if (dotNetActivity.MethodName == "ExecuteAzureBlobStorageExportActivity")
                                {
                                    this.DocumentAzureBlobStorageExportNode(parameterCollection, existingXmlData, activityDataNode);
                                }
                            }

                            // Trim
                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService" && dotNetActivity.MethodName == "CreateFolder2")
                            {
                                // TrimIntegrationService's CreateFolder2 is documented by
                                // DocumentCreateFolderNode, which is not the CreateFolder handler
                                // used by the other classes.
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                this.DocumentCreateFolderNode(parameterCollection, existingXmlData, activityDataNode);
                            }

                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService")
                            {
                                if (dotNetActivity.MethodName == "AddDocument2" || dotNetActivity.MethodName == "CheckIn2")
                                {
                                    parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                    this.DocumentAddDocumentNode(parameterCollection, existingXmlData, activityDataNode);

                                    // CheckIn2 writes the same details as AddDocument2, plus a
                                    // CheckInDocument flag that marks the check-in.
                                    if (dotNetActivity.MethodName == "CheckIn2")
                                    {
                                        System.Xml.XmlElement chkinDocument = existingXmlData.Document.CreateElement("CheckInDocument");
                                        chkinDocument.InnerText = "True";
                                        activityDataNode.AppendChild(chkinDocument);
                                    }
                                }
                            }

                            if (dotNetActivity.ClassName == "TaldeRo.Sdk.TrimIntegrationService" && dotNetActivity.MethodName == "CheckoutDocument")
                            {
                                parameters parameterCollection = ((parameters)XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters)));
                                // CheckoutDocument reuses DocumentGetDocumentNode, so its output
                                // has the same shape as that helper produces for the other
                                // callers.
                                this.DocumentGetDocumentNode(parameterCollection, existingXmlData, activityDataNode);
                            }
                        }
                    }

                    break;
                // All these capture and processing types document only their first Folder or
                // Document input. Without one they add nothing.
                case NodeType.ExtractionCaptureActivity:
                // Through case fall-through these node types share one body. Adding a type to this
                // list gives it the same input documentation.
                case NodeType.ValidationCaptureActivity:
                case NodeType.VerificationCaptureActivity:
                case NodeType.DocumentReviewCaptureActivity:
                case NodeType.PDFGenerationActivity:
                case NodeType.ImageProcessing:
                case NodeType.Composite:
                case NodeType.Delete:
                case NodeType.ImageQualityAnalysis:
                case NodeType.OCRActivity:
                    // The first input of type Folder or Document is used. Any further matching
                    // inputs are not documented.
                    Variable extractionSessionInputVariable = this.InputVariables.Find(delegate (Variable x)
                    {
                        return x.VariableType == Enumerations.VariableType.Folder || x.VariableType == Enumerations.VariableType.Document;
                    });
                    if (extractionSessionInputVariable == null)
                    {
                        return;
                    }

                    // The same input element pair as in the capture and DotNet cases is written,
                    // name first and type second.
                    var inputDocumentorFolderExt = existingXmlData.Document.CreateElement("inputdocumetorfoldervarid");
                    inputDocumentorFolderExt.InnerText = extractionSessionInputVariable.Identity.Name;
                    activityDataNode.AppendChild(inputDocumentorFolderExt);

                    var extractionSessionInputVarType = existingXmlData.Document.CreateElement("inputdocumetorfoldervartype");
                    extractionSessionInputVarType.InnerText = extractionSessionInputVariable.VariableType.ToString();
                    activityDataNode.AppendChild(extractionSessionInputVarType);

                    break;

                case NodeType.CCMPack:
                    // CCM pack and distribute node types reuse the same detail writers as the CCM
                    // integration service methods.
                    var ccmPackActivity = this as DotNetActivity;

                    // If the node is not a DotNetActivity instance, the cast yields null and
                    // nothing is added for the CCM pack node.
                    if (ccmPackActivity != null)
                    {
                        // This is the same pack helper that the CCMIntegrationService branch calls
                        // for ExecuteCCMPackActivity.
                        parameters ccmParams = (parameters)XmlConverter.ConvertFromXml(ccmPackActivity.ParamsMappingXML, typeof(parameters));
                        this.DocumentCCMPackActivity(ccmParams, existingXmlData, activityDataNode);
                    }

                    break;

                case NodeType.CCMDistribute:
                    var ccmDistrActivity = this as DotNetActivity;

                    if (ccmDistrActivity != null)
                    {
                        // The distribute node likewise reuses DocumentCCMDistributeActivity, and
                        // it gets nothing when the cast yields null.
                        parameters ccmParams = (parameters)XmlConverter.ConvertFromXml(ccmDistrActivity.ParamsMappingXML, typeof(parameters));
                        this.DocumentCCMDistributeActivity(ccmParams, existingXmlData, activityDataNode);
                    }

                    break;

                case NodeType.GarrotixSignDocuments:
                    // The cast is direct, so for this node type ActivitySettings must hold a
                    // SignDocumentsActivitySettings, and any other type throws
                    // InvalidCastException. Because the settings are used here, the settingsxml
                    // element was written for this node as well.
                    var sdActivitySetting = (SignDocumentsActivitySettings)this.ActivitySettings;
                    // TemplateType selects which of the two template objects supplies the subject
                    // rule. Every value other than the one tested uses GeneratedDocumentTemplate.
                    var localeSettingNode = existingXmlData.Document.CreateElement("signdocemailsubject");
                    //// EmailSubjectRule can be null if child nodes are deleted of main node (Eg. Signers), thus a null check is also
                    //// required to avoid exception.
                    var emailSubjectExpression = sdActivitySetting.TemplateType == GarrotixTemplateType.GarrotixTemplate ?
                                                 sdActivitySetting.GarrotixTemplate.EmailSubjectRule :
                                                 sdActivitySetting.GeneratedDocumentTemplate.EmailSubjectRule;
                    // A null rule, or a rule with a null Script, gives an empty subject. That
                    // empty string still passes through this.GetFormattedText before it is stored.
                    var emailSubject = emailSubjectExpression != null && emailSubjectExpression.Script != null ?
                                      DynamicInlineText.GetFormattedText(emailSubjectExpression) : string.Empty;
                    // The inline-text formatter output goes through this node's GetFormattedText
                    // before being stored as element text.
                    localeSettingNode.InnerText = this.GetFormattedText(emailSubject);
                    // The subject element is appended before the body element, so the two always
                    // appear in that order.
                    activityDataNode.AppendChild(localeSettingNode);

                    // The body is built the same way as the subject, from the EmailBodyRule of the
                    // template that TemplateType selects.
                    var languageSettingNode = existingXmlData.Document.CreateElement("signdocemailbody");
                    //// EmailBodyRule can be null if child nodes are deleted of main node (Eg. Signers), thus a null check is also
                    //// required to avoid exception.
                    var emailBodyExpression = sdActivitySetting.TemplateType == GarrotixTemplateType.GarrotixTemplate ?
                                              sdActivitySetting.GarrotixTemplate.EmailBodyRule :
                                              sdActivitySetting.GeneratedDocumentTemplate.EmailBodyRule;
                    var emailBody = emailBodyExpression != null && emailBodyExpression.Script != null ?
                                    DynamicInlineText.GetFormattedText(emailBodyExpression) : string.Empty;
                    languageSettingNode.InnerText = this.GetFormattedText(emailBody);
                    activityDataNode.AppendChild(languageSettingNode);
                    break;
            }
        }
    }
}
