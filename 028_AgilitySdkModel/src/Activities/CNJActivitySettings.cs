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
    public class CNJActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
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
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // The subtype's own core object goes through the base hook, which returns the same instance.
            var coreModelObject = (DalsaTix.Core.Model.Activities.CNJActivitySettings)base.ConvertToCoreModel(new DalsaTix.Core.Model.Activities.CNJActivitySettings());
            coreModelObject.ShowSpecificOutputVariables = this.ShowSpecificOutputVariables;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            base.ConvertFromCoreModel(coreModelObject);
            // The core object is expected to be this subtype, since only it carries the members below.
            var settings = (DalsaTix.Core.Model.Activities.CNJActivitySettings)coreModelObject;
            this.ShowSpecificOutputVariables = settings.ShowSpecificOutputVariables;
        }
    }
}
