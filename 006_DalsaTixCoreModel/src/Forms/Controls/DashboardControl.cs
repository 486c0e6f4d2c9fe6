using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Dashboard holder form control
    /// </summary>
    [DataContract()]
    public class DashboardControl : FormControl
    {
        #region constructors
        /// <summary>
        /// Creates a new DashboardControl with no associated form identity
        /// </summary>
        public DashboardControl()
        {
            // Keeps defaults consistent with the deserialization hook.
            Initialize();
        }

        /// <summary>
        /// Creates a new DashboardControl with the given form identity
        /// </summary>
        /// <param name="formIdentity">the identity used to identify this object</param>
        public DashboardControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Dashboard)
        {
        }
        #endregion

        #region public properties

        /// <summary>
        /// Dashboard unique identity
        /// </summary>
        [DataMember()]
        public DashboardRefEntity DashboardIdentity { get; set; }

        /// <summary>
        /// Dashboard name
        /// </summary>
        [DataMember()]
        public string DashboardName { get; set; }

        /// <summary>
        /// Indicates whether the dashboard is visible
        /// </summary>
        [DataMember()]
        public bool Visible { get; set; }

        /// <summary>
        /// Copied as stored. No range is enforced here.
        /// </summary>
        [DataMember()]
        public int RefreshInterval { get; set; }

        [DataMember()]
        public string BackColor { get; set; }

        /// <summary>
        /// Spelled "Colour", unlike BackColor. The member name forms part of the data contract, so
        /// renaming it changes the serialized shape.
        /// </summary>
        [DataMember()]
        public string ForeColour { get; set; }

        /// <summary>
        /// A plain string, unlike the MappedItem session identifiers on other controls.
        /// </summary>
        [DataMember()]
        public string SessionId { get; set; }

        [DataMember()]
        public bool DisplayTitle { get; set; }

        #endregion

        #region methods
        #region deserialization
        private void Initialize()
        {
        }

        /// <summary>
        /// Constructors are skipped during data contract deserialization. This hook runs before
        /// member values are read in, so Initialize must only set defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
