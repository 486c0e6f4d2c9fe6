namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Priority settings of an activity list box, exchanged through web services. Both values
    /// travel as strings.
    /// </summary>
    [DataContract(Name = "ActivityPrioritySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityPrioritySettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ActivityPrioritySettings>
    {
        #region Fields
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string priority;
        private string userChangeable;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityPrioritySettings"/> class.
        /// </summary>
        public ActivityPrioritySettings()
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
        /// Order 1 and Order 2 fix the serialized sequence, so Priority is written before
        /// UserChangeable.
        /// </summary>
        [DataMember(Name = "Priority", Order = 1, IsRequired = false)]
        public string Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                // Stores the string as given, with no parsing or validation, and notifies on every
                // assignment even when the value is unchanged.
                this.priority = value;
                this.OnPropertyChanged("Priority");
            }
        }

        [DataMember(Name = "UserChangeable", Order = 2, IsRequired = false)]
        public string UserChangeable
        {
            get
            {
                return this.userChangeable;
            }

            set
            {
                this.userChangeable = value;
                this.OnPropertyChanged("UserChangeable");
            }
        }



        #endregion

        #region ICoreModelConvertible<ActivityPrioritySettings> Members

        /// <summary>
        /// Converts the <see cref="Agility.Sdk.Model.Forms.Controls.ActivityPrioritySettings"/> into the core representation.
        /// </summary>
        /// <returns>The <see cref="DalsaTix.Core.Model.Forms.Controls.ActivityPrioritySettings"/> related to this ActivityPrioritySettings.</returns>
        public DalsaTix.Core.Model.Forms.Controls.ActivityPrioritySettings ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.Controls.ActivityPrioritySettings();
            return coreModel;
        }

        /// <summary>
        /// Converts from the core representation into an <see cref="Agility.Sdk.Model.Forms.Controls.ActivityPrioritySettings"/>.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ActivityPrioritySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(
                "coreModelObject",
                coreModelObject);

            // Fields are assigned directly, so loading from the core raises no PropertyChanged.
            this.priority = coreModelObject.Priority;
            this.userChangeable = coreModelObject.UserChangeable;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // A local copy of the handler keeps the null check and the call consistent when
            // another thread unsubscribes in between.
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
