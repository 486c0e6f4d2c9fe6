using Agility.Common.Validation;
using DalsaTix.Common.RetentionPolicy;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model.RetentionPolicy;

namespace Agility.Sdk.Model.RetentionPolicy
{
    /// <summary>
    /// Represents the retention policy failure type. This class is not inherited.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyFailureFilterCriteria")]
    public class RetentionPolicyFailureType : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.RetentionPolicyFailureType>
    {
        #region Member variables

        /// <summary>
        /// Until they are set, FailureType is 0 and Description is null. Both members are
        /// serialized under their property names.
        /// </summary>
        private short failureType;
        private string description;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionPolicyFailureType"/> class.
        /// </summary>
        public RetentionPolicyFailureType()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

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
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <inheritdoc />
        public CoreModel.RetentionPolicyFailureType ConvertToCoreModel()
        {
            // The type is cast unchecked, so any short is accepted and an unknown number becomes
            // an undefined RetentionPolicyFailureEntryType value.
            CoreModel.RetentionPolicyFailureType coreModelObject =
                new CoreModel.RetentionPolicyFailureType()
                {
                    FailureType = (RetentionPolicyFailureEntryType)this.FailureType,
                    Description = this.Description
                };

            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.RetentionPolicyFailureType coreModelObject)
        {
            // The check comes before any assignment, so a null source changes nothing and raises
            // no events.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // The enum is narrowed to short, which matches the FailureType number used by the
            // failure filter criteria.
            this.FailureType = (short)(coreModelObject.FailureType);
            this.Description = coreModelObject.Description;
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // This is protected, so a derived class can raise the event. With no subscribers
            // nothing happens.
            if (PropertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
