namespace DalsaTix.Scripting.ExpressionNode
{
    using System;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents a variable of an expression node with its id, value and type.
    /// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
    public class ExpressionNodeVariable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ExpressionNodeVariable"/> class.
        /// </summary>
        public ExpressionNodeVariable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ExpressionNodeVariable"/> class with the supplied values.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <param name="variableType">The variable type.</param>
        public ExpressionNodeVariable(string variableId, object variableValue, Type variableType)
        {
            // Nothing here requires the id to be non-null, but the collection's lookups call
            // VarId.Contains and would fail on a null id.
            VarId = variableId;
            VariableValue = variableValue;
            // VariableType is only carried here. Conversion with it happens in
            // ExpressionNodeVariableCollection.ConvertVariableValue.
            VariableType = variableType;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the Id for ExpressionNodeVariable  
        /// </summary>
        public string VarId { get; set; }

        /// <summary>
        /// Gets or sets the ExpressionNodeVariable value  
        /// </summary>
        public object VariableValue { get; set; }

        /// <summary>
        /// Gets or sets the ExpressionNodeVariable Type  
        /// </summary>
        public Type VariableType { get; set; }


        #endregion Properties
    }
}
