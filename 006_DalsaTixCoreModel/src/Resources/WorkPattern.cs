using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class WorkPattern
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WorkPattern"/> class.
		/// </summary>
		public WorkPattern()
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
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Converts <see cref="Name"/> to string.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public override string ToString()
		{
			// Returns null when Name has not been set, because Initialize assigns nothing.
			return Name;
		}

		/// <summary>
		/// Sets nothing, so Id and Name start null.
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
