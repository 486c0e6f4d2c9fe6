/*
 * Carries a property value with a display name and a source string, all three exposed as data
 * members that raise PropertyChanged whenever they are set. ConvertToCoreModel and
 * ConvertFromCoreModel copy the three strings field by field to and from the core-model
 * PropertyValueSource, and nothing else is carried.
 */
namespace Agility.Sdk.Model.Common
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Common;

    public class PropertyValueSource : INotifyPropertyChanged
    {
        private string propertyValue;
        private string displayName;
        private string source;

        /// <summary>
        /// The empty lambda means the event is never without a delegate, even with no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { return; };

        public PropertyValueSource()
            : base()
        {
            // Starting all three at empty strings means a fresh instance never reports null
            // values; the setters fire events here too, but only the built-in empty handler can be
            // attached yet.
            this.PropertyValue = string.Empty;
            this.Source = string.Empty;
            this.DisplayName = string.Empty;
        }

        [DataMember(Name = "PropertyValue", Order = 0, IsRequired = false)]
        public string PropertyValue
        {
            get
            {
                return this.propertyValue;
            }

            set
            {
                // Like the other two setters there is no equality check, so assigning the same
                // value again still raises PropertyChanged.
                this.propertyValue = value;
                OnPropertyChanged("PropertyValue");
            }
        }

        [DataMember(Name = "DisplayName", Order = 1, IsRequired = false)]
        public string DisplayName
        {
            get
            {
                return this.displayName;
            }

            set
            {
                this.displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        [DataMember(Name = "Source", Order = 2, IsRequired = false)]
        public string Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
                OnPropertyChanged("Source");
            }
        }
        
        public virtual CoreModel.PropertyValueSource ConvertToCoreModel()
        {
            var coreModelObject = new CoreModel.PropertyValueSource()
            {
                PropertyValue = this.PropertyValue,
                Source = this.Source,
                DisplayName = this.DisplayName
            };

            return coreModelObject;
        }

        public virtual void ConvertFromCoreModel(CoreModel.PropertyValueSource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            var propertyValueSource = coreModelObject;
            // Assignments go through the setters, so subscribers see PropertyValue, Source and
            // DisplayName events in that order.
            this.PropertyValue = propertyValueSource.PropertyValue;
            this.Source = propertyValueSource.Source;
            this.DisplayName = propertyValueSource.DisplayName;
        }
        
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
