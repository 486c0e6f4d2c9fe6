/*
 * Builds the node chain of a quick-capture workflow process from a capture solution's settings.
 * GenerateNodesForQuickCaptureProcess walks the enabled steps in a fixed order and calls one
 * Add*Node helper per step. Each helper follows the same hand-off: the shared origins collection
 * and previousNode, both passed by ref, always point at the newest node. A node is appended to
 * process.Nodes only when its successor is linked, and the end node flushes the last one. The
 * export, download and delete-zip helpers pass the zip asset id from one node to the next through
 * the ASSETID variable.
 */
using Agility.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using DalsaTix.Core.Model.Constants;

namespace DalsaTix.Core.CaptureSolutions
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class CaptureSolutionWriter
    {
        /// <summary>
        /// Appends an automatic node that calls CreateExportZip2 to package the folder or document
        /// into a zip. The "ret" mapping writes the returned asset id into ASSETID, which the later
        /// download and delete-zip nodes read.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddCaptureExportNode(short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref Process process, Variable fieldDataFormatVariable, CaptureSolutionProcessingMode processingMode)
        {
            // The class, method and assembly names must match the real SDK method; the runtime
            // finds the method by these strings.
            DotNetActivity exportNode = new DotNetActivity();
            exportNode.ClassName = "TaldeRo.Sdk.CaptureSolutionService";
            exportNode.Identity = new NodeIdentity();
            exportNode.Identity.Id = nodeIndex;
            exportNode.Identity.Name = Strings.GetString(StringName.srCreateZip);
            exportNode.Identity.NodeType = NodeType.ActivityNode;
            exportNode.MethodName = "CreateExportZip2";
            exportNode.NodeType = NodeType.ActivityNode;
            exportNode.Priority = 1;
            exportNode.SecurityLevel = 10;
            exportNode.SkillLevel = 10;
            exportNode.Resources = this.SetupAutomaticActivityResources();
            exportNode.AssemblyName = "TaldeRo.Sdk.dll";
            exportNode.AssemblyId = "TaldeRo.Sdk.dll";
            exportNode.AssemblyLoadType = 0;
            exportNode.Colour = "#FFE3EDF3";
            // Two parameters, matching the two "in" params in the mapping XML: sessionId and the
            // exportZipInput struct.
            exportNode.NumberOfParameters = 2;
            // The ExportPagesAndSourceFile parameter is part of the export input struct, so it is reflected in the XML
            if (processingMode == CaptureSolutionProcessingMode.DocumentOriented)
            {
                // Document-oriented mode binds FolderId from the FOLDER variable. The other
                // members are the same in both branches: the field data format, the job id, and an
                // inline true for ExportPagesAndSourceFile.
                exportNode.ParamsMappingXML = "<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" /><param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.CaptureSolutions.ExportZipInput\" value=\"\" name=\"exportZipInput\" selection=\"false\">\r\n<member name=\"FolderId\" source=\"FOLDER\" type=\"System.String\" value=\"FOLDER\" field=\"FOLDER\" selection=\"false\"/>\r\n<member name=\"ExportFieldDataFormat\" source=\"EXPORTFIELDDATAFORMAT\" type=\"System.Int16\" value=\"EXPORTFIELDDATAFORMAT\" field=\"EXPORTFIELDDATAFORMAT\" selection=\"false\"/>\r\n<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\"/>\r\n<member name=\"ExportPagesAndSourceFile\" source=\"inline\" type=\"System.Boolean\" value=\"true\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n</param>\r\n<param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\"><member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" /></param></parameters>";
            }
            else
            {
                // Every other mode binds FolderId from the copied variable whose id
                // GetFolderOrDocumentInputVariable builds, so the two ids must stay identical.
                exportNode.ParamsMappingXML = "<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" /><param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.CaptureSolutions.ExportZipInput\" value=\"\" name=\"exportZipInput\" selection=\"false\">\r\n<member name=\"FolderId\" source=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" type=\"System.String\" value=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" field=\"DOCUMENT_F54574DE15514CD58572E40F8BEA6FE2\" selection=\"false\"/>\r\n<member name=\"ExportFieldDataFormat\" source=\"EXPORTFIELDDATAFORMAT\" type=\"System.Int16\" value=\"EXPORTFIELDDATAFORMAT\" field=\"EXPORTFIELDDATAFORMAT\" selection=\"false\"/>\r\n<member name=\"JobId\" source=\"AWF_JOBID\" type=\"System.String\" value=\"AWF_JOBID\" field=\"AWF_JOBID\" selection=\"false\"/>\r\n<member name=\"ExportPagesAndSourceFile\" source=\"inline\" type=\"System.Boolean\" value=\"true\" field=\"\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n</param>\r\n<param direction=\"ret\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"Return Parameter\" selection=\"false\"><member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" /></param></parameters>";
            }
            exportNode.DesignTimeType = 10;
            exportNode.Automatic = true;
            exportNode.DuplicateMethodNo = 1;

            // Each variable named in the mapping XML is also added as an input variable, so the
            // node has every source and return target it refers to.
            Variable sessionVar = new Variable();
            sessionVar.Identity.Id = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.Name = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.OwnerId = null;
            sessionVar.Identity.Version = 0.0;
            exportNode.InputVariables.Add(sessionVar); // SPP_SYSTEM_SESSION_ID

            // In non-document modes this adds a copy with a rewritten id rather than the caller's
            // variable, so the caller's variable is left unchanged for the other nodes.
            exportNode.InputVariables.Add(GetFolderOrDocumentInputVariable(folderOrDocumentVariable, processingMode));
            exportNode.InputVariables.Add(fieldDataFormatVariable); // "EXPORTFIELDDATAFORMAT"

            // ASSETID is listed as an input even though the "ret" mapping fills it, so the return
            // value has a variable to land in.
            Variable assetVar = CreateAssetVariable();
            exportNode.InputVariables.Add(assetVar); // ASSETID

            Variable jobIdVar = new Variable();
            jobIdVar.Identity.Id = "AWF_JOBID";
            jobIdVar.Identity.Name = "AWF_JOBID";
            jobIdVar.Identity.OwnerId = null;
            exportNode.InputVariables.Add(jobIdVar); // AWF_JOBID

            //Additional set up required
            exportNode.Origins = origins;
            // The new node becomes the sole origin of whatever is linked next. The collection is
            // replaced, not cleared, because the old instance is now owned by exportNode.Origins.
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = exportNode.Identity
            });

            // Links forward from the previous node, so the graph keeps edges in both directions:
            // Origins on the new node and Destinations on the old one.
            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = exportNode.Identity
            });
            // The previous node is stored only now, after its Destinations are complete. The new
            // node waits until its own successor is linked.
            process.Nodes.Add(previousNode);

            // Hands the new node back to the caller through the ref parameter as the tail of the
            // chain.
            previousNode = exportNode;
        }

        /// <summary>
        /// Missing blob settings fall back to a default instance, so the format call below never
        /// dereferences null settings. A missing integration site is handled by the ?. operators.
        /// </summary>
        private void AddCaptureExportBlobStorageNode(short nodeIndex, Variable folderOrDocumentVariable, CaptureSolution captureSolution, ref NodeSummaryCollection origins, ref Node previousNode, ref Process process, Variable fieldDataFormatVariable)
        {
            // Same chaining contract as AddCaptureExportNode; the export goes to the solution's
            // Azure blob container and the blob URL is returned into BLOBURL.
            ExportAzureBlobSettings blobSettings = captureSolution.ExportAzureBlobSettings ?? new ExportAzureBlobSettings();
            // Unlike the classic export, the method name, parameter count and design-time type
            // come from shared constants, so they stay in step with the XML templates.
            DotNetActivity exportNode = new DotNetActivity();
            exportNode.ClassName = "TaldeRo.Sdk.CloudStorageService";
            exportNode.Identity = new NodeIdentity();
            exportNode.Identity.Id = nodeIndex;
            exportNode.Identity.Name = Strings.GetString(StringName.CaptureAzureExportBlobStorage);
            exportNode.Identity.NodeType = NodeType.ActivityNode;
            exportNode.MethodName = CaptureConstants.CaptureExportAzureBlobMethodName;
            exportNode.NodeType = NodeType.ActivityNode;
            exportNode.Priority = 1;
            exportNode.SecurityLevel = 10;
            exportNode.SkillLevel = 10;
            exportNode.Resources = this.SetupAutomaticActivityResources();
            exportNode.AssemblyName = "TaldeRo.Sdk.dll";
            exportNode.AssemblyId = "TaldeRo.Sdk.dll";
            exportNode.AssemblyLoadType = 0;
            exportNode.Colour = "#FFE3EDF3";
            exportNode.NumberOfParameters = CaptureConstants.CaptureExportAzureBlobNumberOfParameters;
            // Folder mode binds FolderId from FOLDER, every other mode DocumentId from DOCUMENT,
            // as the delete node does.
            string parametersXml = captureSolution.ProcessingMode == CaptureSolutionProcessingMode.Folder ? CaptureConstants.CaptureExportBlobParametersXml : CaptureConstants.CaptureExportBlobDocumentParametersXml;
            // Fills the template's placeholders in order: site id, site name, container name,
            // field data format and export mode. The two enums are cast to short so their numeric
            // values are written. SecurityElement.Escape turns XML special characters in
            // user-entered names into entities so they cannot break the attribute quoting.
            // InvariantCulture keeps the numbers free of culture formatting.
            exportNode.ParamsMappingXML = string.Format(CultureInfo.InvariantCulture, parametersXml, SecurityElement.Escape(blobSettings.IntegrationSiteIdentity?.Id), SecurityElement.Escape(blobSettings.IntegrationSiteIdentity?.Name), SecurityElement.Escape(blobSettings.ContainerName), (short)captureSolution.ExportFieldDataFormat, (short)blobSettings.ExportMode);
            exportNode.DesignTimeType = DotNetActivityTypes.AzureBlobStorageExportActivityNode;
            exportNode.Automatic = true;
            exportNode.DuplicateMethodNo = 1;

            Variable sessionVar = new Variable();
            sessionVar.Identity.Id = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.Name = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.OwnerId = null;
            sessionVar.Identity.Version = 0.0;
            exportNode.InputVariables.Add(sessionVar); // SPP_SYSTEM_SESSION_ID

            // Here the caller's variable is added as is, with no rewritten copy; the template
            // choice above decides whether it is read as a folder or a document.
            exportNode.InputVariables.Add(folderOrDocumentVariable);
            exportNode.InputVariables.Add(fieldDataFormatVariable); // "EXPORTFIELDDATAFORMAT"
            exportNode.InputVariables.Add(CreateBlobURLVariable()); // BLOBURL, written by the "ret" mapping

            Variable jobIdVar = new Variable();
            jobIdVar.Identity.Id = "AWF_JOBID";
            jobIdVar.Identity.Name = "AWF_JOBID";
            jobIdVar.Identity.OwnerId = null;
            exportNode.InputVariables.Add(jobIdVar); // AWF_JOBID

            // Same hand-off as the classic export: new origins, a forward link, the previous node
            // stored, and this node left as the tail.
            exportNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = exportNode.Identity
            });

            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = exportNode.Identity
            });
            process.Nodes.Add(previousNode);

            previousNode = exportNode;
        }

        /// <summary>
        /// Returns the variable that the classic export binds as its folder or document input.
        /// Document-oriented mode passes the argument straight through.
        /// </summary>
        private Variable GetFolderOrDocumentInputVariable(Variable folderOrDocumentVariable, CaptureSolutionProcessingMode processingMode)
        {
            Variable inputVariable = null;

            if (processingMode == CaptureSolutionProcessingMode.DocumentOriented)
            {
                inputVariable = folderOrDocumentVariable;
            }
            else
            {
                // A JSON round trip makes a deep copy, so changing the Identity below does not
                // alter the variable shared with other nodes. The argument must be non-null here,
                // because a null copy would fail on the next line.
                inputVariable = JsonConvert.DeserializeObject<Variable>(JsonConvert.SerializeObject(folderOrDocumentVariable));
                // The enum name upper-cased gives "DOCUMENT", followed by a fixed suffix. The
                // result must equal the source used in the non-document mapping XML of
                // AddCaptureExportNode.
                inputVariable.Identity.Id = CaptureAttribute.Document.ToString().ToUpperInvariant() + "_F54574DE15514CD58572E40F8BEA6FE2";
                inputVariable.Identity.Name = string.Empty;
            }

            return inputVariable;
        }

        private void AddCaptureDeleteZipNode(short nodeIndex, ref NodeSummaryCollection origins, ref Node previousNode, ref Process process)
        {
            // Add a Script Node to invoke AssetService.DeleteAsset
            DotNetActivity deleteZipNode = new DotNetActivity();
            // Calls DeleteAsset with the session id and an AssetIdentity whose Id comes from
            // ASSETID. This removes the zip that the export node created once the download is
            // done.
            deleteZipNode.ClassName = "TaldeRo.Sdk.AssetService";

            deleteZipNode.Identity = new NodeIdentity();
            deleteZipNode.Identity.Id = nodeIndex;
            deleteZipNode.Identity.Name = Strings.GetString(StringName.srDeleteZip);
            deleteZipNode.Identity.NodeType = NodeType.ActivityNode;
            deleteZipNode.MethodName = "DeleteAsset";
            deleteZipNode.NodeType = NodeType.ActivityNode;
            deleteZipNode.Priority = 1;
            deleteZipNode.SecurityLevel = 10;
            deleteZipNode.SkillLevel = 10;
            deleteZipNode.Resources = this.SetupAutomaticActivityResources();
            deleteZipNode.AssemblyName = "TaldeRo.Sdk.dll";
            deleteZipNode.AssemblyId = "TaldeRo.Sdk.dll";
            deleteZipNode.AssemblyLoadType = 0;
            deleteZipNode.Colour = "#FFE3EDF3";
            deleteZipNode.NumberOfParameters = 2;
            // The asset parameter is built from the ASSETID value that CreateExportZip2 returned,
            // so this node must come after an export node in the chain.
            deleteZipNode.ParamsMappingXML = "<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\" />\r\n  <param direction=\"in\" source=\"\" field=\"\" datatype=\"Agility.Sdk.Model.Assets.AssetIdentity\" value=\"\" name=\"asset\" selection=\"false\" documentfiletype=\"-1\" documentmappingtype=\"0\"> <member name=\"Id\" source=\"ASSETID\" type=\"System.String\" value=\"ASSETID\" field=\"ASSETID\" selection=\"false\" index=\"0\" documentfiletype=\"-1\" documentmappingtype=\"0\" />  </param></parameters>";
            deleteZipNode.DesignTimeType = 10;
            deleteZipNode.Automatic = true;
            deleteZipNode.DuplicateMethodNo = 1;

            Variable sessionVar = new Variable();
            sessionVar.Identity.Id = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.Name = "SPP_SYSTEM_SESSION_ID";
            sessionVar.Identity.OwnerId = null;
            sessionVar.Identity.Version = 0.0;
            deleteZipNode.InputVariables.Add(sessionVar); // SPP_SYSTEM_SESSION_ID

            // Create asset Inuput to hold the zip asset id.
            Variable assetVar = CreateAssetVariable();
            // Only the session and asset variables are needed; no folder or document input is
            // bound.
            deleteZipNode.InputVariables.Add(assetVar); // ASSETID

            //Additional set up required
            deleteZipNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = deleteZipNode.Identity
            });

            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = deleteZipNode.Identity
            });
            process.Nodes.Add(previousNode);

            previousNode = deleteZipNode;
        }

        /// <summary>
        /// Adds a manual user step that opens the ExportCaptureSolutionData form so a person can
        /// download the exported zip.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddCaptureDownloadZipNode(short nodeIndex, ResourceIdentityCollection downloadZipResources, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref Process process)
        {
            // Add a UI() Node to download zip
            OrdinaryActivity downloadZipNode = new OrdinaryActivity();
            // Basic - mandatory
            downloadZipNode.Identity = new NodeIdentity();
            downloadZipNode.Identity.Id = nodeIndex;
            downloadZipNode.Identity.Name = Strings.GetString(StringName.srDownloadContentPackage);
            downloadZipNode.Identity.NodeType = NodeType.Ordinary;
            downloadZipNode.NodeType = NodeType.Ordinary;
            downloadZipNode.Priority = 1;
            downloadZipNode.SecurityLevel = 10;
            downloadZipNode.SkillLevel = 10;

            // Configured download resources restrict who gets the step. With an empty collection
            // the step falls back to everyone, so it is never left without an assignee.
            if (downloadZipResources.Count > 0)
            {
                downloadZipNode.Resources = this.GenerateActivityResources(downloadZipResources);
            }
            else
            {
                downloadZipNode.Resources = this.GenerateEveryoneActivityResources();
            }
            // The form file name links this activity to its UI. Automatic is false, so the
            // workflow waits here for a user.
            downloadZipNode.AssociatedFile = "ExportCaptureSolutionData.Form";
            downloadZipNode.Colour = "#FFE3EDF3";
            downloadZipNode.DesignTimeType = 1;
            downloadZipNode.Automatic = false;

            // Create asset Inuput to hold the zip asset id.
            Variable assetVar = CreateAssetVariable();
            // ASSETID is the only input, which gives the form the zip asset id written by the
            // export node.
            downloadZipNode.InputVariables.Add(assetVar); // ASSETID

            //Additional set up required
            downloadZipNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = downloadZipNode.Identity
            });

            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = downloadZipNode.Identity
            });
            process.Nodes.Add(previousNode);

            previousNode = downloadZipNode;
        }

        // Creates the capture process based on the settings supplied from the Designer
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void GenerateNodesForQuickCaptureProcess(CaptureSolution captureSolution, Variable folderOrDocumentVariable, ref Process process, Variable fieldDataFormatVariable)
        {
            // Node ids start at 0 for the start node and go up by one after each added node, so
            // the ids are unique and follow chain order. For example, with extraction on, one
            // validation step, review and verification off, a classic channel, no PDF and no
            // deletion, the ids are: start 0, image processing 1, classification 2, extraction 3,
            // validation 4, export 5, download 6, delete zip 7, end 8.
            short nodeIndex = 0;
            Node previousNode = null;

            // Add a Script StartNode
            StartNode startNode = new StartNode()
            {
                NodeType = NodeType.StartNode,
                Colour = "#62A716",
                Identity = new NodeIdentity()
                {
                    Name = Strings.GetString(StringName.srStart),
                    Id = nodeIndex,
                    NodeType = NodeType.StartNode
                }
            };

            // The start node is not added to process.Nodes here. The first helper adds it when it
            // links the image-processing node as its destination.
            previousNode = startNode;
            nodeIndex++;

            // Seeds origins with the start node, so the first helper's node gets the start node as
            // its origin.
            NodeSummaryCollection origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary()
            {
                Identity = startNode.Identity
            });

            // Image processing and classification are always added; the steps below are added only
            // when enabled.
            this.AddImageProcessingNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
            nodeIndex++;
            this.AddClassificationNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
            nodeIndex++;

            if (captureSolution.DocumentReviewStep.Enabled)
            {
                this.AddDocumentReviewNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                nodeIndex++;
            }

            if (captureSolution.ExtractionStep.Enabled)
            {
                this.AddExtractionNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                nodeIndex++;
            }

            // Validation step
            if (captureSolution.ValidationStep != null && captureSolution.ValidationStep.Enabled && captureSolution.ValidationStep.Steps.Count > 0)
            {
                // Each validation step becomes its own node, in list order. After the loop the
                // last node's settings are cast to the validation types to disallow completing
                // with invalid fields. That cast needs previousNode to be a
                // ValidationCaptureActivity, which the Steps.Count > 0 guard supports by making
                // sure at least one validation node was just added.
                foreach (MultiStepValidation msv in captureSolution.ValidationStep.Steps)
                {
                    this.AddValidationNode(captureSolution, msv, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                    nodeIndex++;
                }
                ((ValidationCaptureActivitySettings)((ValidationCaptureActivity)previousNode).ActivitySettings).AllowCompleteActivityWithInvalidFields = false;
            }

            // Verification, when enabled, follows validation and comes before any PDF or export
            // node.
            if (captureSolution.VerificationStep.Enabled)
            {
                this.AddVerificationNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                nodeIndex++;
            }

            // The classic channel is optional PDF, then zip export, then the manual download. The
            // zip itself is deleted near the end of the chain.
            if (captureSolution.ExportChannelType == ExportChannelType.Classic)
            {
                if (captureSolution.EnablePdfGeneration)
                {
                    this.AddPdfGenerationNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                    nodeIndex++;
                }

                this.AddCaptureExportNode(nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process, fieldDataFormatVariable, captureSolution.ProcessingMode);
                nodeIndex++;

                this.AddCaptureDownloadZipNode(nodeIndex, captureSolution.DownloadZipResources, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                nodeIndex++;
            }
            else if (captureSolution.ExportChannelType == ExportChannelType.BlobStorage)
            {
                // The blob channel is optional PDF, then blob export, then an optional sub-job. It
                // does not download or delete a zip.
                if (captureSolution.EnablePdfGeneration)
                {
                    this.AddPdfGenerationNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                    nodeIndex++;
                }

                this.AddCaptureExportBlobStorageNode(nodeIndex, folderOrDocumentVariable, captureSolution, ref origins, ref previousNode, ref process, fieldDataFormatVariable);
                nodeIndex++;

                // The sub-job helper gets process.Nodes directly instead of the Process by ref,
                // but it still moves origins and previousNode forward.
                if (captureSolution.UserOperationWorkflow != null)
                {
                    // Add a New Job creation node and pass the Zip Payload URL
                    this.AddCaptureCreateSubJobNode(nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, process.Nodes, captureSolution.UserOperationWorkflow);
                    nodeIndex++;
                }
            }
            else if (captureSolution.EnablePdfGeneration)
            {
                // If none selected and a PDF is configured...always generate a PDF...
                if (captureSolution.ExportChannelType == ExportChannelType.None || captureSolution.ExportChannelType == ExportChannelType.HotFolder)
                {
                    // With no channel or a hot folder, a PDF node is added only when PDF
                    // generation is on. Any other channel type adds no export or PDF node at all.
                    this.AddPdfGenerationNode(captureSolution, nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process);
                    nodeIndex++;
                }
            }

            // Document deletion comes after every export step, so exports read the documents
            // before they are removed.
            if (captureSolution.DeleteDocumentsWhenJobComplete)
            {
                this.AddCaptureDeleteNode(nodeIndex, folderOrDocumentVariable, ref origins, ref previousNode, ref process, captureSolution.DeleteDocumentsAfterNoOfDays, captureSolution.ProcessingMode);
                nodeIndex++;
            }

            // The zip deletion comes last among the classic nodes, after the download node and any
            // document deletion.
            if (captureSolution.ExportChannelType == ExportChannelType.Classic)
            {
                this.AddCaptureDeleteZipNode(nodeIndex, ref origins, ref previousNode, ref process);
                nodeIndex++;
            }

            // Add a Script EndNode
            EndNode endNode = new EndNode
            {
                Identity = new NodeIdentity()
                {
                    Name = Strings.GetString(StringName.srEnd),
                    Id = nodeIndex,
                    NodeType = NodeType.EndNode
                },
                NodeType = NodeType.EndNode,
                Colour = "#FF9B0000",
                Origins = origins
            };
            // The last real node links to the end node and is added now, because no other helper
            // will add it. The end node takes the remaining origins.
            previousNode.Destinations.Add(new NodeSummary()
            {
                Identity = endNode.Identity
            });
            // The final tail is added before the end node, which keeps process.Nodes in chain
            // order.
            process.Nodes.Add(previousNode);
            process.Nodes.Add(endNode);

            // The counter moves past the end node's id, so rescan nodes get ids after it.
            nodeIndex++;

            if (captureSolution.RescanStep.Enabled)
            {
                // Rescan nodes are added after the main chain and get only the process and a
                // starting id, not the origins or previous node. So this step is not linked in by
                // the sequential hand-off used above.
                this.AddRescanNodes(captureSolution, nodeIndex, folderOrDocumentVariable, ref process);
            }

            // Positions are assigned last, once every node, including the rescan nodes, is in
            // process.Nodes.
            this.SetupNodePositionsForVerticalFlow(ref process);
        }
    }
}
