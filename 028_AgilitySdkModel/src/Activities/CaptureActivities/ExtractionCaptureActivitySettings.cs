namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ExtractionCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExtractionCaptureActivitySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings>
    {
        /// <summary>
        /// Gets or sets the reject documents on exceptions.
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 1, IsRequired = false)]
        public Int16 RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings();
            coreModelObject.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RejectDocumentsOnExceptions = (Int16)coreModelObject.RejectDocumentsOnExceptions;
        }
    }
}
