using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Reports
{
	/// <summary>
	/// Defines filter data for a report.
	/// </summary>
	[DataContract]
    public class ReportFilter
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ReportFilter()
		{
			// Shares setup with the deserialization hook. Status starts at 0 and the other members
			// at null, so a null CategoryIdentity is the "all categories" case described on that
			// property.
			Initialize();
		}
		#endregion

        #region Properties
		/// <summary>
		/// Gets or sets the status type code used to filter the report
		/// </summary>
		/// <value>The status.</value>
		[DataMember]
		public short Status { get; set; }
		
		/// <summary>
		/// Gets or sets the search text used to find jobs that contain this text in their job name
		/// </summary>
		/// <value>The search text.</value>
		[DataMember]
		public string SearchText { get; set; }

		/// <summary>
		/// Gets or sets the category identity.  Limits report data to only include jobs from 
		/// queues related to the specified category
		/// 
		/// If no value is set, then all categories are considered.
		/// </summary>
		/// <value>The category identity.</value>
		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }

		/// <summary>
		/// Gets or sets the resource identity.  
		/// 
		/// Used to limit report data.
		/// </summary>
		/// <value>The resource identity.</value>
		[DataMember]
		public ResourceIdentity ResourceIdentity { get; set; }
        #endregion

        #region Helpers
		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Initialize()
		{
			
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
			// Runs before members are read, so any member the sender omits keeps the value it has
			// after this call.
			this.Initialize();
		}        
        #endregion
    }
}
