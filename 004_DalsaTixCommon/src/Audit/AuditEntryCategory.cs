using System.Runtime.Serialization;

namespace DalsaTix.Common.Audit
{
	/// <summary>
	/// Represents audit entry category.
	/// </summary>
	[DataContract]
	public enum AuditEntryCategory {
		/// <summary> All Category </summary>
		[EnumMember] All = 0,
		/// <summary> Activity Category </summary>
		[EnumMember] Activity = 1,
		/// <summary> Capture Category </summary>
		[EnumMember] Capture = 2,
		/// <summary> Form Category </summary>
		[EnumMember] Form = 3,
		/// <summary> Job Category </summary>
		[EnumMember] Job = 4,
		/// <summary> Job Scheduler Category </summary>
		[EnumMember] JobScheduler = 5,
		/// <summary> Process Category </summary>
		[EnumMember] Process = 6,
		/// <summary> Resource Management Category </summary>
		[EnumMember] ResourceManagement = 7,
		/// <summary> Security Category </summary>
		[EnumMember] Security = 8,
		/// <summary> Package Category </summary>
		[EnumMember] Package = 9,
		/// <summary> Retention Policy Category </summary>
		[EnumMember] RetentionPolicy = 10,
		/// <summary> Audit Log Category </summary>
		[EnumMember] AuditLog = 11,
		/// <summary> Query Category </summary>
		[EnumMember] Query = 12,
		/// <summary>AI Category</summary>
		[EnumMember]AI=13,
		/// <summary>ImportSettings Category</summary>
		[EnumMember]ImportSettings=14
	}
}
