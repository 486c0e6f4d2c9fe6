namespace Agility.Sdk.Model
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DeletionResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeletionResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeletionResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DeletionResult>
    {
        /// <summary>
        /// Gets or sets the error info.
        /// </summary>
        [DataMember(Name = "ErrorInfo", Order = 1, IsRequired = false)]
        public string ErrorInfo { get; set; }

        /// <summary>
        /// Gets or sets the succeeded.
        /// </summary>
        [DataMember(Name = "Succeeded", Order = 2, IsRequired = false)]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DeletionResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DeletionResult();
            coreModelObject.ErrorInfo = this.ErrorInfo;
            coreModelObject.Succeeded = this.Succeeded;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DeletionResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ErrorInfo = coreModelObject.ErrorInfo;
            this.Succeeded = coreModelObject.Succeeded;
        }
    }
}
