namespace DalsaTix.Core.Model.Forms.Events
{
	using System.Runtime.Serialization;

	/// <summary>
	/// SamePageAction class, this events means that we are re submitting to the same page and loading it with
	/// the current session variables.
	/// </summary>
	[DataContract]
	public class SamePageAction : FormAction
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the SamePageAction class.
		/// </summary>
		public SamePageAction()
		{
			// Initialize is empty, but runs from both the constructor and OnDeserializing so later
			// defaults apply on either path.
			this.Initialize();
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
			// DataContractSerializer skips constructors, so this hook is the only place defaults
			// can be set for deserialized instances.
			this.Initialize();
		}
		#endregion
	}
}
