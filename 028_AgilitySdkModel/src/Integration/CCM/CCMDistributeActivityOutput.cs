namespace Agility.Sdk.Model.Integration.CCM
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CCMDistributeActivityOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDistributeActivityOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityOutput>
    {
        /// <summary>
        /// Gets or sets the sign doc package id.
        /// </summary>
        [DataMember(Name = "SignDocPackageId", Order = 1, IsRequired = false)]
        public string SignDocPackageId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityOutput();
            coreModelObject.SignDocPackageId = this.SignDocPackageId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SignDocPackageId = coreModelObject.SignDocPackageId;
        }
    }
}
