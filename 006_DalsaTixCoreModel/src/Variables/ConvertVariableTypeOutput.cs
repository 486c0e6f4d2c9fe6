/*
 * Serializable pair of a type name and its default value, in that member order.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract(Namespace = Constants.Namespace)]
    public class ConvertVariableTypeOutput
    {
        public ConvertVariableTypeOutput()
        {
           
        }

        /// <summary>
        /// The first argument is stored in TypeName and the second in DefaultValue, despite the
        /// parameter names variableName and variableValue.
        /// </summary>
        public ConvertVariableTypeOutput(string variableName, string variableValue)
        {
            TypeName = variableName;
            DefaultValue = variableValue;
        }

        [DataMember(Order = 1)]
        public string TypeName{ get; set; }

        [DataMember(Order = 2)]
        public string DefaultValue { get; set; }
    }
}
