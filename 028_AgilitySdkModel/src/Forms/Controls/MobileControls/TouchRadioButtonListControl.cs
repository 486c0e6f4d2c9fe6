namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Viewer Server side Mobile Radio button list control model to send and get control detail
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "TouchRadioButtonListControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchRadioButtonListControl : RadioButtonListControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Public Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TouchRadioButtonListControl()
        {
            this.ControlType = FormControlType.TouchRadioButtonList;
            this.Items = new RadioButtonControlCollection();
            this.Label = new TouchLabelControl();
            this.Font = new FontInfo();
            // Font changes are pushed to the radio items through this handler. A later replacement
            // of Font is not subscribed.
            this.Font.PropertyChanged += FontPropertyChanged;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="formIdentity">Inherited form identity object</param>
        public TouchRadioButtonListControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            this.ControlType = FormControlType.TouchRadioButtonList;
            this.Items = new RadioButtonControlCollection();
            // This constructor passes the form identity to the label, while the parameterless
            // constructor creates the label without one.
            this.Label = new TouchLabelControl(formIdentity);
            this.Font = new FontInfo();
            this.Font.PropertyChanged += FontPropertyChanged;
        }
        #endregion Public Constructors

        /// <summary>
        /// Converts the present control to the core model
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonListControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonListControl(this.FormIdentity.ConvertToCoreModel());
            // The shared conversion fills the core object in place, so its return value is not
            // needed.
            if (null != coreModelObject)
            {
                ConvertToCoreModel(coreModelObject);
            }
            // Label is converted without a null check, so it must be set before conversion.
            coreModelObject.Label = (DalsaTix.Core.Model.Forms.Controls.LabelControl)this.Label.ConvertToCoreModel();
            // The control type is set last so it overrides the value the base conversion wrote.
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)61;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the incoming core model to the present control
        /// </summary>
        /// <param name="coreModelObject">Incoming core model</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // The type is set after the base conversion, so the touch type always wins over the
            // core model's value.
            this.ControlType = FormControlType.TouchRadioButtonList;
        }

        /// <summary>
        /// Create and add mobile radio button list control to collection
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }

        /// <summary>
        /// Fonts the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void FontPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every item present at the time of the change receives the same FontInfo instance.
            // Items added later keep their own font until the next change.
            foreach (RadioButtonControl radioButton in Items)
            {
                radioButton.Font = this.Font;
            }
        }
    }
}
