using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.GroupArtifacts;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SwimLanes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// This class holds the information of a node
    /// and converts from XPDL to AWF
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlNode
    {
        /// <summary>
        /// Holds the name of the node.
        /// </summary>
        [DataMember]
        public string NodeName { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the id of the node.
        /// </summary>
        [DataMember]
        public short NodeId { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the node type.
        /// </summary>
        [DataMember]
        public NodeType NodeType { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the text id of the node.
        /// </summary>
        [DataMember]
        public string TextNodeId { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the start node event type.
        /// </summary>
        [DataMember]
        public StartNodeEventType StartNodeEventType { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the end node event type.
        /// </summary>
        [DataMember]
        public EndNodeEventType EndNodeEventType { 
            get; 
            set; 
        }

        /// <summary>
        ///  Holds the list of out/split transition references.
        /// </summary>
        [DataMember]
        public XpdlNodeTransitionReferenceCollection OutTransitionRefs { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the list of in/join transition references.
        /// </summary>
        [DataMember]
        public XpdlNodeTransitionReferenceCollection InTransitionRefs { 
            get; 
            set; 
        }

        /// <summary>
        /// Holds the type of gateway when the node is part of a split operation.
		/// We just support one out flow to and one in flow to 'join'
        /// </summary>
        private XpdlGatewayType splitGatewayType = XpdlGatewayType.NONE;

        /// <summary>
        /// Holds the type of gateway when the node is part of a join operation.
        /// We just support one out flow to and one in flow to 'join'
        /// </summary>
        private XpdlGatewayType joinGatewayType = XpdlGatewayType.NONE;

        /// <summary>
        /// This property gets the split gateway type.
        /// </summary>
        public XpdlGatewayType SplitGatewayType
        {
            get
            {
                return splitGatewayType;
            }
        }

        /// <summary>
        /// This property gets the join gateway type.
        /// </summary>
        public XpdlGatewayType JoinGatewayType
        {
            get
            {
                return joinGatewayType;
            }
        }

        /// <summary>
        /// Holds the mapped variables between the node and the sub flow.
        /// This is instated only when the node is a sub flow node
        /// </summary>
        private VariableMappingCollection inputMappedVariables;

        /// <summary>
        /// This property gets the subflow variable collection.
        /// </summary>
        public VariableMappingCollection InputMappedVariables
        {
            get
            {
                return inputMappedVariables;
            }
        }

        /// <summary>
        /// Holds the mapped output variables between the node and the sub flow.
        /// This is instated only when the node is a sub flow node
        /// </summary>
        private VariableMappingCollection outputMappedVariables;

        /// <summary>
        /// This property gets the subflow out put variable collection.
        /// </summary>
        public VariableMappingCollection OutputMappedVariables
        {
            get
            {
                return outputMappedVariables;
            }
        }

        /// <summary>
        /// Holds the description.
        /// </summary>
        private string description = string.Empty;

        /// <summary>
        /// This property gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
        }
 
        /// <summary>
        /// Holds the owner id of the node.
        /// This is the process id of the main flow
        /// </summary>
        private string ownerId = string.Empty;

        /// <summary>
        /// This property gets the owner id.
        /// </summary>
        public string OwnerId
        {
            get
            {
                return ownerId;
            }
        }

        /// <summary>
        /// Holds the sub process id.
        /// This is instated if it is a sub flow node
        /// </summary>
        private string subProcessId = string.Empty;

        /// <summary>
        /// This property gets the sub process id.
        /// </summary>
        public string SubProcessId
        {
            get
            {
                return subProcessId;
            }
        }

        /// <summary>
        /// Holds the information on who can perform the task 
        /// at this node.
        /// </summary>
        private ResourceCollection performers;

        /// <summary>
        /// This property gets performers collection.
        /// </summary>
        public ResourceCollection Performers
        {
            get
            {
                return performers;
            }
        }

        /// <summary>
        /// Holds the expected duration for the node.
        /// This indicates how long the user is expected to take
        /// to perform the task
        /// </summary>
        private short duration;

        /// <summary>
        /// This property gets the expected duration.
        /// </summary>
        public short ExpectedDuration
        {
            get
            {
                return duration;
            }
        }

        /// <summary>
        /// Holds the node priority.
        /// </summary>
        private short priority;
        
        /// <summary>
        /// This property gets the node priority.
        /// </summary>
        public short Priority
        {
            get
            {
                return priority;
            }
        }

        /// <summary>
        /// Holds the annotations on the node.
        /// </summary>
        private AnnotationCollection annotations;

        /// <summary>
        /// This property gets the collection of annotations on this node.
        /// </summary>
        public AnnotationCollection Annotations
        {
            get
            {
                return annotations;
            }
        }

        /// <summary>
        /// Holds the lane the node is in.
        /// </summary>
        private SwimLaneIdentity lane;

        /// <summary>
        /// Holds the identity of the lane that this node belongs to.
        /// </summary>
        public SwimLaneIdentity Lane
        {
            get
            {
                return lane;
            }
        }

        /// <summary>
        /// Holds the CollaborationNodeTextId 
        /// </summary>
        private string collaborationNodeGuid;

        /// <summary>
        /// This property gets the collaboration node text id.
        /// </summary>
        public string CollaborationNodeId
        {
            get
            {
                return collaborationNodeGuid;
            }
        }

       
        /// <summary>
        /// Holds the XPDL Groups.
        /// </summary>
        private GroupArtifactCollection groups;

        /// <summary>
        /// Holds the input variables used by this node in the XPDL.
        /// </summary>
        private VariableIdentityCollection inputVariables;

        /// <summary>
        /// This property gets the input variable collection.
        /// </summary>
        public VariableIdentityCollection InputVariables
        {
            get
            {
                return inputVariables;
            }
        }

        /// <summary>
        /// Holds the output variables used by the node, in the XPDL.
        /// </summary>
        private VariableIdentityCollection outputVariables;

        /// <summary>
        /// This property gets the output variable collection.
        /// </summary>
        public VariableIdentityCollection OutputVariables
        {
            get
            {
                return outputVariables;
            }
        }
        
        /// <summary>
        /// Holds the cost of this node.
        /// </summary>
        private double cost;

        /// <summary>
        /// This property gets the cost.
        /// </summary>
        public double Cost
        {
            get
            {
                return this.cost;
            }
        }

        /// <summary>
        /// Holds the escalations for this node.
        /// </summary>
        private TriggerCollection dueDateEscalations;

        /// <summary>
        /// This property gets the due date escalation.
        /// </summary>
        public TriggerCollection DueDateEscalations
        {
            get
            {
                return dueDateEscalations;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XpdlNode"/> class.
        /// </summary>
        public XpdlNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XpdlNode"/> class.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="ownerID">The owner id, the process id of the main flow.</param>
        public XpdlNode(short nodeId, string ownerID)
        {
            this.NodeId = nodeId;
            this.NodeName = string.Empty;
            this.duration = 0;
            this.cost = 0d;
            this.priority = 0;
            this.description = string.Empty;
            this.splitGatewayType = XpdlGatewayType.NONE;
            this.joinGatewayType = XpdlGatewayType.NONE;
            this.inputMappedVariables = new VariableMappingCollection();
            this.outputMappedVariables = new VariableMappingCollection();
            this.ownerId = ownerID;
            this.subProcessId = string.Empty;
            this.lane = new SwimLaneIdentity();
            this.collaborationNodeGuid = string.Empty;
            this.annotations = new AnnotationCollection();
            this.groups = new GroupArtifactCollection();
            this.performers = new ResourceCollection();
            this.inputVariables = new VariableIdentityCollection();
            this.outputVariables = new VariableIdentityCollection();
            this.dueDateEscalations = new TriggerCollection();
        }

        #region ConvertFromXpdl
        /// <summary>
        /// This method converts the "activity" XPDL 
        /// into a node
        /// </summary>
        /// <param name="xmlNode">The XML node has the activity detail from 
        /// the Xpdl file</param>
        /// <param name="processRoles">The participant/performer defined in 
        /// "Participants" element in Xpdl file</param>
        /// <param name="nodeTransitions">The transition that the Node is part of</param>
        /// <param name="parentProcess">The parent process</param>
        /// <param name="packageLevelElement">All package level elements</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, ResourceCollection processRoles, XpdlNodeTransitionCollection nodeTransitions,
            XpdlProcess parentProcess, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElement);
            XpdlElementIdentity identity = XpdlUtilityMethods.SetElementIdentity(xmlNode, packageLevelElement, "Activity");
            if (string.IsNullOrEmpty(identity.Name))
            {
                // An activity with no Name falls back to its Id, so NodeName is never empty when
                // the Id is set.
                identity.Name = identity.Id;
            }
            this.TextNodeId = identity.Id;
            this.NodeName = identity.Name;

            SetLane(xmlNode, parentProcess, packageLevelElement);

            // A node in a white-box pool gets a collaboration GUID from SetLane, and every
            // remaining step is skipped for it: it gets no type, transitions, performers,
            // properties or variables. SetLane must therefore run first.
            if (string.IsNullOrEmpty(this.collaborationNodeGuid))
            {
                SetAssociations(packageLevelElement);

                // Process the start and end nodes
                if (!ProcessStartAndEndNodes(xmlNode, packageLevelElement))
                {
                    //Process the route node
                    if (!ProcessRouteNode(xmlNode, packageLevelElement, nodeTransitions))
                    {
                        // Set In/Out Transitions -  Split/Join
                        SetTrasactionReferences(xmlNode, "Split", XpdlGatewayAttributeType.Split, nodeTransitions, packageLevelElement);
                        SetTrasactionReferences(xmlNode, "Join", XpdlGatewayAttributeType.Join, nodeTransitions, packageLevelElement);

                        // Process the subflow. If it is not a subflow, process the manual/user task
                        XmlNode implmentationNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Implementation"),
                            packageLevelElement);
                        // An activity without an Implementation element has no task to perform and
                        // is imported as a synchronization node.
                        if (implmentationNode != null)
                        {
                            if (!ProcessSubFlowNode(implmentationNode, packageLevelElement, parentProcess))
                            {
                                // Process Manual user task node - performers, etc.
                                ProcessManualAndUserTaskNode(xmlNode, packageLevelElement.Resources, processRoles, packageLevelElement);
                            }
                        }
                        else
                        {
                            this.NodeType = NodeType.SynchronizationActivity;
                        }
                    }

                    //Set node properties - priority, deadline, limit
                    SetNodeProperties(xmlNode, packageLevelElement);
                }

                // Set Input/Output variables for manual activity
                SetActivityVariablesForManualActivity(xmlNode, parentProcess, packageLevelElement);
            }
        }

        /// <summary>
        /// This method sets activity type and resource.
        /// </summary>
        /// <param name="xmlNode">The XML node has the activity detail from the Xpdl file</param>
        /// <param name="resources">The activity resources defined under "Activity" element.</param>
        /// <param name="processRoles">The participant/performer defined in "Participants" element in Xpdl file.</param>
        /// <param name="packageLevelElement">package Level elements defined in main XPDL file</param>
        /// <param name="activityPerformers">Resources who can execute this activity.</param>
        private void SetActivityTypeAndUsableResource(XmlNode xmlNode, ResourceCollection resources, ResourceCollection processRoles,
            XpdlPackageLevelElement packageLevelElement, ResourceCollection activityPerformers)
        {
            try
            {
                // set activity type and resource
                XmlNode performerNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Performer"),
                    packageLevelElement);
                SetPerformer(performerNode, resources, processRoles, activityPerformers);

                // check is there any participant list for manual activity
                XmlNodeList performerNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("Performers",
                   "Performer"), packageLevelElement);
                if (performerNodes != null)
                {
                    foreach (XmlNode node in performerNodes)
                    {
                        SetPerformer(node, resources, processRoles, activityPerformers);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure while resolving performers is reported with the single label
                // "Participants", and the original exception is lost.
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Participants");
            }
        }

        /// <summary>
        /// This method sets the transactions references.
        /// </summary>
        /// <param name="xmlNode">The XML node has the transactions references detail from the Xpdl file.</param>
        /// <param name="tagName">The tag name of the XML node to be processed.</param>
        /// <param name="gatewayAttr">The gate way 1.Split 2.Join.</param>
        /// <param name="nodeNodeTransitionCollection">The collection of transitions which are associated with this node.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.
        /// defines if it is a split (xor/and condition) or a join (xor/and condition)</param>
        private void SetTrasactionReferences(XmlNode xmlNode, string tagName, XpdlGatewayAttributeType gatewayAttr, XpdlNodeTransitionCollection
            nodeNodeTransitionCollection, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                XmlNode transitionResNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("TransitionRestrictions",
                    "TransitionRestriction", tagName), packageLevelElement);
                string transactionResType = XpdlUtilityMethods.GetAttributeValue(transitionResNode, "Type");
                if (string.IsNullOrEmpty(transactionResType))
                {
                    transactionResType = "Xor";
                }

                // The restriction type has to match an XpdlGatewayType name exactly, since
                // Enum.IsDefined is case-sensitive. A missing Type is read as "Xor". For an
                // unknown type the gateway stays NONE and the transition collection is not
                // replaced.
                if (Enum.IsDefined(typeof(XpdlGatewayType), transactionResType))
                {
                    // Split
                    if (gatewayAttr == XpdlGatewayAttributeType.Split)
                    {
                        splitGatewayType = (XpdlGatewayType)Enum.Parse(typeof(XpdlGatewayType), transactionResType);
                        OutTransitionRefs = new XpdlNodeTransitionReferenceCollection();
                        // This replaces any collection built by an earlier call, so calling it for
                        // the same direction twice keeps only the last result.
                        OutTransitionRefs.ConvertFromXpdl(transitionResNode, this.TextNodeId, nodeNodeTransitionCollection, XpdlGatewayAttributeType.Split, 
                                packageLevelElement);
                    }

                    // Join
                    if (gatewayAttr == XpdlGatewayAttributeType.Join)
                    {
                        this.joinGatewayType = (XpdlGatewayType)Enum.Parse(typeof(XpdlGatewayType), transactionResType);
                        InTransitionRefs = new XpdlNodeTransitionReferenceCollection();
                        InTransitionRefs.ConvertFromXpdl(transitionResNode, this.TextNodeId, nodeNodeTransitionCollection, XpdlGatewayAttributeType.Join, 
                                packageLevelElement);
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "TransitionRef");
            }
        }

        /// <summary>
        /// This method sets the formal actual parameters mapping.
        /// </summary>
        /// <param name="xmlNode">The xml node.</param>
        /// <param name="mainProcess">The main process.</param>
        /// <param name="subProcess">The sub process.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        private void SetFormalActualParameterMapping(XmlNode xmlNode, XpdlProcess mainProcess,
            XpdlProcess subProcess, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                ArrayList mappedDummyVariables = new ArrayList();
                XmlNodeList actualParameterNodes = XpdlUtilityMethods.SelectNodeList(xmlNode,
                    XpdlUtilityMethods.ConstructXPath("ActualParameters", "ActualParameter"),
                    packageLevelElement);
                if (actualParameterNodes != null)
                {
                    // Loop through the actual parameters to map the variables from the sub-flow to the main flow
                    short index = 0;
                    foreach (XmlNode actualNode in actualParameterNodes)
                    {
                        // Actual parameters are paired with formal parameters by position: the
                        // n-th ActualParameter maps to the n-th formal parameter of the subflow.
                        // Extra actual parameters beyond the formal list get null and are ignored.
                        XpdlVariable formalParameter = subProcess.FormalParameters.GetVariableAt(index++);
                        if ((formalParameter != null) && (!string.IsNullOrEmpty(formalParameter.Variable.Identity.Id)) &&
                            (!string.IsNullOrEmpty(formalParameter.Variable.Identity.Id.Trim())))
                        {
                            // The check is on the upper-cased Id, but the value added below is the
                            // upper-cased DisplayName. Duplicate detection therefore only works
                            // when the two are the same.
                            if (!mappedDummyVariables.Contains(formalParameter.Variable.Identity.Id.ToUpper(CultureInfo.InvariantCulture)))
                            {
                                if (string.IsNullOrEmpty(formalParameter.Variable.Identity.DisplayName) ||
                                    string.IsNullOrEmpty(formalParameter.Variable.Identity.DisplayName.Trim()))
                                {
                                    formalParameter.Variable.Identity.DisplayName = formalParameter.Variable.Identity.Id;
                                }

                                mappedDummyVariables.Add(formalParameter.Variable.Identity.DisplayName.ToUpper(CultureInfo.InvariantCulture));
                                XpdlVariable actualParameter = mainProcess.DataFields.FindVariable(actualNode.InnerText);
                                MapVariables(actualParameter, formalParameter, XpdlModeType.NONE);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "SubFlow" + string.Empty +
                    "FormalParameter Mapping ");
            }
        }

        /// <summary>
        /// This method sets the data mapping.
        /// </summary>
        /// <param name="xmlNode">The xml node.</param>
        /// <param name="mainProcess">The main process.</param>
        /// <param name="subProcess">The sub process.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        private void SetDataMapping(XmlNode xmlNode, XpdlProcess mainProcess,
            XpdlProcess subProcess, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                ArrayList mappedDummyVariables = new ArrayList();
                XmlNodeList datamappingNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("DataMappings",
                    "DataMapping"), packageLevelElement);
                if (datamappingNodes != null)
                {
                    // loop through data mapping nodes to get the mapping between main process variables and sub-process variables
                    foreach (XmlNode dataMapNode in datamappingNodes)
                    {
                        XmlNode actualParameterNode = XpdlUtilityMethods.SelectNode(dataMapNode, XpdlUtilityMethods.ConstructXPath("Actual"),
                            packageLevelElement);
                        string formalParameterAttributeValue = XpdlUtilityMethods.GetAttributeValue(dataMapNode, "Formal");
                        // Only the first DataMapping for each Formal name is used, compared
                        // without case. Later duplicates are ignored.
                        if ((!string.IsNullOrEmpty(formalParameterAttributeValue)) && (actualParameterNode != null) &&
                            (!mappedDummyVariables.Contains(formalParameterAttributeValue.ToUpper(CultureInfo.InvariantCulture))))
                        {
                            mappedDummyVariables.Add(formalParameterAttributeValue.ToUpper(CultureInfo.InvariantCulture));
                            string directionAttributeibute = XpdlUtilityMethods.GetAttributeValue(dataMapNode, "Direction");
                            //We need to know if this is IN/OUT/INOUT variable
                            XpdlModeType mode = XpdlModeType.NONE;
                            // Enum.IsDefined throws on a null string, so a DataMapping with no
                            // Direction attribute would end in the "DataMapping" import error
                            // unless GetAttributeValue returns a non-null value.
                            if (Enum.IsDefined(typeof(XpdlModeType), directionAttributeibute))
                            {
                                mode = (XpdlModeType)Enum.Parse(typeof(XpdlModeType), directionAttributeibute);
                            }

                            XpdlVariable actualParameter = mainProcess.DataFields.FindVariable(actualParameterNode.InnerText);
                            XpdlVariable formalParameter = subProcess.FormalParameters.FindVariable(formalParameterAttributeValue);
                            MapVariables(actualParameter, formalParameter, mode);
                        }
                    }
                }

            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "SubFlow" + string.Empty +
                    "DataMapping");
            }
        }

        /// <summary>
        /// This method a maps the variables between the main process and sub-process.
        /// </summary>
        /// <param name="actualVariable">The actual variable used in the main process.</param>
        /// <param name="formalParameter">The formal parameter used in the sub-process.</param>
        /// <param name="directionAttributeibute">The mode  IN/OUT</param>
        private void MapVariables(XpdlVariable actualVariable, XpdlVariable formalParameter, XpdlModeType directionAttributeibute)
        {
            try
            {
                // Do not add complex data types to process variable map 
                if ((actualVariable != null) && (formalParameter != null) &&
                    (actualVariable.Variable.VariableType != VariableType.Complex) &&
                    (formalParameter.Variable.VariableType != VariableType.Complex) &&
                    (actualVariable.Variable.VariableType == formalParameter.Variable.VariableType))
                {
                    // When no direction is given, as with positional ActualParameters, the formal
                    // parameter's own Mode decides. INOUT adds the same mapping object to both
                    // lists.
                    if (directionAttributeibute == XpdlModeType.NONE)
                    {
                        directionAttributeibute = formalParameter.Mode;
                    }

                    VariableMapping variableMap = new VariableMapping();
                    variableMap.SourceVariable = new VariableSummary();
                    variableMap.SourceVariable.Identity = new VariableIdentity();
                    variableMap.SourceVariable.Identity.DisplayName = formalParameter.Variable.Identity.DisplayName;
                    variableMap.SourceVariable.Identity.Id = formalParameter.Variable.Identity.Id;

                    variableMap.TargetVariable = new VariableSummary();
                    variableMap.TargetVariable.Identity = new VariableIdentity();
                    variableMap.TargetVariable.Identity.DisplayName = actualVariable.Variable.Identity.DisplayName;
                    variableMap.TargetVariable.Identity.Id = actualVariable.Variable.Identity.Id;

                    // The formal parameter can now take input data from the main process / main variable.
                    if (directionAttributeibute == XpdlModeType.IN || directionAttributeibute == XpdlModeType.INOUT)
                    {
                        inputMappedVariables.Add(variableMap);
                    }

                    // The main process variable can now be notified of changes to its data made by the sub-process
                    if (directionAttributeibute == XpdlModeType.OUT || directionAttributeibute == XpdlModeType.INOUT)
                    {
                        outputMappedVariables.Add(variableMap);
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "SubFlow Variable Mapping ");
            }
        }

        /// <summary>
        /// This method sets the lane.
        /// </summary>
        /// <param name="activityNode">The activity node.</param>
        /// <param name="process">The process.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        private void SetLane(XmlNode activityNode, XpdlProcess process, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                XmlNode activityLaneNode = XpdlUtilityMethods.SelectNode(activityNode, XpdlUtilityMethods.ConstructXPath("NodeGraphicsInfos",
                    "NodeGraphicsInfo"), packageLevelElement);
                if (activityLaneNode != null)
                {
                    string laneId = XpdlUtilityMethods.GetAttributeValue(activityLaneNode, "LaneId");
                    if (!string.IsNullOrEmpty(laneId))
                    {
                        XpdlLaneSearchResult laneSearchResult = packageLevelElement.Pools.FindLane(process.TextProcessId, laneId);
                        // The lane is replaced only when the lane is found in this process's pool.
                        // Otherwise the default identity set by the constructor stays.
                        if ((this.lane != null) && (laneSearchResult.SwimLane != null))
                        {
                            this.lane = laneSearchResult.SwimLane.Identity;
                            // Only white-box pools produce a collaboration GUID. That GUID makes
                            // ConvertFromXpdl skip all further conversion of this node.
                            if (laneSearchResult.PoolType == PoolType.WhiteBox)
                            {
                                this.collaborationNodeGuid = BinaryConverter.GenerateGuid();
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Node Level Lane");
            }
        }

        /// <summary>
        /// This method sets the associations.
        /// </summary>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        private void SetAssociations(XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
		        /**** Note ******/
        		/* The sourcrRef of the association is the id of either a annotation/group */
		        /* The processElemnet of the association is the node id */

                ArrayList artifactIds = packageLevelElement.FindArtifactAssociations(this.TextNodeId);
                if ((artifactIds != null) && (artifactIds.Count > 0))
                {
                    foreach (string artifactAssociationTextId in artifactIds)
                    {
                        // Search the artifact in annotation
                        Annotation matchingAnnotation = packageLevelElement.FindInAnnotations(artifactAssociationTextId);
                        // An artifact id is looked up as an annotation first and only then as a
                        // group. An id found in both is attached as an annotation only.
                        if (matchingAnnotation != null) 
                        {
                            // The shared package-level annotation or group is changed in place so
                            // it points to this node's numeric id.
                            matchingAnnotation.NodeId = this.NodeId;
                            this.annotations.Add(matchingAnnotation);
                        }
                        else
                        {
                            GroupArtifact matchingGroup = packageLevelElement.FindInGroupArtifacts(artifactAssociationTextId);
                            if (matchingGroup != null)
                            {
                                matchingGroup.NodeId = this.NodeId;
                                this.groups.Add(matchingGroup);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Node Level TextAnnotation");
            }
        }

        /// <summary>
        /// This method processes the route node.
        /// </summary>
        /// <param name="xmlNode">The node.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        /// <param name="nodeTransitionCollection">node transition collection</param>
        /// <returns>status</returns>
        private bool ProcessRouteNode(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement, XpdlNodeTransitionCollection
            nodeTransitionCollection)
        {
            try
            {
                XmlNode routeNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Route"),
                    packageLevelElement);
                if (routeNode != null)
                {
                    // Route nodes become synchronization nodes. Their split and join gateways are
                    // read here so the caller can skip its own transition step.
                    this.NodeType = NodeType.SynchronizationActivity;
                    // Set In/Out Transitions -  Split/Join
                    SetTrasactionReferences(xmlNode, "Split", XpdlGatewayAttributeType.Split, nodeTransitionCollection, packageLevelElement);
                    SetTrasactionReferences(xmlNode, "Join", XpdlGatewayAttributeType.Join, nodeTransitionCollection, packageLevelElement);

                    return true;
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "GatewayType");
            }
            return false;
        }

        /// <summary>
        /// This method processes the sub flow node.
        /// </summary>
        /// <param name="xmlNode">The node.</param>
        /// <param name="packageLevelElement"> package level elements id defined in main xpdl file</param>
        /// <param name="mainProcess">The main process.</param>
        /// <returns>status</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private bool ProcessSubFlowNode(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement, XpdlProcess mainProcess)
        {
            try
            {
                XmlNode subFlowNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("SubFlow"),
                    packageLevelElement);
                if (subFlowNode != null)
                {
                    string executionAttributeibute = XpdlUtilityMethods.GetAttributeValue(subFlowNode, "Execution");
                    // A missing or unknown Execution value defaults to a synchronous sub job. A
                    // defined value that is neither ASYNCHR nor SYNCHR leaves NodeType unchanged.
                    if (Enum.IsDefined(typeof(XpdlExecutionMode), executionAttributeibute))
                    {
                        XpdlExecutionMode subFlowtype = (XpdlExecutionMode)Enum.Parse(typeof(XpdlExecutionMode), executionAttributeibute);
                        if (subFlowtype == XpdlExecutionMode.ASYNCHR)
                        {
                            this.NodeType = NodeType.CreateNewJobActivity;
                        }
                        else if (subFlowtype == XpdlExecutionMode.SYNCHR)
                        {
                            this.NodeType = NodeType.CreateSubJobActivity;
                        }
                    }
                    else
                    {
                       // If the attribute is not set default it to synchronous. 
                       this.NodeType = NodeType.CreateSubJobActivity;
                    }

                    // If SetElementIdentity throws, identity stays null and the next line throws a
                    // NullReferenceException, which the outer catch turns into the "SubFlow"
                    // import error.
                    XpdlElementIdentity identity = null;
                    try
                    {
                        identity = XpdlUtilityMethods.SetElementIdentity(subFlowNode, 
                            packageLevelElement, "SubFlow");
                    }
                    catch (System.Exception)
                    {
                    }
                    XpdlProcess subFlowProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(identity.Id);

                    // Maintan the link to the sub process id
                    this.subProcessId = identity.Id;

                    // A subflow with no id, one that points back at its own owning process, an
                    // unknown process or one not marked valid is downgraded to a synchronization
                    // node. The method then returns false, so the caller goes on to treat the
                    // activity as a manual or user task.
                    if ((string.IsNullOrEmpty(identity.Id)) || (string.Compare(identity.Id, this.ownerId, StringComparison.OrdinalIgnoreCase) ==
                        0) || (subFlowProcess == null) || (!subFlowProcess.ValidProcess))
                    {
                        this.NodeType = NodeType.SynchronizationActivity;
                    }
                    else
                    {
                        SetFormalActualParameterMapping(subFlowNode, mainProcess, subFlowProcess, packageLevelElement);
                        SetDataMapping(subFlowNode, mainProcess, subFlowProcess, packageLevelElement);
                        return true;
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "SubFlow");
            }
            return false;
        }

        /// <summary>
        /// This method sets the node properties.
        /// </summary>
        /// <param name="xmlNode">The node.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void SetNodeProperties(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                XmlNode priorityNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Priority"),
                    packageLevelElement);
                if ((priorityNode != null) && (!string.IsNullOrEmpty(priorityNode.InnerText)))
                {
                    try
                    {
                        // An unparsable or out-of-range Priority is ignored and stays 0, whereas
                        // an unparsable Limit below fails the whole import.
                        this.priority = short.Parse(priorityNode.InnerText, CultureInfo.InvariantCulture);
                    }
                    catch (System.Exception)
                    {
                    }
                }

                XmlNodeList deadlineNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("Deadline"),
                    packageLevelElement);
                if (deadlineNodes != null)
                {
                    ProcessDeadline(deadlineNodes, packageLevelElement);
                }

                XmlNode limitNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Limit"),
                    packageLevelElement);
                if ((limitNode != null) && (!string.IsNullOrEmpty(limitNode.InnerText)))
                {
                    // Limit has to fit a short, which is -32768 to 32767. Anything else throws and
                    // is reported as the "Limit/Priority/Deadline" error.
                    this.duration = short.Parse(limitNode.InnerText, CultureInfo.InvariantCulture);
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Limit/Priority/Deadline");
            }
        }

        /// <summary>
        /// This method processes the start and end nodes.
        /// </summary>
        /// <param name="xmlNode">The nodes.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        /// <returns>status</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private bool ProcessStartAndEndNodes(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // An end event is checked before a start event, so an activity that has both
                // becomes an EndPoint.
                XmlNode endEventNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Event",
                    "EndEvent"), packageLevelElement);
                if (endEventNode != null)
                {
                    this.NodeType = NodeType.EndPoint;
                    string result = XpdlUtilityMethods.GetAttributeValue(endEventNode, "Result");
                    if (!string.IsNullOrEmpty(result))
                    {
                        // Enum.Parse is case-sensitive here, so a Result or Trigger value that is
                        // not an exact enum name fails the import with "Start/End Node".
                        this.EndNodeEventType = (EndNodeEventType)Enum.Parse(typeof(EndNodeEventType), result);
                    }
                    else
                    {
                        EndNodeEventType = EndNodeEventType.Default;
                    }
                    return true;
                }

                XmlNode startNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Event",
                    "StartEvent"), packageLevelElement);
                if (startNode != null)
                {

                    this.NodeType = NodeType.StartPoint;
                    string trigger = XpdlUtilityMethods.GetAttributeValue(startNode, "Trigger");
                    if (!string.IsNullOrEmpty(trigger))
                    {
                        this.StartNodeEventType = (StartNodeEventType)Enum.Parse(typeof(StartNodeEventType), trigger);
                    }
                    else
                    {
                        this.StartNodeEventType = StartNodeEventType.Default;
                    }

                    return true;
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Start/End Node");
            }
            return false;
        }

        /// <summary>
        /// This method sets the performer.
        /// </summary>
        /// <param name="activityPerformerNode">The activity performer node.</param>
        /// <param name="activityResources">The activity resources.</param>
        /// <param name="processRoles">The process roles.</param>
        /// <param name="activityPerformers">The activity performers.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void SetPerformer(XmlNode activityPerformerNode, ResourceCollection activityResources, ResourceCollection processRoles,
            ResourceCollection activityPerformers)
        {
            try
            {
                if (activityPerformerNode != null)
                {
                    DalsaTix.Core.Model.Resources.Resource performer = new DalsaTix.Core.Model.Resources.Resource();//resource is either a person or role
                    // The Resource created on the previous line is thrown away. Lookup goes to
                    // activity-level resources first and then to process participants. Names that
                    // match neither are dropped without an error.
                    performer = activityResources.FindResource(activityPerformerNode.InnerText);
                    if (performer == null)
                    {
                        performer = processRoles.FindResource(activityPerformerNode.InnerText);
                    }

                    // Duplicate performers are removed so that the repeated calls from
                    // ProcessManualAndUserTaskNode do not list the same one twice.
                    if ((performer != null) && (!activityPerformers.Contains(performer)))
                    {
                        activityPerformers.Add(performer);
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Performers");
            }
        }

        /// <summary>
        /// This method sets the activity variables for manual activity.
        /// </summary>
        /// <param name="xmlNode">The node.</param>
        /// <param name="mainProcess">The main process.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        private void SetActivityVariablesForManualActivity(XmlNode xmlNode, XpdlProcess mainProcess, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
		        // If the main process has dummy parameters then DataFields needs to be initialized accordingly.
		        // The user process file name (main process) string is the process key/id for the run time versions 
		        // for task manager (looking for user added properties for tasks, etc.)
                if (this.NodeType == NodeType.OrdinaryActivity)
                {
                    XmlNodeList dataFieldNodes = XpdlUtilityMethods.SelectNodeList(xmlNode, XpdlUtilityMethods.ConstructXPath("DataFields",
                        "DataField"), packageLevelElement);
                    if (dataFieldNodes != null)
                    {
                        foreach (XmlNode dataFieldNode in dataFieldNodes)
                        {
                            XpdlElementIdentity identity = XpdlUtilityMethods.SetElementIdentity(dataFieldNode, packageLevelElement, "DataField");
                            XpdlVariable processVariable = mainProcess.DataFields.FindVariable(identity.Id);
                            // A DataField not defined in the main process is looked up among the
                            // package's server variables. One found in neither place is skipped.
                            if (processVariable == null)
                            {
                                processVariable = packageLevelElement.ServerVariables.FindVariable(identity.Id);
                            }
                            if (processVariable != null)
                            {
                                VariableIdentity variableIdentity = new VariableIdentity();
                                variableIdentity.DisplayName = processVariable.Variable.Identity.DisplayName;
                                variableIdentity.Id = processVariable.Variable.Identity.Id;
                                variableIdentity.OwnerId = processVariable.Variable.Identity.OwnerId;
                                variableIdentity.Version = processVariable.Variable.Identity.Version;

                                if (!this.InputVariables.Contains(variableIdentity))
                                {
                                    this.InputVariables.Add(variableIdentity);
                                }

                                // AWF_RES_PREVIOUS_ACT is added as input only, never as output.
                                if ((processVariable.Variable.Identity.Id !=
                                    "AWF_RES_PREVIOUS_ACT") && (!this.OutputVariables.Contains(variableIdentity)))
                                {
                                    this.OutputVariables.Add(variableIdentity);
                                }
                            }
                        }

                    }
                }
            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, 
                    "Input/output variables for an activity");
            }
        }

        /// <summary>
        /// This method processes the deadline.
        /// </summary>
        /// <param name="deadlineNodeList">The deadline nodes.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void ProcessDeadline(XmlNodeList deadlineNodeList, XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // Trigger numbering is local to this call, so the escalations of each node start
                // again at 1.
                short triggerId = 1;

                foreach (XmlNode currentNode in deadlineNodeList)
                {
                    int timeInSeconds = 0;
                    if (currentNode != null)
                    {
                        XmlNode deadlineDurationNode = XpdlUtilityMethods.SelectNode(currentNode, XpdlUtilityMethods.ConstructXPath("DeadlineDuration"),
                            packageLevelElement);
                        Duration duration = new Duration();
                        if ((deadlineDurationNode != null) && (!string.IsNullOrEmpty(deadlineDurationNode.InnerText)))
                        {
                            try
                            {
                                short days = 0;
                                // A DeadlineDuration that parses as a date becomes a whole-day
                                // offset from today plus that date's time of day. For example, 2.5
                                // days after today's date at 14:30:15 gives Days=2, Hours=14,
                                // Minutes=30, Seconds=15; a past date gives a negative day count.
                                DateTime deadLlineTime = DateTime.Parse(deadlineDurationNode.InnerText, CultureInfo.InvariantCulture);
                                if (deadLlineTime.Date >= DateTime.Now.Date)
                                {
                                    TimeSpan timeSpan = deadLlineTime.Date - DateTime.Now.Date;
                                    days = (short)timeSpan.Days;
                                }
                                else
                                {
                                    // The subtraction is reversed and then negated, so a deadline
                                    // three days back gives Days=-3, not a positive count.
                                    days = (short)(DateTime.Now.Date - deadLlineTime.Date).Days;
                                    days = (short)(0 - days);
                                }
                                duration.Days = days;
                                duration.Hours = (short)deadLlineTime.Hour;
                                duration.Minutes = (short)deadLlineTime.Minute;
                                duration.Seconds = (short)deadLlineTime.Second;
                            }
                            catch (System.Exception)
                            {
                                try
                                {
                                    // A plain integer is taken here and stored as a day count, not
                                    // as seconds, whatever the local name says. A value above
                                    // 32767 does not parse as a short and falls through to the
                                    // next catch.
                                    short seconds = short.Parse(deadlineDurationNode.InnerText, CultureInfo.InvariantCulture);
                                    duration.Days = seconds;
                                }
                                catch (System.Exception)
                                {
                                    // Text of five characters or fewer that is neither a date nor
                                    // a short leaves the duration at its zero default, so the
                                    // trigger time is 0 seconds.
                                    if (deadlineDurationNode.InnerText.Length > 5)
                                    {
                                        duration = XpdlUtilityMethods.SetDeadlineDuration(deadlineDurationNode.InnerText.Trim(), duration);
                                    }
                                }
                            }
                        }

                        // The escalation time is the whole Duration in seconds. A zero duration
                        // still makes a trigger when the exception process resolves.
                        timeInSeconds = Duration.ConvertIntoSeconds(duration);
                        XmlNode exceptionNameNode = XpdlUtilityMethods.SelectNode(currentNode, XpdlUtilityMethods.ConstructXPath("ExceptionName"),
                            packageLevelElement);
                        if (exceptionNameNode != null)
                        {
                            XpdlProcess escalationProcess = packageLevelElement.WorkflowProcessCollection.FindProcess(exceptionNameNode.InnerText);
                            // An escalation process whose Id still equals its TextProcessId is
                            // skipped, and so is one not found. Trigger ids count up from 1 only
                            // for deadlines actually added, so skipped deadlines leave no gaps.
                            if ((escalationProcess != null) && (string.Compare(escalationProcess.Id, escalationProcess.TextProcessId, StringComparison.OrdinalIgnoreCase) !=
                                0))
                            {
                                // this exception has to be mapped to a process (in AWF a process needs a guid for id)
                                Trigger trigger = new Trigger();
                                trigger.ExceptionMap = new ProcessIdentity();
                                trigger.ExceptionMap.Id = escalationProcess.Id;
                                trigger.ExceptionMap.Name = escalationProcess.Name;
                                trigger.Identity.Id = triggerId++;
                                trigger.TimeInSeconds = timeInSeconds;
                                trigger.TargetDuration = new Duration(timeInSeconds);

                                this.dueDateEscalations.Add(trigger);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "Deadline");
            }
        }

        /// <summary>
        /// This method processes the user and manual task node.
        /// </summary>
        /// <param name="xmlNode">The node.</param>
        /// <param name="activityResources">The activity resources.</param>
        /// <param name="processRoles">The process roles.</param>
        /// <param name="packageLevelElement">the package level elements defined in main xpdl.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void ProcessManualAndUserTaskNode(XmlNode xmlNode, ResourceCollection activityResources, ResourceCollection processRoles,
            XpdlPackageLevelElement packageLevelElement)
        {
            try
            {
                // Performers are gathered from three places into one list: the activity itself,
                // its TaskManual, or failing that its TaskUser. A TaskUser is read only when there
                // is no TaskManual.
                SetActivityTypeAndUsableResource(xmlNode, packageLevelElement.Resources, processRoles, packageLevelElement,
                    this.performers);

                XmlNode taskManualNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Implementation",
                    "Task", "TaskManual"), packageLevelElement);
                if (taskManualNode != null)
                {
                    SetActivityTypeAndUsableResource(taskManualNode, activityResources, processRoles, packageLevelElement, this.performers);
                }
                else
                {
                    XmlNode taskUserNode = XpdlUtilityMethods.SelectNode(xmlNode, XpdlUtilityMethods.ConstructXPath("Implementation",
                        "Task", "TaskUser"), packageLevelElement);
                    if (taskUserNode != null)
                    {
                        SetActivityTypeAndUsableResource(taskUserNode, activityResources, processRoles, packageLevelElement, this.performers);
                    }
                }

                // A task that ends with no resolvable performer is downgraded to a synchronization
                // node. As a result SetActivityVariablesForManualActivity does nothing for it.
                if (this.performers.Count > 0)
                {
                    this.NodeType = NodeType.OrdinaryActivity;
                }
                else
                {
                    this.NodeType = NodeType.SynchronizationActivity;
                }
            }
            catch (System.Exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ImportXpdlFailed, null, "TaskManual");
            }
        }
        #endregion ConvertFromXpdl
    }
}
