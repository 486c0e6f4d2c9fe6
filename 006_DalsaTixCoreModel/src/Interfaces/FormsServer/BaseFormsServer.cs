using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Interfaces.FormsServer
{
	/// <summary>
	/// Forms Server base class.
	/// </summary>
	public class BaseFormsServer : IFormsServer
	{
		/// <summary>
		/// Gets Form as FormOutput type using given runtime form identity.
		/// </summary>
		/// <param name="runtimeFormIdentity">runtime form identity</param>
		/// <param name="formTargetDevice">Form Target device</param>
		/// <param name="existForm">Existing Form, if designers client is requesting same form after status as modified. Not required to deserialized again</param>
		/// <param name="deployOptions">Additional options contains preview form and preview form fields</param>
		/// <returns>
		/// Returns Form as FormOutput type.
		/// </returns>
		public virtual FormOutput GetForm(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, Form existForm, DeployOptions deployOptions)
		{
			// Returns an empty output, not null, so callers get an object even when no derived
			// server overrides this.
			return new FormOutput();
		}
	}
}
