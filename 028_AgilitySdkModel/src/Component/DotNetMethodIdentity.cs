/*
 * Carries the identifying fields of a CLR method as a data contract and maps them to and from the
 * core ClrComponentMethod. ConvertToCoreModel creates a new ClrComponentMethod with the seven
 * identity fields and nothing else. ConvertFromCoreModel reads the same seven fields back onto
 * this instance. DotNetMethod uses the same core type as its target and wraps this identity
 * together with the parameters.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetMethodIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetMethodIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponentMethod>
    {
        public DotNetMethodIdentity()
        {
        }
        /// <summary>
        /// Serialized as MethodReferenceType, but mapped to the core CompleteReferenceType in both
        /// directions.
        /// </summary>
        [DataMember()]
        public short MethodReferenceType { get; set; }

        [DataMember()]
        public string MethodId { get; set; }

        [DataMember()]
        public string ComponentId { get; set; }

        [DataMember()]
        public string TypeId { get; set; }

        [DataMember()]
        public short DuplicateMethodNumber { get; set; }

        [DataMember()]
        public int PropertyInfo { get; set; }

        /// <summary>
        /// Optional on the wire, so a message without this element leaves it null.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", IsRequired = false)]
        public decimal? AssemblyDotNetVersion { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Component.ClrComponentMethod ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.ClrComponentMethod()
            {
                CompleteReferenceType = this.MethodReferenceType,
                MethodId = this.MethodId,
                ComponentId = this.ComponentId,
                TypeId = this.TypeId,
                DuplicateMethodNumber = this.DuplicateMethodNumber,
                PropertyInfo = this.PropertyInfo,
                AssemblyDotNetVersion = this.AssemblyDotNetVersion
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponentMethod coreModelObject)
        {
            // A null source leaves all seven properties unchanged.
            if (coreModelObject != null)
            {
                this.MethodReferenceType = coreModelObject.CompleteReferenceType;
                this.MethodId = coreModelObject.MethodId;
                this.ComponentId = coreModelObject.ComponentId;
                this.TypeId = coreModelObject.TypeId;
                this.DuplicateMethodNumber = coreModelObject.DuplicateMethodNumber;
                this.PropertyInfo = coreModelObject.PropertyInfo;
                this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;
            }
        }
    }
}
