using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Simulation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Simulation
{
  /// <summary>
    ///   Represents simulation summary.
    /// </summary>
    [DataContract(Name = "SimulationSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<SimSummary>
    {
        private SimulationIdentity identity;
        private string description;
        private CategoryIdentity category;

        /// <summary>
        ///   Initializes a new <see cref="SimulationSummary" /> instance.
        /// </summary>
        public SimulationSummary()
        {
            // The nested identities are created here because ConvertFromCoreModel fills them in
            // place rather than assigning new ones. A summary built with this constructor can
            // therefore be converted at once.
            Identity = new SimulationIdentity();
            LastModifiedBy = new ResourceIdentity();
            Category = new CategoryIdentity();
        }
        /// <summary>
        /// Occurs when a property on an object has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <value>
        ///   The simulation identity.
        /// </value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public SimulationIdentity Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
                OnPropertyChanged("Identity");
            }
        }

        /// <value>
        ///   Is last modified date
        /// </value>
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = true)]
        public DateTime LastModifiedDate { get; set; }

        ///<value>
        /// The Resource Identity of the last user who modified the simulation
        ///</value>
        [DataMember(Name = "LastModifiedBy", Order = 3, IsRequired = true)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <value>
        ///   Simulation description.
        /// </value>
        [DataMember(Name = "Description", Order = 4, IsRequired = true)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <value>
        ///   The category identity.
        /// </value>
        [DataMember(Name = "Category", Order = 5, IsRequired = true)]
        public CategoryIdentity Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        ///   Gets or sets the structure that enables classes to
        ///   maintain data that is not recognized.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///   Converts to the core data object.
        /// </summary>
        public SimSummary ConvertToCoreModel()
        {
            // Identity, LastModifiedBy and Category must be non-null here, since each is
            // dereferenced to convert it. A setter that stores null makes this call throw.
            return new SimSummary
                       {
                           Identity = Identity.ConvertToCoreModel(),
                           LastModifiedDate = LastModifiedDate,
                           LastModifiedBy = LastModifiedBy.ConvertToCoreModel(),
                           Description = Description,
                           Category = Category.ConvertToCoreModel(),
                       };
        }

        /// <summary>
        ///   Converts the core data object to a service model object.
        /// </summary>
        public void ConvertFromCoreModel(SimSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);            
            // Fills the existing nested objects instead of replacing them. A caller holding a
            // reference to Identity or Category sees the new values, and this summary raises no
            // PropertyChanged for those two properties.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // LastModifiedDate and LastModifiedBy are auto-properties, so changes to them are
            // never announced through PropertyChanged.
            LastModifiedDate = coreModelObject.LastModifiedDate;
            LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            Description = coreModelObject.Description;
            Category.ConvertFromCoreModel(coreModelObject.Category);
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first stops a handler removed on another thread between the
            // null check and the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            // Ensure event is not null
            if (handler != null)
                // Raise event.
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
