/*
 * Holds one lookup choice, a display object, a value object and flags, for data-contract
 * serialization, and raises PropertyChanged when these properties are set. The DisplayMember
 * setter also writes its text form into Identity.Name, so the two stay aligned. ConvertToCoreModel
 * and ConvertFromCoreModel copy these values to and from a ChoiceDataSourceEntity, and the
 * outgoing display text is taken from Identity.Name rather than from the raw DisplayMember object.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using DalsaTix.Core.Model.Entities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
 
namespace Agility.Sdk.Model.Lookups
{
    /// <summary>
    /// LookupItem
    /// </summary>
    [DataContract(Name = "LookupItem", Namespace = "http://sdk.example/agility/services/sdk")]
    public class LookupItem : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ChoiceDataSourceEntity>
    {

        /// <summary>
        /// Backing fields for the properties that raise change notifications; IsInputPrompt and
        /// Identity have none and raise nothing.
        /// </summary>
        private Object displayMember;
        private Object valueMember;
        private Boolean isDefaultValue;
        private Boolean isInherited;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// LookupItem
        /// </summary>
        public LookupItem()
        {
            // Identity must exist before DisplayMember is assigned on the next line, because that
            // setter writes into Identity.Name.
            this.Identity = new LookupIdentity();
            // An empty display value leaves Identity.Name as an empty string rather than null.
            this.DisplayMember = String.Empty;
            this.IsInherited = false;
        }
        
        /// <summary>
        /// Identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public LookupIdentity Identity { get; set; }

        /// <summary>
        /// DisplayMember
        /// </summary>
        [DataMember(Name = "DisplayMember", Order = 2, IsRequired = false)]
        public Object DisplayMember
        {
            get
            {
                return this.displayMember;
            }
            set
            {
                this.displayMember = value;
                // The text form uses the current culture, so a value of 12.5 becomes "12,5" under
                // a comma-decimal culture. This setter has no equality check, so it raises the
                // event even when the value is unchanged.
                this.Identity.Name = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
                OnPropertyChanged("DisplayMember");
            }
        }

        /// <summary>
        /// ValueMember
        /// </summary>
        [DataMember(Name = "ValueMember", Order = 3, IsRequired = false)]
        public Object ValueMember
        {
            get
            {
                return this.valueMember;
            }
            set
            {
                // On Object this compares references, so two separately boxed equal numbers count
                // as a change and still raise the event.
                if (this.valueMember != value)
                {
                    this.valueMember = value;
                    OnPropertyChanged("ValueMember");
                }
            }
        }

        /// <summary>
        /// IsInputPrompt
        /// </summary>
        [DataMember(Name = "IsInputPrompt", Order = 4, IsRequired = false)]
        public Boolean IsInputPrompt { get; set; }
        

        /// <summary>
        /// IsDefaultValue
        /// </summary>
        [DataMember(Name = "IsDefaultValue", Order = 5, IsRequired = false)]
        public Boolean IsDefaultValue
        {
            get
            {
                return this.isDefaultValue;
            }
            set
            {
                if (this.isDefaultValue != value)
                {
                    this.isDefaultValue = value;
                    OnPropertyChanged("IsDefaultValue");
                }
            }
        }

        /// <summary>
        /// IsInherited
        /// </summary>
        [DataMember(Name = "IsInherited", Order = 6, IsRequired = false)]
        public Boolean IsInherited
        {
            get
            {
                return this.isInherited;
            }
            set
            {
                if (this.isInherited != value)
                {
                    this.isInherited = value;
                    OnPropertyChanged("IsInherited");
                }
            }
        }

        /// <summary>
        /// Get set ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// E.G conversion
        /// </summary>
        /// <returns></returns>
        public ChoiceDataSourceEntity ConvertToCoreModel()
        {
            // DisplayMember is exported as Identity.Name, the culture-formatted text, and a null
            // ValueMember stays null instead of becoming a string.
            return new ChoiceDataSourceEntity
            {
                Id = this.Identity.Id,
                IsInputPrompt = this.IsInputPrompt,
                IsDefaultValue = this.IsDefaultValue,
                ValueMember = this.ValueMember?.ToString(),
                DisplayMember = this.Identity.Name,
                IsInherited = this.IsInherited
            };
        }

        /// <summary>
        /// E.G conversion
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(ChoiceDataSourceEntity coreModelObject)
        {
            // A null entity is rejected before any property is touched, so the item is not left
            // partly overwritten.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.Id = coreModelObject.Id;
            this.IsInputPrompt = coreModelObject.IsInputPrompt;
            this.ValueMember = coreModelObject.ValueMember;
            this.Identity.Name = coreModelObject.DisplayMember as string;
            this.IsDefaultValue = coreModelObject.IsDefaultValue;
            // This runs after Identity.Name was set, so the setter's Convert.ToString text is the
            // value Identity.Name finally holds, even for non-string display objects.
            this.DisplayMember = coreModelObject.DisplayMember;
            this.IsInherited = coreModelObject.IsInherited;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and the call is skipped.
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

    }
}
