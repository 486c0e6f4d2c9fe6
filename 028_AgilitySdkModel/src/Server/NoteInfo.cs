/*
 * Carries the text and type ID of a note as a small contract object and maps both strings to and
 * from the core NoteInfo; unlike Note it holds no identity, owner or dates.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Represents noteinfo
    /// </summary>
    [DataContract(Name = "NoteInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NoteInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.NoteInfo>
    {
        /// <summary>
        /// Gets or sets note text
        /// </summary>
        [DataMember(Name = "NoteText", Order = 1, IsRequired = false)]
        public string NoteText { get; set; }

        /// <summary>
        /// Gets or sets note type ID
        /// </summary>
        [DataMember(Name = "TypeId", Order = 2, IsRequired = false)]
        public string TypeId { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.NoteInfo ConvertToCoreModel()
        {
            // Both values are copied as is, so a payload missing either member leaves it null in
            // the core object.
            return new DalsaTix.Core.Model.Server.NoteInfo
            {
                NoteText = this.NoteText,
                TypeId = this.TypeId
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.NoteInfo coreModelObject)
        {
            // The argument is checked by ArgumentValidator first; the order of the two copies
            // after it does not matter, since they touch separate properties.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.TypeId = coreModelObject.TypeId;
            this.NoteText = coreModelObject.NoteText;            
        }
    }
}
