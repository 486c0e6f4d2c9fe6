namespace Agility.Sdk.Model.Logging
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Logging.TraceLoggingOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TraceLoggingOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TraceLoggingOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Logging.TraceLoggingOutput>
    {
        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Logging.TraceLoggingOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Logging.TraceLoggingOutput();
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Logging.TraceLoggingOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }
}
