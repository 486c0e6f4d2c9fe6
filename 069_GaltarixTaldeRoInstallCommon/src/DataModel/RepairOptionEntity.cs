/*
 * Records which parts a repair should cover as four independent boolean flags, each wrapping one
 * private field declared at the end of the class. All flags start false, and nothing here ties one
 * flag to another, so any combination, including none, is allowed.
 */
namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class RepairOptionEntity
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "KTA", Justification = "This is required")]
        public bool RepairKTA
        {
            get
            {
                return this.repairKTA;
            }

            set
            {
                this.repairKTA = value;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "ok")]
        public bool RepairMultiTenancy
        {
            get
            {
                return this.repairMultiTenancy;
            }

            set
            {
                this.repairMultiTenancy = value;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ADR", Justification = "This is required")]
        public bool RepairADR
        {
            get
            {
                return this.repairADR;
            }

            set
            {
                this.repairADR = value;
            }
        }

        public bool RepairDB
        {
            get
            {
                return this.repairDB;
            }

            set
            {
                this.repairDB = value;
            }
        }

        #region Private Variables
        /// <summary>
        /// Each field is read and written only by its matching property, so changing one flag never
        /// alters the others.
        /// </summary>
        private bool repairKTA;
        private bool repairMultiTenancy;
        private bool repairADR;
        private bool repairDB;
        #endregion
    }
}
