using System.Runtime.Serialization;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a <see cref="ReportingData"/>.
	/// </summary>
	[DataContract]
	public class ReportingData
	{
		/// <summary>
		/// Gets or sets a value indicating whether to identify system change.
		/// </summary>
		/// <value>Is system change.</value>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool IsSystemChange { get; set; } = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportingData" /> class.
		/// </summary>
		public ReportingData()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the station.
		/// </summary>
		/// <value>The station.</value>
		[DataMember]
		public string Station { get; set; }

		/// <summary>
		/// Gets or sets to mark the document as completed after it is modified or not.
		/// </summary>
		/// <value>Mark completed in reporting database.</value>
		[DataMember]
		public bool MarkCompleted { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to disable reporting of actions.
		/// </summary>
		/// <value>Is reporting of actions disabled.</value>
		[DataMember]
		public bool IsReportingDisabled { get; set; }

		/// <summary>
		/// Initializes the specified required instance for this type.
		/// </summary>
		private void Initialize() { }

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "context is passed by .net")]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContract deserialization does not run constructors or property initializers, so
			// this callback is the only setup a deserialized instance gets. IsSystemChange is not
			// emitted when false, so a received object has it false unless true was sent, not the
			// true the initializer gives new objects.
			Initialize();
		}
	}
}
