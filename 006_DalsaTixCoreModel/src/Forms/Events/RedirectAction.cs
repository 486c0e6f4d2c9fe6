namespace DalsaTix.Core.Model.Forms.Events
{
	using System;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Constants;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms.Controls;
	using DalsaTix.Core.Model.Variables;

	/// <summary>
	/// RedirectAction class.
	/// </summary>
	[DataContract]
	public class RedirectAction : FormAction
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the RedirectAction class.
		/// </summary>
		public RedirectAction()
		{
			this.Initialize();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating the Redirect object.
		/// </summary>
		[DataMember]
		public Redirect Redirect { get; set; }

		/// <summary>
		/// Gets or sets ProcessReturnData.
		/// </summary>
		[DataMember]
		public ProcessReturnData ProcessReturnData { get; set; }
		#endregion

		#region Public Methods

		/// <summary>
		/// Find all the session variable in the current action.
		/// </summary>
		/// <param name="formControls">List of form form controls.</param>
		/// <param name="controlNames">String collection of sessions used in the action.</param>
		/// <param name="allSessionVariables">All The session variables.</param>
		/// <param name="sessionVariables">List of session variables in the form.</param>
		public override void GetSessionAndControlNamesUsedInAction(FormControlCollection formControls, ref StringCollection controlNames, SessionVariableCollection allSessionVariables, ref StringCollection sessionVariables)
		{
			// Both output collections are replaced, so anything the caller passed in is discarded
			// rather than appended to.
			controlNames = new StringCollection();
			sessionVariables = new StringCollection();

			// Redirect is dereferenced without a null check, so a deserialized action with no
			// Redirect throws here.
			if (this.Redirect.RedirectFormType == RedirectEventType.Dynamic)
			{
				// For a dynamic redirect the text before the first '&' is treated as the control
				// or variable name; a Page of null throws at this Split.
				var forms = this.Redirect.Page.Split('&');

				var name = forms[0];
				if (formControls != null)
				{
					// The same name is looked up both as a control and as a session variable, so
					// one name can land in both lists.
					var formControl = formControls.Find(item => string.Equals(item.Name, FormConstants.GetNameForControl(name), StringComparison.OrdinalIgnoreCase));

					if (controlNames != null && formControl != null)
					{
						controlNames.Add(formControl.Name);
					}
				}

				// If variable name not matching then searching into session
				if (allSessionVariables != null)
				{
					var sessionVariable = allSessionVariables.Find(item => string.Equals(item.Identity.Name, name, StringComparison.OrdinalIgnoreCase));

					if (sessionVariables != null && sessionVariable != null)
					{
						sessionVariables.Add(sessionVariable.Identity.Name);
					}
				}
			}

			// Parameters are only scanned when the page text contains '='; this guard also covers
			// a null Page for static redirects.
			if (this.Redirect.Page != null && (this.Redirect.Page.IndexOf("=", StringComparison.OrdinalIgnoreCase) > -1))
			{
				// Splitting on both '=' and '&' alternates keys and values, e.g. "page?a=X&b=Y"
				// gives ["page?a", "X", "b", "Y"], so odd indexes are the values.
				var initialParams = this.Redirect.Page.Split('=', '&');

				// Starting at 1 and stepping by two (the loop increment plus the extra count++
				// below) visits only the values, indexes 1, 3, 5.
				for (var count = 1; count < initialParams.Length; count++)
				{
					if (formControls != null)
					{
						var formControl = formControls.Find(item => string.Equals(item.Name, FormConstants.GetNameForControl(initialParams[count]), StringComparison.OrdinalIgnoreCase));

						if (controlNames != null && formControl != null)
						{
							controlNames.Add(formControl.Name);
						}
					}

					// If variable name not matching then searching into session
					if (allSessionVariables != null)
					{
						var sessionVariable = allSessionVariables.Find(item => string.Equals(item.Identity.Name, initialParams[count], StringComparison.OrdinalIgnoreCase));

						if (sessionVariables != null && sessionVariable != null)
						{
							sessionVariables.Add(sessionVariable.Identity.Name);
						}
					}

					// Second step of the two-per-pass stride; removing it would make parameter
					// keys be looked up as names too.
					count++;
				}
			}
		}
		#endregion

		#region Private methods

		private void Initialize()
		{
		}

		/// <summary>
		/// Initializes the object when the OnDeserializing method is executed.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
		#endregion
	}
}
