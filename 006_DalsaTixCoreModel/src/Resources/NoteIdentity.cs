using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class NoteIdentity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoteIdentity"/> class.
		/// </summary>
		public NoteIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Sets nothing, so Id starts null until assigned.
		/// </summary>
		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
