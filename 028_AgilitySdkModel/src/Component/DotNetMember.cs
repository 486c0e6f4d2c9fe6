/*
 * Describes one member of a .NET type as a data contract with five fields. ConvertToCoreModel
 * copies all five one to one into a new core DotNetMember, and ConvertFromCoreModel copies them
 * back onto this instance. Nothing here ties IsProperty to MemberType or checks that the strings
 * are set, so values pass through exactly as given.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetMember", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetMember : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.DotNetMember>
    {
        public DotNetMember()
        {
        }
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string FieldType { get; set; }

        [DataMember()]
        public string MemberType { get; set; }

        [DataMember()]
        public bool IsProperty { get; set; }

        [DataMember()]
        public bool IsEnum { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Component.DotNetMember ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.DotNetMember()
            {
                Name = this.Name,
                FieldType = this.FieldType,
                MemberType = this.MemberType,
                IsProperty = this.IsProperty,
                IsEnum = this.IsEnum
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.DotNetMember coreModelObject)
        {
            // A null source changes nothing.
            if (coreModelObject != null)
            {
                this.Name = coreModelObject.Name;
                this.FieldType = coreModelObject.FieldType;
                this.MemberType = coreModelObject.MemberType;
                this.IsProperty = coreModelObject.IsProperty;
                this.IsEnum = coreModelObject.IsEnum;
            }
        }
    }
}
