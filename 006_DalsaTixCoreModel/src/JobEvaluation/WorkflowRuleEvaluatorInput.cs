/*
 * Carries the inputs for evaluating a workflow rule: the job, the current node and its node
 * collection, the process identity, the embedded processes, the advanced rule settings and rules,
 * and a flag for creating a sub-job node. Every property is a data member. Properties with private
 * setters are filled only by the full constructor or by deserialization. Defaults come from
 * Initialize, which runs from both the parameterless constructor and the deserialization hook,
 * because the serializer does not call constructors.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.EmbeddedProcesses;

namespace DalsaTix.Core.Model.JobEvaluation
{
  [DataContract]
  public class WorkflowRuleEvaluatorInput
  {
    #region Class Data Members

    private Node node;
    private AdvancedWorkflowRuleSettings useAdvancedWorkflowRule;
    private NodeCollection nodeCollection;
    private ProcessIdentity processIdentity;
    private bool createSubJobNode;
    private AdvancedWorkflowRules advancedWorkflowRules;
    private Job job;
    private EmbeddedProcessCollection embeddedProcessCollection;

    #endregion Class Data Members

    #region Public Constructors

    public WorkflowRuleEvaluatorInput()
    {
      Initialize();
    }

    /// <summary>
    /// Stores each argument as given, with no null checks. It does not call Initialize, so
    /// CreateSubJobNode keeps the bool default false until it is set through its property.
    /// </summary>
    public WorkflowRuleEvaluatorInput(Job job, AdvancedWorkflowRuleSettings advancedWorkflowRuleSettings, AdvancedWorkflowRules advancedWorkflowRules, Node currentNode, NodeCollection nodeCollection, ProcessIdentity processIdentity, EmbeddedProcessCollection embeddedProcesses)
    {
      this.job = job;

      this.advancedWorkflowRules = advancedWorkflowRules;

      this.node = currentNode;

      this.nodeCollection = nodeCollection;

      this.processIdentity = processIdentity;

      this.useAdvancedWorkflowRule = advancedWorkflowRuleSettings;

      this.embeddedProcessCollection = embeddedProcesses;
    }

    #endregion Public Constructors

    #region Public Properties

    [DataMember]
    public Job Job
    {
      get { return job; }
      private set { job = value; }
    }

    [DataMember]
    public AdvancedWorkflowRules AdvancedWorkflowRules
    {
      get { return this.advancedWorkflowRules; }
      set { advancedWorkflowRules = value; }
    }

    [DataMember]
    public bool CreateSubJobNode
    {
      get { return createSubJobNode; }
      set { createSubJobNode = value; }
    }

    [DataMember]
    public AdvancedWorkflowRuleSettings UseAdvancedWorkflowRule
    {
      get { return useAdvancedWorkflowRule; }
      set { useAdvancedWorkflowRule = value; }
    }

    [DataMember]
    public NodeCollection NodeCollection
    {
      get { return nodeCollection; }
      private set { nodeCollection = value; }
    }

    [DataMember]
    public ProcessIdentity ProcessIdentity
    {
      get { return processIdentity; }
      private set { processIdentity = value; }
    }

    [DataMember]
    public Node CurrentNode
    {
      get { return node; }
      private set { node = value; }
    }

    [DataMember]
    public EmbeddedProcessCollection EmbeddedProcesses
    {
      get { return embeddedProcessCollection; }
      private set { embeddedProcessCollection = value; }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Sets only the node, the rule settings and the flag. The other references keep the field
    /// default null, or are later overwritten by values read during deserialization.
    /// </summary>
    private void Initialize()
    {
      node = null;
      useAdvancedWorkflowRule = AdvancedWorkflowRuleSettings.None;
      createSubJobNode = false;
    }

    #endregion Private Methods

    /// <summary>
    /// Runs before any member is read, because the data contract serializer skips constructors. A
    /// member missing from the payload keeps the default set here; for example,
    /// UseAdvancedWorkflowRule stays None.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
