namespace Agility.Sdk.Model.RetentionPolicy
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.RetentionPolicy;
    using DalsaTix.Common.RetentionPolicy;

    /// <summary>
    /// Represents the retention policy failure filter criteria. This class is not inherited.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyFailureFilterCriteria")]
    public class RetentionPolicyFailureFilterCriteria : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.RetentionPolicyFailureFilterCriteria>
    {
        #region Member variables

        /// <summary>
        /// By default UseFailureType is false and FailureType is 0. Both values always travel
        /// together, so FailureType is sent even while UseFailureType is false.
        /// </summary>
        private bool useFailureType;
        private short failureType;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionPolicyFailureFilterCriteria"/> class.
        /// </summary>
        public RetentionPolicyFailureFilterCriteria()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the failure type should be used as a retention policy failure criteria.
        /// </summary>
        [DataMember]
        public bool UseFailureType
        {
            get
            {
                return this.useFailureType;
            }

            set
            {
                // Setting the flag does not change FailureType. Whatever number was set before is
                // still sent.
                this.useFailureType = value;
                this.OnPropertyChanged("UseFailureType");
            }
        }

        /// <summary>
        /// Gets or sets the failure type of retention policy failure.
        /// </summary>
        [DataMember]
        public short FailureType
        {
            get
            {
                return this.failureType;
            }

            set
            {
                this.failureType = value;
                this.OnPropertyChanged("FailureType");
            }
        }

        /// <summary>
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <inheritdoc />
        public CoreModel.RetentionPolicyFailureFilterCriteria ConvertToCoreModel()
        {
            // FailureType is cast unchecked, so a number with no matching
            // RetentionPolicyFailureEntryType becomes an undefined enum value instead of an error.
            CoreModel.RetentionPolicyFailureFilterCriteria coreModelObject =
                new CoreModel.RetentionPolicyFailureFilterCriteria()
                {
                    UseFailureType = this.UseFailureType,
                    FailureType = (RetentionPolicyFailureEntryType)this.FailureType
                };

            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.RetentionPolicyFailureFilterCriteria coreModelObject)
        {
            // The check comes before any assignment, so a null source leaves both values and their
            // listeners untouched.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.UseFailureType = coreModelObject.UseFailureType;
            // The enum is narrowed to short, the same mapping used by RetentionPolicyFailure for
            // its entry type.
            this.FailureType = (short)coreModelObject.FailureType;
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing happens. Each setter passes its own property name, so
            // handlers can tell the flag from the type.
            if (PropertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
