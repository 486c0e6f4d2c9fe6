/*
 * Serializable bundle of a node's runtime settings: script text and engine, pool and timing
 * values, job ownership and due-date variables, and optional references to an activity, decision
 * or skin node or to an embedded process. Initialize runs from the constructor and again before
 * deserialization, setting SequentialActivityAlreadyExist to false. No reference-typed member is
 * created here, so each stays null until it is assigned or read from data.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
  [DataContract]
  public class NodeRuntimeData
  {
    public NodeRuntimeData()
    {
      Initialize();
    }

    [DataMember]
    public string ScriptText { get; set; }

    [DataMember]
    public string Creator { get; set; }

    [DataMember]
    public bool UsePreloadScript { get; set; }

    [DataMember]
    public string ScriptEngineName { get; set; }

    [DataMember]
    public string DesignInfo { get; set; }

    [DataMember]
    public short PoolId { get; set; }
    
    [DataMember]
    public short StoreVariableHistory { get; set; }

    [DataMember]
    public long SleepDuration { get; set; }

    [DataMember]
    public short NegativeLag { get; set; }

    [DataMember]
    public string JobOwnerId { get; set; }

    [DataMember]
    public string JobOwnerVarId { get; set; }

    [DataMember]
    public Processes.ProcessIdentity CreateNewJob { get; set; }

    /// <summary>
    /// As a value type this holds DateTime.MinValue, not null, when it is never set.
    /// </summary>
    [DataMember]
    public DateTime DueDateVarValue { get; set; }

    [DataMember]
    public string DueDateVarId { get; set; }

    /// <summary>
    /// ActivityNode, DecisionNode and SkinNode are independent optional members; nothing here
    /// requires that exactly one of them is set.
    /// </summary>
    [DataMember]
    public ActivityNode ActivityNode { get; set; }

    [DataMember]
    public DecisionNode DecisionNode { get; set; }

    [DataMember]
    public SkinNodeEntity SkinNode { get; set; }

    /// <summary>
    /// identity of the process embedded in the process activity node, if the node is embedded
    /// process activity node
    /// </summary>
    [DataMember]
    public DalsaTix.Core.Model.Processes.ProcessIdentity EmbeddedProcessIdentity { get; set; }

    [DataMember]
    public bool SequentialActivityAlreadyExist { get; set; }

    [DataMember]
    public short DesignTimeType { get; set; }

    private void Initialize()
    {
      SequentialActivityAlreadyExist = false;
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
