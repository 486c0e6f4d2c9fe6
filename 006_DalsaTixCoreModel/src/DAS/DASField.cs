/*
 * Holds one typed field definition as a data contract; every property is a plain auto-property, so
 * nothing checks length, scale or nullability against the type.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DAS
{
    /// <summary>
    /// With no Order set, DataContractSerializer writes these members alphabetically: Default,
    /// IsNullable, Length, Name, Property, Scale, Type.
    /// </summary>
    [DataContract]
    public class DASField
    {
        public DASField() { }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public DASDataType Type { get; set; }

        [DataMember]
        public int Length { get; set; }

        [DataMember]
        public int Scale { get; set; }

        [DataMember]
        public string Default { get; set; }

        [DataMember]
        public bool IsNullable { get; set; }

        [DataMember]
        public short Property { get; set; }
    }
}
