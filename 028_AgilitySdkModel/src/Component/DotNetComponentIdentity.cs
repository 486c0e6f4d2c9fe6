/*
 * Holds the lookup data for a CLR component as a data contract and maps it to and from the core
 * ClrComponent, the same target type that DotNetComponent uses. ConvertToCoreModel fills only the
 * seven identity fields of a new ClrComponent, leaving its assembly and method fields at their
 * defaults. ConvertFromCoreModel reads the same seven fields back onto this instance.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetComponentIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetComponentIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponent>
    {
        public DotNetComponentIdentity()
        {
        }
        /// <summary>
        /// Explicit Order values fix the element sequence 1 to 7 on the wire, whereas
        /// DataContractSerializer would otherwise sort the members alphabetically. Every member is
        /// optional, so an absent element leaves its property at the default, such as 0, false or
        /// null.
        /// </summary>
        [DataMember(Name = "CompleteReferenceType", Order = 1, IsRequired = false)]
        public short CompleteReferenceType { get; set; }

        [DataMember(Name = "ComponentId", Order = 2, IsRequired = false)]
        public string ComponentId { get; set; }

        [DataMember(Name = "TypeId", Order = 3, IsRequired = false)]
        public string TypeId { get; set; }

        [DataMember(Name = "TypeIdToFind", Order = 4, IsRequired = false)]
        public string TypeIdToFind { get; set; }

        [DataMember(Name = "GetInheritedMethods", Order = 5, IsRequired = false)]
        public bool GetInheritedMethods { get; set; }

        [DataMember(Name = "WebServiceProxy", Order = 6, IsRequired = false)]
        public bool WebServiceProxy { get; set; }

        [DataMember(Name = "AssemblyDotNetVersion", Order = 7, IsRequired = false)]
        public decimal? AssemblyDotNetVersion { get; set; }
        /// <summary>
        /// Keeps undeclared elements through a DataContractSerializer round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Component.ClrComponent ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.ClrComponent()
            {
                CompleteReferenceType = this.CompleteReferenceType,
                ComponentId = this.ComponentId,
                TypeId = this.TypeId,
                TypeIdToFind = this.TypeIdToFind,
                GetInheritedMethods = this.GetInheritedMethods,
                WebServiceProxy = this.WebServiceProxy,
                AssemblyDotNetVersion = this.AssemblyDotNetVersion
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponent coreModelObject)
        {
            // A null source is ignored and the current values stay.
            if (coreModelObject != null)
            {
                this.CompleteReferenceType = coreModelObject.CompleteReferenceType;
                this.ComponentId = coreModelObject.ComponentId;
                this.TypeId = coreModelObject.TypeId;
                this.TypeIdToFind = coreModelObject.TypeIdToFind;
                this.GetInheritedMethods = coreModelObject.GetInheritedMethods;
                this.WebServiceProxy = coreModelObject.WebServiceProxy;
                this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;
            }
        }
    }
}
