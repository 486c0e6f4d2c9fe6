/*
 * Builds workflow nodes from a NodeType value. Each public CreateNode overload validates its
 * arguments and funnels into InternalCreateNode, whose switch picks the concrete Node subclass,
 * passes the parent process (and, for some types, the skin identity) to its constructor, then
 * stamps the requested NodeType on the result. The identity overload then overwrites the generated
 * id. The cloning overload builds on the identity overload, copies the source node's data, and
 * finally resets the new node's process identity to the target process. NodeType values with no
 * case in the switch produce a null result.
 */
namespace DalsaTix.Core.Model.Factories
{
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.Garrotix;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Skins;

    /// <summary>
    /// Factory class to create nodes.
    /// </summary>
    [DataContract]
    public static class NodeFactory
    {
        /// <summary>
        /// Create a new node.
        /// </summary>
        /// <param name="nodeType">The node type.</param>
        /// <param name="process">The parent process.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>New node as specified above by node type</returns>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
        public static Node CreateNode(NodeType nodeType,
            ProcessSummary process,
            SkinIdentity skinIdentity = null)
        {
            // Only the process is checked here; skinIdentity may stay null, and node types that
            // take no skin ignore it anyway.
            ArgumentValidator.ValidateForNotNull("process", process);

            // The result is null when nodeType has no matching case in InternalCreateNode.
            return InternalCreateNode(nodeType, process, skinIdentity);
        }

        /// <summary>
        /// Create a new node.
        /// </summary>
        /// <param name="nodeType">The node type.</param>
        /// <param name="nodeIdentity">The node identity.</param>
        /// <param name="process">The parent process.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>New node as specified above by node type</returns>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
        public static Node CreateNode(NodeType nodeType,
            NodeIdentity nodeIdentity,
            ProcessSummary process,
            SkinIdentity skinIdentity = null)
        {
            // Both arguments are checked before any node is built, so a null argument fails before
            // a node instance exists.
            ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);
            ArgumentValidator.ValidateForNotNull("process", process);

            Node node = InternalCreateNode(nodeType, process, skinIdentity);
            // Only the Id is taken from the supplied identity. Every other identity field keeps
            // whatever the node constructor set, so the caller's identity object is not attached
            // to the node.
            node.Identity.Id = nodeIdentity.Id;

            return node;
        }

        /// <summary>
        /// Create a new node from an existing node.
        /// </summary>
        /// <param name="node">Node to be cloned</param>
        /// <param name="process">The parent process.</param>
        /// <returns>
        /// New node as clone of node sent in.
        /// </returns>
        public static Node CreateNode(Node node, ProcessSummary process)
        {
            // The source node and target process are both validated before the clone is built from
            // the node's own type, identity and skin.
            ArgumentValidator.ValidateForNotNull("node", node);
            ArgumentValidator.ValidateForNotNull("process", process);

            // Create a new node
            Node newNode = CreateNode(node.Identity.NodeType, node.Identity, process, node.SkinIdentity);

            // Copy the node data
            newNode.CopyNodeData(node);

            // Ensure the process identity is correct for the current process
            newNode.Process.Identity.Id = process.Identity.Id;
            // Id, Version and Name are set one by one on the new node's own process identity
            // rather than by replacing the object, so the copied node data cannot leave the clone
            // pointing at the source node's process.
            newNode.Process.Identity.Version = process.Identity.Version;
            newNode.Process.Identity.Name = process.Identity.Name;

            // The clone keeps the source node's Id through the identity overload, so source and
            // clone share an id while belonging to the given process.
            return newNode;
        }

