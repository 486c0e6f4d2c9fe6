/*
 * Holds a process map and builds its step graph: Nodes maps each InternalNode's Key string to the
 * node, and each node lists its neighbours in PreviousNodes and NextNodes under the same keys. The
 * constructors fill the map's members with empty strings, zeros and new objects, and the copying
 * constructor then takes trimmed values from a NewMapInfo. AddNewNodesToNodeList turns each
 * ActivityNode into a numbered manual step and splices it between the existing steps named as its
 * previous and next, found through GetNodesWithName by trimmed, upper-cased name, creating or
 * reusing end nodes. Every value in Nodes must be an InternalNode for its casts to succeed.
 */
namespace DalsaTix.Core.CustomProcess
{
  #region Using Directives (in alphabetical order)

  //General NameSpaces
    
  using System;
  using System.Collections;
#pragma warning disable 1591
  using Agility.Common.Validation;
  using DalsaTix.Core.Model.Categories;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Targets;
  using DalsaTix.Core.Model.WorkQueueDefinitions;
  using System.Diagnostics.CodeAnalysis;
  #endregion
    public class InternalMapInfo : NewMapInfo
    {
        
        /// <summary>
        /// Sets nearly every member to an empty string, zero or a fresh object so later code can
        /// read string lengths and nested Identity and Server members without null checks;
        /// CategoryId, WorkQDefId and AccessType are left unset.
        /// </summary>
        public InternalMapInfo() : base()
        {
            base.CategoryName = string.Empty;
            this.ChangeDate = string.Empty;
            this.CreationDate = string.Empty;
            base.Description = string.Empty;
            base.DueOverExceptionProcessId = string.Empty;
            base.DueOverExceptionProcessName = string.Empty;
            this.DueOverExceptionProcessVersion = 0;
            // ExpectedDuration gets a new Duration whose days, hours, minutes and seconds are all
            // zero.
            base.ExpectedDuration = new Duration();
            ((Duration)base.ExpectedDuration).Days = 0;
            ((Duration)base.ExpectedDuration).Hours = 0;
            ((Duration)base.ExpectedDuration).Minutes = 0;
            ((Duration)base.ExpectedDuration).Seconds = 0;
            base.ExpectedCost = 0;
            this.MapAuthor = string.Empty;
            this.MapAuthorId = string.Empty;
            base.MapName = string.Empty;
            this.ParentMapId = string.Empty;
            this.ProcessId = string.Empty;
            this.WorkQueueDefinitionFields = null;
            this.WorkQueueCategory = new Category();
            this.WorkQueueDefinitionFields = new WorkQueueDefinitionFieldCollection();
            base.WorkQDefName = string.Empty;
             // Nodes starts empty; AddNewNodesToNodeList adds steps to it keyed by the decimal
             // text of each NodeId.
             this.Nodes = new SortedList();
            base.CategoryName = string.Empty;
            base.DueOverExceptionProcessId = string.Empty;
            base.DueOverExceptionProcessName = string.Empty;
            this.Version = 0;
            base.WorkQDefName = string.Empty;
            //set all the objects to non null
            this.Category = new Category();
            // The new Category, Resource and WorkQueueDefinition objects get empty names and ids,
            // and the resource type zero, so callers find strings rather than nulls inside them.
            this.Category.Identity.Name = string.Empty;
            this.Category.Identity.Id = string.Empty;
            this.Category.Description = string.Empty;
            this.Resource = new WorkerResource();
            this.Resource.Identity.Id = string.Empty;
            this.Resource.Identity.Name = string.Empty;
            this.Resource.Server.Id = string.Empty;
            this.Resource.Server.Name = string.Empty;
            this.Resource.ResourceType = 0;
            this.WorkQueueDefinition = new WorkQueueDefinition();
            this.WorkQueueDefinition.Identity.Id = string.Empty;
            this.WorkQueueDefinition.Identity.Name = string.Empty;
        }
            /// <summary>
            /// Runs the default constructor first so every default is in place, then copies only
            /// the non-null members of newMapInfo, trimming each string; a null member leaves
            /// whatever this() set, for example a null MapName keeps string.Empty. newMapInfo
            /// itself is checked with ArgumentValidator before any member is read.
            /// </summary>
            public InternalMapInfo ( NewMapInfo newMapInfo ) : this()
            {
                ArgumentValidator.ValidateForNotNull("newMapInfo", newMapInfo);
                if( newMapInfo.CategoryId != null )
                      base.CategoryId = newMapInfo.CategoryId.Trim();
                if( newMapInfo.CategoryName != null )
                    base.CategoryName = newMapInfo.CategoryName.Trim();
                if( newMapInfo.Description != null )
                    base.Description = newMapInfo.Description.Trim();
                if( newMapInfo.DueOverExceptionProcessId != null )
                    base.DueOverExceptionProcessId = newMapInfo.DueOverExceptionProcessId.Trim();
                if( newMapInfo.DueOverExceptionProcessName != null )
                    base.DueOverExceptionProcessName = newMapInfo.DueOverExceptionProcessName.Trim();
                // ExpectedCost is copied without a check, and ExpectedDuration replaces the zero
                // Duration only when the source has one.
                base.ExpectedCost = newMapInfo.ExpectedCost;
                if( newMapInfo.ExpectedDuration != null ) base.ExpectedDuration = newMapInfo.ExpectedDuration;
                if( newMapInfo.MapName != null ) base.MapName = newMapInfo.MapName.Trim();
                if( newMapInfo.WorkQDefId != null ) base.WorkQDefId = newMapInfo.WorkQDefId.Trim();
                if( newMapInfo.WorkQDefName != null ) base.WorkQDefName = newMapInfo.WorkQDefName.Trim();
            }
            
