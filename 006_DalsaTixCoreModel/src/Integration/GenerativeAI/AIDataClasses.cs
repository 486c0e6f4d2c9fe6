namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a condition class
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AICondition
    {
        /// <summary>
        /// Gets the condition text
        /// </summary>
        [JsonProperty(PropertyName = "condition")]
        public string ConditionText { get; set; }

        /// <summary>
        /// Gets the next node id
        /// </summary>
        [JsonProperty(PropertyName = "truepath")]
        public short? NextNodeId { get; set; }

        /// <summary>
        /// Gets the else next node id
        /// </summary>
        [JsonProperty(PropertyName = "falsepath")]
        public short? ElseNextNodeId { get; set; }
    }

    /// <summary>
    /// Represents a generative AI process class
    /// </summary>
    public class AIProcess
    {
        /// <summary>
        /// Gets the name of the AI Process
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets the description of the AI Process
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets the variables of the AI Process
        /// </summary>
        [JsonProperty(PropertyName = "variables")]
        public List<AIVariable> Variables { get; set; }


        /// <summary>
        /// Gets the Initalization variables for the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "initvariables")]
        public List<AIVariable> InitializationVariables { get; set; }


        /// <summary>
        /// Gets the Nodes of the AI Process
        /// </summary>
        [JsonProperty(PropertyName = "steps")]
        public List<AIStep> Nodes { get; set; }

        /// <summary>
        /// Initialize the objects in this class
        /// </summary>
        public void InitializeObjects()
        {
            // A JSON reply that leaves out "variables", "initvariables" or "steps" deserializes
            // those lists as null. Empty lists let callers iterate without null checks. Lists that
            // were present are left as they are.
            this.Variables = this.Variables ?? new List<AIVariable>();
            InitializationVariables = InitializationVariables ?? new List<AIVariable>();
            this.Nodes = this.Nodes ?? new List<AIStep>();
        }
    }

    /// <summary>
    /// Represents a node of a generative AI process
    /// </summary>
    public class AIStep
    {
        /// <summary>
        /// Gets the number of the AI Node
        /// </summary>
        [JsonProperty(PropertyName = "stepnumber")]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets the name of the AI Node
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets the description of the AI Node
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets the type of the node
        /// </summary>
        [JsonProperty(PropertyName = "datatype")]
        public string NodeType { get; set; }

        /// <summary>
        /// Gets the input variableds
        /// </summary>
        [JsonProperty(PropertyName = "inputvariables")]
        public List<AIVariable> InputVariables { get; set; }

        /// <summary>
        /// Gets the output variables
        /// </summary>
        [JsonProperty(PropertyName = "outputvariables")]
        public List<AIVariable> OutputVariables { get; set; }

        /// <summary>
        /// Gets the next nodes
        /// </summary>
        [JsonProperty(PropertyName = "nextsteps")]
        public List<AICondition> NextNodes { get; set; }
    }

    /// <summary>
    /// Represents a generative AI variable
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIVariable
    {
        /// <summary>
        /// Gets the Id of the variable
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets the data type of the variable
        /// </summary>
        [JsonProperty(PropertyName = "datatype")]
        public string VariableType { get; set; }
    }
}
