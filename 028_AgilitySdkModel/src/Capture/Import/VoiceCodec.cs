namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.VoiceCodec"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "VoiceCodec", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VoiceCodec : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.VoiceCodec>
    {
        /// <summary>
        /// Gets or sets the is codec enabled.
        /// </summary>
        [DataMember(Name = "IsCodecEnabled", Order = 1, IsRequired = false)]
        public bool IsCodecEnabled { get; set; }

        /// <summary>
        /// Gets or sets the codec type.
        /// </summary>
        [DataMember(Name = "CodecType", Order = 2, IsRequired = false)]
        public short CodecType { get; set; }

        /// <summary>
        /// Gets or sets the max packet interval.
        /// </summary>
        [DataMember(Name = "MaxPacketInterval", Order = 3, IsRequired = false)]
        public short MaxPacketInterval { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.VoiceCodec ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.VoiceCodec();
            coreModelObject.IsCodecEnabled = this.IsCodecEnabled;
            coreModelObject.CodecType = this.CodecType;
            coreModelObject.MaxPacketInterval = this.MaxPacketInterval;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.VoiceCodec coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IsCodecEnabled = coreModelObject.IsCodecEnabled;
            this.CodecType = coreModelObject.CodecType;
            this.MaxPacketInterval = coreModelObject.MaxPacketInterval;
        }
    }
}
