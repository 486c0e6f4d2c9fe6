/*
 * Carries two serializable variable collections, one of initialization values and one of outputs;
 * the class creates neither, so both start null.
 */
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class AIAgentInputOutputVariables
    {
        [DataMember]
        public VariableCollection InitializationVariables { get; set; }

        [DataMember]
        public VariableCollection OutputVariables { get; set; }
    }
}
