/*
 * Pairs expression text with the identity of the variable it reads from, for data contract
 * serialization. Initialization from the constructor and the deserialization hook keeps
 * SourceVariable non-null by default, while ExpressionText starts as null.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class JsonExpression
    {
        private VariableIdentity sourceVariable;
        private string expressionText;

        public JsonExpression()
        {
            Initialize();
        }

        [DataMember]
        public VariableIdentity SourceVariable
        {
            get { return sourceVariable; }
            set { sourceVariable = value; }
        }

        [DataMember]
        public string ExpressionText
        {
            get { return expressionText; }
            set { expressionText = value; }
        }

        /// <summary>
        /// Creates a fresh VariableIdentity, so SourceVariable can be read without a null check
        /// unless it is later set to null.
        /// </summary>
        private void Initialize()
        {
            sourceVariable = new VariableIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
