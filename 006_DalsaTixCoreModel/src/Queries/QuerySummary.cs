using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Defines information about a query.
	/// This object has no detailed information about the query because
	/// it is only meant to give users general information about a query
	/// without requiring them to download all of the information about the queue.
    /// </summary>
	[DataContract]
	public class QuerySummary
    {
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public QuerySummary()
		{
			// Construction and deserialization share Initialize, so defaults added there reach
			// both paths.
			Initialize();
		}
		#endregion

		#region Properties

		/// <summary>
        /// Gets or sets information unique to this query.
        /// </summary>
        /// <value>Information unique to the query.</value>
		[DataMember]
		public QueryIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the type of the query.
        /// A 'Private' query is only visible to the user that created it.
        /// A 'Public' query is always shared.
        /// A 'Private/Shared' query is created by the user but visible to other users.
        /// </summary>
        /// <value>The type of the query.</value>
		[DataMember]
		public QueryType QueryType { get; set; }
        /// <summary>
        /// Gets or sets identifying information that describes
        /// the resource that owns this query.
        /// </summary>
        /// <value>The owner.</value>
		[DataMember]
		public ResourceIdentity Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this query is the default
		/// query for the queue in which it is contained.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is default query; otherwise, <c>false</c>.
        /// </value>
		[DataMember]
		public bool IsDefault { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="QuerySummary"/> is shared.
		/// </summary>
		/// <value><c>true</c> if shared; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool IsShared{ get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the query total
        /// should be returned as part of the GetJobsFromQuery method.        
        /// </summary>
        /// <value>True if the query total should be computed and returned.</value>
        /// <remarks>If dealing with a lot of jobs,
        /// the query total could impact the performance of 
        /// the GetJobsFromQuery method.  So this gives the consumer the ability to
        /// control whether the query total should be computed.
        /// 
        /// Note: The total can be computed on a per call basis via the GetJobsFromQuery method
        /// or separately via the GetJobsFromQueryTotal method.</remarks>
        [DataMember]
        public bool ReturnQueryTotal { get; set; }
		#endregion

		#region Helpers
		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Initialize()
		{
			// Only Identity gets a default object. Owner stays null, and IsDefault, IsShared and
			// ReturnQueryTotal stay false unless set. A false ReturnQueryTotal leaves the query
			// total out, which the property notes is the cheaper choice for large job sets.
			this.Identity = new QueryIdentity();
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
			// The DataContract serializer creates the object without calling the constructor and
			// runs this before reading members. A payload without Identity therefore still yields
			// one, while any value that is sent replaces it.
			this.Initialize();
		}
		#endregion
	}
}
