namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.SystemExportOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SystemExportOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SystemExportOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SystemExportOptions>
    {
        /// <summary>
        /// Gets or sets the include note types.
        /// </summary>
        [DataMember(Name = "IncludeNoteTypes", Order = 1, IsRequired = false)]
        public bool IncludeNoteTypes { get; set; }

        /// <summary>
        /// Gets or sets the include hot keys.
        /// </summary>
        [DataMember(Name = "IncludeHotKeys", Order = 2, IsRequired = false)]
        public bool IncludeHotKeys { get; set; }

        /// <summary>
        /// Gets or sets the include page renditions.
        /// </summary>
        [DataMember(Name = "IncludePageRenditions", Order = 3, IsRequired = false)]
        public bool IncludePageRenditions { get; set; }

        /// <summary>
        /// Gets or sets the include node colors.
        /// </summary>
        [DataMember(Name = "IncludeNodeColors", Order = 4, IsRequired = false)]
        public bool IncludeNodeColors { get; set; }

        /// <summary>
        /// Gets or sets the include reporting tags.
        /// </summary>
        [DataMember(Name = "IncludeReportingTags", Order = 5, IsRequired = false)]
        public bool IncludeReportingTags { get; set; }

        /// <summary>
        /// Gets or sets the include error codes.
        /// </summary>
        [DataMember(Name = "IncludeErrorCodes", Order = 6, IsRequired = false)]
        public bool IncludeErrorCodes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.SystemExportOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.SystemExportOptions();
            coreModelObject.IncludeNoteTypes = this.IncludeNoteTypes;
            coreModelObject.IncludeHotKeys = this.IncludeHotKeys;
            coreModelObject.IncludePageRenditions = this.IncludePageRenditions;
            coreModelObject.IncludeNodeColors = this.IncludeNodeColors;
            coreModelObject.IncludeReportingTags = this.IncludeReportingTags;
            coreModelObject.IncludeErrorCodes = this.IncludeErrorCodes;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SystemExportOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IncludeNoteTypes = coreModelObject.IncludeNoteTypes;
            this.IncludeHotKeys = coreModelObject.IncludeHotKeys;
            this.IncludePageRenditions = coreModelObject.IncludePageRenditions;
            this.IncludeNodeColors = coreModelObject.IncludeNodeColors;
            this.IncludeReportingTags = coreModelObject.IncludeReportingTags;
            this.IncludeErrorCodes = coreModelObject.IncludeErrorCodes;
        }
    }
}
