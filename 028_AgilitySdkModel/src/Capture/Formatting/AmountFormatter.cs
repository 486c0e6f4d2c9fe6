namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model;
    using Interfaces.CoreModelConversion;
    using Server;

    /// <summary>
    /// AmountFormaatter used to order field to perform amount like formatting
    /// and validation as specified by user config for this formatter.
    /// 
    /// <para>
    /// Agility UI Designer: Resource tree: Formatter -> New Formatter -> Formatter Dropdown-> Amount Formatter.
    /// </para>
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AmountFormatter : Formatter, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
        /// <summary>
        /// The no of decimal places field.
        /// </summary>
        private short noOfDecimalPlaces;

        /// <summary>
        /// The decimal symbol
        /// </summary>
        private short decimalSymbol;

        /// <summary>
        /// The thousands separator
        /// </summary>
        private short thousandsSeparator = -1;

        #region Public Properties
        
        /// <summary>
        /// Gets or sets a value indicating whether [allow negative amounts].
        /// </summary>
        /// <value><c>true</c> if [allow negative amounts]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowNegativeAmounts", Order = 0, IsRequired = false)]
        public bool AllowNegativeAmounts
        {
            // The auto-properties in this class raise no PropertyChanged. Only DecimalSymbol,
            // NoOfDecimalPlaces and ThousandsSeparator notify listeners.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [require decimal points].
        /// </summary>
        /// <value><c>true</c> if [require decimal points]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "RequireDecimalPoints", Order = 1, IsRequired = false)]
        public bool RequireDecimalPoints
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow three decimal places].
        /// </summary>
        /// <value><c>true</c> if [allow three decimal places]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowThreeDecimalPlaces", Order = 2, IsRequired = false)]
        public bool AllowThreeDecimalPlaces
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the decimal symbol.
        /// </summary>
        /// <value>The decimal symbol.</value>
        [DataMember(Name = "DecimalSymbol", Order = 3, IsRequired = false)]
        public short DecimalSymbol
        {
            get 
            {
                return this.decimalSymbol;
            }

            set
            {
                this.decimalSymbol = value; 
                this.OnPropertyChanged("DecimalSymbol");
            }
        }

        /// <summary>
        /// Gets or sets the no of decimal places.
        /// </summary>
        /// <value>The no of decimal places.</value>
        [DataMember(Name = "NoOfDecimalPlaces", Order = 4, IsRequired = false)]
        public short NoOfDecimalPlaces
        {
            get 
            {
                return this.noOfDecimalPlaces;
            }

            set
            {
                this.noOfDecimalPlaces = value; 
                this.OnPropertyChanged("NoOfDecimalPlaces");
            }
        }

        /// <summary>
        /// Gets or sets the currencies.
        /// </summary>
        /// <value>The currencies.</value>
        [DataMember(Name = "Currencies", Order = 5, IsRequired = false)]
        public StringCollection Currencies
        {
            // No constructor creates this collection, so a new instance starts with Currencies
            // null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thousands separator.
        /// </summary>
        /// <value>The thousands separator.</value>
        [DataMember(Name = "ThousandsSeparator", Order = 6, IsRequired = false)]
        public short ThousandsSeparator
        {
            // A new instance starts at -1 through the field initializer. The data contract
            // serializer skips field initializers, so a deserialized instance whose message omits
            // ThousandsSeparator holds 0.
            get 
            {
                return this.thousandsSeparator;
            }

            set
            {
                this.thousandsSeparator = value; 
                this.OnPropertyChanged("ThousandsSeparator");
            }
        }

        #endregion


        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object</returns>
        public override DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Formatting.AmountFormatter formatter = new DalsaTix.Core.Model.Capture.Formatting.AmountFormatter();
            // The base overload copies AllowEmptyField and returns the same instance it was given,
            // so this cast back to the core AmountFormatter holds.
            formatter = (DalsaTix.Core.Model.Capture.Formatting.AmountFormatter)ConvertToCoreModel(formatter);

            formatter.AllowNegativeAmounts = this.AllowNegativeAmounts;
            formatter.AllowThreeDecimalPlaces = this.AllowThreeDecimalPlaces;
            formatter.DecimalSymbol = this.DecimalSymbol;
            formatter.NoOfDecimalPlaces = this.NoOfDecimalPlaces;
            formatter.RequireDecimalPoints = this.RequireDecimalPoints;

            // When Currencies is null, the core object's Currencies is not assigned. Otherwise the
            // items are copied into a new core collection, so later edits here do not reach the
            // core object.
            if (this.Currencies != null)
            {
                formatter.Currencies = new DalsaTix.Core.Model.StringCollection();
                foreach (var item in Currencies)
                {
                    formatter.Currencies.Add(item);
                }
            }

            // The short is cast to the core enum with no range check, so -1 or any undefined
            // number passes through unchanged. ConvertFromCoreModel casts it back to short, so -1
            // round-trips as -1.
            formatter.ThousandsSeparator =
                (DalsaTix.Core.Model.Enumerations.ThousandsSeparator)this.ThousandsSeparator;

            return formatter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This cast throws InvalidCastException if the core formatter is another subtype. Null
            // has already been rejected on the line above.
            var formatter = (DalsaTix.Core.Model.Capture.Formatting.AmountFormatter)coreModelObject;
            base.ConvertFromCoreModel(formatter);

            this.AllowNegativeAmounts = formatter.AllowNegativeAmounts;
            this.AllowThreeDecimalPlaces = formatter.AllowThreeDecimalPlaces;
            this.RequireDecimalPoints = formatter.RequireDecimalPoints;
            this.DecimalSymbol = formatter.DecimalSymbol;
            this.NoOfDecimalPlaces = formatter.NoOfDecimalPlaces;

            // Currencies is always replaced by a fresh collection, so items from an earlier
            // conversion do not pile up.
            this.Currencies = new Agility.Sdk.Model.Server.StringCollection();

            foreach (var item in formatter.Currencies)
            {
                this.Currencies.Add(item);
            }


            this.ThousandsSeparator = (short)formatter.ThousandsSeparator;
        }
    }
}
