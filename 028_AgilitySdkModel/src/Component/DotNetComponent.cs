/*
 * Data-contract form of a CLR component, with the identity fields in a nested
 * DotNetComponentIdentity and the assembly details on this class. Conversion flattens both into
 * one core ClrComponent and splits them back. ConvertFromCoreModel also turns the core MethodsInfo
 * into a DotNetMethodCollection. ConvertToCoreModel sets MethodsInfo to null, so the method list
 * travels only from the core model outward.
 */
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Component
{
    [DataContract(Name = "DotNetComponent", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DotNetComponent : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponent>
    {
        public DotNetComponent()
        {
        }
        [DataMember()]
        public DotNetComponentIdentity DotNetComponentIdentity { get; set; }

        [DataMember()]
        public string AssemblyFullName { get; set; }

        [DataMember()]
        public DotNetMethodCollection DotNetMethodCollection { get; set; }

        [DataMember()]
        public bool IsInGac { get; set; }

        [DataMember()]
        public string AssemblyClassFullName { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// DotNetComponentIdentity must be set before this call, because a null identity throws
        /// NullReferenceException at the first identity field read.
        /// </summary>
        public DalsaTix.Core.Model.Component.ClrComponent ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Component.ClrComponent()
            {
                AssemblyFullName = this.AssemblyFullName,
                CompleteReferenceType = this.DotNetComponentIdentity.CompleteReferenceType,
                ComponentId = this.DotNetComponentIdentity.ComponentId,
                TypeId = this.DotNetComponentIdentity.TypeId,
                TypeIdToFind = this.DotNetComponentIdentity.TypeIdToFind,
                GetInheritedMethods = this.DotNetComponentIdentity.GetInheritedMethods,
                WebServiceProxy = this.DotNetComponentIdentity.WebServiceProxy,
                IsInGac = this.IsInGac,
                AssemblyClassFullName = this.AssemblyClassFullName,
                MethodsInfo = null
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponent coreModelObject)
        {
            if (coreModelObject != null)
            {
                this.AssemblyFullName = coreModelObject.AssemblyFullName;
                // A fresh identity object is created on each call, so an identity that is held
                // elsewhere is replaced rather than changed.
                this.DotNetComponentIdentity = new DotNetComponentIdentity();
                this.DotNetComponentIdentity.CompleteReferenceType = coreModelObject.CompleteReferenceType;
                this.DotNetComponentIdentity.ComponentId = coreModelObject.ComponentId;
                this.DotNetComponentIdentity.TypeId = coreModelObject.TypeId;
                this.DotNetComponentIdentity.TypeIdToFind = coreModelObject.TypeIdToFind;
                this.DotNetComponentIdentity.GetInheritedMethods = coreModelObject.GetInheritedMethods;
                this.DotNetComponentIdentity.WebServiceProxy = coreModelObject.WebServiceProxy;
                this.IsInGac = coreModelObject.IsInGac;
                this.AssemblyClassFullName = coreModelObject.AssemblyClassFullName;
                // When MethodsInfo is null, DotNetMethodCollection keeps whatever it held before,
                // which may be a collection from an earlier conversion or null.
                if (coreModelObject.MethodsInfo != null)
                {
                    this.DotNetMethodCollection = new DotNetMethodCollection();
                    this.DotNetMethodCollection.ConvertFromCoreModel(coreModelObject.MethodsInfo);
                }
            }
        }
    }
}
