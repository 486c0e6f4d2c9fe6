/*
 * Holds a calendar control's default value text and whether nulls are allowed, raises
 * PropertyChanged when either property is set, and copies both values to and from the core-model
 * type.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;

    [DataContract(Name = "CalendarDefaultValue", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CalendarDefaultValue : IExtensibleDataObject, INotifyPropertyChanged, Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.CalendarDefaultValue>
    {
        #region Private Members
        /// <summary>
        /// Through IExtensibleDataObject, members the contract does not know are stored here on
        /// deserialization and written back on serialization.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string defaultValue;
        private bool allowNulls;
        #endregion

        #region Constructors
        public CalendarDefaultValue()
        {
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        #region Serialized Data Object
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region Data Members
        [DataMember(Name = "DefaultValue", IsRequired = false, Order = 1)]
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }

            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                this.defaultValue = value;
                this.OnPropertyChanged("DefaultValue");
            }
        }

        [DataMember(Name = "AllowNulls", IsRequired = false, Order = 2)]
        public bool AllowNulls
        {
            get
            {
                return this.allowNulls;
            }

            set
            {
                this.allowNulls = value;
                this.OnPropertyChanged("AllowNulls");
            }
        }
        #endregion
        #endregion

        #region Public Methods

        #region CoreModel Conversion
        /// <summary>
        /// Builds a new core object on each call, so the result shares no state with this instance.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.CalendarDefaultValue ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Forms.Controls.CalendarDefaultValue
            {
                AllowNulls = this.AllowNulls,
                DefaultValue = this.DefaultValue
            };
        }

        /// <summary>
        /// Writes the fields directly, so values loaded from the core model raise no
        /// PropertyChanged.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.CalendarDefaultValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.defaultValue = coreModelObject.DefaultValue;
            this.allowNulls = coreModelObject.AllowNulls;
        }
        #endregion

        #region Protected/Private Methods
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a handler removed on another thread
            // between the null test and the call cannot cause a null invocation.
            PropertyChangedEventHandler calendarDefaultValueChanged = this.PropertyChanged;
            if (calendarDefaultValueChanged != null)
            {
                calendarDefaultValueChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #endregion
    }
}
