using DalsaTix.Common.RetentionPolicy;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
	/// <summary>
	/// Defines retention policy failure information
	/// </summary>
	[DataContract]
	public class RetentionPolicyFailure
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public RetentionPolicyFailure()
		{
			// Uses the same setup path as deserialization. New instances have null Description and
			// Reason, and FailureDate equals DateTime.MinValue until assigned.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the failure date.
		/// </summary>
		/// <value>
		/// The failure date.
		/// </value>
		[DataMember]
		public DateTime FailureDate { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the reason.
		/// </summary>
		/// <value>
		/// The reason.
		/// </value>
		[DataMember]
		public string Reason { get; set; }

		/// <summary>
		/// Gets or sets the type of the retention policy failure entry.
		/// </summary>
		/// <value>
		/// The type of the retention policy failure entry.
		/// </value>
		[DataMember]
		public RetentionPolicyFailureEntryType RetentionPolicyFailureEntryType { get; set; }

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="RetentionPolicyFailure" /> is reclaimed by garbage collection.
		/// </summary>
		public virtual void Dispose()
		{
		}

		#region Helpers

		/// <summary>
		/// Initializes this instance.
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
			// The DataContract serializer creates the object without calling the constructor, so
			// without this hook a deserialized instance would never run Initialize. It runs before
			// members are read.
			this.Initialize();
		}
		#endregion
	}
}
