using System.Runtime.Serialization;

namespace DalsaTix.Common.Audit
{
	/// <summary>
	/// Represents audit entry level.
	/// </summary>
	[DataContract]
	public enum AuditEntryLevel {
		/// <summary> All Level </summary>
		[EnumMember] All = 0,
		/// <summary> Info Level </summary>
		[EnumMember] Info = 1,
		/// <summary> Warn Level </summary>
		[EnumMember] Warn = 2,
		/// <summary> Error Level </summary>
		[EnumMember] Error = 3
	}
}
