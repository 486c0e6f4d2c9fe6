using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
	/// <summary>
	/// This object represents the various options that can be used when getting test cases.
	/// </summary>
	public class TestCaseOptions
	{
		/// <summary>
		/// When set, the script steps associated with this will be retrieved.
		/// </summary>
		[DataMember]
		public bool GetScriptSteps
		{
			// All four flags default to false, so nothing optional is fetched unless a caller sets
			// it.
			get;
			set;
		}

		/// <summary>
		/// When set, the activity configurations associated with this will be retrieved.
		/// </summary>
		[DataMember]
		public bool GetActivityConfiguration
		{
			// Limits the retrieved data to activity configurations only when set.
			get;
			set;
		}

		/// <summary>
		/// When set, the initialization data associated will be retrieved.
		/// </summary>
		[DataMember]
		public bool GetInitializationData
		{
			// Only governs whether initialization data is included in the result.
			get;
			set;
		}

		/// <summary>
		/// When set, this indicates that the latest names of the test cases should be retrieved.
		/// </summary>
		[DataMember]
		public bool GetLatestNames
		{
			get;
			set;
		}
	}
}