                public string ProcessId { get; set; }
          
                public double Version { get; set; }
       
                public string ParentMapId { get; set; }
            
                public string MapAuthor { get; set; }
              
                public string MapAuthorId { get; set; }
             
                public string CreationDate { get; set; }
                
                public string ChangeDate { get; set; }
              
                public double DueOverExceptionProcessVersion { get; set; }
             
                public Category Category { get; set; }
             
                public WorkerResource Resource { get; set; }
             
                public WorkQueueDefinition WorkQueueDefinition { get; set; }
             
                public Category WorkQueueCategory { get; set; }
             
                public WorkQueueDefinitionFieldCollection WorkQueueDefinitionFields { get; set; }
             
                /// <summary>
                /// Maps node Key strings to InternalNode objects in key order; it holds both manual
                /// steps and end nodes, and AddNewNodesToNodeList casts every value it reads to
                /// InternalNode.
                /// </summary>
                public SortedList Nodes { get; set; }
              
                public string AccessType { get; set; }
            /// <summary>
            /// This method add new nodes to Node List
            /// </summary>
            /// <param name="newNodesInfo"></param>
            /// <param name="maxNodeId"></param>
            /// <param name="errorInfo"></param>
            /// <returns></returns>
            [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "ported code")]
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method is ported from TA 5.5 and not clear about the logic")]
            public bool AddNewNodesToNodeList(DalsaTix.Core.Model.Nodes.ActivityNode[] newNodesInfo, short maxNodeId, ref string errorInfo)
            {
                // Processes the array in order and stops at the first node whose previous or next
                // step name cannot be resolved, returning false with errorInfo set from the
                // matching error code; steps already added for earlier array entries, and links
                // already changed for the failing one, stay in Nodes. maxNodeId is the highest id
                // in use, and because it is passed by value the caller does not see the ids
                // consumed here. Returns true once every node is linked.
                ArgumentValidator.ValidateForNotNull("newNodesInfo", newNodesInfo);
                foreach (DalsaTix.Core.Model.Nodes.ActivityNode nodeInfo in newNodesInfo)
                {
                    InternalNode node = new InternalNode(nodeInfo);
                    // Each new step takes the next id after maxNodeId, and checked makes an id
                    // past short.MaxValue throw OverflowException; with maxNodeId 5 the first node
                    // gets 6, and an end node created for it would take 7.
                    node.NodeId = maxNodeId = checked((short)(maxNodeId + ((short)1)));
                    // The key is the id's decimal text, so Nodes orders keys as strings, for
                    // example "10" before "9".
                    node.Key = node.NodeId.ToString("D", System.Globalization.CultureInfo.InvariantCulture);
                    node.NodeType = NodeTypes.ManualActivity;
                    SortedList nodesWithNewNodeNextName = new SortedList();
                    SortedList nodesWithNewNodePreviousName = new SortedList();
                    string previousNodeKey = string.Empty;
                    string nextNodeKey = string.Empty;
                    // A step with no previous name becomes a start step; any other must name a
                    // step already in Nodes, which holds earlier entries of this array but not
                    // later ones.
                    if (node.PreviousNodeName.Length == 0) node.IsStartNode = true;
                    else
                    {
                        nodesWithNewNodePreviousName = this.GetNodesWithName(node.PreviousNodeName);
                        if (nodesWithNewNodePreviousName.Count == 0)
                        {
                            errorInfo = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.UNABLE_TO_FIND_NODE_BY_PREVIOUSNAME, new object[] { node.Name, node.PreviousNodeName }));
                            return false;
                        }
                        // When several steps share the name, the one first in key order is taken.
                        if (nodesWithNewNodePreviousName.Count > 0) previousNodeKey = ((InternalNode)nodesWithNewNodePreviousName.GetByIndex(0)).Key;
                    }
                    if (node.NextNodeName.Length != 0)
                    {
                        // A next step that is in Nodes gives nextNodeKey; one that is not must be
                        // a later entry of this array, or the step itself.
                        nodesWithNewNodeNextName = this.GetNodesWithName(node.NextNodeName);
                        if (nodesWithNewNodeNextName.Count == 0)
                        {
                            // isFound records that some array entry has the next name, and
                            // isPrevNameFound that such an entry names this step as its previous;
                            // the link is then left to that entry, which will find this step in
                            // Nodes when it is processed.
                            bool isFound = false;
                            bool isPrevNameFound = false;
                            foreach (DalsaTix.Core.Model.Nodes.ActivityNode checkNodeInfo in newNodesInfo)
                            {
                                if(((DalsaTix.Core.Model.Nodes.Node)checkNodeInfo).Identity.Name.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == node.NextNodeName.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                                {
                                    isFound = true;
                                    if (checkNodeInfo.PreviousNodeName.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == node.Name.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                                    {
                                        isPrevNameFound = true;
                                    }
                                }
                            }
                            if (!isPrevNameFound)
                            {
                                // A step naming itself as next is accepted even without such an
                                // entry and later gets a link to itself; for example, Check with
                                // next name "check " passes because the comparison is trimmed and
                                // case-insensitive.
                                if (node.Name.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == node.NextNodeName.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture)) isPrevNameFound = true;
                                else
                                {
                                    errorInfo = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.UNABLE_TO_FIND_NEXT_NODE_BY_NEXTNAME, new object[] { node.Name, node.NextNodeName }));
                                    return false;
                                }
                            }
                            if (!isFound)
                            {
                                errorInfo = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.UNABLE_TO_FIND_NODE_BY_NAME, new object[] { node.Name, node.NextNodeName }));
                                return false;
                            }
                        }
                        else if (nodesWithNewNodeNextName.Count > 0) nextNodeKey = ((InternalNode)nodesWithNewNodeNextName.GetByIndex(0)).Key;
                    }
                    // A new start step placed before an existing step takes over the start role,
                    // so that step's IsStartNode is cleared.
                    if (node.PreviousNodeName.Length == 0 && nextNodeKey.Length != 0)
                    {
                        InternalNode nextNode = (InternalNode)this.Nodes[nextNodeKey];
                        if (nextNode.IsStartNode) nextNode.IsStartNode = false;
                    }
                    // With no next name, the new step takes over an end node that follows its
                    // previous step. Example: Review, key "3", leads only to end node "4"; adding
                    // Approve after Review with maxNodeId 5 gives Approve key "6", nextNodeKey
                    // "4", and the links Review to 6 to 4 instead of Review to 4.
                    if (node.NextNodeName.Length == 0 && previousNodeKey.Length != 0)
                    {
                        InternalNode previousNode = (InternalNode)this.Nodes[previousNodeKey];
                        int nextNodepos = 0;
                        while (nextNodepos < previousNode.NextNodes.Count)
                        {
                            InternalNode endNode = (InternalNode)previousNode.NextNodes.GetByIndex(nextNodepos++);
                            if (endNode.NodeType == NodeTypes.EndNode)
                            {
                                nextNodeKey = endNode.Key;
                                break;
                            }
                        }
                    }
                    if (previousNodeKey.Length != 0)
                    {
                        InternalNode prevNode = (InternalNode)this.Nodes[previousNodeKey];
                        int count = 0;
                        int foundCount = 0;
                        // A previous step whose only successor is an end node drops that link
                        // here. The end node is then reattached after the new node through
                        // nextNodeKey, or removed from the map when the new node names another
                        // next step and no other step leads to it.
                        if (prevNode.NextNodes.Count == 1)
                        {
                            InternalNode endNodeInfo = (InternalNode)prevNode.NextNodes.GetByIndex(count);
                            if (endNodeInfo.NodeType == NodeTypes.EndNode)
                            {
                                prevNode.NextNodes.Remove(endNodeInfo.Key);
                                if (endNodeInfo.Key != nextNodeKey)
                                {
                                    endNodeInfo.PreviousNodes.Remove(prevNode.Key);
                                    if (endNodeInfo.PreviousNodes.Count == 0) this.Nodes.Remove(endNodeInfo.Key);
                                }
                            }
                        }
                        // Removes the link from the previous step to nextNodeKey, so the new step
                        // is inserted between them; when nextNodeKey is empty nothing matches and
                        // the new step becomes one more branch of the previous step.
                        while (count < prevNode.NextNodes.Count)
                        {
                            InternalNode nextNode = (InternalNode)prevNode.NextNodes.GetByIndex(count++);
                            //The following code checks if the next node of previous node or prev node itself is same as next node name of the new node and removes if its found \
#pragma warning disable SEC0100
                            if (nextNode.Key == nextNodeKey)
                            {
                                // TruePathNodeId holds a node Key, so a decision whose true path
                                // led to the unlinked step now has its true path on the new step.
                                if (prevNode.NodeType == NodeTypes.Decision && prevNode.TruePathNodeId == nextNode.Key)
                                {
                                    prevNode.TruePathNodeId = node.Key;
                                }
                                prevNode.NextNodes.Remove(nextNode.Key);
                                foundCount++;
                            }
# pragma warning restore SEC0100
                        }
                        // A decision step fails the call with
                        // UNABLE_TO_FIND_NEXT_NODE_FOR_DECISION when the loop above unlinked
                        // nothing, that is, when nextNodeKey named none of its remaining
                        // successors.
                        if ((prevNode.NodeType == NodeTypes.Decision) && (foundCount == 0))
                        {
                            errorInfo = string.Format( System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.UNABLE_TO_FIND_NEXT_NODE_FOR_DECISION, new object[] { node.Name, node.NextNodeName }));
                            return false;
                        }
                        prevNode.NextNodes.Add(node.Key, node);
                    }
                    // The step that now follows the new one drops its back link to the previous
                    // step and points back to the new step instead.
                    if (nextNodeKey.Length != 0)
                    {
                        InternalNode nextNode = (InternalNode)this.Nodes[nextNodeKey];
                        int count = 0;
                        while (count < nextNode.PreviousNodes.Count)
                        {
                            InternalNode prevNode = (InternalNode)nextNode.PreviousNodes.GetByIndex(count++);
                            if (prevNode.Key == previousNodeKey) nextNode.PreviousNodes.Remove(prevNode.Key);
                        }
                        nextNode.PreviousNodes.Add(node.Key, node);
                    }
                    // The new step then gets its own links, which mirror those just made on its
                    // neighbours.
                    if (previousNodeKey.Length != 0)
                    {
                        InternalNode prevNode = (InternalNode)this.Nodes[previousNodeKey];
                        node.PreviousNodes.Add(prevNode.Key, prevNode);
                    }
                    if (nextNodeKey.Length != 0)
                    {
                        InternalNode nextNode = (InternalNode)this.Nodes[nextNodeKey];
                        node.NextNodes.Add(nextNode.Key, nextNode);
                    }
                    else if (node.NextNodeName.Length == 0)
                    {
                        // With neither a next step nor an end node to reuse, a fresh end node
                        // takes the next id, so a new step with id 6 gets an end node with key
                        // "7".
                        InternalNode endNode = new InternalNode();
                        endNode.NodeId = maxNodeId = checked((short)(maxNodeId + ((short)1)));
                        endNode.NodeType = NodeTypes.EndNode;
                        endNode.Key = endNode.NodeId.ToString("D", System.Globalization.CultureInfo.InvariantCulture);
                        endNode.PreviousNodes.Add(node.Key, node);
                        this.Nodes.Add(endNode.Key, endNode);
                        node.NextNodes.Add(endNode.Key, endNode);
                    }
                    else if (node.Name.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == node.NextNodeName.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        // A self-link puts the step into its own NextNodes; a next name left for a
                        // later array entry adds no link here.
                        node.NextNodes.Add(node.Key, node);
                    }
                    // The step joins Nodes last, so GetNodesWithName can find it as a previous or
                    // next step for later entries; SortedList.Add throws ArgumentException if the
                    // key is already present.
                    this.Nodes.Add(node.Key, node);
                }
                return true;
            }
            /// <summary>
            /// Returns a sorted list of Nodes whose Name property match the specified string.
            /// </summary>
            /// <param name="nodeName">Name of the nodes</param>
            /// <returns></returns>
            private SortedList GetNodesWithName(string nodeName)
            {
                
            // Scans every value of Nodes and collects those whose name matches nodeName after
            // trimming and invariant upper-casing on both sides, keyed by node Key; an empty list
            // means no match, which AddNewNodesToNodeList treats as a missing step.
            SortedList foundNodes = new SortedList();
                //Search all the nodes for a node with the specified name. Add
                //any nodes found to a sorted list.
                int pos = 0;
                while (pos < this.Nodes.Count)
                {
                    InternalNode customProcessNode = (InternalNode)this.Nodes.GetByIndex(pos++);
                    if (customProcessNode.Name.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture) == nodeName.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        foundNodes.Add(customProcessNode.Key, customProcessNode);
                    }
                }
                //Return the list of nodes found.
                return foundNodes;
            }
    }
}
