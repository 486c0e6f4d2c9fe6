namespace DalsaTix.FormsServer.Html.Controls
{
	using DalsaTix.Common;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Forms.Controls;
	using DalsaTix.Core.Model.Forms.Events;

	/// <summary>
	/// Encapsulates the serverside deployment of an CustomControl.
	/// </summary>
	public class CustomControlControlDeployer : FormControlDeployer
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomControlControlDeployer"/> class.
		/// </summary>
		/// <param name="cellOrientation">The orientation of the cell displaying the control.</param>
		/// <param name="formControl">The <see cref="CustomControl" /> that this deployer is encapsulating.</param>
		/// <param name="form">The form.</param>
		/// <param name="theme">The theme.</param>
		/// <param name="formTargetDevice">The form target device.</param>
		public CustomControlControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, form, theme, formTargetDevice)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Deploys the form control client and server side.
		/// </summary>
		/// <param name="formTargetDevice">The form target device.</param>
		/// <param name="isDefaultSite">A value indicating whether this should deploy the default home page.</param>
		/// <returns></returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// Custom controls add nothing beyond the base deployment. The returned output is
			// exactly what FormControlDeployer produces.
			FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);
			return formOutput;
		}

		#endregion
	}
}
