using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines the filter parameters for retrieving job notes from a job.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobNoteFilter")]
    public class JobNoteFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobNoteFilter>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobNoteFilter()
        {
        }

        /// <summary>
        /// Get or sets the type of job note based on a special charge code.
        /// </summary>
        [DataMember(Order = 1, IsRequired = false, Name="NoteTypeId")]
        public string NoteTypeId { get; set; }

        /// <summary>
        /// Get or sets the resource to be used to filter the respective job note.
        /// </summary>
        [DataMember(Order = 2, IsRequired = false, Name="ResourceFilter")]
        public short ResourceFilter { get; set; }

        /// <summary>
        /// Get or sets the resource to be used to filter the respective job note.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false, Name="Resource")]
        public ResourceIdentity Resource { get; set; }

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
        public DalsaTix.Core.Model.Jobs.JobNoteFilter ConvertToCoreModel()
        {
            // UseNoteType is sent as true only when NoteTypeId is set.
            var jobNoteFilter = new DalsaTix.Core.Model.Jobs.JobNoteFilter();

            jobNoteFilter.NoteTypeId = NoteTypeId;
            // Without a Resource, ResourceId is left at the core default. ResourceFilter is still
            // sent.
            if(Resource != null)
                jobNoteFilter.ResourceId = Resource.Id;
            // The short is cast to the core enumeration with no range check, so any value passes
            // through.
            jobNoteFilter.ResourceFilter = (DalsaTix.Core.Model.Enumerations.ResourceFilterType)ResourceFilter;
            jobNoteFilter.UseNoteType = !String.IsNullOrEmpty(NoteTypeId);

            return jobNoteFilter;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobNoteFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            NoteTypeId = coreModelObject.NoteTypeId;

            // A null or empty ResourceId leaves Resource as it was, which may be null or a
            // previous identity. A non-empty ResourceId updates only the Id, and any existing Name
            // is kept.
            if (!String.IsNullOrEmpty(coreModelObject.ResourceId))
            {
                if (Resource != null)
                    Resource.Id = coreModelObject.ResourceId;
                else
                {
                    Resource = new ResourceIdentity();
                    Resource.Id = coreModelObject.ResourceId;
                }
            }

            ResourceFilter = (short)coreModelObject.ResourceFilter;
        }

        

        
    }
}
