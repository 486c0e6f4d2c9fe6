using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	/// <summary>
	/// This enum is to represent the resource filter types.
	/// </summary>
	[DataContract]
	public enum ResFilterType
	{
		/// <summary>
		/// To represent only human resources to be displayed.
		/// </summary>
		[EnumMember]
		Human = 0,

		/// <summary>
		/// To represent only non human resources to be displayed.
		/// </summary>
		[EnumMember]
		Nonhuman = 1,

		/// <summary>
		/// To represent all resources to be displayed.
		/// </summary>
		[EnumMember]
		Everything = 2,

		/// <summary>
		/// To represent only human worker resources to be displayed.
		/// </summary>
		[EnumMember]
		HumanWorker = 3,
		// Members the repositories (017, 037, 054) name.
		[EnumMember]
		Machines = Nonhuman,
		[EnumMember]
		Roles = 6,
		[EnumMember]
		eResFilterCasUnavailable = 7,
		[EnumMember]
		eResFilterManual = 8,
		[EnumMember]
		eResFilterSkill = 9,
		[EnumMember]
		eResFilterSupervised = 10,
	}
}
