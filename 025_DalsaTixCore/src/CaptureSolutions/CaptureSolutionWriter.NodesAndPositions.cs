/*
 * Builds the nodes of a capture-solution workflow process and assigns designer coordinates to
 * them. Each Add...Node method creates one activity node and links it after the node held in
 * previousNode. It then moves that previous node into process.Nodes, so a caller can chain steps
 * by passing origins, previousNode and process by ref from call to call. The delete step is built
 * here as a .NET method activity whose method name and parameter mapping depend on folder or
 * document processing mode. Two layout routines place the nodes, one along a horizontal row and
 * one down a vertical column, and small helpers turn resource identities and TimeSpans into model
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.CaptureSolutions
{
    public partial class CaptureSolutionWriter
    {
        /// <summary>
        /// Wraps each assigned resource identity in an ActivityResource whose StaticResource is
        /// that identity, keeping the input order, and pairs the list with a fresh
        /// AdvancedWorkflowRules. An empty collection yields an empty UsableResources list; a null
        /// collection makes the foreach throw NullReferenceException.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private ActivityResources GenerateActivityResources(ResourceIdentityCollection assignedResources)
        {
            ActivityResources resources = new ActivityResources();
            ActivityResourceCollection usableResources = new ActivityResourceCollection();

            // One ActivityResource per identity, so duplicates in the input produce duplicate
            // entries.
            foreach (ResourceIdentity resource in assignedResources)
            {
                ActivityResource activityResource = new ActivityResource();
                activityResource.StaticResource = resource;
                usableResources.Add(activityResource);
            }

            resources.UsableResources = usableResources;
            // Always a new, default AdvancedWorkflowRules; nothing from the assigned resources is
            // copied into it.
            resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();

            return resources;
        }

        /// <summary>
        /// Appends a classification activity to the chain being built. The new node takes the
        /// caller's pending origins, origins is replaced by a collection naming only the new node,
        /// and the previous node gains a destination to it. The previous node is then committed to
        /// process.Nodes, and the new node becomes previousNode. For example, with previousNode =
        /// Start and origins = {Start}, the node A gets Origins {Start}, Start.Destinations gains
        /// A, Start enters process.Nodes, and a following call links A to the next node. The newest
        /// node stays out of process.Nodes until another Add call follows it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddClassificationNode(CaptureSolution captureSolution, short nodeIndex, DalsaTix.Core.Model.Variables.Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            // No step configuration object is passed for this node type, unlike the review,
            // extraction, verification and validation nodes.
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.ClassificationActivityNode, null, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            // Must run before origins is reassigned, because the node keeps a reference to the
            // caller's collection object, not a copy of its contents.
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            // The forward link is added on the previous node before it is committed, so the stored
            // node already points at its successor.
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps as the classification node, for an image processing activity with no
        /// step configuration.
        /// </summary>
        private void AddImageProcessingNode(CaptureSolution captureSolution, short nodeIndex, DalsaTix.Core.Model.Variables.Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.ImageProcessingActivityNode, null, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps, for a PDF generation activity with no step configuration.
        /// </summary>
        private void AddPdfGenerationNode(CaptureSolution captureSolution, short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.PDFGenerationActivityNode, null, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps, but the node is configured from the solution's DocumentReviewStep.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddDocumentReviewNode(CaptureSolution captureSolution, short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.DocumentReviewStepNode, captureSolution.DocumentReviewStep, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps, configured from the solution's ExtractionStep.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddExtractionNode(CaptureSolution captureSolution, short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.ExtractionActivityNode, captureSolution.ExtractionStep, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps, configured from the solution's VerificationStep.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddVerificationNode(CaptureSolution captureSolution, short nodeIndex, DalsaTix.Core.Model.Variables.Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.VerificationStepNode, captureSolution.VerificationStep, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Same chaining steps, but configured from the multiStepValidation argument rather than
        /// from the solution. A caller can therefore add one validation node per validation step,
        /// each with its own settings and nodeIndex.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddValidationNode(CaptureSolution captureSolution, MultiStepValidation multiStepValidation, short nodeIndex, DalsaTix.Core.Model.Variables.Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process)
        {
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = AddAQuickCaptureProcessNode(DalsaTix.Core.Model.Enumerations.NodeType.ValidationStepNode, multiStepValidation, process, nodeIndex, folderOrDocumentVariable, captureSolution);
            activityNode.Origins = origins;
            origins = new NodeSummaryCollection();
            origins.Add(new NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (Node)activityNode;
        }

        /// <summary>
        /// Builds the automatic delete step directly as a DotNetActivity instead of through the
        /// shared node factory, then links it into the chain with the same origins and previousNode
        /// steps as the other Add methods. The node waits DeleteDocumentsAfterNoOfDays days before
        /// running. Its method and parameter mapping follow processingMode, so folder mode deletes
        /// the folder and every other mode deletes the document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddCaptureDeleteNode(short nodeIndex, Variable folderOrDocumentVariable, ref NodeSummaryCollection origins, ref Node previousNode, ref DalsaTix.Core.Model.Processes.Process process, short DeleteDocumentsAfterNoOfDays, DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode processingMode)
        {
            DotNetActivity dotNetActivity = new DotNetActivity();

            dotNetActivity.ClassName = "TaldeRo.Sdk.CaptureDocumentService";
            // Method name and parameter XML are both chosen from processingMode and must stay in
            // step with each other.
            dotNetActivity.MethodName = this.getDeleteNodeMethodName(processingMode);

            //START: Node Identity
            dotNetActivity.Identity = new NodeIdentity();
            // The caller's nodeIndex becomes the node id; the layout routines and
            // GetNextUnprocessedNodeId find nodes by this id, so it must be unique within the
            // process.
            dotNetActivity.Identity.Id = nodeIndex;
            dotNetActivity.Identity.Name = Strings.GetString(StringName.strCaptureDeleteActivity);
            dotNetActivity.Identity.NodeType = DalsaTix.Core.Model.Enumerations.NodeType.DotNetMethodNode;
            //END: Node Identity

            dotNetActivity.NodeType = DalsaTix.Core.Model.Enumerations.NodeType.DotNetMethodNode;
            dotNetActivity.Priority = 1;
            dotNetActivity.SecurityLevel = 10;
            dotNetActivity.SkillLevel = 10;
            // Uses the shared automatic resource setup rather than GenerateActivityResources,
            // since this node runs without a user.
            dotNetActivity.Resources = this.SetupAutomaticActivityResources();
            dotNetActivity.AssemblyName = "TaldeRo.Sdk.dll";
            dotNetActivity.AssemblyId = "TaldeRo.Sdk.dll";
            dotNetActivity.AssemblyLoadType = 0;
            dotNetActivity.Colour = "#FFE3EDF3";
            // Matches the four "in" parameters in the mapping XML: session id, folder or document
            // id, reporting data and ignoreError.
            dotNetActivity.NumberOfParameters = 4;
            dotNetActivity.ParamsMappingXML = this.getDeleteNodeParametersXml(processingMode);
            dotNetActivity.DesignTimeType = 121;
            dotNetActivity.Automatic = true;
            dotNetActivity.DuplicateMethodNo = 1;
            // Only the Days part of the pending delay is set here; hours, minutes and seconds are
            // left as they are.
            dotNetActivity.PendingDelayDuration.Days = DeleteDocumentsAfterNoOfDays;

            // Input variable for the system session id; its id and name match the source and field
            // of the first parameter in the mapping XML.
            Variable sessionId = new Variable();
            sessionId.Identity.Id = "SPP_SYSTEM_SESSION_ID";
            sessionId.Identity.Name = "SPP_SYSTEM_SESSION_ID";
            sessionId.Identity.OwnerId = null;
            sessionId.Identity.Version = 0.0;

            // Session id is added first and the folder or document variable second, the same order
            // as the first two parameters in the mapping XML.
            dotNetActivity.InputVariables.Add(sessionId);
            dotNetActivity.InputVariables.Add(folderOrDocumentVariable);

            // The delete activity is handled as a plain ActivityNode from here on, so the linking
            // steps below are the same as in the other Add methods.
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = dotNetActivity;

            activityNode.Origins = origins;
            origins = new DalsaTix.Core.Model.Nodes.NodeSummaryCollection();
            origins.Add(new DalsaTix.Core.Model.Nodes.NodeSummary() { Identity = activityNode.Identity });
            previousNode.Destinations.Add(new DalsaTix.Core.Model.Nodes.NodeSummary() { Identity = activityNode.Identity });
            process.Nodes.Add(previousNode);
            previousNode = (DalsaTix.Core.Model.Nodes.Node)activityNode;
        }

        /// <summary>
        /// Returns "DeleteFolder" only for Folder mode; any other processing mode gets
        /// "DeleteDocument".
        /// </summary>
        private string getDeleteNodeMethodName(DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode processingMode)
        {
            string methodName = string.Empty;

            if (processingMode == DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode.Folder)
            {
                methodName = "DeleteFolder";
            }
            else
            {
                methodName = "DeleteDocument";
            }

            return methodName;
        }

        /// <summary>
        /// Returns the parameter mapping for the delete method, using the same Folder versus
        /// other-mode split as getDeleteNodeMethodName.
        /// </summary>
        private string getDeleteNodeParametersXml(DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode processingMode)
        {
            string parametersXml = string.Empty;

            if (processingMode == DalsaTix.Core.Model.Enumerations.CaptureSolutionProcessingMode.Folder)
            {

                // Folder mode maps the FOLDER variable to folderId. Alongside it go the session
                // id, a reporting-data object with MarkCompleted set inline to true, ignoreError
                // set inline to true, and a deletion-result return parameter.
                parametersXml = "<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" /><param direction=\"in\" source=\"FOLDER\" field=\"FOLDER\" datatype=\"System.String\" value=\"FOLDER\" name=\"folderId\" selection=\"false\" /><param direction=\"in\" datatype=\"Agility.Sdk.Model.Capture.ReportingData\" name=\"reportingData\" selection=\"false\"><member name=\"MarkCompleted\" source=\"inline\" type=\"System.Boolean\" value=\"true\" selection=\"false\" index=\"0\" /></param><param direction=\"in\" source=\"inline\" datatype=\"System.Boolean\" value=\"true\" name=\"ignoreError\" selection=\"false\" /><param direction=\"ret\" datatype=\"Agility.Sdk.Model.Capture.DeletionResult\" name=\"Return Parameter\" selection=\"false\"></param></parameters>";
            }
            else
            {
                // Identical to the folder mapping except that the second parameter takes the
                // DOCUMENT variable as documentId.
                parametersXml = "<parameters><param direction=\"in\" source=\"SPP_SYSTEM_SESSION_ID\" field=\"SPP_SYSTEM_SESSION_ID\" datatype=\"System.String\" value=\"SPP_SYSTEM_SESSION_ID\" name=\"sessionId\" selection=\"false\" /><param direction=\"in\" source=\"DOCUMENT\" field=\"DOCUMENT\" datatype=\"System.String\" value=\"DOCUMENT\" name=\"documentId\" selection=\"false\" /><param direction=\"in\" datatype=\"Agility.Sdk.Model.Capture.ReportingData\" name=\"reportingData\" selection=\"false\"><member name=\"MarkCompleted\" source=\"inline\" type=\"System.Boolean\" value=\"true\" selection=\"false\" index=\"0\" /></param><param direction=\"in\" source=\"inline\" datatype=\"System.Boolean\" value=\"true\" name=\"ignoreError\" selection=\"false\" /><param direction=\"ret\" datatype=\"Agility.Sdk.Model.Capture.DeletionResult\" name=\"Return Parameter\" selection=\"false\"></param></parameters>";
            }

            return parametersXml;
        }

        /// <summary>
        /// Lays nodes out left to right on one row, starting from the first node in process.Nodes,
        /// which the code treats as the start node. It follows one destination per node and steps x
        /// by 140 each time. It stops at the end node or at the first node it reaches a second
        /// time. For example, Start, A, B and End get x = 140, 280, 420 and 560 at y = 260, with
        /// the end node then lowered to 275.
        /// </summary>
        private void SetupNodePositions(ref DalsaTix.Core.Model.Processes.Process process) {
            double xPosition = 0.0;

            Node currentNode = process.Nodes[0];
            // Ids of nodes already placed; the loop uses this list to stop on cycles, and
            // GetNextUnprocessedNodeId uses it to pick a sibling branch.
            List<int> processedNodes = new List<int>();

            // Used only for a trailing assign node, which is dropped to y = 360 below the main
            // row.
            short endNodeYPosition = 360;

            // A node id seen before ends the walk, so a loop back in the graph cannot make this
            // run forever.
            while (currentNode.NodeType != DalsaTix.Core.Model.Enumerations.NodeType.EndNode && !processedNodes.Contains((int)currentNode.Identity.Id)) {
                short destinationNodeId = 0;

                processedNodes.Add((int)currentNode.Identity.Id);

                if (currentNode.NodeType != DalsaTix.Core.Model.Enumerations.NodeType.StartNode) {
                    // Non-start nodes always follow their first destination, so each must have at
                    // least one.
                    destinationNodeId = currentNode.Destinations[0].Identity.Id;

                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.DecisionNode) {
                        // A decision node resets x to 45 instead of advancing, so the node after
                        // it lands at 185, the same x used for the trailing assign node.
                        xPosition = 45;
                    } else {
                        xPosition += 140;
                    }

                    currentNode.XPosition = xPosition;
                    // All nodes share the y = 260 row, with decision nodes moved to 276 and assign
                    // nodes to 310.
                    currentNode.YPosition = 260.0;

                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.DecisionNode) {
                        currentNode.YPosition += 16;
                    }

                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                        currentNode.YPosition += 50;
                    }
                }
                else
                { // start nodes
                    // The start node follows its first destination only if that is an assign node;
                    // otherwise it follows its second, so a start node must then have at least two
                    // destinations.
                    if (currentNode.Destinations[0].Identity.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                        destinationNodeId = currentNode.Destinations[0].Identity.Id;
                    } else {
                        destinationNodeId = currentNode.Destinations[1].Identity.Id;
                    }

                    // The start node is always placed at x = 140 because xPosition begins at zero.
                    xPosition += 140;

                    currentNode.XPosition = xPosition;
                    currentNode.YPosition = 260.0;
                }

                // If the chosen destination is already placed, this switches to the other branch
                // of the current node's origin.
                destinationNodeId = GetNextUnprocessedNodeId(processedNodes, destinationNodeId, process, currentNode);
                // The destination id must exist in process.Nodes, since the next loop check reads
                // the found node's NodeType.
                currentNode = process.Nodes.Find(x => x.Identity.Id == destinationNodeId);
            }

            // The node that ended the walk, usually the end node, goes one step further right on
            // the same row.
            xPosition += 140;
            currentNode.XPosition = xPosition;
            currentNode.YPosition = 260.0;

            // need to ensure assign node position moved for vertical line to work. 
            if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.EndNode) {
                // Only an end node is lowered to 275; a revisited node that stopped the walk stays
                // at 260.
                currentNode.YPosition += 15;
            }

            // Only the last node in the list is checked, whatever order the nodes were added in.
            if (process.Nodes[process.Nodes.Count - 1].NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                process.Nodes[process.Nodes.Count - 1].XPosition = 185;
                process.Nodes[process.Nodes.Count - 1].YPosition = endNodeYPosition;
            }
        }

        /// <summary>
        /// Lays nodes out top to bottom by depth-first recursion from the first node, starting at y
        /// = 50. The end node is placed last, below everything on the main column.
        /// </summary>
        private void SetupNodePositionsForVerticalFlow(ref DalsaTix.Core.Model.Processes.Process process) {
            double verticalPosition = 50.0;

            Node currentNode = process.Nodes[0];
            // Filled in by procesNodes when the end node is reached; it stays null if no path from
            // the first node reaches an end node.
            Node endNode = null;
            List<int> processedNodes = new List<int>();

            this.procesNodes(currentNode, ref process, processedNodes, ref endNode, ref verticalPosition);

            // x = 761 matches the decision-node column (730 plus 31), and y is whatever the main
            // column accumulated, so the end node sits below the last main-column node.
            if (endNode != null) {
                endNode.XPosition = 761.0;
                endNode.YPosition = verticalPosition;
            }
        }

        /// <summary>
        /// Places currentNode and then recurses into each destination in order, skipping any node
        /// already in processedNodes. Main-column nodes advance verticalPosition by ref, so later
        /// nodes sit lower. Branches that begin at an assign node work on a copy so they do not
        /// push the main column down. For example, Start, activity A, decision D, activity B and
        /// End give A (730, 50), D (761, 200), B (730, 330) and leave 480 for the end node.
        /// </summary>
        private void procesNodes(Node currentNode,ref DalsaTix.Core.Model.Processes.Process process, List<int> processedNodes, ref Node endNode,ref double verticalPosition)
        {
           
            // Base column for ordinary nodes; decision and assign nodes are shifted right from it.
            double x = 730;
            // The check also stops a node reachable by two paths from being placed twice; it keeps
            // the position from the first path reached.
            if (!processedNodes.Contains((int)currentNode.Identity.Id))
            {
                processedNodes.Add((int)currentNode.Identity.Id);

                // The start node itself gets no position, but its destinations are still placed.
                if (currentNode.NodeType != DalsaTix.Core.Model.Enumerations.NodeType.StartNode)
                {
                    // The end node is recorded but not positioned, and its destinations are not
                    // followed; SetupNodePositionsForVerticalFlow places it after the whole walk.
                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.EndNode) {
                        endNode = currentNode;
                        return;
                    }
                    // Vertical gap after the node: 150 for ordinary nodes, 130 for decisions, 0
                    // for assign nodes.
                    double yMargin = 0.0;
                    double horizontalOffset = 0.0;
                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.DecisionNode) {
                        yMargin = 130;
                        horizontalOffset += 31;
                    } else if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                        // Assign nodes go to x = 980, to the right of the main column.
                        horizontalOffset = 250;
                        yMargin = 0;
                    }
                    else {
                        yMargin = 150;
                    }

                    currentNode.XPosition = x + horizontalOffset;
                    currentNode.YPosition = verticalPosition;

                    if (currentNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                        // Assign nodes are pinned at y = 180 whatever the current depth, and their
                        // zero margin leaves the main column unchanged.
                        currentNode.YPosition = 180;
                    }

                    verticalPosition += yMargin;
                }

                if (currentNode.Destinations.Count > 0) {
                        // Copied once before the loop, so all assign-branch siblings start from
                        // the same depth and then advance this shared copy, not the main position.
                        double tempVerticalPosition = verticalPosition;
                        foreach (var des in currentNode.Destinations) {
                            short destinationNodeId = des.Identity.Id;
                            // Every destination id must resolve to a node in process.Nodes,
                            // because the next line reads the found node's NodeType.
                            Node destinationNode = process.Nodes.Find(node => node.Identity.Id == destinationNodeId);
                            if (destinationNode.NodeType == DalsaTix.Core.Model.Enumerations.NodeType.AssignNode) {
                                this.procesNodes(destinationNode, ref process, processedNodes, ref endNode, ref tempVerticalPosition);
                            } else {
                                // Non-assign destinations share the main position by ref, so each
                                // later sibling is placed below the whole subtree of the one
                                // before.
                                this.procesNodes(destinationNode, ref process, processedNodes, ref endNode, ref verticalPosition);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// get the next un processed node Id
        /// </summary>
        /// <param name="processedNodes">processed nodes list</param>
        /// <param name="destinationNodeId">destination node Id</param>
        /// <param name="process">processing model</param>
        /// <param name="currentNode">Current node</param>
        /// <returns>Next node Id to process otherwise same as destination node Id</returns>
        private short GetNextUnprocessedNodeId(List<int> processedNodes, short destinationNodeId, DalsaTix.Core.Model.Processes.Process process, Node  currentNode)
        {

            // An unplaced destination is returned unchanged.
            if (processedNodes.FindIndex(index => index == destinationNodeId) == -1)
            {
                return destinationNodeId;
            }

            // Only the current node's first origin is used, so a node that reaches here must have
            // at least one origin.
            int originNodeId = currentNode.Origins[0].Identity.Id;
            Node originNode = process.Nodes.Find(x => x.Identity.Id == originNodeId);

            // The origin's first destination is taken if it is a sibling rather than the current
            // node. The returned id is not checked against processedNodes; if it was already
            // placed, the caller's loop stops on it.
            if (originNode.Destinations[0].Identity.Id != currentNode.Identity.Id)
            {
                return originNode.Destinations[0].Identity.Id;
            }

            // If the current node is the origin's first destination, its second destination is
            // taken, so the origin must have at least two destinations in that case.
            return originNode.Destinations[1].Identity.Id;
        }

        /// <summary>
        /// Copies the day, hour, minute and second parts of a TimeSpan into a Duration, for example
        /// 1 day 2:03:04 gives Days 1, Hours 2, Minutes 3, Seconds 4. Milliseconds are dropped. A
        /// negative TimeSpan gives negative parts.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private Duration GenerateDuration(TimeSpan timeSpan)
        {
            // Only Days can exceed a short's range, so only that cast is checked and throws
            // OverflowException past 32767 days; the other parts always fit.
            return new Duration
            {
                Days = checked((short)timeSpan.Days),
                Hours = (short)timeSpan.Hours,
                Minutes = (short)timeSpan.Minutes,
                Seconds = (short)timeSpan.Seconds
            };
        }
    }
}
