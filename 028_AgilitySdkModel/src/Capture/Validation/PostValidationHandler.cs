namespace Agility.Sdk.Model.Capture.Validation
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Represents a post validation handler that configures post validation handling for a document or field. Post validation handling allows an action to be applied after a user has finished validating a document or field.
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "PostValidationHandler")]
    public class PostValidationHandler : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.PostValidationHandler>
    {
        /// <summary>
        /// Represents the object of the IsPostValidationHandlingEnabled type
        /// </summary>
        private bool isPostValidationHandlingEnabled;

        /// <summary>
        /// Represents the object of ProcessIdentity type
        /// </summary>
        private ProcessIdentity processIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="PostValidationHandler"/> class.
        /// </summary>
        public PostValidationHandler()
        {
            // Assigning false already puts a new ProcessIdentity in place through the setter; the
            // next line assigns another one, and both raise PropertyChanged.
            this.IsPostValidationHandlingEnabled = false;
            this.ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Gets or sets a value indicating whether post validation is allowed or not
        /// </summary>
        [DataMember(Name = "IsPostValidationHandlingEnabled", Order = 1, IsRequired = false)]
        public bool IsPostValidationHandlingEnabled
        {
            get
            {
                return isPostValidationHandlingEnabled;
            }

            set
            {
               isPostValidationHandlingEnabled = value;
               // Disabling discards any configured process, so enabling again requires a process
               // to be chosen afresh; the ProcessIdentity event fires before the flag's own event.
               if (value == false)
               {
                   ProcessIdentity = new ProcessIdentity();
               }

               OnPropertyChanged("IsPostValidationHandlingEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the Process Identity
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
        public ProcessIdentity ProcessIdentity
        {
            get
            {
                return processIdentity;
            }

            set
            {
                processIdentity = value;
                OnPropertyChanged("ProcessIdentity");
            }
        }

        /// <summary>
        /// Converts To Core Model
        /// </summary>
        /// <returns>Returns a post validation handler </returns>
        public DalsaTix.Core.Model.Capture.Validation.PostValidationHandler ConvertToCoreModel()
        {
            var postValidationHandlerItem = new DalsaTix.Core.Model.Capture.Validation.PostValidationHandler();

            // When handling is disabled the ProcessIdentity sent is the empty one put there by the
            // setter.
            postValidationHandlerItem.IsPostValidationHandlingEnabled = IsPostValidationHandlingEnabled;

            // ProcessIdentity is null only if set to null directly; the core object then keeps its
            // own default.
            if (ProcessIdentity != null)
            {
                postValidationHandlerItem.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            }

            return postValidationHandlerItem;
        }
        
        /// <summary>
        /// Converts To Proxy
        /// </summary>
        /// <param name="coreModelObject">A post validation handler</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.PostValidationHandler coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The flag must be set before the process is filled: setting false replaces
            // ProcessIdentity, so the reverse order would discard the process just copied.
            IsPostValidationHandlingEnabled = coreModelObject.IsPostValidationHandlingEnabled;

            if (coreModelObject.ProcessIdentity != null)
            {
                // Fills the existing identity in place, relying on ProcessIdentity being non-null,
                // which the constructor and the flag setter ensure unless it is set to null
                // directly.
                ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
        }
        
        /// <summary>
        /// When implemented, this method is called when one of the properties of current instance is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Private here, so derived classes cannot raise the event; the local copy guards
            // against a handler being removed between the check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
