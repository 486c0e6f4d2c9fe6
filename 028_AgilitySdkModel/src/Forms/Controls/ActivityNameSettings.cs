/*
 * Holds a process identity, a collection of node summaries and a flag as a serializable data
 * contract, and converts them to and from the core ActivityNameSettings type. The constructor
 * seeds both reference members, because both conversions dereference them without null checks.
 * Property setters raise PropertyChanged so bound views can refresh, while ConvertFromCoreModel
 * updates the two reference members in place and only sends the flag through its setter.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Nodes;

    /// <summary>
    /// The contract name and namespace are written to the wire, so changing them stops exchange
    /// with peers that use the current contract.
    /// </summary>
    [DataContract(Name = "ActivityNameSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityNameSettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.ActivityNameSettings>
    {
        #region Fields
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        
        /// <summary>
        /// The two reference fields must be non-null before either conversion runs;
        /// ConvertFromCoreModel fills them in place rather than replacing them.
        /// </summary>
        private ProcessIdentity processIdentity;
        private NodeSummaryCollection activities;
        private bool allowNoFiltering;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityNameSettings"/> class.
        /// </summary>
        public ActivityNameSettings()
        {
            // No handler can be subscribed during construction, so going through the setter on the
            // next line raises no event.
            this.processIdentity = new ProcessIdentity(); 
            this.Activities = new Agility.Sdk.Model.Nodes.NodeSummaryCollection(); 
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
            // Keeps elements the serializer did not recognize, so they are written back when the
            // object is serialized again.
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// All three members share Order 2, so the serializer sorts them alphabetically within that
        /// order: Activities, AllowNoFiltering, ProcessIdentity.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get 
            { 
                return this.processIdentity; 
            }

            set
            {
                this.processIdentity = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("ProcessIdentity");
            }
        }

        [DataMember(Name = "Activities", Order = 2, IsRequired = false)]
        public NodeSummaryCollection Activities
        {
            get 
            { 
                return this.activities; 
            }

            set
            {
                this.activities = value;
                this.OnPropertyChanged("Activities");
            }
        }

        [DataMember(Name = "AllowNoFiltering", Order = 2, IsRequired = false)]
        public bool AllowNoFiltering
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

        #region ICoreModelConvertible<ActivityNameSettings> Members

        /// <summary>
        /// Converts the <see cref="Agility.Sdk.Model.Forms.Controls.ActivityNameSettings"/> into the core representation.
        /// </summary>
        /// <returns>The <see cref="DalsaTix.Core.Model.Forms.Controls.ActivityNameSettings"/> related to this ActivityNameSettings.</returns>
        public DalsaTix.Core.Model.Forms.Controls.ActivityNameSettings ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.Controls.ActivityNameSettings();
            coreModel.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
            // Each activity is converted and appended in enumeration order; an empty collection
            // adds nothing.
            foreach(var activity in this.Activities) coreModel.Activities.Add(activity.ConvertToCoreModel());
            coreModel.AllowNoFiltering = this.AllowNoFiltering;
            return coreModel;
        }

        /// <summary>
        /// Converts from the core representation into an <see cref="Agility.Sdk.Model.Forms.Controls.ActivityNameSettings"/>.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.ActivityNameSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(
                "coreModelObject",
                coreModelObject);

            // These calls fill the existing objects, so no PropertyChanged fires for
            // ProcessIdentity or Activities; only AllowNoFiltering below goes through its setter
            // and raises the event.
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            this.Activities.ConvertFromCoreModel(coreModelObject.Activities);
            this.AllowNoFiltering = coreModelObject.AllowNoFiltering;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed after the null check
            // cannot leave a null invocation.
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
