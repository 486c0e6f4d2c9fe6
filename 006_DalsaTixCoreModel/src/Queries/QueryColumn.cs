using System.Runtime.Serialization;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Queries
{
	/// <summary>
	/// Defines a column in the query.  Used to define which columns should be returned from
	/// a query and the order in which they should be returned.
	/// </summary>
	[DataContract]	
	public class QueryColumn
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public QueryColumn()
		{
			// Gives columns built in code the same DateFormat default as received ones.
			Initialize();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		/// <value>The width of the column in pixels.</value>
		[DataMember]
		public double Width { get; set; }
		/// <summary>
		/// Gets or sets the name of the query column.
		/// </summary>
		/// <value>The name of the query column.  It is good practice to use
		/// the <see cref="DalsaTix.Core.Validator.QueryValidator.GetJobColumnNameList"/> method
		/// to get a list of column names that are valid for the queue type being queried and are valid
		/// for returning in queries.</value>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the date format.
		/// </summary>
		/// <value>
		/// The date format.
		/// </value>
		[DataMember]
		public DateFormat DateFormat { get; set; }

		/// <summary>
		/// Gets or sets the currency code.
		/// </summary>
		/// <value>
		/// The currency code.
		/// </value>
		[DataMember]
		public string CurrencyCode { get; set; }
		#endregion

		#region Helpers
		/// <summary>
		/// Initializes the object
		/// </summary>
		private void Initialize()
		{
			// DateAndTime is the fallback when the sender omits DateFormat; without this line it
			// would be the enum's zero value. Width stays 0, and Name and CurrencyCode stay null
			// until set.
			this.DateFormat = DateFormat.DateAndTime;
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
			// The serializer skips the constructor, so this hook is what applies the DateAndTime
			// default to deserialized columns.
			this.Initialize();
		}
		#endregion
	}
}
