namespace Agility.Sdk.Model.Skins
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Skin Evaluation options that little bit more extended of a Skin Evaluation
    /// </summary>
    [DataContract(Name = "SkinEvaluationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinEvaluationOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.SkinEvaluationOptions>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to update variable values
        /// </summary>
        [DataMember(Name = "UpdateVariableValues", Order = 1, IsRequired = false)]
        public bool UpdateVariableValues { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to update live activities with changed variables
        /// </summary>
        [DataMember(Name = "UpdateLiveActivities", Order = 1, IsRequired = false)]
        public bool UpdateLiveActivities { get; set; }

        /// <summary>
        /// Gets or sets the extension data object
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this model type into the core model equivalent.
        /// </summary>
        /// <returns>The core model equivalent of this type.</returns>
        public DalsaTix.Core.Model.Skins.SkinEvaluationOptions ConvertToCoreModel()
        {
            // Both flags default to false, so an options object that was never set asks for
            // neither variable updates nor live activity updates.
            var convertedObject = new DalsaTix.Core.Model.Skins.SkinEvaluationOptions
            {
                UpdateVariableValues = this.UpdateVariableValues,
                UpdateLiveActivities = this.UpdateLiveActivities
            };

            return convertedObject;
        }

        /// <summary>
        /// Converts the core module type into this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert this instance from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.SkinEvaluationOptions coreModelObject)
        {
            // Throws for a null source before either flag is copied.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Both members declare Order 1 in the contract; the serializer then places members of
            // the same order alphabetically, so UpdateLiveActivities is written before
            // UpdateVariableValues.
            this.UpdateVariableValues = coreModelObject.UpdateVariableValues;
            this.UpdateLiveActivities = coreModelObject.UpdateLiveActivities;
        }
    }
}
