namespace DalsaTix.Core.Model.Variables
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// JsonExpression variable value.
    /// </summary>
    [DataContract]
    public class JsonExpressionVariableValue
    {
        #region Private Fields Declaration
        /// <summary>
        /// Json Expression.
        /// </summary>
        private JsonExpression jsonExpression;

        /// <summary>
        /// Return Type
        /// </summary>
        private JsonExpressionVarReturnType returnType;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructor of the class JsonExpressionVariableValue.
        /// </summary>
        public JsonExpressionVariableValue()
        {
            // JsonExpression is never null after construction, unless a caller sets it so.
            Initialize();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the JsonExpression.
        /// </summary>
        /// <value>The expression.</value>
        [DataMember]
        public JsonExpression JsonExpression
        {
            get { return jsonExpression; }
            set { jsonExpression = value; }
        }

        /// <summary>
        /// Gets or sets the return type of the expression
        /// </summary>
        [DataMember]
        public JsonExpressionVarReturnType ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This method initializes data member just before deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read; a deserialized JsonExpression replaces the
            // placeholder, and an absent one leaves it in place.
            Initialize();
        }

        /// <summary>
        /// Initialize internal variables.
        /// </summary>
        private void Initialize()
        {
            // ReturnType is left at its zero enum value when no return type is given.
            JsonExpression = new JsonExpression();
        }
        #endregion

    }
}
