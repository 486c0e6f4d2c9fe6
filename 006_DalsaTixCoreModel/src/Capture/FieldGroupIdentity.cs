namespace DalsaTix.Core.Model.Capture
{
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents field group identity
	/// </summary>
	[DataContract]
	[DebuggerDisplay("Id = {Id}")]
	public class FieldGroupIdentity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldGroupIdentity"/> class.
		/// </summary>
		public FieldGroupIdentity()
		{
			// Id starts empty, not null, so ToString prints "Id:" for a new group.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets field group Id
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}", this.Id);
		}

		/// <summary>
		/// Initializes the object instance variables.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
		}

		/// <summary>
		/// Called on object de-serialization.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor, so this is where an Id missing from the
			// payload gets its empty default.
			this.Initialize();
		}
	}
}
