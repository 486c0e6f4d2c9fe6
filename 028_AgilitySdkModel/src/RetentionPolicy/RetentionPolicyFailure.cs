namespace Agility.Sdk.Model.RetentionPolicy
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.RetentionPolicy;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreConstants = DalsaTix.Core.Model.Enumerations;
    using CoreModel = DalsaTix.Core.Model.RetentionPolicy;

    /// <summary>
    /// Represents the retention policy failure. This class is not inherited.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyFailure")]
    public class RetentionPolicyFailure : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.RetentionPolicyFailure>
    {
        #region Member variables

        /// <summary>
        /// Until they are set, FailureDate is DateTime.MinValue, Description and Reason are null,
        /// and the entry type is 0.
        /// </summary>
        private DateTime failureDate;
        private string description;
        private string reason;
        private short retentionPolicyFailureEntryType;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionPolicyFailure"/> class.
        /// </summary>
        public RetentionPolicyFailure()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the failure date of retention policy failure.
        /// </summary>
        [DataMember]
        public DateTime FailureDate
        {
            get
            {
                return this.failureDate;
            }

            set
            {
                // The date is stored as given, including its DateTimeKind. No conversion to UTC or
                // local time happens here or in either conversion.
                this.failureDate = value;
                this.OnPropertyChanged("FailureDate");
            }
        }

        /// <summary>
        /// Gets or sets the description of retention policy failure.
        /// </summary>
        [DataMember]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets the reason of retention policy failure.
        /// </summary>
        [DataMember]
        public string Reason
        {
            get
            {
                return this.reason;
            }

            set
            {
                this.reason = value;
                this.OnPropertyChanged("Reason");
            }
        }

        /// <summary>
        /// Gets or sets the retention policy failure entry type.
        /// </summary>
        [DataMember]
        public short RetentionPolicyFailureEntryType
        {
            get
            {
                return this.retentionPolicyFailureEntryType;
            }

            set
            {
                // This holds the number of a RetentionPolicyFailureEntryType. It is kept as a
                // short on the wire and is not checked against the defined entry types.
                this.retentionPolicyFailureEntryType = value;
                this.OnPropertyChanged("RetentionPolicyFailureEntryType");
            }
        }

        /// <summary>
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <inheritdoc />
        public CoreModel.RetentionPolicyFailure ConvertToCoreModel()
        {
            // The entry type is cast unchecked, so an unknown number arrives as an undefined
            // RetentionPolicyFailureEntryType value. FailureDate is copied with its Kind
            // unchanged.
            CoreModel.RetentionPolicyFailure coreModelObject =
                new CoreModel.RetentionPolicyFailure()
                {
                    FailureDate = this.FailureDate,
                    Description = this.Description,
                    Reason = this.Reason,
                    RetentionPolicyFailureEntryType = (DalsaTix.Common.RetentionPolicy.RetentionPolicyFailureEntryType)this.RetentionPolicyFailureEntryType,
                };
            
            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.RetentionPolicyFailure coreModelObject)
        {
            // The check comes first, so a null source changes nothing and raises no events.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Each assignment raises PropertyChanged, so one conversion produces four
            // notifications in this order.
            this.FailureDate = coreModelObject.FailureDate;
            this.Description = coreModelObject.Description;
            this.Reason = coreModelObject.Reason;
            // The enum is narrowed to short. The round trip keeps a value only while the entry
            // type numbers fit in a short.
            this.RetentionPolicyFailureEntryType = (short)coreModelObject.RetentionPolicyFailureEntryType;
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // This is protected, so a derived class can raise the event for its own properties.
            // With no subscribers nothing happens.
            if (PropertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