        /// <summary>
        /// Creates the specified node type, with the specified node identity within the specified process.
        /// </summary>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="process">The process.</param>
        /// <param name="skinIdentity">The skin identity.</param>
        /// <returns>
        /// The new node
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Cases should be required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:coupledwith31differenttypes", Justification = "This is class")]
        private static Node InternalCreateNode(NodeType nodeType, ProcessSummary process, SkinIdentity skinIdentity)
        {
            // This repeats the public overloads' check so that no constructor in the switch is
            // handed a null process.
            ArgumentValidator.ValidateForNotNull("process", process);

            // Starts as null so that any NodeType value not listed below falls through the switch
            // unchanged and is returned as null.
            Node node = null;
            // The switch has no default branch, and several cases map more than one NodeType to
            // the same class.
            switch (nodeType)
            {
                // Fundamental Types...
                case NodeType.StartPoint:
                    node = new StartNode(process);
                    break;
                case NodeType.Decision:
                    node = new DecisionNode(process);
                  break;
                case NodeType.EmbeddedProcess:
                    // Only six node types receive skinIdentity: EmbeddedProcess, OrdinaryActivity,
                    // and the document review, scan, validation and verification capture
                    // activities. All others are built without a skin, even when one is supplied.
                    node = new EmbeddedProcessNode(process, skinIdentity);
                    break;
                case NodeType.EndPoint:
                    node = new EndNode(process);
                    break;

                // Capability Types...
                case NodeType.OrdinaryActivity:
                    node = new OrdinaryActivity(process, skinIdentity); // can have skin
                    break;
                case NodeType.ScriptActivity:
                    node = new ScriptActivity(process);
                    break;
                case NodeType.DotNetActivity:
                case NodeType.CCMCompose:
                case NodeType.CCMDistribute:
                    // DotNetActivity, CCMCompose and CCMDistribute share one class. The following
                    // InitializeActivitySettings call receives the original nodeType so each
                    // variant can get its own settings.
                    node = new DotNetActivity(process);
                    ((DotNetActivity)node).InitializeActivitySettings(nodeType);
                    break;
                case NodeType.WebServiceActivity:
                    node = new WebServiceActivity(process);
                    break;
                case NodeType.XmlActivity:
                    node = new XmlActivity(process);
                    break;
                case NodeType.CSharpActivity:
                    node = new CSharpScriptActivity(process);
                    break;
                case NodeType.VBNetActivity:
                    node = new VBDotNetScriptActivity(process);
                    break;
                case NodeType.CreateNewJobActivity:
                    node = new CreateNewJobActivity(process);
                    break;
                case NodeType.CreateSubJobActivity:
                    node = new CreateSubJobActivity(process);
                    break;
                case NodeType.DataAccessActivity:
                    node = new DataAccessActivity(process);
                    break;
                case NodeType.ResourceInfoActivity:
                    node = new ResourceInfoActivity(process);
                    break;
                case NodeType.JobOwnerActivity:
                    node = new JobOwnerActivity(process);
                    break;
                case NodeType.JobVariableInfoActivity:
                    node = new JobVariableInfoActivity(process);
                    break;
                case NodeType.SleepActivity:
                    node = new SleepActivity(process);
                    break;

                // Activity is placeholder for all unimplemented activities
                case NodeType.COMActivity:
                // These seven unimplemented types all become a DesignActivity placeholder. The
                // object's class therefore does not tell them apart, and only the NodeType stamped
                // after the switch records which one was requested.
                case NodeType.TransactionalActivity:
                case NodeType.DesignActivity:
                case NodeType.EventActivity:
                case NodeType.SynchronizationActivity:
                case NodeType.CustomNode:
                case NodeType.ConditionActivity:
                    node = new DesignActivity(process);
                    break;

                case NodeType.DocumentReviewCaptureActivity:
                    node = new DocumentReviewCaptureActivity(process, skinIdentity);
                    break;
                case NodeType.ExtractionCaptureActivity:
                    node = new ExtractionCaptureActivity(process);
                    break;
                case NodeType.ScanCaptureActivity:
                    node = new ScanCaptureActivity(process, skinIdentity);
                    break;
                case NodeType.SeparationClassificationCaptureActivity:
                    node = new SeparationClassificationCaptureActivity(process);
                    break;
                case NodeType.ValidationCaptureActivity:
                    node = new ValidationCaptureActivity(process, skinIdentity);
                    break;
                case NodeType.VerificationCaptureActivity:
                    node = new VerificationCaptureActivity(process, skinIdentity);
                    break;
                // The enum name and the class name differ here: PDFGenerationActivity maps to
                // PDFGenerationCaptureActivity.
                case NodeType.PDFGenerationActivity:
                    node = new PDFGenerationCaptureActivity(process);
                    break;
                case NodeType.Composite:
                    node = new CompositeActivity(process);
                    break;
                case NodeType.ImageProcessing:
                    node = new ImageProcessingActivity(process);
                    break;
                // GarrotixSignDocuments maps to SignDocumentsActivity from the Garrotix
                // integration namespace.
                case NodeType.GarrotixSignDocuments:
                    node = new SignDocumentsActivity(process);
                    break;
                case NodeType.DocumentConversion:
                    node = new DocumentConversionActivity(process);
                    break;
                case NodeType.BarcodePatchcodeDetection:
                    node = new BarcodePatchcodeDetectionActivity(process);
                    break;
                case NodeType.OCRActivity:
                    node = new OCRActivity(process);
                    break;
                case NodeType.ImageQualityAnalysis:
                    node = new ImageQualityAnalysisActivity(process);
                    break;
            }

            // The guard covers NodeType values without a case, which leave node null.
            if (node != null)
            {
                // Stamping the requested type keeps shared classes distinguishable. For example, a
                // request for CCMCompose returns a DotNetActivity whose NodeType reads CCMCompose,
                // and a request for EventActivity returns a DesignActivity whose NodeType reads
                // EventActivity.
                node.NodeType = nodeType;
            }

            // Callers receive null rather than an exception when the requested type has no case.
            return node;
        }
    }
}
