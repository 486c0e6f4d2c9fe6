namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// This is the filter for note queries. From and To are nullable, so either bound of the
    /// modification date range can be omitted, and a null bound is sent as null.
    /// </summary>
    [DataContract(Name = "NoteFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NoteFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.NoteFilter>
    {
        /// <summary>
        /// Gets or sets a value indicating what note status to search for (Any, Active or Inactive)
        /// </summary>
        [DataMember(Name = "NoteStatus", Order = 1, IsRequired = false)]
        public short NoteStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating for which modification date range starts
        /// </summary>
        [DataMember(Name = "From", Order = 2, IsRequired = false)]
        public DateTime? From { get; set; }

        /// <summary>
        /// Gets or sets a value indicating for which modification date range ends
        /// </summary>
        [DataMember(Name = "To", Order = 3, IsRequired = false)]
        public DateTime? To { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.NoteFilter ConvertToCoreModel()
        {
            // NoteStatus is cast to the core enum without a range check. A number with no defined
            // member is passed on as is.
            return new DalsaTix.Core.Model.Server.NoteFilter
            {
                NoteStatus = (DalsaTix.Core.Model.Enumerations.NoteStatus)this.NoteStatus,
                From = this.From,
                To = this.To
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.NoteFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // The enum is narrowed back to short, so the wire carries only its numeric value.
            this.NoteStatus = (short)coreModelObject.NoteStatus;
            this.From = coreModelObject.From;
            this.To = coreModelObject.To;
        }
    }
}
