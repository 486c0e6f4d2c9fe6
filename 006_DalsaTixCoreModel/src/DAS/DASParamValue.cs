/*
 * Carries one named, typed value; Value is object-typed, so DataContractSerializer can only handle
 * it when its runtime type is a primitive or a declared known type.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    [DataContract]
    public class DASParamValue
    {
        /// <summary>
        /// Declaring the three-argument constructor removes the implicit default one, so this empty
        /// constructor keeps parameterless creation available.
        /// </summary>
        public DASParamValue() { }
        public DASParamValue(string name, DASDataType type, object value)
        {
            this.Name = name;
            this.Type = type;
            this.Value = value;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public DASDataType Type { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
