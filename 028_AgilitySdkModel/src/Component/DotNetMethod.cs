/*
 * Data-contract form of a CLR method, with the identity fields in a nested DotNetMethodIdentity
 * and the parameter list in a DotNetParameterCollection. ConvertToCoreModel flattens the identity
 * into a new ClrComponentMethod, renaming MethodReferenceType to CompleteReferenceType, and reads
 * no parameters. ConvertFromCoreModel builds a new identity and converts ParametersInfo when the
 * core object has one.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetMethod", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetMethod : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponentMethod>
    {
        public DotNetMethod()
        {
        }
        [DataMember()]
        public DotNetMethodIdentity DotNetMethodIdentity { get; set; }

        [DataMember()]
        public DotNetParameterCollection Parameters { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// DotNetMethodIdentity must be non-null here, otherwise the first read throws
        /// NullReferenceException.
        /// </summary>
        public DalsaTix.Core.Model.Component.ClrComponentMethod ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.ClrComponentMethod
            {
                CompleteReferenceType = this.DotNetMethodIdentity.MethodReferenceType,
                MethodId = this.DotNetMethodIdentity.MethodId,
                ComponentId = this.DotNetMethodIdentity.ComponentId,
                TypeId = this.DotNetMethodIdentity.TypeId,
                DuplicateMethodNumber = this.DotNetMethodIdentity.DuplicateMethodNumber,
                PropertyInfo = this.DotNetMethodIdentity.PropertyInfo
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponentMethod coreModelObject)
        {
            if (coreModelObject != null)
            {
                // Replaces any existing identity object on each call.
                this.DotNetMethodIdentity = new DotNetMethodIdentity();
                this.DotNetMethodIdentity.MethodReferenceType = coreModelObject.CompleteReferenceType;
                this.DotNetMethodIdentity.MethodId = coreModelObject.MethodId;
                this.DotNetMethodIdentity.ComponentId = coreModelObject.ComponentId;
                this.DotNetMethodIdentity.TypeId = coreModelObject.TypeId;
                this.DotNetMethodIdentity.DuplicateMethodNumber = coreModelObject.DuplicateMethodNumber;
                this.DotNetMethodIdentity.PropertyInfo = coreModelObject.PropertyInfo;
                // A null ParametersInfo leaves Parameters untouched, so it can still hold a
                // collection from an earlier call.
                if (coreModelObject.ParametersInfo != null)
                {
                    this.Parameters = new DotNetParameterCollection();
                    this.Parameters.ConvertFromCoreModel(coreModelObject.ParametersInfo);
                }
            }
        }
    }
}
