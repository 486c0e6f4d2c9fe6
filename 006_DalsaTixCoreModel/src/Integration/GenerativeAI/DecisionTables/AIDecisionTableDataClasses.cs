namespace DalsaTix.Core.Model.Integration.GenerativeAI.DecisionTables
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents one part of a decison table condition class
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIDecisionTableConditionPart
    {
        /// <summary>
        /// Gets source variables for the decision table class
        /// </summary>
        [JsonProperty(PropertyName = "variable")]
        public string SourceVariable { get; set; }

        /// <summary>
        /// Gets the operator to apply to the value of this part of the condition
        /// </summary>
        [JsonProperty(PropertyName = "operator")]
        public string Operator { get; set; }

        /// <summary>
        /// Gets the value to evaluate with the operator
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Represents th outcome of a decision table condition class
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIDecisionTableConditionOutcome
    {
        /// <summary>
        /// Gets the Output variable of the decision table class
        /// </summary>
        [JsonProperty(PropertyName = "outputvariable")]
        public string OutputVariable { get; set; }

        /// <summary>
        /// Gets the value for the output variable
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Represents a condition for a AI Decision Table
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class AIDecisionTableCondition
    {
        /// <summary>
        /// Gets the variables of the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "conditionparts")]
        public AIDecisionTableConditionPartCollection ConditionParts { get; set; }

        /// <summary>
        /// Gets the outcome of the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "outcome")]
        public AIDecisionTableConditionOutcome Outcome { get; set; }

        /// <summary>
        /// Gets the comment of the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }
    }

    /// <summary>
    /// Reperesents an AI Decision Table
    /// </summary>
    public class AIDecisionTable
    {
        /// <summary>
        /// Gets the Name of the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets the Description of the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets the Expression Variables for the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "expressionvariables")]
        public List<AIExpressionVariable> ExpressionVariables { get; set; }

        /// <summary>
        /// Gets the Input variables for the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "inputvariables")]
        public List<AIVariable> InputVariables { get; set; }

        /// <summary>
        /// Gets the Output variables for the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "outputvariables")]
        public List<AIVariable> OutputVariables { get; set; }

        /// <summary>
        /// Gets the Conditions for the AI Decision Table
        /// </summary>
        [JsonProperty(PropertyName = "conditions")]
        public List<AIDecisionTableCondition> Conditions { get; set; }  // A bit akward - must match the JSON serialization

        /// <summary>
        /// Initialize the objects in this class
        /// </summary>
        public void InitializeObjects()
        {
            // A JSON reply that leaves out any of these four arrays leaves the property null. Each
            // one is replaced with an empty list so callers can enumerate it. Arrays that were
            // present keep their items.
            ExpressionVariables = ExpressionVariables ?? new List<AIExpressionVariable>();
            InputVariables = InputVariables ?? new List<AIVariable>();
            OutputVariables = OutputVariables ?? new List<AIVariable>();
            Conditions = Conditions ?? new List<AIDecisionTableCondition>();
        }
    }
}
