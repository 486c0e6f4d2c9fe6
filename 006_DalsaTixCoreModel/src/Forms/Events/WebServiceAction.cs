namespace DalsaTix.Core.Model.Forms.Events
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Web ServiceAction class.
	/// </summary>
	[DataContract]
	public class WebServiceAction : FormAction
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the WebServiceAction class.
		/// </summary>
		public WebServiceAction()
		{
			this.Initialize();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the Web Service Provider.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name of the method to call.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// If the current event action implies a server request or a server side processing, then this method
		/// can be used to figure out what type of event it is.
		/// </summary>
		/// <returns>True if the current action requests a server request.</returns>
		public override bool IsServerSideEvent()
		{
			// Always true: calling a web service needs server-side processing, so callers treat
			// this action as a server request.
			return true;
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
			// Runs before members are read because DataContractSerializer does not call the
			// constructor.
			this.Initialize();
		}
		#endregion
	}
}
