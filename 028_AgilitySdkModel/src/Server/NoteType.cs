/*
 * Represents a note type (Id, Description and last-modified details) on the wire and converts it
 * to and from the core-model NoteType. The core type keeps only the id of the resource that last
 * changed the note type, while this type wraps that id in a ResourceIdentity. That wrapper is what
 * the constructor and OnDeserializing create.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "NoteType")]
    public class NoteType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.NoteType>
    {
        /// <summary>
        /// Gives ConvertToCoreModel an object to read Id from. A deserialized NoteType gets it from
        /// OnDeserializing instead, since constructors don't run.
        /// </summary>
        public NoteType()
        {
            this.LastModifiedResource = new ResourceIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.LastModifiedResource = new ResourceIdentity();
        }

        [DataMember(IsRequired = false, Name = "Id", Order = 1)]
        public string Id { get; set; }

        [DataMember(IsRequired = false, Name = "Description", Order = 2)]
        public string Description { get; set; }

        [DataMember(IsRequired = false, Name = "LastModifiedDate", Order = 3)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(IsRequired = false, Name = "LastModifiedResource", Order = 4)]
        public ResourceIdentity LastModifiedResource { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Server.NoteType ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.NoteType
            {
                Id = this.Id,
                Description = this.Description,
                LastModifiedDate = this.LastModifiedDate,
                LastModifiedResourceId = this.LastModifiedResource.Id
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.NoteType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Description = coreModelObject.Description;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            // A fresh ResourceIdentity with only Id set replaces the previous one, so other
            // members the old one had are not kept.
            this.LastModifiedResource = new ResourceIdentity { Id = coreModelObject.LastModifiedResourceId };
        }
    }
}
