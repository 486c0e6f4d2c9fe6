/*
 * Inserts rescan (scan capture) activities into a quick capture process that is being built.
 * AddRescanNodes walks the process nodes in list order up to the end activity. It uses the capture
 * solution's rescan and step settings to decide which nodes get a rescan after them, and calls
 * AddRescanNode with that node and the one after it in the list. AddRescanNode builds one shared
 * scan capture node on the first call and reuses it afterwards, links it to the origin, can place
 * a create sub job activity after the origin, and sets branching rules. New nodes are collected
 * separately and appended to the process only after the walk, and node ids come from a counter
 * passed by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Agility.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Scripting;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.CaptureSolutions
{
    /// <summary>
    /// Defines an object for creating a Stractured Capture Solution.
    /// </summary>
    public partial class CaptureSolutionWriter
    {
        /// <summary>
        /// Adds a rescan node
        /// </summary>
        /// <param name="captureSolutionStep">The capture solution step to get settings from.</param>
        /// <param name="origin">The node that comes before this rescan node.</param>
        /// <param name="destination">The node that comes after this rescan node.</param>
        /// <param name="folderOrDocumentVariable">The variable going into/out of the rescan node.</param>
        /// <param name="nodeIndex">The current node index.</param>
        /// <param name="quickCaptureProcess">The process this node falls within.</param>
        /// <param name="userOperationWorkflow">An optional workflow for update operator survey response value.</param>
        /// <param name="existingRescanNodes">The collection of existing rescan nodes.</param>
        /// <param name="processingMode">The current processing mode.</param>
        /// <returns>The generated <see cref="NodeCollection"/>.</returns>
        private NodeCollection AddRescanNode(CaptureSolutionStep captureSolutionStep, Node origin, Node destination, Variable folderOrDocumentVariable, ref short nodeIndex, ref Process quickCaptureProcess, ProcessIdentity userOperationWorkflow, ref NodeCollection existingRescanNodes, CaptureSolutionProcessingMode processingMode)
        {
            // reuse existing rescan node if one exists already to avoid unnecessary duplication of rescan nodes on execution of the Quick Capture Wizard
            Node rescan = existingRescanNodes.FirstOrDefault(x => x.NodeType == NodeType.ScanCaptureActivity);
            ScanCaptureActivity rescanNode = null;

            if (rescan != null)
            {
                // The as cast leaves rescanNode null when the found node is not a
                // ScanCaptureActivity instance, and in that case a new node is built below.
                rescanNode = rescan as ScanCaptureActivity;
            }

            if (rescanNode == null)
            {
                rescanNode = new ScanCaptureActivity();

                rescanNode.Identity = new NodeIdentity();
                // The id comes from the shared counter, which advances only when a node is
                // actually created, so reusing the rescan node consumes no id.
                rescanNode.Identity.Id = nodeIndex;
                nodeIndex++;
                rescanNode.Identity.Name = Strings.GetString(StringName.Global_ScanFileUploaded);
                rescanNode.Identity.NodeType = NodeType.ScanCaptureActivity;
                rescanNode.NodeType = NodeType.ScanCaptureActivity;
                rescanNode.Priority = 1;
                rescanNode.Colour = "#FFE3EDF3"; //E3EDF3  

                rescanNode.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                ScanVrsProfileIdentity scanVrsProfileIdentity = QuickCaptureScanProfileIdentity();
                rescanNode.ScanVrsProfiles.Add(scanVrsProfileIdentity);
                rescanNode.SecurityLevel = 10;
                rescanNode.SkillLevel = 10;
                ((ScanCaptureActivitySettings)rescanNode.ActivitySettings).AutoNavigateToRejectedItems = true;
                ((ScanCaptureActivitySettings)rescanNode.ActivitySettings).AllowCompletionOnlyWhenNoRejectedItems = true;
                ((ScanCaptureActivitySettings)rescanNode.ActivitySettings).ClassificationGroupLevel = ClassificationGroupLevel.Folder;
                rescanNode.ClassificationGroup = quickCaptureProcess.Data.ClassificationGroup;

                // In capture first, recognize later mode the node uses the Folder option and takes
                // the variable as input. Every other mode uses the Create option and publishes the
                // variable as output.
                if (processingMode == CaptureSolutionProcessingMode.CaptureFirstRecognizeLater)
                {
                    ((ScanCaptureActivitySettings)rescanNode.ActivitySettings).ScanCaptureOption = ScanCaptureOption.Folder;
                    rescanNode.InputVariables.Add(folderOrDocumentVariable);
                }
                else
                {
                    ((ScanCaptureActivitySettings)rescanNode.ActivitySettings).ScanCaptureOption = ScanCaptureOption.Create;
                    rescanNode.OutputVariables.Add(folderOrDocumentVariable);
                }

                // Routes the rescan node to the first transformation activity found in the process
                // node list, adding that link only if no transformation destination is present
                // yet.
                if (rescanNode.Destinations.FirstOrDefault(x => x.Identity.NodeType == NodeType.TransformationActivity) == null)
                {
                    rescanNode.Destinations.Add(new NodeSummary { Identity = quickCaptureProcess.Nodes[quickCaptureProcess.Nodes.FindIndex(x => x.NodeType == NodeType.TransformationActivity)].Identity });
                }

                // Resources and target duration are derived from the step. The generated resources
                // then get a fresh, empty set of advanced workflow rules.
                rescanNode.Resources = GenerateActivityResources(captureSolutionStep);
                rescanNode.TargetDuration = GenerateDuration(captureSolutionStep);
                rescanNode.Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();
                rescanNode.AssociatedFile = GenerateFormName(quickCaptureProcess.ProcessIdentity.Name, Strings.GetString(StringName.Global_ScanFileUploaded), true);

                // Stored in the shared collection so that later calls for other origins find and
                // reuse this same node.
                existingRescanNodes.Add(rescanNode);
            }

            // Creating a sub Job
            CreateSubJobActivity quickCaptureCreateSubJobNode = null;
            Node rescanDestinationNode;
            // With a user operation workflow, a create sub job activity follows the origin. The
            // origin's destinations are reset to just that activity, the activity leads on to the
            // original destination, and it takes the destination's place in the branching rules.
            if (userOperationWorkflow != null)
            {
                NodeSummaryCollection quickCaptureCreateSubJobNodeOrigins = new NodeSummaryCollection();
                quickCaptureCreateSubJobNodeOrigins.Add(new NodeSummary { Identity = origin.Identity });
                Node capturedCreateSubJobDestination = new Node();
                NodeCollection createSubJobNodes = new NodeCollection();
                // The sub job activity takes the current counter value as its id, and the counter
                // is advanced right after.
                quickCaptureCreateSubJobNode = AddCaptureCreateSubJobNode(nodeIndex, folderOrDocumentVariable, ref quickCaptureCreateSubJobNodeOrigins, ref capturedCreateSubJobDestination, createSubJobNodes, userOperationWorkflow);
                nodeIndex++;
                quickCaptureCreateSubJobNode.Destinations.Add(new NodeSummary { Identity = destination.Identity });
                origin.Destinations = new NodeSummaryCollection();
                origin.Destinations.Add(new NodeSummary { Identity = quickCaptureCreateSubJobNode.Identity });
                rescanDestinationNode = quickCaptureCreateSubJobNode;
            }
            else
            {
                rescanDestinationNode = destination;
            }

            // Each call adds its origin to the shared rescan node, so a reused node gathers one
            // origin per step it follows. The origin gains the rescan node as a destination next
            // to any sub job link.
            rescanNode.Origins.Add(new NodeSummary { Identity = origin.Identity });
            origin.Destinations.Add(new NodeSummary { Identity = rescanNode.Identity });
            // Only the node whose id matches the origin is acted on. The node right after it in
            // the list gets the sub job activity as its only origin, and the sub job activity is
            // queued with the new nodes.
            foreach (Node workflowNode in quickCaptureProcess.Nodes)
            {
                if (workflowNode.Identity.Id == origin.Identity.Id)
                {
                    Node overlayNode = quickCaptureProcess.Nodes[quickCaptureProcess.Nodes.FindIndex(x => x.Identity.Id == workflowNode.Identity.Id) + 1]; //  Overlay reference node is after capture survey node
                    if (quickCaptureCreateSubJobNode != null)
                    {
                        overlayNode.Origins = new NodeSummaryCollection();
                        overlayNode.Origins.Add(new NodeSummary { Identity = quickCaptureCreateSubJobNode.Identity });
                    }

                    if (userOperationWorkflow != null)
                    {
                        // Adding Create sub job activity
                        existingRescanNodes.Add(quickCaptureCreateSubJobNode);
                    }
                }
            }

            // When a sub job activity was created, it is passed here in place of the original
            // destination.
            AddBranchingRules(origin, rescanDestinationNode, rescanNode, folderOrDocumentVariable, quickCaptureProcess.ProcessSummary);

            // The returned collection is the same one passed by reference, now holding the rescan
            // node and any sub job activities.
            return existingRescanNodes;
        }

        /// <summary>
        /// Adds rescan nodes
        /// </summary>
        /// <param name="captureSolution">The capture solution.</param>
        /// <param name="maxIndex">The largest current node index.</param>
        /// <param name="folderOrDocumentVariable">The variable going into/out of the rescan node.</param>
        /// <param name="quickCaptureProcess">The process to build.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Need confirmation and remove if not required")]
        private void AddRescanNodes(CaptureSolution captureSolution, short maxIndex, Variable folderOrDocumentVariable, ref Process quickCaptureProcess)
        {
            // Ids for created nodes start at the value of maxIndex and rise by one per created
            // node.
            short nodeIndex = maxIndex;
            Node nextNode;
            bool rescanAfterStep;
            // index mirrors the foreach position, so Nodes[index + 1] is the node after the
            // current one. Every path that continues the loop must advance it.
            int index = 0;

            // if multiple validation steps exist and the rescan after it set to true we need rescan node AddRescanNodes();
            NodeCollection rescanNodesList = new NodeCollection();
            // Processes with more than two nodes get rescans only after steps whose settings ask
            // for one. Smaller processes take the branch below, which puts a rescan after every
            // node before the end activity.
            if (quickCaptureProcess.Nodes.Count > 2)
            {
                short validationNodeHistoryIndex = 1; // one-based position of the current validation node
                foreach (Node node in quickCaptureProcess.Nodes)
                {
                    // Nodes from the end activity onward are not visited, which keeps index + 1
                    // within the list when the end activity is the last node.
                    if (node.NodeType == NodeType.EndActivity)
                    {
                        break;
                    }
                    else if (node.NodeType == NodeType.SubJobActivity)
                    {
                        // Sub job activities never get a rescan after them, but index still moves
                        // so it stays aligned with the loop.
                        index++;
                        continue;
                    }

                    nextNode = quickCaptureProcess.Nodes[index + 1];
                    rescanAfterStep = false;

                    // Set only for review, verification and the last qualifying validation node.
                    // When it is non-null, AddRescanNode adds a create sub job activity.
                    ProcessIdentity uaserOperationWorkflow = null;

                    switch (node.NodeType)
                    {
                        case NodeType.LearningActivity:
                            if (((RescanStep)captureSolution.RescanStep).RescanAfterClassification)
                            {
                                rescanAfterStep = true;
                            }

                            break;
                        case NodeType.VrsExtractionActivity:
                            if (captureSolution.ExtractionStep.Enabled && ((RescanStep)captureSolution.RescanStep).RescanAfterExtraction)
                            {
                                rescanAfterStep = true;
                            }

                            break;
                        case NodeType.DocumentReview:
                            if (captureSolution.DocumentReviewStep.Enabled && ((RescanStep)captureSolution.RescanStep).RescanAfterReview)
                            {
                                uaserOperationWorkflow = captureSolution.DocumentReviewStep.UserOperationWorkflow;
                                rescanAfterStep = true;
                            }

                            break;
                        case NodeType.ValidationActivity:
                            if (captureSolution.ValidationStep.Enabled && ((RescanStep)captureSolution.RescanStep).RescanAfterValidation)
                            {
                                // The counter counts only validation nodes for which rescan
                                // applies, and the workflow is attached only at the last of them,
                                // taken from the first validation step. For example, with three
                                // validation steps, the first and second validation nodes get no
                                // workflow and the third gets Steps[0].UserOperationWorkflow.
                                if (validationNodeHistoryIndex == captureSolution.ValidationStep.Steps.Count)
                                {
                                    uaserOperationWorkflow = captureSolution.ValidationStep.Steps[0].UserOperationWorkflow;
                                }

                                rescanAfterStep = true;
                                validationNodeHistoryIndex++;
                            }

                            break;
                        case NodeType.VerificationActivity:
                            if (captureSolution.VerificationStep.Enabled && ((RescanStep)captureSolution.RescanStep).RescanAfterVerification)
                            {
                                uaserOperationWorkflow = captureSolution.VerificationStep.UserOperationWorkflow;
                                rescanAfterStep = true;
                            }

                            break;
                    }

                    if (rescanAfterStep)
                    {
                        // All calls share rescanNodesList, so the first call creates the rescan
                        // node and later calls reuse it.
                        AddRescanNode(captureSolution.RescanStep, node, nextNode, folderOrDocumentVariable, ref nodeIndex, ref quickCaptureProcess, uaserOperationWorkflow, ref rescanNodesList, captureSolution.ProcessingMode);
                    }

                    index++;
                }

                // The collected nodes are appended only after the loop, so the node collection
                // being enumerated is not changed while it is walked.
                quickCaptureProcess.Nodes.AddRange(rescanNodesList);
            }
            else
            {
                // Every node before the end activity gets the rescan node after it, with no sub
                // job activity.
                foreach (Node node in quickCaptureProcess.Nodes)
                {
                    if (node.NodeType == NodeType.EndActivity)
                    {
                        break;
                    }

                    nextNode = quickCaptureProcess.Nodes[index + 1];
                    rescanAfterStep = false;

                    AddRescanNode(captureSolution.RescanStep, node, nextNode, folderOrDocumentVariable, ref nodeIndex, ref quickCaptureProcess, null, ref rescanNodesList, captureSolution.ProcessingMode);
                    // rescanNodesList[0] is the rescan node created by the first call, because
                    // this branch adds no sub job activities. It is flagged as coming after the
                    // start node.
                    rescanNodesList[0].IsAfterStartNode = true;
                    index++;
                }

                quickCaptureProcess.Nodes.AddRange(rescanNodesList);
            }
        }
    }
}
