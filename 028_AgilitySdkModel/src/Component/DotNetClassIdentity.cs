/*
 * Carries the identity of a .NET class across the service boundary as a data contract, and copies
 * its four fields one to one to and from the core-model DotNetClassIdentity. ConvertToCoreModel
 * builds a new core object, while ConvertFromCoreModel overwrites this instance in place.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    /// <summary>
    /// The contract Name and Namespace set the XML element identity, so changing either stops
    /// messages that use the current contract from matching.
    /// </summary>
    [DataContract(Name = "DotNetClassIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetClassIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.DotNetClassIdentity>
    {
        public DotNetClassIdentity()
        {
        }
        [DataMember()]
        public short ComponentReferenceType { get; set; }

        [DataMember()]
        public string ComponentId { get; set; }

        [DataMember()]
        public string TypeId { get; set; }

        /// <summary>
        /// IsRequired = false lets a message without this element deserialize, leaving the value
        /// null.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", IsRequired = false)]
        public decimal? AssemblyDotNetVersion { get; set; }
        /// <summary>
        /// Holds elements this contract does not declare, so a round trip through
        /// DataContractSerializer keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Component.DotNetClassIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.DotNetClassIdentity()
            {
                ComponentId = this.ComponentId,
                ComponentReferenceType = this.ComponentReferenceType,
                TypeId = this.TypeId,
                AssemblyDotNetVersion = this.AssemblyDotNetVersion
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.DotNetClassIdentity coreModelObject)
        {
            // A null source leaves every property as it was instead of clearing it.
            if (coreModelObject != null)
            {
                this.ComponentId = coreModelObject.ComponentId;
                this.ComponentReferenceType = coreModelObject.ComponentReferenceType;
                this.TypeId = coreModelObject.TypeId;
                this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;
            }
        }
    }
}
