namespace DalsaTix.Core.Model.Capture.Verification
{
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Contains the settings relating to a batch class field's verification behaviour.
	/// </summary>
	[DataContract]
	public class VerificationSettings
	{
		#region Constructors
		public VerificationSettings()
		{
			this.Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Indicates if batch class field should be displayed on the verification form.
		/// </summary>
		[DataMember]
		public bool IsVerificationDisplayField { get; set; }

		/// <summary>
		/// Indicates if defined collection of choice values should be displayed to the user when verifying, or if a specific item should be shown.
		/// </summary>
		[DataMember]
		public CaptureFieldVerificationMode VerificationMode { get; set; }

		[DataMember]
		public bool CanChangeFieldValue { get; set; }

		[DataMember]
		public bool ShowFieldValueIfNoMatch { get; set; }

		#endregion

		#region Methods
		/// <summary>
		/// VerificationMode is not set here, so it starts at the enum's default value.
		/// </summary>
		private void Initialize()
		{
			this.IsVerificationDisplayField = false;
			// Field values are editable unless turned off; the other two flags start off.
			this.CanChangeFieldValue = true;
			this.ShowFieldValueIfNoMatch = false;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion
	}
}
