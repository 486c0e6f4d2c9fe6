using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface INodeRepository
    {
        /// <summary>        
        /// Gets all the nodes of a particular process instance.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns>collection of node summary instances.</returns>
        NodeSummaryCollection GetNodes(ProcessIdentity processIdentity);
        
        /// <summary>
        /// Gets a node information from the repository.
        /// </summary>
        /// <param name="node"></param>
        void GetNode(Node node);                        

        /// <summary>
        /// Gets the activity node information from the repository.
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="skinIdentity"></param>
        /// <param name="loadLightObject"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed")]
        void GetActivityNode(ActivityNode activityNode, SkinIdentity skinIdentity, bool loadLightObject = false);

        /// <summary>
        /// Gets the decision node information from the repository.
        /// </summary>
        /// <param name="decisionNode"></param>
        void GetDecisionNode(DecisionNode decisionNode);

        /// <summary>
        /// Gets all skin nodes from the repository.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="isSkinTemplate"></param>
        /// <returns>a skin instance</returns>
        NodeSummaryCollection GetProcessNodes(ProcessIdentity processIdentity, bool isSkinTemplate);

        /// <summary>
        /// Gets the EmbeddedProcessNode information from the repository.
        /// </summary>
        /// <param name="embeddedProcessNode"></param>
        void GetEmbeddedProcessNode(EmbeddedProcessNode embeddedProcessNode);

        /// <summary>
        /// Gets the embedded process name based on embedded process summary id.
        /// </summary>
        /// <param name="embeddedProcessNode"></param>
        void GetEmbeddedProcessName(EmbeddedProcessNode embeddedProcessNode);

        /// <summary>
        /// gets mapped Digital Assistant data for the activity.
        /// </summary>
        DigitalAssistantRuleData GetDigitalAssistantRuleMappings(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Addition node
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        NodeIdentity AddNode(Node node);

        /// <summary>
        /// Addition activity node
        /// </summary>
        /// <param name="activityNode"></param>
        /// <returns></returns>
        NodeIdentity AddActivityNode(ActivityNode activityNode);

        /// <summary>
        /// Addition decision node
        /// </summary>
        /// <param name="decisionNode"></param>
        /// <returns></returns>
        NodeIdentity AddDecisionNode(DecisionNode decisionNode);

        /// <summary>
        /// Gets the ActivityNotification.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns></returns>
        ActivityNotification GetActivityNotification(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Updates the ActivityResourceInfo.
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="processIdentity"></param>
        /// <param name="serverId"></param>
        void UpdateActivityNodeResourceInfo(ActivityNode activityNode, ProcessIdentity processIdentity, string serverId);

        /// <summary>
        /// Gets the skins nodes.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="skin"></param>
        /// <returns></returns>
        SkinNodeEntityCollection GetSkinNodes(ProcessIdentity processIdentity, SkinIdentity skin);

        /// <summary>
        /// Gets all the activities that are using DynResAllocation.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        NodeIdentityCollection RetrieveProcessNodesUsingDynResAllocation(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets all the activities that are using DynamicServiceStandards.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        NodeIdentityCollection RetrieveProcessNodesUsingDynamicServiceStandards(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets all the Decision nodes for the given process instance.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        DecisionNodeCollection GetDecisionNodesForProcess(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets all the Condtion nodes for the given process instance.
        /// </summary>
        /// <param name="processIdentity">processIdentity</param>
        /// <param name="conditionType"> </param>
        /// <returns>ConditionNodeCollection</returns>
        ConditionNodeCollection GetConditionNodesForProcess(ProcessIdentity processIdentity, ConditionType conditionType); 

        /// <summary>
        /// Gets an activity node's static resource.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>ActivityResources instance</returns>
        ActivityResources GetActivityStaticResources(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets an activity node's dynamic due date variable.
        /// </summary>
        /// <returns></returns>
        VariableIdentity GetActivityDynamicDueDateVariable(ProcessIdentity processIdentity, NodeIdentity activityNodeIdentity);

        /// <summary>
        /// Gets an skin node data.
        /// </summary>
        /// <param name="skin"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>skin entiity</returns>
        SkinNodeEntity GetSkinActivityNodeData(SkinIdentity skin, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets the activity’s dynamic resources from the repository.
        /// </summary>
        /// <param name="processSummary"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns></returns>
        ActivityResourceCollection GetActivityDynamicResources(ProcessSummary processSummary, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets all the node's branching rules.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>collection of branching rule instances</returns>
        BranchingRuleCollection GetNodeBranchingRules(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets all the node's origin state instances.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>collection of state instances</returns>
        StateSummaryCollection GetNodeOriginStates(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);
        
        /// <summary>
        /// Returns the node's origin state instance for the given origin node id.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="currentNodeId"></param>
        /// <param name="originNodeId"></param>
        /// <returns>state instance</returns>
        StateSummary GetNodeOriginState(ProcessIdentity processIdentity, short currentNodeId, short originNodeId);

        /// <summary>
        /// Returns list of input/output variables for given node.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="variableInputOutput"></param>
        /// <returns></returns>
        InputOutputVariables GetNodeInputOutputVariables(Node node, VariableInputOutput variableInputOutput);

        /// <summary>
        /// Gets the node runtime data.
        /// </summary>
        /// <param name="node"></param>        
        /// <returns></returns>
        void GetRuntimeDataForNode(Node node);
        
        /// <summary>
        /// Returns node identity pairs of all associated nodes being used in connection sub processes for the given process
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        NodeIdentityCollection GetAssociatedNodes(ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the destinations for the given node
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        NodeSummaryCollection GetDestinations(ProcessIdentity processIdentity, short nodeId);

        /// <summary>
        /// Gets next nodes for the given node
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        NodeSummaryCollection GetNextNodes(ProcessIdentity processIdentity, short nodeId);

        /// <summary>
        /// Returns the summary of one node, picked by its short identifier inside the given
        /// process, the same key type used by GetDestinations and GetNextNodes.
        /// </summary>
        NodeSummary GetNodeSummary(ProcessIdentity processIdentity, short nodeId);

        /// <summary>
        /// Gets all the destinations for a node.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>collection of node summary instances</returns>
        NodeSummaryCollection GetNodeDestinations(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Gets all the origins of a node.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns>collection of node summary instances</returns>
        NodeSummaryCollection GetNodeOrigins(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);        

        /// <summary>
        /// Gets the origins node name for node. It checks the template tables as well.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeIdentity"></param>
        /// <returns></returns>
        NodeSummaryCollection GetNodeOriginsWithNames(ProcessIdentity processIdentity, NodeIdentity nodeIdentity);

        /// <summary>
        /// Creates EmbeddedProcessNode
        /// </summary>
        /// <param name="embeddedNode"></param>
        void AddEmbeddedProcessNode(EmbeddedProcessNode embeddedNode);

        /// <summary>
        /// Gets EmbeddedProcessNode
        /// </summary>
        /// <param name="embeddedProcess"></param>
        /// <returns></returns>
        void GetEmbeddedProcessInfo(ProcessIdentity embeddedProcess);

        /// <summary>
        /// Gets the destinations for node. It checks the template tables as well.
        /// </summary>
        /// <param name="processIdentity"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        NodeSummaryCollection GetDestinationsWithNames(ProcessIdentity processIdentity, short nodeId);

        /// <summary>
        /// return the activity inside a library.
        /// </summary>
        /// <param name="activityNode"></param>
        void GetLibraryActivityNodeDetails(ActivityNode activityNode);

        /// <summary>
        /// Gets the libraries.
        /// </summary>
        /// <param name="scriptActivity"></param>
        void GetLibraryScriptActivityDetails(ScriptActivity scriptActivity);
                
        /// <summary>
        /// Gets all the library nodes.
        /// </summary>
        /// <returns>LibraryNodeSummaryCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Method.")]
        LibraryNodeSummaryCollection GetLibraryNodes();

        /// <summary>
        /// Gets the capture nodes.
        /// </summary>
        /// <param name="process"></param>
        /// <returns></returns>
        NodeCollection GetCaptureNodes(ProcessIdentity process);

        /// <summary>
        /// Returns bool value indicating if node is start node or not
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        bool IsStartNode(Node node);

        /// <summary>
        /// Adds the digitalAssistant Mapping variables to variable store.
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="variableStore"></param>
        void AddDigitalAssistantMappingReferences(ActivityNode activityNode, VariableStore variableStore);

        /// <summary>
        /// Adds the branch rule referenced variables to variable store.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="variableStore"></param>
        void AddBranchingRuleVariableReferences(Node node, VariableStore variableStore);

        /// <summary>
        /// Adds the Rule referenced variables to variable store.
        /// </summary>
        /// <param name="activityNode"></param>
        /// <param name="variableStore"></param>
        /// <param name="isUpgrade"></param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",Justification = "This is required for upgarde")]
        void AddRuleVariableReferences(ActivityNode activityNode, VariableStore variableStore, bool isUpgrade = false);

        /// <summary>
        /// Gets the node origins.
        /// </summary>
        /// <param name="node"></param>
        void GetNodeOriginsAndStartNodeStatus(Node node);

        /// <summary>
        /// Gets all the dot net Activities
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="className"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        DotNetActivityCollection GetDotNetActivities(string assemblyName, string className, string methodName);

        /// <summary>
        /// Updates the dot net Activity's parameter XML.
        /// </summary>
        /// <param name="dotNetActivity"></param>
        void UpdateDotNetActivityParamXML(DotNetActivity dotNetActivity);

        /// <summary>
        /// Encrypt JWT certificate passowrd of RESTful activity
        /// </summary>
        /// <param name="oldSecurityKey"></param>
        /// <param name="newSecurityKey"></param>
        void UpdateJWTCertificatePasswordForRestfulNode(string oldSecurityKey, string newSecurityKey);
    }
}
