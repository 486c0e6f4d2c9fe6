using System.Runtime.Serialization;

#pragma warning disable 1591

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Defines the <see cref="RuntimeDataBackboneVariableField"/>.
    /// </summary>
    [DataContract]
    public class RuntimeDataBackboneVariableField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeDataBackboneVariableField"/> class.
        /// </summary>
        /// <param name="variableId">The variableId<see cref="string"/>.</param>
        /// <param name="variableType">The variableType<see cref="short"/>.</param>
        /// <param name="variableValue">The variableValue<see cref="object"/>.</param>
        /// <param name="newValueForUpdate">The newValueForUpdate<see cref="string"/>.</param>
        public RuntimeDataBackboneVariableField(string variableId, short variableType, object variableValue, string newValueForUpdate)
        {
            // The values are stored exactly as passed; Update keeps its default of false.
            this.NewValueForUpdate = newValueForUpdate;
            this.VariableId = variableId;
            this.VariableType = variableType;
            this.VariableValue = variableValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeDataBackboneVariableField"/> class.
        /// </summary>
        public RuntimeDataBackboneVariableField()
        {
            // With no arguments the type code defaults to 8 and there is no id or value. Update is
            // left false, so the field reads unless it is set otherwise.
            this.NewValueForUpdate = null;
            this.VariableId = null;
            this.VariableType = 8;
            this.VariableValue = null;
            this.Update = false;
        }

        /// <summary>
        /// Gets or sets the NewValueForUpdate.
        /// </summary>
        [DataMember]
        public string NewValueForUpdate { get; set; }

        /// <summary>
        /// Gets or sets the VariableId.
        /// </summary>
        [DataMember]
        public string VariableId { get; set; }

        /// <summary>
        /// Gets or sets the VariableType.
        /// </summary>
        [DataMember]
        public short VariableType { get; set; }

        /// <summary>
        /// Gets or sets the VariableValue.
        /// </summary>
        [DataMember]
        public object VariableValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Update.
        /// </summary>
        [DataMember]
        public bool Update { get; set; }
    }
}
