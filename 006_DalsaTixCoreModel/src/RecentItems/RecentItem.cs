using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RecentItems
{
	/// <summary>
	/// Defines information about a RecentItem.
	/// </summary>
	[DataContract]
	public class RecentItem
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public RecentItem()
		{
			// Uses the same setup as deserialization, so Identity and LastAccessedResource are
			// filled on a fresh object.
			Initialize();
		}

		/// <summary>
		/// Gets or sets information unique to this RecentItem.
		/// </summary>
		/// <value>
		/// Information unique to this RecentItem.
		/// </value>
		[DataMember]
		public RecentItemIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the type of recent item.
		/// </summary>
		/// <value>
		/// The type of recent item.
		/// </value>
		[DataMember]
		public RecentItemType RecentItemType { get; set; }

		/// <summary>
		/// Gets or sets the last accessed date.
		/// </summary>
		/// <value>
		/// The last accessed date.
		/// </value>
		[DataMember]
		public DateTime LastAccessedDate { get; set; }

		/// <summary>
		/// Gets or sets the last accessed resource.
		/// </summary>
		/// <value>
		/// The last accessed resource.
		/// </value>
		[DataMember]
		public ResourceIdentity LastAccessedResource { get; set; }

		#region Helpers
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			// Child objects are created here so Identity.Id and Identity.Name can be read even
			// when the payload omits Identity. A payload that sends these members replaces the
			// instances.
			this.Identity = new RecentItemIdentity();
			this.LastAccessedResource = new ResourceIdentity();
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
			// The serializer bypasses the constructor, so without this a payload lacking Identity
			// or LastAccessedResource would leave them null.
			this.Initialize();
		}
		#endregion
	}
}
