/*
 * Describes one SLA level for display: a level number, a display name, an image path and whether
 * the item falls inside the SLA. Level and Name notify through PropertyChanged when set, while
 * IsIncluded and ImagePath are auto-properties that never raise the event. Both conversions copy
 * all four members; ConvertFromCoreModel goes through the property setters, so each call raises
 * two change events, for Level and then for Name.
 */
namespace Agility.Sdk.Model.Server
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// SLA status
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
    [DataContract(Name = "SLAStatus", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SLAStatus : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SLAStatus>
    {
        /// <summary>
        /// Backing fields exist only for the two notifying properties.
        /// </summary>
        private string name;
        private short level;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the applicable SLA level
        /// </summary>
        [DataMember(Name = "Level", Order = 1, IsRequired = false)]
        public short Level
        {
            get
            {
                return this.level;
            }

            set
            {
                // The field is updated before notifying, and the event fires even when the new
                // level equals the old one: setting 3 twice raises two events.
                this.level = value;
                this.OnPropertyChanged("Level");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is within or outside of SLA
        /// </summary>
        [DataMember(Name = "IsIncluded", Order = 2, IsRequired = false)]
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets display text
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the path to the image to associate with this line
        /// </summary>
        [DataMember(Name = "ImagePath", Order = 4, IsRequired = false)]
        public string ImagePath { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.SLAStatus ConvertToCoreModel()
        {
            // Reads go through the getters and raise no events; the core object receives the same
            // four values.
            return new DalsaTix.Core.Model.Server.SLAStatus
            {
                Level = this.Level,
                IsIncluded = this.IsIncluded,
                Name = this.Name,
                ImagePath = this.ImagePath
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SLAStatus coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // Assigning through Level and Name rather than the fields is what lets listeners see
            // the refreshed values; the other two members change silently.
            this.Level = coreModelObject.Level;
            this.IsIncluded = coreModelObject.IsIncluded;
            this.Name = coreModelObject.Name;
            this.ImagePath = coreModelObject.ImagePath;
        }

        /// <summary>
        /// Called when property has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local, so the null check and the call use the same
            // delegate even if subscribers change meanwhile.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
    }

    /// <summary>
    /// The same naming suppression is repeated here because the collection's type name also
    /// contains the acronym.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
    [CollectionDataContract(Name = "SLAStatusCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SLAStatusCollection : BaseCollection<SLAStatus, DalsaTix.Core.Model.Server.SLAStatus>
    {
    }
}
