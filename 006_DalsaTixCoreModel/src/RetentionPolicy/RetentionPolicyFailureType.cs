using System.Runtime.Serialization;
using DalsaTix.Common.RetentionPolicy;

namespace DalsaTix.Core.Model.RetentionPolicy
{
	/// <summary>
	/// Describes a retention policy failure type.
	/// </summary>
	[DataContract]
	public class RetentionPolicyFailureType
	{		
		/// <summary>
		/// Constructor
		/// </summary>
		public RetentionPolicyFailureType()
		{
			// Runs the same setup as deserialization, so objects built in code and objects
			// received over the wire start from the same defaults.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the failure type.
		/// </summary>
		/// <value>
		/// The failure type.
		/// </value>
		[DataMember]
		public RetentionPolicyFailureEntryType FailureType { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[DataMember]
		public string Description { get; set; }
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the
		/// <see cref="RetentionPolicyFailureType" /> is reclaimed by garbage collection.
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
			// The DataContract serializer skips constructors, so this hook is the only place setup
			// runs for received objects. It fires before members are read, so payload values
			// overwrite anything set here.
			this.Initialize();
		}
		#endregion
	}
}
