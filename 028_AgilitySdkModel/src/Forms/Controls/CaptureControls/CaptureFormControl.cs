namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Forms.Events;
    using ServerEnum = DalsaTix.Core.Model.Enumerations;
    using ServerModel = DalsaTix.Core.Model.Forms.Controls;
    using ServerCaptureModel = DalsaTix.Core.Model.Forms.Controls.CaptureControls;

    /// <summary>
    /// CaptureFormControl
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CaptureFormControl")]
    public class CaptureFormControl : FormControl
    {
        /// <summary>
        /// IsComplete
        /// </summary>
        private bool completeActivity;

        /// <summary>
        /// IsTakeNext
        /// </summary>
        private bool takeNextActivity;

        /// <summary>
        /// Supported AutoCompleteBehaviourTypes.
        /// </summary>
        private short autoCompleteBehaviour;

        /// <summary>
        /// Document variant mapping.
        /// </summary>
        private MappedItem documentVariant;

        /// <summary>
        /// Activity Variant mapping.
        /// </summary>
        private MappedItem activityVariant;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureFormControl"/> class.
        /// </summary>
        public CaptureFormControl()
        {
            // The parameterless constructor runs this, so ToolBarSettings is non-null on every
            // instance created through code; ConvertFromCoreModel dereferences it without a null
            // check.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureFormControl" /> class.
        /// </summary>
        /// <param name="formIdentity">identity object.</param>
        /// <param name="controlType">control type</param>
        public CaptureFormControl(FormIdentity formIdentity, short controlType)
            : this()
        {
            // Set after the chained constructor so these values override anything Initialize would
            // leave in place.
            this.FormIdentity = formIdentity;
            this.ControlType = controlType;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the complete button.
        /// </summary>
        /// <value>
        /// <c>true</c> if show complete activity; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Name = "ShowCompleteActivity", Order = 1)]
        public bool ShowCompleteActivity
        {
            get
            {
                return this.completeActivity;
            }

            set
            {
                // The field is written before the check so the other setter, when called below,
                // sees the new value and does not bounce back.
                this.completeActivity = value;

                // If we have one option false;  auto set the other to true. 
                if (!this.completeActivity && !this.TakeNextActivity)
                {
                    // Recursion stops here because completeActivity is already false and
                    // TakeNextActivity becomes true, so its setter's check fails.
                    this.TakeNextActivity = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the TakeNext button.
        /// </summary>
        /// <value><c>true</c> if take next; otherwise, <c>false</c>.</value>
        [DataMember(IsRequired = false, Name = "TakeNextActivity", Order = 2)]
        public bool TakeNextActivity
        {
            get
            {
                return this.takeNextActivity;
            }

            set
            {
                this.takeNextActivity = value;

                // If we have one option false;  auto set the other to true. 
                if (!this.takeNextActivity && !this.ShowCompleteActivity)
                {
                    // ShowCompleteActivity's setter then sees takeNextActivity as false but
                    // completeActivity as true, so it does not call back into this setter.
                    this.ShowCompleteActivity = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the auto complete behaviour.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1704:IdentifiersShouldBeSpelledCorrectly", 
            MessageId = "Behaviour", 
            Justification = "Behaviour spelling is correct")]
        [DataMember(IsRequired = false, Name = "AutoCompleteBehaviour", Order = 3)]
        public short AutoCompleteBehaviour
        {
            get
            {
                return this.autoCompleteBehaviour;
            }

            set
            {
                this.autoCompleteBehaviour = value;
            }
        }

        /// <summary>
        /// Gets or sets document variant.
        /// </summary>
        [DataMember(IsRequired = false, Name = "DocumentVariant", Order = 4)]
        public MappedItem DocumentVariant
        {
            get
            {
                return this.documentVariant;
            }

            set
            {
                this.documentVariant = value;
            }
        }

        /// <summary>
        /// Gets or sets the activity Variant mapping.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ActivityVariant", Order = 5)]
        public MappedItem ActivityVariant
        {
            get
            {
                return this.activityVariant;
            }

            set
            {
                this.activityVariant = value;
            }
        }

        /// <summary>
        /// Gets or sets tool bar settings.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ToolBarSettings", Order = 6)]
        public ToolBarSettings ToolBarSettings { get; set; }

        /// <summary>
        /// Gets or sets the capture control layout.
        /// </summary>
        [DataMember(IsRequired = false, Name = "CaptureControlLayout", Order = 7)]
        public CaptureControlLayoutIdentity CaptureControlLayout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the client can save the updated layout.
        /// </summary>
        [DataMember(IsRequired = false, Name = "LockedLayout", Order = 8)]
        public bool LockedLayout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hot keys can be disabled.
        /// </summary>
        [DataMember(IsRequired = false, Name = "DisableHotKeys", Order = 9)]
        public bool DisableHotKeys { get; set; }

        /// <summary>
        /// Gets or sets the view zoom preference.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ViewerZoomPreference", Order = 10)]
        public short ViewerZoomPreference { get; set; }

        /// <summary>
        /// To the core model.
        /// </summary>
        /// <returns>converted object. - instance of FormControl.</returns>
        public override ServerModel.FormControl ConvertToCoreModel()
        {
            // Builds a fresh server object from FormIdentity and ControlType; FormIdentity must be
            // non-null or this throws.
            ServerCaptureModel.CaptureFormControl coreModelObject = new ServerCaptureModel.CaptureFormControl(
                this.FormIdentity.ConvertToCoreModel(),
                (ServerEnum.FormControlType)this.ControlType);
            coreModelObject = (ServerCaptureModel.CaptureFormControl)base.ConvertToCoreModel(coreModelObject);

            // Plain assignments on the server object, so the order of the two flags here does not
            // trigger the client-side pairing rule.
            coreModelObject.TakeNextActivity = this.TakeNextActivity;
            coreModelObject.ShowCompleteActivity = this.ShowCompleteActivity;

            // The short is cast straight to the server enum; a value outside the enum's defined
            // members still casts without error.
            coreModelObject.AutoCompleteBehaviour = (ServerEnum.AutoCompleteBehaviourType)this.AutoCompleteBehaviour;

            // Null variants are left unset on the server object rather than mapped to an empty
            // item.
            if (this.DocumentVariant != null)
            {
                coreModelObject.DocumentVariant = this.DocumentVariant.ConvertToCoreModel();
            }

            if (this.ActivityVariant != null)
            {
                coreModelObject.ActivityVariant = this.ActivityVariant.ConvertToCoreModel();
            }

            // A null ToolBarSettings (deserialized without one) leaves the server default.
            if (this.ToolBarSettings != null)
            {
                coreModelObject.ToolBarSettings = this.ToolBarSettings.ConvertToCoreModel();
            }

            if (this.CaptureControlLayout != null)
            {
                coreModelObject.CaptureControlLayout = this.CaptureControlLayout.ConvertToCoreModel();
            }

            coreModelObject.LockedLayout = this.LockedLayout;
            coreModelObject.DisableHotKeys = this.DisableHotKeys;
            coreModelObject.ViewerZoomPreference = (ServerEnum.CaptureViewerZoomPreference)this.ViewerZoomPreference;

            return coreModelObject;
        }

        /// <summary>
        /// To the core model.
        /// </summary>
        /// <param name="coreModelObject">converted object.</param>
        /// <returns>converted object. - instance of FormControl.</returns>
        public ServerModel.FormControl ConvertToCoreModel(ServerCaptureModel.CaptureFormControl coreModelObject)
        {
            // This overload copies base FormControl properties into a caller-supplied server
            // object before adding the capture fields.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast assumes the base conversion returns the same instance it was given.
            coreModelObject = (ServerCaptureModel.CaptureFormControl)base.ConvertToCoreModel(coreModelObject);

            coreModelObject.AutoCompleteBehaviour = (ServerEnum.AutoCompleteBehaviourType)this.AutoCompleteBehaviour;

            coreModelObject.ShowCompleteActivity = this.ShowCompleteActivity;
            coreModelObject.TakeNextActivity = this.TakeNextActivity;

            if (this.DocumentVariant != null)
            {
                coreModelObject.DocumentVariant = this.DocumentVariant.ConvertToCoreModel();
            }

            if (this.ActivityVariant != null)
            {
                coreModelObject.ActivityVariant = this.ActivityVariant.ConvertToCoreModel();
            }

            if (this.ToolBarSettings != null)
            {
                coreModelObject.ToolBarSettings = this.ToolBarSettings.ConvertToCoreModel();
            }

            if (this.CaptureControlLayout != null)
            {
                coreModelObject.CaptureControlLayout = this.CaptureControlLayout.ConvertToCoreModel();
            }

            coreModelObject.LockedLayout = this.LockedLayout;
            coreModelObject.DisableHotKeys = this.DisableHotKeys;
            coreModelObject.ViewerZoomPreference = (ServerEnum.CaptureViewerZoomPreference)this.ViewerZoomPreference;

            return coreModelObject;
        }

        /// <summary>
        /// From the core model.
        /// </summary>
        /// <param name="coreModelObject">converted object.</param>
        public override void ConvertFromCoreModel(ServerModel.FormControl coreModelObject)
        {
            // Rejects a null argument before the cast below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A server object of another type gives null here, and the first read of
            // captureControl after the base call then throws.
            ServerCaptureModel.CaptureFormControl captureControl = coreModelObject as ServerCaptureModel.CaptureFormControl;
            base.ConvertFromCoreModel(coreModelObject);

            // TakeNextActivity is set first; if both incoming flags are false, the pairing rule in
            // the setters leaves both true.
            this.TakeNextActivity = captureControl.TakeNextActivity;
            this.ShowCompleteActivity = captureControl.ShowCompleteActivity;

            this.AutoCompleteBehaviour = (short)captureControl.AutoCompleteBehaviour;

            // When the server variant is null the existing client value is kept, not cleared.
            if (captureControl.DocumentVariant != null)
            {
                this.DocumentVariant = new MappedItem();
                this.DocumentVariant.ConvertFromCoreModel(captureControl.DocumentVariant);
            }

            if (captureControl.ActivityVariant != null)
            {
                this.ActivityVariant = new MappedItem();
                this.ActivityVariant.ConvertFromCoreModel(captureControl.ActivityVariant);
            }

            // Converts into the existing ToolBarSettings instance instead of replacing it, so it
            // must already be non-null.
            this.ToolBarSettings.ConvertFromCoreModel(captureControl.ToolBarSettings);

            if (captureControl.CaptureControlLayout != null)
            {
                this.CaptureControlLayout = new CaptureControlLayoutIdentity();
                this.CaptureControlLayout.ConvertFromCoreModel(captureControl.CaptureControlLayout);
            }

            this.LockedLayout = captureControl.LockedLayout;
            this.DisableHotKeys = captureControl.DisableHotKeys;
            this.ViewerZoomPreference = (short)captureControl.ViewerZoomPreference;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Gives every instance a ToolBarSettings so the conversions can use it directly.
            this.ToolBarSettings = new ToolBarSettings();
            this.DisableHotKeys = false;
        }
    }
}
