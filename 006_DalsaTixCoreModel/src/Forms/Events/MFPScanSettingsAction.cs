namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    ///  Represents a MFP scan settings action. This form action shows MFP scan settings form and apply scan properties in MFP scan .net connector object. If MFP scan settings form already shown then this action cannot be executed.
    /// </summary>
    [DataContract]
    public class MFPScanSettingsAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanSettingsAction"/> class.
        /// </summary>
        public MFPScanSettingsAction()
            : base()
        {
            // The initializer fixes the action type to MFPScanSettings.
            this.Initialize();
        }

        /// <summary>
        /// Initialize the scan settings action dto. This function initializes the properties of scan settings action.
        /// </summary>
        private void Initialize()
        {
            // This replaces any identity from the base constructor with a new one whose type is
            // always MFPScanSettings.
            this.Identity = new FormActionIdentity();
            this.Identity.ActionType = FormActionType.MFPScanSettings;
        }

        /// <summary>
        /// On deseralization execute MFPScanSettingsAction initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read. An identity in the payload overrides this one,
            // and an absent identity keeps the default type.
            this.Initialize();
        }
    }
}
