using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to hold a form action's identity and its disabled state.
	/// </summary>
	[DataContract]
	public class FormActionSummary
	{
		/// <summary>
		/// Initializes FormActionSummary Class instance.
		/// </summary>
		public FormActionSummary()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes FormActionSummary Class instance.
		/// </summary>
		/// <param name="action">Other FormActionSummary to copy data.</param>
		public FormActionSummary(FormActionSummary action)
		{
			// A null source throws here before anything is copied.
			ArgumentValidator.ValidateForNotNull("action", action);
			Disabled = action.Disabled;
			// Identity gets a new instance, so later edits to this copy's Identity leave the
			// source untouched. A source with a null Identity throws in that constructor.
			Identity = new FormActionIdentity(action.Identity);
		}

		#region Public

		/// <summary>
		/// Set or Get Form Action Identity
		/// </summary>
		[DataMember]
		public FormActionIdentity Identity { get; set; }
		/// <summary>
		/// Set or Get Form Action Enabled or Disabled Property.
		/// </summary>
		[DataMember]
		public bool Disabled { get; set; }

		#endregion

		#region Private

		private void Initialize()
		{

		}

		/// <summary>
		/// Deserialization skips the constructor, so this hook runs the same Initialize.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
