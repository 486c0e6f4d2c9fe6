/*
 * Holds a single keep-forever flag paired with a RetentionPolicyDuration, as a serializable object
 * that raises change notifications and converts to and from the core model type. The constructor
 * turns KeepForever on and supplies a duration, so a new instance keeps forever and holds a
 * default duration. Setting KeepForever to true discards the current duration in favour of a new
 * one. Conversion skips a null duration in both directions.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.RetentionPolicy
{
    [DataContract(Name = "RetentionPolicySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RetentionPolicySettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.RetentionPolicy.RetentionPolicySettings>
    {
        #region Event Handlers
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Member Variables
        private bool keepForever;
        private RetentionPolicyDuration retentionPolicyDuration;
        #endregion

        #region Constructor
        public RetentionPolicySettings()
        {
            // Setting KeepForever to true already creates a duration through its setter, and the
            // next line assigns another. Either way the instance ends up with a non-null duration.
            this.KeepForever = true;
            this.RetentionPolicyDuration = new RetentionPolicyDuration();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The flag's change event fires before the duration is replaced, so a listener sees
        /// KeepForever first and then RetentionPolicyDuration. Setting false keeps the existing
        /// duration.
        /// </summary>
        [DataMember()]
        public bool KeepForever
        {
            get { return this.keepForever; }
            set
            {
                this.keepForever = value;
                this.OnPropertyChanged("KeepForever");
                if (value)
                {
                    this.RetentionPolicyDuration = new RetentionPolicyDuration();
                }
            }
        }


        [DataMember()]
        public RetentionPolicyDuration RetentionPolicyDuration
        {
            get { return this.retentionPolicyDuration; }
            // The setter accepts null. ConvertToCoreModel then leaves the core duration as
            // created, and ConvertFromCoreModel skips filling it.
            set { this.retentionPolicyDuration = value; this.OnPropertyChanged("RetentionPolicyDuration"); }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Creates a new core model settings object and copies the flag. The duration is converted
        /// only when one is present.
        /// </summary>
        public DalsaTix.Core.Model.RetentionPolicy.RetentionPolicySettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicySettings();

            coreModelObject.KeepForever = this.KeepForever;
            if (this.RetentionPolicyDuration != null)
            {
                coreModelObject.RetentionPolicyDuration = this.RetentionPolicyDuration.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Rejects null input. When the flag is true, the setter swaps in a new duration, which is
        /// then filled in place from the core duration. When the flag is false, the existing
        /// duration is filled.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RetentionPolicy.RetentionPolicySettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.KeepForever = coreModelObject.KeepForever;
            if (this.RetentionPolicyDuration != null)
            {
                this.RetentionPolicyDuration.ConvertFromCoreModel(coreModelObject.RetentionPolicyDuration);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Protected, so derived types can raise notifications too. The handler is copied to a
        /// local before the null test, as in the server settings class.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;

            if (eventHandler != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                eventHandler(this, eventArgs);
            }
        }
        #endregion
    }
}
