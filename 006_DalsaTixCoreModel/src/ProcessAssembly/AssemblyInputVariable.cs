/*
 * Data-contract carrier for one input variable: an identifier, an untyped value, two VariableType
 * tags and an optional capture object, each serialized as a data member.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

#pragma warning disable 1591

namespace DalsaTix.Core.Model.ProcessAssembly
{
    [DataContract]
    public class AssemblyInputVariable
    {
        [DataMember]
        public string VarId { get; set; }

        [DataMember]
        public object VarValue { get; set; }

        [DataMember]
        public VariableType VarType { get; set; }

        [DataMember]
        public VariableType BaseVariableType { get; set; }

        /// <summary>
        /// The capture object is carried beside VarValue, and nothing here ties the two together.
        /// </summary>
        [DataMember]
        public CaptureObject CaptureVariableObject { get; set; }
    }
}
