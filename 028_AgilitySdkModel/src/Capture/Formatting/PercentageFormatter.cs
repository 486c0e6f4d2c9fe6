namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.Runtime.Serialization;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// A formatter object which performs percentage formatting.
    /// 
    /// <para>
    /// Agility UI Designer: Resource tree: Formatter -> New Formatter -> Formatter Dropdown -> Percentage Formatter.
    /// </para>
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PercentageFormatter : Formatter, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
        /// <summary>
        /// The decimal symbol
        /// </summary>
        private short decimalSymbol;

        /// <summary>
        /// The decimal place
        /// </summary>
        private short decimalPlace;

        /// <summary>
        /// Initializes a new instance of the <see cref="PercentageFormatter"/> class.
        /// </summary>
        public PercentageFormatter() 
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the decimal symbol.
        /// </summary>
        /// <value>The decimal symbol.</value>
        [DataMember(Name = "DecimalSymbol", Order = 1, IsRequired = false)]
        public short DecimalSymbol
        {
            // Neither setter in this class raises PropertyChanged. Listeners are not told when
            // DecimalSymbol or DecimalPlace changes, including during ConvertFromCoreModel.
            get 
            {
                return this.decimalSymbol;
            }

            set
            {
                this.decimalSymbol = value;
            }
        }

        /// <summary>
        /// Gets or sets the decimal place.
        /// </summary>
        /// <value>The decimal place.</value>
        [DataMember(Name = "DecimalPlace", Order = 2, IsRequired = false)]
        public short DecimalPlace
        {
            get 
            {
               return this.decimalPlace;
            }

            set
            {
                this.decimalPlace = value;
            }
        }

        #endregion

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model object</returns>
        public override DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel()
        {
            var formatter = new DalsaTix.Core.Model.Capture.Formatting.PercentageFormatter();
            // The base overload copies AllowEmptyField and returns the same instance, so the cast
            // back to the core PercentageFormatter holds.
            formatter = (DalsaTix.Core.Model.Capture.Formatting.PercentageFormatter)ConvertToCoreModel(formatter);
            // Both values are copied as plain shorts with no range check, so a DecimalPlace of -1
            // passes through as -1.
            formatter.DecimalSymbol = this.DecimalSymbol;
            formatter.DecimalPlace = this.DecimalPlace;

            return formatter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This cast throws InvalidCastException unless the core formatter is a
            // PercentageFormatter. The base call then copies AllowEmptyField.
            var formatter = (DalsaTix.Core.Model.Capture.Formatting.PercentageFormatter)coreModelObject;
            base.ConvertFromCoreModel(formatter);

            this.DecimalSymbol = formatter.DecimalSymbol;
            this.DecimalPlace = formatter.DecimalPlace;
        }
    }
}
