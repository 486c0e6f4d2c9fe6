namespace DalsaTix.Core.Model.Forms.Controls
{
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Common properties to all controls.
	/// </summary>
	public class CommonProperties
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the CommonProperties class.
		/// </summary>
		public CommonProperties()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CommonProperties class.
		/// </summary>
		/// <param name="formControl">Form control.</param>
		public CommonProperties(FormControl formControl)
		{
			// Only text box, drop-down list and check box controls are copied; any other control
			// leaves every property at its default.
			this.UpdateProperties(formControl);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether the control is ReadOnly.
		/// </summary>
		public bool ReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the Font of the Control.
		/// </summary>
		public FontInfo Font { get; set; }

		/// <summary>
		/// Gets or sets the Font of the label.
		/// </summary>
		public FontInfo LabelFont { get; set; }

		/// <summary>
		/// Gets or sets the width of the label.
		/// </summary>
		public double LabelWidth { get; set; }

		/// <summary>
		/// Gets or sets the Style source of the label.
		/// </summary>
		public StyleSource LabelStyleSource { get; set; }

		/// <summary>
		/// Gets or sets the label position.
		/// </summary>
		public LabelPosition LabelPosition { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the control shows label.
		/// </summary>
		public bool ShowLabel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating Mini viewer show set.
		/// </summary>
		public bool ShowMiniViewer { get; set; }

		/// <summary>
		/// Gets or sets a value indicating Mini viewer height.
		/// </summary>
		public int MiniViewerHeight { get; set; }

		/// <summary>
		/// Gets or sets a value indicating Mini viewer width.
		/// </summary>
		public int MiniViewerWidth { get; set; }

		/// <summary>
		/// Gets or sets a value indicating Mini viewer position.
		/// </summary>
		public MiniViewerPosition MiniViewerPosition { get; set; }

		#endregion

		#region Private methods

		/// <summary>
		/// Update the properties.
		/// </summary>
		/// <param name="formControl">Form control object.</param>
		private void UpdateProperties(FormControl formControl)
		{
			// The order of type checks matters only if a class derives from more than one of
			// these; the first match wins.
			if (formControl is TextBoxControl)
			{
				TextBoxControl textBoxControl = formControl as TextBoxControl;

				this.ReadOnly = textBoxControl.ReadOnly;
				this.Font = textBoxControl.Font;
				// Label is dereferenced without a check, so a control with a null Label throws.
				this.LabelFont = textBoxControl.Label.Font;
				this.LabelWidth = textBoxControl.Label.Width;
				this.LabelStyleSource = textBoxControl.Label.StyleSource;
				this.LabelPosition = textBoxControl.LabelPosition;
				this.ShowLabel = textBoxControl.ShowLabel;

				// Mini viewer settings exist only on capture variants; for plain controls they
				// stay false and zero.
				if (formControl is DalsaTix.Core.Model.Forms.Controls.CaptureControls.TextFieldCaptureControl)
				{
					DalsaTix.Core.Model.Forms.Controls.CaptureControls.TextFieldCaptureControl captureControl = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.TextFieldCaptureControl)textBoxControl;
					this.ShowMiniViewer = captureControl.ShowMiniViewer;
					this.MiniViewerHeight = captureControl.MiniViewerHeight;
					this.MiniViewerWidth = captureControl.MiniViewerWidth;
					this.MiniViewerPosition = captureControl.MiniViewerPosition;
				}
			}
			else if (formControl is DropDownListControl)
			{
				// Same copy as for text boxes; ReadOnly, fonts, label settings and position move
				// across unchanged.
				DropDownListControl dropDownListControl = formControl as DropDownListControl;

				this.ReadOnly = dropDownListControl.ReadOnly;
				this.Font = dropDownListControl.Font;
				this.LabelFont = dropDownListControl.Label.Font;
				this.LabelWidth = dropDownListControl.Label.Width;
				this.LabelStyleSource = dropDownListControl.Label.StyleSource;
				this.LabelPosition = dropDownListControl.LabelPosition;
				this.ShowLabel = dropDownListControl.ShowLabel;

				// The combo box capture variant adds the mini viewer settings on top of the
				// drop-down values.
				if (formControl is DalsaTix.Core.Model.Forms.Controls.CaptureControls.ComboBoxCaptureControl)
				{
					DalsaTix.Core.Model.Forms.Controls.CaptureControls.ComboBoxCaptureControl captureControl = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.ComboBoxCaptureControl)dropDownListControl;
					this.ShowMiniViewer = captureControl.ShowMiniViewer;
					this.MiniViewerHeight = captureControl.MiniViewerHeight;
					this.MiniViewerWidth = captureControl.MiniViewerWidth;
					this.MiniViewerPosition = captureControl.MiniViewerPosition;
				}
			}
			else if (formControl is CheckBoxControl)
			{
				CheckBoxControl checkBoxControl = formControl as CheckBoxControl;

				this.ReadOnly = checkBoxControl.ReadOnly;
				this.Font = checkBoxControl.Font;
				this.LabelFont = checkBoxControl.Label.Font;
				this.LabelWidth = checkBoxControl.Label.Width;
				this.LabelStyleSource = checkBoxControl.Label.StyleSource;
				this.LabelPosition = checkBoxControl.LabelPosition;
				this.ShowLabel = checkBoxControl.ShowLabel;

				// Check box capture controls carry the mini viewer settings; plain check boxes
				// leave them unset.
				if (formControl is DalsaTix.Core.Model.Forms.Controls.CaptureControls.CheckBoxCaptureControl)
				{
					DalsaTix.Core.Model.Forms.Controls.CaptureControls.CheckBoxCaptureControl captureControl = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.CheckBoxCaptureControl)checkBoxControl;
					this.ShowMiniViewer = captureControl.ShowMiniViewer;
					this.MiniViewerHeight = captureControl.MiniViewerHeight;
					this.MiniViewerWidth = captureControl.MiniViewerWidth;
					this.MiniViewerPosition = captureControl.MiniViewerPosition;
				}
			}
		}

		#endregion
	}
}
