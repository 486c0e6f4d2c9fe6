namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents filters to retrieve capture solution of documents with 
    /// necessary details.
    /// </summary>
    [DataContract(Name = "CaptureSolutionFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionFilter"/> class.
        /// </summary>
        public CaptureSolutionFilter()
        {
            // Only CategoryIdentity is pre-created, because ConvertFromCoreModel calls into it
            // without a null check. SearchText starts as null.
            this.CategoryIdentity = new Categories.CategoryIdentity();           
        }

        /// <summary>
        /// Gets or sets CategoryIdentity Property.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public Categories.CategoryIdentity CategoryIdentity
        {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets SearchText Property.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText
        {
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets Status Property.
        /// </summary>
        [DataMember(Name = "Status", Order = 3, IsRequired = false)]
        public short Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ShowMFPSolutions Property.
        /// </summary>
        [DataMember(Name = "ShowMFPSolutions", Order = 4, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:ShowMFPSolutions", MessageId="MFP", Justification="The casing is correct")]
        public bool ShowMFPSolutions
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ApplyMaintenanceAccess value.
        /// </summary>
        [DataMember(Name = "ApplyMaintenanceAccess", Order = 5, IsRequired = false)]
        public bool ApplyMaintenanceAccess 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets ApplyCreationAccess value.
        /// </summary>
        [DataMember(Name = "ApplyCreationAccess", Order = 6, IsRequired = false)]
        public bool ApplyCreationAccess 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionFilter();

            // A null CategoryIdentity is converted as an empty one, as the constructor sets. All
            // other fields are plain value or string copies.
            coreModelObject.CategoryIdentity = (this.CategoryIdentity ?? new Categories.CategoryIdentity()).ConvertToCoreModel();            
            coreModelObject.SearchText = this.SearchText;
            // Status is copied as a raw short with no enum cast, so its meaning is defined by the
            // core filter.
            coreModelObject.Status = this.Status;
            coreModelObject.ShowMFPSolutions = this.ShowMFPSolutions;
            // The access flags default to false, so a filter that is left unset does not restrict
            // results by maintenance or creation access.
            coreModelObject.ApplyMaintenanceAccess = this.ApplyMaintenanceAccess;
            coreModelObject.ApplyCreationAccess = this.ApplyCreationAccess;

            return coreModelObject;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionFilter coreModelObject)
        {
            // Throws for a null argument before any field is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.SearchText = coreModelObject.SearchText;
            // Converts into the constructor's instance. This throws if a caller has replaced it
            // with null.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.Status = coreModelObject.Status;
            this.ShowMFPSolutions = coreModelObject.ShowMFPSolutions;
            this.ApplyMaintenanceAccess = coreModelObject.ApplyMaintenanceAccess;
            this.ApplyCreationAccess = coreModelObject.ApplyCreationAccess;
        }
    }
}
