namespace DalsaTix.Common.Utilities.Upgrade
{
    /// <summary>
    /// A length, read in the unit a caller needs; the upgrade uses it to turn metric paper sizes into inches.
    /// </summary>
    public class UnitConversionHelper
    {
        private const double MillimetersPerInch = 25.4;

        private UnitConversionHelper(double millimeters)
        {
            this.Millimeter = millimeters;
        }

        /// <summary>Gets the length in millimetres.</summary>
        public double Millimeter { get; private set; }

        /// <summary>Gets the length in inches.</summary>
        public double Inch
        {
            get { return this.Millimeter / MillimetersPerInch; }
        }

        /// <summary>
        /// Creates a length from millimetres.
        /// </summary>
        public static UnitConversionHelper FromMillimeters(double millimeters)
        {
            return new UnitConversionHelper(millimeters);
        }
    }
}
