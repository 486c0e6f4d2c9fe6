/*
 * Represents a currency by code, name and symbol plus who last changed it and when, and converts
 * to and from the core-model CurrencyCode. The three descriptive setters raise PropertyChanged
 * only when the new value differs, so loading identical data sends no events. LastModifiedUser is
 * created in the constructor, then filled in place by ConvertFromCoreModel and read by
 * ConvertToCoreModel, so both rely on it staying non-null. CurrencyCodeCollection is the matching
 * list type over BaseCollection.
 */
namespace Agility.Sdk.Model.CurrencyCodes
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using CoreModel = DalsaTix.Core.Model.CurrencyCodes;

    [DataContract(Name = "CurrencyCode", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CurrencyCode : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.CurrencyCode>
    {
        private string code;
        private string name;
        private string symbol;

        public CurrencyCode()
            : base()
        {
            // Created up front because both conversion methods call into LastModifiedUser without
            // a null check.
            this.LastModifiedUser = new ResourceIdentity();
        }
        /// <summary>
        /// No default handler here, so the event is null until someone subscribes, and
        /// OnPropertyChanged checks for that.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// LastModifiedDate and LastModifiedUser are plain auto-properties and raise no events;
        /// only Code, Name and Symbol do.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "LastModifiedUser", Order = 3, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember(Name = "Code", Order = 4, IsRequired = false)]
        public string Code
        {
            get
            {
                return this.code;
            }

            set
            {
                // String inequality compares contents, so setting "X" over "X" raises nothing,
                // while going from null to "X" raises once.
                if (this.code != value)
                {
                    this.code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        [DataMember(Name = "Name", Order = 5, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        [DataMember(Name = "Symbol", Order = 6, IsRequired = false)]
        public string Symbol
        {
            get
            {
                return this.symbol;
            }

            set
            {
                if (this.symbol != value)
                {
                    this.symbol = value;
                    this.OnPropertyChanged("Symbol");
                }
            }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.CurrencyCode ConvertToCoreModel()
        {
            var currencyCode = new CoreModel.CurrencyCode();
            currencyCode.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            currencyCode.LastModifiedDate = this.LastModifiedDate;
            currencyCode.Code = this.Code;
            currencyCode.Name = this.Name;
            currencyCode.Symbol = this.Symbol;

            return currencyCode;
        }

        public void ConvertFromCoreModel(CoreModel.CurrencyCode coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Updates the existing user identity rather than assigning a new one.
            this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.Code = coreModelObject.Code;
            this.Name = coreModelObject.Name;
            this.Symbol = coreModelObject.Symbol;
        }
        /// <summary>
        /// Copying the event to a local before the check keeps a subscriber that detaches between
        /// the check and the call from causing a null invoke.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [CollectionDataContract(Name = "CurrencyCodeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CurrencyCodeCollection : BaseCollection<CurrencyCode, CoreModel.CurrencyCode>
    {
        public CurrencyCodeCollection()
            : base()
        {
        }
    }
}
