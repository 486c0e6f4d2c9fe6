using System.Runtime.Serialization;
using DalsaTix.Common.RetentionPolicy;

namespace DalsaTix.Core.Model.RetentionPolicy
{
	/// <summary>
	/// Defines filter criteria used by the <see cref="RetentionPolicyFailureManager.GetRetentionPolicyFailures"/> 
	/// method to filter retention policy failures.
	/// </summary>
	[DataContract]
	public class RetentionPolicyFailureFilterCriteria
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public RetentionPolicyFailureFilterCriteria()
		{
			// Shares setup with the deserialization hook, so any default added to Initialize
			// applies to new and received criteria alike.
			Initialize();
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use the failure type.
		/// </summary>
		/// <value>
		/// <c>true</c> if [use failure type]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool UseFailureType { get; set; }

		/// <summary>
		/// Gets or sets the failure type.
		/// </summary>
		/// <value>
		/// The failure type.
		/// </value>
		[DataMember]
		public RetentionPolicyFailureEntryType FailureType { get; set; }

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="RetentionPolicyFailureFilterCriteria" /> is reclaimed by garbage collection.
		/// </summary>
		public virtual void Dispose()
		{
		}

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
			// Initialize sets nothing, so members missing from the payload keep their CLR
			// defaults: UseFailureType is false and FailureType is the zero value of its enum.
			this.Initialize();
		}
		#endregion
	}
}
