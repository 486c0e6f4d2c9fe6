using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RecentItems
{
	/// <summary>
	/// Defines filter data for a recent item.
	/// </summary>
	[DataContract]
	public class RecentItemFilter
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public RecentItemFilter()
		{
			// Construction and deserialization share these defaults.
			Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the search text used to find RecentItems that contain this text in their name
		/// </summary>
		/// <value>
		/// The search text.
		/// </value>
		[DataMember]
		public string SearchText { get; set; }

		/// <summary>
		/// Gets or sets the type of the recent item tracked
		/// </summary>
		/// <value>
		/// The type of the recent item.
		/// </value>
		[DataMember]
		public RecentItemType RecentItemType { get; set; }

		/// <summary>
		/// Gets or sets the maximum number to retrieve.
		/// </summary>
		/// <value>
		/// The maximum number to retrieve.
		/// </value>
		[DataMember]
		public short MaxNumberToRetrieve { get; set; }
		#endregion

		#region Helpers
		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Initialize()
		{
			// These defaults apply to any member the sender omits: empty search text, every item
			// type, and a limit of 0. What a limit of 0 means is left to the code that reads the
			// filter.
			this.SearchText = string.Empty;
			this.RecentItemType = RecentItemType.All;
			this.MaxNumberToRetrieve = 0;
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
			// Runs before members are read, so these defaults survive only where the payload is
			// silent.
			this.Initialize();
		}		
		#endregion
	}
}
