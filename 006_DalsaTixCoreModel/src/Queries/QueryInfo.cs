using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
namespace DalsaTix.Core.Model.Queries
{
	/// <summary>
	/// Pairs a query's identity with its type. Initialize runs on both construction and
	/// deserialization, so Identity is filled even when the payload omits it.
	/// </summary>
	[DataContract]
	[SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
	public class QueryInfo
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public QueryInfo()
		{
			Initialize();
		}

		#region Properties

		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		/// <value>
		/// The identity.
		/// </value>
		[DataMember]		
		public QueryIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the type of the query.
		/// </summary>
		/// <value>
		/// The type of the query.
		/// </value>
		[DataMember]		
		public QueryType QueryType { get; set; }
		#endregion

		#region Helpers
		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Initialize()
		{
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
			this.Initialize();
		}
		#endregion
		#endregion
	}
}
