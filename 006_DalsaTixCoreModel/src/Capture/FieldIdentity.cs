namespace DalsaTix.Core.Model.Capture
{
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represent a capture field identity.
	/// </summary>
	[DataContract]
	[DebuggerDisplay("Id = {Id}")]
	public class FieldIdentity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldIdentity"/> class.
		/// </summary>
		public FieldIdentity()
		{
			// Both Id and Name start empty.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldIdentity"/> class.
		/// </summary>
		/// <param name="id">Field id.</param>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
		public FieldIdentity(string id)
		{
			// Does not call Initialize, so Name stays null until it is set. ToString then prints
			// "Name:" followed by nothing.
			this.Id = id;
		}

		/// <summary>
		/// Gets or sets capture field identifier.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets capture field name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
		}

		/// <summary>
		/// Initializes instance variables.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
			this.Name = string.Empty;
		}

		/// <summary>
		/// On deserializing method.
		/// </summary>
		/// <param name="context">Streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Gives a payload without Name an empty Name instead of null.
			this.Initialize();
		}
	}
}
