namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.FolderPlan"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FolderPlan", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderPlan : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.FolderPlan>
    {
        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.FolderPlan ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.FolderPlan();
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.FolderPlan coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }
}
