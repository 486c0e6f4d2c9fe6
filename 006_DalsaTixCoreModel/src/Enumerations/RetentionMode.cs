namespace DalsaTix.Core.Model.Enumerations
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents the various retention modes on the server
	/// </summary>
	public enum RetentionMode
	{
        /// <summary>
        /// Represents no server side retention for Activity instances as introduced in Transact v4.0+
        /// </summary>
        [EnumMember]
        None = 0,

		/// <summary>
		/// The retention time-stamp is automatically refreshed every time the process is accessed / updated.
		/// </summary>
		[EnumMember]
		BasedOnAccessTime = 1, 

		/// <summary>
		/// The retention time-stamp refreshed only when the process is finalized (i.e. by calling ProcessFinished()).
		/// </summary>
		[EnumMember]
		BasedOnFinishTime = 2
	}
}
