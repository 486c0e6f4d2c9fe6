using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Queries
{
	/// <summary>
	/// Defines a single sort criterion for an array of criteria passed to
	/// the <see cref="QueryManager.GetJobsFromQuery"/> method.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
	public class JobSortOptions
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public JobSortOptions()
		{
			// Shared with the deserialization hook, so JobField is filled on every instance.
			Initialize();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the job field to sort by.
		/// </summary>
		/// <value>The <see cref="JobField"/> to sort by.</value>
		[DataMember]
		public JobField JobField { get; set; }
		/// <summary>
		/// Gets or sets the sort order.
		/// </summary>
		/// <value>The sort order.</value>
		[DataMember]
		public SortOrder SortOrder { get; set; }
		#endregion

		#region Helper Methods
		/// <summary>
		/// Initializes the member fields
		/// </summary>
		private void Initialize()
		{
			// A fresh JobField is the fallback when the payload omits it, and a supplied value
			// replaces it. SortOrder keeps its enum's zero value.
			this.JobField = new JobField();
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
			// Runs before members are read. Without it, a deserialized instance missing JobField
			// would not get the default.
			this.Initialize();
		}
		#endregion
	}
}
