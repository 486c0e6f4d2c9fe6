/*
 * Holds the settings of a field regular expression, its pattern, description, error message and
 * flags for high performance, case, blanks and ignored characters, as a serializable data
 * contract. Every property setter raises PropertyChanged with the property's name, even when the
 * value has not changed. ConvertToCoreModel copies each value into a new core
 * FieldRegularExpression and converts the nested RegularExpression2 pattern, while
 * ConvertFromCoreModel copies values back in place and converts the core pattern into the existing
 * Format object.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;
using CoreCapture = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "FieldRegularExpression", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldRegularExpression : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreCapture.FieldRegularExpression>
    {
        private RegularExpression2 format;
        private string description;
        private string errorMessage;
        private bool highPerformance;
        private bool ignoreCase;
        private bool ignoreBlanks;
        private string ignoreCharacters;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gives every member a non-null or false default so an instance built in code can be
        /// converted at once; the data contract serializer bypasses this constructor, so
        /// deserialized instances keep null for absent string and Format elements.
        /// </summary>
        public FieldRegularExpression()
        {
            this.Description = string.Empty;
            this.ErrorMessage = string.Empty;
            // ConvertFromCoreModel converts into this object rather than replacing it, so it
            // relies on Format holding an instance.
            this.Format = new RegularExpression2();
            this.HighPerformance = false;
            this.IgnoreBlanks = false;
            this.IgnoreCase = false;
            this.IgnoreCharacters = string.Empty;
        }

        [DataMember(Order = 0, IsRequired = false, Name = "Format")]
        public RegularExpression2 Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
                OnPropertyChanged("Format");
            }
        }

        [DataMember(Order = 1, IsRequired = false, Name = "Description")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        [DataMember(Order = 2, IsRequired = false, Name = "ErrorMessage")]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        [DataMember(Order = 3, IsRequired = false, Name = "HighPerformance")]
        public bool HighPerformance
        {
            get
            {
                return highPerformance;
            }
            set
            {
                highPerformance = value;
                OnPropertyChanged("HighPerformance");
            }
        }

        [DataMember(Order = 4, IsRequired = false, Name = "IgnoreCase")]
        public bool IgnoreCase
        {
            get
            {
                return ignoreCase;
            }
            set
            {
                ignoreCase = value;
                OnPropertyChanged("IgnoreCase");
            }
        }

        [DataMember(Order = 5, IsRequired = false, Name = "IgnoreBlanks")]
        public bool IgnoreBlanks
        {
            get
            {
                return ignoreBlanks;
            }
            set
            {
                ignoreBlanks = value;
                OnPropertyChanged("IgnoreBlanks");
            }
        }

        [DataMember(Order = 6, IsRequired = false, Name = "IgnoreCharacters")]
        public string IgnoreCharacters
        {
            get
            {
                return ignoreCharacters;
            }
            set
            {
                ignoreCharacters = value;
                OnPropertyChanged("IgnoreCharacters");
            }
        }


        /// <summary>
        /// Keeps members from newer contract versions that this class does not declare, so they are
        /// written back out on reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public CoreCapture.FieldRegularExpression ConvertToCoreModel()
        {
            var returnValue = new CoreCapture.FieldRegularExpression();
            returnValue.Description = this.Description;
            returnValue.ErrorMessage = this.ErrorMessage;
            // A null Format is skipped, leaving the core object's Format as the core type sets it.
            if (null != this.Format)
            {
                returnValue.Format = Format.ConvertToCoreModel();
            }
            returnValue.HighPerformance = this.HighPerformance;
            returnValue.IgnoreBlanks = this.IgnoreBlanks;
            returnValue.IgnoreCase = this.IgnoreCase;
            returnValue.IgnoreCharacters = this.IgnoreCharacters;
            return returnValue;
        }

        /// <summary>
        /// Overwrites this instance from a core object, raising PropertyChanged once per scalar
        /// property in the order below; Format is updated in place, so its setter does not run and
        /// Format must not be null at this point.
        /// </summary>
        public void ConvertFromCoreModel(CoreCapture.FieldRegularExpression coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Description = coreModelObject.Description;
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.Format.ConvertFromCoreModel(coreModelObject.Format);
            this.HighPerformance = coreModelObject.HighPerformance;
            this.IgnoreBlanks = coreModelObject.IgnoreBlanks;
            this.IgnoreCase = coreModelObject.IgnoreCase;
            this.IgnoreCharacters = coreModelObject.IgnoreCharacters;
        }

        /// <summary>
        /// Reads the event into a local first, so a handler unsubscribed on another thread after
        /// the null check still leaves a delegate to call.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
