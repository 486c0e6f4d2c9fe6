using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.JobEvaluation
{
    /// <summary>
    /// Defines a result of rules evaluation for a continuous rule workflow.
    /// </summary>
    [DataContract()]
    public class WorkflowRuleEvaluationResult
    {
        #region Memebers
        /// <summary>
        /// These back the four result flags. A new or deserialized result has all four false, so a
        /// result no rule changed asks for no next node, no subjob activity, no deletion and no
        /// additions.
        /// </summary>
        private bool getNextNode;
        private bool subjobActivityCreated;
        private bool deleteActiveActivities;
        private bool addToNodeCollection;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public WorkflowRuleEvaluationResult()
        {
            Initialize();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets if next node should be evaluated for the continuous rule processing.
        /// </summary>
        [DataMember()]
        public bool GetNextNode
        {
            get { return this.getNextNode; }
            set { this.getNextNode = value; }
        }
        /// <summary>
        /// Gets or sets if subjob activity was created as the result of the rule evaluation in the subjob.
        /// </summary>
        [DataMember()]
        public bool SubJobActivityCreated
        {
            get { return this.subjobActivityCreated; }
            set { this.subjobActivityCreated = value; }
        }
        /// <summary>
        /// Gets or sets if active activities should be deleted.
        /// </summary>
        [DataMember()]
        public bool DeleteActiveActivities
        {
            get { return this.deleteActiveActivities; }
            set { this.deleteActiveActivities = value; }
        }
        /// <summary>
        /// Gets or sets if active activities should be added to nodes collection.
        /// </summary>
        [DataMember()]
        public bool AddToNodeCollection
        {
            get { return this.addToNodeCollection; }
            set { this.addToNodeCollection = value; }
        }
        /// <summary>
        /// Gets or sets runtime data that was involved in rules evaluation.
        /// </summary>
        [DataMember()]
        public NodeRuntimeData NodeData
        { get; set; }

        #endregion
        #region Helpers

        /// <summary>
        /// Initializes this object.
        /// </summary>
        private void Initialize()
        {
            this.getNextNode = false;
            this.subjobActivityCreated = false;
            this.deleteActiveActivities = false;
            this.addToNodeCollection = false;
        }
        /// <summary>
        /// The serializer skips the constructor, so the flags are reset here before members are
        /// read. A flag absent from the payload stays false. NodeData is not set by Initialize, so
        /// it stays null unless it is assigned or present in the payload.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion

    }
}
