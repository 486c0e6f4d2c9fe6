/*
 * Represents one step in a process map graph: data copied from an ActivityNode together with
 * NodeId, Key, NodeType, a start flag, a true-path key and SortedList links to neighbouring steps,
 * which InternalMapInfo fills in. The default constructor sets defaults, and the ActivityNode
 * constructor runs it first and then overwrites the step data.
 */
namespace DalsaTix.Core.CustomProcess
{
  #region Using Directives (in alphabetical order)

  using System;
  using System.Collections;
  using DalsaTix.Core.Model.Nodes;
  using DalsaTix.Core.Model.Targets;
#pragma warning restore 1591
  #endregion

   /// <summary>
    /// InternalNode class
    /// </summary>
  public class InternalNode : CustomProcessNode
  {
      ///  <summary>
      /// InternalNode Constructor
      /// </summary>
      public InternalNode()
      {
          // DependantNodes, PreviousNodes and NextNodes start as empty lists and IsValid starts
          // true, while UsableResources is left null and NodeType is Other until the map code sets
          // it.
          this.AssociateFile = string.Empty;
          this.DependantNodeName = string.Empty;
          this.DependantNodes = new SortedList();
          this.Description = string.Empty;
          this.ExpectedCost = 0;
          this.IsStartNode = false;
          this.IsValid = true;
          this.Key = string.Empty;
          this.Name = string.Empty;
          this.NextNodeName = string.Empty;
          this.NodeId = 0;
          this.NodeType = NodeTypes.Other;
          this.NodeXml = string.Empty;
          // PreviousNodeName and NextNodeName default to the decimal text of NodeTypes.Other
          // rather than an empty string, so a step built without an ActivityNode neither counts as
          // a start step nor as lacking a next step in the length checks of AddNewNodesToNodeList.
          this.PreviousNodeName = ((int)NodeTypes.Other).ToString("D");
          this.PreviousNodes = new SortedList();
          this.NextNodeName = ((int)NodeTypes.Other).ToString("D");
          this.NextNodes = new SortedList();
          this.Status = LiveActivityStatusTypes.None;
          this.TargetDuration = new Duration();
          this.UsableResources = null;
          this.TruePathNodeId = string.Empty;
      }
      /// <summary>
      /// InternalNode Constructor
      /// </summary>
      /// <param name="node"></param>
      public InternalNode(ActivityNode node)
          : this()
      {
          // A null node leaves every default in place.
          if (node != null)
          {
              // AssociatedFile and NodeDescription are trimmed, while Name and the neighbour names
              // are copied as given; InternalMapInfo trims and upper-cases names when it compares
              // them.
              if (node.AssociatedFile != null) this.AssociateFile = node.AssociatedFile.Trim();
              this.ExpectedCost = node.ExpectedCost;
              if (node.NodeDescription != null) this.Description = node.NodeDescription.Trim();
              this.Name = node.Identity.Name;
              // A null next or previous name becomes an empty string, which AddNewNodesToNodeList
              // reads as no next step or as a start step.
              if (node.NextNodeName != null) this.NextNodeName = node.NextNodeName;
              else this.NextNodeName = string.Empty;
              if (node.PreviousNodeName != null) this.PreviousNodeName = node.PreviousNodeName;
              else this.PreviousNodeName = string.Empty;
              // TargetDuration and UsableResources keep their defaults when the source value is
              // null.
              if (node.TargetDuration != null) this.TargetDuration = node.TargetDuration;
              if (node.UsableResources != null) this.UsableResources = node.UsableResources;
          }
      }
      /// <summary>
      /// NodeId
      /// </summary>
      public short NodeId { get; set; }
      /// <summary>
      /// NodeType
      /// </summary>
      public NodeTypes NodeType { get; set; }
      /// <summary>
      /// IsValid
      /// </summary>
      public bool IsValid { get; set; }
      /// <summary>
      /// IsStartNode
      /// </summary>
      public bool IsStartNode { get; set; }
      /// <summary>
      /// Key
      /// </summary>
      public string Key { get; set; }
      /// <summary>
      /// NodeXml
      /// </summary>
      public string NodeXml { get; set; }
      /// <summary>
      /// Status
      /// </summary>
      public LiveActivityStatusTypes Status { get; set; }
      /// <summary>
      /// TruePathNodeId
      /// </summary>
      public string TruePathNodeId { get; set; }
      /// <summary>
      /// CNJ ProcessId
      /// </summary>
      public string CNJProcessId { get; set; }
      /// <summary>
      /// DependantNodes
      /// </summary>
      public SortedList DependantNodes { get; set; }
      /// <summary>
      /// PreviousNodes
      /// </summary>
      public SortedList PreviousNodes { get; set; }
      /// <summary>
      /// NextNodes
      /// </summary>
      public SortedList NextNodes { get; set; }
  }
}
