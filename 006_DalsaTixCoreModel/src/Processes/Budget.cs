using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// The Budget class.
    /// </summary>
    [DataContract]
    public class Budget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Budget"/> class.
        /// </summary>
        public Budget()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        [DataMember]
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the dynamically assigned variable to get budget.
        /// </summary>
        [DataMember]
        public VariableIdentity DynamicVariable { get; set; }

        /// <summary>
        /// The GetVariableNameOrValue.
        /// </summary>
        /// <param name="variables">The variables.</param>
        /// <returns>The name or value.</returns>
        public object GetVariableNameOrValue(VariableCollection variables)
        {
            // Variables must not be null, even when no dynamic variable is set and only Value is
            // returned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("variables", variables);

            // A non-empty variable id takes precedence over Value. With no DynamicVariable, or an
            // empty id, the boxed double Value is returned, for example 250.0.
            if (!string.IsNullOrEmpty(this.DynamicVariable?.Id))
            {
                var variable = variables.FindVariable(this.DynamicVariable.Id);
                // Returns the variable's name as a string, or null when it is not found. There is
                // no fallback to Value here, so callers must handle null, string and double
                // results.
                return variable?.Identity?.Name;
            }
            else
            {
                return this.Value;
            }
        }

        /// <summary>
        /// The Initialize.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The OnDeserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
