namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.CNJActivitySettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CNJActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CNJActivitySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CNJActivitySettings>
    {
        /// <summary>
        /// Gets or sets the show specific output variables.
        /// </summary>
        [DataMember(Name = "ShowSpecificOutputVariables", Order = 1, IsRequired = false)]
        public bool ShowSpecificOutputVariables { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.CNJActivitySettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.CNJActivitySettings();
            coreModelObject.ShowSpecificOutputVariables = this.ShowSpecificOutputVariables;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CNJActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ShowSpecificOutputVariables = coreModelObject.ShowSpecificOutputVariables;
        }
    }
}
