/*
 * Describes one parameter of a .NET method as a data contract, with its name, two type strings,
 * and by-ref and enum flags. ConvertToCoreModel copies the five values into a new core
 * DotNetParameter, and ConvertFromCoreModel copies them back onto this instance. In both methods
 * the unqualified names refer to this object's properties.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetParameter", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetParameter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.DotNetParameter>
    {
        public DotNetParameter()
        {
        }
        [DataMember()]
        public string Name { get; set; }

        [DataMember()]
        public string ParameterTypeFullName { get; set; }

        [DataMember()]
        public string ParameterType { get; set; }

        [DataMember()]
        public bool IsByRef { get; set; }

        [DataMember()]
        public bool IsEnum { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Component.DotNetParameter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.DotNetParameter
            {
                Name = Name,
                ParameterTypeFullName = ParameterTypeFullName,
                ParameterType = ParameterType,
                IsByRef = IsByRef,
                IsEnum = IsEnum
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.DotNetParameter coreModelObject)
        {
            // When the source is null the method returns without touching any property.
            if (coreModelObject != null)
            {
                Name = coreModelObject.Name;
                ParameterTypeFullName = coreModelObject.ParameterTypeFullName;
                ParameterType = coreModelObject.ParameterType;
                IsByRef = coreModelObject.IsByRef;
                IsEnum = coreModelObject.IsEnum;
            }
        }
    }
}
