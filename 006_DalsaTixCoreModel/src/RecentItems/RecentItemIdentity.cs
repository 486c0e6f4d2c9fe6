using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RecentItems
{
	/// <summary>
	/// Defines information unique to a RecentItem.
	/// </summary>
	[DataContract]
	public class RecentItemIdentity
	{		
		/// <summary>
		/// Constructor
		/// </summary>
		public RecentItemIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Invariant culture keeps the text the same on every server locale, e.g. "Id:42,
			// Name:Invoices". A default instance gives "Id:, Name:".
			return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
		}

		/// <summary>
		/// Gets or sets the Id of the RecentItem.
		/// </summary>
		/// <value>
		/// The Id of the RecentItem.
		/// </value>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name of the RecentItem.
		/// </summary>
		/// <value>
		/// The name of the RecentItem.
		/// </value>
		[DataMember]
		public string Name { get; set; }

		#region Helpers
		/// <summary>
		/// Initializes the member fields
		/// </summary>
		private void Initialize()
		{
			// Empty strings rather than null let callers compare or format Id and Name without
			// null checks. This also holds after deserializing a payload that omits them.
			this.Id = String.Empty;
			this.Name = String.Empty;
		}
		#endregion

		#region OnDeserializing handling
		/// <summary>
		/// Called during deserialization.  This method solves an issue where the object default
		/// constructor is not called during deserialization.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{				
			// Runs before members are read, so received identities keep the empty-string defaults
			// for any member that is missing.
			this.Initialize();
		}
		#endregion
	}
}
