namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Activity-name filter of a list box control, exchanged through web services. Its property
    /// setters notify listeners through PropertyChanged.
    /// </summary>
    [DataContract(Name = "ActivityNameList", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityNameList : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ActivityNameList>
    {
        #region Fields
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// Held by reference: the setter stores the given array itself, so changing its elements
        /// later raises no PropertyChanged.
        /// </summary>
        private string[] activityName;
        /// <summary>
        /// A string here, while ActivityNameSettings holds its same-named setting as a bool.
        /// </summary>
        private string allowNoFiltering;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityNameList"/> class.
        /// </summary>
        public ActivityNameList()
        {
            
        }
        #endregion
        #region Events

        /// <summary>
        /// Raised when property has been changed for the current instance. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the data object extension properties.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// CA1819 warns against properties that return arrays. The warning is suppressed so the
        /// contract keeps an array member.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "This should be an arrray")]
        [DataMember(Name = "ActivityName", Order = 2, IsRequired = false)]
        public string[] ActivityName
        {
            get
            {
                return this.activityName;
            }

            set
            {
                this.activityName = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("ActivityName");
            }
        }

        /// <summary>
        /// Both members use Order 2. Within the same order DataContractSerializer writes members
        /// alphabetically, so ActivityName comes before AllowNoFiltering.
        /// </summary>
        [DataMember(Name = "AllowNoFiltering", Order = 2, IsRequired = false)]
        public string AllowNoFiltering
        {
            get
            {
                return this.allowNoFiltering;
            }

            set
            {
                this.allowNoFiltering = value;
                this.OnPropertyChanged("AllowNoFiltering");
            }
        }



        #endregion

        #region ICoreModelConvertible<ActivityNameList> Members

        /// <summary>
        /// Converts the <see cref="Agility.Sdk.Model.Forms.Controls.ActivityNameList"/> into the core representation.
        /// </summary>
        /// <returns>The <see cref="DalsaTix.Core.Model.Forms.Controls.ActivityNameList"/> related to this ActivityNameList.</returns>
        public DalsaTix.Core.Model.Forms.Controls.ActivityNameList ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.Controls.ActivityNameList();
            return coreModel;
        }

        /// <summary>
        /// Converts from the core representation into an <see cref="Agility.Sdk.Model.Forms.Controls.ActivityNameList"/>.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ActivityNameList coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(
                "coreModelObject",
                coreModelObject);

            // Assigns the fields directly, so loading from the core raises no PropertyChanged. The
            // array is shared with the core object, not copied.
            this.activityName = coreModelObject.ActivityName;
            this.allowNoFiltering = coreModelObject.AllowNoFiltering;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means that a subscriber removed by another
            // thread between the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
        #endregion
    }
}
