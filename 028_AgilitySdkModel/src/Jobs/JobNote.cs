using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace   Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///  Defines a booked note associated with a job.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobNote")]
    public class JobNote : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobNote>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// Default Constructor. 
        /// </summary>
        public JobNote()
        {
            // Resource is created by default, so ConvertToCoreModel normally sends ResourceId and
            // ResourceName, even when they are null.
            Resource = new ResourceIdentity();
        }

        /// <summary>
        /// Get or set when the note was created.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="CreatedDateTime")]
        public DateTime? CreatedDateTime { get; set; }

        /// <summary>
        /// Get or set the content of the note.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="NoteText")]
        public string NoteText { get; set; }

        /// <summary>
        /// Encapsulates info about who booked a note to the job.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="Resource")]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Get or set the business unit identifier of the note.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false, Name="NoteTypeId")]
        public string NoteTypeId { get; set; }

        /// <summary>
        /// Get or set the business unit description of the note.
        /// </summary>
        [DataMember(Order = 5, IsRequired = false, Name="NoteTypeDescription")]
        public string NoteTypeDescription { get; set; }
            
        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        
        /// <inheritdoc />
        public DalsaTix.Core.Model.Jobs.JobNote ConvertToCoreModel()
        {
            var jobNote = new DalsaTix.Core.Model.Jobs.JobNote();
            jobNote.CreationDate = this.CreatedDateTime;
            jobNote.JobNoteText = this.NoteText;
            if(Resource != null)
            {
                jobNote.ResourceId = Resource.Id;
                jobNote.ResourceName = Resource.Name;
            }
            jobNote.NoteTypeId = this.NoteTypeId;
            jobNote.NoteTypeDes = this.NoteTypeDescription;

            return jobNote;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobNote coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core date is null, the existing CreatedDateTime is kept rather than
            // cleared.
            if (coreModelObject.CreationDate.HasValue)
                CreatedDateTime = coreModelObject.CreationDate.Value;
            NoteText = coreModelObject.JobNoteText;
            // The resource is updated if either the id or the name is present. Both are then
            // overwritten, so a missing one becomes null or empty on the SDK side.
            if (!String.IsNullOrEmpty(coreModelObject.ResourceId) || 
                !String.IsNullOrEmpty(coreModelObject.ResourceName))
            {
                if (Resource != null)
                {
                    Resource.Id = coreModelObject.ResourceId;
                    Resource.Name = coreModelObject.ResourceName;
                }
                else
                {
                    Resource = new ResourceIdentity();
                    Resource.Id = coreModelObject.ResourceId;
                    Resource.Name = coreModelObject.ResourceName;
                }
            }
            NoteTypeId = coreModelObject.NoteTypeId;
            NoteTypeDescription = coreModelObject.NoteTypeDes;
        }
    }
}
