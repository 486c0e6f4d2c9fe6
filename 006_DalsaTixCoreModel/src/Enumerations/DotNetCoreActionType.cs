/*
 * The .NET Core operations are numbered implicitly from GetAssemblyVersion at 0 to
 * GetAssemblyTargetedVersions at 8, so inserting a member renumbers every member after it.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	public enum DotNetCoreActionType
	{
		[EnumMember]
		GetAssemblyVersion,

		[EnumMember]
		GetClrComponentClasses,

		[EnumMember]
		InterrogateClrComponent,

		[EnumMember]
		InterrogateClrComponentMethod,

		[EnumMember]
		InterrogateDotNetClass,

		[EnumMember]
		ExecuteDotNet,

		[EnumMember]
		ExecuteDotNetAction,
		[EnumMember]
		ExecuteDotNetCoreComponent,
		[EnumMember]
		GetAssemblyTargetedVersions,
	}
}
