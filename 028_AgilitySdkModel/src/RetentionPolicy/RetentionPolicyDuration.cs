namespace Agility.Sdk.Model.RetentionPolicy
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.RetentionPolicy;

    /// <summary>
    /// Represents the retention policy duration. This class is not inherited.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RetentionPolicyDuration")]

    public class RetentionPolicyDuration : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.RetentionPolicyDuration>
    {
        /// <summary>
        /// The components are independent and are never normalised or range checked. For example, 0
        /// years and 14 months stays 14 months, not 1 year and 2 months. Because the data members
        /// have no name or order, they go on the wire under their property names in alphabetical
        /// order: Days, Hours, Minutes, Months, Years. Renaming a property changes the contract.
        /// </summary>
        private int years;
        private int months;
        private int days;
        private int hours;
        private int minutes;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RetentionPolicyDuration"/> class.
        /// </summary>
        public RetentionPolicyDuration()
        {
            // The default duration is 1 year, 0 months, 0 days. Hours and minutes stay 0 from the
            // field defaults. These assignments raise PropertyChanged, but no handler can be
            // attached yet.
            this.Years = 1;
            this.Months = 0;
            this.Days = 0;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the years duration of retention policy duration.
        /// </summary>
        [DataMember]
        public int Years
        {
            get
            {
                return this.years;
            }

            set
            {
                // Zero and negative values are stored as given, and nothing here rejects them.
                this.years = value;
                this.OnPropertyChanged("Years");
            }
        }

        /// <summary>
        /// Gets or sets the months duration of retention policy duration.
        /// </summary>
        [DataMember]
        public int Months
        {
            get
            {
                return this.months;
            }

            set
            {
                this.months = value;
                this.OnPropertyChanged("Months");
            }
        }

        /// <summary>
        /// Gets or sets the days duration of retention policy duration.
        /// </summary>
        [DataMember]
        public int Days
        {
            get
            {
                return this.days;
            }

            set
            {
                this.days = value;
                this.OnPropertyChanged("Days");
            }
        }

        /// <summary>
        /// Gets or sets the hours duration of retention policy duration.
        /// </summary>
        [DataMember]
        public int Hours
        {
            get
            {
                return this.hours;
            }

            set
            {
                this.hours = value;
                this.OnPropertyChanged("Hours");
            }
        }

        /// <summary>
        /// Gets or sets the minutes duration of retention policy duration.
        /// </summary>
        [DataMember]
        public int Minutes
        {
            get
            {
                return this.minutes;
            }

            set
            {
                this.minutes = value;
                this.OnPropertyChanged("Minutes");
            }
        }

        /// <summary>
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        /// <inheritdoc />
        public CoreModel.RetentionPolicyDuration ConvertToCoreModel()
        {
            // All five components are copied as they are, so the core duration has the same
            // unnormalised values. For example, 0 years, 0 months, 45 days stays 45 days.
            var coreModelObject = 
                new CoreModel.RetentionPolicyDuration
                {
                    Years = this.Years,
                    Months = this.Months,
                    Days = this.Days,
                    Hours = this.Hours,
                    Minutes = this.Minutes
                };

            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.RetentionPolicyDuration coreModelObject)
        {
            // The check comes before any assignment, so a null source leaves every component
            // unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Each assignment raises its own event, so one conversion notifies handlers five
            // times, once for each component, in this order.
            this.Years = coreModelObject.Years;
            this.Months = coreModelObject.Months;
            this.Days = coreModelObject.Days;
            this.Hours = coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
        }

        /// <summary>
        /// With no subscribers nothing happens. Otherwise each setter passes its own property name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
