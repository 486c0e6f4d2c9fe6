/*
 * Data-contract description of a .NET property by name, field type and member type. Unlike the
 * other contracts in this folder it has no core-model conversion, so callers set and read its
 * values directly.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetProperty", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetProperty : IExtensibleDataObject
    {
        public DotNetProperty()
        {
        }
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string FieldType { get; set; }

        [DataMember()]
        public string MemberType { get; set; }
        /// <summary>
        /// Keeps undeclared elements through a DataContractSerializer round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
