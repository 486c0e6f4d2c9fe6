namespace Agility.Sdk.Model.CaseProcesses
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaseNoteFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseNoteFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter>
    {
        /// <summary>
        /// Gets or sets the associated jobs.
        /// </summary>
        [DataMember(Name = "AssociatedJobs", Order = 1, IsRequired = false)]
        public bool AssociatedJobs { get; set; }

        /// <summary>
        /// Gets or sets the note type id.
        /// </summary>
        [DataMember(Name = "NoteTypeId", Order = 2, IsRequired = false)]
        public string NoteTypeId { get; set; }

        /// <summary>
        /// Gets or sets the resource filter.
        /// </summary>
        [DataMember(Name = "ResourceFilter", Order = 3, IsRequired = false)]
        public Int16 ResourceFilter { get; set; }

        /// <summary>
        /// Gets or sets the use note type.
        /// </summary>
        [DataMember(Name = "UseNoteType", Order = 4, IsRequired = false)]
        public bool UseNoteType { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 5, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the use live DB.
        /// </summary>
        [DataMember(Name = "UseLiveDB", Order = 6, IsRequired = false)]
        public bool UseLiveDB { get; set; }

        /// <summary>
        /// Gets or sets the database connection type.
        /// </summary>
        [DataMember(Name = "DatabaseConnectionType", Order = 7, IsRequired = false)]
        public int DatabaseConnectionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter();
            coreModelObject.AssociatedJobs = this.AssociatedJobs;
            coreModelObject.NoteTypeId = this.NoteTypeId;
            coreModelObject.ResourceFilter = (DalsaTix.Core.Model.Enumerations.ResourceFilterType)this.ResourceFilter;
            coreModelObject.UseNoteType = this.UseNoteType;
            coreModelObject.ResourceId = this.ResourceId;
            coreModelObject.UseLiveDB = this.UseLiveDB;
            coreModelObject.DatabaseConnectionType = (DalsaTix.Core.Model.Enumerations.DatabaseConnectionType)this.DatabaseConnectionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaseProcesses.CaseNoteFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AssociatedJobs = coreModelObject.AssociatedJobs;
            this.NoteTypeId = coreModelObject.NoteTypeId;
            this.ResourceFilter = (Int16)coreModelObject.ResourceFilter;
            this.UseNoteType = coreModelObject.UseNoteType;
            this.ResourceId = coreModelObject.ResourceId;
            this.UseLiveDB = coreModelObject.UseLiveDB;
            this.DatabaseConnectionType = (int)coreModelObject.DatabaseConnectionType;
        }
    }
}
