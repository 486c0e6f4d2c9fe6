using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Force the device type for a form.
    /// </summary>
    [DataContract()]
    public class SetDeviceAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public SetDeviceAction()
        {
            // Initialize is empty, so DeviceType stays null and the enum and period members keep
            // their defaults.
            this.Initialize();
        }
        #endregion

        #region DeviceType Property
        /// <summary>
        /// The device type.
        /// </summary>
        [DataMember()]
        public MappedItem DeviceType { get; set; }
        #endregion

        #region PersistenceType Property
        /// <summary>
        /// The persistence type.
        /// </summary>
        [DataMember()]
        public PersistenceType PersistenceType { get; set; }
        #endregion

        #region PersistencePeriod Property
        /// <summary>
        /// The period of time that it is persisted.
        /// </summary>
        [DataMember()]
        public TimePeriod PersistencePeriod { get; set; }
        #endregion

        #region Method to Initialize object

        /// <summary>
        /// Default initialization on constructor
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region OnDeserializing  
        /// <summary>
        /// OnDeserializing (for versioning)
        /// </summary>
        /// <param name="context"> The context. </param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Mirrors the constructor, which deserialization does not run.
            Initialize();
        }
        #endregion
    }
}
